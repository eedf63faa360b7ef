// Stand-in for Sitefinity (Telerik.Sitefinity), which no registry here serves: sites, the current context,
// the notification service's sender profiles and the role manager, held in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Telerik.Sitefinity.Data;
using Telerik.Sitefinity.Multisite;
using Telerik.Sitefinity.Multisite.Model;
using Telerik.Sitefinity.Security.Data;
using Telerik.Sitefinity.Services.Notifications;

namespace Telerik.Sitefinity.Multisite
{
    public interface ISite
    {
        Guid Id { get; }

        bool IsDefault { get; }

        string Name { get; }
    }

    public class MultisiteManager : ManagerBase<MultisiteManager>
    {
        private MultisiteManager(string providerName, string transactionName)
            : base(new DataProviderBase(providerName, Items), transactionName)
        {
        }

        public static MultisiteManager GetManager(string providerName, string transactionName)
        {
            return new MultisiteManager(providerName, transactionName);
        }

        public Site CreateSite()
        {
            return Add(new Site());
        }

        public IQueryable<Site> GetSites()
        {
            return Query<Site>();
        }
    }

    public class MultisiteContext
    {
        private ISite _currentSite;

        /// <summary>The site that the request is for: the one it was changed to, else the default site.</summary>
        public ISite CurrentSite => _currentSite ?? GetSites().FirstOrDefault(x => x.IsDefault);

        public void ChangeCurrentSite(ISite site)
        {
            _currentSite = site;
        }

        public IEnumerable<ISite> GetSites()
        {
            return MultisiteManager.GetManager(null, null).GetSites().ToList();
        }
    }
}

namespace Telerik.Sitefinity.Multisite.Model
{
    public class Site : ISite
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public bool IsDefault { get; set; }

        public string Name { get; set; }
    }

    public class SiteItemLink
    {
        public Guid ItemId { get; set; }

        public string ItemType { get; set; }

        public Guid SiteId { get; set; }

        public string ApplicationName { get; set; }
    }
}

namespace Telerik.Sitefinity.Services
{
    public static class SystemManager
    {
        private static readonly NotificationService NotificationService = new NotificationService();

        /// <summary>
        /// One context serves the whole process here, so ChangeCurrentSite holds for every thread
        /// and request. In Sitefinity the current context belongs to each request.
        /// </summary>
        public static MultisiteContext CurrentContext { get; } = new MultisiteContext();

        public static NotificationService GetNotificationService()
        {
            return NotificationService;
        }
    }
}

namespace Telerik.Sitefinity.Services.Notifications
{
    public class QueryParameters
    {
    }

    public class SenderProfile
    {
        public bool IsDefault { get; set; }

        public NameValueCollection CustomProperties { get; } = new NameValueCollection();
    }

    public class NotificationService
    {
        private readonly List<SenderProfile> _senderProfiles = new List<SenderProfile>();

        public SenderProfile CreateSenderProfile()
        {
            var profile = new SenderProfile();
            lock (_senderProfiles)
            {
                _senderProfiles.Add(profile);
            }

            return profile;
        }

        public IEnumerable<SenderProfile> GetSenderProfiles(QueryParameters queryParameters)
        {
            // The queryParameters argument is ignored here, and every profile comes back.
            // Sitefinity's notification service filters and pages the profiles by those
            // parameters.
            lock (_senderProfiles)
            {
                return _senderProfiles.ToList();
            }
        }
    }
}

namespace Telerik.Sitefinity.Security
{
    public class RoleManager : ManagerBase<RoleManager>
    {
        private RoleManager(string providerName, string transactionName)
            : base(new RoleDataProvider(providerName, Items), transactionName)
        {
        }

        public static RoleManager GetManager(string providerName, string transactionName)
        {
            return new RoleManager(providerName, transactionName);
        }
    }
}

namespace Telerik.Sitefinity.Security.Data
{
    public class RoleDataProvider : DataProviderBase
    {
        internal RoleDataProvider(string name, List<object> items) : base(name, items)
        {
        }
    }
}

namespace Telerik.Sitefinity.Security.Model
{
    public class User
    {
    }
}
