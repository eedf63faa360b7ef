/*
 * Contract that produces a new URL from a URL and a dictionary of values.
 */
using System.Collections.Generic;

namespace Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces
{
    public interface IQueryStringBuilder
    {
        string GetNewUrl(string url, IDictionary<string, string> data);
    }
}
