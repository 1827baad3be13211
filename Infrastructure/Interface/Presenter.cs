using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace SCSFProjectTracker.Infrastructure.Interface
{
    /// <summary>
    /// Base of a view's presenter: the view it drives and the work item it is built in.
    /// </summary>
    public abstract class Presenter<TView>
    {
        /// <summary>The view.</summary>
        public TView View { get; set; }

        /// <summary>The work item the presenter is built in.</summary>
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <summary>Called when the view is loaded.</summary>
        public virtual void OnViewReady()
        {
        }

        /// <summary>Closes the view in every workspace that shows it.</summary>
        protected void CloseView()
        {
            foreach (IWorkspace workspace in WorkItem.Workspaces)
                workspace.Close(View);
        }
    }

    /// <summary>
    /// Base of a work item's controller.
    /// </summary>
    public abstract class WorkItemController
    {
        /// <summary>The controlled work item.</summary>
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <summary>Starts the controller.</summary>
        public virtual void Run()
        {
        }
    }

    /// <summary>
    /// Event arguments that carry one value.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        /// <summary>Arguments carrying the value.</summary>
        public EventArgs(T data)
        {
            Data = data;
        }

        /// <summary>The value.</summary>
        public T Data { get; }
    }
}

namespace SCSFProjectTracker.Infrastructure.Interface.Constants
{
    /// <summary>Command names shared by the modules.</summary>
    public class CommandNames
    {
    }

    /// <summary>Event topics shared by the shell and the modules.</summary>
    public class EventTopicNames
    {
        public const string LoggedIn = "LoggedIn";
        public const string LoggedOut = "LoggedOut";
        public const string SetStatusBusy = "SetStatusBusy";
        public const string CancelStatusBusy = "CancelStatusBusy";
        public const string DocumentActive = "DocumentActive";
        public const string DocumentClosed = "DocumentClosed";
    }

    /// <summary>Extension sites that the shell registers.</summary>
    public class UIExtensionSiteNames
    {
        public const string Projects = "Projects";
        public const string Resources = "Resources";
    }

    /// <summary>Workspaces that the shell registers.</summary>
    public class WorkspaceNames
    {
        public const string MainWorkspace = "MainWorkspace";
        public const string ModalWindows = "ModalWindows";
    }
}
