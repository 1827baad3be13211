using System;
using System.Linq;
using Csla;
using Npgsql;

namespace ProjectTracker.Library
{
    /// <summary>
    /// A project with the resources assigned to it.
    /// </summary>
    [Serializable]
    public class Project : BusinessBase<Project>
    {
        private Guid _id = Guid.NewGuid();
        private string _name = "";
        private string _description = "";
        private ProjectResources _resources = new ProjectResources();

        private Project()
        {
        }

        /// <summary>The project's id.</summary>
        public Guid Id => _id;

        /// <summary>The name; required.</summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value ?? "";
                    PropertyHasChanged(nameof(Name));
                }
            }
        }

        /// <summary>The description.</summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value ?? "";
                    PropertyHasChanged(nameof(Description));
                }
            }
        }

        /// <summary>The resources assigned to the project.</summary>
        public ProjectResources Resources => _resources;

        /// <summary>True when the project or its assignments changed.</summary>
        public override bool IsDirty => base.IsDirty || _resources.IsDirty;

        /// <summary>True when the project has a name.</summary>
        public override bool IsValid => _name.Length > 0 && _resources.IsValid;

        /// <summary>True when the user may add projects.</summary>
        public static bool CanAddObject() => UserSession.CanEdit;

        /// <summary>True when the user may read projects.</summary>
        public static bool CanGetObject() => UserSession.CanGet;

        /// <summary>True when the user may edit projects.</summary>
        public static bool CanEditObject() => UserSession.CanEdit;

        /// <summary>True when the user may delete projects.</summary>
        public static bool CanDeleteObject() => UserSession.CanEdit;

        /// <summary>A new, empty project.</summary>
        public static Project NewProject() => new Project();

        /// <summary>The stored project with that id.</summary>
        public static Project GetProject(Guid id) => DataPortal.Fetch<Project>(id);

        /// <summary>Deletes the project and its assignments.</summary>
        public static void DeleteProject(Guid id) => DataPortal.Delete<Project>(id);

        private void DataPortal_Fetch(Guid id)
        {
            using (NpgsqlConnection connection = Database.Open())
            {
                using (NpgsqlDataReader reader = Database.Command(connection, "SELECT name, description FROM projects WHERE id = $1", id).ExecuteReader())
                {
                    if (!reader.Read())
                        throw new InvalidOperationException("Project " + id + " does not exist.");
                    _id = id;
                    _name = reader.GetString(0);
                    _description = reader.GetString(1);
                }
                _resources = ProjectResources.Fetch(connection, id);
            }
            MarkOld();
        }

        private void DataPortal_Delete(Guid id)
        {
            using (NpgsqlConnection connection = Database.Open())
                Database.Execute(connection, "DELETE FROM projects WHERE id = $1", id);
        }

        /// <summary>Inserts the project and its assignments.</summary>
        protected override void DataPortal_Insert() => Store("INSERT INTO projects (name, description, id) VALUES ($1, $2, $3)");

        /// <summary>Updates the project and its assignments.</summary>
        protected override void DataPortal_Update() => Store("UPDATE projects SET name = $1, description = $2 WHERE id = $3");

        private void Store(string sql)
        {
            using (NpgsqlConnection connection = Database.Open())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                Database.Execute(connection, sql, _name, _description, _id);
                _resources.Update(connection, _id);
                transaction.Commit();
            }
        }
    }

    /// <summary>
    /// The resources assigned to a project.
    /// </summary>
    [Serializable]
    public class ProjectResources : BusinessListBase<ProjectResources, ProjectResource>
    {
        /// <summary>Assigns the resource; fails when it is assigned already.</summary>
        public void Assign(int resourceId)
        {
            if (this.Any(r => r.ResourceId == resourceId))
                throw new InvalidOperationException("Resource already assigned to project");
            Add(ProjectResource.NewProjectResource(resourceId));
        }

        /// <summary>Takes the resource off the project.</summary>
        public void Remove(int resourceId)
        {
            Remove(this.FirstOrDefault(r => r.ResourceId == resourceId));
        }

        internal static ProjectResources Fetch(NpgsqlConnection connection, Guid projectId)
        {
            ProjectResources list = new ProjectResources();
            using (NpgsqlDataReader reader = Database.Command(connection, "SELECT a.resource_id, r.first_name, r.last_name, a.role FROM assignments a JOIN resources r ON r.id = a.resource_id WHERE a.project_id = $1 ORDER BY r.last_name, r.first_name", projectId).ExecuteReader())
            {
                while (reader.Read())
                    list.Add(new ProjectResource(reader.GetInt32(0), reader.GetString(1), reader.GetString(2), reader.GetInt32(3)));
            }
            return list;
        }

        internal void Update(NpgsqlConnection connection, Guid projectId)
        {
            foreach (ProjectResource removed in DeletedList)
                ProjectResource.Delete(connection, projectId, removed.ResourceId);
            DeletedList.Clear();
            foreach (ProjectResource assigned in this)
                assigned.Save(connection, projectId, assigned.ResourceId);
        }
    }

    /// <summary>
    /// A resource as assigned to a project.
    /// </summary>
    [Serializable]
    public class ProjectResource : Assignment<ProjectResource>
    {
        internal ProjectResource(int resourceId, string firstName, string lastName, int role)
        {
            ResourceId = resourceId;
            FirstName = firstName;
            LastName = lastName;
            InitOld(role);
        }

        private ProjectResource()
        {
        }

        /// <summary>The resource's id.</summary>
        public int ResourceId { get; private set; }

        /// <summary>The resource's first name.</summary>
        public string FirstName { get; private set; }

        /// <summary>The resource's last name.</summary>
        public string LastName { get; private set; }

        /// <summary>"Last, First".</summary>
        public string FullName => LastName + ", " + FirstName;

        internal static ProjectResource NewProjectResource(int resourceId)
        {
            Resource resource = Resource.GetResource(resourceId);
            ProjectResource assigned = new ProjectResource { ResourceId = resourceId, FirstName = resource.FirstName, LastName = resource.LastName };
            assigned.InitNew();
            return assigned;
        }
    }
}
