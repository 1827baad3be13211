using ProjectTracker.Library;
using System;

namespace SCSFProjectTracker.ProjectModule
{
    /// <summary>
    /// Interface through which the presenter can control the project edit view.
    /// </summary>
    public interface IProjectEditView : IDisposable
    {
        /// <summary>
        /// Initialise the view to edit a particular project.
        /// </summary>
        /// <param name="project">The project.</param>
        void Initialise(Project project);

        /// <summary>
        /// Apply attuhorization rules to the current view.
        /// </summary>
        /// <param name="canEdit">True if current user can edit the project.</param>
        void ApplyAuthorizationRules(bool canEdit);

        /// <summary>
        /// Set the raise list changed events flag in the view.
        /// </summary>
        /// <param name="value">The flag value.</param>
        void RaiseListChangedEvents(bool value);

        /// <summary>
        /// Closes the current edit.
        /// </summary>
        void EndEdit();

        /// <summary>
        /// Rebinds the edit view to a new project.
        /// </summary>
        /// <param name="obj">The project.</param>
        void Rebind(object obj);

        /// <summary>
        /// Reloads the data bindings in the edit view.
        /// </summary>
        void ResetDataBindings();
    }
}
