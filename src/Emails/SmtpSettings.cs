/*
 * Plain holder for SMTP connection values and the default sender address, read by
 * SmtpClientBuilder.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class SmtpSettings
    {
        public bool EnableSSL { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string DefaultSenderEmailAddress { get; set; }
    }
}
