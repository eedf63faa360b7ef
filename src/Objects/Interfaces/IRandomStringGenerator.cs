/*
 * Contract for random strings of a given length, drawn by default from digits and lowercase
 * letters.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces
{
    public interface IRandomStringGenerator
    {
        string GetRandomString(int length, string validCharacters = "0123456789abcdefghijklmnopqrstuvwxyz");
    }
}
