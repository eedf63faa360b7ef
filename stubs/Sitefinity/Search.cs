// Stand-in for Sitefinity (Telerik.Sitefinity), which no registry here serves: search queries, documents and
// result sets, and the publishing points that define search indexes, held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Sitefinity.Data;
using Telerik.Sitefinity.Model;
using Telerik.Sitefinity.Publishing.Model;

namespace Telerik.Sitefinity.Services.Search
{
    public interface IQueryBuilder
    {
    }

    public class QueryBuilder : IQueryBuilder
    {
    }

    public enum QueryOperator
    {
        And,
        Or
    }

    public interface ISearchFilter
    {
        QueryOperator Operator { get; set; }
    }

    public class SearchFilter : ISearchFilter
    {
        public QueryOperator Operator { get; set; }

        public IList<ISearchFilter> Groups { get; } = new List<ISearchFilter>();

        public void AddFilter(ISearchFilter filter)
        {
            Groups.Add(filter);
        }
    }

    public interface ISearchQuery
    {
        ISearchFilter Filter { get; set; }
    }

    public class SearchQuery : ISearchQuery
    {
        public ISearchFilter Filter { get; set; }
    }
}

namespace Telerik.Sitefinity.Services.Search.Data
{
    public interface IDocument
    {
        object GetValue(string fieldName);
    }

    public interface IResultSet : IEnumerable<IDocument>
    {
    }

    public class Document : IDocument
    {
        private readonly IDictionary<string, object> _fields;

        public Document(IDictionary<string, object> fields)
        {
            _fields = fields;
        }

        public object GetValue(string fieldName)
        {
            return _fields.TryGetValue(fieldName, out var value) ? value : null;
        }
    }

    public class ResultSet : List<IDocument>, IResultSet
    {
    }
}

namespace Telerik.Sitefinity.Publishing
{
    public class PublishingManager : ManagerBase<PublishingManager>
    {
        private PublishingManager(string providerName, string transactionName)
            : base(new DataProviderBase(providerName, Items), transactionName)
        {
        }

        public static PublishingManager GetManager(string providerName, string transactionName)
        {
            return new PublishingManager(providerName, transactionName);
        }

        public PublishingPoint CreatePublishingPoint()
        {
            return Add(new PublishingPoint());
        }

        public IQueryable<PublishingPoint> GetPublishingPoints()
        {
            return Query<PublishingPoint>();
        }

        public PublishingPoint GetPublishingPoint(Guid id)
        {
            // An unknown id gives null here, while Sitefinity's GetPublishingPoint throws
            // ItemNotFoundException.
            return GetPublishingPoints().FirstOrDefault(x => x.Id == id);
        }
    }

    public static class PublishingSystemFactory
    {
        private static readonly HashSet<string> Pipes = new HashSet<string>();

        public static void RegisterPipe(string pipeName)
        {
            lock (Pipes)
            {
                Pipes.Add(pipeName);
            }
        }

        public static bool IsPipeRegistered(string pipeName)
        {
            lock (Pipes)
            {
                return Pipes.Contains(pipeName);
            }
        }
    }
}

namespace Telerik.Sitefinity.Publishing.Model
{
    public class PublishingPoint : IDataItem
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public string ApplicationName { get; set; }

        public string Name { get; set; }

        public IList<PipeSettings> PipeSettings { get; } = new List<PipeSettings>();
    }

    public class PipeSettings
    {
        public string UIName { get; set; }

        public string PipeName { get; set; }

        public bool IsInbound { get; set; }

        public bool IsActive { get; set; }
    }

    public class SearchIndexPipeSettings : PipeSettings
    {
        public IDictionary<string, string> AdditionalData { get; } = new Dictionary<string, string>();
    }

    public class SitefinityContentPipeSettings : PipeSettings
    {
        public string ContentTypeName { get; set; }
    }
}
