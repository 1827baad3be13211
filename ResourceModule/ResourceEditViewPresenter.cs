using System;
using System.Windows.Forms;
using Csla;
using Csla.Validation;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using ProjectTracker.Library;
using SCSFProjectTracker.Infrastructure.Interface;
using SCSFProjectTracker.Infrastructure.Interface.Services;
using System.ComponentModel;
using EventArgs=System.EventArgs;

namespace SCSFProjectTracker.ResourceModule
{
    /// <summary>
    /// The presenter for the edition of a specific Resource.
    /// </summary>
    public class ResourceEditViewPresenter : Presenter<IResourceEditView>
    {
        #region Fields and Properties

        private IProjectTrackerService _projectTrackerService;
        private IMessageBoxService _messageBoxService;
        private Resource _resource;
        private ToolStripMenuItem _documentToolStripMenuItem;

        /// <summary>
        /// Sets the domain logic of the Project Tracker
        /// </summary>
        [ServiceDependency()]
        public IProjectTrackerService projectTrackerService
        {
            set { _projectTrackerService = value; }
        }
        /// <summary>
        /// Sets the message box service
        /// </summary>
        [ServiceDependency()]
        public IMessageBoxService messageBoxService
        {
            set { _messageBoxService = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Publishes an event to raised when the view is closed
        /// </summary>
        [EventPublication("DocumentClosed", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<ToolStripMenuItem>> DocumentClosed;
        /// <summary>
        /// Raises the event when the view is closed
        /// </summary>
        /// <param name="eventArgs"></param>
        protected virtual void OnDocumentClosed(Infrastructure.Interface.EventArgs<ToolStripMenuItem> eventArgs)
        {
            if (DocumentClosed != null)
                DocumentClosed(this, eventArgs);
        }

        /// <summary>
        /// Publishes an event to raised when the view is active
        /// </summary>
        [EventPublication("DocumentActive", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<ToolStripMenuItem>> DocumentActive;        
        /// <summary>
        /// Raises the event when the view is active
        /// </summary>
        /// <param name="eventArgs"></param>
        protected virtual void OnDocumentActive(Infrastructure.Interface.EventArgs<ToolStripMenuItem> eventArgs)
        {
            if (DocumentActive != null)
                DocumentActive(this, eventArgs);
        }

        /// <summary>
        /// Publishes an event to cancel the IsBusy status of the main form.
        /// </summary>
        [EventPublication("CancelStatusBusy", PublicationScope.Global)]
        public event EventHandler<EventArgs> CancelStatusBusy;
        /// <summary>
        /// Raises the event when a resource has been saved. This triggers an updates
        /// of the status message of the main form.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected virtual void OnCancelStatusBusy(System.EventArgs eventArgs)
        {
           if (CancelStatusBusy != null)
                  CancelStatusBusy(this, eventArgs);
        }

        /// <summary>
        /// Publishes an event to set the IsBusy status of the main form
        /// </summary>
        [EventPublication("SetStatusBusy", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<string>> SetStatusBusy;
        /// <summary>
        /// Raises the event when a resource is being saved. This triggers an updates
        /// of the status message of the main form.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected virtual void OnSetStatusBusy(Infrastructure.Interface.EventArgs<string> eventArgs)
        {
            if (SetStatusBusy != null)
                SetStatusBusy(this, eventArgs);
        }

        #endregion

        #region Methods

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        /// <summary>
        /// Closing order matters: the menu item is unhooked and published before it is disposed, so
        /// subscribers get a live item.
        /// </summary>
        public void OnCloseView()
        {
            CloseView();

            // stop listening to the Click event on the ToolStripMenuItem
            _documentToolStripMenuItem.Click -= ViewActivatedHandler;

            // Publish the Document closed event
            OnDocumentClosed(new Infrastructure.Interface.EventArgs<ToolStripMenuItem>(_documentToolStripMenuItem));

            // Clean up the toolstrip menu item
            _documentToolStripMenuItem.Dispose();
            _documentToolStripMenuItem = null;

            // Remove the view from the Parent collection and dispose it.
            WorkItem.SmartParts.Remove(View);
            // After this the presenter's View must not be used again.
            View.Dispose();
        }


        #endregion

        # region Active Methods

        public ResourceEditViewPresenter()
        {
        }

        /// <summary>
        /// Initialise the view with the specified Resource
        /// </summary>
        /// <param name="resource"></param>
        public void Initialise(Resource resource)
        {
            // The presenter follows the resource's IsDirty changes so the save button can refresh.
            _resource = resource;
            _resource.PropertyChanged += Resource_PropertyChanged;            

            // Set up the document menu item
            _documentToolStripMenuItem = new ToolStripMenuItem();
            _documentToolStripMenuItem.Text = _resource.FullName;
            _documentToolStripMenuItem.Click += ViewActivatedHandler;

            // Publishes a menu item for this open document; clicking it brings the view back into
            // the main workspace.
            OnDocumentActive(new Infrastructure.Interface.EventArgs<ToolStripMenuItem>(_documentToolStripMenuItem));
        }
        /// <summary>
        /// Returns a Resource business object
        /// </summary>
        /// <returns>a resource business object</returns>
        public Resource GetResource
        {
            get { return _resource; }
        }
        /// <summary>
        /// Returns the list of roles available
        /// </summary>
        /// <returns>roles</returns>
        public object GetRoleList()
        {
            return _projectTrackerService.GetRoleList();
        }
        /// <summary>
        /// True is Resource can be edited.
        /// </summary>
        /// <returns>True if resource can be edited</returns>
        public bool CanEditResource()
        {
            return _projectTrackerService.CanEditResource();
        }
        /// <summary>
        /// Attempts to save the resource
        /// </summary>
        public void SaveResource(bool rebind)
        {
            try
            {
                OnSetStatusBusy(new Infrastructure.Interface.EventArgs<string>("Saving..."));
                // List change notifications are paused and the pending edit committed so the
                // object saved holds the final field values.
                View.RaiseListChangedEvents(false);
                View.EndEdit();

                try
                {
                    try
                    {
                        // A clone is saved so a failed save leaves the bound original unchanged;
                        // _resource is replaced only when the save succeeds.
                        _resource = _projectTrackerService.SaveResource(_resource.Clone());
                        _resource.PropertyChanged += Resource_PropertyChanged;

                        // The view is rebound only on request, because after a save _resource is a
                        // different object from the one bound.
                        if (rebind) View.RebindDataSource(_resource);
                    }
                    catch (DataPortalException exception)
                    {
                        // A failed save is reported and not rethrown; the view keeps the unsaved
                        // object.
                        _messageBoxService.Show(exception.BusinessException.ToString(), "Error saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    catch (Exception exception)
                    {
                        _messageBoxService.Show(exception.ToString(), "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                finally
                {
                    // Notifications are turned back on and bindings refreshed whether the save
                    // worked or not.
                    View.RaiseListChangedEvents(true);
                    View.ResetDataBindings();
                }
            }

            finally
            {
                OnCancelStatusBusy(new EventArgs());
            }
        }
        /// <summary>
        /// Removes an assigned project
        /// </summary>
        /// <param name="projectId">Id of the project to remove</param>
        public void RemoveProject(Guid projectId)
        {
            // The change applies only to the in-memory object; it is stored on the next
            // SaveResource.
            _resource.Assignments.Remove(projectId);
        }
        /// <summary>
        /// Opens a window to select a project.
        /// </summary>
        public void ShowProjectView(Guid projectId)
        {
            IProjectSelectService service = base.WorkItem.Services.Get<IProjectSelectService>();
            service.ShowSelectedProject(projectId);
        }
        /// <summary>
        /// Opens a window to selected a project from all project available
        /// and assign the project to the view's resource.
        /// </summary>
        public void AssignProject()
        {
            IProjectSelectService service = base.WorkItem.Services.Get<IProjectSelectService>();
            Guid projectId = service.SelectProjectId();
            // Guid.Empty means the project selection was cancelled.
            if (!projectId.Equals(Guid.Empty))
            {
                try
                {
                    _projectTrackerService.AssignProject(_resource, projectId);
                }
                catch (InvalidOperationException exception)
                {
                    // InvalidOperationException is shown as information; other errors are shown as
                    // warnings.
                    _messageBoxService.Show(exception.ToString(), "Error Assigning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception exception)
                {
                    _messageBoxService.Show(exception.ToString(), "Error Assigning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        # endregion

        # region Domain Management Events

        /// <summary>
        /// This method reacts when a Resource has changed it's IsDirty property to accordingly
        /// enable the save button.
        /// </summary>
        /// <param name="sender">Resource</param>
        /// <param name="e">PropertyChanged</param>
        private void Resource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsDirty changes refresh the bindings; other property changes are ignored here.
            if (e.PropertyName == "IsDirty")
            {
                View.ResetDataBindings(); // Enables save button if dirty
            }
        }

        public void ViewActivatedHandler(object sender, EventArgs e)
        {
            WorkItem.Workspaces["MainWorkspace"].Show(View);
        }
        
        # endregion

        #region Authorization Domain Events

        /// <summary>
        /// Updates the  view to respond to a LoggedIn or LoggedOut events.
        /// The view will need to take this information to refresh its authorization rules.
        /// </summary>
        [EventSubscription("LoggedIn", ThreadOption.UserInterface)]
        [EventSubscription("LoggedOut", ThreadOption.UserInterface)]
        public void OnLoggedStatusChanged(object sender, EventArgs eventArgs)
        {
            // Called on both login and logout so the editable fields follow the current user's
            // rights.
            View.ApplyAuthorizationRules();
        }

        #endregion

    }
}
