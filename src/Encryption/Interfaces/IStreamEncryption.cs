/*
 * Asynchronous contract for encrypting and decrypting between streams with a string key and an
 * optional hash algorithm, for checking whether a stream is encrypted, for wrapping a source in a
 * decrypting stream, and for reporting the decrypted size.
 */
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Zalrivel.Sitefinity.Utils.Headless.Encryption.Interfaces
{
    public interface IStreamEncryption
    {
        Task<bool> GetIsEncryptedAsync(Stream sourceStream, bool resetStream = true);
        
        Task EncryptStreamAsync(
            Stream sourceStream,
            Stream destinationStream,
            string keyString,
            HashAlgorithmName? algorithmName = null
        );
        Task DecryptStreamAsync(
            Stream sourceStream,
            Stream destinationStream,
            string keyString,
            HashAlgorithmName? algorithmName = null
        );
        
        /// <summary>
        /// Returns a Stream instead of taking a destination stream, unlike DecryptStreamAsync.
        /// </summary>
        Task<Stream> GetDecryptionStreamAsync(
            Stream sourceStream,
            string keyString,
            HashAlgorithmName? algorithmName = null
        );
        
        Task<long> GetDecryptedSize(
            Stream encryptedStream,
            string keyString,
            HashAlgorithmName? algorithmName = null
        );
    }
}
