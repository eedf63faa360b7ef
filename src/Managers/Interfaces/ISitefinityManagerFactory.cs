/*
 * Contract for getting Sitefinity managers: any class manager by optional provider name, a
 * DynamicModuleManager for a given type, and a RoleManager, each optionally inside a named
 * transaction.
 */
using Telerik.Sitefinity.DynamicModules;
using Telerik.Sitefinity.Security;
using Telerik.Sitefinity.Security.Data;

namespace Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces
{
    public interface ISitefinityManagerFactory
    {
        TManager GetManager<TManager>(string providerName = null, string transactionName = null)
            where TManager : class;

        DynamicModuleManager GetDefaultDynamicModuleManager(System.Type type, string transactionName = null);

        RoleManager GetSystemRoleManager(string transactionName = null);
    }
}
