/*
 * Enumerates the data kinds an additional search index field can take, from plain text through to
 * classification.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Search
{
    public enum AdditionalFieldDataTypes
    {
        String,
        LongText,
        Choices,
        YesNo,
        DateTime,
        WholeNumber,
        DecimalNumber,
        Classification
    }
}
