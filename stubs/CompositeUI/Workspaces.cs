// Stand-in for the Composite UI Application Block: workspaces and UI extension sites.
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>A place where views are shown.</summary>
    public interface IWorkspace
    {
        /// <summary>Shows the view.</summary>
        void Show(object smartPart);

        /// <summary>Closes the view when this workspace shows it.</summary>
        void Close(object smartPart);
    }
}

namespace Microsoft.Practices.CompositeUI.UIElements
{
    /// <summary>A menu that modules add their items to.</summary>
    public class UIExtensionSite
    {
        private readonly ToolStripDropDownItem _menu;

        /// <summary>A site over a menu.</summary>
        public UIExtensionSite(ToolStripDropDownItem menu)
        {
            _menu = menu;
        }

        /// <summary>Adds an item to the menu.</summary>
        public void Add(ToolStripItem item)
        {
            _menu.DropDownItems.Add(item);
        }
    }
}

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>Shows its views one over another, the last shown in front.</summary>
    public class DeckWorkspace : Panel, IWorkspace
    {
        /// <summary>Adds the view if needed and brings it to the front.</summary>
        public void Show(object smartPart)
        {
            Control view = (Control)smartPart;
            if (!Controls.Contains(view))
            {
                view.Dock = DockStyle.Fill;
                Controls.Add(view);
            }
            view.BringToFront();
        }

        /// <summary>Takes the view out.</summary>
        public void Close(object smartPart)
        {
            Controls.Remove((Control)smartPart);
        }
    }

    /// <summary>Shows each view in a modal dialog captioned with the view's text.</summary>
    public class WindowWorkspace : IWorkspace
    {
        private readonly Dictionary<object, Form> _windows = new Dictionary<object, Form>();
        private readonly IWin32Window _owner;

        /// <summary>A workspace whose dialogs belong to the owner.</summary>
        public WindowWorkspace(IWin32Window owner)
        {
            _owner = owner;
        }

        /// <summary>Returns when the view is closed or the dialog is shut; the view is kept.</summary>
        public void Show(object smartPart)
        {
            Control view = (Control)smartPart;
            using (Form window = new Form { Text = view.Text, ClientSize = view.Size, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, MinimizeBox = false, MaximizeBox = false })
            {
                view.Dock = DockStyle.Fill;
                window.Controls.Add(view);
                _windows[view] = window;
                try
                {
                    window.ShowDialog(_owner);
                }
                finally
                {
                    _windows.Remove(view);
                    window.Controls.Remove(view);
                }
            }
        }

        /// <summary>Shuts the dialog of the view.</summary>
        public void Close(object smartPart)
        {
            if (_windows.TryGetValue(smartPart, out Form window))
                window.Close();
        }
    }
}
