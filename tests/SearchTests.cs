/*
 * Tests the search helpers against CMS managers: installing an index definition onto a publishing
 * point, finding definitions among loaded types, mapping index documents onto models through
 * SearchField attributes, combining query filters, and building item URLs. ProductsIndex is public
 * and concrete so the definition loader finds it. The nested subclasses change its site or content
 * types to drive the installer's edge cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Ninject.Extensions.Factory;
using Telerik.Sitefinity.Multisite;
using Telerik.Sitefinity.Pages.Model;
using Telerik.Sitefinity.Publishing;
using Telerik.Sitefinity.Publishing.Model;
using Telerik.Sitefinity.Services.Search;
using Telerik.Sitefinity.Services.Search.Data;
using Xunit;
using Zalrivel.Sitefinity.Utils.Headless.Objects;
using Zalrivel.Sitefinity.Utils.Headless.Search;
using Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Tests
{
    /// <summary>
    /// Names an existing site, two content types and one decimal additional field, which the
    /// installer test checks against the publishing point's settings.
    /// </summary>
    public class ProductsIndex : IIndexInstallerDefinition
    {
        public virtual string SiteName => "Shop";

        /// <summary>
        /// FieldType stores the enum's integer value, which the installer test expects to be
        /// serialized as 6.
        /// </summary>
        public IList<AdditionalField> AdditionalFields => new List<AdditionalField> { new AdditionalField { FieldName = "Price", FieldType = (int)AdditionalFieldDataTypes.DecimalNumber } };

        /// <summary>
        /// The second entry names page content; the installer test shows that it switches on the
        /// PagePipe settings.
        /// </summary>
        public virtual IList<string> ContentTypes => new List<string> { "Shop.Product", "Static HTML in pages" };

        public bool AllContentTypes => false;

        public string Name => "products";

        public bool DoNotInstall => false;
    }

    public class SearchTests
    {
        public enum Kind
        {
            None,
            Book
        }

        /// <summary>
        /// Kind is parsed from lowercase "book" into the enum, so the match ignores case.
        /// </summary>
        public class Result
        {
            [SearchField("Title")]
            public string Title { get; set; }

            [SearchField("Pages")]
            public int Pages { get; set; }

            [SearchField("Kind")]
            public Kind Kind { get; set; }

            [SearchField("Rating")]
            public int? Rating { get; set; }

            /// <summary>
            /// Pages and Rating each feed two properties of different types. The string "412" fills
            /// both int and int?, and the integer 5 fills int? and string.
            /// </summary>
            [SearchField("Pages")]
            public int? PageCount { get; set; }

            [SearchField("Rating")]
            public string RatingText { get; set; }

            /// <summary>
            /// The document has no Missing field, and the loader sets the property to null rather
            /// than keeping the "x" initializer.
            /// </summary>
            [SearchField("Missing")]
            public string Missing { get; set; } = "x";
        }

        private class NoTypesIndex : ProductsIndex
        {
            public override IList<string> ContentTypes => null;
        }

        private abstract class AbstractIndex : ProductsIndex
        {
        }

        private class UnknownSiteIndex : ProductsIndex
        {
            public override string SiteName => "Nowhere";
        }

        [Fact]
        public void DocumentExtensions_ReadGuidsAndDates()
        {
            var id = Guid.NewGuid();
            // Tags mixes a valid GUID string with a null and an unparseable entry, and only the
            // valid GUID is returned.
            var document = new Document(new Dictionary<string, object> { { "Tags", new object[] { id.ToString(), null, "not a guid" } }, { "Date", "2026-01-02T03:04:05Z" }, { "Bad", "soon" } });

            Assert.Equal(new[] { id }, document.GetGuidsFromStringArray("Tags"));
            Assert.Empty(document.GetGuidsFromStringArray("Missing"));
            // The ISO string's UTC clock values come back unchanged rather than shifted to local
            // time. An unparseable or absent field gives null.
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), document.GetDateTime("Date"));
            Assert.Null(document.GetDateTime("Bad"));
            Assert.Null(document.GetDateTime("Missing"));
        }

        [Fact]
        public void IndexInstaller_SetsContentTypesAndAdditionalFields()
        {
            // Both pipes are registered before the publishing point's settings name them.
            PublishingSystemFactory.RegisterPipe("ContentInboundPipe");
            PublishingSystemFactory.RegisterPipe("PagePipe");
            var sites = MultisiteManager.GetManager(null, null);
            // The Shop site must exist for ProductsIndex to install.
            sites.CreateSite().Name = "Shop";
            sites.SaveChanges();
            var publishing = PublishingManager.GetManager("SearchPublishingProvider", null);
            var point = publishing.CreatePublishingPoint();
            point.Name = "products";
            var products = new SitefinityContentPipeSettings { PipeName = "ContentInboundPipe", IsInbound = true, ContentTypeName = "Shop.Product" };
            var news = new SitefinityContentPipeSettings { PipeName = "ContentInboundPipe", IsInbound = true, ContentTypeName = "News", IsActive = true };
            var pages = new PipeSettings { PipeName = "PagePipe", IsInbound = true };
            // AdditionalData starts as an empty JSON array, which the installer replaces with the
            // definition's fields as JSON.
            var index = new SearchIndexPipeSettings { UIName = "SearchIndexPipe", PipeName = "SearchIndex", AdditionalData = { { "SearchIndexAdditionalFields", "[]" } } };
            new PipeSettings[] { products, news, pages, index }.ToList().ForEach(point.PipeSettings.Add);
            publishing.SaveChanges();
            var installer = Kernel.Create().Get<IndexInstaller>();

            // UnknownSiteIndex names a site that does not exist, and the settings are left
            // untouched.
            installer.Install(new IIndexInstallerDefinition[] { new UnknownSiteIndex() });
            Assert.False(products.IsActive);
            installer.Install(new IIndexInstallerDefinition[] { new ProductsIndex() });
            // The inbound settings for the listed types are activated: Shop.Product, and PagePipe
            // through "Static HTML in pages". The already active News settings are deactivated
            // because News is not listed.
            Assert.Equal(new[] { true, false, true }, new[] { products.IsActive, news.IsActive, pages.IsActive });
            Assert.Equal("[{\"FieldName\":\"Price\",\"FieldType\":6}]", index.AdditionalData["SearchIndexAdditionalFields"]);
            // A null ContentTypes deactivates all three inbound settings.
            installer.Install(new IIndexInstallerDefinition[] { new NoTypesIndex() });
            Assert.Equal(new[] { false, false, false }, new[] { products.IsActive, news.IsActive, pages.IsActive });
        }

        [Fact]
        public void IndexInstallerDefinitionLoader_FindsTheDefinitionsOfTheLoadedAssemblies()
        {
            // Definitions are found by scanning every loadable type, so ProductsIndex needs no
            // registration.
            var definitions = new IndexInstallerDefinitionLoader(new LoadableTypeReader()).GetAllDefinitions();

            Assert.Contains(definitions, x => x.GetType() == typeof(ProductsIndex));
        }

        [Fact]
        public void QueryBuilderFactory_GivesTheQueryBuilderOfTheCms()
        {
            var kernel = Kernel.Create();
            kernel.Bind<IQueryBuilderFactory>().ToFactory(() => new QueryBuilderFactoryInstanceProvider());

            // The factory hands back the CMS's QueryBuilder.
            Assert.IsType<QueryBuilder>(kernel.Get<IQueryBuilderFactory>().CreateQueryBuilder());
        }

        [Fact]
        public void SearchModelLoader_LoadsTheSearchFields()
        {
            var results = new ResultSet { new Document(new Dictionary<string, object> { { "Title", "Dune" }, { "Pages", "412" }, { "Kind", "book" }, { "Rating", 5 } }) };
            // Each document in the result set yields one model.
            var model = new SearchModelLoader().SelectModels<Result>(results).Single();

            Assert.Equal("Dune", model.Title);
            Assert.Equal(412, model.Pages);
            Assert.Equal(Kind.Book, model.Kind);
            Assert.Equal(5, model.Rating);
            Assert.Equal(412, model.PageCount);
            Assert.Equal("5", model.RatingText);
            Assert.Null(model.Missing);
        }

        [Fact]
        public void SearchQueryHelper_GivesAnAndFilter()
        {
            var helper = new SearchQueryHelper();
            var query = new SearchQuery();
            // With no filter on the query, a new And filter is created and stored on it, so a
            // second call returns the same object.
            Assert.Equal(QueryOperator.And, helper.GetFilter(query).Operator);
            Assert.Same(query.Filter, helper.GetFilter(query));

            var or = new SearchFilter { Operator = QueryOperator.Or };
            query.Filter = or;
            // An existing Or filter becomes the only group of a new And filter, which replaces it
            // on the query. Conditions added to the result are then ANDed with the whole Or group.
            var and = helper.GetFilter(query);
            Assert.Equal(QueryOperator.And, and.Operator);
            Assert.Same(or, and.Groups.Single());
            Assert.Same(and, query.Filter);
        }

        [Fact]
        public void SearchUrlBuilder_GivesTheUrlOfAnItem()
        {
            // The request URL supplies the scheme and host for absolute page URLs.
            var builder = Kernel.Create("https://www.site.example/search").Get<SearchUrlBuilder>();

            // A page node gives an absolute URL on the request's host, and a Book gives its
            // UrlName unchanged. Any other object, or null, gives an empty string.
            Assert.Equal("https://www.site.example/contact", builder.GetUrl(new PageNode { UrlName = "contact" }));
            Assert.Equal("dune", builder.GetUrl(new Book { UrlName = "dune" }));
            Assert.Equal("", builder.GetUrl(new object()));
            Assert.Equal("", builder.GetUrl(null));
        }
    }
}
