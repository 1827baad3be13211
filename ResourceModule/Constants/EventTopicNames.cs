/*
 * Inherits the infrastructure event topic names unchanged, adding no module-specific topics.
 */
using SCSFProjectTracker.Infrastructure.Interface.Constants;
namespace SCSFProjectTracker.ResourceModule.Constants
{
    public class EventTopicNames : SCSFProjectTracker.Infrastructure.Interface.Constants.EventTopicNames
    {
    }
}
