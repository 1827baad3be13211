using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using ProjectTracker.Library;

namespace SCSFProjectTracker.Infrastructure.Interface.Services
{
    /// <summary>Shows messages to the user.</summary>
    public interface IMessageBoxService
    {
        /// <summary>Shows a message and returns the button pressed.</summary>
        DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

        /// <summary>Shows a message with a default button and returns the button pressed.</summary>
        DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);
    }

    /// <summary>The business operations of the project tracker.</summary>
    public interface IProjectTrackerService
    {
        /// <summary>The roles an assignment can have.</summary>
        RoleList GetRoleList();
        /// <summary>True when the user may edit projects.</summary>
        bool CanEditProject();
        /// <summary>True when the user may edit resources.</summary>
        bool CanEditResource();
        /// <summary>A new, empty project.</summary>
        Project NewProject();
        /// <summary>The stored project.</summary>
        Project GetProject(Guid id);
        /// <summary>Saves the project and returns the saved one.</summary>
        Project SaveProject(Project project);
        /// <summary>Deletes the project.</summary>
        void DeleteProject(Guid id);
        /// <summary>Assigns a resource to the project; fails when it is assigned already.</summary>
        void AssignResource(Project project, int resourceId);
        /// <summary>Takes a resource off the project.</summary>
        void UnassignResource(Project project, int resourceId);
        /// <summary>The projects whose names contain the filter.</summary>
        ProjectList GetProjectList(string filter);
        /// <summary>A new, empty resource.</summary>
        Resource NewResource();
        /// <summary>The stored resource.</summary>
        Resource GetResource(int id);
        /// <summary>Saves the resource and returns the saved one.</summary>
        Resource SaveResource(Resource resource);
        /// <summary>Deletes the resource.</summary>
        void DeleteResource(int id);
        /// <summary>Assigns the resource to a project; fails when it is assigned already.</summary>
        void AssignProject(Resource resource, Guid projectId);
        /// <summary>All resources by name.</summary>
        ResourceList GetResourceList();
    }

    /// <summary>Decides whether an action may run.</summary>
    public interface IActionCondition
    {
        /// <summary>True when the action may run.</summary>
        bool CanExecute(string action, WorkItem context, object caller, object target);
    }

    /// <summary>Asks the registered conditions about actions.</summary>
    public interface IActionCatalogService
    {
        /// <summary>Adds a condition consulted for every action.</summary>
        void RegisterGeneralCondition(IActionCondition condition);

        /// <summary>True when every condition allows the action.</summary>
        bool CanExecute(string action, WorkItem context, object caller, object target);
    }

    /// <summary>Opens, selects and deletes projects.</summary>
    public interface IProjectSelectService
    {
        /// <summary>Opens a new project.</summary>
        void ShowNewProject();
        /// <summary>Lets the user pick a project; Guid.Empty when cancelled.</summary>
        Guid SelectProjectId();
        /// <summary>Lets the user pick a project and opens it.</summary>
        Guid ShowSelectedProject();
        /// <summary>Opens the project.</summary>
        Guid ShowSelectedProject(Guid projectId);
        /// <summary>Lets the user pick a project and deletes it after confirming.</summary>
        void DeleteSelectedProject();
    }

    /// <summary>Opens, selects and deletes resources.</summary>
    public interface IResourceSelectService
    {
        /// <summary>Opens a new resource.</summary>
        void ShowNewResource();
        /// <summary>Lets the user pick a resource; -1 when cancelled.</summary>
        int SelectResourceId();
        /// <summary>Lets the user pick a resource and opens it.</summary>
        int ShowSelectedResource();
        /// <summary>Opens the resource.</summary>
        int ShowSelectedResource(int resourceId);
        /// <summary>Lets the user pick a resource and deletes it after confirming.</summary>
        void DeleteSelectedResource();
    }
}
