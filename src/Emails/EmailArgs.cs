/*
 * Carries the recipients, sender, subject, format, attachments and an optional SMTP settings
 * override for one outgoing email. The email classes in this namespace take it, or a subclass of
 * it, as their input.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class EmailArgs
    {
        /// <summary>
        /// Every list starts empty rather than null, so callers can call Add straight away. IsHtml
        /// defaults to true.
        /// </summary>
        public EmailArgs()
        {
            ToAddresses = new List<string>();
            CC = new List<string>();
            BCC = new List<string>();
            IsHtml = true;
            Attachments = new List<Attachment>();
        }

        public IList<string> ToAddresses { get; set; }

        public IList<string> CC { get; set; }

        public IList<string> BCC { get; set; }

        public string FromAddress { get; set; }

        public string FromName { get; set; }

        public string Subject { get; set; }

        public string ReplyTo { get; set; }

        public bool IsHtml { get; set; }

        public SmtpSettings SmtpSettingsOverride { get; set; }

        public IList<Attachment> Attachments { get; set; }

        /// <summary>Adds attachment from byte array</summary>
        public void AddAttachment(string fileName, byte[] bytes)
        {
            // The memory stream is not disposed here. It stays with the Attachment, which reads
            // from it when the mail is sent.
            var memoryStream = new MemoryStream(bytes);
            var attachment = new Attachment(memoryStream, fileName);

            Attachments.Add(attachment);
        }
    }
}
