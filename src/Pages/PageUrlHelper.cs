/*
 * Resolves Sitefinity page nodes to absolute URLs through the injected path helper, and extracts
 * the last path segment from a URL string.
 */
using System;
using Zalrivel.Sitefinity.Utils.Headless.Pages.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces;
using Telerik.Sitefinity.Modules.Pages;
using Telerik.Sitefinity.Pages.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Pages
{
    public class PageUrlHelper : IPageUrlHelper
    {
        private readonly IPathHelper _pathHelper;
        
        public PageUrlHelper(IPathHelper pathHelper)
        {
            _pathHelper = pathHelper;
        }
        
        public string GetUrlFromPageNode(PageNode node)
        {
            node = node ?? throw new ArgumentNullException(nameof(node));
            
            return _pathHelper.ToAbsolute(node.GetFullUrl());
        }
        
        public string GetUrlNameFromFullUrl(string fullUrl)
        {
            if (string.IsNullOrWhiteSpace(fullUrl))
            {
                return null;
            }
            
            // Trailing slashes are trimmed first, so "/a/b/" yields "b"; input with no slash is
            // returned whole, and input made only of slashes yields "".
            var pathParts = fullUrl.TrimEnd('/').Split('/');
            
            return pathParts[pathParts.Length - 1];
        }
    }
}
