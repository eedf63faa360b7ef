/*
 * Sends an email whose body RazorEngine renders from an embedded resource template and an optional
 * model. SendTemplateEmail validates the args and stores the template and a cache key in fields.
 * It then calls the base Send, and the GetBody and GetTemplateContent overrides read those fields
 * back. Each send overwrites the fields left by the previous one.
 */
using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Files.Interfaces;
using System;
using System.Text;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class EmbeddedTemplateEmail : EmailBase, IEmbeddedTemplateEmail
    {
        private IEmbeddedResource _template;
        private Guid _key; //Need for multiple emails in same thread

        public EmbeddedTemplateEmail(ISmtpClientBuilder builder, ISmtpSettingsAccessor settings) : base(builder, settings)
        {
        }

        public void SendTemplateEmail(EmbeddedTemplateEmailArgs args, object model = null, Guid? key = null)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            if (args.Template == null)
            {
                throw new NullReferenceException("Embedded resource template is not set.");
            }

            // Without a caller key, a fresh GUID becomes the Razor cache name for this send. A
            // caller can pass the same key again so repeat sends use one cache name.
            if (!key.HasValue)
            {
                _key = Guid.NewGuid();
            }
            else
            {
                _key = key.Value;
            }

            _template = args.Template;
            Send(args, model);
        }

        protected override string GetBody(object model = null)
        {
            // The key string is passed as RazorEngine's cache name for the compiled template.
            return RazorEngine.Razor.Parse(GetTemplateContent(), model, _key.ToString());
        }

        protected override string GetTemplateContent()
        {
            if (_template == null)
            {
                throw new ArgumentNullException(nameof(_template), "Template is not set");
            }

            return _template.GetString();
        }
    }
}
