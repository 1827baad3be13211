namespace SCSFProjectTracker.ProjectModule.Constants
{
    /// <summary>
    /// Include the names of workspaces this module uses.
    /// </summary>
    public class WorkspaceNames : Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
}
