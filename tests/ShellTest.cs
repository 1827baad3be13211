/*
 * Base class for UI tests: each test instance starts its own ShellApplication, shows the shell,
 * logs in as pm, and disposes all of it afterwards. A modal dialog blocks the test inside the
 * click that opens it. A WinForms timer ticks on that same thread every 100 ms, finds the topmost
 * modal form and applies the next queued answer. Tests therefore queue answers with Choose, Cancel
 * or Answer before the click, in the order the dialogs will appear, and read each handled dialog's
 * title, plus a Choose's item count, from Captions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using ProjectTracker.Library;
using SCSFProjectTracker.Shell;

namespace SCSFProjectTracker.Tests
{
    /// <summary>The shell started as Main starts it, shown, logged in as pm; modal windows get queued answers.</summary>
    public abstract class ShellTest : IDisposable
    {
        protected readonly ShellApplication App = new ShellApplication();
        protected readonly List<string> Captions = new List<string>();
        private readonly Queue<Action<Form>> _answers = new Queue<Action<Form>>();
        private readonly Timer _timer = new Timer { Interval = 100 };
        /// <summary>
        /// The modal that was last given an answer; if it is still open at a later tick, it is
        /// closed rather than answered twice.
        /// </summary>
        private Form _answered;

        protected ShellTest()
        {
            App.Start();
            App.Shell.Show();
            App.Shell.LogIn("pm", "pm");
            _timer.Tick += (sender, e) => AnswerModal();
            _timer.Start();
        }

        /// <summary>
        /// The drop-down of the top-level menu item at index 3 is read as the list of open
        /// documents.
        /// </summary>
        protected ToolStripItemCollection Documents => ((ToolStripMenuItem)App.Shell.MainMenuStrip.Items[3]).DropDownItems;
        protected string Status => App.Shell.Controls.OfType<StatusStrip>().Single().Items[0].Text;
        protected Control.ControlCollection Views => App.Shell.MainWorkspace.Controls;
        /// <summary>
        /// The first control in the workspace is treated as the view shown in front.
        /// </summary>
        protected Control Front => Views[0];

        public void Dispose()
        {
            _timer.Dispose();
            App.Shell.Dispose();
            // UserSession is static, so logging out keeps the login from leaking into the next
            // test.
            UserSession.Logout();
        }

        protected BusyRecorder RecordBusy()
        {
            BusyRecorder recorder = new BusyRecorder { Status = () => Status };
            // Added to the root work item so that its SetStatusBusy subscription is wired by the
            // event broker.
            App.RootWorkItem.Items.Add(recorder, "BusyRecorder");
            return recorder;
        }

        protected static void Click(ToolStripMenuItem menu, string item) => menu.DropDownItems[item].PerformClick();
        protected static void Press(Control view, string button) => ((Button)view.Controls[button]).PerformClick();

        protected void Choose(string list, string text, string filter = null) => _answers.Enqueue(form =>
        {
            if (filter != null)
                form.Controls.Find("FilterTextBox", true)[0].Text = filter;
            ListBox box = (ListBox)form.Controls.Find(list, true)[0];
            // FindStringExact returns -1 for missing text, which clears the selection instead of
            // throwing.
            box.SelectedIndex = box.FindStringExact(text);
            Captions.Add(box.Items.Count + " listed");
            ((Button)form.Controls.Find("OkButton", true)[0]).PerformClick();
        });

        protected void Cancel() => _answers.Enqueue(form => ((Button)form.Controls.Find("CancelButton", true)[0]).PerformClick());
        protected void Answer(DialogResult result) => _answers.Enqueue(form => form.DialogResult = result);

        private void AnswerModal()
        {
            // LastOrDefault picks the most recently opened modal form, so a modal opened over
            // another one is answered first.
            Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (modal == null)
                return;
            // A modal with no queued answer, or one still open after its answer, is closed so the
            // test cannot hang.
            if (modal == _answered || _answers.Count == 0)
            {
                modal.Close();
                return;
            }
            _answered = modal;
            Captions.Add(modal.Text);
            try
            {
                _answers.Dequeue()(modal);
            }
            catch (Exception exception)
            {
                // A failing answer, such as a missing control, is recorded in Captions and its
                // modal is closed, so the exception never escapes the timer tick.
                Captions.Add(exception.Message);
                modal.Close();
            }
        }
    }

    /// <summary>Notes the status bar's text whenever a busy status is published.</summary>
    public class BusyRecorder
    {
        /// <summary>
        /// Reads the status bar text at the moment the event arrives.
        /// </summary>
        public Func<string> Status;
        public readonly List<string> Texts = new List<string>();

        [EventSubscription("SetStatusBusy", ThreadOption.UserInterface)]
        public void OnBusy(object sender, EventArgs e) => Texts.Add(Status());
    }
}
