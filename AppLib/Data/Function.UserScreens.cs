using System;
using System.Data;
using AppLib.lib;
using AppLib.IngressLib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// Fills the two dates with the range of the preset a date combo box holds (its value is
        /// the preset's name, as ComboBoxEdit_Selection_Date gives it). A value that names no
        /// preset ("Custom") leaves both dates as they are.
        /// </summary>
        public static void DateTime_Select(string selection, ref DateTime dateFrom, ref DateTime dateTo)
        {
            if (System.Enum.TryParse(selection, true, out DateSelection preset) && !int.TryParse(selection, out _))
                GetDateSelection(preset, ref dateFrom, ref dateTo);
        }

        /// <summary>How users are identified (SystemUserIDMode's value), as winGenerateQR reads it.</summary>
        public static int checkSystemUserIDMode()
        {
            return (int)SystemSettings.SystemUserIDMode;
        }
            // The fingerprint templates that the PC reader's screens (winOFIS, frmVerify) match a
        // finger against: of one user or of all, in the older format (9) or version 10, as u_id,
        // finger and template.

        public static DataTable winOFIS_user_template(string userID)
        {
            return UserTemplates(userID, 9);
        }

        public static DataTable winOFIS_user_template()
        {
            return UserTemplates(null, 9);
        }

        public static DataTable winOFIS_user_template_fp10(string userID)
        {
            return UserTemplates(userID, 10);
        }

        public static DataTable winOFIS_user_template_fp10()
        {
            return UserTemplates(null, 10);
        }

        private static DataTable UserTemplates(string userID, int version)
        {
            return clsCommon.SQLDataTable("SELECT UserID AS u_id, FingerIndex AS finger, Template AS template FROM usertemplate WHERE Version = @version"
                + (userID == null ? "" : " AND UserID = @userid") + " ORDER BY UserID, FingerIndex",
                P("@version", version, "@userid", userID ?? ""));
        }
    }
}
