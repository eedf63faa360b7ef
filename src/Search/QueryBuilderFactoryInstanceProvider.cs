/*
 * Ninject factory instance provider that ignores the called method and its arguments and returns a
 * Sitefinity IQueryBuilder resolved from ObjectFactory on every call.
 */
using System.Reflection;
using Ninject.Extensions.Factory;
using Ninject.Extensions.Factory.Factory;
using Telerik.Sitefinity.Abstractions;

namespace Zalrivel.Sitefinity.Utils.Headless.Search
{
    public class QueryBuilderFactoryInstanceProvider : IInstanceProvider
    {
        public object GetInstance(IInstanceResolver instanceResolver, MethodInfo methodInfo, object[] arguments)
        {
            return ObjectFactory.Resolve<Telerik.Sitefinity.Services.Search.IQueryBuilder>();
        }
    }
}
