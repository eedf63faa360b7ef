/*
 * Contract for encoding objects as JSON and decoding JSON into typed results or into a shape given
 * by a sample definition.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces
{
    public interface IJsonProvider
    {
        TClass Decode<TClass>(string json);
        T DecodeAnonymous<T>(string json, T definition);
        string Encode(object obj);
    }
}
