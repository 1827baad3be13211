/*
 * Exercises the ProjectTracker library directly, without the shell: saving, fetching and deleting
 * a project with an assigned resource, the rules that decide savability and duplicate assignments,
 * and the rights that follow the logged-in user. Each test makes its names unique with a Guid and
 * deletes what it stored. Parallel test runs are turned off for the whole assembly, so tests that
 * share UserSession and the stored data never interleave.
 */
using System;
using System.Linq;
using Csla;
using ProjectTracker.Library;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SCSFProjectTracker.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void ProjectWithResourceIsSavedFetchedAndDeleted()
        {
            // The resource is saved first so that the project can assign it by resource.Id.
            Resource resource = Resource.NewResource();
            resource.LastName = "Tester";
            resource = resource.Save();
            Project project = Project.NewProject();
            project.Name = "Library " + Guid.NewGuid();
            project.Description = "Saved and fetched";
            project.Resources.Assign(resource.Id);
            // Save returns the saved object, which replaces project, so project.Id below refers to
            // the stored copy.
            project = project.Clone().Save();

            Project fetched = Project.GetProject(project.Id);
            Assert.Equal(new[] { project.Name, project.Description }, new[] { fetched.Name, fetched.Description });
            // FullName is expected as "LastName, FirstName"; with no first name set, that gives
            // "Tester, ".
            Assert.Equal("Tester, ", fetched.Resources.Single().FullName);
            Assert.False(fetched.IsDirty);
            Assert.Equal(project.Name, Resource.GetResource(resource.Id).Assignments.Single().ProjectName);

            Project.DeleteProject(project.Id);
            Resource.DeleteResource(resource.Id);
            // The fetch now fails inside the data portal, which wraps the original exception, so
            // BusinessException is the InvalidOperationException that the fetch threw.
            Assert.IsType<InvalidOperationException>(Assert.Throws<DataPortalException>(() => Project.GetProject(project.Id)).BusinessException);
        }

        [Fact]
        public void AssigningTwiceThrowsAndRequiredNamesDecideSavable()
        {
            Project project = Project.NewProject();
            // A new object starts dirty and IsSavable is IsDirty && IsValid, so here the missing
            // name alone makes it unsavable.
            Assert.False(project.IsSavable);
            project.Name = "Unsaved " + Guid.NewGuid();
            Assert.True(project.IsSavable);
            project = project.Save();
            Resource resource = Resource.NewResource();
            resource.FirstName = "First";
            Assert.False(resource.IsSavable);

            resource.Assignments.AssignTo(project.Id);
            // Assigning the same project twice to one resource's assignments is expected to throw
            // before anything is saved.
            Assert.Throws<InvalidOperationException>(() => resource.Assignments.AssignTo(project.Id));
            resource.LastName = "Last";
            resource = resource.Save();
            // The check also holds from the other side: the freshly fetched project already lists
            // the resource, so assigning it again throws.
            Assert.Throws<InvalidOperationException>(() => Project.GetProject(project.Id).Resources.Assign(resource.Id));
            Project.DeleteProject(project.Id);
            Resource.DeleteResource(resource.Id);
        }

        [Fact]
        public void LoginSetsRightsByRole()
        {
            // UserSession is shared static state, so the test starts with nobody logged in.
            UserSession.Logout();
            Assert.False(UserSession.Login("pm", "wrong"));
            Assert.False(Project.CanGetObject() || Resource.CanGetObject());
            Assert.True(UserSession.Login("pm", "pm"));
            Assert.True(Project.CanAddObject() && Project.CanEditObject() && Resource.CanEditObject());
            // Logging in as guest replaces pm without a logout; guest may read but not add or
            // edit.
            Assert.True(UserSession.Login("guest", "guest"));
            Assert.True(Project.CanGetObject() && Resource.CanGetObject());
            Assert.False(Project.CanEditObject() || Resource.CanAddObject());
            UserSession.Logout();
            Assert.False(Project.CanGetObject());
        }
    }
}
