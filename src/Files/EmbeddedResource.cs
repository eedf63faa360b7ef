/*
 * Wraps one named manifest resource of an assembly and reads it either as a raw stream or as a
 * whole string.
 */
using System;
using System.IO;
using System.Reflection;
using Zalrivel.Sitefinity.Utils.Headless.Files.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Files
{
    public class EmbeddedResource : IEmbeddedResource
    {
        private readonly Assembly _assembly;
        private readonly string _resourceName;
        
        public EmbeddedResource(Assembly assembly, string resourceName)
        {
            _assembly = assembly;
            _resourceName = resourceName;
            
            // Both fields are assigned before validation, but a throw here means no instance is
            // ever returned.
            if (_assembly == null)
            {
                throw new ArgumentNullException("assembly", "assembly is null");
            }
            
            if (string.IsNullOrWhiteSpace(resourceName))
            {
                throw new ArgumentNullException("resourceName", "resourceName is either null or empty");
            }
        }
        
        public Stream GetStream()
        {
            // The caller owns and must dispose the returned stream, which is null if no resource
            // has this name.
            return _assembly.GetManifestResourceStream(_resourceName);
        }
        
        public string GetString()
        {
            // Each call opens a fresh resource stream. A missing resource yields a null stream,
            // and the StreamReader constructor then throws.
            using (var stream = _assembly.GetManifestResourceStream(_resourceName))
            {
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
