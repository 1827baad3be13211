/*
 * Lists resources from the injected project tracker service and records the id of the one the user
 * picks. The work item and service are injected before Initialise, which clears the choice and
 * binds the list. A double-click or OK stores the selected item's id and closes the view through
 * the ModalWindows workspace. Cancel closes it unchanged, and the caller reads ResourceId
 * afterwards.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using ProjectTracker.Library;
using SCSFProjectTracker.Infrastructure.Interface.Services;

namespace SCSFProjectTracker.ResourceModule
{
    /// <summary>
    /// Lets the user pick a resource by name.
    /// </summary>
    public class ResourceSelectView : UserControl, IResourceSelectView
    {
        private IProjectTrackerService _projectTrackerService;
        private WorkItem _workItem;
        private ListBox _resourcesListBox;
        /// <summary>
        /// Stays -1 after Cancel or when nothing was chosen.
        /// </summary>
        private int _resourceId = -1;

        /// <summary>Creates the view.</summary>
        public ResourceSelectView()
        {
            InitializeComponent();
        }

        /// <summary>The business operations.</summary>
        [ServiceDependency]
        public IProjectTrackerService ProjectTrackerService
        {
            set { _projectTrackerService = value; }
        }

        /// <summary>The work item whose modal workspace shows the view.</summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { _workItem = value; }
        }

        /// <summary>Clears the choice and loads the resources.</summary>
        public void Initialise()
        {
            _resourceId = -1;
            _resourcesListBox.DataSource = _projectTrackerService.GetResourceList();
        }

        /// <summary>The chosen resource's id, or -1.</summary>
        public int ResourceId()
        {
            return _resourceId;
        }

        private void SelectResource()
        {
            // With no item selected, nothing happens and the view stays open.
            if (_resourcesListBox.SelectedItem is ResourceInfo resource)
            {
                _resourceId = resource.Id;
                CloseView();
            }
        }

        private void CloseView()
        {
            // The workspace is looked up here or in a parent, and an unknown name throws.
            _workItem.Workspaces["ModalWindows"].Close(this);
        }

        private void InitializeComponent()
        {
            Size = new Size(300, 275);
            _resourcesListBox = new ListBox { Name = "ResourcesListBox", Bounds = new Rectangle(10, 10, 280, 220), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, DisplayMember = "Name" };
            _resourcesListBox.DoubleClick += (sender, e) => SelectResource();
            Button okButton = new Button { Name = "OkButton", Text = "OK", Bounds = new Rectangle(110, 240, 85, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            okButton.Click += (sender, e) => SelectResource();
            Button cancelButton = new Button { Name = "CancelButton", Text = "Cancel", Bounds = new Rectangle(205, 240, 85, 25), Anchor = okButton.Anchor };
            cancelButton.Click += (sender, e) => CloseView();
            Controls.AddRange(new Control[] { _resourcesListBox, okButton, cancelButton });
            Text = "Select resource";
        }
    }
}
