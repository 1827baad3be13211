using CompositeUI = Microsoft.Practices.CompositeUI;
using SCSF = SCSFProjectTracker.Infrastructure;
using SCSFProjectTracker.ProjectModule.Constants;
using SCSFProjectTracker.Infrastructure.Interface;
using SCSFProjectTracker.Infrastructure.Interface.Services;
using SCSFProjectTracker.Infrastructure.Library.Services;
using SCSFProjectTracker.ProjectModule.Services;
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;

namespace SCSFProjectTracker.ProjectModule
{
    /// <summary>
    /// Maintains state information for a component and provides methods for
    /// controlling its major actions.  Typically implemented as a root controller
    /// and subcontroller where the root controller provides services and shared
    /// objects while the subcontroller provides methods for controlling specific
    /// use cases.
    /// </summary>
    public class ModuleController : WorkItemController
    {
        #region "Private machinery"

        /// <summary>
        /// Configure the control.  Called after controller has been 
        /// constructed and assigned to the work item.
        /// </summary>
        public override void Run()
        {
            AddServices();
            ExtendMenu();
            ExtendToolStrip();
            AddViews();
        }

        /// <summary>
        /// Creates required services.
        /// </summary>
        private void AddServices()
        {
            // Registered on the root work item rather than this module's work item, so other
            // modules can resolve the select service. The command handlers still find it through
            // WorkItem.Services, which falls back to parent work items.
            WorkItem.RootWorkItem.Services.AddNew<ProjectSelectService, 
                IProjectSelectService>();
            
            // The action catalog lives only on this module's work item. OnLoggedIn fetches it from
            // there, so AddServices must run before any login event arrives.
            IActionCatalogService actionCatalogService = WorkItem.Services.AddNew
                <ActionCatalogService, IActionCatalogService>();
            // A general condition is consulted for every action name. ProjectActionCondition
            // therefore throws for names it does not list.
            actionCatalogService.RegisterGeneralCondition(new
                ProjectActionCondition());
        }

        /// <summary>
        /// Extends the menu.  This module adds no menu items.
        /// </summary>
        private void ExtendMenu()
        {
        }

        /// <summary>
        /// Adds tool strip items to the Project dropdown button. Uses the UI 
        /// extension site in the parent Workspace.
        /// </summary>
        private void ExtendToolStrip()
        {
            ToolStripMenuItem itemInProjectsGroup;

            // New Project
            itemInProjectsGroup = new ToolStripMenuItem();
            itemInProjectsGroup.Name = "NewProjectToolStripMenuItem";
            itemInProjectsGroup.Text = "New Project";
            // The "Projects" extension site must already be registered by the shell before Run is
            // called, or the indexer lookup fails.
            WorkItem.UIExtensionSites["Projects"].Add(itemInProjectsGroup);
            // The command name must equal CommandNames.NewProject ("NewProjectCommand"), or the
            // Click invoker and the NewProjectHandler attribute bind to different commands.
            WorkItem.Commands["NewProjectCommand"].AddInvoker(
                itemInProjectsGroup, "Click");

            // Edit Project
            itemInProjectsGroup = new ToolStripMenuItem();
            itemInProjectsGroup.Name = "EditProjectToolStripMenuItem";
            itemInProjectsGroup.Text = "Edit Project";
            // Only the Edit item is stored under the key "EditProject". ProjectActionCondition
            // looks it up by that key to switch its text between "Edit project" and "View
            // project", and fails if this line is removed.
            WorkItem.Items.Add(itemInProjectsGroup, "EditProject");
            WorkItem.UIExtensionSites["Projects"].Add(itemInProjectsGroup);
            WorkItem.Commands["EditProjectCommand"].AddInvoker(
                itemInProjectsGroup, "Click");

            // Delete Project
            itemInProjectsGroup = new ToolStripMenuItem();
            itemInProjectsGroup.Name = "DeleteProjectToolStripMenuItem";
            itemInProjectsGroup.Text = "Delete Project";
            WorkItem.UIExtensionSites["Projects"].Add(itemInProjectsGroup);
            WorkItem.Commands["DeleteProjectCommand"].AddInvoker(
                itemInProjectsGroup, "Click");
        }

        /// <summary>
        /// Adds views.  This module adds no views at start up.
        /// </summary>
        private void AddViews()
        {
        }

        #endregion

        #region "Commands"

        /// <summary>
        /// Command handler.  New Project command.  Calls the select service
        /// to show a new empty project.
        /// </summary>
        /// <param name="sender">Object which initiated the command (not used)</param>
        /// <param name="e">Event arguments (not used)</param>
        [CommandHandler(CommandNames.NewProject)]
        public void NewProjectHandler(object sender, EventArgs e)
        {
            // Resolved on every invocation rather than cached, so the instance registered on the
            // root work item at that moment is used.
            IProjectSelectService service = WorkItem.Services.Get<IProjectSelectService>();
            service.ShowNewProject();
        }

        /// <summary>
        /// Command handler.  Edit Project command.  Calls the select service
        /// to show the selected project.
        /// </summary>
        /// <param name="sender">Object which initiated the command (not used)</param>
        /// <param name="e">Event arguments (not used)</param>
        [CommandHandler(CommandNames.EditProject)]
        public void EditProjectHandler(object sender, EventArgs e)
        {
            IProjectSelectService service = WorkItem.Services.Get<IProjectSelectService>();
            service.ShowSelectedProject();
        }

        /// <summary>
        /// Command handler.  Delete Project command.  Calls the select service
        /// to delete the selected project.
        /// </summary>
        /// <param name="sender">Object which initiated the command (not used)</param>
        /// <param name="e">Event arguments (not used)</param>
        [CommandHandler(CommandNames.DeleteProject)]
        public void DeleteProjectHandler(object sender, EventArgs e)
        {
            IProjectSelectService service = WorkItem.Services.Get<IProjectSelectService>();
            service.DeleteSelectedProject();
        }

        #endregion

        #region "Event handlers"

        /// <summary>
        /// Subscription to the log in and log out events.  Called when a user log in/out
        /// event occurs.  Updates user interface components.
        /// </summary>
        /// <param name="sender">Object which is publishing the event (not used)</param>
        /// <param name="eventArgs">Event arguments (not used)</param>
        [EventSubscription("LoggedOut", ThreadOption.UserInterface)]
        [EventSubscription("LoggedIn", ThreadOption.UserInterface)]
        public void OnLoggedIn(object sender, EventArgs eventArgs)
        {
            IActionCatalogService actionCatalog = WorkItem.Services.Get<IActionCatalogService>();
            // The return values are ignored. These calls are made for their side effect: the
            // condition sets each command's Status, and so the menu item's enabled state, to match
            // the new user's rights.
            actionCatalog.CanExecute(ActionNames.NewProject, WorkItem, null, null);
            actionCatalog.CanExecute(ActionNames.EditProject, WorkItem, null, null);
            actionCatalog.CanExecute(ActionNames.DeleteProject, WorkItem, null, null);
        }


        #endregion
    }
}
