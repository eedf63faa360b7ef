/*
 * Answers questions about the current request's URL and converts URLs between relative, encoded
 * and absolute forms. Every method that reads the request goes through the HttpContextBase given
 * to the constructor, so results follow whatever request that context holds. ToAbsolute builds on
 * GetProtocolAndDomain for its scheme and host.
 */
using System;
using System.Linq;
using System.Web;
using Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Web
{
    public class PathHelper : IPathHelper
    {
        private readonly HttpContextBase _httpContext;

        public PathHelper(HttpContextBase httpContext)
        {
            _httpContext = httpContext;
        }

        public bool IsRelativeUrl(string path)
        {
            // An absolute URL, one with a scheme, does not parse as the relative kind, so it
            // yields false; a site path such as "/a" yields true.
            return Uri.TryCreate(path, UriKind.Relative, out _);
        }

        public string GetRelativeUrl()
        {
            return _httpContext.Request.Url.PathAndQuery;
        }

        public string GetProtocolAndDomain()
        {
            // The authority part keeps scheme, host and any non-default port and drops the path
            // and query, with no trailing slash.
            return _httpContext.Request.Url.GetLeftPart(UriPartial.Authority);
        }

        public string GetCurrentUrl()
        {
            return _httpContext.Request.Url.AbsoluteUri;
        }

        public string GetCurrentUrlWithoutQueryString()
        {
            return _httpContext.Request.Url.GetLeftPart(UriPartial.Path);
        }

        public string GenerateReturnUrl(string url)
        {
            return HttpUtility.UrlEncode(url);
        }

        public string DecodeReturnUrl(string encodedUrl, string def = "/")
        {
            var url = HttpUtility.UrlDecode(encodedUrl);

            // A null, empty or whitespace-only decoded value falls back to def, so a missing
            // return URL gives "/" unless the caller passes another default.
            return string.IsNullOrWhiteSpace(url) ? def : url;
        }

        public string GetQueryString(params string[] exclude)
        {
            var requestQuery = _httpContext.Request.QueryString;

            // Excluded keys are matched case-insensitively. Null keys (values given with no name)
            // are dropped. A key with several values gives one pair per value, with key and value
            // each URL-encoded.
            return string.Join("&", requestQuery.AllKeys
                .Where(x => x != null && !exclude.Contains(x, StringComparer.OrdinalIgnoreCase))
                .SelectMany(key => requestQuery.GetValues(key).Select(value => HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(value))));
        }

        public string ToAbsolute(string url)
        {
            // Only the tilde is removed, so "~/x" becomes the site path "/x". A site path then
            // gets scheme and host in front, and any other input, including an absolute URL, comes
            // back unchanged. url must not be null, since StartsWith is called on it.
            if (url.StartsWith("~/"))
            {
                url = url.Substring(1);
            }

            if (url.StartsWith("/"))
            {
                return GetProtocolAndDomain() + url;
            }

            return url;
        }
    }
}
