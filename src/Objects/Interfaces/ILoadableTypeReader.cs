/*
 * Contract that returns a list of Type objects gathered from all assemblies.
 */
using System;
using System.Collections.Generic;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces
{
    public interface ILoadableTypeReader
    {
        IList<Type> GetTypesFromAllAssemblies();
    }
}
