using System.Data;
using System.Linq;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The door controller's user row (Pin, CardNo, Password) of a user under a new user ID.</summary>
        public static string Controller_GetCardNumberFromDataTable(ObjUserInfo user, string sNewUserID)
        {
            return "Pin=" + sNewUserID + "\tCardNo=" + user.sCardNo + "\tPassword=" + user.sPassword;
        }

        /// <summary>The door controller's fingerprint rows of a user's stored (version 10) templates under a new user ID.</summary>
        public static string Controller_GetUserFPFromDataTable1(string sUserID, string sNewUserID)
        {
            using (DataTable dt = clsSQL.UserTemplate_GetByUserID(sUserID, 10))
                return string.Join("\r\n", dt.Rows.Cast<DataRow>().Select(r =>
                    "Pin=" + sNewUserID + "\tFingerID=" + r["FingerIndex"] + "\tValid=1\tTemplate=" + r["Template"]));
        }
    }
}
