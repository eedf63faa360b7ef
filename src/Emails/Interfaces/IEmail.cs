/*
 * Contract for sending an email described by EmailArgs, with an optional model.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces
{
    public interface IEmail
    {
        void Send(EmailArgs args, object model = null);
    }
}
