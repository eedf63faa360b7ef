/*
 * Holds one page of results together with the total item count across all pages.
 */
using System.Collections.Generic;

namespace Zalrivel.Sitefinity.Utils.Headless.Data.Searchers
{
    public class SearcherResult<TEntity>
    {
        public IList<TEntity> Results { get; set; }
        public int TotalItems { get; set; }
    }
}
