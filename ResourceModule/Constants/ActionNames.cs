/*
 * Names the resource actions that ModuleController passes to the action catalog on each login or
 * logout.
 */
using SCSFProjectTracker.Infrastructure.Interface.Constants;
namespace SCSFProjectTracker.ResourceModule.Constants
{
    public class ActionNames
    {
        public const string NewResource = "NewResource";
        public const string EditResource = "EditResource";
        public const string DeleteResource = "DeleteResource";
    }
}
