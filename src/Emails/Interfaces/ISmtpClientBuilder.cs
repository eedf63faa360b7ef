/*
 * Contract that builds an SmtpClient, optionally from a given SmtpSettings override.
 */
using System.Net.Mail;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces
{
    public interface ISmtpClientBuilder
    {
        SmtpClient GetClient(SmtpSettings smtpSettingsOverride = null);
    }
}
