/*
 * Implements the service contracts for the shell and modules. Message boxes go straight to
 * MessageBox.Show, and business operations forward one-to-one to ProjectTracker.Library types.
 * Action checks combine every registered condition. ActionCatalogService keeps its condition list
 * between RegisterGeneralCondition and CanExecute calls, so a condition takes part only in checks
 * made after it is registered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using ProjectTracker.Library;
using SCSFProjectTracker.Infrastructure.Interface.Services;

namespace SCSFProjectTracker.Infrastructure.Library.Services
{
    /// <summary>
    /// Shows messages in message boxes.
    /// </summary>
    public class ShellNotificationService : IMessageBoxService
    {
        /// <summary>Shows a message box.</summary>
        public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);

        /// <summary>Shows a message box with a default button.</summary>
        public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    /// <summary>
    /// The business operations, over ProjectTracker.Library.
    /// </summary>
    public class ProjectTrackerService : IProjectTrackerService
    {
        /// <summary>
        /// Each member is a single forwarding call with no caching, checks or exception handling,
        /// so whatever the library returns or throws reaches the caller unchanged. The Save calls
        /// return the object Save gives back, so callers can continue with that result.
        /// </summary>
        public RoleList GetRoleList() => RoleList.GetList();
        public bool CanEditProject() => Project.CanEditObject();
        public bool CanEditResource() => Resource.CanEditObject();
        public Project NewProject() => Project.NewProject();
        public Project GetProject(Guid id) => Project.GetProject(id);
        public Project SaveProject(Project project) => project.Save();
        public void DeleteProject(Guid id) => Project.DeleteProject(id);
        public void AssignResource(Project project, int resourceId) => project.Resources.Assign(resourceId);
        public void UnassignResource(Project project, int resourceId) => project.Resources.Remove(resourceId);
        public ProjectList GetProjectList(string filter) => ProjectList.GetProjectList(filter);
        public Resource NewResource() => Resource.NewResource();
        public Resource GetResource(int id) => Resource.GetResource(id);
        public Resource SaveResource(Resource resource) => resource.Save();
        public void DeleteResource(int id) => Resource.DeleteResource(id);
        public void AssignProject(Resource resource, Guid projectId) => resource.Assignments.AssignTo(projectId);
        public ResourceList GetResourceList() => ResourceList.GetResourceList();
    }

    /// <summary>
    /// Allows an action only when every registered condition does; each condition is asked.
    /// </summary>
    public class ActionCatalogService : IActionCatalogService
    {
        /// <summary>
        /// Conditions are kept in registration order. Duplicates are kept and asked again, and
        /// nothing removes an entry.
        /// </summary>
        private readonly List<IActionCondition> _conditions = new List<IActionCondition>();

        /// <summary>Adds a condition consulted for every action.</summary>
        public void RegisterGeneralCondition(IActionCondition condition) => _conditions.Add(condition);

        /// <summary>True when every condition allows the action.</summary>
        public bool CanExecute(string action, WorkItem context, object caller, object target)
        {
            // Starting at true means that with no registered conditions every action is allowed.
            // The non-short-circuit &= asks every condition even after one refuses: with three
            // conditions answering true, false, true, all three run and the result is false.
            bool allowed = true;
            foreach (IActionCondition condition in _conditions)
                allowed &= condition.CanExecute(action, context, caller, target);
            return allowed;
        }
    }
}
