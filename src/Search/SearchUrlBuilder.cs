/*
 * Gives a URL for a search result item: page nodes go through the page URL helper, IHasUrlName
 * items return their UrlName, and null or any other object yields an empty string.
 */
using System;
using Zalrivel.Sitefinity.Utils.Headless.Pages.Interfaces;
using Telerik.Sitefinity.GenericContent.Model;
using Telerik.Sitefinity.Pages.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Search
{
    public class SearchUrlBuilder : Search.Interfaces.ISearchUrlBuilder
    {
        private readonly IPageUrlHelper _pageUrlHelper;

        public SearchUrlBuilder(IPageUrlHelper pageUrlHelper)
        {
            _pageUrlHelper = pageUrlHelper ?? throw new ArgumentNullException(nameof(pageUrlHelper));
        }

        public string GetUrl(object dataItem)
        {
            if (dataItem == null)
            {
                return "";
            }

            // Page nodes, including subclasses, are checked first, so they never reach the UrlName
            // branch.
            if (typeof(PageNode).IsAssignableFrom(dataItem.GetType()))
            {
                return _pageUrlHelper.GetUrlFromPageNode((PageNode)dataItem);
            }

            if (!(dataItem is IHasUrlName hasUrl))
            {
                return "";
            }

            return hasUrl.UrlName;
        }
    }
}
