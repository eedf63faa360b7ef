/*
 * Contract that changes a Sitefinity User's password to a given string value.
 */
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using Telerik.Sitefinity.Security;
using Telerik.Sitefinity.Security.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Users.Interfaces
{
    public interface IPasswordChanger
    {
        void ChangePassword(User user, string password);
    }
}
