/*
 * Reads typed values from the application's appSettings configuration section.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using Zalrivel.Sitefinity.Utils.Headless.Settings.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Settings
{
    public class AppSettingsStorage : IAppSettingsStorage
    {
        readonly NameValueCollection _settings;

        public AppSettingsStorage()
        {
            _settings = ConfigurationManager.AppSettings;
        }

        public T Get<T>(string key, T def = default)
        {
            var rawVal = _settings[key];

            // Missing, empty or whitespace-only values return def, which is default(T) unless the
            // caller passes one.
            if (string.IsNullOrWhiteSpace(rawVal))
            {
                return def;
            }

            rawVal = rawVal.Trim();

            // Trimmed text goes through Convert.ChangeType, so " 42 " read as int gives 42, and
            // text that cannot convert throws.
            return (T)Convert.ChangeType(rawVal, typeof(T));
        }
    }
}
