/*
 * Looks up flat taxonomies by name and the flat taxa that belong to them. The TaxonomyManager is
 * taken once from the injected factory and shared by both methods for the instance's lifetime.
 * GetFlatTaxaByTaxonomyName resolves the taxonomy first. An unknown name gives an empty in-memory
 * query instead of null.
 */
using System.Linq;
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Taxonomy.Interfaces;
using Telerik.Sitefinity.Taxonomies;
using Telerik.Sitefinity.Taxonomies.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Taxonomy
{
    public class TaxonomyUtils : ITaxonomyUtils
    {
        readonly TaxonomyManager _taxonomyManager;

        public TaxonomyUtils(ISitefinityManagerFactory sitefinityManagerFactory)
        {
            _taxonomyManager = sitefinityManagerFactory.GetManager<TaxonomyManager>();
        }

        public IQueryable<FlatTaxon> GetFlatTaxaByTaxonomyName(string taxonomyName)
        {
            var taxonomy = GetTaxonomyByName(taxonomyName);

            if (taxonomy == null)
            {
                return new System.Collections.Generic.List<FlatTaxon>().AsQueryable();
            }

            // The filter is a deferred query that runs only when enumerated, using the manager
            // held in the field.
            return _taxonomyManager.GetTaxa<FlatTaxon>().Where(x => x.TaxonomyId == taxonomy.Id);
        }

        public ITaxonomy GetTaxonomyByName(string name)
        {
            // Only flat taxonomies are searched, so a hierarchical taxonomy with this name yields
            // null; if several share the name, the first match is used.
            return _taxonomyManager.GetTaxonomies<FlatTaxonomy>().FirstOrDefault(x => x.Name == name);
        }
    }
}
