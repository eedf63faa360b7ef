// Stand-in for Sitefinity (Telerik.Sitefinity), which no registry here serves: dynamic content and its
// lifecycle, pages and flat taxonomies, held in memory by the managers of Data.cs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telerik.Sitefinity.Data;
using Telerik.Sitefinity.DynamicModules.Model;
using Telerik.Sitefinity.GenericContent.Model;
using Telerik.Sitefinity.Model;
using Telerik.Sitefinity.Pages.Model;
using Telerik.Sitefinity.Taxonomies.Model;

namespace Telerik.Sitefinity.DynamicModules.Model
{
    /// <summary>An item of a dynamic type: the type is a class that derives from this one.</summary>
    public class DynamicContent : IDataItem, IHasUrlName
    {
        internal Dictionary<string, object> Fields = new Dictionary<string, object>();

        public Guid Id { get; set; }

        public string ApplicationName { get; set; }

        public ContentLifecycleStatus Status { get; set; }

        public Guid OriginalContentId { get; set; }

        public bool Visible { get; set; }

        public DateTime PublicationDate { get; set; }

        public string UrlName { get; set; }

        public string ApprovalWorkflowState { get; set; }
    }
}

namespace Telerik.Sitefinity.Model
{
    public static class DataExtensions
    {
        public static object GetValue(this DynamicContent item, string fieldName)
        {
            return item.Fields.TryGetValue(fieldName, out var value) ? value : null;
        }

        public static T GetValue<T>(this DynamicContent item, string fieldName)
        {
            return (T)item.GetValue(fieldName);
        }

        public static void SetValue(this DynamicContent item, string fieldName, object value)
        {
            item.Fields[fieldName] = value;
        }
    }
}

namespace Telerik.Sitefinity.Workflow
{
    public static class WorkflowExtensions
    {
        public static void SetWorkflowStatus(this DynamicContent item, string applicationName, string status)
        {
            item.ApprovalWorkflowState = status;
        }
    }
}

namespace Telerik.Sitefinity.DynamicModules.Builder
{
    public class DynamicModuleType
    {
        public string ModuleName { get; set; }

        public string FullTypeName { get; set; }
    }

    public class ModuleBuilderManager
    {
        private static readonly List<DynamicModuleType> ActiveTypes = new List<DynamicModuleType>();

        public static void ActivateType(string moduleName, Type type)
        {
            lock (ActiveTypes)
            {
                ActiveTypes.Add(new DynamicModuleType { ModuleName = moduleName, FullTypeName = type.FullName });
            }
        }

        public static IEnumerable<DynamicModuleType> GetActiveTypes()
        {
            lock (ActiveTypes)
            {
                return ActiveTypes.ToList();
            }
        }
    }
}

namespace Telerik.Sitefinity.DynamicModules
{
    public class DynamicModuleManager : ManagerBase<DynamicModuleManager>
    {
        // The default provider of each module, as the CMS's configuration would give it.
        private static readonly Dictionary<string, string> DefaultProviderNames = new Dictionary<string, string>();

        private DynamicModuleManager(string providerName, string transactionName)
            : base(new DataProviderBase(providerName, Items), transactionName)
        {
            Lifecycle = new LifecycleDecorator(this);
        }

        public static DynamicModuleManager GetManager(string providerName, string transactionName)
        {
            return new DynamicModuleManager(providerName, transactionName);
        }

        public static void SetDefaultProviderName(string moduleName, string providerName)
        {
            lock (DefaultProviderNames)
            {
                DefaultProviderNames[moduleName] = providerName;
            }
        }

        public static string GetDefaultProviderName(string moduleName)
        {
            lock (DefaultProviderNames)
            {
                return moduleName != null && DefaultProviderNames.TryGetValue(moduleName, out var name) ? name : DataProviderBase.DefaultProviderName;
            }
        }

        public LifecycleDecorator Lifecycle { get; }

        public DynamicContent CreateDataItem(Type itemType)
        {
            var item = (DynamicContent)Activator.CreateInstance(itemType);
            item.Id = Guid.NewGuid();

            return Add(item);
        }

        public IQueryable<DynamicContent> GetDataItems(Type itemType)
        {
            return Query<DynamicContent>().Where(x => x.GetType() == itemType);
        }
    }

    /// <summary>Master, temp and live versions of an item: the others point at the master by OriginalContentId.</summary>
    public class LifecycleDecorator
    {
        private readonly DynamicModuleManager _manager;

        internal LifecycleDecorator(DynamicModuleManager manager)
        {
            _manager = manager;
        }

        public DynamicContent GetMaster(DynamicContent item)
        {
            return item.Status == ContentLifecycleStatus.Master
                ? item
                : _manager.GetDataItems(item.GetType()).FirstOrDefault(x => x.Id == item.OriginalContentId);
        }

        public DynamicContent GetLive(DynamicContent item)
        {
            var masterId = GetMaster(item).Id;

            return _manager.GetDataItems(item.GetType())
                .FirstOrDefault(x => x.Status == ContentLifecycleStatus.Live && x.OriginalContentId == masterId);
        }

        public DynamicContent Publish(DynamicContent item)
        {
            var master = GetMaster(item);
            var live = GetLive(master) ?? _manager.CreateDataItem(master.GetType());

            live.Status = ContentLifecycleStatus.Live;
            live.OriginalContentId = master.Id;
            live.Visible = true;
            live.PublicationDate = master.PublicationDate;
            live.UrlName = master.UrlName;
            live.Fields = new Dictionary<string, object>(master.Fields);

            return live;
        }
    }
}

namespace Telerik.Sitefinity.Pages.Model
{
    public class PageNode
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public PageNode Parent { get; set; }

        public Guid ParentId => Parent?.Id ?? Guid.Empty;

        public string UrlName { get; set; }

        public IList<PageUrlData> Urls { get; } = new List<PageUrlData>();
    }

    public class PageUrlData
    {
        public string Url { get; set; }
    }
}

namespace Telerik.Sitefinity.Modules.Pages
{
    public class PageManager : ManagerBase<PageManager>
    {
        private PageManager(string providerName, string transactionName)
            : base(new DataProviderBase(providerName, Items), transactionName)
        {
        }

        public static PageManager GetManager(string providerName, string transactionName)
        {
            return new PageManager(providerName, transactionName);
        }

        public PageNode CreatePageNode()
        {
            return Add(new PageNode());
        }

        public IQueryable<PageNode> GetPageNodes()
        {
            return Query<PageNode>();
        }

        public PageNode GetPageNode(Guid id)
        {
            // An unknown id gives null here, while Sitefinity's GetPageNode throws
            // ItemNotFoundException.
            return GetPageNodes().FirstOrDefault(x => x.Id == id);
        }
    }

    public static class PageExtensions
    {
        /// <summary>~/ and the URL names from the top page down to this one.</summary>
        public static string GetFullUrl(this PageNode node)
        {
            return (node.Parent == null ? "~" : node.Parent.GetFullUrl()) + "/" + node.UrlName;
        }
    }
}

namespace Telerik.Sitefinity.Taxonomies.Model
{
    public interface ITaxonomy
    {
        Guid Id { get; }

        string Name { get; set; }
    }

    public class FlatTaxonomy : ITaxonomy
    {
        public FlatTaxonomy()
        {
            Taxa = new TaxonCollection(this);
        }

        public Guid Id { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public IList<FlatTaxon> Taxa { get; }
    }

    /// <summary>A taxonomy's taxa: a taxon added here belongs to that taxonomy.</summary>
    public class TaxonCollection : Collection<FlatTaxon>
    {
        private readonly ITaxonomy _taxonomy;

        public TaxonCollection(ITaxonomy taxonomy)
        {
            _taxonomy = taxonomy;
        }

        protected override void InsertItem(int index, FlatTaxon item)
        {
            item.TaxonomyId = _taxonomy.Id;
            base.InsertItem(index, item);
        }
    }

    public class FlatTaxon
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public Guid TaxonomyId { get; set; }

        public string Title { get; set; }

        public string Name { get; set; }

        public string UrlName { get; set; }
    }
}

namespace Telerik.Sitefinity.Taxonomies
{
    public class TaxonomyManager : ManagerBase<TaxonomyManager>
    {
        private TaxonomyManager(string providerName, string transactionName)
            : base(new DataProviderBase(providerName, Items), transactionName)
        {
        }

        public static TaxonomyManager GetManager(string providerName, string transactionName)
        {
            return new TaxonomyManager(providerName, transactionName);
        }

        public T CreateTaxonomy<T>() where T : ITaxonomy, new()
        {
            return Add(new T());
        }

        public T CreateTaxon<T>() where T : FlatTaxon, new()
        {
            return Add(new T());
        }

        public IQueryable<T> GetTaxonomies<T>() where T : ITaxonomy
        {
            return Query<T>();
        }

        public IQueryable<T> GetTaxa<T>() where T : FlatTaxon
        {
            return Query<T>();
        }
    }
}
