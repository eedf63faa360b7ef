/*
 * Contract that creates an IEmbeddedResource from an assembly and a resource name.
 */
using System.Reflection;

namespace Zalrivel.Sitefinity.Utils.Headless.Files.Interfaces
{
    public interface IEmbeddedResourceFactory
    {
        IEmbeddedResource CreateEmbeddedResource(Assembly assembly, string resourceName);
    }
}
