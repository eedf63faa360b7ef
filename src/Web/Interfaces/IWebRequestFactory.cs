/*
 * Contract that creates a WebRequest for a given URL string.
 */
using System.Net;

namespace Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces
{
    public interface IWebRequestFactory
    {
        WebRequest GetWebRequest(string url);
    }
}
