/*
 * Wires the resource module into the shell. Run registers the resource select service at root
 * level and an action catalog with a resource condition. It then adds New, Edit and Delete items
 * to the Resources extension site, each bound to a named command. The command handlers pass each
 * request to the select service, which opens, selects or deletes resources. On login and logout
 * the action catalog re-evaluates the three resource actions against this work item.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using SCSFProjectTracker.Infrastructure.Interface;
using SCSFProjectTracker.Infrastructure.Interface.Services;
using SCSFProjectTracker.Infrastructure.Library.Services;
using SCSFProjectTracker.ResourceModule.Constants;
using SCSFProjectTracker.ResourceModule.Services;

namespace SCSFProjectTracker.ResourceModule
{
    public class ModuleController : WorkItemController
    {
        #region Run and overrides methods

        /// <summary>
        /// Services are added before the toolbar items, so any command clicked afterwards can find
        /// IResourceSelectService.
        /// </summary>
        public override void Run()
        {
            AddServices();
            ExtendMenu();
            ExtendToolStrip();
            AddViews();
        }

        private void AddServices()
        {
            // Resource Select Service at application level
            WorkItem.RootWorkItem.Services.AddNew<ResourceSelectService, IResourceSelectService>();

            // Resource Action Condition
            IActionCatalogService actionCatalog = WorkItem.Services.AddNew<ActionCatalogService, IActionCatalogService>();
            // The condition is registered as general, so the catalog consults it for every action,
            // including the three checked in OnLoggedIn.
            actionCatalog.RegisterGeneralCondition(new ResourceActionCondition());
        }

        private void ExtendMenu()
        {
        }

        private void ExtendToolStrip()
        {
            ToolStripMenuItem newItem = new ToolStripMenuItem();
            newItem.Name = "NewResourceToolStripMenuItem";
            newItem.Text = "New Resource";
            WorkItem.UIExtensionSites["Resources"].Add(newItem);
            // Clicking the item fires the command, which runs the method tagged NewResourceCommand
            // below.
            WorkItem.Commands["NewResourceCommand"].AddInvoker(newItem, "Click");

            newItem = new ToolStripMenuItem();
            newItem.Name = "EditResourceToolStripMenuItem";
            newItem.Text = "Edit Resource";
            // Only the Edit item is also stored in the work item's Items, under the key
            // EditResource, so it can be retrieved by that name; New and Delete are not.
            WorkItem.Items.Add(newItem, "EditResource");
            WorkItem.UIExtensionSites["Resources"].Add(newItem);
            WorkItem.Commands["EditResourceCommand"].AddInvoker(newItem, "Click");

            newItem = new ToolStripMenuItem();
            newItem.Name = "DeleteResourceToolStripMenuItem";
            newItem.Text = "Delete Resource";
            WorkItem.UIExtensionSites["Resources"].Add(newItem);
            WorkItem.Commands["DeleteResourceCommand"].AddInvoker(newItem, "Click");
        }

        private void AddViews()
        {
        }
        #endregion

        [CommandHandler("NewResourceCommand")]
        public void NewResourceHandler(object sender, EventArgs e)
        {
            // Resolved through this work item although it was added at root level; CAB service
            // lookup falls back to parent work items.
            IResourceSelectService service = WorkItem.Services.Get<IResourceSelectService>();
            service.ShowNewResource();
        }

        [CommandHandler("EditResourceCommand")]
        public void EditResourceHandler(object sender, EventArgs e)
        {
            IResourceSelectService service = WorkItem.Services.Get<IResourceSelectService>();
            service.ShowSelectedResource();
        }

        [CommandHandler("DeleteResourceCommand")]
        public void DeleteResourceHandler(object sender, EventArgs e)
        {
            IResourceSelectService service = WorkItem.Services.Get<IResourceSelectService>();
            service.DeleteSelectedResource();
        }

        /// <summary>
        /// Both topics share this handler, and it runs on the UI thread.
        /// </summary>
        [EventSubscription("LoggedIn", ThreadOption.UserInterface)]
        [EventSubscription("LoggedOut", ThreadOption.UserInterface)]
        public void OnLoggedIn(object sender, EventArgs eventArgs)
        {
            IActionCatalogService service = WorkItem.Services.Get<IActionCatalogService>();
            // Each call asks the catalog to evaluate the action's conditions for this work item;
            // the returned value is not used here.
            service.CanExecute(ActionNames.NewResource, WorkItem, null, null);
            service.CanExecute(ActionNames.EditResource, WorkItem, null, null);
            service.CanExecute(ActionNames.DeleteResource, WorkItem, null, null);
        }
    }
}
