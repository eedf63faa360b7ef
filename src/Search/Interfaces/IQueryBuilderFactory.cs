/*
 * Contract that creates a Sitefinity search IQueryBuilder through a parameterless method.
 */
using Telerik.Sitefinity.Services.Search;

namespace Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces
{
    public interface IQueryBuilderFactory
    {
        IQueryBuilder CreateQueryBuilder();
    }
}
