using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    /// <summary>
    /// Sends one message per call; subclasses supply the template through GetTemplateContent or
    /// override GetBody.
    /// </summary>
    public abstract class EmailBase
    {
        private readonly ISmtpSettingsAccessor _settings;
        private readonly ISmtpClientBuilder _builder;

        protected EmailBase(ISmtpClientBuilder builder, ISmtpSettingsAccessor settings)
        {
            _builder = builder ?? throw new ArgumentNullException(nameof(builder));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public virtual void Send(EmailArgs args, object model = null)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            if (args.ToAddresses == null || args.ToAddresses.Count == 0)
            {
                throw new InvalidOperationException("To Addresses missing");
            }

            if (string.IsNullOrWhiteSpace(args.FromAddress))
            {
                // Writes the configured default sender back into the caller's args, so that args
                // object keeps it afterwards.
                args.FromAddress = _settings.Settings.DefaultSenderEmailAddress;
            }

            if (string.IsNullOrWhiteSpace(args.FromAddress))
            {
                throw new InvalidOperationException("From email missing (Set in Administrator > Settings > Advanced > System > SMTP Settings).");
            }

            var mail = new MailMessage
            {
                Subject = args.Subject,
                IsBodyHtml = args.IsHtml,
                BodyEncoding = Encoding.UTF8,
                SubjectEncoding = Encoding.UTF8,
                Body = GetBody(model)
            };

            if (args.Attachments != null)
            {
                foreach (var attachment in args.Attachments)
                {
                    mail.Attachments.Add(attachment);
                }
            }

            if (!string.IsNullOrWhiteSpace(args.FromName))
            {
                // An unparseable sender address throws here, unlike recipients, which are silently
                // skipped.
                mail.From = new MailAddress(args.FromAddress, args.FromName.Trim());
            }
            else
            {
                mail.From = new MailAddress(args.FromAddress);
            }

            SetEmails(mail.To, args.ToAddresses);

            // ToAddresses can be non-empty yet all malformed; then nothing is sent and no error is
            // raised.
            if (mail.To.Count <= 0)
            {
                return; //Invalid emails or none entered
            }

            SetEmails(mail.CC, args.CC);
            SetEmails(mail.Bcc, args.BCC);

            if (!string.IsNullOrWhiteSpace(args.ReplyTo))
            {
                // The reply-to string gets the same splitting, so several separated addresses are
                // accepted.
                SetEmails(mail.ReplyToList, new List<string> { args.ReplyTo });
            }

            var client = _builder.GetClient(args.SmtpSettingsOverride);

            int trys = 0;
            //Hail Mary.  Sometimes this send fails to connect on the first send (doesn't matter what account is sent from or whether it is authenticated).  A couple retries seems to fix it.
            while (trys <= 3)
            {
                try
                {
                    client.Send(mail);
                }
                catch
                {
                    trys++;
                    if (trys > 3)
                    {
                        throw;
                    }

                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// Empty by default, so GetBody renders an empty body unless overridden.
        /// </summary>
        protected virtual string GetTemplateContent()
        {
            return "";
        }

        /// <summary>
        /// Get body for html emails.  Uses RazorEngine to generate an email from the template content returned by GetTemplateContent().
        /// </summary>
        /// <param name="model">Model to generate sending template. (Object)</param>
        /// <returns>Body of html email.  String.</returns>
        protected virtual string GetBody(object model = null)
        {
            // Each call names the template with a new GUID.
            return RazorEngine.Razor.Parse(GetTemplateContent(), model, Guid.NewGuid().ToString());
        }

        private void SetEmails(MailAddressCollection collection, IList<string> source)
        {
            //Add emails to collection without triggering an error or adding invalid emails.  Just skip them if malformed.

            if (source == null)
            {
                return;
            }

            foreach (var item in source)
            {
                foreach (var address in item.Split(new[] { ';', ',' }))
                {
                    //Get recipients
                    if (string.IsNullOrWhiteSpace(address))
                    {
                        continue; //Don't waste your time
                    }

                    var to = address.Trim();

                    try
                    {
                        //Just skip if we can't convert it to an email
                        collection.Add(new MailAddress(to));
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
