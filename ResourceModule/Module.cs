/*
 * Loads the resource module by creating a child work item under the root. The child's controller
 * then registers services, toolbar items and command handlers when run.
 */
using Microsoft.Practices.CompositeUI;
using SCSFProjectTracker.Infrastructure.Interface;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;

namespace SCSFProjectTracker.ResourceModule
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor()]
        public Module([ServiceDependency()] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();

            // The controller is created along with the child work item, so Run can use the child's
            // services and commands.
            ControlledWorkItem<ModuleController> moduleWorkItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            moduleWorkItem.Controller.Run();
        }
    }
}
