using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Zalrivel.Sitefinity.Utils.Headless.Encryption.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Encryption
{
    public class StringEncryption : IStringEncryption
    {
        private readonly IStreamEncryption _streamEncryption;
        
        public StringEncryption(IStreamEncryption streamEncryption)
        {
            _streamEncryption = streamEncryption;
        }

        /// <summary>
        /// Determines if a value is encrypted.
        /// </summary>
        /// <param name="value">Value to test</param>
        /// <returns>Is encrypted</returns>
        public Task<bool> IsEncryptedAsync(string value)
        {
            Stream valueStream;

            if (!TryGetStreamFromBase64String(value, out valueStream))
            {
                return Task.FromResult(false);
            }

            using (valueStream)
            {
                return _streamEncryption.GetIsEncryptedAsync(valueStream, true);
            }
        }

        /// <summary>
        /// Encrypts a value.
        /// </summary>
        /// <param name="plainText">Plain text value to encrypt</param>
        /// <param name="sharedSecret">Shared secret</param>
        /// <param name="hashAlgorithm">Hash algorithm to use</param>
        /// <returns>Encrypted value (cipher text)</returns>
        public async Task<string> EncryptStringAESAsync(string plainText, string sharedSecret, 
                                                        HashAlgorithmName? hashAlgorithm = null)
        {
            using (var stream = GetStreamFromString(plainText))
            using (var destinationStream = new MemoryStream())
            {
                await _streamEncryption.EncryptStreamAsync(stream, destinationStream, sharedSecret, hashAlgorithm);
                
                return GetBase64StringFromStream(destinationStream);
            }
        }
        
        /// <summary>
        /// Decrypts a value.
        /// </summary>
        /// <param name="cipherText">Encrypted value (cipher text) to decrypt</param>
        /// <param name="sharedSecret">Shared secret</param>
        /// <param name="hashAlgorithm">Hash algorithm to use</param>
        /// <returns>Plain text value</returns>
        public async Task<string> DecryptStringAESAsync(string cipherText, string sharedSecret, 
                                                        HashAlgorithmName? hashAlgorithm = null)
        {
            Stream encodedValue;

            if (!TryGetStreamFromBase64String(cipherText, out encodedValue))
            {
                throw new FormatException("Cipher text is not a valid Base64-encoded encrypted value.");
            }

            using (encodedValue)
            using (var destinationStream = new MemoryStream())
            {
                await _streamEncryption.DecryptStreamAsync(encodedValue, destinationStream, sharedSecret, hashAlgorithm);
                
                return await GetStringFromStreamAsync(destinationStream);
            }
        }
        
        /// <summary>
        /// Determines if a value is encrypted.
        /// </summary>
        /// <param name="value">Value to test</param>
        /// <returns>Is encrypted</returns>
        public bool IsEncrypted(string value)
        {
            return Task.Run(() => IsEncryptedAsync(value)).ConfigureAwait(false).GetAwaiter().GetResult();
        }
        
        /// <summary>
        /// Encrypts a value.
        /// </summary>
        /// <param name="plainText">Plain text value to encrypt</param>
        /// <param name="sharedSecret">Shared secret</param>
        /// <param name="hashAlgorithm">Hash algorithm to use</param>
        /// <returns>Encrypted value (cipher text)</returns>
        public string EncryptStringAES(string plainText, string sharedSecret, 
                                       HashAlgorithmName? hashAlgorithm = null)
        {
            return Task.Run(() => EncryptStringAESAsync(plainText, sharedSecret, hashAlgorithm)).ConfigureAwait(false).GetAwaiter().GetResult();
        }
        
        /// <summary>
        /// Decrypts a value.
        /// </summary>
        /// <param name="cipherText">Encrypted value (cipher text) to decrypt</param>
        /// <param name="sharedSecret">Shared secret</param>
        /// <param name="hashAlgorithm">Hash algorithm to use</param>
        /// <returns>Plain text value</returns>
        public string DecryptStringAES(string cipherText, string sharedSecret, 
                                       HashAlgorithmName? hashAlgorithm = null)
        {
            return Task.Run(() => DecryptStringAESAsync(cipherText, sharedSecret, hashAlgorithm)).ConfigureAwait(false).GetAwaiter()
                           .GetResult();
        }
        
        private Stream GetStreamFromString(string content)
        {
            // Note: The caller should dispose of the stream.
    
            return new MemoryStream(Encoding.UTF8.GetBytes(content));
        }
        
        private bool TryGetStreamFromBase64String(string content, out Stream stream)
        {
            stream = null;

            if (content == null)
            {
                return false;
            }

            try
            {
                var rawBuffer = Convert.FromBase64String(content);

                stream = new MemoryStream(rawBuffer);

                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
        
        private Task<string> GetStringFromStreamAsync(Stream inputStream)
        {
            inputStream.Seek(0, SeekOrigin.Begin);

            using (var reader = new StreamReader(inputStream))
            {
                return reader.ReadToEndAsync();
            }
        }

        private string GetBase64StringFromStream(Stream inputStream)
        {
            var memoryStream = inputStream as MemoryStream;
            
            if (memoryStream != null)
            {
                return Convert.ToBase64String(memoryStream.ToArray());
            }

            using (var targetMemoryStream = new MemoryStream())
            {
                inputStream.Seek(0, SeekOrigin.Begin);
                inputStream.CopyTo(targetMemoryStream);
                
                // Note: The caller should dispose of the inputStream.

                return Convert.ToBase64String(targetMemoryStream.ToArray());
            }
        }
    }
}
