/*
 * Contract exposing a dynamic module manager, its content type and a queryable of that content,
 * plus saving pending changes and publishing an item.
 */
using System;
using System.Linq;
using Telerik.Sitefinity.DynamicModules;
using Telerik.Sitefinity.DynamicModules.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Data.Repositories.Interfaces
{
    public interface IRepository<TEntity>
    {
        DynamicModuleManager DynamicModuleManager { get; }

        Type Type { get; }

        IQueryable<DynamicContent> Data { get; }

        void SaveChanges();

        void Publish(DynamicContent content);
    }
}
