/*
 * Reuses the shared event topic names unchanged, declaring no module-specific topics.
 */
namespace SCSFProjectTracker.ProjectModule.Constants {
    public class EventTopicNames : SCSFProjectTracker.Infrastructure.Interface.Constants.EventTopicNames {
    }
}
