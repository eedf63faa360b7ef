/*
 * Contract for encrypting and decrypting strings with a shared secret and an optional hash
 * algorithm, in synchronous and Task-based forms, plus a check for whether a string is already
 * encrypted.
 */
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Zalrivel.Sitefinity.Utils.Headless.Encryption.Interfaces
{
    public interface IStringEncryption
    {
        bool IsEncrypted(string value);

        string EncryptStringAES(string plainText, string sharedSecret, HashAlgorithmName? hashAlgorithm = null);

        string DecryptStringAES(string cipherText, string sharedSecret, HashAlgorithmName? hashAlgorithm = null);

        /// <summary>
        /// Task-based counterpart of IsEncrypted, taking the same single string.
        /// </summary>
        Task<bool> IsEncryptedAsync(string value);
        
        Task<string> EncryptStringAESAsync(
            string plainText,
            string sharedSecret,
            HashAlgorithmName? hashAlgorithm = null
        );

        Task<string> DecryptStringAESAsync(
            string cipherText,
            string sharedSecret,
            HashAlgorithmName? hashAlgorithm = null
        );
    }
}
