// Stand-in for the Composite UI Application Block: the collections of a work item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.CompositeUI.Collections
{
    /// <summary>
    /// Services registered by type; a lookup falls back to the parent work items.
    /// </summary>
    public class ServiceCollection
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        private readonly WorkItem _owner;

        internal ServiceCollection(WorkItem owner)
        {
            _owner = owner;
        }

        /// <summary>Builds a TService and registers it as TRegisterAs; a second registration fails.</summary>
        public TService AddNew<TService, TRegisterAs>() where TService : TRegisterAs
        {
            if (_services.ContainsKey(typeof(TRegisterAs)))
                throw new ArgumentException("A service of type " + typeof(TRegisterAs).FullName + " is already registered.");
            TService service = (TService)_owner.Build(typeof(TService));
            _services.Add(typeof(TRegisterAs), service);
            return service;
        }

        /// <summary>The service registered as T here or in a parent; null when there is none.</summary>
        public T Get<T>()
        {
            return (T)Get(typeof(T));
        }

        internal object Get(Type type)
        {
            return _services.TryGetValue(type, out object service) ? service : _owner.Parent?.Services.Get(type);
        }
    }

    /// <summary>
    /// Objects of a work item by key; adding builds them up, removing unhooks them.
    /// </summary>
    public class ManagedObjectCollection
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();
        private readonly WorkItem _owner;

        internal ManagedObjectCollection(WorkItem owner)
        {
            _owner = owner;
        }

        /// <summary>The object kept under the key, or null.</summary>
        public object this[string id] => Get(id);

        /// <summary>The object kept under the key, or null.</summary>
        public object Get(string id)
        {
            return _objects.TryGetValue(id, out object found) ? found : null;
        }

        /// <summary>The object kept under the key when it is a T, or null.</summary>
        public T Get<T>(string id) where T : class
        {
            return Get(id) as T;
        }

        /// <summary>Builds a new T and keeps it under the key (a new one when none is given).</summary>
        public T AddNew<T>(string id = null)
        {
            T created = (T)_owner.Build(typeof(T));
            _objects.Add(id ?? Guid.NewGuid().ToString(), created);
            return created;
        }

        /// <summary>Builds up an existing object and keeps it under the key.</summary>
        public void Add(object item, string id)
        {
            _owner.BuildUp(item);
            _objects.Add(id, item);
        }

        /// <summary>Takes the object out and unhooks its events and commands.</summary>
        public void Remove(object item)
        {
            foreach (string id in _objects.Where(pair => pair.Value == item).Select(pair => pair.Key).ToList())
                _objects.Remove(id);
            _owner.TearDown(item);
        }
    }

    /// <summary>
    /// The child work items of a work item.
    /// </summary>
    public class WorkItemCollection
    {
        private readonly List<WorkItem> _children = new List<WorkItem>();
        private readonly WorkItem _owner;

        internal WorkItemCollection(WorkItem owner)
        {
            _owner = owner;
        }

        /// <summary>Creates a child work item.</summary>
        public T AddNew<T>() where T : WorkItem, new()
        {
            T child = new T();
            _children.Add(child);
            child.Attach(_owner);
            return child;
        }
    }

    /// <summary>
    /// Named entries of a work item; a lookup falls back to the parents and fails for an unknown name.
    /// </summary>
    public class NamedCollection<T> : IEnumerable<T>
    {
        private readonly Dictionary<string, T> _entries = new Dictionary<string, T>();
        private readonly Func<NamedCollection<T>> _parent;

        internal NamedCollection(Func<NamedCollection<T>> parent)
        {
            _parent = parent;
        }

        /// <summary>The entry of that name here or in a parent.</summary>
        public T this[string name]
        {
            get
            {
                if (_entries.TryGetValue(name, out T entry))
                    return entry;
                NamedCollection<T> parent = _parent();
                if (parent == null)
                    throw new ArgumentException("Nothing is registered under the name " + name + ".");
                return parent[name];
            }
        }

        /// <summary>Registers an entry under a name.</summary>
        public void Add(T entry, string name)
        {
            _entries.Add(name, entry);
        }

        /// <summary>The entries here and in the parents.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _entries.Values.Concat((IEnumerable<T>)_parent() ?? new T[0]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
