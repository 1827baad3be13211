/*
 * Edits one Resource through two BindingSources: one binds the name text boxes to the resource,
 * the other feeds its Assignments list to the grid. The presenter is injected through the
 * Presenter setter, which links it back to this view. Initialise must run after that, because
 * every method dereferences _presenter. Name edits raise PropertyChanged and assignment changes
 * raise ListChanged, and both recompute whether Save is enabled. The buttons and grid double-click
 * forward their work to the presenter.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using ProjectTracker.Library;

namespace SCSFProjectTracker.ResourceModule
{
    /// <summary>
    /// Edits a resource: its names and the projects it is assigned to.
    /// </summary>
    public class ResourceEditView : UserControl, IResourceEditView
    {
        private readonly BindingSource _resourceSource = new BindingSource();
        private readonly BindingSource _assignmentsSource = new BindingSource();
        private ResourceEditViewPresenter _presenter;
        private TextBox _firstNameTextBox;
        private TextBox _lastNameTextBox;
        private DataGridView _assignmentsGrid;
        private DataGridViewComboBoxColumn _roleColumn;
        private Button _saveButton;
        private Button _assignButton;
        private Button _removeButton;

        /// <summary>Creates the view.</summary>
        public ResourceEditView()
        {
            InitializeComponent();
        }

        /// <summary>The presenter, built with the view.</summary>
        [CreateNew]
        public ResourceEditViewPresenter Presenter
        {
            set
            {
                // View is set here so the presenter can call back into this control before
                // Initialise or OnLoad run.
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>Hands the resource to the presenter and binds it.</summary>
        public void Initialise(Resource resource)
        {
            _presenter.Initialise(resource);
            // The role column's source must be a RoleList, because the CellFormatting handler only
            // maps keys to names when the source has that type.
            _roleColumn.DataSource = _presenter.GetRoleList();
            RebindDataSource(resource);
            ApplyAuthorizationRules();
        }

        /// <summary>Makes the view read-only unless the user can edit resources.</summary>
        public void ApplyAuthorizationRules()
        {
            bool canEdit = _presenter.CanEditResource();
            _firstNameTextBox.ReadOnly = _lastNameTextBox.ReadOnly = _assignmentsGrid.ReadOnly = !canEdit;
            _assignButton.Enabled = _removeButton.Enabled = canEdit;
            UpdateSaveButton();
        }

        /// <summary>Turns list change notifications on or off.</summary>
        public void RaiseListChangedEvents(bool value)
        {
            // Switching notifications off on both sources lets many changes go through without a
            // ListChanged event, or a Save button update, for each one.
            _resourceSource.RaiseListChangedEvents = _assignmentsSource.RaiseListChangedEvents = value;
        }

        /// <summary>Commits the pending edits.</summary>
        public void EndEdit()
        {
            // The grid commits first so a cell still being edited reaches its assignment before
            // the sources end their edits.
            _assignmentsGrid.EndEdit();
            _resourceSource.EndEdit();
            _assignmentsSource.EndEdit();
        }

        /// <summary>Binds the view to a resource.</summary>
        public void RebindDataSource(object resource)
        {
            // Clearing the current cell takes the grid out of edit mode before its source changes.
            _assignmentsGrid.CurrentCell = null;
            ((Resource)resource).PropertyChanged += (sender, e) => UpdateSaveButton();
            _resourceSource.DataSource = resource;
            _assignmentsSource.DataSource = ((Resource)resource).Assignments;
            UpdateSaveButton();
        }

        /// <summary>Reloads the bindings.</summary>
        public void ResetDataBindings()
        {
            _resourceSource.ResetBindings(false);
            _assignmentsSource.ResetBindings(false);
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
            Resource resource = _presenter.GetResource;
            // Save is enabled only when the presenter has a resource, the resource is savable and
            // the user may edit. For example, a resource with an empty last name fails IsValid, so
            // the button stays off.
            _saveButton.Enabled = resource != null && resource.IsSavable && _presenter.CanEditResource();
        }

        private ResourceAssignment SelectedAssignment(int rowIndex)
        {
            // A header double-click gives row index -1, which yields null here.
            return rowIndex < 0 ? null : _assignmentsGrid.Rows[rowIndex].DataBoundItem as ResourceAssignment;
        }

        private void RemoveSelectedProject()
        {
            ResourceAssignment assignment = _assignmentsGrid.CurrentRow == null ? null : SelectedAssignment(_assignmentsGrid.CurrentRow.Index);
            if (assignment != null)
            {
                _assignmentsGrid.CurrentCell = null;
                _presenter.RemoveProject(assignment.ProjectId);
            }
        }

        private Button AddButton(string name, string text, int left, EventHandler click)
        {
            // Every button sits at y 320 with width 100. The Bottom anchor keeps the row under the
            // grid as the control resizes.
            Button button = new Button { Name = name, Text = text, Bounds = new Rectangle(left, 320, 100, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// The Role column is added second, so CellFormatting matches column index 1. There it
        /// replaces a role key with its RoleList name; a key missing from the list shows the
        /// default pair's null value.
        /// </summary>
        private void InitializeComponent()
        {
            Size = new Size(500, 355);
            _firstNameTextBox = new TextBox { Name = "FirstNameTextBox", Bounds = new Rectangle(110, 10, 380, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            _lastNameTextBox = new TextBox { Name = "LastNameTextBox", Bounds = new Rectangle(110, 40, 380, 20), Anchor = _firstNameTextBox.Anchor };
            _assignmentsGrid = new DataGridView { Name = "AssignmentsGrid", Bounds = new Rectangle(10, 70, 480, 240), Anchor = _firstNameTextBox.Anchor | AnchorStyles.Bottom, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
            _roleColumn = new DataGridViewComboBoxColumn { HeaderText = "Role", DataPropertyName = "Role", ValueMember = "Key", DisplayMember = "Value", Width = 150 };
            _assignmentsGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Project", DataPropertyName = "ProjectName", ReadOnly = true, Width = 250 });
            _assignmentsGrid.Columns.Add(_roleColumn);
            _assignmentsGrid.CellFormatting += (sender, e) => { if (e.ColumnIndex == 1 && e.Value is int role && _roleColumn.DataSource is RoleList roles) { e.Value = roles.FirstOrDefault(r => r.Key == role).Value; e.FormattingApplied = true; } };
            _assignmentsGrid.DataSource = _assignmentsSource;
            _assignmentsGrid.CellDoubleClick += (sender, e) => { if (SelectedAssignment(e.RowIndex) != null) _presenter.ShowProjectView(SelectedAssignment(e.RowIndex).ProjectId); };
            _firstNameTextBox.DataBindings.Add("Text", _resourceSource, "FirstName", false, DataSourceUpdateMode.OnPropertyChanged);
            _lastNameTextBox.DataBindings.Add("Text", _resourceSource, "LastName", false, DataSourceUpdateMode.OnPropertyChanged);
            _assignmentsSource.ListChanged += (sender, e) => UpdateSaveButton();
            Controls.AddRange(new Control[] { new Label { Text = "First name", Location = new Point(10, 13) }, _firstNameTextBox, new Label { Text = "Last name", Location = new Point(10, 43) }, _lastNameTextBox, _assignmentsGrid });
            _saveButton = AddButton("SaveButton", "Save", 10, (sender, e) => _presenter.SaveResource(true));
            _assignButton = AddButton("AssignButton", "Assign project", 120, (sender, e) => _presenter.AssignProject());
            _removeButton = AddButton("RemoveButton", "Remove", 230, (sender, e) => RemoveSelectedProject());
            AddButton("CloseButton", "Close", 390, (sender, e) => _presenter.OnCloseView());
        }
    }
}
