// Stand-in for Microsoft Enterprise Library Data, which no registry here serves:
// only what the disclaimer page calls, running stored procedures on MariaDB through MySqlConnector.
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public static Database CreateDatabase(string name, bool isConnectionString)
        {
            return new Database(isConnectionString ? name : ConfigurationManager.ConnectionStrings[name].ConnectionString);
        }
    }

    /// <summary>
    /// Concrete in this stub, unlike Enterprise Library, where Database is abstract.
    /// </summary>
    public class Database
    {
        private readonly string connectionString;

        public Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DataSet ExecuteDataSet(string storedProcedureName)
        {
            DataSet ds = new DataSet();
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand command = new MySqlCommand(storedProcedureName, connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                new MySqlDataAdapter(command).Fill(ds);
            }
            return ds;
        }
    }
}
