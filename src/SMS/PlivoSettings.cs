/*
 * Holds the Plivo credentials and source phone number that PlivoTextSender decodes from the SMS
 * provider JSON configuration.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.SMS
{
    public class PlivoSettings
    {
        public string AuthId { get; set; }

        public string AuthToken { get; set; }

        public string SourcePhone { get; set; }
    }
}
