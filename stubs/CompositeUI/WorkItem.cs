// Stand-in for the Composite UI Application Block: work items, object building and injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// A container of services, objects, child work items, workspaces, extension sites and commands.
    /// </summary>
    public class WorkItem
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance;
        private readonly Dictionary<string, EventTopic> _topics = new Dictionary<string, EventTopic>();
        private readonly Dictionary<object, List<object>> _created = new Dictionary<object, List<object>>();
        private WorkItem _parent;

        /// <summary>Creates an empty work item.</summary>
        public WorkItem()
        {
            Services = new ServiceCollection(this);
            WorkItems = new WorkItemCollection(this);
            Items = new ManagedObjectCollection(this);
            SmartParts = new ManagedObjectCollection(this);
            Workspaces = new NamedCollection<IWorkspace>(() => _parent?.Workspaces);
            UIExtensionSites = new NamedCollection<UIExtensionSite>(() => _parent?.UIExtensionSites);
            Commands = new CommandCollection();
        }

        /// <summary>The top of the work item tree.</summary>
        public WorkItem RootWorkItem => _parent == null ? this : _parent.RootWorkItem;
        internal WorkItem Parent => _parent;
        /// <summary>Services, looked up here and then in the parents.</summary>
        public ServiceCollection Services { get; }
        /// <summary>Child work items.</summary>
        public WorkItemCollection WorkItems { get; }
        /// <summary>Objects kept by key.</summary>
        public ManagedObjectCollection Items { get; }
        /// <summary>Views kept by key.</summary>
        public ManagedObjectCollection SmartParts { get; }
        /// <summary>Workspaces by name, looked up here and then in the parents.</summary>
        public NamedCollection<IWorkspace> Workspaces { get; }
        /// <summary>Extension sites by name, looked up here and then in the parents.</summary>
        public NamedCollection<UIExtensionSite> UIExtensionSites { get; }
        /// <summary>Commands of this work item by name.</summary>
        public CommandCollection Commands { get; }

        internal void Attach(WorkItem parent)
        {
            _parent = parent;
            OnAttached();
        }

        internal virtual void OnAttached()
        {
        }

        internal object Build(Type type)
        {
            ConstructorInfo[] constructors = type.GetConstructors();
            ConstructorInfo constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), false))
                ?? (constructors.Length == 1 ? constructors[0] : type.GetConstructor(Type.EmptyTypes));
            object built = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            BuildUp(built);
            return built;
        }

        internal void BuildUp(object target)
        {
            foreach (PropertyInfo property in target.GetType().GetProperties(Members))
            {
                if (property.IsDefined(typeof(ServiceDependencyAttribute), true))
                {
                    property.SetValue(target, Resolve(property.PropertyType));
                }
                else if (property.IsDefined(typeof(CreateNewAttribute), true))
                {
                    object created = Build(property.PropertyType);
                    if (!_created.ContainsKey(target))
                        _created[target] = new List<object>();
                    _created[target].Add(created);
                    property.SetValue(target, created);
                }
            }
            Wire(target, true);
        }

        internal void TearDown(object target)
        {
            Wire(target, false);
            if (_created.TryGetValue(target, out List<object> created))
            {
                _created.Remove(target);
                created.ForEach(TearDown);
            }
        }

        private void Wire(object target, bool attach)
        {
            foreach (EventInfo publication in target.GetType().GetEvents(Members))
            {
                foreach (EventPublicationAttribute attribute in publication.GetCustomAttributes(typeof(EventPublicationAttribute), true))
                {
                    Delegate handler = RootWorkItem.Topic(attribute.Topic).Handler(publication.EventHandlerType);
                    if (attach)
                        publication.AddEventHandler(target, handler);
                    else
                        publication.RemoveEventHandler(target, handler);
                }
            }
            foreach (MethodInfo method in target.GetType().GetMethods(Members))
            {
                foreach (EventSubscriptionAttribute attribute in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                {
                    RootWorkItem.Topic(attribute.Topic).Subscribe(target, method, attach);
                }
                foreach (CommandHandlerAttribute attribute in method.GetCustomAttributes(typeof(CommandHandlerAttribute), true))
                {
                    EventHandler handler = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), target, method);
                    if (attach)
                        Commands[attribute.CommandName].ExecuteAction += handler;
                    else
                        Commands[attribute.CommandName].ExecuteAction -= handler;
                }
            }
        }

        private EventTopic Topic(string name)
        {
            if (!_topics.TryGetValue(name, out EventTopic topic))
                _topics[name] = topic = new EventTopic();
            return topic;
        }

        private object Resolve(Type type)
        {
            if (typeof(WorkItem).IsAssignableFrom(type))
                return this;
            return Services.Get(type) ?? throw new InvalidOperationException("No service of type " + type.FullName + " is registered.");
        }
    }

    /// <summary>
    /// A work item that creates its controller when it joins the tree.
    /// </summary>
    public class ControlledWorkItem<TController> : WorkItem
    {
        /// <summary>The controller, built in this work item.</summary>
        public TController Controller { get; private set; }

        internal override void OnAttached()
        {
            Controller = Items.AddNew<TController>();
        }
    }

    /// <summary>
    /// Base of a module's entry class.
    /// </summary>
    public class ModuleInit
    {
        /// <summary>Called once when the module is loaded.</summary>
        public virtual void Load()
        {
        }
    }

    /// <summary>Marks a property or parameter that is filled from the work item's services.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class ServiceDependencyAttribute : Attribute
    {
    }

    /// <summary>Marks a property that is filled with a new object built in the same work item.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CreateNewAttribute : Attribute
    {
    }
}

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>Marks the constructor used to build an object.</summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public class InjectionConstructorAttribute : Attribute
    {
    }
}
