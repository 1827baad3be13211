/*
 * Decides whether each resource action may run and sets the matching command's Status as a side
 * effect. Each known action is checked against the Resource permission methods, which read the
 * current thread's principal: editing, adding and deleting need the "ProjectManager" role, and
 * viewing needs only an authenticated user. Any other action name throws.
 */
using System;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI;
using SCSFProjectTracker.ResourceModule.Constants;
using SCSFProjectTracker.Infrastructure.Interface.Services;

namespace SCSFProjectTracker.ResourceModule
{
    /// <summary>
    /// Implementations of the conditions for the resource module actions.
    /// </summary>
    public class ResourceActionCondition :
    SCSFProjectTracker.Infrastructure.Interface.Services.IActionCondition
    {
        #region Implementation of IActionCondition

        /// <summary>
        /// Executes action conditional; each case sets the matching command's Status.
        /// </summary>
        public bool CanExecute(string action, WorkItem context, object
        caller, object target)
        {
            switch (action)
            {
                case ActionNames.EditResource:
                    // Edit rights are checked before read rights, so a project manager gets the
                    // "Edit resource" label even though CanGetObject would also hold.
                    if (ProjectTracker.Library.Resource.CanEditObject())
                    {
                        ((System.Windows.Forms.ToolStripMenuItem)context.Items["EditResource"]).Text = "Edit resource";
                        context.Commands["EditResourceCommand"].Status = CommandStatus.Enabled;
                        return true;
                    }
                    else if (ProjectTracker.Library.Resource.CanGetObject())
                    {
                        ((System.Windows.Forms.ToolStripMenuItem)context.Items["EditResource"]).Text = "View resource";
                        // A signed-in user without edit rights still gets an enabled command, only
                        // relabelled. The edit view then turns itself read-only through
                        // ApplyAuthorizationRules.
                        context.Commands["EditResourceCommand"].Status = CommandStatus.Enabled;
                        return true;
                    }
                    else
                    {
                        // The menu text is left as it was in this branch; only the command status
                        // changes.
                        context.Commands["EditResourceCommand"].Status = CommandStatus.Disabled;
                        return false;
                    }
                case ActionNames.NewResource:
                    // New and Delete hinge on the same role check as Edit, so for a given
                    // principal all three are enabled or disabled together.
                    if (ProjectTracker.Library.Resource.CanAddObject()) {
                        context.Commands["NewResourceCommand"].Status = CommandStatus.Enabled;
                        return true;
                    }
                    context.Commands["NewResourceCommand"].Status = CommandStatus.Disabled;
                    return false;
                case ActionNames.DeleteResource:
                    if (ProjectTracker.Library.Resource.CanDeleteObject()) {
                        context.Commands["DeleteResourceCommand"].Status = CommandStatus.Enabled;
                        return true;
                    }
                    context.Commands["DeleteResourceCommand"].Status = CommandStatus.Disabled;
                    return false;
            }
            // Reached for any action name without a case, including actions of other modules.
            throw new NotSupportedException();
        }

        #endregion
    }
}
