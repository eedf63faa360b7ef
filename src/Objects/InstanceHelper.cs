/*
 * Resolves an object from a type name given as a string, using the Ninject kernel, and casts it to
 * the requested type. Empty names, unknown types and failed resolutions are each reported with a
 * separate exception.
 */
using System;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;
using Ninject;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects
{
    public class InstanceHelper : IInstanceHelper
    {
        private readonly IKernel _kernel;

        public InstanceHelper(IKernel kernel)
        {
            if (kernel == null)
            {
                throw new ArgumentNullException(nameof(kernel));
            }
            
            _kernel = kernel;
        }
        
        public T GetInstance<T>(string classPath)
        {
            if (classPath == null)
            {
                throw new ArgumentNullException(nameof(classPath));
            }
            
            // A whitespace-only path is treated the same as an empty one.
            if (classPath.Trim() == "")
            {
                throw new ArgumentException("Invalid class path");
            }
            
            // Type.GetType needs an assembly-qualified name unless the type lives in the calling
            // assembly or the core library. Otherwise it returns null.
            var classType = Type.GetType(classPath);
            
            if (classType == null)
            {
                throw new NullReferenceException("Could not get CLR type for " + classPath);
            }
            
            // Ninject resolves classType through its bindings, and it can also self-bind concrete
            // classes.
            var instance = _kernel.Get(classType);

            if (instance == null)
            {
                throw new NullReferenceException("Could not create instance for " + classPath);
            }

            // The cast throws InvalidCastException when the resolved object is not a T.
            return (T) instance;
        }
    }
}
