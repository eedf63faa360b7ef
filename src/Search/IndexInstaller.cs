/*
 * Reconciles existing Sitefinity search publishing points with code-defined index definitions. For
 * each definition not flagged DoNotInstall, it looks up the named site, then finds the publishing
 * point by the definition's name. It then adjusts which inbound content pipes are active and the
 * stored JSON of additional index fields. All edits happen on objects tracked by one publishing
 * manager for the "SearchPublishingProvider" provider. SaveChanges runs once per definition, and
 * only when at least one of the two setters reports a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces;
using Telerik.Sitefinity.Abstractions;
using Telerik.Sitefinity.Data;
using Telerik.Sitefinity.Data.Linq;
using Telerik.Sitefinity.Model;
using Telerik.Sitefinity.Multisite;
using Telerik.Sitefinity.Multisite.Model;
using Telerik.Sitefinity.Publishing;
using Telerik.Sitefinity.Publishing.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Search
{
    public class IndexInstaller : IIndexInstaller
    {
        private const string ProviderName = "SearchPublishingProvider";
        private readonly IJsonProvider _jsonProvider;

        private readonly ISitefinityManagerFactory _sitefinityManagerFactory;

        public IndexInstaller(IJsonProvider jsonProvider, ISitefinityManagerFactory sitefinityManagerFactory)
        {
            _jsonProvider = jsonProvider;
            _sitefinityManagerFactory = sitefinityManagerFactory;
        }

        public void Install(IList<IIndexInstallerDefinition> definitions)
        {
            definitions = definitions ?? throw new ArgumentNullException(nameof(definitions));

            var publishingManager = _sitefinityManagerFactory.GetManager<PublishingManager>(ProviderName);
            var siteManager = _sitefinityManagerFactory.GetManager<MultisiteManager>();

            foreach (var definition in definitions)
            {
                if (definition.DoNotInstall)
                {
                    continue;
                }

                // Projecting to Id before FirstOrDefault yields Guid.Empty when no site has that
                // name, which is what the next check relies on.
                var siteId = siteManager.GetSites().Where(x => x.Name == definition.SiteName).Select(x => x.Id)
                    .FirstOrDefault();
                if (siteId == default(Guid))
                {
                    Log.Write($"No site found named {definition.SiteName} when installing index {definition.Name}");
                    continue;
                }

                var items = GetSiteItems<PublishingPoint>(publishingManager.Provider, siteId);
                var id = publishingManager.GetPublishingPoints().Where(x => x.Name == definition.Name).Select(x => x.Id)
                    .FirstOrDefault();
                // A definition whose name matches no publishing point is skipped without logging;
                // this method only edits existing points and never creates one.
                if (id == default(Guid))
                {
                    continue;
                }

                var publishingPoint = publishingManager.GetPublishingPoint(id);

                // Both setters are evaluated into separate variables before the check, so the
                // additional fields are updated even when the content types already changed.
                var contentTypesSet = SetContentTypes(publishingPoint, definition);
                var additionalFieldsSet = SetAdditionalFields(publishingPoint, definition);

                if (!contentTypesSet && !additionalFieldsSet)
                {
                    continue;
                }

                // The save runs inside an elevated-mode region scoped to this manager and closes
                // when the using block ends.
                using (new ElevatedModeRegion(publishingManager))
                {
                    publishingManager.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Compares the definition's additional fields, encoded to JSON, with the string stored
        /// under "SearchIndexAdditionalFields" on the "SearchIndexPipe" settings. A null
        /// AdditionalFields list is encoded as an empty list.
        /// </summary>
        private bool SetAdditionalFields(PublishingPoint publishingPoint, IIndexInstallerDefinition definition)
        {
            var searchIndexPipeSettings =
                publishingPoint.PipeSettings.FirstOrDefault(x =>
                    x.UIName == "SearchIndexPipe") as SearchIndexPipeSettings;
            var newFields =
                (definition.AdditionalFields ?? new List<AdditionalField>()).ToList();

            var newFieldsJson = _jsonProvider.Encode(newFields);
            // When the key is absent, nothing is written and false is returned, so this method
            // only replaces an existing entry and never adds one.
            if (!searchIndexPipeSettings.AdditionalData.TryGetValue("SearchIndexAdditionalFields", out var oldFields))
            {
                return false;
            }

            // This is an ordinal string comparison, so any difference in JSON text, including
            // field order, counts as a change and overwrites the stored value.
            var fieldsSet = newFieldsJson != oldFields;
            if (fieldsSet)
            {
                searchIndexPipeSettings.AdditionalData["SearchIndexAdditionalFields"] = newFieldsJson;
            }

            return fieldsSet;
        }

        /// <summary>
        /// Toggles IsActive on inbound pipes whose pipe name is registered, and returns true if any
        /// pipe changed state.
        /// </summary>
        private bool SetContentTypes(PublishingPoint publishingPoint, IIndexInstallerDefinition definition)
        {
            var setToChange = false;

            var definitionTypes = definition.ContentTypes ?? new List<string>();
            var incomingPipes = publishingPoint.PipeSettings
                .Where(x => x.IsInbound && PublishingSystemFactory.IsPipeRegistered(x.PipeName)).ToList();

            var outgoingCheckPipes = publishingPoint.PipeSettings
                .Where(x => !x.IsInbound && PublishingSystemFactory.IsPipeRegistered(x.PipeName)).ToList();

            // A definition that neither selects all content types nor lists any deactivates every
            // inbound pipe; it reports a change only if at least one pipe was active.
            if (!definition.AllContentTypes && definitionTypes.Count == 0)
            {
                setToChange = incomingPipes.Any(x => x.IsActive);
                if (!setToChange)
                {
                    return false;
                }

                //Turn them all off
                incomingPipes.ForEach(x => x.IsActive = false);
                return true;
            }

            foreach (var pipeSetting in incomingPipes)
            {
                var contentPipeSetting = pipeSetting as SitefinityContentPipeSettings;
                var isContentPipeType = pipeSetting.PipeName == "PagePipe";

                // Because && binds tighter than ||, a pipe is wanted when any one of these holds:
                // AllContentTypes is set; it is a content pipe whose ContentTypeName is listed; or
                // "Static HTML in pages" is listed and the pipe is "PagePipe". Example: with
                // ContentTypes = ["Static HTML in pages"], a PagePipe is activated and every
                // content pipe is deactivated.
                var shouldBeChecked = definition.AllContentTypes || contentPipeSetting != null &&
                                                                    definitionTypes.Contains(contentPipeSetting
                                                                        .ContentTypeName) ||
                                      definitionTypes.Contains(
                                          "Static HTML in pages") &&
                                      isContentPipeType;

                if (shouldBeChecked && !pipeSetting.IsActive)
                {
                    setToChange = true;
                    pipeSetting.IsActive = true;
                    continue;
                }

                if (!shouldBeChecked && pipeSetting.IsActive)
                {
                    setToChange = true;
                    pipeSetting.IsActive = false;
                }
            }

            return setToChange;
        }

        /// <summary>
        /// Builds a deferred query of T items in the provider's application, joined to site item
        /// links whose ItemType equals T's full name and whose SiteId matches. Nothing executes
        /// until the result is enumerated.
        /// </summary>
        private static IQueryable<T> GetSiteItems<T>(DataProviderBase provider, Guid siteId) where T : IDataItem
        {
            var dataProviderBase = provider ?? throw new ArgumentException("The object is not inheriting from DataProviderBase.");
            var appName = dataProviderBase.ApplicationName;
            var queryable =
                SitefinityQuery.Get(typeof(T), dataProviderBase).Cast<T>();
            var siteItemLinks = GetSiteItemLinks(provider);

            return from c in queryable
                   join l in siteItemLinks on c.Id equals l.ItemId
                   where c.ApplicationName == appName && l.ItemType == typeof(T).FullName && l.SiteId == siteId
                   select c;
        }

        /// <summary>
        /// Returns site item links filtered to the provider's application name; a null provider
        /// throws ArgumentException.
        /// </summary>
        private static IQueryable<SiteItemLink> GetSiteItemLinks(DataProviderBase provider)
        {
            var dataProviderBase = provider ?? throw new ArgumentException("The object is not inheriting from DataProviderBase.");
            var appName = dataProviderBase.ApplicationName;

            return SitefinityQuery.Get<SiteItemLink>(dataProviderBase, MethodBase.GetCurrentMethod())
                .Where(c => c.ApplicationName == appName);
        }
    }
}
