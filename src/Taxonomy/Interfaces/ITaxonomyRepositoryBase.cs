/*
 * Contract exposing the name of the taxonomy a repository works on.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Taxonomy.Interfaces
{
    public interface ITaxonomyRepositoryBase
    {
        string TaxonomyName { get; }
    }
}
