// Stand-in for the Plivo SDK, which no registry here serves; Plivo's SMS service can't be reached from here.
// Message.Create sends nothing: it keeps each created message in MessageInterface.Created for a caller to read back.
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Plivo
{
    public class PlivoApi
    {
        public PlivoApi(string authId, string authToken)
        {
            Message = new MessageInterface(authId);
        }

        public MessageInterface Message { get; }
    }

    public class MessageInterface
    {
        public static readonly ConcurrentQueue<CreatedMessage> Created = new ConcurrentQueue<CreatedMessage>();

        private readonly string _authId;

        internal MessageInterface(string authId)
        {
            _authId = authId;
        }

        public CreatedMessage Create(List<string> dst, string text, string src)
        {
            var message = new CreatedMessage { Destinations = dst, Text = text, Source = src, AuthId = _authId };
            Created.Enqueue(message);

            return message;
        }
    }

    public class CreatedMessage
    {
        public List<string> Destinations { get; set; }

        public string Text { get; set; }

        public string Source { get; set; }

        public string AuthId { get; set; }
    }
}
