/*
 * Drives the project and resource modules through the running shell the way a user would: menu
 * clicks open views, button presses save or close them, and the modal select and confirm dialogs
 * are answered by actions queued with Choose, Cancel and Answer before the click that opens them.
 * Results are checked on screen, through the workspace views, grid rows and dialog captions, and
 * in the library, by fetching the stored lists again. Each name carries a Guid, so a filter or
 * exact match finds only this test's record.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ProjectTracker.Library;
using SCSFProjectTracker.ProjectModule;
using SCSFProjectTracker.ProjectModule.Constants;
using Xunit;

namespace SCSFProjectTracker.Tests
{
    public class ProjectModuleTests : ShellTest
    {
        /// <summary>
        /// Opens a new project view and checks that Save starts disabled while the name is empty.
        /// It then types the name and saves; the view stays open and is returned for further
        /// presses.
        /// </summary>
        private Control NewProject(string name)
        {
            Click(App.Shell.ProjectsMenu, "NewProjectToolStripMenuItem");
            Control view = Front;
            Assert.False(view.Controls["SaveButton"].Enabled);
            view.Controls["NameTextBox"].Text = name;
            Press(view, "SaveButton");
            return view;
        }

        [Fact]
        public void NewProjectIsSavedAndOpenedOnceThroughTheSelectView()
        {
            // The action condition is asked directly whether the current user, pm as logged in by
            // ShellTest, may run NewProject.
            Assert.True(new ProjectActionCondition().CanExecute(ActionNames.NewProject, App.RootWorkItem, null, null));
            string name = "Project " + Guid.NewGuid();
            Press(NewProject(name), "CloseButton");
            // GetProjectList(name) filters by the unique name, so a single match shows the project
            // was stored once.
            Assert.Single(ProjectList.GetProjectList(name));

            // The first Edit opens the select dialog, which is cancelled, so no view opens; Cancel
            // records only the dialog title in Captions.
            Cancel();
            Click(App.Shell.ProjectsMenu, "EditProjectToolStripMenuItem");
            Assert.Empty(Views);
            // Choose filters by the name, picks the exact entry and presses OK; the "1 listed" it
            // records shows the filter left one item.
            Choose("ProjectsListBox", name, name);
            Click(App.Shell.ProjectsMenu, "EditProjectToolStripMenuItem");
            Control view = Front;
            Assert.Equal(name, view.Controls["NameTextBox"].Text);
            // Editing the same project again brings the existing view to the front instead of
            // opening a second one.
            Choose("ProjectsListBox", name, name);
            Click(App.Shell.ProjectsMenu, "EditProjectToolStripMenuItem");
            Assert.Same(view, Front);
            Assert.Single(Views);
            // Traced: the cancelled select adds its title, then each of the two Choose calls adds
            // its title followed by its item count.
            Assert.Equal(new[] { "Select project", "Select project", "1 listed", "Select project", "1 listed" }, Captions);
        }

        [Fact]
        public void ResourceIsAssignedOnceAndUnassigned()
        {
            // The resource is stored beforehand so that it appears in the list box of the assign
            // dialog.
            Resource resource = Resource.NewResource();
            resource.LastName = "Assigned " + Guid.NewGuid();
            resource = resource.Save();
            Control view = NewProject("Assign " + Guid.NewGuid());
            Guid id = ProjectList.GetProjectList(view.Controls["NameTextBox"].Text).Single().Id;
            DataGridView grid = (DataGridView)view.Controls["ResourcesGrid"];

            // The first Assign picks the resource. The second picks it again, and a queued OK
            // answers the error dialog that follows, whose caption is checked below.
            Choose("ResourcesListBox", resource.FullName);
            Press(view, "AssignButton");
            Choose("ResourcesListBox", resource.FullName);
            Answer(DialogResult.OK);
            Press(view, "AssignButton");
            Assert.Equal("Error Assigning", Captions.Last());
            // After the refused duplicate, the grid still holds one row.
            Assert.Equal(1, grid.Rows.Count);
            Press(view, "SaveButton");
            Assert.Single(Project.GetProject(id).Resources);

            // Unassign acts on the grid's current row, so the first cell of row 0 is selected
            // first.
            grid.CurrentCell = grid.Rows[0].Cells[0];
            Press(view, "UnassignButton");
            Press(view, "SaveButton");
            Assert.Empty(Project.GetProject(id).Resources);
        }

        [Fact]
        public void DeleteProjectAsksFirst()
        {
            string name = "Delete " + Guid.NewGuid();
            Press(NewProject(name), "CloseButton");
            Choose("ProjectsListBox", name, name);
            // Answering No declines the confirmation, so the project must still be listed
            // afterwards.
            Answer(DialogResult.No);
            Click(App.Shell.ProjectsMenu, "DeleteProjectToolStripMenuItem");
            Assert.Single(ProjectList.GetProjectList(name));
            Choose("ProjectsListBox", name, name);
            Answer(DialogResult.Yes);
            Click(App.Shell.ProjectsMenu, "DeleteProjectToolStripMenuItem");
            Assert.Empty(ProjectList.GetProjectList(name));
            // The last caption is the title of the confirmation dialog that was answered Yes.
            Assert.Equal("Delete project", Captions.Last());
        }
    }

    public class ResourceModuleTests : ShellTest
    {
        /// <summary>
        /// Creates a resource through its edit view and closes it. Save must stay disabled with
        /// only a first name. The name is returned as the resources list shows it, "LastName,
        /// FirstName".
        /// </summary>
        private string NewResource()
        {
            string lastName = "Resource " + Guid.NewGuid();
            Click(App.Shell.ResourcesMenu, "NewResourceToolStripMenuItem");
            Control view = Front;
            view.Controls["FirstNameTextBox"].Text = "Ann";
            Assert.False(view.Controls["SaveButton"].Enabled);
            view.Controls["LastNameTextBox"].Text = lastName;
            Press(view, "SaveButton");
            Press(view, "CloseButton");
            return lastName + ", Ann";
        }

        [Fact]
        public void ResourceIsSavedEditedAndAssignedOnce()
        {
            Project project = Project.NewProject();
            project.Name = "Assigned " + Guid.NewGuid();
            project = project.Save();
            string name = NewResource();
            // Resource ids are ints here, unlike the project's Guid; the resource is found by its
            // display name.
            int id = ResourceList.GetResourceList().Single(r => r.Name == name).Id;

            // A cancelled select dialog opens no view.
            Cancel();
            Click(App.Shell.ResourcesMenu, "EditResourceToolStripMenuItem");
            Assert.Empty(Views);
            Choose("ResourcesListBox", name);
            Click(App.Shell.ResourcesMenu, "EditResourceToolStripMenuItem");
            Control view = Front;
            // The project is found by filtering the assign dialog's list with its own name.
            Choose("ProjectsListBox", project.Name, project.Name);
            Press(view, "AssignButton");
            Choose("ProjectsListBox", project.Name, project.Name);
            Answer(DialogResult.OK);
            // The duplicate is refused and its error dialog is answered by the queued OK.
            Press(view, "AssignButton");
            Assert.Equal("Error Assigning", Captions.Last());
            Press(view, "SaveButton");
            Assert.Equal(project.Name, Resource.GetResource(id).Assignments.Single().ProjectName);

            DataGridView grid = (DataGridView)view.Controls["AssignmentsGrid"];
            // Remove acts on the current row, so row 0 is selected first.
            grid.CurrentCell = grid.Rows[0].Cells[0];
            Press(view, "RemoveButton");
            Press(view, "SaveButton");
            Assert.Empty(Resource.GetResource(id).Assignments);
            // Editing the same resource again reuses the view that is already open.
            Choose("ResourcesListBox", name);
            Click(App.Shell.ResourcesMenu, "EditResourceToolStripMenuItem");
            Assert.Same(view, Front);
        }

        [Fact]
        public void DeleteResourceAsksFirst()
        {
            string name = NewResource();
            Choose("ResourcesListBox", name);
            Answer(DialogResult.No);
            Click(App.Shell.ResourcesMenu, "DeleteResourceToolStripMenuItem");
            Assert.Contains(ResourceList.GetResourceList(), r => r.Name == name);
            Choose("ResourcesListBox", name);
            Answer(DialogResult.Yes);
            Click(App.Shell.ResourcesMenu, "DeleteResourceToolStripMenuItem");
            Assert.DoesNotContain(ResourceList.GetResourceList(), r => r.Name == name);
            // Once the "n listed" entries are filtered out, each attempt leaves a select title
            // followed by a delete confirmation title.
            Assert.Equal(new[] { "Select resource", "Delete resource", "Select resource", "Delete resource" }, Captions.Where(c => !c.EndsWith("listed")));
        }
    }
}
