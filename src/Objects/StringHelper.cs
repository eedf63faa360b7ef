/*
 * String utilities built mostly on regular expressions: splitting camel case into words,
 * extracting words, making URL slugs, trimming at an apostrophe and trimming with a null default.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects
{
    public class StringHelper : IStringHelper
    {
        public string ConvertCamelCaseToSentence(string input)
        {
            input = input ?? throw new ArgumentNullException(nameof(input));
            input = input.Trim();
            
            // The first pattern puts a space before each run of non-lowercase characters not
            // followed by a lowercase letter, or before a non-lowercase character followed by one.
            // The second pattern collapses repeated whitespace. "parseHTMLString" becomes "parse
            // HTML String".
            return Regex.Replace(Regex.Replace(input, "([^a-z]+(?![a-z]+))|([^a-z][a-z])", " $0"), "\\s{2,}", " ").Trim();
        }
        
        public string[] GetWords(string input)
        {
            // The pattern can match empty strings between boundaries, and these are filtered out.
            // Each word is then cut at its first apostrophe, so "it's" yields "it".
            var matches = Regex.Matches(input, @"\b[\w']*\b");
            var words = matches.Cast<Match>()
                               .Where(m => !string.IsNullOrEmpty(m.Value))
                               .Select(m => TrimSuffix(m.Value))
                               .ToArray();
            
            return words;
        }
        
        public string TransformForUrl(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return "";
            }
            
            // Each run of characters outside the allowed set (word characters, hyphen, ! $ ' ( ) =
            // @) becomes one hyphen before lower-casing, so "Hello World & More" becomes
            // "hello-world-more".
            return Regex.Replace(text.Trim(), @"[^\w\-\!\$\'\(\)\=\@\d_]+", "-").ToLower();
        }
        
        public string TrimSuffix(string word)
        {
            // Only the first apostrophe counts, and everything from it onward is removed.
            var apostropheLocation = word.IndexOf('\'');
            
            if (apostropheLocation != -1)
            {
                word = word.Substring(0, apostropheLocation);
            }
            
            return word;
        }
        
        /// <summary>
        /// Returns def for null input; any other string is trimmed, so it may come back empty.
        /// </summary>
        public string TryTrim(string stringToTrim, string def = null)
        {
            if (stringToTrim == null)
            {
                return def;
            }
            
            return stringToTrim.Trim();
        }
    }
}
