/*
 * Collects every type it can load from the assemblies currently loaded into the AppDomain.
 * Assemblies loaded later are not included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects
{
    public class LoadableTypeReader : ILoadableTypeReader
    {
        public IList<Type> GetTypesFromAllAssemblies()
        {
            var appDomain = AppDomain.CurrentDomain;
            var assemblies = appDomain.GetAssemblies();
            var allTypes = new List<Type>();
            
            foreach (Assembly assembly in assemblies)
            {
                try
                {
                    allTypes.AddRange(assembly.GetTypes());
                }
                catch (ReflectionTypeLoadException ex)
                {
                    allTypes.AddRange(ex.Types.Where(x => x != null).ToList());
                }
            }
            
            return allTypes;
        }
    }
}
