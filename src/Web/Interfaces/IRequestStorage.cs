/*
 * Contract for storing and retrieving typed values under string keys.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces
{
    public interface IRequestStorage
    {
        T Get<T>(string key);
        void Set<T>(string key, T obj);
    }
}
