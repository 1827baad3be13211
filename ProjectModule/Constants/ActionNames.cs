namespace SCSFProjectTracker.ProjectModule.Constants
{

    /// <summary>
    /// Includes the names of all of the actions exposed by this module.
    /// </summary>
    public class ActionNames
    {
        #region "Action names"

        /// <summary>
        /// Add new project action name.
        /// </summary>
        public const string NewProject = "NewProject";

        /// <summary>
        /// Edit project action name.
        /// </summary>
        public const string EditProject = "EditProject";

        /// <summary>
        /// Delete project action name.
        /// </summary>
        public const string DeleteProject = "DeleteProject";

        #endregion
    }
}
