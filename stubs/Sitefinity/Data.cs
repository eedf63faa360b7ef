// Stand-in for Sitefinity (Telerik.Sitefinity), the CMS that hosts this library, which no registry here serves.
// Its data layer, held in memory: the managers of one kind share their items; what one manager creates,
// the others find once it has saved its changes. No database, licence or configuration.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Telerik.Sitefinity.Model;
using Telerik.Sitefinity.Services.Search;

namespace Telerik.Sitefinity.Model
{
    public interface IDataItem
    {
        Guid Id { get; }

        string ApplicationName { get; set; }
    }

    public class ChoiceOption
    {
        public string PersistedValue { get; set; }
    }
}

namespace Telerik.Sitefinity.GenericContent.Model
{
    public enum ContentLifecycleStatus
    {
        Master = 0,
        Temp = 1,
        Live = 2
    }

    public interface IHasUrlName
    {
        string UrlName { get; set; }
    }
}

namespace Telerik.Sitefinity.Data
{
    public class DataProviderBase
    {
        public const string DefaultProviderName = "OpenAccessDataProvider";

        internal DataProviderBase(string name, List<object> items)
        {
            Name = name ?? DefaultProviderName;
            Items = items;
        }

        public string Name { get; }

        public string ApplicationName => "/" + Name;

        internal List<object> Items { get; }

        internal List<object> GetSavedItems()
        {
            lock (Items)
            {
                return Items.ToList();
            }
        }
    }

    public abstract class ManagerBase<TManager>
    {
        protected static readonly List<object> Items = new List<object>();
        private readonly List<object> _created = new List<object>();

        protected ManagerBase(DataProviderBase provider, string transactionName)
        {
            Provider = provider;
            TransactionName = transactionName;
        }

        public DataProviderBase Provider { get; }

        public string TransactionName { get; }

        protected T Add<T>(T item)
        {
            if (item is IDataItem dataItem)
            {
                dataItem.ApplicationName = Provider.ApplicationName;
            }

            _created.Add(item);
            return item;
        }

        protected IQueryable<T> Query<T>()
        {
            // Every manager of a kind reads one static list, whatever its provider name, so one
            // provider's items show up in another's queries. Sitefinity keeps each provider's data
            // apart.
            return Provider.GetSavedItems().Concat(_created).OfType<T>().AsQueryable();
        }

        public void SaveChanges()
        {
            lock (Items)
            {
                // Saved items stay shared references, so a later edit to one shows to every
                // manager at once, without another SaveChanges.
                Items.AddRange(_created);
            }

            _created.Clear();
        }
    }

    /// <summary>Lifts the permission checks of a manager while it lasts; the stand-in has none to lift.</summary>
    public class ElevatedModeRegion : IDisposable
    {
        public ElevatedModeRegion(object manager)
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace Telerik.Sitefinity.Data.Linq
{
    public static class SitefinityQuery
    {
        public static IQueryable Get(Type itemType, Data.DataProviderBase provider)
        {
            return provider.GetSavedItems().Where(itemType.IsInstanceOfType).AsQueryable();
        }

        public static IQueryable<T> Get<T>(Data.DataProviderBase provider, MethodBase method)
        {
            return provider.GetSavedItems().OfType<T>().AsQueryable();
        }
    }
}

namespace Telerik.Sitefinity.Abstractions
{
    public static class Log
    {
        public static void Write(object message)
        {
            Trace.WriteLine(message);
        }
    }

    public static class ObjectFactory
    {
        // The services that the CMS registers when it starts.
        private static readonly Dictionary<Type, Func<object>> Registrations = new Dictionary<Type, Func<object>>
        {
            { typeof(IQueryBuilder), () => new QueryBuilder() },
        };

        public static T Resolve<T>()
        {
            // A type with no registration throws KeyNotFoundException here. Sitefinity resolves
            // through a Unity container, which throws ResolutionFailedException instead.
            return (T)Registrations[typeof(T)]();
        }
    }
}
