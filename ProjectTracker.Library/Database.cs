using System;
using System.Configuration;
using System.Security.Principal;
using System.Threading;
using Npgsql;

namespace ProjectTracker.Library
{
    /// <summary>
    /// Connections to the database named by the PTracker connection string; values go in as parameters.
    /// </summary>
    internal static class Database
    {
        internal static NpgsqlConnection Open()
        {
            NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["PTracker"].ConnectionString);
            connection.Open();
            return connection;
        }

        internal static NpgsqlCommand Command(NpgsqlConnection connection, string sql, params object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            foreach (object value in values)
                command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
            return command;
        }

        internal static int Execute(NpgsqlConnection connection, string sql, params object[] values)
        {
            using (NpgsqlCommand command = Command(connection, sql, values))
                return command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Logs the user of this thread in and out; the thread's principal carries the user's roles.
    /// </summary>
    public static class UserSession
    {
        /// <summary>Logs in when the user name and password match; a wrong pair changes nothing.</summary>
        public static bool Login(string username, string password)
        {
            bool found = false;
            var roles = new System.Collections.Generic.List<string>();
            using (NpgsqlConnection connection = Database.Open())
            using (NpgsqlDataReader reader = Database.Command(connection, "SELECT r.role FROM users u LEFT JOIN user_roles r ON r.username = u.username WHERE u.username = $1 AND u.password = $2", username, password).ExecuteReader())
            {
                while (reader.Read())
                {
                    found = true;
                    if (!reader.IsDBNull(0))
                        roles.Add(reader.GetString(0));
                }
            }
            if (found)
                Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(username, "PTracker"), roles.ToArray());
            return found;
        }

        /// <summary>Leaves an unauthenticated principal.</summary>
        public static void Logout()
        {
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(""), new string[0]);
        }

        internal static bool CanEdit => Thread.CurrentPrincipal.IsInRole("ProjectManager");

        internal static bool CanGet => Thread.CurrentPrincipal.Identity.IsAuthenticated;
    }
}
