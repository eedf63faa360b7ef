/*
 * Contract for looking up Sitefinity PageNodes by URL name, which returns a query that may match
 * several, by URL, by other URLs, or by id.
 */
using System;
using System.Linq;
using Telerik.Sitefinity.Pages.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Pages.Interfaces
{
    public interface IPageRepository
    {
        IQueryable<PageNode> FindByUrlName(string urlName);
        PageNode FindByUrl(string url);
        PageNode FindByOtherUrls(string url);
        PageNode FindById(Guid id);
    }
}
