using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Windows;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Closes the fingerprint windows (winOFIS) still open, as the main window does on leaving.</summary>
        public static void KillWinOFIS()
        {
            if (Application.Current == null)
                return;
            List<Window> windows = new List<Window>();
            foreach (Window window in Application.Current.Windows)
                if (window.GetType().Name == "winOFIS")
                    windows.Add(window);
            foreach (Window window in windows)
                window.Close();
        }

        /// <summary>How many times the main window tries to reach the server again after losing it (ReconnectServerCount in the program's config).</summary>
        public static int GetReconnectServerCount()
        {
            return clsCommon.ToInt(ConfigurationManager.AppSettings["ReconnectServerCount"]);
        }

        /// <summary>The highest ID of the controllers' event log (0 when none): the monitor shows what comes after it.</summary>
        public static int GetMaxIngressusEventLogID()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COALESCE(MAX(id), 0) FROM eventlog WHERE source = @source", Params("@source", "controller")));
        }

        /// <summary>The highest ID of the stand-alone terminals' transaction log (0 when none).</summary>
        public static int GetMaxStandAloneTransactionLogID()
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COALESCE(MAX(id), 0) FROM devicetransactionlog"));
        }

        /// <summary>The users of an access group (each user's row, the name and department its grid shows, and selItem: the tick the window that removes them from the doors sets and reads), as that window reads them.</summary>
        public static DataTable Access_GetUserDisplay(int iAccessGroupID)
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT u.*, u.Name AS UserName, COALESCE(d.DepartmentName, '') AS Department FROM accessgroup_user g INNER JOIN users u ON u.UserID = g.UserID " +
                "LEFT JOIN department d ON d.DepartmentID = u.DepartmentID WHERE g.AccessGroupID = @id ORDER BY u.UserID",
                Params("@id", iAccessGroupID));
            dt.Columns.Add("selItem", typeof(bool));
            return dt;
        }
    }
}
