/*
 * Contract that creates a PlivoApi client from an auth id and a token.
 */
using Plivo;

namespace Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces
{
    public interface IPlivoApiFactory
    {
        PlivoApi GetInstance(string authId, string authToken);
    }
}
