/*
 * Creates Sitefinity data managers. Dynamic module managers get their provider name from the
 * injected reader, any manager type is created through its static GetManager factory, and role
 * managers are tied to a fixed provider.
 */
using System;
using System.Reflection;
using Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using Telerik.Sitefinity.DynamicModules;
using Telerik.Sitefinity.Security;

namespace Zalrivel.Sitefinity.Utils.Headless.Managers
{
    public class SitefinityManagerFactory : ISitefinityManagerFactory
    {
        private readonly IDefaultDynamicModuleProviderNameReader _defaultDynamicModuleProviderNameReader;

        public SitefinityManagerFactory(IDefaultDynamicModuleProviderNameReader defaultDynamicModuleProviderNameReader)
        {
            _defaultDynamicModuleProviderNameReader = defaultDynamicModuleProviderNameReader;
        }
        
        public DynamicModuleManager GetDefaultDynamicModuleManager(Type type, string transactionName = null)
        {
            // The provider name is looked up for each requested type, and transactionName is
            // passed through unchanged.
            return DynamicModuleManager.GetManager(_defaultDynamicModuleProviderNameReader.GetDefaultProviderName(type), transactionName);
        }
        
        public TManager GetManager<TManager>(string providerName = null, string transactionName = null) where TManager : class
        {
            // Reflection finds a public static GetManager(string, string) on TManager and invokes
            // it with both arguments, nulls included. If no such method exists, GetMethod returns
            // null and Invoke fails. A result that is not a TManager becomes null through the as
            // cast.
            return typeof(TManager)
                   .GetMethod("GetManager", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string), typeof(string) }, null)
                   .Invoke(null, new object[] {providerName, transactionName}) as TManager;
        }

        public RoleManager GetSystemRoleManager(string transactionName = null)
        {
            // Always uses the provider named "AppRoles", whatever role provider is otherwise
            // configured.
            return RoleManager.GetManager("AppRoles", transactionName);
        }
    }
}
