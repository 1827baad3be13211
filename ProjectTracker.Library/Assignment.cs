using System;
using Csla;
using Npgsql;

namespace ProjectTracker.Library
{
    /// <summary>
    /// One project-resource assignment with its role; its parent list stores it.
    /// </summary>
    [Serializable]
    public abstract class Assignment<T> : BusinessBase<T> where T : Assignment<T>
    {
        private int _role;

        /// <summary>The role's key in the RoleList.</summary>
        public int Role
        {
            get { return _role; }
            set
            {
                if (_role != value)
                {
                    _role = value;
                    PropertyHasChanged(nameof(Role));
                }
            }
        }

        /// <summary>Sets up a new assignment with the first role.</summary>
        protected void InitNew()
        {
            _role = RoleList.GetList()[0].Key;
        }

        /// <summary>Sets up an assignment read from the database.</summary>
        protected void InitOld(int role)
        {
            _role = role;
            MarkOld();
        }

        internal void Save(NpgsqlConnection connection, Guid projectId, int resourceId)
        {
            if (IsNew)
                Database.Execute(connection, "INSERT INTO assignments (project_id, resource_id, role) VALUES ($1, $2, $3)", projectId, resourceId, _role);
            else if (IsDirty)
                Database.Execute(connection, "UPDATE assignments SET role = $3 WHERE project_id = $1 AND resource_id = $2", projectId, resourceId, _role);
            MarkOld();
        }

        internal static void Delete(NpgsqlConnection connection, Guid projectId, int resourceId)
        {
            Database.Execute(connection, "DELETE FROM assignments WHERE project_id = $1 AND resource_id = $2", projectId, resourceId);
        }
    }
}
