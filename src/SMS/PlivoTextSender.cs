/*
 * Sends text messages through the Plivo API. The constructor decodes PlivoSettings from the SMS
 * provider config JSON once. Each SendText call then builds a fresh client from those credentials
 * and creates one message from the configured source phone to the given number. The carrier domain
 * argument is not read, which RequiresDomain reports by returning false.
 */
using System;
using System.Collections.Generic;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Settings.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.SMS
{
    public class PlivoTextSender : ITextSender
    {
        readonly IUtilsAppSettings _appSettings;
        readonly IJsonProvider _json;
        readonly IPlivoApiFactory _plivoApiFactory;
        readonly PlivoSettings _plivoSettings;

        public bool RequiresDomain
        {
            get
            {
                return false;
            }
        }

        public PlivoTextSender(
            IUtilsAppSettings appSettings,
            IJsonProvider json,
            IPlivoApiFactory plivoApiFactory)
        {
            _appSettings = appSettings;
            _json = json;
            _plivoApiFactory = plivoApiFactory;
            // Settings are read only here, so a config change takes effect only in a new instance.
            _plivoSettings = GetSettings();
        }

        public void SendText(string phone, string carrierDomain, string content)
        {
            if (string.IsNullOrWhiteSpace(phone))
            {
                throw new ArgumentNullException(nameof(phone));
            }

            if (string.IsNullOrWhiteSpace(content))
            {
                throw new ArgumentNullException(nameof(content));
            }

            // A ten-digit number gets a leading 1, so 5551234567 is sent as 15551234567; numbers
            // of any other length pass through unchanged.
            if (phone.Length == 10)
            {
                phone = "1" + phone;
            }

            _plivoApiFactory.GetInstance(_plivoSettings.AuthId, _plivoSettings.AuthToken)
                .Message.Create(new List<string> { phone }, content, _plivoSettings.SourcePhone);
        }

        PlivoSettings GetSettings()
        {
            var rawSettings = _appSettings.SMSProviderConfigJson;

            return _json.Decode<PlivoSettings>(rawSettings);
        }
    }
}
