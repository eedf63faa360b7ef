/*
 * Contract for building and verifying password hashes, telling hashed values apart, and returning
 * a marker string.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Encryption.Interfaces
{
    public interface IPasswordHasher
    {
        string BuildHash(string password);
        bool VerifyHash(string password, string hash);
        bool IsHash(string testValue);
        string GetMarker();
    }
}
