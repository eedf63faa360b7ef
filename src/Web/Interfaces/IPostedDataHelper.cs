/*
 * Contract for reading posted form data: BuildGenericPostDataFromRequest turns an HttpRequestBase
 * into a dictionary from keys to value arrays, and each typed getter reads from that dictionary,
 * so callers build it once and then pass it to the getters.
 */
using System.Collections.Generic;
using System.Web;

namespace Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces
{
    public interface IPostedDataHelper
    {
        Dictionary<string, string[]> BuildGenericPostDataFromRequest(HttpRequestBase request);
        int GetInt(IDictionary<string, string[]> postedData, string key, int def = 0);
        string GetString(IDictionary<string, string[]> postedData, string key, string def = null);
        bool GetBool(IDictionary<string, string[]> postedData, string key, bool def = false);
        IList<int> GetIntArray(IDictionary<string, string[]> postedData, string key, int defElem = 0);
        IList<string> GetStringArray(IDictionary<string, string[]> postedData, string key, string defElem = null);
        IList<bool> GetBoolArray(IDictionary<string, string[]> postedData, string key, bool defElem = false);
        /// <summary>
        /// Unlike the other getters, this one takes no default value parameter.
        /// </summary>
        IList<T> GetComplexObjectList<T>(IDictionary<string, string[]> postedData, string key);
    }
}
