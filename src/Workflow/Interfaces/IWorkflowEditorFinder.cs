/*
 * Contract that finds the Sitefinity User acting as workflow editor for an item id.
 */
using System;
using Telerik.Sitefinity.Security.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Workflow.Interfaces
{
    public interface IWorkflowEditorFinder
    {
        User GetWorkflowEditor(Guid itemId);
    }
}
