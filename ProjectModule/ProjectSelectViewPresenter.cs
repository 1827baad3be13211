/*
 * Drives a project picker view. It loads the projects that match a filter through the injected
 * tracker service, sorts them by name, and stores the chosen project's id before closing the view.
 * The id is Guid.Empty when the view becomes ready and after each new list. Reading ProjectId()
 * after close therefore gives Guid.Empty unless SelectedProject ran.
 */
using System;
using System.ComponentModel;
using Microsoft.Practices.CompositeUI;
using SCSFProjectTracker.Infrastructure.Interface;
using SCSFProjectTracker.Infrastructure.Interface.Services;
using Csla;
using ProjectTracker.Library;

namespace SCSFProjectTracker.ProjectModule
{
    public class ProjectSelectViewPresenter : Presenter<IProjectSelectView>
    {
        #region Fields
        private Guid _projectId;
        private IProjectTrackerService _projectTrackerService;
        #endregion

        #region Properties
        /// <summary>
        /// The project tracker service is retrieved via ServiceDependency
        /// Injection and set via this property
        /// </summary>
        [ServiceDependency]
        public IProjectTrackerService projectTrackerService
        {
            set { _projectTrackerService = value; }
        }

        #endregion

        #region View initialization and life-cycle management

        public override void OnViewReady()
        {
            base.OnViewReady();
            _projectId = Guid.Empty;
        }
        #endregion

        #region ProjectSelect control event handlers

        /// <summary>
        /// Closes the project select view.
        /// </summary>
        public void OnCloseView()
        {
            base.CloseView();
        }

        public Guid ProjectId()
        {
            return _projectId;
        }
        public object GetProjectList(string filter)
        {
            // Clears any earlier selection so a freshly loaded list never carries a stale id.
            this._projectId = Guid.Empty;
            SortedBindingList<ProjectInfo> sortedList
                = new SortedBindingList<ProjectInfo>(_projectTrackerService.GetProjectList(filter));
            // Sorts by the Name property of each ProjectInfo, in ascending order.
            sortedList.ApplySort("Name", ListSortDirection.Ascending);
            return sortedList;
        }

        public void SelectedProject(Guid id)
        {
            // Stored before closing so that ProjectId() can still return it once the view has
            // closed.
            this._projectId = id;
            OnCloseView();
        }
        
        #endregion
    }
}
