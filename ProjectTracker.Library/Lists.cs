using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Npgsql;

namespace ProjectTracker.Library
{
    /// <summary>
    /// Read-only project names and ids.
    /// </summary>
    public class ProjectList : ReadOnlyCollection<ProjectInfo>
    {
        private ProjectList(IList<ProjectInfo> projects)
            : base(projects)
        {
        }

        /// <summary>The projects whose names contain the filter (all when it is empty).</summary>
        public static ProjectList GetProjectList(string filter)
        {
            List<ProjectInfo> projects = new List<ProjectInfo>();
            using (NpgsqlConnection connection = Database.Open())
            using (NpgsqlDataReader reader = Database.Command(connection, "SELECT id, name FROM projects WHERE strpos(lower(name), lower($1)) > 0", filter ?? "").ExecuteReader())
            {
                while (reader.Read())
                    projects.Add(new ProjectInfo { Id = reader.GetGuid(0), Name = reader.GetString(1) });
            }
            return new ProjectList(projects);
        }
    }

    /// <summary>A project's id and name.</summary>
    public class ProjectInfo
    {
        /// <summary>The id.</summary>
        public Guid Id { get; internal set; }

        /// <summary>The name.</summary>
        public string Name { get; internal set; }
    }

    /// <summary>
    /// Read-only resource names and ids.
    /// </summary>
    public class ResourceList : ReadOnlyCollection<ResourceInfo>
    {
        private ResourceList(IList<ResourceInfo> resources)
            : base(resources)
        {
        }

        /// <summary>All resources by name.</summary>
        public static ResourceList GetResourceList()
        {
            List<ResourceInfo> resources = new List<ResourceInfo>();
            using (NpgsqlConnection connection = Database.Open())
            using (NpgsqlDataReader reader = Database.Command(connection, "SELECT id, last_name || ', ' || first_name AS name FROM resources ORDER BY name").ExecuteReader())
            {
                while (reader.Read())
                    resources.Add(new ResourceInfo { Id = reader.GetInt32(0), Name = reader.GetString(1) });
            }
            return new ResourceList(resources);
        }
    }

    /// <summary>A resource's id and name.</summary>
    public class ResourceInfo
    {
        /// <summary>The id.</summary>
        public int Id { get; internal set; }

        /// <summary>"Last, First".</summary>
        public string Name { get; internal set; }
    }

    /// <summary>
    /// The roles an assignment can have, as key and name; a new assignment takes the first.
    /// </summary>
    public class RoleList : ReadOnlyCollection<KeyValuePair<int, string>>
    {
        private RoleList(IList<KeyValuePair<int, string>> roles)
            : base(roles)
        {
        }

        /// <summary>All roles by key.</summary>
        public static RoleList GetList()
        {
            List<KeyValuePair<int, string>> roles = new List<KeyValuePair<int, string>>();
            using (NpgsqlConnection connection = Database.Open())
            using (NpgsqlDataReader reader = Database.Command(connection, "SELECT id, name FROM roles ORDER BY id").ExecuteReader())
            {
                while (reader.Read())
                    roles.Add(new KeyValuePair<int, string>(reader.GetInt32(0), reader.GetString(1)));
            }
            return new RoleList(roles);
        }
    }
}
