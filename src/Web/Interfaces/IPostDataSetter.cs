/*
 * Contract that applies a dictionary of post data to a WebRequest.
 */
using System.Collections.Generic;
using System.Net;

namespace Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces
{
    public interface IPostDataSetter
    {
        void SetPostData(WebRequest request, IDictionary<string, string> data);
    }
}
