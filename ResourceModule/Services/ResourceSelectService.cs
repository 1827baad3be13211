using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using ProjectTracker.Library;
using SCSFProjectTracker.Infrastructure.Interface;
using SCSFProjectTracker.Infrastructure.Interface.Services;

namespace SCSFProjectTracker.ResourceModule.Services
{
    /// <summary>
    /// The select service that manages Resource views
    /// </summary>
    public class ResourceSelectService : IResourceSelectService
    {
        #region Fields and Properties
        private WorkItem _workItem;
        private IProjectTrackerService _projectTrackerService;
        private IMessageBoxService _messageBoxService;
        private const string STR_ResourceSelectView = "STR_ResourceSelectView";
        public const string STR_ResourceEditView = "STR_ResourceEditView";
        [ServiceDependency()]
        public WorkItem workItem { set { _workItem = value; } }
        [ServiceDependency()]
        public IProjectTrackerService ProjectTrackerService { set { _projectTrackerService = value; } }
        [ServiceDependency()]
        public IMessageBoxService messageBoxService { set { _messageBoxService = value; } }
        #endregion

        #region Methods
        /// <summary>
        /// Shows a new form of Resource that is currently active in the MainWorkspace
        /// </summary>
        public void ShowNewResource()
        {
            // A new resource gets its edit view keyed by its Id, so repeated "New" commands reuse
            // the view if they produce the same Id.
            IResourceEditView view = GetResourceEditView(_projectTrackerService.NewResource());
            _workItem.Workspaces["MainWorkspace"].Show(view);
        }
        /// <summary>
        /// Shows the 'select a Resource' form in the Modal Window
        /// </summary>
        /// <returns>The id of the Resource (-1 if the selection has been canceled)</returns>
        public int SelectResourceId()
        {
            // The select view is shared and created once; Initialise reloads its list on each use.
            IResourceSelectView view = GetView();
            view.Initialise();                              
            // The modal workspace blocks until the dialog closes, so ResourceId reads the final
            // choice.
            _workItem.Workspaces["ModalWindows"].Show(view); // Show Modal
            return view.ResourceId();
        }
        /// <summary>
        /// This method first allow the user to select a resource and the shows the 
        /// resource's detail form.
        /// </summary>
        /// <returns>the id of the Resource shown (-1 if the selection has been canceled)</returns>
        public int ShowSelectedResource()
        {
            int id = SelectResourceId();
            // -1 means the user cancelled; no edit view is opened.
            if (id != -1)
            {
                IResourceEditView view = GetResourceEditView(id);
                _workItem.Workspaces["MainWorkspace"].Show(view);
                return id;
            }
            else
                return -1;
        }
        /// <summary>
        /// This method shows the details form of the resource identified by 
        /// the specified resourceId
        /// </summary>
        /// <param name="resourceId">Identifies the resource</param>
        /// <returns>The id of the resource shown</returns>
        public int ShowSelectedResource(int resourceId)
        {
            IResourceEditView view = GetResourceEditView(resourceId);
            _workItem.Workspaces["MainWorkspace"].Show(view);
            return resourceId;
        }
        /// <summary>
        /// This method delete a resource, showing the 'select a Resource' form.
        /// </summary>
        public void DeleteSelectedResource()
        {
            IResourceSelectView view = GetView();
            view.Initialise();
            _workItem.Workspaces["ModalWindows"].Show(view); // Show Modal
            // Reads the id only after the modal dialog has returned.
            int id = view.ResourceId();

            if (id != -1)
            {
                // The default button is No, so pressing Enter does not delete.
                if (_messageBoxService.Show("Are you sure?", "Delete resource", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    try
                    {
                        // The busy status is always cleared in the finally block, even when the
                        // delete throws.
                        OnSetStatusBusy(new Infrastructure.Interface.EventArgs<string>("Deleting resource..."));
                        _projectTrackerService.DeleteResource(id);
                    }
                    catch (Csla.DataPortalException exception)
                    {
                        // For data portal failures the inner business exception is shown instead
                        // of the wrapper.
                        _messageBoxService.Show(exception.BusinessException.ToString(), "Error deleting", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    catch (Exception exception)
                    {
                        _messageBoxService.Show(exception.ToString(), "Error deleting", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    finally
                    {
                        OnCancelStatusBusy(new EventArgs());
                    }
                }
            }
        }

        #endregion

        #region Get Methods

        /// <summary>
        /// Fetches the resource and returns its edit view; the busy status is cleared even if the
        /// fetch fails.
        /// </summary>
        private IResourceEditView GetResourceEditView(int id)
        {
            try
            {
                OnSetStatusBusy(new Infrastructure.Interface.EventArgs<string>("Fetching resource..."));
                Resource resource = _workItem.Services.Get<IProjectTrackerService>().GetResource(id);
                return GetResourceEditView(resource);
            }
            finally
            {
                OnCancelStatusBusy(new EventArgs());
            }
        }

        private IResourceEditView GetResourceEditView(Resource resource)
        {
            // One edit view per resource id: an open view for the same resource is reused and
            // keeps its unsaved edits instead of being reloaded.
            IResourceEditView view = _workItem.SmartParts.Get<ResourceEditView>(STR_ResourceEditView + resource.Id.ToString());
            if (view == null)
            {
                view = _workItem.SmartParts.AddNew<ResourceEditView>(STR_ResourceEditView + resource.Id.ToString());
                // Initialise runs only for a newly created view, never again on reuse.
                view.Initialise(resource);
            }
            return view;
        }

        private IResourceSelectView GetView()
        {
            // Returns the single select view, creating it the first time.
            IResourceSelectView view = (IResourceSelectView)_workItem.SmartParts.Get(STR_ResourceSelectView);
            if (view == null)
                view = _workItem.SmartParts.AddNew<ResourceSelectView>(STR_ResourceSelectView);
            return view;
        }

        #endregion

        #region Active Events

        /// <summary>
        /// Publishes an event to cancel the IsBusy status of the main form.
        /// </summary>
        [EventPublication("CancelStatusBusy", PublicationScope.Global)]
        public event EventHandler<EventArgs> CancelStatusBusy;
        protected virtual void OnCancelStatusBusy(EventArgs eventArgs)
        {
            if (CancelStatusBusy != null)
                CancelStatusBusy(this, eventArgs);
        }

        /// <summary>
        /// Publishes an event to set the IsBusy status of the main form
        /// </summary>
        [EventPublication("SetStatusBusy", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<string>> SetStatusBusy;
        protected virtual void OnSetStatusBusy(Infrastructure.Interface.EventArgs<string> eventArgs)
        {
            if (SetStatusBusy != null)
                SetStatusBusy(this, eventArgs);
        }

        #endregion
    }
}
