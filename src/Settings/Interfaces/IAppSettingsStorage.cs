/*
 * Contract that reads a typed setting by key, with a default value supplied by the caller.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Settings.Interfaces
{
    public interface IAppSettingsStorage
    {
        T Get<T>(string key, T def = default(T));
    }
}
