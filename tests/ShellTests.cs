/*
 * Checks the shell as a whole. Modules register their services on the root work item, where child
 * work items find them. Menu items are enabled, disabled and relabelled according to the logged-in
 * user's rights. The documents menu and status bar track the open views.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using SCSFProjectTracker.Infrastructure.Interface.Services;
using SCSFProjectTracker.Infrastructure.Library.Services;
using SCSFProjectTracker.ProjectModule;
using SCSFProjectTracker.ResourceModule;
using Xunit;

namespace SCSFProjectTracker.Tests
{
    public class ShellTests : ShellTest
    {
        /// <summary>
        /// Each entry is rendered as its text, plus " (off)" when disabled, so one array compares
        /// the labels and enabled states together.
        /// </summary>
        private static string[] Items(ToolStripMenuItem menu) => menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text + (i.Enabled ? "" : " (off)")).ToArray();

        [Fact]
        public void ModulesRegisterServicesAndMenusThatFollowTheUser()
        {
            // A new child work item is expected to resolve both services from its parent.
            WorkItem child = App.RootWorkItem.WorkItems.AddNew<WorkItem>();
            Assert.IsType<ShellNotificationService>(child.Services.Get<IMessageBoxService>());
            Assert.IsType<ProjectTrackerService>(child.Services.Get<IProjectTrackerService>());
            // Registering a second IMessageBoxService on the root is expected to throw.
            Assert.Throws<ArgumentException>(() => App.RootWorkItem.Services.AddNew<ShellNotificationService, IMessageBoxService>());
            Assert.Equal(new[] { "New Project", "Edit project", "Delete Project" }, Items(App.Shell.ProjectsMenu));
            Assert.Equal(new[] { "New Resource", "Edit resource", "Delete Resource" }, Items(App.Shell.ResourcesMenu));

            App.Shell.LogOut();
            Assert.Equal(new[] { "New Resource (off)", "Edit resource (off)", "Delete Resource (off)" }, Items(App.Shell.ResourcesMenu));
            Assert.False(App.Shell.LogIn("guest", "wrong"));
            Assert.True(App.Shell.LogIn("guest", "guest"));
            // For guest the edit item reads "View" instead of "Edit", matching read-only rights.
            Assert.Equal(new[] { "New Project (off)", "View project", "Delete Project (off)" }, Items(App.Shell.ProjectsMenu));
            Assert.Equal(new[] { "New Resource (off)", "View resource", "Delete Resource (off)" }, Items(App.Shell.ResourcesMenu));
            // A disabled item ignores PerformClick, so no view opens.
            Click(App.Shell.ProjectsMenu, "NewProjectToolStripMenuItem");
            Assert.Empty(Views);
        }

        [Fact]
        public void DocumentsMenuAndStatusBarFollowTheViews()
        {
            BusyRecorder busy = RecordBusy();
            Click(App.Shell.ProjectsMenu, "NewProjectToolStripMenuItem");
            Control project = Front;
            Click(App.Shell.ResourcesMenu, "NewResourceToolStripMenuItem");
            Assert.IsType<ResourceEditView>(Front);
            Assert.Equal(2, Documents.Count);

            Documents[0].PerformClick();
            Assert.Same(project, Front);
            project.Controls["NameTextBox"].Text = "Documents " + Guid.NewGuid();
            Press(project, "SaveButton");
            // One busy status was published during the save, and the status bar read "Saving..."
            // at that moment; afterwards it is back to "Ready".
            Assert.Equal(new[] { "Saving..." }, busy.Texts);
            Assert.Equal("Ready", Status);
            Press(project, "CloseButton");
            // Closing the project view removes its document entry and leaves the resource view in
            // front.
            Assert.Single(Documents);
            Assert.IsType<ResourceEditView>(Front);
        }
    }
}
