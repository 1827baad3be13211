using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using SCSFProjectTracker.Infrastructure.Interface;
using SCSFProjectTracker.Infrastructure.Library.Services;
using SCSFProjectTracker.Infrastructure.Interface.Services;

namespace SCSFProjectTracker.Infrastructure.Module
{
    //Implements our ModuleController, derived from WorkItemController 
    public class ModuleController : WorkItemController  
    {
        //Override the ModuleController Run method to do initialization
        public override void Run()
        {
            //Add services.
            AddServices();
            //Extend UI
            ExtendMenu();
            // Menu, toolstrip and view steps run after AddServices, so any code added to them can
            // already resolve the shared services.
            ExtendToolStrip();
            AddViews();
        }

        private void AddServices()
        {
            //Add any additional services to the WorkItem Root workitem Services collection
            //These services will be available to all controller/workitems in the application
            WorkItem.RootWorkItem.Services.AddNew<ShellNotificationService, IMessageBoxService>();
            // Registered on the root WorkItem, not this controller's own, so every WorkItem in the
            // application resolves the same instance by its interface.
            WorkItem.RootWorkItem.Services.AddNew<ProjectTrackerService, IProjectTrackerService>();
        }

        /// <summary>
        /// Left empty; Run still calls it so UI extensions can be added without changing the
        /// startup order.
        /// </summary>
        private void ExtendMenu()
        {
        }

        private void ExtendToolStrip()
        {
        }

        private void AddViews()
        {
        }
    }
   
}
