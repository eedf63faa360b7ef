/*
 * Applies ArgsBase sorting and paging to LINQ queries; call OrderBy before ApplyPaging so that
 * Skip and Take act on a defined order.
 */
using Zalrivel.Sitefinity.Utils.Headless.Data.Searchers.Interfaces;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Zalrivel.Sitefinity.Utils.Headless.Data.Searchers
{
    public class SearcherHelper : ISearcherHelper
    {
        public IOrderedQueryable<EntityType> OrderBy<ColumnType, EntityType>(
            IQueryable<EntityType> query,
            Expression<Func<EntityType, ColumnType>> expr,
            ArgsBase args)
        {
            // Null args or Ascending give an ascending sort; only Descending reverses it.
            if (args == null || args.SortDirection == SortDirections.Ascending)
                return query.OrderBy(expr);

            return query.OrderByDescending(expr);
        }

        public IQueryable<EntityType> ApplyPaging<EntityType>(
            IQueryable<EntityType> query,
            ArgsBase args,
            out int totalItems)
        {
            // With null args the query comes back unpaged, and totalItems is 0 instead of the real
            // count.
            if (args == null)
            {
                totalItems = 0;
                return query;
            }

            if (args.PageIndex < 0)
                throw new ArgumentException("PageIndex must be greater than or equal to 0");

            if (args.PageSize < 0)
                throw new ArgumentException("PageSize must be greater than or equal to 0");

            // The count runs before Skip and Take, so the total covers every match and not just
            // one page.
            totalItems = query.Count();

            // PageSize 0 turns paging off: the whole query comes back and totalItems is reset to 0
            // after the count has run.
            if (args.PageSize == 0)
            {
                totalItems = 0;
                return query;
            }

            // Example: PageIndex 2 and PageSize 10 skip 20 rows and take rows 21 to 30.
            int skipAmount = args.PageIndex * args.PageSize;
            return query.Skip(skipAmount).Take(args.PageSize);
        }
    }
}
