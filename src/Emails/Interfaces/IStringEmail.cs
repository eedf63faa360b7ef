/*
 * Contract for sending an email whose content is described by StringEmailArgs.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces
{
    public interface IStringEmail
    {
        void SendStringEmail(StringEmailArgs args);
    }
}
