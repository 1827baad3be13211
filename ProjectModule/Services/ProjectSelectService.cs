using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using ProjectTracker.Library;
using SCSFProjectTracker.Infrastructure.Interface.Services;

namespace SCSFProjectTracker.ProjectModule.Services
{
    /// <summary>
    /// The select service that manages Project views
    /// </summary>
    public class ProjectSelectService : IProjectSelectService
    {
        #region Fields and Properties
        private WorkItem _workItem;
        private IProjectTrackerService _projectTrackerService;
        private IMessageBoxService _messageBoxService;
        private const string STR_ProjectSelectView = "STR_ProjectSelectView";
        public const string STR_ProjectEditView = "STR_ProjectEditView";
        [ServiceDependency()]
        public WorkItem workItem { set { _workItem = value; } }
        [ServiceDependency()]
        public IProjectTrackerService ProjectTrackerService { set { _projectTrackerService = value; } }
        [ServiceDependency()]
        public IMessageBoxService messageBoxService { set { _messageBoxService = value; } }
        #endregion

        #region Methods
        /// <summary>
        /// Shows a new project in the MainWorkspace
        /// </summary>
        public void ShowNewProject()
        {
            IProjectEditView view = GetProjectEditView(_projectTrackerService.NewProject());
            _workItem.Workspaces["MainWorkspace"].Show(view);
        }

        /// <summary>
        /// Shows the 'select a Project' form in the Modal Window
        /// </summary>
        /// <returns>The id of the Project (Guid.Empty if the selection has been canceled)</returns>
        public Guid SelectProjectId()
        {
            IProjectSelectView view = GetView();
            view.Initialise();
            _workItem.Workspaces["ModalWindows"].Show(view);
            return view.ProjectId();
        }

        /// <summary>
        /// Lets the user select a project and then shows the project's detail form.
        /// </summary>
        /// <returns>The id of the Project shown (Guid.Empty if the selection has been canceled)</returns>
        public Guid ShowSelectedProject()
        {
            Guid id = SelectProjectId();
            return id == Guid.Empty ? id : ShowSelectedProject(id);
        }

        /// <summary>
        /// Shows the details form of the project identified by the projectId
        /// </summary>
        /// <returns>The id of the project shown</returns>
        public Guid ShowSelectedProject(Guid projectId)
        {
            IProjectEditView view = GetProjectEditView(projectId);
            _workItem.Workspaces["MainWorkspace"].Show(view);
            return projectId;
        }

        /// <summary>
        /// Deletes a project chosen in the 'select a Project' form.
        /// </summary>
        public void DeleteSelectedProject()
        {
            Guid id = SelectProjectId();
            if (id != Guid.Empty && _messageBoxService.Show("Are you sure?", "Delete project", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                try
                {
                    OnSetStatusBusy(new Infrastructure.Interface.EventArgs<string>("Deleting project..."));
                    _projectTrackerService.DeleteProject(id);
                }
                catch (Csla.DataPortalException exception)
                {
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

        #endregion

        #region Get Methods

        private IProjectEditView GetProjectEditView(Guid id)
        {
            try
            {
                OnSetStatusBusy(new Infrastructure.Interface.EventArgs<string>("Fetching project..."));
                return GetProjectEditView(_projectTrackerService.GetProject(id));
            }
            finally
            {
                OnCancelStatusBusy(new EventArgs());
            }
        }

        private IProjectEditView GetProjectEditView(Project project)
        {
            // One edit view per project id: an open view is reused with its unsaved edits.
            IProjectEditView view = _workItem.SmartParts.Get<ProjectEditView>(STR_ProjectEditView + project.Id.ToString());
            if (view == null)
            {
                view = _workItem.SmartParts.AddNew<ProjectEditView>(STR_ProjectEditView + project.Id.ToString());
                view.Initialise(project);
            }
            return view;
        }

        private IProjectSelectView GetView()
        {
            IProjectSelectView view = _workItem.SmartParts.Get<ProjectSelectView>(STR_ProjectSelectView);
            if (view == null)
                view = _workItem.SmartParts.AddNew<ProjectSelectView>(STR_ProjectSelectView);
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
            CancelStatusBusy?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Publishes an event to set the IsBusy status of the main form
        /// </summary>
        [EventPublication("SetStatusBusy", PublicationScope.Global)]
        public event EventHandler<Infrastructure.Interface.EventArgs<string>> SetStatusBusy;
        protected virtual void OnSetStatusBusy(Infrastructure.Interface.EventArgs<string> eventArgs)
        {
            SetStatusBusy?.Invoke(this, eventArgs);
        }

        #endregion
    }
}
