/*
 * Contract that answers whether a given email address string is valid.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces
{
    public interface IEmailValidator
    {
        bool GetIsValid(string email);
    }
}
