/*
 * Pairs a search field name with an integer field type code.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Search
{
    public class AdditionalField
    {
        public string FieldName { get; set; }
        public int FieldType { get; set; }
    }
}
