/*
 * Contract that tests whether a PageNode sits under the page with a given id.
 */
using System;
using Telerik.Sitefinity.Pages.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Pages.Interfaces
{
    public interface IParentDetector
    {
        bool IsChild(PageNode child, Guid parentId);
    }
}
