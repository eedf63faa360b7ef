/*
 * Base for taxonomy repositories, where each subclass names the taxonomy it works on through
 * TaxonomyName.
 */
using Zalrivel.Sitefinity.Utils.Headless.Taxonomy.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Taxonomy
{
    public abstract class TaxonomyRepositoryBase : ITaxonomyRepositoryBase
    {
        public abstract string TaxonomyName { get; }
    }
}
