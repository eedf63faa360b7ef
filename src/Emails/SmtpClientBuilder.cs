/*
 * Creates an SmtpClient from either a per-call settings override or the accessor's settings. It
 * sets host, port and SSL, and adds credentials only when both a user name and a password are
 * non-blank.
 */
using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using System;
using System.Net;
using System.Net.Mail;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class SmtpClientBuilder : ISmtpClientBuilder
    {
        private readonly ISmtpSettingsAccessor _smtpSettingsAccessor;

        public SmtpClientBuilder(ISmtpSettingsAccessor smtpSettingsAccessor)
        {
            _smtpSettingsAccessor = smtpSettingsAccessor ?? throw new ArgumentNullException(nameof(smtpSettingsAccessor));
        }

        public SmtpClient GetClient(SmtpSettings smtpSettingsOverride = null)
        {
            // An override replaces the accessor's settings entirely. Its fields are not merged
            // with them, so the override must carry its own host and port.
            var settings = smtpSettingsOverride ?? _smtpSettingsAccessor.Settings;

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var client = new SmtpClient(settings.Host, settings.Port)
            {
                EnableSsl = settings.EnableSSL,
            };

            if (!string.IsNullOrWhiteSpace(settings.UserName) && !string.IsNullOrWhiteSpace(settings.Password))
            {
                client.Credentials = new NetworkCredential(settings.UserName, settings.Password);
            }

            return client;
        }
    }
}
