/*
 * Contract exposing an SMS provider class path and its JSON configuration string.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Settings.Interfaces
{
    public interface IUtilsAppSettings
    {
        string SMSProviderClassPath { get; }
        string SMSProviderConfigJson { get; }
    }
}
