/*
 * Contract describing one search index: its name and site, its extra fields, the content types it
 * covers or a flag for all of them, and an opt-out flag.
 */
using System.Collections.Generic;

namespace Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces
{
    public interface IIndexInstallerDefinition
    {
        string SiteName { get; }
        IList<AdditionalField> AdditionalFields { get; }
        IList<string> ContentTypes { get; }
        bool AllContentTypes { get; }
        string Name { get; }
        bool DoNotInstall { get; }
    }
}
