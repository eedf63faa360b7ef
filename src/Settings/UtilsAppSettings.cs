/*
 * Exposes the library's SMS settings as named properties read through IAppSettingsStorage, with a
 * default for each key that is absent.
 */
using System;
using Zalrivel.Sitefinity.Utils.Headless.Settings.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Settings
{
    public class UtilsAppSettings : IUtilsAppSettings
    {
        readonly IAppSettingsStorage _appSettingsStorage;

        public UtilsAppSettings(IAppSettingsStorage appSettingsStorage)
        {
            _appSettingsStorage = appSettingsStorage ?? throw new ArgumentNullException(nameof(appSettingsStorage));
        }
        
        public string SMSProviderClassPath
        {
            get
            {
                // TextSenderInstanceProvider loads this assembly-qualified type name, so the
                // default selects EmailTextSender.
                return _appSettingsStorage.Get<string>("Zalrivel_Utils_SMSProvider", "Zalrivel.Sitefinity.Utils.Headless.SMS.EmailTextSender,Zalrivel.Sitefinity.Utils.Headless");
            }
        }

        public string SMSProviderConfigJson
        {
            get
            {
                // When the key is absent this returns an empty JSON object, which PlivoTextSender
                // decodes into its settings.
                return _appSettingsStorage.Get<string>("Zalrivel_Utils_SMSProvider_Config_Json", "{}");
            }
        }
    }
}
