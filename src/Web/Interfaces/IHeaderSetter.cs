/*
 * Contract that applies a dictionary of header names and values to a WebRequest.
 */
using System.Collections.Generic;
using System.Net;

namespace Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces
{
    public interface IHeaderSetter
    {
        void SetHeader(WebRequest request, IDictionary<string, string> headers);
    }
}
