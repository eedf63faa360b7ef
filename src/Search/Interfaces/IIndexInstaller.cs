/*
 * Contract that installs search indexes from a list of index definitions.
 */
using System.Collections.Generic;

namespace Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces
{
    public interface IIndexInstaller
    {
        void Install(IList<IIndexInstallerDefinition> definitions);
    }
}
