/*
 * Builds random strings by picking each character from an alphabet with a cryptographic random
 * number generator. Index selection rejects biased samples, so every alphabet position is equally
 * likely.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects
{
    public class RandomStringGenerator : IRandomStringGenerator
    {
        public string GetRandomString(int length, string validCharacters = "0123456789abcdefghijklmnopqrstuvwxyz")
        {
            if (length <= 0)
            {
                throw new ArgumentException("length must be greater than 0");
            }
            
            // A whitespace-only alphabet is rejected. Characters repeated in validCharacters are
            // chosen proportionally more often.
            if (string.IsNullOrWhiteSpace(validCharacters))
            {
                throw new ArgumentException("validCharacters must contain at least one character");
            }
            
            using (var random = RandomNumberGenerator.Create())
            {
                var characters = validCharacters.ToCharArray();
                var charactersLength = characters.Length;
                var builder = new StringBuilder(length);
                
                for (var i = 0; i < length; i++)
                {
                    builder.Append(characters[GetRandomIndex(random, charactersLength)]);
                }
                
                return builder.ToString();
            }
        }
        
        private static int GetRandomIndex(RandomNumberGenerator random, int maxExclusive)
        {
            var buffer = new byte[4];
            // limit is the largest multiple of maxExclusive that fits in a uint. For 36
            // characters, uint.MaxValue % 36 = 3, so limit = 4294967292 = 36 * 119304647.
            var limit = uint.MaxValue - uint.MaxValue % (uint)maxExclusive;
            uint value;
            
            do
            {
                random.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            }
            while (value >= limit);
            
            return (int)(value % (uint)maxExclusive);
        }
    }
}
