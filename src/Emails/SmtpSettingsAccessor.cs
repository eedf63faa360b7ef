/*
 * Lazily builds SMTP settings from the notification service's default sender profile and caches
 * them in the instance. When no default profile exists, it falls back to localhost on port 25.
 */
using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using System;
using Telerik.Sitefinity.Services;
using Telerik.Sitefinity.Services.Notifications;
using System.Linq;


namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class SmtpSettingsAccessor : ISmtpSettingsAccessor
    {
        /// <summary>
        /// Null until Settings is first read. After that, every read returns this same object, so
        /// this instance never sees later profile changes.
        /// </summary>
        private SmtpSettings _settings = null;

        public SmtpSettings Settings
        {
            get
            {
                //Messy because Telerik doesn't provide a clean way to grab these settings :(
                if (_settings != null)
                {
                    return _settings;
                }

                // The fallback object is cached before the profile lookup, so it is what later
                // reads return when no default profile is found.
                _settings = new SmtpSettings
                {
                    DefaultSenderEmailAddress = "noreply@mailer.example",
                    Host = "localhost",
                    Port = 25,
                };

                var defaultEmailSettings = SystemManager.GetNotificationService().GetSenderProfiles(new QueryParameters())
                    .FirstOrDefault(x => x.IsDefault);

                if (defaultEmailSettings == null)
                {
                    return _settings;
                }

                // Once a default profile exists, each field is overwritten from its custom
                // properties. The useSSL and port strings are converted with Convert.ToBoolean and
                // Convert.ToInt32.
                _settings.DefaultSenderEmailAddress = defaultEmailSettings.CustomProperties["defaultSenderEmailAddress"];
                _settings.EnableSSL = Convert.ToBoolean(defaultEmailSettings.CustomProperties["useSSL"]);
                _settings.Host = defaultEmailSettings.CustomProperties["host"];
                _settings.Password = defaultEmailSettings.CustomProperties["password"];
                _settings.Port = Convert.ToInt32(defaultEmailSettings.CustomProperties["port"]);
                _settings.UserName = defaultEmailSettings.CustomProperties["username"];

                return _settings;
            }
        }
    }
}
