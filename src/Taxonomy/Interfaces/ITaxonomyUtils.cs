/*
 * Contract for looking up a taxonomy by name and for querying the flat taxa that belong to a named
 * taxonomy.
 */
using System.Linq;
using Telerik.Sitefinity.Taxonomies.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Taxonomy.Interfaces
{
    public interface ITaxonomyUtils
    {
        IQueryable<FlatTaxon> GetFlatTaxaByTaxonomyName(string taxonomyName);

        ITaxonomy GetTaxonomyByName(string name);
    }
}
