/*
 * Loads the module by adding a controller-backed child work item to the root work item and running
 * its ModuleController, which registers application-wide services.
 */
using Microsoft.Practices.CompositeUI;
using SCSFProjectTracker.Infrastructure.Interface;

namespace SCSFProjectTracker.Infrastructure.Module
{
    public partial class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        public Module(WorkItem rootWorkItem)
            : base()
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();

            ControlledWorkItem<ModuleController> workItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            // Run happens after AddNew so the controller works on an attached work item.
            workItem.Controller.Run();
        }
    }
}
