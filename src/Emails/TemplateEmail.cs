/*
 * Sends an email whose template is read from a file path. SendTemplateEmail validates the args,
 * keeps them in a field for GetTemplateContent, and passes the model to the base Send. GetBody is
 * not overridden here, so turning template and model into a body is left to the base class.
 */
using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using System;
using System.IO;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class TemplateEmail : EmailBase, ITemplateEmail
    {
        TemplateEmailArgs _args;

        public TemplateEmail(ISmtpClientBuilder clientBuilder, ISmtpSettingsAccessor settingsAccessor) : base(clientBuilder, settingsAccessor)
        {
        }

        public void SendTemplateEmail(TemplateEmailArgs args, object model = null)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            if (string.IsNullOrWhiteSpace(args.TemplatePath))
            {
                throw new ArgumentException("Missing template path");
            }

            _args = args;

            Send(args, model);
        }

        protected override string GetTemplateContent()
        {

            // Existence is checked only when the content is requested, not in SendTemplateEmail. A
            // missing file therefore throws an ArgumentException during the send.
            if (!File.Exists(_args.TemplatePath))
            {
                throw new ArgumentException("Could not find template at " + _args.TemplatePath);
            }

            return File.ReadAllText(_args.TemplatePath);
        }
    }
}
