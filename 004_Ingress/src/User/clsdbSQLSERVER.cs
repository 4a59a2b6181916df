using System.Data.SqlClient;

namespace Ingress.User
{
    /// <summary>Runs a command (a stored procedure of the SQL Server database) on the program's SQL Server connection.</summary>
    internal static class clsdbSQLSERVER
    {
        public static int ExecuteCommand(SqlCommand command)
        {
            using (SqlConnection connection = new SqlConnection(AppLib.IngressLib.SystemSettings.ConnectionString))
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteNonQuery();
            }
        }
    }
}
