// Stand-in for CSLA .NET: editable business objects and lists.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace Csla
{
    /// <summary>
    /// An editable object that knows whether it is new, changed and valid.
    /// </summary>
    [Serializable]
    public abstract class BusinessBase<T> : INotifyPropertyChanged where T : BusinessBase<T>
    {
        private bool _isNew = true;
        private bool _isDirty = true;

        /// <summary>Raised when a property changes; "IsDirty" when IsDirty does.</summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>True until the object is saved or fetched.</summary>
        public bool IsNew => _isNew;

        /// <summary>True when the object has changes that are not saved.</summary>
        public virtual bool IsDirty => _isDirty;

        /// <summary>True when the object's rules hold.</summary>
        public virtual bool IsValid => true;

        /// <summary>True when the object is changed and valid.</summary>
        public bool IsSavable => IsDirty && IsValid;

        /// <summary>A deep copy.</summary>
        public T Clone()
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(buffer, this);
                buffer.Position = 0;
                return (T)formatter.Deserialize(buffer);
            }
        }

        /// <summary>Inserts or updates the object through the data portal.</summary>
        public T Save()
        {
            if (!IsValid)
                throw new Validation.ValidationException("Object is not valid and can not be saved");
            return DataPortal.Update((T)this);
        }

        /// <summary>Marks the object changed and raises PropertyChanged for the property.</summary>
        protected void PropertyHasChanged(string propertyName)
        {
            MarkDirty();
            OnPropertyChanged(propertyName);
        }

        /// <summary>Marks the object changed.</summary>
        protected void MarkDirty()
        {
            bool wasDirty = IsDirty;
            _isDirty = true;
            if (!wasDirty)
                OnPropertyChanged("IsDirty");
        }

        /// <summary>Marks the object as saved or fetched and unchanged.</summary>
        protected internal void MarkOld()
        {
            bool wasDirty = IsDirty;
            _isNew = false;
            _isDirty = false;
            if (wasDirty && !IsDirty)
                OnPropertyChanged("IsDirty");
        }

        /// <summary>Raises PropertyChanged.</summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Data access that inserts a new object.</summary>
        protected internal virtual void DataPortal_Insert()
        {
            throw new NotSupportedException();
        }

        /// <summary>Data access that updates a fetched object.</summary>
        protected internal virtual void DataPortal_Update()
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// An editable list of child objects that keeps the fetched children it loses until the parent saves.
    /// </summary>
    [Serializable]
    public abstract class BusinessListBase<T, C> : BindingList<C> where T : BusinessListBase<T, C> where C : BusinessBase<C>
    {
        /// <summary>Removed children that were already stored.</summary>
        protected BindingList<C> DeletedList { get; } = new BindingList<C>();

        /// <summary>True when a child was removed or changed.</summary>
        public bool IsDirty => DeletedList.Count > 0 || this.Any(child => child.IsDirty);

        /// <summary>True when every child is valid.</summary>
        public bool IsValid => this.All(child => child.IsValid);

        /// <summary>Keeps a stored child that is removed in DeletedList.</summary>
        protected override void RemoveItem(int index)
        {
            if (!this[index].IsNew)
                DeletedList.Add(this[index]);
            base.RemoveItem(index);
        }
    }
}
