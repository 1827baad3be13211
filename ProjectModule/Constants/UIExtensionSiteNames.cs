/*
 * Exposes the shared UI extension site names to this module, adding none.
 */
namespace SCSFProjectTracker.ProjectModule.Constants
{
    public class UIExtensionSiteNames : SCSFProjectTracker.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
        
    }
}
