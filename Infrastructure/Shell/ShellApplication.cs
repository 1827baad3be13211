using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.WinForms;
using SCSFProjectTracker.Infrastructure.Interface.Constants;

namespace SCSFProjectTracker.Shell
{
    /// <summary>
    /// The program: the shell window, its workspaces and menus, and the modules of ProfileCatalog.xml.
    /// </summary>
    public class ShellApplication : FormShellApplication<WorkItem, ShellForm>
    {
        /// <summary>Starts the program.</summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            new ShellApplication().Run();
        }

        /// <summary>Registers the shell's workspaces and extension sites for the modules.</summary>
        protected override void AfterShellCreated()
        {
            RootWorkItem.Workspaces.Add(Shell.MainWorkspace, WorkspaceNames.MainWorkspace);
            RootWorkItem.Workspaces.Add(new WindowWorkspace(Shell), WorkspaceNames.ModalWindows);
            RootWorkItem.UIExtensionSites.Add(new UIExtensionSite(Shell.ProjectsMenu), UIExtensionSiteNames.Projects);
            RootWorkItem.UIExtensionSites.Add(new UIExtensionSite(Shell.ResourcesMenu), UIExtensionSiteNames.Resources);
        }
    }
}
