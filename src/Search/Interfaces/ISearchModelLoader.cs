/*
 * Contract for mapping Sitefinity search documents onto model objects, either filling one given
 * model or creating a list of new models from a result set.
 */
using System.Collections.Generic;
using Telerik.Sitefinity.Services.Search.Data;

namespace Zalrivel.Sitefinity.Utils.Headless.Search.Interfaces
{
    public interface ISearchModelLoader
    {
        void LoadModel<T>(T model, IDocument document) where T : class;
        IList<T> SelectModels<T>(IResultSet results) where T : class, new();
    }
}
