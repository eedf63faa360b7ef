/*
 * Email arguments plus the file system path of the template to read.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class TemplateEmailArgs : EmailArgs
    {
        public string TemplatePath { get; set; }
    }
}
