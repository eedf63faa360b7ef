/*
 * Base repository for one flat Sitefinity taxonomy, named by the TaxonomyName a subclass supplies.
 * Reads look up the taxonomy and its taxa through the taxonomy utilities by that name. CreateTaxon
 * builds the new taxon with a TaxonomyManager obtained once in the constructor and adds it to the
 * taxonomy's Taxa. SaveChanges commits that manager, so it should be called after creating taxa.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Taxonomy.Interfaces;
using Telerik.Sitefinity.Taxonomies;
using Telerik.Sitefinity.Taxonomies.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Taxonomy
{
    public abstract class FlatTaxonomyRepositoryBase : TaxonomyRepositoryBase, IFlatTaxonomyRepositoryBase
    {
        readonly TaxonomyManager _taxonomyManager;
        readonly ITaxonomyUtils _taxonomyUtils;
        readonly IStringHelper _stringHelper;
        
        public FlatTaxonomyRepositoryBase(ISitefinityManagerFactory sitefinityManagerFactory, ITaxonomyUtils taxonomyUtils, IStringHelper stringHelper)
        {
            _taxonomyManager = sitefinityManagerFactory.GetManager<TaxonomyManager>();
            _taxonomyUtils = taxonomyUtils;
            _stringHelper = stringHelper;
        }

        public virtual IList<FlatTaxon> GetAllTaxa()
        {
            return _taxonomyUtils.GetFlatTaxaByTaxonomyName(TaxonomyName).ToList();
        }

        public virtual FlatTaxonomy GetTaxonomy()
        {
            // The cast throws InvalidCastException when the taxonomy with this name is not flat.
            return (FlatTaxonomy)_taxonomyUtils.GetTaxonomyByName(TaxonomyName);
        }

        public virtual FlatTaxon CreateTaxon(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Title keeps the name as given, while Name and UrlName both get the URL-safe form.
            var urlSafeName = _stringHelper.TransformForUrl(name);

            var taxon = _taxonomyManager.CreateTaxon<FlatTaxon>();
            taxon.Title = name;
            taxon.Name = urlSafeName;
            taxon.UrlName = urlSafeName;
            GetTaxonomy().Taxa.Add(taxon);

            return taxon;
        }

        public virtual void SaveChanges()
        {
            _taxonomyManager.SaveChanges();
        }

        public FlatTaxon GetTaxon(Guid id)
        {
            // Scans the taxa of the named taxonomy for a matching Id and returns null when none
            // matches.
            return _taxonomyUtils.GetFlatTaxaByTaxonomyName(TaxonomyName).FirstOrDefault(x => x.Id == id);
        }
    }
}
