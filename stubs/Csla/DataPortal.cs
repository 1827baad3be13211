// Stand-in for CSLA .NET: the data portal, its exception, sorted views and validation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Csla
{
    /// <summary>
    /// Runs a business object's data access; any failure comes out as a DataPortalException.
    /// </summary>
    public static class DataPortal
    {
        /// <summary>Creates a T and runs its DataPortal_Fetch(criteria).</summary>
        public static T Fetch<T>(object criteria)
        {
            return CreateAndRun<T>("DataPortal_Fetch", criteria);
        }

        /// <summary>Creates a T and runs its DataPortal_Delete(criteria).</summary>
        public static void Delete<T>(object criteria)
        {
            CreateAndRun<T>("DataPortal_Delete", criteria);
        }

        /// <summary>Inserts a new object or updates a fetched one, then marks it unchanged.</summary>
        public static T Update<T>(T target) where T : BusinessBase<T>
        {
            Run(() =>
            {
                if (target.IsNew)
                    target.DataPortal_Insert();
                else
                    target.DataPortal_Update();
            });
            target.MarkOld();
            return target;
        }

        private static T CreateAndRun<T>(string method, object criteria)
        {
            T target = (T)Activator.CreateInstance(typeof(T), true);
            Run(() => typeof(T).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, new[] { criteria }));
            return target;
        }

        private static void Run(Action access)
        {
            try
            {
                access();
            }
            catch (Exception exception)
            {
                Exception original = exception is TargetInvocationException ? exception.InnerException : exception;
                throw new DataPortalException("DataPortal failed (" + original.Message + ")", original);
            }
        }
    }

    /// <summary>
    /// A failure of data access; BusinessException is the original exception.
    /// </summary>
    [Serializable]
    public class DataPortalException : Exception
    {
        /// <summary>Wraps the original exception.</summary>
        public DataPortalException(string message, Exception businessException)
            : base(message, businessException)
        {
            BusinessException = businessException;
        }

        /// <summary>The exception thrown by the data access.</summary>
        public Exception BusinessException { get; }
    }

    /// <summary>
    /// A sorted view over a list: it reads the source through a sorted index.
    /// </summary>
    public class SortedBindingList<T> : IList, IEnumerable<T>
    {
        private readonly IList<T> _source;
        private List<int> _order;

        /// <summary>A view of the source in its own order.</summary>
        public SortedBindingList(IList<T> source)
        {
            _source = source;
            _order = Enumerable.Range(0, source.Count).ToList();
        }

        /// <summary>Orders the view by the property.</summary>
        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(T))[propertyName];
            IEnumerable<int> sorted = Enumerable.Range(0, _source.Count).OrderBy(i => property.GetValue(_source[i]));
            _order = (direction == ListSortDirection.Ascending ? sorted : sorted.Reverse()).ToList();
        }

        /// <summary>The item at the sorted position.</summary>
        public T this[int index] => _source[_order[index]];

        /// <summary>The number of items.</summary>
        public int Count => _order.Count;

        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        bool IList.IsReadOnly => true;
        bool IList.IsFixedSize => true;
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;

        /// <summary>The items in sorted order.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _order.Select(i => _source[i]).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        int IList.IndexOf(object value)
        {
            return _order.FindIndex(i => Equals(_source[i], value));
        }

        bool IList.Contains(object value)
        {
            return ((IList)this).IndexOf(value) >= 0;
        }

        void ICollection.CopyTo(Array array, int index)
        {
            this.ToArray().CopyTo(array, index);
        }

        int IList.Add(object value) => throw new NotSupportedException();
        void IList.Clear() => throw new NotSupportedException();
        void IList.Insert(int index, object value) => throw new NotSupportedException();
        void IList.Remove(object value) => throw new NotSupportedException();
        void IList.RemoveAt(int index) => throw new NotSupportedException();
    }
}

namespace Csla.Validation
{
    /// <summary>Thrown when an object that is not valid is saved.</summary>
    [Serializable]
    public class ValidationException : Exception
    {
        /// <summary>An exception with the message.</summary>
        public ValidationException(string message)
            : base(message)
        {
        }
    }
}
