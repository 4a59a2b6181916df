/*
 * Loads one system user's saved QR code user listing options. The user table is built first, then
 * the saved text is split on '&'. With fewer than four fields, including empty saved text, the
 * defaults stay: all users and an empty table.
 */
using System;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The QR code user listing options a system user saved ("users&amp;order&amp;direction&amp;group
    /// by department", users "ALL_USER" or "~id|*~id|"); all users when none are saved.
    /// </summary>
    public class QRUserListingReport
    {
        public bool bAllUser { get; set; }
        public DataTable dtUser { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }
        public bool ChkGroupByDept { get; set; }

        public QRUserListingReport(int systemUserID)
        {
            bAllUser = true;
            dtUser = new DataTable();
            dtUser.Columns.Add("UserSystemID");
            dtUser.Columns.Add("DepartmentCode");
            dtUser.Columns.Add("DepartmentDesp");
            // Badge_ID and Combine are expression columns that always show the UserSystemID value
            // and cannot be written, so each added row supplies only the first three values.
            dtUser.Columns.Add("Badge_ID", typeof(string), "UserSystemID");
            dtUser.Columns.Add("Combine", typeof(string), "UserSystemID");

            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "QR Code User Listing").Split('&');
            if (f.Length < 4) return;
            bAllUser = f[0] == "ALL_USER";
            if (!bAllUser)
            {
                // Example: "~12|*~15|" splits on '*' into "~12|" and "~15|", and trimming '~' and
                // '|' leaves the IDs 12 and 15.
                foreach (string user in f[0].Split(new[] { '*' }, StringSplitOptions.RemoveEmptyEntries))
                    dtUser.Rows.Add(user.Trim('~', '|'), string.Empty, string.Empty);
            }
            CboOrderBy = clsCommon.ToInt(f[1]);
            CboDirection = clsCommon.ToInt(f[2]);
            ChkGroupByDept = f[3] == "1";
        }
    }
}
