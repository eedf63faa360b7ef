/*
 * Email arguments plus the embedded resource that supplies the Razor template.
 */
using Zalrivel.Sitefinity.Utils.Headless.Files.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class EmbeddedTemplateEmailArgs : EmailArgs
    {
        public virtual IEmbeddedResource Template { get; set; }
    }
}
