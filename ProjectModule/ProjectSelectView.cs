/*
 * Lists the projects whose names match the filter text box, reloading the list from the presenter
 * on every text change. A choice made by double-click or OK is reported to the presenter, and the
 * chosen id is read back from the presenter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using ProjectTracker.Library;
using SCSFProjectTracker.ProjectModule.Properties;

namespace SCSFProjectTracker.ProjectModule
{
    /// <summary>
    /// Lets the user pick a project by name.
    /// </summary>
    public class ProjectSelectView : UserControl, IProjectSelectView
    {
        private ProjectSelectViewPresenter _presenter;
        private TextBox _filterTextBox;
        private ListBox _projectsListBox;

        /// <summary>Creates the view.</summary>
        public ProjectSelectView()
        {
            InitializeComponent();
        }

        /// <summary>The presenter, built with the view.</summary>
        [CreateNew]
        public ProjectSelectViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>Loads the projects that match the filter.</summary>
        public void Initialise()
        {
            // Uses the current filter text, so with an empty box the presenter receives an empty
            // filter.
            _projectsListBox.DataSource = _presenter.GetProjectList(_filterTextBox.Text);
        }

        /// <summary>The chosen project, or Guid.Empty.</summary>
        public Guid ProjectId()
        {
            return _presenter.ProjectId();
        }

        /// <summary>Tells the presenter that the view is ready.</summary>
        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        private void SelectProject()
        {
            // Only a selected ProjectInfo counts; with nothing selected, OK and double-click do
            // nothing.
            if (_projectsListBox.SelectedItem is ProjectInfo project)
                _presenter.SelectedProject(project.Id);
        }

        private void InitializeComponent()
        {
            Size = new Size(300, 275);
            _filterTextBox = new TextBox { Name = "FilterTextBox", Bounds = new Rectangle(10, 30, 280, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            _filterTextBox.TextChanged += (sender, e) => Initialise();
            _projectsListBox = new ListBox { Name = "ProjectsListBox", Bounds = new Rectangle(10, 60, 280, 170), Anchor = _filterTextBox.Anchor | AnchorStyles.Bottom, DisplayMember = "Name" };
            _projectsListBox.DoubleClick += (sender, e) => SelectProject();
            Button okButton = new Button { Name = "OkButton", Text = "OK", Bounds = new Rectangle(110, 240, 85, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            okButton.Click += (sender, e) => SelectProject();
            Button cancelButton = new Button { Name = "CancelButton", Text = "Cancel", Bounds = new Rectangle(205, 240, 85, 25), Anchor = okButton.Anchor };
            cancelButton.Click += (sender, e) => _presenter.OnCloseView();
            Controls.AddRange(new Control[] { new Label { Text = Resources.SelectProjectViewDescription, Bounds = new Rectangle(10, 8, 280, 20) }, _filterTextBox, _projectsListBox, okButton, cancelButton });
            Text = Resources.SelectProjectViewTitle;
        }
    }
}
