using CompositeUI = Microsoft.Practices.CompositeUI;
using SCSF = SCSFProjectTracker.Infrastructure;
using SCSFProjectTracker.Infrastructure;
using SCSFProjectTracker.Infrastructure.Interface;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI;

namespace SCSFProjectTracker.ProjectModule
{
    /// <summary>
    /// CompositeUI Module for projects.
    /// </summary>
    public class Module : ModuleInit
    {
        #region "Constructors"

        private CompositeUI.WorkItem _rootWorkItem;

        /// <summary>
        /// Module constructor which saves the root work item for access by the Load method.
        /// </summary>
        /// <param name="rootWorkItem">Root work item.</param>
        [InjectionConstructor]
        public Module([ServiceDependency] CompositeUI.WorkItem rootWorkItem)
        {
            // Kept for Load, which needs the root work item but receives no parameters.
            _rootWorkItem = rootWorkItem;
        }

        /// <summary>
        /// Called to load the module; executes top level actions and
        /// calls main controller Run method.
        /// </summary>
        public override void Load()
        {
            // The base Load is called first, before this module adds its own work item.
            base.Load();

            // Create a controlled work item which maintains state
            // for this module and isolates it from other modules working
            // at the same time.
            ControlledWorkItem<ModuleController> workItem;
            // AddNew creates the controller and adds the work item as a child of the root. Service
            // lookups from ModuleController therefore reach root-level services.
            workItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();

            // Now execute the main controller run.
            workItem.Controller.Run();
        }
        #endregion
    }
}
