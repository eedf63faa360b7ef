/*
 * Base repository for one dynamic content type, given by the abstract Type, that reads, saves and
 * publishes items through a DynamicModuleManager. The manager comes from the injected factory on
 * the first access to DynamicModuleManager and is then reused, so Data, SaveChanges, Publish and
 * GetMasterContent all share one manager instance. GetMasterContent resolves an entity to its
 * master item, loading it by MasterId when the entity holds no item or holds one that is not the
 * master.
 */
using Zalrivel.Sitefinity.Utils.Headless.Data.Entities;
using Zalrivel.Sitefinity.Utils.Headless.Data.Repositories.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using System;
using System.Linq;
using Telerik.Sitefinity.DynamicModules;
using Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces;
using Telerik.Sitefinity.DynamicModules.Model;
using Telerik.Sitefinity.GenericContent.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Data.Repositories
{
    public abstract class Repository<TEntity> : IRepository<TEntity>
        where TEntity : Entity, new()
    {
        private DynamicModuleManager _dynamicModuleManager;
        private readonly ISitefinityManagerFactory _managerFactory;
        private readonly IDynamicModuleUtils _dynamicModuleUtils;

        public abstract Type Type { get; }

        protected Repository(ISitefinityManagerFactory managerFactory, IDynamicModuleUtils dynamicModuleUtils)
        {
            _managerFactory = managerFactory;
            _dynamicModuleUtils = dynamicModuleUtils;
        }

        protected virtual DynamicModuleManager CreateDynamicModuleManager()
        {
            return _managerFactory.GetDefaultDynamicModuleManager(Type);
        }

        public virtual DynamicModuleManager DynamicModuleManager
        {
            get
            {
                // The manager is created on first access only; if CreateDynamicModuleManager
                // returns null, the next access calls it again.
                if (_dynamicModuleManager == null)
                    _dynamicModuleManager = CreateDynamicModuleManager();

                return _dynamicModuleManager;
            }
        }

        public virtual IQueryable<DynamicContent> Data
        {
            get { return DynamicModuleManager.GetDataItems(Type); }
        }

        public virtual void SaveChanges()
            => DynamicModuleManager.SaveChanges();

        public virtual void Publish(DynamicContent content)
            => _dynamicModuleUtils.Publish(DynamicModuleManager, content);

        protected DynamicContent GetMasterContent(Entity entity)
        {
            var masterContent = entity.ContentItem;
            // Any status other than Master means the held item is not the master, so it is
            // replaced by a lookup through MasterId.
            if ((masterContent == null) || (entity.Status != ContentLifecycleStatus.Master))
                masterContent = _dynamicModuleUtils.GetDataItemMaster(
                    DynamicModuleManager,
                    Type,
                    entity.MasterId
                );

            return masterContent;
        }
    }
}
