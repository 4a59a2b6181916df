using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The user listing options a system user saved: the users (",id," each, or "0000000000&amp;"
    /// for all), then order, direction and grouping, split by "&amp;"; all users when none are
    /// saved. The chosen users come with the columns the user selection and the listing's save
    /// read (Badge_ID, Badge_No, Combine, CardID, CackID, Status).
    /// </summary>
    public class UserListingReport
    {
        public bool bAllUser { get; set; }
        public DataTable dtUser { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }
        public int CboGroupBy { get; set; }

        public UserListingReport(int systemUserID)
        {
            bAllUser = true;
            dtUser = new DataTable();
            foreach (string column in new[] { "Badge_ID", "Badge_No", "Combine", "CardID", "CackID", "Status" })
                dtUser.Columns.Add(column);
            List<string> f = Function.GetReportSettingsSelectedField(systemUserID, "ReportUserListing").Split('&').ToList();
            if (f.Count < 4) return;
            bAllUser = f[0] == "0000000000";
            List<string> options = f.Skip(bAllUser ? 2 : 1).ToList();
            if (!bAllUser)
            {
                foreach (string userID in f[0].Split(',').Where(s => s.Length > 0))
                    dtUser.Rows.Add(userID, userID, userID, userID, string.Empty, string.Empty);
            }
            if (options.Count < 3) return;
            CboOrderBy = clsCommon.ToInt(options[0]);
            CboDirection = clsCommon.ToInt(options[1]);
            CboGroupBy = clsCommon.ToInt(options[2]);
        }
    }
}
