/*
 * Inherits the infrastructure extension site names unchanged, adding no module-specific sites.
 */
using SCSFProjectTracker.Infrastructure.Interface.Constants;
namespace SCSFProjectTracker.ResourceModule.Constants
{
    public class UIExtensionSiteNames : SCSFProjectTracker.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
    }
}
