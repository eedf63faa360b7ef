/*
 * Contract that supplies every index definition as a list.
 */
using System.Collections.Generic;

namespace Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces
{
    public interface IIndexInstallerDefinitionLoader
    {
        IList<IIndexInstallerDefinition> GetAllDefinitions();
    }
}
