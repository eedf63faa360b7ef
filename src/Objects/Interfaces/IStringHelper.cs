/*
 * Contract for string helpers: splitting into words, turning camel case into a sentence, trimming
 * a suffix, trimming with a default, and transforming text for URLs.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces
{
    public interface IStringHelper
    {
        string[] GetWords(string input);
        string ConvertCamelCaseToSentence(string input);
        string TrimSuffix(string word);
        string TryTrim(string stringToTrim, string def = null);
        string TransformForUrl(string text);
    }
}
