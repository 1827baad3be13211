using System;
using System.Linq;
using Csla;
using Npgsql;

namespace ProjectTracker.Library
{
    /// <summary>
    /// A resource (a person) with the projects it is assigned to.
    /// </summary>
    [Serializable]
    public class Resource : BusinessBase<Resource>
    {
        private int _id;
        private string _firstName = "";
        private string _lastName = "";
        private ResourceAssignments _assignments = new ResourceAssignments();

        private Resource()
        {
        }

        /// <summary>The resource's id; given when it is first saved.</summary>
        public int Id => _id;

        /// <summary>The first name.</summary>
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                if (_firstName != value)
                {
                    _firstName = value ?? "";
                    PropertyHasChanged(nameof(FirstName));
                }
            }
        }

        /// <summary>The last name; required.</summary>
        public string LastName
        {
            get { return _lastName; }
            set
            {
                if (_lastName != value)
                {
                    _lastName = value ?? "";
                    PropertyHasChanged(nameof(LastName));
                }
            }
        }

        /// <summary>"Last, First".</summary>
        public string FullName => _lastName + ", " + _firstName;

        /// <summary>The projects the resource is assigned to.</summary>
        public ResourceAssignments Assignments => _assignments;

        /// <summary>True when the resource or its assignments changed.</summary>
        public override bool IsDirty => base.IsDirty || _assignments.IsDirty;

        /// <summary>True when the resource has a last name.</summary>
        public override bool IsValid => _lastName.Length > 0 && _assignments.IsValid;

        /// <summary>True when the user may add resources.</summary>
        public static bool CanAddObject() => UserSession.CanEdit;

        /// <summary>True when the user may read resources.</summary>
        public static bool CanGetObject() => UserSession.CanGet;

        /// <summary>True when the user may edit resources.</summary>
        public static bool CanEditObject() => UserSession.CanEdit;

        /// <summary>True when the user may delete resources.</summary>
        public static bool CanDeleteObject() => UserSession.CanEdit;

        /// <summary>A new, empty resource.</summary>
        public static Resource NewResource() => new Resource();

        /// <summary>The stored resource with that id.</summary>
        public static Resource GetResource(int id) => DataPortal.Fetch<Resource>(id);

        /// <summary>Deletes the resource and its assignments.</summary>
        public static void DeleteResource(int id) => DataPortal.Delete<Resource>(id);

        private void DataPortal_Fetch(int id)
        {
            using (NpgsqlConnection connection = Database.Open())
            {
                using (NpgsqlDataReader reader = Database.Command(connection, "SELECT first_name, last_name FROM resources WHERE id = $1", id).ExecuteReader())
                {
                    if (!reader.Read())
                        throw new InvalidOperationException("Resource " + id + " does not exist.");
                    _id = id;
                    _firstName = reader.GetString(0);
                    _lastName = reader.GetString(1);
                }
                _assignments = ResourceAssignments.Fetch(connection, id);
            }
            MarkOld();
        }

        private void DataPortal_Delete(int id)
        {
            using (NpgsqlConnection connection = Database.Open())
                Database.Execute(connection, "DELETE FROM resources WHERE id = $1", id);
        }

        /// <summary>Inserts the resource and its assignments.</summary>
        protected override void DataPortal_Insert()
        {
            using (NpgsqlConnection connection = Database.Open())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                _id = (int)Database.Command(connection, "INSERT INTO resources (first_name, last_name) VALUES ($1, $2) RETURNING id", _firstName, _lastName).ExecuteScalar();
                _assignments.Update(connection, _id);
                transaction.Commit();
            }
        }

        /// <summary>Updates the resource and its assignments.</summary>
        protected override void DataPortal_Update()
        {
            using (NpgsqlConnection connection = Database.Open())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                Database.Execute(connection, "UPDATE resources SET first_name = $1, last_name = $2 WHERE id = $3", _firstName, _lastName, _id);
                _assignments.Update(connection, _id);
                transaction.Commit();
            }
        }
    }

    /// <summary>
    /// The projects a resource is assigned to.
    /// </summary>
    [Serializable]
    public class ResourceAssignments : BusinessListBase<ResourceAssignments, ResourceAssignment>
    {
        /// <summary>Assigns the resource to the project; fails when it is assigned already.</summary>
        public void AssignTo(Guid projectId)
        {
            if (this.Any(a => a.ProjectId == projectId))
                throw new InvalidOperationException("Resource already assigned to project");
            Add(ResourceAssignment.NewResourceAssignment(projectId));
        }

        /// <summary>Takes the resource off the project.</summary>
        public void Remove(Guid projectId)
        {
            Remove(this.FirstOrDefault(a => a.ProjectId == projectId));
        }

        internal static ResourceAssignments Fetch(NpgsqlConnection connection, int resourceId)
        {
            ResourceAssignments list = new ResourceAssignments();
            using (NpgsqlDataReader reader = Database.Command(connection, "SELECT a.project_id, p.name, a.role FROM assignments a JOIN projects p ON p.id = a.project_id WHERE a.resource_id = $1 ORDER BY p.name", resourceId).ExecuteReader())
            {
                while (reader.Read())
                    list.Add(new ResourceAssignment(reader.GetGuid(0), reader.GetString(1), reader.GetInt32(2)));
            }
            return list;
        }

        internal void Update(NpgsqlConnection connection, int resourceId)
        {
            foreach (ResourceAssignment removed in DeletedList)
                ResourceAssignment.Delete(connection, removed.ProjectId, resourceId);
            DeletedList.Clear();
            foreach (ResourceAssignment assignment in this)
                assignment.Save(connection, assignment.ProjectId, resourceId);
        }
    }

    /// <summary>
    /// A project as a resource is assigned to it.
    /// </summary>
    [Serializable]
    public class ResourceAssignment : Assignment<ResourceAssignment>
    {
        internal ResourceAssignment(Guid projectId, string projectName, int role)
        {
            ProjectId = projectId;
            ProjectName = projectName;
            InitOld(role);
        }

        private ResourceAssignment()
        {
        }

        /// <summary>The project's id.</summary>
        public Guid ProjectId { get; private set; }

        /// <summary>The project's name.</summary>
        public string ProjectName { get; private set; }

        internal static ResourceAssignment NewResourceAssignment(Guid projectId)
        {
            ResourceAssignment assignment = new ResourceAssignment { ProjectId = projectId, ProjectName = Project.GetProject(projectId).Name };
            assignment.InitNew();
            return assignment;
        }
    }
}
