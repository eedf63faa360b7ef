/*
 * Emails the full text of an exception to a list of recipients. SendErrorEmail rejects a null
 * subject, recipient list or exception. It builds plain EmailArgs and passes the exception to the
 * base Send as the model, which GetBody turns into the body.
 */
using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using System;
using System.Collections.Generic;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class ErrorEmail : EmailBase, IErrorEmail
    {
        public ErrorEmail(ISmtpClientBuilder builder, ISmtpSettingsAccessor settings) : base(builder, settings)
        {
        }

        public void SendErrorEmail(string subject, IList<string> emailTo, Exception ex)
        {
            if (subject == null)
            {
                throw new ArgumentNullException(nameof(subject));
            }

            if (emailTo == null)
            {
                throw new ArgumentNullException(nameof(emailTo));
            }

            if (ex == null)
            {
                throw new ArgumentNullException(nameof(ex));
            }

            // The recipient list is used as given, not copied. Every other field keeps its
            // EmailArgs default, including IsHtml set to true.
            var args = new EmailArgs { Subject = subject, ToAddresses = emailTo };
            Send(args, ex);
        }

        protected override string GetBody(object model = null)
        {
            // A model that is not an Exception makes this cast throw. Only a null model reaches
            // the fixed fallback text.
            var ex = (Exception)model;

            if (ex != null)
            {
                return ex.ToString();
            }
            else
            {
                return "An error has occurred. I bet you'd like to know what that error is.  Well, I would too, but the exception was null.";
            }
        }
    }
}
