/*
 * Paging and sorting arguments: a zero-based page index, a page size, a sort field name and an
 * ascending or descending direction.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Data.Searchers
{
    public enum SortDirections
    {
        Ascending = 0,
        Descending = 1
    }

    public class ArgsBase
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public string SortField { get; set; }
        public SortDirections SortDirection { get; set; }
    }
}
