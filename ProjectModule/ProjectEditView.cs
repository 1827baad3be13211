/*
 * Binds a project to text boxes and binds its assigned resources to a grid, through two
 * BindingSources. User actions (save, assign, unassign, open a resource, close) go to the
 * presenter that the framework injects. The presenter holds the project, and the view asks it for
 * the project, the role list and the edit rights, so Initialise must hand over the project before
 * anything binds. The Save button's state is recomputed on project changes, list changes and
 * rights changes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using ProjectTracker.Library;

namespace SCSFProjectTracker.ProjectModule
{
    /// <summary>
    /// Edits a project: its name, description and the resources assigned to it.
    /// </summary>
    public class ProjectEditView : UserControl, IProjectEditView
    {
        private readonly BindingSource _projectSource = new BindingSource();
        private readonly BindingSource _resourcesSource = new BindingSource();
        private ProjectEditViewPresenter _presenter;
        private bool _canEdit;
        private TextBox _nameTextBox;
        private TextBox _descriptionTextBox;
        private DataGridView _resourcesGrid;
        private DataGridViewComboBoxColumn _roleColumn;
        private Button _saveButton;
        private Button _assignButton;
        private Button _unassignButton;

        /// <summary>Creates the view.</summary>
        public ProjectEditView()
        {
            InitializeComponent();
        }

        /// <summary>The presenter, built with the view.</summary>
        [CreateNew]
        public ProjectEditViewPresenter Presenter
        {
            set
            {
                // Setting View links the pair both ways. Every other member dereferences
                // _presenter, so the view cannot be used until this setter has run.
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>Hands the project to the presenter and binds it.</summary>
        public void Initialise(Project project)
        {
            _presenter.Initialise(project);
            // The role list is set before binding, so the Role column's cell formatting can map
            // role keys to names on the first paint.
            _roleColumn.DataSource = _presenter.GetRoleList();
            Rebind(project);
            ApplyAuthorizationRules(_presenter.CanEdit());
        }

        /// <summary>Makes the view read-only unless the user can edit.</summary>
        public void ApplyAuthorizationRules(bool canEdit)
        {
            _canEdit = canEdit;
            _nameTextBox.ReadOnly = _descriptionTextBox.ReadOnly = _resourcesGrid.ReadOnly = !canEdit;
            _assignButton.Enabled = _unassignButton.Enabled = canEdit;
            UpdateSaveButton();
        }

        /// <summary>Turns list change notifications on or off.</summary>
        public void RaiseListChangedEvents(bool value)
        {
            _projectSource.RaiseListChangedEvents = _resourcesSource.RaiseListChangedEvents = value;
        }

        /// <summary>Commits the pending edits.</summary>
        public void EndEdit()
        {
            // The grid commits first, so an in-progress cell edit reaches the resources list
            // before the BindingSources end their edits.
            _resourcesGrid.EndEdit();
            _projectSource.EndEdit();
            _resourcesSource.EndEdit();
        }

        /// <summary>Binds the view to a project.</summary>
        public void Rebind(object obj)
        {
            // Clearing the current cell ends any grid edit against the old list before the sources
            // switch to the new project.
            _resourcesGrid.CurrentCell = null;
            Project project = (Project)obj;
            project.PropertyChanged += (sender, e) => UpdateSaveButton();
            _projectSource.DataSource = project;
            _resourcesSource.DataSource = project.Resources;
            UpdateSaveButton();
        }

        /// <summary>Reloads the bindings.</summary>
        public void ResetDataBindings()
        {
            _projectSource.ResetBindings(false);
            _resourcesSource.ResetBindings(false);
            UpdateSaveButton();
        }

        /// <summary>Tells the presenter that the view is ready.</summary>
        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        private void UpdateSaveButton()
        {
            Project project = _presenter.GetProject();
            // All three must hold. For example, a savable project with _canEdit false leaves Save
            // disabled.
            _saveButton.Enabled = _canEdit && project != null && project.IsSavable;
        }

        private ProjectResource SelectedResource(int rowIndex)
        {
            return rowIndex < 0 ? null : _resourcesGrid.Rows[rowIndex].DataBoundItem as ProjectResource;
        }

        private void UnassignSelectedResource()
        {
            // Nothing is unassigned when there is no current row or the row is not bound to a
            // ProjectResource. The current cell is cleared before the removal, so the grid holds
            // no current cell on the row being removed.
            ProjectResource resource = _resourcesGrid.CurrentRow == null ? null : SelectedResource(_resourcesGrid.CurrentRow.Index);
            if (resource != null)
            {
                _resourcesGrid.CurrentCell = null;
                _presenter.UnassignResource(resource.ResourceId);
            }
        }

        private Button AddButton(string name, string text, int left, EventHandler click)
        {
            Button button = new Button { Name = name, Text = text, Bounds = new Rectangle(left, 320, 100, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// In the CellFormatting handler, column index 1 is the Role column, and its int key is
        /// shown as the matching role's Value. Double-clicking the header gives row index -1, which
        /// SelectedResource turns into null, so no resource opens.
        /// </summary>
        private void InitializeComponent()
        {
            Size = new Size(500, 355);
            _nameTextBox = new TextBox { Name = "NameTextBox", Bounds = new Rectangle(110, 10, 380, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            _descriptionTextBox = new TextBox { Name = "DescriptionTextBox", Bounds = new Rectangle(110, 40, 380, 60), Multiline = true, Anchor = _nameTextBox.Anchor };
            _resourcesGrid = new DataGridView { Name = "ResourcesGrid", Bounds = new Rectangle(10, 110, 480, 200), Anchor = _nameTextBox.Anchor | AnchorStyles.Bottom, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
            _roleColumn = new DataGridViewComboBoxColumn { HeaderText = "Role", DataPropertyName = "Role", ValueMember = "Key", DisplayMember = "Value", Width = 150 };
            _resourcesGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Resource", DataPropertyName = "FullName", ReadOnly = true, Width = 250 });
            _resourcesGrid.Columns.Add(_roleColumn);
            _resourcesGrid.CellFormatting += (sender, e) => { if (e.ColumnIndex == 1 && e.Value is int role && _roleColumn.DataSource is RoleList roles) { e.Value = roles.FirstOrDefault(r => r.Key == role).Value; e.FormattingApplied = true; } };
            _resourcesGrid.DataSource = _resourcesSource;
            _resourcesGrid.CellDoubleClick += (sender, e) => { if (SelectedResource(e.RowIndex) != null) _presenter.ShowEditResource(SelectedResource(e.RowIndex).ResourceId); };
            _nameTextBox.DataBindings.Add("Text", _projectSource, "Name", false, DataSourceUpdateMode.OnPropertyChanged);
            _descriptionTextBox.DataBindings.Add("Text", _projectSource, "Description", false, DataSourceUpdateMode.OnPropertyChanged);
            _resourcesSource.ListChanged += (sender, e) => UpdateSaveButton();
            Controls.AddRange(new Control[] { new Label { Text = "Name", Location = new Point(10, 13) }, _nameTextBox, new Label { Text = "Description", Location = new Point(10, 43) }, _descriptionTextBox, _resourcesGrid });
            _saveButton = AddButton("SaveButton", "Save", 10, (sender, e) => _presenter.SaveProject(true));
            _assignButton = AddButton("AssignButton", "Assign resource", 120, (sender, e) => _presenter.AssignResource());
            _unassignButton = AddButton("UnassignButton", "Unassign", 230, (sender, e) => UnassignSelectedResource());
            AddButton("CloseButton", "Close", 390, (sender, e) => _presenter.OnCloseView());
        }
    }
}
