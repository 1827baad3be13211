using System;
using System.Windows.Forms;
using ProjectTracker.Library;
using SCSF = SCSFProjectTracker.Infrastructure;
using SCSFProjectTracker.Infrastructure.Interface;
using SCSFProjectTracker.Infrastructure.Interface.Services;
using SCSFProjectTracker.ProjectModule.Constants;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI;

namespace SCSFProjectTracker.ProjectModule
{
    /// <summary>
    /// Presents the model to the view and acts as controller
    /// for all views appearing in the Projects workspace.
    /// </summary>
    public class ProjectEditViewPresenter : Presenter<IProjectEditView>
    {
        #region "Events"

        /// <summary>
        /// Publish DocumentClosed event for notification when a Document has been closed.
        /// </summary>
        [EventPublication("DocumentClosed", PublicationScope.Global)]
        public event EventHandler<SCSF.Interface.EventArgs<ToolStripMenuItem>> DocumentClosed;

        /// <summary>
        /// Publish DocumentActive event for notification when Document is active.
        /// </summary>
        [EventPublication("DocumentActive", PublicationScope.Global)]
        public event EventHandler<SCSF.Interface.EventArgs<ToolStripMenuItem>> DocumentActive;

        /// <summary>
        /// Publish CancelStatusBusy event for notification when a Job has 
        /// completed executing and its status can be cancelled.
        /// </summary>
        [EventPublication("CancelStatusBusy", PublicationScope.Global)]
        public event EventHandler<EventArgs> CancelStatusBusy;

        /// <summary>
        /// Publish SetStatusBusy event for notification to display a status message
        /// when a action is taking a while to execute.
        /// </summary>
        [EventPublication("SetStatusBusy", PublicationScope.Global)]
        public event EventHandler<SCSF.Interface.EventArgs<string>> SetStatusBusy;

        #endregion

        #region "Privates"

        private Project _project;
        private ToolStripMenuItem _documentToolStripMenuItem;
        private IMessageBoxService _messageBoxService;
        private IProjectTrackerService _projectTrackerService;

        #endregion

        /// <summary>
        /// Get the project.
        /// </summary>
        /// <returns>An instance of Project.</returns>
        public ProjectTracker.Library.Project GetProject()
        {
            return _project;
        }

        /// <summary>
        /// Get the role list from the service.
        /// </summary>
        /// <returns>Role list.</returns>
        public ProjectTracker.Library.RoleList GetRoleList()
        {
            return _projectTrackerService.GetRoleList();
        }

        /// <summary>
        /// Can the current use edit.
        /// </summary>
        /// <returns>True if can edit, false otherwise.</returns>
        public bool CanEdit()
        {
            return _projectTrackerService.CanEditProject();
        }

        #region "Service dependency injectors"

        /// <summary>
        /// The message box service.
        /// </summary>
        [ServiceDependency]
        public IMessageBoxService MessageBoxService
        {
            set { _messageBoxService = value; }
        }

        /// <summary>
        /// The project tracker service.
        /// </summary>
        [ServiceDependency]
        public IProjectTrackerService projectTrackerService
        {
            set { _projectTrackerService = value; }
        }

        #endregion 

        #region "Overrides"

        /// <summary>
        /// Called when view is ready.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        #endregion

        /// <summary>
        /// Initialise the presenter with a project and create the document
        /// tool strip menu item.
        /// </summary>
        /// <param name="project">The project</param>
        public void Initialise(Project project)
        {
            // Initialise must run before OnCloseView or SaveProject, which dereference _project
            // and the menu item without null checks.
            _project = project;
            _documentToolStripMenuItem = new ToolStripMenuItem();
            // The document menu item shows the project's name as of this call. It is not updated
            // if the name changes later.
            _documentToolStripMenuItem.Text = _project.Name;
            // Clicking the document entry re-shows this presenter's view in MainWorkspace.
            _documentToolStripMenuItem.Click += new EventHandler(ViewActivatedHandler);

            // Raise document active event
            OnDocumentActive(new SCSF.Interface.EventArgs<ToolStripMenuItem>
                (_documentToolStripMenuItem));
        }

        /// <summary>
        /// Handle the close view action.
        /// </summary>
        public void OnCloseView()
        {
            // Close the view.
            CloseView();

            // Unsubscribing before the event is raised and the item disposed stops a late click
            // from showing a view that is being disposed.
            _documentToolStripMenuItem.Click -= new EventHandler(ViewActivatedHandler);

            // Raise document closed event
            OnDocumentClosed(new SCSF.Interface.EventArgs<ToolStripMenuItem>
                (_documentToolStripMenuItem));

            // Dispose of the menu item.
            _documentToolStripMenuItem.Dispose();
            // Cleared after Dispose, so a second OnCloseView call throws on the null item instead
            // of reusing a disposed one.
            _documentToolStripMenuItem = null;

            // Remove view from the work item.
            WorkItem.SmartParts.Remove(View);

            // Dispose of the view.
            View.Dispose();
        }

        /// <summary>
        /// Save the current project.
        /// </summary>
        /// <param name="rebind">If true rebind the project in the edit view.</param>
        public void SaveProject(bool rebind)
        {

            // Show saving message while executing.
            try
            {
                // Raised before the try body. The finally block always raises CancelStatusBusy, so
                // the busy status is cleared even when saving throws.
                OnSetStatusBusy(new SCSF.Interface.EventArgs<string>
                    ("Saving..."));
                
                // List change notifications are suspended while edits are committed and the object
                // is swapped. The finally block turns them back on and resets bindings whatever
                // the outcome.
                View.RaiseListChangedEvents(false);
                View.EndEdit();
                // The service saves a clone. If the save throws, _project keeps its previous value
                // because the assignment below never runs.
                // _project becomes whatever the service returns, which may be a new instance. A
                // null result leaves the presenter without a project.
                _project = _projectTrackerService.SaveProject(_project.Clone());
                // Rebinding happens only for a non-null result and only when the caller asks for
                // it. Otherwise the view stays bound to the object it had.
                if (_project != null && rebind)
                    View.Rebind(_project);

            }
            finally
            {
                // Set the RaiseListChangedEvents after save is complete.
                View.RaiseListChangedEvents(true);
                // Runs even when the save failed, so the view refreshes from whatever object it is
                // bound to.
                View.ResetDataBindings();

                // Cancel status busy.
                OnCancelStatusBusy(new EventArgs());
            }
        }

        /// <summary>
        /// Update from current assignment for the resource.
        /// </summary>
        public void AssignResource()
        {
            // -1 from the select service means no resource was chosen, and the assignment is
            // skipped.
            int resourceId = WorkItem.Services.Get<IResourceSelectService>().SelectResourceId();

            if (resourceId != -1)
            {
                // Add the selected resource.
                try {
                    _projectTrackerService.AssignResource(_project, resourceId);
                } catch (InvalidOperationException ex) {
                    // InvalidOperationException and any other exception both end in a message box,
                    // with only the icon differing. No failure propagates to the caller.
                    _messageBoxService.Show(ex.ToString(), "Error Assigning", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                } catch (Exception ex) {
                    _messageBoxService.Show(ex.ToString(), "Error Assigning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Remove the selected assignment for the resource.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        public void UnassignResource(int resourceId)
        {
            // Remove the resource assignment.
            _projectTrackerService.UnassignResource(_project, resourceId);
        }

        #region "Service calls"

        /// <summary>
        /// Execute resource select service.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        public void ShowEditResource(int resourceId)
        {
            // Execute the resource select service.
            IResourceSelectService resourceSelectService = WorkItem.Services.Get<IResourceSelectService>();
            resourceSelectService.ShowSelectedResource(resourceId);
        }

        #endregion 

        #region "Event handlers"

        /// <summary>
        /// View Activated command handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event Arguments.</param>
        public void ViewActivatedHandler(object sender, EventArgs e)
        {
            // The view is expected to be in the "MainWorkspace" workspace of this presenter's work
            // item.
            WorkItem.Workspaces["MainWorkspace"].Show(View);
        }

        /// <summary>
        /// Raise SetStatusBusy event.
        /// </summary>
        /// <param name="eventArgs">The event arguments.</param>
        protected virtual void OnSetStatusBusy(SCSF.Interface.EventArgs<string> eventArgs)
        {
            // A null check is needed because, without subscribers, the event field is null and
            // invoking it would throw.
            if (SetStatusBusy != null)
                SetStatusBusy(this, eventArgs);
        }

        /// <summary>
        /// Raise the CancelStatusBusy event.
        /// </summary>
        /// <param name="eventArgs">The event arguments.</param>
        protected virtual void OnCancelStatusBusy(EventArgs eventArgs)
        {
            if (CancelStatusBusy != null)
                CancelStatusBusy(this, eventArgs);
        }

        #endregion 

        #region "Subscribers"

        /// <summary>
        /// Occurs when user logs in or out to apply autheroization rules.
        /// </summary>
        /// <param name="sender">Object the caused the event.</param>
        /// <param name="eventArgs">Event arguments.</param>
        [EventSubscription("LoggedOut", ThreadOption.UserInterface)]
        [EventSubscription("LoggedIn", ThreadOption.UserInterface)]
        public void LoggedInStatusChanged(object sender, EventArgs eventArgs)
        {
            // Rights are re-queried on each login or logout, so an open view switches between
            // editable and read-only without being reopened.
            View.ApplyAuthorizationRules(CanEdit());
        }

        #endregion 

        #region "Publishers"

        /// <summary>
        /// Raise the DocumentActive event when the current document comes gets active.
        /// </summary>
        /// <param name="eventArgs">The event arguments.</param>
        protected virtual void OnDocumentActive(SCSF.Interface.EventArgs<ToolStripMenuItem> eventArgs)
        {
            if (DocumentActive != null)
                DocumentActive(this, eventArgs);
        }

        /// <summary>
        /// Raise the DocumentClosed event when the current document is closed.
        /// </summary>
        /// <param name="eventArgs">The event arguments.</param>
        protected virtual void OnDocumentClosed(SCSF.Interface.EventArgs<ToolStripMenuItem> eventArgs)
        {
            if (DocumentClosed != null)
                DocumentClosed(this, eventArgs);
        }

        #endregion 
    }
}
