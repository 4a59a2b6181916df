/*
 * Builds a working user table from the existing table `_DT_old` plus users from `dtUserOrg`. Each
 * method copies `_DT_old` and appends rows from `dtUserOrg` that `DataRowsComparer_UserID` does
 * not match to a row already there. Each new row gets nine fields converted to strings, with
 * `ShowFlag` set to false and `Mod_Num` set to 0. The filtered overloads first narrow `dtUserOrg`
 * to a `UserID IN (...)` list. `GetChangedUsers` repeats `GetChangedData` step for step.
 */
using DevExpress.Xpf.Grid;
using Ingress.Resources;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wUser.xaml
    /// </summary>
    public partial class wUser
    {
        /// <summary>
        /// Returns a new table, so the caller's `_DT_old` keeps its rows. The `_dt` argument is
        /// only a local holder, and reassigning it doesn't reach the caller.
        /// </summary>
        private DataTable GetChangedData(DataTable _DT_old, DataTable _dt)
        {
            // `Copy` brings over both schema and rows, so the result must already have every
            // column written below, including `ShowFlag` and `Mod_Num`, or the assignments throw.
            DataTable Result = _DT_old.Copy();
            DataRow Row_User;
            if (_DT_old.Rows.Count > 0)
            {
                // `Except` keeps `dtUserOrg` rows with no match in `_DT_old` and also drops
                // repeated matches within `dtUserOrg`. Sorting compares the boxed column values,
                // so a string `UserID` orders "10" before "9".
                var Tmp_List = dtUserOrg.AsEnumerable().Except(_DT_old.AsEnumerable(), new DataRowsComparer_UserID()).OrderBy(i => i["UserID"]).ThenBy(f => f["UserName"]);

                // `CopyToDataTable` throws on an empty sequence, so an empty `Clone` of the schema
                // stands in and the loop below adds nothing.
                _dt = Tmp_List.Any() ? Tmp_List.CopyToDataTable() : _DT_old.Clone();

                foreach (DataRow Row in _dt.Rows)
                {
                    Row_User = Result.NewRow();

                    // `ToString` turns `DBNull` into an empty string, so missing source values
                    // arrive as "" rather than null.
                    Row_User["UserID"] = Row["UserID"].ToString();
                    Row_User["UserName"] = Row["UserName"].ToString();
                    Row_User["FirstName"] = Row["FirstName"].ToString();
                    Row_User["LastName"] = Row["LastName"].ToString();
                    Row_User["FatherName"] = Row["FatherName"].ToString();
                    Row_User["gender"] = Row["gender"].ToString();
                    Row_User["BirthDate"] = Row["BirthDate"].ToString();
                    Row_User["Email"] = Row["Email"].ToString();
                    Row_User["Mobile"] = Row["Mobile"].ToString();
                    // New rows always start with `ShowFlag` false and `Mod_Num` 0, whatever the
                    // source row holds.
                    Row_User["ShowFlag"] = false;
                    Row_User["Mod_Num"] = 0;

                    Result.Rows.Add(Row_User);
                }

                return Result;
            }

            // When `_DT_old` is empty, every `dtUserOrg` row is added in its stored order, with no
            // comparer and no sorting, so duplicates there are kept.
            foreach (DataRow Row in dtUserOrg.Rows)
            {
                Row_User = Result.NewRow();

                Row_User["UserID"] = Row["UserID"].ToString();
                Row_User["UserName"] = Row["UserName"].ToString();
                Row_User["FirstName"] = Row["FirstName"].ToString();
                Row_User["LastName"] = Row["LastName"].ToString();
                Row_User["FatherName"] = Row["FatherName"].ToString();
                Row_User["gender"] = Row["gender"].ToString();
                Row_User["BirthDate"] = Row["BirthDate"].ToString();
                Row_User["Email"] = Row["Email"].ToString();
                Row_User["Mobile"] = Row["Mobile"].ToString();
                Row_User["ShowFlag"] = false;
                Row_User["Mod_Num"] = 0;

                Result.Rows.Add(Row_User);
            }

            return Result;
        }

        /// <summary>
        /// Same merge, but only for the user IDs named in `_whereFilter`. A blank filter adds
        /// nothing and returns the plain copy.
        /// </summary>
        private DataTable GetChangedData(DataTable _DT_old, DataTable _dt, string _whereFilter)
        {
            string where_commend = string.Empty;
            DataTable Result = _DT_old.Copy();

            // The filter is spliced into a `DataTable` expression, for example "3,7" gives "UserID
            // IN (3,7)". It must be a comma list of literals valid for the `UserID` column type,
            // or `Select` throws.
            where_commend = string.IsNullOrWhiteSpace(_whereFilter) ? where_commend : "UserID IN (" + _whereFilter + ")";

            if (string.IsNullOrWhiteSpace(where_commend))
                return Result;

            DataRow Row_User;

            // `Select` sorts by `UserID`, but the `OrderBy` below sorts again by `UserID` then
            // `UserName`.
            DataRow[] dtrow = dtUserOrg
                  .Select(where_commend, "UserID");

            // There is no separate empty-table branch here: with an empty `_DT_old`, `Except` just
            // returns the distinct filtered rows.
            var Tmp_List = dtrow.AsEnumerable().Except(_DT_old.AsEnumerable(), new DataRowsComparer_UserID()).OrderBy(i => i["UserID"]).ThenBy(f => f["UserName"]);

            _dt = Tmp_List.Any() ? Tmp_List.CopyToDataTable() : _DT_old.Clone();

            foreach (DataRow Row in _dt.Rows)
            {
                Row_User = Result.NewRow();

                Row_User["UserID"] = Row["UserID"].ToString();
                Row_User["UserName"] = Row["UserName"].ToString();
                Row_User["FirstName"] = Row["FirstName"].ToString();
                Row_User["LastName"] = Row["LastName"].ToString();
                Row_User["FatherName"] = Row["FatherName"].ToString();
                Row_User["gender"] = Row["gender"].ToString();
                Row_User["BirthDate"] = Row["BirthDate"].ToString();
                Row_User["Email"] = Row["Email"].ToString();
                Row_User["Mobile"] = Row["Mobile"].ToString();
                Row_User["ShowFlag"] = false;
                Row_User["Mod_Num"] = 0;


                Result.Rows.Add(Row_User);
            }

            return Result;
        }

        /// <summary>
        /// Same result as the unfiltered `GetChangedData`: a copy of `_DT_old` plus unmatched
        /// `dtUserOrg` users with reset flags.
        /// </summary>
        private DataTable GetChangedUsers(DataTable _DT_old, DataTable _dt)
        {
            DataTable Result = _DT_old.Copy();
            DataRow Row_User;
            if (_DT_old.Rows.Count > 0)
            {
                // As above, `Except` also removes duplicates and the sort compares boxed values.
                var Tmp_List = dtUserOrg.AsEnumerable().Except(_DT_old.AsEnumerable(), new DataRowsComparer_UserID()).OrderBy(i => i["UserID"]).ThenBy(f => f["UserName"]);

                // The `Any` check avoids the exception `CopyToDataTable` raises for an empty
                // sequence.
                _dt = Tmp_List.Any() ? Tmp_List.CopyToDataTable() : _DT_old.Clone();

                foreach (DataRow Row in _dt.Rows)
                {
                    Row_User = Result.NewRow();

                    Row_User["UserID"] = Row["UserID"].ToString();
                    Row_User["UserName"] = Row["UserName"].ToString();
                    Row_User["FirstName"] = Row["FirstName"].ToString();
                    Row_User["LastName"] = Row["LastName"].ToString();
                    Row_User["FatherName"] = Row["FatherName"].ToString();
                    Row_User["gender"] = Row["gender"].ToString();
                    Row_User["BirthDate"] = Row["BirthDate"].ToString();
                    Row_User["Email"] = Row["Email"].ToString();
                    Row_User["Mobile"] = Row["Mobile"].ToString();
                    Row_User["ShowFlag"] = false;
                    Row_User["Mod_Num"] = 0;

                    Result.Rows.Add(Row_User);
                }

                return Result;
            }

            // Empty `_DT_old`: all `dtUserOrg` rows are copied unsorted and unfiltered.
            foreach (DataRow Row in dtUserOrg.Rows)
            {
                Row_User = Result.NewRow();

                Row_User["UserID"] = Row["UserID"].ToString();
                Row_User["UserName"] = Row["UserName"].ToString();
                Row_User["FirstName"] = Row["FirstName"].ToString();
                Row_User["LastName"] = Row["LastName"].ToString();
                Row_User["FatherName"] = Row["FatherName"].ToString();
                Row_User["gender"] = Row["gender"].ToString();
                Row_User["BirthDate"] = Row["BirthDate"].ToString();
                Row_User["Email"] = Row["Email"].ToString();
                Row_User["Mobile"] = Row["Mobile"].ToString();
                Row_User["ShowFlag"] = false;
                Row_User["Mod_Num"] = 0;

                Result.Rows.Add(Row_User);
            }

            return Result;
        }

        /// <summary>
        /// Filtered twin of `GetChangedUsers`, matching the filtered `GetChangedData`. An empty or
        /// whitespace filter returns the untouched copy.
        /// </summary>
        private DataTable GetChangedUsers(DataTable _DT_old, DataTable _dt, string _whereFilter)
        {
            string where_commend = string.Empty;
            DataTable Result = _DT_old.Copy();

            // For example, "12" becomes "UserID IN (12)". Text that isn't a valid literal list
            // makes `Select` throw.
            where_commend = string.IsNullOrWhiteSpace(_whereFilter) ? where_commend : "UserID IN (" + _whereFilter + ")";

            if (string.IsNullOrWhiteSpace(where_commend))
                return Result;

            DataRow Row_User;

            DataRow[] dtrow = dtUserOrg
                  .Select(where_commend, "UserID");

            // The rows already come sorted by `UserID` from `Select`, and are re-sorted with
            // `UserName` as tiebreaker.
            var Tmp_List = dtrow.AsEnumerable().Except(_DT_old.AsEnumerable(), new DataRowsComparer_UserID()).OrderBy(i => i["UserID"]).ThenBy(f => f["UserName"]);

            _dt = Tmp_List.Any() ? Tmp_List.CopyToDataTable() : _DT_old.Clone();

            foreach (DataRow Row in _dt.Rows)
            {
                Row_User = Result.NewRow();

                Row_User["UserID"] = Row["UserID"].ToString();
                Row_User["UserName"] = Row["UserName"].ToString();
                Row_User["FirstName"] = Row["FirstName"].ToString();
                Row_User["LastName"] = Row["LastName"].ToString();
                Row_User["FatherName"] = Row["FatherName"].ToString();
                Row_User["gender"] = Row["gender"].ToString();
                Row_User["BirthDate"] = Row["BirthDate"].ToString();
                Row_User["Email"] = Row["Email"].ToString();
                Row_User["Mobile"] = Row["Mobile"].ToString();
                Row_User["ShowFlag"] = false;
                Row_User["Mod_Num"] = 0;

                Result.Rows.Add(Row_User);
            }

            return Result;
        }
    }
}
