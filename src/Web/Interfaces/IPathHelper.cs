/*
 * Contract for URL helpers: relative checks, the current URL with or without its query string,
 * protocol and domain, return URL encoding and decoding with a root default, query strings with
 * exclusions, and absolute conversion.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces
{
    public interface IPathHelper
    {
        bool IsRelativeUrl(string path);
        string GetRelativeUrl();
        string GetProtocolAndDomain();
        string GetCurrentUrl();
        string GetCurrentUrlWithoutQueryString();
        string GenerateReturnUrl(string url);
        string DecodeReturnUrl(string encodedUrl, string def = "/");
        string GetQueryString(params string[] exclude);
        string ToAbsolute(string url);
    }
}
