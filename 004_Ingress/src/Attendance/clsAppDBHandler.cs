/*
 * Runs a stored procedure, named by the enum value's text, on a connection from
 * clsCommon.OpenConnection, and hands back the value of one parameter. A single shared instance
 * serves every caller through GetDBHandler.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>Calls the program database's stored procedures.</summary>
    public class clsAppDBHandler
    {
        private static readonly clsAppDBHandler handler = new clsAppDBHandler();

        public static clsAppDBHandler GetDBHandler()
        {
            return handler;
        }

        /// <summary>Runs the stored procedure with the parameters and returns the value of the named (return or output) parameter.</summary>
        public object GetValue(AppEnum.StoreProcedure procedure, List<AppParameter> parameters, string resultName)
        {
            using (DbConnection connection = clsCommon.OpenConnection())
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = procedure.ToString();
                DbParameter result = null;
                foreach (AppParameter p in parameters)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = p.Name;
                    parameter.Value = p.Value;
                    // Only TReturnValue parameters get a non-input direction, typed as Int32;
                    // every other parameter keeps the default Input direction.
                    if (p.Type == AppParameter.ParameterType.TReturnValue)
                    {
                        parameter.Direction = ParameterDirection.ReturnValue;
                        parameter.DbType = DbType.Int32;
                    }
                    command.Parameters.Add(parameter);
                    // When several parameters share resultName, the last one wins; when none
                    // match, null is returned.
                    if (p.Name == resultName) result = parameter;
                }
                command.ExecuteNonQuery();
                // The value is read before the using blocks dispose the command and the
                // connection.
                return result?.Value;
            }
        }
    }
}
