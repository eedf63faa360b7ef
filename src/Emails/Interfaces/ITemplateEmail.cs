/*
 * Contract for sending a templated email from TemplateEmailArgs and an optional model.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces
{
    public interface ITemplateEmail
    {
        void SendTemplateEmail(TemplateEmailArgs args, object model = null);
    }
}
