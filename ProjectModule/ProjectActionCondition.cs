/*
 * Decides whether each project action may run and, in the same call, sets the matching command's
 * status in the given work item from the Project class's static permission checks.
 * ModuleController registers it with the action catalog as a general condition and asks the
 * catalog about all three actions on each login and logout. The edit case also relabels the menu
 * item stored under the "EditProject" key, so that item must already be in the work item.
 */
using System;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI;
using SCSFProjectTracker.ProjectModule.Constants;
using SCSFProjectTracker.Infrastructure.Interface.Services;

namespace SCSFProjectTracker.ProjectModule
{
    /// <summary>
    /// Implementatins of the conditions for the project module actions.
    /// </summary>
    public class ProjectActionCondition :
    SCSFProjectTracker.Infrastructure.Interface.Services.IActionCondition
    {
        #region Implementation of IActionCondition

        /// <summary>
        /// Executes action conditional.
        /// </summary>
        public bool CanExecute(string action, WorkItem context, object
        caller, object target)
        {
            // Any action name other than the three handled here falls through to the
            // NotSupportedException at the end.
            switch (action)
            {
                case ActionNames.EditProject:
                    // Edit permission is checked first; with only read permission the same command
                    // stays enabled but the menu item reads View project instead.
                    if (ProjectTracker.Library.Project.CanEditObject())
                    {
                        ((System.Windows.Forms.ToolStripMenuItem)context.Items["EditProject"]).Text = "Edit project";
                        context.Commands["EditProjectCommand"].Status = CommandStatus.Enabled;
                        return true;
                    }
                    else if (ProjectTracker.Library.Project.CanGetObject())
                    {
                        ((System.Windows.Forms.ToolStripMenuItem)context.Items["EditProject"]).Text = "View project";
                        context.Commands["EditProjectCommand"].Status = CommandStatus.Enabled;
                        return true;
                    }
                    else
                    {
                        // The menu text keeps whatever label it last had when neither permission
                        // holds.
                        context.Commands["EditProjectCommand"].Status = CommandStatus.Disabled;
                        return false;
                    }
                case ActionNames.NewProject:
                    if (ProjectTracker.Library.Project.CanAddObject()) {
                        context.Commands["NewProjectCommand"].Status = CommandStatus.Enabled;
                        return true;
                    }
                    context.Commands["NewProjectCommand"].Status = CommandStatus.Disabled;
                    return false;
                case ActionNames.DeleteProject:
                    if (ProjectTracker.Library.Project.CanDeleteObject()) {
                        context.Commands["DeleteProjectCommand"].Status = CommandStatus.Enabled;
                        return true;
                    }
                    context.Commands["DeleteProjectCommand"].Status = CommandStatus.Disabled;
                    return false;
            }
            throw new NotSupportedException();
        }

        #endregion
    }
}
