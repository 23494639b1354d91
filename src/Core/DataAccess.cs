using System.Configuration;
using System.Data;
using Npgsql;

namespace Cylaza.Mediware.CAS.Core
{
    /// <summary>
    /// Runs SQL against the database named by the "StoreDB" connection string in Web.config and
    /// returns the result as a DataTable. Values always go in as parameters.
    /// </summary>
    public static class DataAccess
    {
        // Read once: in a process that is not the web host, System.Web's first page swaps the
        // configuration for the machine's web configuration, which lacks this string.
        private static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["StoreDB"].ConnectionString;

        public static DataTable GetDataTable(string sql, params NpgsqlParameter[] parameters)
        {
            DataTable dt = new DataTable();
            using (NpgsqlConnection con = new NpgsqlConnection(ConnectionString))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
            {
                cmd.Parameters.AddRange(parameters);
                new NpgsqlDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }
    }
}

namespace Cylaza.Mediware.CAS.Core.Common
{
}
