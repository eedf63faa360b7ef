/*
 * Tags BCrypt password hashes with a fixed suffix marker, recognises tagged values by that suffix,
 * and verifies a password by removing the marker before passing the rest to BCrypt. BuildHash,
 * IsHash and VerifyHash all depend on GetMarker producing the same text.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using BCrypt.Net;
using Zalrivel.Sitefinity.Utils.Headless.Encryption.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Encryption
{
    public class PasswordHasher : IPasswordHasher
    {
        private const string HashIdentifier = "!hash!";

        public string BuildHash(string password)
        {
            return BCrypt.Net.BCrypt.HashPassword(password) + GetMarker();
        }
        
        public bool IsHash(string testValue)
        {
            // The marker is escaped so its characters match literally, and the $ anchor means it
            // must end the value.
            return Regex.IsMatch(testValue, Regex.Escape(GetMarker()) + "$");
        }
        
        public bool VerifyHash(string password, string hash)
        {
            // Replace removes every occurrence of the marker, not only the trailing one.
            hash = hash.Replace(GetMarker(), "");
            
            return BCrypt.Net.BCrypt.Verify(password, hash, false, HashType.SHA384);
        }

        public string GetMarker()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(HashIdentifier));
        }
    }
}
