/*
 * Marks a property with the search document field it is loaded from; a null, empty or whitespace
 * name throws at construction.
 */
using System;

namespace Zalrivel.Sitefinity.Utils.Headless.Search
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SearchFieldAttribute : Attribute
    {
        public SearchFieldAttribute(string fieldName)
        {
            if (string.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentNullException(nameof(fieldName));
            }

            FieldName = fieldName;
        }

        public string FieldName { get; private set; }
    }
}
