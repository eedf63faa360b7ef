/*
 * Contract for reading and saving a typed user profile, found by User or by user id, with a
 * profile name, a type string and an explicit SaveChanges.
 */
using System;
using Telerik.Sitefinity.Security.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Users.Interfaces
{
    public interface IUserProfileRepositoryBase<T>
    {
        string ProfileName { get; }
        string GetTypeString();
        T GetUserProfile(User user);
        T GetUserProfile(Guid userId);
        void SaveProfile(User user, T model);
        void SaveChanges();
    }
}
