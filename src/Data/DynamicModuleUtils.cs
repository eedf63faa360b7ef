/*
 * Resolves dynamic content items by id to their master or live lifecycle version, and publishes
 * items. Every lookup goes through the DynamicModuleManager the caller passes in, using its
 * lifecycle and provider.
 */
using Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces;
using System;
using System.Linq;
using Telerik.Sitefinity;
using Telerik.Sitefinity.DynamicModules;
using Telerik.Sitefinity.DynamicModules.Model;
using Telerik.Sitefinity.GenericContent.Model;
using Telerik.Sitefinity.Workflow;

namespace Zalrivel.Sitefinity.Utils.Headless.Data
{
    public class DynamicModuleUtils : IDynamicModuleUtils
    {
        /// <summary>
        /// Searches all items of the type regardless of status, so a temp or live id still resolves
        /// to its master. With checkPublished, the method returns null when that master has no live
        /// version.
        /// </summary>
        public DynamicContent GetDataItemMaster(DynamicModuleManager manager, Type dynamicContentType, Guid id, bool checkPublished = false)
        {
            //Get master (Draft) item
            var content = manager.GetDataItems(dynamicContentType).FirstOrDefault(x => x.Id == id);

            if (content == null)
            {
                return null;
            }

            //Get Master of current content in case Id is in Temp state or other 
            if (content.Status != ContentLifecycleStatus.Master)
            {
                // The cast assumes the lifecycle returns the master as DynamicContent for a
                // dynamic item.
                content = (DynamicContent)manager.Lifecycle.GetMaster(content);
            }

            if (checkPublished)
            {
                var liveItem = manager.Lifecycle.GetLive(content);

                if (liveItem == null)
                {
                    return null;
                }
            }

            return content;
        }

        public DynamicContent GetDataItemLive(DynamicModuleManager manager, Type dynamicContentType, Guid id)
        {
            var content = manager.GetDataItems(dynamicContentType).FirstOrDefault(x => x.Id == id);

            // A found item that is not live is replaced by its live version. When there is none,
            // the null result falls through to the check below.
            if (content != null && content.Status != ContentLifecycleStatus.Live)
            {
                content = (DynamicContent)manager.Lifecycle.GetLive(content);
            }

            if (content == null)
            {
                return null;
            }

            return content;
        }

        public void Publish(DynamicModuleManager manager, DynamicContent content)
        {
            manager.Lifecycle.Publish(content);
            // Publishing goes through the lifecycle first. The workflow status text is then set
            // separately, keyed by the provider's application name.
            content.SetWorkflowStatus(manager.Provider.ApplicationName, "Published");
        }
    }
}
