/*
 * Finds the site that applies to the current HTTP request. Requests under the admin paths read the
 * site selector cookie, and all other requests use the current site of Sitefinity's multisite
 * context.
 */
using System;
using System.Linq;
using Zalrivel.Sitefinity.Utils.Headless.Multisite.Interfaces;
using Telerik.Sitefinity.Multisite;
using Telerik.Sitefinity.Services;
using System.Web;

namespace Zalrivel.Sitefinity.Utils.Headless.Multisite
{
    public class CurrentSiteFinder : ICurrentSiteFinder
    {
        private readonly HttpContextBase _httpContext;
        
        public CurrentSiteFinder(HttpContextBase httpContext)
        {
            _httpContext = httpContext;
        }
        
        public ISite FindCurrentSite()
        {
            // Lower-casing makes the prefix checks below case-insensitive; query strings are not
            // part of AbsolutePath.
            var path = _httpContext.Request.Url.AbsolutePath.ToLower();
            
            // Site selector only works on sitefinity admin.  Uses cookie value.
            if (path.StartsWith("/sitefinity/") || path.StartsWith("/sf/")) 
            {
                return FromCookie();
            }
            
            // Requires SystemManager.CurrentContext to be a MultisiteContext, because the as cast
            // otherwise yields null.
            return (SystemManager.CurrentContext as MultisiteContext).CurrentSite;
        }
        
        private ISite FromCookie()
        {
            var multisiteContext = SystemManager.CurrentContext as MultisiteContext;
            var cookie = _httpContext.Request.Cookies["sf_site"];
            
            // With no cookie, the first site flagged IsDefault is returned, or null if none is
            // flagged.
            if (cookie == null)
            {
                return multisiteContext.GetSites().Where(x => x.IsDefault).FirstOrDefault();
            }

            var id = cookie.Value;
            
            // A cookie that is present but blank gives null rather than the default site.
            if (string.IsNullOrWhiteSpace(id))
            {
                return null;
            }
            
            // Guid.Parse throws a FormatException for any cookie value that is not a GUID.
            var siteId = Guid.Parse(id);
            
            // Returns null when no site has the cookie's id.
            return multisiteContext.GetSites().Where(x => x.Id == siteId).FirstOrDefault();
        }
    }
}
