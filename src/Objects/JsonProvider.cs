/*
 * Thin wrapper over Newtonsoft.Json's default serializer settings for encoding and decoding JSON.
 */
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;
using Newtonsoft.Json;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects
{
    public class JsonProvider : IJsonProvider
    {
        public TClass Decode<TClass>(string json)
        {
            return JsonConvert.DeserializeObject<TClass>(json);
        }
        
        public T DecodeAnonymous<T>(string json, T definition)
        {
            // The definition object only supplies the target shape, usually an anonymous type. Its
            // values are not copied into the result.
            return JsonConvert.DeserializeAnonymousType<T>(json, definition);
        }
        
        public string Encode(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
