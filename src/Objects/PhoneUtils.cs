/*
 * Formats phone numbers in a North American pattern built from the trailing digits of any input.
 * FormatPhone first reduces the input to digits through StripPhone, then builds the number from
 * the end: the last seven digits become "NNN-NNNN", the three before them become "(AAA) ", and any
 * digits left in front become a "+C" prefix.
 */
using System;
using System.Text.RegularExpressions;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects
{
    public class PhoneUtils : IPhoneUtils
    {
        public string FormatPhone(string phone, bool stripCountry = false)
        {
            if (string.IsNullOrWhiteSpace(phone))
            {
                return "";
            }
            
            var strippedPhone = StripPhone(phone, stripCountry);
            
            // Fewer than seven digits are returned unformatted; eight or nine digits keep only the
            // last seven, dropping the leading ones.
            if (strippedPhone.Length < 7)
            {
                return strippedPhone;
            }

            var hasCountry = strippedPhone.Length > 10;
            var hasAreaCode = strippedPhone.Length >= 10;
            
            var firstPartStart = strippedPhone.Length - 7;
            var lastPartStart = strippedPhone.Length - 4;
            
            var formattedPhone = strippedPhone.Substring(firstPartStart, 3) + "-" + strippedPhone.Substring(lastPartStart);
            
            if (hasAreaCode)
            {
                var areaCodeStart = strippedPhone.Length - 10;
                
                // Example: "1 (555) 123-4567" strips to "15551234567" (11 digits), giving "(555)
                // 123-4567", then "+1 (555) 123-4567".
                formattedPhone = "(" + strippedPhone.Substring(areaCodeStart, 3) + ") " + formattedPhone;
                
                if (hasCountry && !stripCountry)
                {
                    var countryEnd = strippedPhone.Length - 10;
                    
                    formattedPhone = "+" + strippedPhone.Substring(0, countryEnd) + " " + formattedPhone;
                }
            }
            
            return formattedPhone;
        }
        
        public string StripPhone(string phone, bool stripCountry = false)
        {
            if (string.IsNullOrWhiteSpace(phone))
            {
                return "";
            }
            
            var strippedPhone = phone.Trim();
            
            // Every non-digit is removed, including a leading "+".
            strippedPhone = Regex.Replace(strippedPhone, "[^0-9]", "", RegexOptions.Compiled);
            
            // Keeps only the last ten digits, so any country prefix is dropped.
            if (stripCountry && strippedPhone.Length > 10)
            {
                var start = strippedPhone.Length - 10;
                
                strippedPhone = strippedPhone.Substring(start);
            }
            
            return strippedPhone;
        }
    }
}
