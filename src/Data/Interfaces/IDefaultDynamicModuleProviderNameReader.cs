/*
 * Contract that returns a provider name string for a given dynamic module type.
 */
using System;

namespace Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces
{
    public interface IDefaultDynamicModuleProviderNameReader
    {
        string GetDefaultProviderName(Type dynamicModuleType);
    }
}
