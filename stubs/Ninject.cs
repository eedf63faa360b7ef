// Stand-in for Ninject and Ninject.Extensions.Factory, which no registry here serves: a small kernel that binds
// services to classes, objects or factories, and builds unbound classes through their constructors.
// Own code written from this library's callers; the factories are proxies made by Castle.Core.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using Ninject.Extensions.Factory.Factory;
using Ninject.Parameters;

namespace Ninject
{
    public interface IKernel
    {
        object Get(Type service);
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Func<object>> _bindings = new Dictionary<Type, Func<object>>();

        public StandardKernel()
        {
            _bindings[typeof(IKernel)] = () => this;
        }

        public BindingToSyntax<T> Bind<T>()
        {
            return new BindingToSyntax<T>(this);
        }

        internal void AddBinding(Type service, Func<object> create)
        {
            // A second binding of the same service replaces the first here. Ninject keeps both
            // bindings, and a Get for a single instance then throws ActivationException.
            _bindings[service] = create;
        }

        public object Get(Type service)
        {
            if (_bindings.TryGetValue(service, out var create))
            {
                return create();
            }

            if (service.IsInterface || service.IsAbstract)
            {
                // This stub throws InvalidOperationException, where Ninject throws
                // ActivationException.
                throw new InvalidOperationException("No binding for " + service.FullName);
            }

            return Create(service);
        }

        internal object Create(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(x => x.GetParameters().Length).First();

            // A dependency cycle recurses here until the stack overflows. Ninject detects the
            // cycle and throws ActivationException.
            return constructor.Invoke(constructor.GetParameters().Select(x => Get(x.ParameterType)).ToArray());
        }
    }

    public class BindingToSyntax<T>
    {
        internal BindingToSyntax(StandardKernel kernel)
        {
            Kernel = kernel;
        }

        internal StandardKernel Kernel { get; }

        public void To<TImplementation>() where TImplementation : T
        {
            Kernel.AddBinding(typeof(T), () => Kernel.Create(typeof(TImplementation)));
        }

        public void ToConstant(T value)
        {
            Kernel.AddBinding(typeof(T), () => value);
        }
    }

    public static class ResolutionExtensions
    {
        public static T Get<T>(this IKernel kernel)
        {
            return (T)kernel.Get(typeof(T));
        }
    }
}

namespace Ninject.Parameters
{
    public interface IConstructorArgument
    {
    }
}

namespace Ninject.Extensions.Factory.Factory
{
    public interface IInstanceResolver
    {
        object Get(Type type, string name, Func<object, bool> constraint, IConstructorArgument[] constructorArguments, bool fallback);
    }
}

namespace Ninject.Extensions.Factory
{
    public interface IInstanceProvider
    {
        object GetInstance(IInstanceResolver instanceResolver, MethodInfo methodInfo, object[] arguments);
    }

    public static class FactoryExtensions
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>Implements the factory interface at run time: each call of its methods goes to the provider's GetInstance.</summary>
        public static void ToFactory<TInterface>(this BindingToSyntax<TInterface> syntax, Func<IInstanceProvider> instanceProvider)
            where TInterface : class
        {
            var kernel = syntax.Kernel;
            kernel.AddBinding(typeof(TInterface), () => Generator.CreateInterfaceProxyWithoutTarget<TInterface>(new Factory(kernel, instanceProvider())));
        }

        private class Factory : IInterceptor, IInstanceResolver
        {
            private readonly IKernel _kernel;
            private readonly IInstanceProvider _instanceProvider;

            public Factory(IKernel kernel, IInstanceProvider instanceProvider)
            {
                _kernel = kernel;
                _instanceProvider = instanceProvider;
            }

            public void Intercept(IInvocation invocation)
            {
                invocation.ReturnValue = _instanceProvider.GetInstance(this, invocation.Method, invocation.Arguments);
            }

            public object Get(Type type, string name, Func<object, bool> constraint, IConstructorArgument[] constructorArguments, bool fallback)
            {
                if (name != null || constraint != null || constructorArguments.Length > 0)
                {
                    // Names, constraints and constructor arguments throw here, while Ninject's
                    // factory extension passes them on to the kernel.
                    throw new NotSupportedException("This stand-in kernel resolves by type only.");
                }

                return _kernel.Get(type);
            }
        }
    }
}
