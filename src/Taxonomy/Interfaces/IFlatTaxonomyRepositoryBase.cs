/*
 * Contract extending ITaxonomyRepositoryBase with flat taxonomy access: reading the taxonomy and
 * all its taxa, creating or fetching a taxon, and saving changes.
 */
using System;
using System.Collections.Generic;
using Telerik.Sitefinity.Taxonomies.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Taxonomy.Interfaces
{
    public interface IFlatTaxonomyRepositoryBase : ITaxonomyRepositoryBase
    {
        IList<FlatTaxon> GetAllTaxa();
        FlatTaxonomy GetTaxonomy();
        FlatTaxon CreateTaxon(string name);
        FlatTaxon GetTaxon(Guid id);
        void SaveChanges();
    }
}
