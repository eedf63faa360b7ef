/*
 * Contract for publishing dynamic content and for fetching live or master items by type and id,
 * each through a DynamicModuleManager that the caller supplies.
 */
using System;
using Telerik.Sitefinity.DynamicModules;
using Telerik.Sitefinity.DynamicModules.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces
{
    public interface IDynamicModuleUtils
    {
        void Publish(DynamicModuleManager manager, DynamicContent content);
        DynamicContent GetDataItemLive(DynamicModuleManager manager, Type dynamicContentType, Guid id);
        /// <summary>
        /// checkPublished is false unless the caller sets it.
        /// </summary>
        DynamicContent GetDataItemMaster(
            DynamicModuleManager manager,
            Type dynamicContentType,
            Guid id,
            bool checkPublished = false
        );
    }
}
