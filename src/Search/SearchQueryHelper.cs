/*
 * Makes sure the query's root filter is an AND filter that callers can add conditions to. A
 * missing filter becomes an empty AND filter, and an OR root is nested inside a new AND filter.
 * The query is changed in place, and its root is returned.
 */
using Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces;
using Telerik.Sitefinity.Services.Search;

namespace Zalrivel.Sitefinity.Utils.Headless.Search
{
    public class SearchQueryHelper : ISearchQueryHelper
    {
        public SearchFilter GetFilter(ISearchQuery query)
        {
            if (query.Filter == null)
            {
                query.Filter = new SearchFilter { Operator = QueryOperator.And };
            }
            else if (query.Filter.Operator == QueryOperator.Or)
            {
                var newFilter = new SearchFilter { Operator = QueryOperator.And };
                newFilter.AddFilter(query.Filter);
                query.Filter = newFilter;
            }
            return (SearchFilter)query.Filter;
        }
    }
}
