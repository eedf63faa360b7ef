using System;
using System.Linq;
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Pages.Interfaces;
using Telerik.Sitefinity.Modules.Pages;
using Telerik.Sitefinity.Pages.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Pages
{
    public partial class PageRepository : IPageRepository
    {
        private readonly IPageUrlHelper _pageUrlHelper;
        private readonly ISitefinityManagerFactory _sitefinityManagerFactory;

        public PageRepository(ISitefinityManagerFactory sitefinityManagerFactory, IPageUrlHelper pageUrlHelper)
        {
            _sitefinityManagerFactory = sitefinityManagerFactory;
            _pageUrlHelper = pageUrlHelper;
        }

        public IQueryable<PageNode> FindByUrlName(string urlName)
        {
            // A null name gives an empty query instead of throwing, so FindByUrl gets null rather
            // than an exception.
            if (urlName == null)
            {
                return Enumerable.Empty<PageNode>().AsQueryable();
            }

            var pageManager = GetPageManager();
            // Both sides are lowered, so the match ignores case.
            return pageManager.GetPageNodes().Where(n => n.UrlName.ToLower() == urlName.ToLower());
        }

        public PageNode FindByUrl(string url)
        {
            // The URL is normalized the same way node URLs are at the final comparison, so both
            // sides compare in one form. For example, "~/About/" becomes "/about". A null url
            // throws here.
            url = url.TrimEnd('/');
            url = url.TrimStart('~');
            url = url.ToLower();

            var urlName = _pageUrlHelper.GetUrlNameFromFullUrl(url);
            var nodes = FindByUrlName(urlName);

            //Not the greatest way to do this, but items are semi-intermingled in Sitefinity. 
            //What might happen if you have a url like /pages/page-url which is technically valid. 
            //In that case, the url /page-url would exist in the node list AND /pages/page-url, so it could return the wrong value
            //This way we know mathematically we are getting the right one.
            var list = nodes.ToList();
            // The first node whose normalized full URL equals the normalized input wins. If none
            // matches, the result is null.
            return list.FirstOrDefault(x => x.GetFullUrl().TrimStart('~').TrimEnd('/').ToLower() == url);
        }

        public PageNode FindByOtherUrls(string url)
        {
            var pageManager = GetPageManager();
            // Additional URLs may be stored with or without a leading tilde, so both forms are
            // tried. For example, "/old" is also tried as "~/old".
            var urlTilde = "~" + url;
            return pageManager.GetPageNodes().FirstOrDefault(n => n.Urls.Any(u => u.Url == url) || n.Urls.Any(u => u.Url == urlTilde));
        }


        public PageNode FindById(Guid id)
        {
            var pageManager = GetPageManager();
            return pageManager.GetPageNode(id);
        }

        /// <summary>
        /// This is virtual so that a subclass can supply a different manager.
        /// </summary>
        protected virtual PageManager GetPageManager() => _sitefinityManagerFactory.GetManager<PageManager>();
    }
}
