/*
 * These xUnit tests exercise the headless Sitefinity helpers against in-memory Sitefinity
 * managers. A static constructor registers the Book dynamic type and builds a three-level page
 * tree that the page tests share. Most tests resolve the class under test from Kernel.Create,
 * sometimes with a request URL, and then assert on what it returns. The web tests are grouped in
 * their own non-parallel collection, apart from the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Ninject;
using Telerik.Sitefinity.DynamicModules;
using Telerik.Sitefinity.DynamicModules.Builder;
using Telerik.Sitefinity.DynamicModules.Model;
using Telerik.Sitefinity.GenericContent.Model;
using Telerik.Sitefinity.Model;
using Telerik.Sitefinity.Modules.Pages;
using Telerik.Sitefinity.Multisite;
using Telerik.Sitefinity.Pages.Model;
using Telerik.Sitefinity.Services;
using Telerik.Sitefinity.Taxonomies;
using Telerik.Sitefinity.Taxonomies.Model;
using Xunit;
using Zalrivel.Sitefinity.Utils.Headless.Data;
using Zalrivel.Sitefinity.Utils.Headless.Data.Entities;
using Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Data.Repositories;
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Multisite;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Pages;
using Zalrivel.Sitefinity.Utils.Headless.Taxonomy;
using Zalrivel.Sitefinity.Utils.Headless.Taxonomy.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Tests
{
    /// <summary>
    /// Dynamic type that the static constructor registers under the "Books" module; the repository
    /// and the lookups use it as their content type.
    /// </summary>
    public class Book : DynamicContent
    {
    }

    /// <summary>
    /// Entity with one extra field, filled from the Genre choice field by BookFactory.
    /// </summary>
    public class BookEntity : Entity
    {
        public string Genre { get; set; }
    }

    public class BookFactory : EntityFactory<BookEntity>
    {
        /// <summary>
        /// Reads only Genre; the factory test expects "novel" for a single ChoiceOption whose
        /// persisted value is "novel", and null when the field holds an array of options.
        /// </summary>
        protected override void LoadFields(BookEntity entity, DynamicContent content)
        {
            entity.Genre = GetChoiceValue(content, "Genre");
        }
    }

    public class BookRepository : Repository<BookEntity>
    {
        /// <summary>
        /// Dependencies are passed unchanged to the base repository, so the kernel can build it
        /// like any other repository.
        /// </summary>
        public BookRepository(ISitefinityManagerFactory managerFactory, IDynamicModuleUtils dynamicModuleUtils) : base(managerFactory, dynamicModuleUtils)
        {
        }

        public override Type Type => typeof(Book);

        /// <summary>
        /// Makes the protected master lookup public so the repository test can check which master a
        /// live entity maps to.
        /// </summary>
        public DynamicContent GetMaster(Entity entity) => GetMasterContent(entity);
    }

    public class TagsRepository : FlatTaxonomyRepositoryBase
    {
        public TagsRepository(ISitefinityManagerFactory managerFactory, ITaxonomyUtils taxonomyUtils, IStringHelper stringHelper) : base(managerFactory, taxonomyUtils, stringHelper)
        {
        }

        /// <summary>
        /// Binds the repository to the flat taxonomy named "Tags", which the taxonomy test creates
        /// before it resolves this repository.
        /// </summary>
        public override string TaxonomyName => "Tags";
    }

    public class SitefinityTests
    {
        /// <summary>
        /// Page tree About &gt; team &gt; lead shared by the page tests; Team also carries the
        /// extra URL "~/old-team".
        /// </summary>
        private static readonly PageNode About, Team, Lead;

        static SitefinityTests()
        {
            // These two registrations give Book a default provider, "booksProvider", which the
            // provider reader, manager factory and repository tests expect.
            ModuleBuilderManager.ActivateType("Books", typeof(Book));
            DynamicModuleManager.SetDefaultProviderName("Books", "booksProvider");
            var pages = PageManager.GetManager(null, null);
            About = pages.CreatePageNode();
            About.UrlName = "About";
            Team = pages.CreatePageNode();
            Team.UrlName = "team";
            Team.Parent = About;
            // Extra URL that FindByOtherUrls must match, beside the normal URL built from the
            // UrlName chain.
            Team.Urls.Add(new PageUrlData { Url = "~/old-team" });
            Lead = pages.CreatePageNode();
            Lead.UrlName = "lead";
            Lead.Parent = Team;
            pages.SaveChanges();
        }

        /// <summary>
        /// Creates and saves a master item with a title and the Genre choice "novel"; nothing is
        /// published here.
        /// </summary>
        private static DynamicContent CreateBook(DynamicModuleManager manager, string title)
        {
            var book = manager.CreateDataItem(typeof(Book));
            book.SetValue("Title", title);
            book.SetValue("Genre", new ChoiceOption { PersistedValue = "novel" });
            manager.SaveChanges();
            return book;
        }

        [Fact]
        public void DynamicModuleUtils_PublishesAndFindsMasterAndLive()
        {
            var manager = DynamicModuleManager.GetManager(null, null);
            var utils = new DynamicModuleUtils();
            var master = CreateBook(manager, "Dune");

            // Before publishing, a published master lookup and a live lookup by the master's id
            // both give null.
            Assert.Null(utils.GetDataItemMaster(manager, typeof(Book), master.Id, checkPublished: true));
            Assert.Null(utils.GetDataItemLive(manager, typeof(Book), master.Id));
            utils.Publish(manager, master);
            var live = utils.GetDataItemLive(manager, typeof(Book), master.Id);
            Assert.Equal(ContentLifecycleStatus.Live, live.Status);
            Assert.Equal(master.Id, live.OriginalContentId);
            Assert.Equal("Dune", live.GetValue("Title"));
            Assert.Equal("Published", master.ApprovalWorkflowState);
            // Looking up the master by the live item's id leads back to the same master instance.
            Assert.Same(master, utils.GetDataItemMaster(manager, typeof(Book), live.Id, checkPublished: true));
            Assert.Null(utils.GetDataItemMaster(manager, typeof(Book), Guid.NewGuid()));
        }

        [Fact]
        public void DefaultDynamicModuleProviderNameReader_FindsTheModuleOfTheType()
        {
            Assert.Equal("booksProvider", new DefaultDynamicModuleProviderNameReader().GetDefaultProviderName(typeof(Book)));
        }

        [Fact]
        public void EntityFactory_BuildsEntitiesWithTheirMasterAndChoices()
        {
            var manager = DynamicModuleManager.GetManager(null, null);
            var master = CreateBook(manager, "Emma");
            // Publishing here through the lifecycle, not the utils, gives the live copy the Genre
            // "novel"; the master's Genre is changed afterwards, so only the master gets the
            // array.
            var live = manager.Lifecycle.Publish(master);
            master.SetValue("Genre", new[] { new ChoiceOption() });

            var entities = new BookFactory().BuildList(new List<DynamicContent> { master, live }.AsQueryable());
            // BuildList keeps input order, and both the master and the live item report the
            // master's id as MasterId.
            Assert.Equal(new[] { master.Id, master.Id }, entities.Select(x => x.MasterId));
            Assert.Equal(live.Id, entities[1].Id);
            Assert.Equal("Emma", entities[1].Title);
            Assert.Equal("novel", entities[1].Genre);
            Assert.Null(entities[0].Genre);
            Assert.Same(live, entities[1].ContentItem);
        }

        [Fact]
        public void Repository_SavesPublishesAndFindsTheMaster()
        {
            var repository = Kernel.Create().Get<BookRepository>();
            var master = repository.DynamicModuleManager.CreateDataItem(typeof(Book));
            master.SetValue("Title", "Persuasion");
            repository.Publish(master);
            repository.SaveChanges();

            // A second repository from a fresh kernel sees the saved items, so SaveChanges
            // committed both the master and its live copy: two items share the title.
            var other = Kernel.Create().Get<BookRepository>();
            var saved = other.Data.Where(x => (string)x.GetValue("Title") == "Persuasion").ToList();
            Assert.Equal("booksProvider", other.DynamicModuleManager.Provider.Name);
            Assert.Equal(2, saved.Count);
            var live = new BookFactory().Build(saved.Single(x => x.Status == ContentLifecycleStatus.Live));
            Assert.Equal(master.Id, other.GetMaster(live).Id);
        }

        [Fact]
        public void SitefinityManagerFactory_GivesManagersByProviderAndTransaction()
        {
            var factory = Kernel.Create().Get<ISitefinityManagerFactory>();
            var pages = factory.GetManager<PageManager>("pagesProvider", "transaction");

            Assert.Equal("pagesProvider", pages.Provider.Name);
            Assert.Equal("transaction", pages.TransactionName);
            // The dynamic module manager for Book takes the registered default provider; the
            // system role manager uses "AppRoles".
            Assert.Equal("booksProvider", factory.GetDefaultDynamicModuleManager(typeof(Book)).Provider.Name);
            Assert.Equal("AppRoles", factory.GetSystemRoleManager().Provider.Name);
        }

        [Fact]
        public void PageUrlHelper_GivesAbsoluteUrlsAndUrlNames()
        {
            // The scheme, host and port of the request URL are kept in the absolute page URL, and
            // the path after them is not.
            var helper = Kernel.Create("https://www.site.example:8443/x").Get<PageUrlHelper>();

            // The URL is built from the UrlName chain, keeping each node's case: "About" then
            // "team".
            Assert.Equal("https://www.site.example:8443/About/team", helper.GetUrlFromPageNode(Team));
            // Only the last path segment is returned; a blank URL gives null.
            Assert.Equal("team", helper.GetUrlNameFromFullUrl("/about/team"));
            Assert.Null(helper.GetUrlNameFromFullUrl(" "));
        }

        [Fact]
        public void ParentDetector_TellsWhetherAPageLiesUnderAnother()
        {
            var detector = Kernel.Create().Get<ParentDetector>();

            // A page counts as a child of itself and of any ancestor; an empty parent id throws
            // ArgumentException.
            Assert.True(detector.IsChild(Lead, About.Id));
            Assert.True(detector.IsChild(Team, Team.Id));
            Assert.False(detector.IsChild(About, Team.Id));
            Assert.Throws<ArgumentException>(() => detector.IsChild(Team, Guid.Empty));
        }

        [Fact]
        public void PageRepository_FindsPages()
        {
            var repository = Kernel.Create().Get<PageRepository>();

            // Matching ignores case and a trailing slash, since the stored UrlName is "team"; a
            // bare "/team" or "/" matches nothing, as the full path is needed.
            Assert.Same(Team, repository.FindByUrl("~/About/Team/"));
            Assert.Null(repository.FindByUrl("/team"));
            Assert.Null(repository.FindByUrl("/"));
            Assert.Contains(About, repository.FindByUrlName("about"));
            // The leading "~" is not required when matching an extra URL such as "~/old-team".
            Assert.Same(Team, repository.FindByOtherUrls("/old-team"));
            Assert.Same(About, repository.FindById(About.Id));
        }

        [Fact]
        public void FlatTaxonomyRepository_CreatesSavesAndFindsTaxa()
        {
            var taxonomies = TaxonomyManager.GetManager(null, null);
            var tags = taxonomies.CreateTaxonomy<FlatTaxonomy>();
            tags.Name = "Tags";
            taxonomies.SaveChanges();
            var repository = Kernel.Create().Get<TagsRepository>();

            // A new taxon is not found by GetTaxon until SaveChanges; its UrlName is the
            // lowercased, hyphen-joined title, e.g. "Blue Sky" gives "blue-sky".
            var taxon = repository.CreateTaxon("Blue Sky");
            Assert.Null(repository.GetTaxon(taxon.Id));
            repository.SaveChanges();
            Assert.Same(taxon, repository.GetTaxon(taxon.Id));
            Assert.Equal(new[] { taxon }, repository.GetAllTaxa());
            Assert.Equal("blue-sky", taxon.UrlName);
            Assert.Equal("Blue Sky", taxon.Title);
            // A blank title throws ArgumentNullException, and an unknown taxonomy name gives an
            // empty list rather than an error.
            Assert.Throws<ArgumentNullException>(() => repository.CreateTaxon(" "));
            Assert.Empty(Kernel.Create().Get<TaxonomyUtils>().GetFlatTaxaByTaxonomyName("Categories"));
        }
    }

    /// <summary>
    /// Under Mono, System.Web's cookies and URL encoding turn the configuration to the web's, which hides the test's
    /// app settings: these tests run after the others.
    /// </summary>
    [CollectionDefinition("Web", DisableParallelization = true)]
    [Collection("Web")]
    public class WebTests
    {
        [Fact]
        public void PathHelper_ReadsTheCurrentRequest()
        {
            // The request URL includes an encoded space, an encoded return URL and a repeated key
            // so each path helper can be checked against it.
            var path = Kernel.Create("https://www.site.example/about/team?a=1&b=x%20y&returnUrl=%2Fhome&c=1&c=2").Get<IPathHelper>();

            Assert.Equal("/about/team?a=1&b=x%20y&returnUrl=%2Fhome&c=1&c=2", path.GetRelativeUrl());
            Assert.Equal("https://www.site.example", path.GetProtocolAndDomain());
            Assert.Equal("https://www.site.example/about/team?a=1&b=x%20y&returnUrl=%2Fhome&c=1&c=2", path.GetCurrentUrl());
            Assert.Equal("https://www.site.example/about/team", path.GetCurrentUrlWithoutQueryString());
            // Listed keys are removed without regard to case ("A" drops "a"); the rest are
            // re-encoded, so "x%20y" becomes "x+y", and both "c" values stay.
            Assert.Equal("b=x+y&c=1&c=2", path.GetQueryString("A", "returnUrl"));
            // "~/" and "/" paths both resolve against the current host; an absolute URL is
            // returned as given.
            Assert.Equal("https://www.site.example/home", path.ToAbsolute("~/home"));
            Assert.Equal("https://www.site.example/home", path.ToAbsolute("/home"));
            Assert.Equal("https://other.example/", path.ToAbsolute("https://other.example/"));
            Assert.True(path.IsRelativeUrl("/home"));
            Assert.False(path.IsRelativeUrl("https://other.example/"));
            // A return URL survives a round trip through GenerateReturnUrl and DecodeReturnUrl; a
            // null one decodes to "/".
            Assert.Equal("/home?a=1", path.DecodeReturnUrl(path.GenerateReturnUrl("/home?a=1")));
            Assert.Equal("/", path.DecodeReturnUrl(null));
        }

        [Fact]
        public void CurrentSiteFinder_FindsTheSiteOfTheContextOrTheCookie()
        {
            var sites = MultisiteManager.GetManager(null, null);
            var main = sites.CreateSite();
            main.IsDefault = true;
            var other = sites.CreateSite();
            sites.SaveChanges();
            // Making the non-default site current lets the test tell the context's site apart from
            // the default one.
            SystemManager.CurrentContext.ChangeCurrentSite(other);
            // Builds a finder over a request for the given path, adding an "sf_site" cookie only
            // when a value is passed.
            ISite Find(string path, string cookie = null) =>
                new CurrentSiteFinder(Kernel.Http("https://www.site.example" + path, cookie == null ? null : new HttpCookie("sf_site", cookie))).FindCurrentSite();

            Assert.Same(other, Find("/about"));
            // Under "/Sitefinity" with no cookie, the default site is returned instead of the
            // context's; the path case does not matter.
            Assert.Same(main, Find("/Sitefinity/pages"));
            Assert.Same(other, Find("/sf/pages", other.Id.ToString()));
            // Under the same path, an empty cookie value gives null instead of the default site.
            Assert.Null(Find("/sitefinity/pages", ""));
        }
    }
}
