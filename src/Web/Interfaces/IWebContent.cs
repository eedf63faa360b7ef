/*
 * Contract that fetches a URL's content as a string, using GET by default, with optional data and
 * header dictionaries.
 */
using System.Collections.Generic;

namespace Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces
{
    public interface IWebContent
    {
        string GetContent(
            string url,
            string method = "GET",
            IDictionary<string, string> data = null,
            IDictionary<string, string> headers = null
        );
    }
}
