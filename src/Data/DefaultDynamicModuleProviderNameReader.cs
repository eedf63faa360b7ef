/*
 * Looks up which module owns a dynamic content type by matching its CLR full name against the
 * active module builder types, then returns that module's default provider name.
 */
using Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces;
using System;
using System.Linq;
using Telerik.Sitefinity.DynamicModules;
using Telerik.Sitefinity.DynamicModules.Builder;

namespace Zalrivel.Sitefinity.Utils.Headless.Data
{
    public class DefaultDynamicModuleProviderNameReader : IDefaultDynamicModuleProviderNameReader
    {
        public string GetDefaultProviderName(Type dynamicModuleType)
        {
            // If no active type has that full name, moduleName stays null and that null is passed
            // to GetDefaultProviderName.
            var moduleName = ModuleBuilderManager.GetActiveTypes()
                .Where(t => t.FullTypeName == dynamicModuleType.FullName)
                .Select(x => x.ModuleName)
                .FirstOrDefault();

            return DynamicModuleManager.GetDefaultProviderName(moduleName); 
        }
    }
}
