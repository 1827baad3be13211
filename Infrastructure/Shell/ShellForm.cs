/*
 * Hosts the main window and links it to the modules through the event broker. Logging in or out
 * publishes the global LoggedIn and LoggedOut topics. The form subscribes to the busy-status and
 * document topics, so any module can change the status bar, the cursor and the Documents menu
 * without a reference to the form. Controls are built in code, the window starts logged out on
 * load, and login runs through a modal dialog built on demand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using ProjectTracker.Library;
using SCSFProjectTracker.Infrastructure.Interface;
using SCSFProjectTracker.Infrastructure.Interface.Constants;

namespace SCSFProjectTracker.Shell
{
    /// <summary>
    /// The main window: menus, the main workspace, the status bar and log in / log out.
    /// </summary>
    public class ShellForm : Form
    {
        /// <summary>
        /// Field initializers run before the constructor body, so both items exist when
        /// InitializeComponent places them in the menu and status strips.
        /// </summary>
        private readonly ToolStripMenuItem _documentsMenu = new ToolStripMenuItem("&Documents");
        private readonly ToolStripStatusLabel _statusLabel = new ToolStripStatusLabel("Ready");

        /// <summary>Creates the window.</summary>
        public ShellForm()
        {
            InitializeComponent();
        }

        /// <summary>Published after a user logs in.</summary>
        [EventPublication(EventTopicNames.LoggedIn, PublicationScope.Global)]
        public event EventHandler<EventArgs> LoggedIn;

        /// <summary>Published after the user logs out.</summary>
        [EventPublication(EventTopicNames.LoggedOut, PublicationScope.Global)]
        public event EventHandler<EventArgs> LoggedOut;

        /// <summary>The area where documents are shown.</summary>
        public DeckWorkspace MainWorkspace { get; } = new DeckWorkspace { Dock = DockStyle.Fill };

        /// <summary>The Projects menu.</summary>
        public ToolStripMenuItem ProjectsMenu { get; } = new ToolStripMenuItem("&Projects");

        /// <summary>The Resources menu.</summary>
        public ToolStripMenuItem ResourcesMenu { get; } = new ToolStripMenuItem("&Resources");

        /// <summary>Logs in and publishes LoggedIn; a wrong pair changes nothing.</summary>
        public bool LogIn(string username, string password)
        {
            // A refused pair returns false before anything is published, so subscribers see
            // LoggedIn only after UserSession has accepted the credentials.
            if (!UserSession.Login(username, password))
                return false;
            LoggedIn?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>Logs out and publishes LoggedOut.</summary>
        public void LogOut()
        {
            // The session ends before LoggedOut is published, so subscribers already see the
            // logged-out session while they handle it.
            UserSession.Logout();
            LoggedOut?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the busy text and the wait cursor.</summary>
        [EventSubscription(EventTopicNames.SetStatusBusy, ThreadOption.UserInterface)]
        public void OnSetStatusBusy(object sender, EventArgs<string> e)
        {
            // ThreadOption.UserInterface runs this handler on the UI thread whatever thread
            // published the topic, which the label and cursor changes require. Busy text and the
            // wait cursor stay until CancelStatusBusy arrives.
            _statusLabel.Text = e.Data;
            Cursor = Cursors.WaitCursor;
        }

        /// <summary>Returns the status bar to "Ready".</summary>
        [EventSubscription(EventTopicNames.CancelStatusBusy, ThreadOption.UserInterface)]
        public void OnCancelStatusBusy(object sender, EventArgs e)
        {
            _statusLabel.Text = "Ready";
            Cursor = Cursors.Default;
        }

        /// <summary>Adds an open document's item to the Documents menu.</summary>
        [EventSubscription(EventTopicNames.DocumentActive, ThreadOption.UserInterface)]
        public void OnDocumentActive(object sender, EventArgs<ToolStripMenuItem> e)
        {
            // Remove in OnDocumentClosed works on the instance it is given, so a publisher must
            // send the same item with DocumentClosed that it sent with DocumentActive.
            _documentsMenu.DropDownItems.Add(e.Data);
        }

        /// <summary>Takes a closed document's item off the Documents menu.</summary>
        [EventSubscription(EventTopicNames.DocumentClosed, ThreadOption.UserInterface)]
        public void OnDocumentClosed(object sender, EventArgs<ToolStripMenuItem> e)
        {
            _documentsMenu.DropDownItems.Remove(e.Data);
        }

        /// <summary>Starts logged out, so the menus follow the logged-out rights.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Calling LogOut on every load clears any session and publishes LoggedOut, so
            // subscribers set up their menus for the logged-out state before the user acts.
            LogOut();
        }

        private void ShowLogIn()
        {
            using (Form dialog = new Form { Text = "Log in", ClientSize = new Size(260, 105), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                TextBox username = new TextBox { Bounds = new Rectangle(110, 10, 140, 20) };
                TextBox password = new TextBox { Bounds = new Rectangle(110, 40, 140, 20), UseSystemPasswordChar = true };
                Button ok = new Button { Text = "OK", Bounds = new Rectangle(90, 72, 75, 25), DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "Cancel", Bounds = new Rectangle(175, 72, 75, 25), DialogResult = DialogResult.Cancel };
                dialog.Controls.AddRange(new Control[] { new Label { Text = "User name", Location = new Point(10, 13) }, username, new Label { Text = "Password", Location = new Point(10, 43) }, password, ok, cancel });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                // ShowDialog returns OK from the OK button or from Enter through AcceptButton, and
                // only then are the credentials tried. A refused pair shows a warning, while
                // Cancel or Esc does nothing. The using block disposes the dialog and its
                // controls.
                if (dialog.ShowDialog(this) == DialogResult.OK && !LogIn(username.Text, password.Text))
                    MessageBox.Show(this, "The user name or password is wrong.", "Log in", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// MainWorkspace is added first, so it sits at the top of the z-order and docks last,
        /// filling the space left after the menu and status strips dock.
        /// </summary>
        private void InitializeComponent()
        {
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("Log &in...", null, (sender, e) => ShowLogIn());
            fileMenu.DropDownItems.Add("Log &out", null, (sender, e) => LogOut());
            fileMenu.DropDownItems.Add("E&xit", null, (sender, e) => Close());
            MenuStrip menu = new MenuStrip();
            menu.Items.AddRange(new ToolStripItem[] { fileMenu, ProjectsMenu, ResourcesMenu, _documentsMenu });
            StatusStrip status = new StatusStrip();
            status.Items.Add(_statusLabel);
            Controls.AddRange(new Control[] { MainWorkspace, menu, status });
            MainMenuStrip = menu;
            Text = "Project Tracker";
            ClientSize = new Size(700, 500);
        }
    }
}
