/*
 * Email arguments plus the literal body text to send.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class StringEmailArgs : EmailArgs
    {
        public virtual string Body { get; set; }
    }
}
