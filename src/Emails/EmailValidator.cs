/*
 * Rejects null or blank input, then accepts the string only if it matches one pattern: one @, no
 * whitespace, and a final dot segment.
 */
using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using System.Text.RegularExpressions;

namespace Zalrivel.Sitefinity.Utils.Headless.Emails
{
    public class EmailValidator : IEmailValidator
    {
        private const string EmailRegex = @"^[^@\s]+@[^@\s]+(\.[^@\s]{2,})$";

        public bool GetIsValid(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            var regex = new Regex(EmailRegex);

            return regex.IsMatch(email);
        }
    }
}
