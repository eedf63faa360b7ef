/*
 * Contract for applying ArgsBase sort direction and paging to an IQueryable; ApplyPaging also
 * reports a total item count through an out parameter, so one call returns both the page and the
 * total.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Zalrivel.Sitefinity.Utils.Headless.Data.Searchers.Interfaces
{
    public interface ISearcherHelper
    {
        IOrderedQueryable<EntityType> OrderBy<ColumnType, EntityType>(
            IQueryable<EntityType> query,
            Expression<Func<EntityType, ColumnType>> expr,
            ArgsBase args
        );

        IQueryable<EntityType> ApplyPaging<EntityType>(
            IQueryable<EntityType> query,
            ArgsBase args,
            out int totalItems
        );
    }
}
