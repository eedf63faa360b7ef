/*
 * Contract that produces a URL string for a data item passed as object.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces
{
    public interface ISearchUrlBuilder
    {
        string GetUrl(object dataItem);
    }
}
