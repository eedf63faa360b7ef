/*
 * Contract for sending text content to a phone, with a flag telling callers whether a carrier
 * domain is needed.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces
{
    public interface ITextSender
    {
        bool RequiresDomain { get; }
        void SendText(string phone, string carrierDomain, string content);
    }
}
