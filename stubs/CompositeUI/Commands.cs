// Stand-in for the Composite UI Application Block: commands, their invokers and handlers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Practices.CompositeUI.Commands
{
    /// <summary>Whether a command runs when invoked.</summary>
    public enum CommandStatus
    {
        Enabled,
        Disabled,
        Unavailable
    }

    /// <summary>Marks a method that handles the named command of its work item.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandHandlerAttribute : Attribute
    {
        /// <summary>Handles the command of that name.</summary>
        public CommandHandlerAttribute(string commandName)
        {
            CommandName = commandName;
        }

        /// <summary>The command's name.</summary>
        public string CommandName { get; }
    }

    /// <summary>
    /// A command: its invokers' events run its handlers while it is enabled.
    /// </summary>
    public class Command
    {
        private readonly List<object> _invokers = new List<object>();
        private CommandStatus _status = CommandStatus.Enabled;

        internal event EventHandler ExecuteAction;

        /// <summary>The status; it enables or disables the invokers too.</summary>
        public CommandStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                _invokers.ForEach(Show);
            }
        }

        /// <summary>Runs the command when the invoker raises the named event.</summary>
        public void AddInvoker(object invoker, string eventName)
        {
            EventInfo invokerEvent = invoker.GetType().GetEvent(eventName);
            MethodInfo onInvoked = typeof(Command).GetMethod(nameof(OnInvoked), BindingFlags.NonPublic | BindingFlags.Instance);
            invokerEvent.AddEventHandler(invoker, Delegate.CreateDelegate(invokerEvent.EventHandlerType, this, onInvoked));
            _invokers.Add(invoker);
            Show(invoker);
        }

        private void OnInvoked(object sender, EventArgs e)
        {
            if (_status == CommandStatus.Enabled)
                ExecuteAction?.Invoke(this, EventArgs.Empty);
        }

        private void Show(object invoker)
        {
            invoker.GetType().GetProperty("Enabled")?.SetValue(invoker, _status == CommandStatus.Enabled);
        }
    }

    /// <summary>
    /// The commands of a work item; a new name makes a new command.
    /// </summary>
    public class CommandCollection
    {
        private readonly Dictionary<string, Command> _commands = new Dictionary<string, Command>();

        /// <summary>The command of that name.</summary>
        public Command this[string name]
        {
            get
            {
                if (!_commands.TryGetValue(name, out Command command))
                    _commands[name] = command = new Command();
                return command;
            }
        }
    }
}
