namespace SCSFProjectTracker.ProjectModule.Constants
{
    /// <summary>
    /// Includes the names of all of the commands exposed by this module.
    /// </summary>
    public class CommandNames: Infrastructure.Interface.Constants.CommandNames
    {
        #region "ProjectModule"

        /// <summary>
        /// The New Project command name.
        /// </summary>
        public const string NewProject = "NewProjectCommand";

        /// <summary>
        /// The Edit Project command name.
        /// </summary>
        public const string EditProject = "EditProjectCommand";

        /// <summary>
        /// The Delete Project command name.
        /// </summary>
        public const string DeleteProject = "DeleteProjectCommand";

        #endregion
    }
}
