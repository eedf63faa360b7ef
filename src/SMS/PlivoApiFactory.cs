/*
 * Builds a Plivo API client from an auth ID and token, throwing when either is null; every call
 * creates and returns a separate client.
 */
using System;
using Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces;
using Plivo;

namespace Zalrivel.Sitefinity.Utils.Headless.SMS
{
    public class PlivoApiFactory : IPlivoApiFactory
    {
        public PlivoApi GetInstance(string authId, string authToken)
        {
            authId = authId ?? throw new ArgumentNullException(nameof(authId));
            authToken = authToken ?? throw new ArgumentNullException(nameof(authToken));
            return new PlivoApi(authId, authToken);
        }
    }
}
