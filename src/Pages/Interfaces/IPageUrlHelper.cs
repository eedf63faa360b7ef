/*
 * Contract that derives a URL name from a full URL and a URL from a PageNode.
 */
using Telerik.Sitefinity.Pages.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Pages.Interfaces
{
    public interface IPageUrlHelper
    {
        string GetUrlNameFromFullUrl(string fullUrl);
        string GetUrlFromPageNode(PageNode node);
    }
}
