/*
 * Encrypts and decrypts streams with password-based AES in CBC mode with PKCS7 padding. Encryption
 * writes a header of a fixed text marker, an 8-byte random salt, a 4-byte IV length and the IV,
 * and then the ciphertext. The key comes from the key string and salt through Rfc2898DeriveBytes
 * with 10,000 iterations, using SHA-512 unless another hash is given. Decryption checks the
 * marker, reads the header back in the same order and derives the key again, so both sides must
 * use the same key string and hash.
 */
using Zalrivel.Sitefinity.Utils.Headless.Encryption.Interfaces;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Zalrivel.Sitefinity.Utils.Headless.Encryption
{
    public class StreamEncryption : IStreamEncryption
    {
        /// <summary>
        /// Its UTF-8 form is 22 bytes. With the 8-byte salt, 4-byte length and 16-byte IV, the
        /// header before the ciphertext is 50 bytes.
        /// </summary>
        private const string IsEncryptedMarker = "(!~~~@Encrypted!@~~~!)";
        private const int Iterations = 10000;
        private const int SaltSize = 8;

        /// <summary>
        /// Reads as many bytes as the marker has and compares them as UTF-8 text. With resetStream
        /// false, the stream is left just past the marker, which the decrypt methods rely on so
        /// they can read the salt next.
        /// </summary>
        public async Task<bool> GetIsEncryptedAsync(Stream sourceStream, bool resetStream = true)
        {
            if (sourceStream == null)
            {
                throw new ArgumentNullException(nameof(sourceStream));
            }

            if (resetStream)
            {
                sourceStream.Seek(0, SeekOrigin.Begin);
            }

            var markerBytesLength = GetIsEncryptedMarkerBytes().Length;
            var markerBytes = new byte[markerBytesLength];
            // The read count is ignored. A stream shorter than 22 bytes leaves zeros in the
            // buffer, so the text cannot match and the result is false.
            await sourceStream.ReadAsync(markerBytes, 0, markerBytesLength);
            var marker = System.Text.Encoding.UTF8.GetString(markerBytes);

            if (resetStream)
            {
                sourceStream.Seek(0, SeekOrigin.Begin);
            }

            return marker == IsEncryptedMarker;
        }

        /// <summary>
        /// Finds the plaintext length by decrypting the whole stream in 1024-byte chunks and
        /// summing the counts until Read returns 0. Disposing the CryptoStream also disposes
        /// encryptedStream, because it was created without leaveOpen.
        /// </summary>
        public async Task<long> GetDecryptedSize(Stream encryptedStream, string keyString, HashAlgorithmName? algorithmName = null)
        {
            using (var decrypt = await GetDecryptionStreamAsync(encryptedStream, keyString, algorithmName))
            {
                long size = 0;
                var buffer = new byte[1024];

                int count = 1;
                while (count > 0)
                {
                    count = decrypt.Read(buffer, 0, buffer.Length);
                    size += count;
                }

                return size;
            }
        }

        /// <summary>
        /// Always rewinds sourceStream, then returns a read-mode CryptoStream positioned at the
        /// ciphertext. The caller owns that stream, and disposing it disposes sourceStream too.
        /// </summary>
        public async Task<Stream> GetDecryptionStreamAsync(Stream sourceStream, string keyString, HashAlgorithmName? algorithmName = null)
        {
            if (sourceStream == null)
            {
                throw new ArgumentNullException(nameof(sourceStream));
            }

            if (string.IsNullOrWhiteSpace(keyString))
            {
                throw new ArgumentNullException(nameof(keyString));
            }

            algorithmName = algorithmName ?? HashAlgorithmName.SHA512;

            sourceStream.Seek(0, SeekOrigin.Begin);

            var aes = Aes.Create();

            if (!await GetIsEncryptedAsync(sourceStream, false))
            {
                throw new Exception("Not an encrypted stream.");
            }

            var salt = new byte[SaltSize];
            await sourceStream.ReadAsync(salt, 0, salt.Length);

            var ivLengthBytes = new byte[4];
            await sourceStream.ReadAsync(ivLengthBytes, 0, ivLengthBytes.Length);
            // BitConverter uses the machine's byte order, the same order EncryptStreamAsync used
            // to write the length, so an AES IV reads back as 16.
            var ivLength = BitConverter.ToInt32(ivLengthBytes, 0);

            var iv = new byte[ivLength];
            await sourceStream.ReadAsync(iv, 0, iv.Length);

            var rfc2898DeriveBytes = new Rfc2898DeriveBytes(keyString, salt, Iterations, algorithmName.Value);
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // With the default 256-bit AES key size, this takes 32 bytes from the key derivation.
            aes.Key = rfc2898DeriveBytes.GetBytes(aes.KeySize / 8);
            aes.IV = iv;

            var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
            return new CryptoStream(sourceStream, decryptor, CryptoStreamMode.Read);
        }

        /// <summary>
        /// Parses the header the same way as GetDecryptionStreamAsync. It then copies all the
        /// plaintext into destinationStream at its current position and leaves both streams open.
        /// </summary>
        public async Task DecryptStreamAsync(Stream sourceStream, Stream destinationStream, string keyString, HashAlgorithmName? algorithmName = null)
        {
            ValidateArguments(sourceStream, destinationStream, keyString);

            algorithmName = algorithmName ?? HashAlgorithmName.SHA512;

            sourceStream.Seek(0, SeekOrigin.Begin);

            using (var aes = Aes.Create())
            {
                if (!await GetIsEncryptedAsync(sourceStream, false))
                {
                    throw new Exception("Not an encrypted stream.");
                }

                var salt = new byte[SaltSize];
                await sourceStream.ReadAsync(salt, 0, salt.Length);

                var ivLengthBytes = new byte[4];
                await sourceStream.ReadAsync(ivLengthBytes, 0, ivLengthBytes.Length);
                var ivLength = BitConverter.ToInt32(ivLengthBytes, 0);

                var iv = new byte[ivLength];
                await sourceStream.ReadAsync(iv, 0, iv.Length);

                var rfc2898DeriveBytes = new Rfc2898DeriveBytes(keyString, salt, Iterations, algorithmName.Value);
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = rfc2898DeriveBytes.GetBytes(aes.KeySize / 8);
                aes.IV = iv;

                using (var decryptor = aes.CreateDecryptor(aes.Key, aes.IV))
                {
                    using (var decryptStream = new CryptoStream(sourceStream, decryptor, CryptoStreamMode.Read, leaveOpen: true))
                    {
                        await decryptStream.CopyToAsync(destinationStream);

                        decryptStream.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Writes from the start of destinationStream, so that stream must be seekable.
        /// sourceStream is read from its current position without being rewound, and both streams
        /// stay open.
        /// </summary>
        public async Task EncryptStreamAsync(Stream sourceStream, Stream destinationStream, string keyString, HashAlgorithmName? algorithmName = null)
        {
            ValidateArguments(sourceStream, destinationStream, keyString);

            algorithmName = algorithmName ?? HashAlgorithmName.SHA512;

            // A fresh random salt and IV on each call mean the same input and key string give
            // different output every time.
            var salt = GenerateRandomBytes(SaltSize);
            var rfc2898DeriveBytes = new Rfc2898DeriveBytes(keyString, salt, Iterations, algorithmName.Value);

            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = rfc2898DeriveBytes.GetBytes(aes.KeySize / 8);
                aes.IV = GenerateRandomBytes(aes.BlockSize / 8);

                destinationStream.Seek(0, SeekOrigin.Begin);

                var isEncryptedMarkerBytes = GetIsEncryptedMarkerBytes();
                await destinationStream.WriteAsync(isEncryptedMarkerBytes, 0, isEncryptedMarkerBytes.Length);

                await destinationStream.WriteAsync(salt, 0, salt.Length);

                // The length prefix lets the decryptor size its IV buffer. For AES it is always
                // 16.
                await destinationStream.WriteAsync(BitConverter.GetBytes(aes.IV.Length), 0, 4);
                await destinationStream.WriteAsync(aes.IV, 0, aes.IV.Length);

                using (var encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                {
                    using (var cryptoStream = new CryptoStream(destinationStream, encryptor, CryptoStreamMode.Write, leaveOpen: true))
                    {
                        await sourceStream.CopyToAsync(cryptoStream);

                        // Writes the last padded block, so the ciphertext is the next multiple of
                        // 16 above the plaintext length: 20 bytes become 32, and 32 become 48.
                        cryptoStream.FlushFinalBlock();
                    }
                }
            }
        }

        private void ValidateArguments(Stream sourceStream, Stream destinationStream, string keyString)
        {
            if (sourceStream == null)
            {
                throw new ArgumentNullException(nameof(sourceStream));
            }

            if (destinationStream == null)
            {
                throw new ArgumentNullException(nameof(destinationStream));
            }

            if (string.IsNullOrWhiteSpace(keyString))
            {
                throw new ArgumentNullException(nameof(keyString));
            }
        }

        /// <summary>
        /// Fills the buffer from a cryptographic random generator. It is used for both the salt and
        /// the IV.
        /// </summary>
        private static byte[] GenerateRandomBytes(int numberOfBytes)
        {
            var randomBytes = new byte[numberOfBytes];
            new RNGCryptoServiceProvider().GetBytes(randomBytes);

            return randomBytes;
        }

        private byte[] GetIsEncryptedMarkerBytes()
        {
            return System.Text.Encoding.UTF8.GetBytes(IsEncryptedMarker);
        }
    }
}
