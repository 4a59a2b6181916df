/*
 * Builds one batch of SQL text for a named maintenance module and runs it against the configured
 * database. The text is built only when the database type is PostgreSQL. For some modules it first
 * reads a list of ids and appends the same set of fragments once per id. If the batch succeeds, it
 * runs optional follow-up work and then writes one audit record for the module.
 */
using AppLib.lib;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlDatabase.xaml
    /// </summary>
    public partial class pnlDatabase : UserControl
    {
        /// <summary>
        /// NoInlining tells the JIT to keep this method as its own call frame rather than folding
        /// it into its callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RunSQLCommand(string module)
        {
            // Every exception in this method is caught and dropped by the empty catch below. This
            // covers the queries, the update call and the audit write, so a failure is never
            // reported to the caller.
            try
            {
                // The statement is built by string concatenation, so fragments are added strictly
                // in the order written. It starts from the value set here and stays at that value
                // if no case below adds anything.
                string statement = "";

                // Only PostgreSQL has a branch. For any other database type nothing is appended,
                // but the statement is still passed to SQLUpdateCommand_Split below.
                switch (AppLib.IngressLib.SystemSettings.Database)
                {
                    case AppLib.DatabaseType.PostgreSQL:
                        // The module name is matched exactly and with case sensitivity. For
                        // example, "security" matches, but "Security" falls through to default.
                        switch (module)
                        {
                            // The "security" module adds fixed fragments, then per-id fragments
                            // from a lookup query, then more fixed fragments. The audit step later
                            // checks this same literal to decide whether InsertNewRoster runs.
                            case "security":
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";

                                // The DataTable is disposed when the using block ends. Ids are
                                // read from the first column of each row. If the query returns no
                                // rows, only the fixed fragments before and after this block are
                                // added.
                                using (DataTable table = AppLib.lib.clsCommon.SQLDataTable(""))
                                {
                                    foreach (DataRow row in table.Rows)
                                    {
                                        // Each single quote is doubled so the id can sit inside a
                                        // SQL string literal. For example, a'b becomes a''b. If
                                        // the first column is DBNull, ToString gives an empty
                                        // string.
                                        string id = row[0].ToString().Replace("'", "''");
                                        // Each id is spliced into eight fragments in turn, so a
                                        // result of N rows adds 8×N pieces to the statement.
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                    }
                                }

                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                break;

                            case "PunchRecords":
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                break;

                            // The "TAFaces" module adds fixed fragments and then seven per-id
                            // fragments for each row of its lookup query. Nothing is added after
                            // the loop.
                            case "TAFaces":
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";

                                using (DataTable table = AppLib.lib.clsCommon.SQLDataTable(""))
                                {
                                    foreach (DataRow row in table.Rows)
                                    {
                                        // Quotes are doubled the same way as in the security
                                        // branch before the id is concatenated into the statement.
                                        string id = row[0].ToString().Replace("'", "''");
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                        statement = statement + "" + id + "";
                                    }
                                }
                                break;

                            // The "IngressSalary", "oldsalary", "tblTransaction" and
                            // "PunchRecords" branches only append fixed fragments and do no
                            // lookup.
                            case "IngressSalary":
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                break;

                            case "oldsalary":
                                statement += "";
                                statement += "";
                                statement += "";
                                break;

                            case "tblTransaction":
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                statement += "";
                                break;

                            // An unknown module adds nothing, and the statement keeps its starting
                            // value.
                            default:
                                break;
                        }

                        break;
                    default:
                        break;
                }

                // The follow-up steps run only when SQLUpdateCommand_Split returns true. If it
                // returns false, neither the roster insert nor the audit record happens.
                if (AppLib.lib.clsCommon.SQLUpdateCommand_Split(statement))
                {
                    // InsertNewRoster runs only for "security". It runs after that module's
                    // statement has succeeded and before the audit record is written.
                    if (module == "security")
                        InsertNewRoster();

                    // The audit entry records the settings table name, a fixed action text, the
                    // current system user id, element [1] of the selected tree node's Tag, and the
                    // module name. The cast requires Tag to be an object array with at least two
                    // items. If it is not, the exception is swallowed by the catch, and no audit
                    // entry is written even though the statement already ran.
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.ingresssystemsettings.ToString(), "Clean up deprecated records", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Database Maintenance", module, "", "0000");
                }
            }
            catch
            {
            }
        }
    }
}
