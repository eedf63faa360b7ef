/*
 * Reads typed values out of a search index document by field name. GetGuidsFromStringArray treats
 * the field as an object array, drops null entries and keeps only those whose text parses as a
 * Guid. GetDateTime parses a string field and returns it in UTC. A missing value gives an empty
 * list or null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Sitefinity.Services.Search.Data;

namespace Zalrivel.Sitefinity.Utils.Headless.Search
{
    public static class DocumentExtensions
    {
        public static List<Guid> GetGuidsFromStringArray(this IDocument document, string field)
        {
            // The direct cast throws if the field holds anything other than an object array; a
            // null value becomes null through the ?. operator and leads to the empty list below.
            var strings = ((object[])document.GetValue(field))?.Where(x => x != null)
                        .Select(x => x.ToString())
                        .ToArray();

            var returnVal = new List<Guid>();

            if (strings == null)
            {
                return returnVal;
            }
            
            foreach (var str in strings)
            {
                // Entries that fail to parse are skipped silently, so an array holding "abc" and
                // one valid Guid string returns a list of one Guid.
                if (Guid.TryParse(str, out var guid))
                {
                    returnVal.Add(guid);
                }
            }

            return returnVal;
        }

        public static DateTime? GetDateTime(this IDocument document, string field)
        {
            var str = document.GetValue(field) as string;

            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }
            
            if (!DateTime.TryParse(str, out var dateTime))
            {
                return null;
            }

            // ToUniversalTime treats a parsed value without an explicit UTC kind as local time
            // before converting it.
            return dateTime.ToUniversalTime();
        }
    }
}
