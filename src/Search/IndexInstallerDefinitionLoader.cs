/*
 * Finds index definitions by reflection: every non-interface, non-abstract type from the type
 * reader that implements IIndexInstallerDefinition is created through its parameterless
 * constructor. The definitions are returned as a list built eagerly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Search
{
    public class IndexInstallerDefinitionLoader : IIndexInstallerDefinitionLoader
    {
        private readonly ILoadableTypeReader _typeReader;

        public IndexInstallerDefinitionLoader(ILoadableTypeReader typeReader)
        {
            _typeReader = typeReader ?? throw new ArgumentNullException(nameof(typeReader));
        }

        public IList<IIndexInstallerDefinition> GetAllDefinitions()
        {
            var definitionType = typeof(IIndexInstallerDefinition);

            return _typeReader.GetTypesFromAllAssemblies()
                .Where(x => !x.IsInterface && !x.IsAbstract && definitionType.IsAssignableFrom(x))
                .Select(x => (IIndexInstallerDefinition)Activator.CreateInstance(x)).ToList();
        }
    }
}
