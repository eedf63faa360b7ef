/*
 * Sends an email with a body the caller supplies. SendStringEmail rejects null args and blank
 * bodies and stores the body in a field. The base Send then gets that body from the GetBody
 * override, which ignores its model argument.
 */
using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using System;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class StringEmail : EmailBase, IStringEmail
    {
        private string _body;

        public StringEmail(ISmtpClientBuilder builder, ISmtpSettingsAccessor settings) : base(builder, settings)
        {
        }

        public void SendStringEmail(StringEmailArgs args)
        {
            args = args ?? throw new ArgumentNullException(nameof(args));

            if (string.IsNullOrWhiteSpace(args.Body))
            {
                throw new ArgumentException("Invalid or missing Body");
            }

            // Stored in a field because GetBody takes only a model, not the args.
            _body = args.Body;

            Send(args);
        }

        protected override string GetBody(object model = null)
        {
            return _body;
        }
    }
}
