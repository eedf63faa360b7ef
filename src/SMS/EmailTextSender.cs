/*
 * Sends a text message by emailing the phone number at a carrier gateway domain. SendText checks
 * the phone and domain, joins them into one recipient address, and passes a plain-text email with
 * an empty subject and the content as body to the injected string email sender.
 */
using System;
using System.Collections.Generic;
using Zalrivel.Sitefinity.Utils.Headless.Emails;
using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.SMS
{
    public class EmailTextSender : ITextSender
    {
        readonly IStringEmail _stringEmail;

        public EmailTextSender(IStringEmail stringEmail)
        {
            _stringEmail = stringEmail ?? throw new ArgumentNullException(nameof(stringEmail));
        }
        
        /// <summary>
        /// True because the recipient address is built from the carrier domain, so callers must
        /// supply one.
        /// </summary>
        public bool RequiresDomain
        {
            get
            {
                return true;
            }
        }

        public void SendText(string phone, string carrierDomain, string content)
        {
            if (string.IsNullOrWhiteSpace(phone))
            {
                throw new ArgumentNullException(nameof(phone));
            }

            if (string.IsNullOrWhiteSpace(carrierDomain))
            {
                throw new ArgumentNullException(nameof(carrierDomain));
            }

            var toAddress = $"{phone.Trim()}@{carrierDomain.Trim()}";

            var args = new StringEmailArgs()
            {
                ToAddresses = new List<string> { toAddress },
                Subject = "",
                Body = content,
                IsHtml = false
            };

            _stringEmail.SendStringEmail(args);
        }
    }
}
