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
        RoleList GetRoleList();
        bool CanEditProject();
        bool CanEditResource();
        Project NewProject();
        Project GetProject(Guid id);
        Project SaveProject(Project project);
        void DeleteProject(Guid id);
        void AssignResource(Project project, int resourceId);
        void UnassignResource(Project project, int resourceId);
        ProjectList GetProjectList(string filter);
        Resource NewResource();
        Resource GetResource(int id);
        Resource SaveResource(Resource resource);
        void DeleteResource(int id);
        void AssignProject(Resource resource, Guid projectId);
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
        void ShowNewProject();
        Guid SelectProjectId();
        Guid ShowSelectedProject();
        Guid ShowSelectedProject(Guid projectId);
        void DeleteSelectedProject();
    }

    /// <summary>Opens, selects and deletes resources.</summary>
    public interface IResourceSelectService
    {
        void ShowNewResource();
        int SelectResourceId();
        int ShowSelectedResource();
        int ShowSelectedResource(int resourceId);
        void DeleteSelectedResource();
    }
}
