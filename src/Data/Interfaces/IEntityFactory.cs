/*
 * Contract for turning Sitefinity DynamicContent into Entity subclasses, singly or as lists from a
 * query or a list; the new() constraint lets implementations create an entity before LoadContent
 * fills it.
 */
using System.Collections.Generic;
using System.Linq;
using Zalrivel.Sitefinity.Utils.Headless.Data.Entities;
using Telerik.Sitefinity.DynamicModules.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces
{
    public interface IEntityFactory<TEntity> where TEntity : Entity, new()
    {
        IList<TEntity> BuildList(IQueryable<DynamicContent> contentQuery);
        IList<TEntity> BuildList(IList<DynamicContent> dynamicContents);
        TEntity Build(DynamicContent content);
        void LoadContent(DynamicContent content, TEntity entity);
    }
}
