/*
 * Reads application settings from the config file's AppSettings, falling back to fixed defaults,
 * and loads day-type names, colours and wage rates into static fields on Ingress.MainWindow and
 * AppLib.IngressLib.SystemSettings. It also has helpers for DevExpress grid lookups, pixel-width
 * text trimming, Base64 image decoding and a shared brush table. A missing AppSettings key yields
 * null, so its ToString() throws; most readers catch that and every other exception and return
 * their default instead. PopulateContentAndColorWorkdayRestdayOffdayHoliday must run before
 * GetDayTypeContent can return the loaded names. TrimStringLengthInPixel and
 * FindRowByCompleteGroupName both measure text through GetStringWidthInPixel.
 */
using FarsiLibrary.FX.Utils;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

namespace DTCLIB
{
    internal partial class clsCommon
    {
        /// <summary>
        /// Stores the setting in SystemSettings instead of returning it. Any exception, such as the
        /// one from a missing key or from ToInt, leaves the value at 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConcurrentConnectSDK()
        {
            try
            {
                AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK = AppLib.lib.clsCommon.ToInt(System.Configuration.ConfigurationManager.AppSettings["ConcurrentConnectSDK"].ToString());
            }
            catch
            {
                AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK = 5;
            }
        }

        /// <summary>
        /// Returns whatever ToInt yields, with no range check, so zero or a negative number passes
        /// through. Only an exception gives the default 4000.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CameraCheckConnectionTimeout()
        {
            try
            {
                return AppLib.lib.clsCommon.ToInt(System.Configuration.ConfigurationManager.AppSettings["CameraCheckConnectionTimeout"].ToString());
            }
            catch
            {
                return 4000;
            }
        }

        /// <summary>
        /// Same pattern as CameraCheckConnectionTimeout: the parsed value is returned unchecked,
        /// and 2000 is used only when reading or converting throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CameraCheckConnectionPollTime()
        {
            try
            {
                return AppLib.lib.clsCommon.ToInt(System.Configuration.ConfigurationManager.AppSettings["CameraCheckConnectionPollTime"].ToString());
            }
            catch
            {
                return 2000;
            }
        }

        /// <summary>
        /// Expects grid.Tag to hold an object[]. A Tag of another type, an index outside the array
        /// or a null element throws, and nothing here catches it, so the caller gets the exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TAG(System.Windows.Controls.Grid grid, int index)
        {
            return ((object[])grid.Tag)[index].ToString();
        }

        /// <summary>
        /// Under the Hijri calendar the editor gets a Regular mask instead of a DateTime mask.
        /// Every other calendar type gets the DateTime mask.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DevExpress.Xpf.Editors.MaskType MaskTypeDate()
        {
            if (FarsiLibrary.FX.Utils.CultureHelper.CalendarType != FarsiLibrary.FX.Utils.CalendarType.Hijri)
                return DevExpress.Xpf.Editors.MaskType.DateTime;
            else
                return DevExpress.Xpf.Editors.MaskType.Regular;
        }

        /// <summary>
        /// Clamps the interval to at least 500. For example, "200" gives 500 and "1500" gives 1500,
        /// and a missing or unconvertible value also gives 500.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int UpdateTimerInterval()
        {
            try
            {
                string str = System.Configuration.ConfigurationManager.AppSettings["UpdateTimerInterval"].ToString();
                int ms = AppLib.lib.clsCommon.ToInt(str);
                if (ms < 500)
                {
                    return 500;
                }
                else
                {
                    return ms;
                }
            }
            catch
            {
                return 500;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckRecordNotification()
        {
            try
            {
                string bs = System.Configuration.ConfigurationManager.AppSettings["CheckRecordNotification"].ToString();
                // Only the exact string "0" turns notifications off. Values such as "false" or "
                // 0" (not trimmed here), or a missing key, all leave the result true.
                if (bs == "0")
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SystemExportFormat()
        {
            try
            {
                string le = System.Configuration.ConfigurationManager.AppSettings["SystemExportFormat"].ToString();
                // The comparison is exact and case-sensitive, so "excel" or any other text selects
                // PDF. Only a missing key or another exception selects Excel.
                if (le == "Excel")
                {
                    AppLib.IngressLib.SystemSettings.SystemExportFormat = AppLib.TAExportFormat.Excel;
                }
                else
                {
                    AppLib.IngressLib.SystemSettings.SystemExportFormat = AppLib.TAExportFormat.PDF;
                }
            }
            catch
            {
                // default is excel
                AppLib.IngressLib.SystemSettings.SystemExportFormat = AppLib.TAExportFormat.Excel;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int EmployeeMaxCountDisplayInTree()
        {
            try
            {
                int maxCount = AppLib.lib.clsCommon.ToInt(System.Configuration.ConfigurationManager.AppSettings["EmployeeMaxCountDisplayInTree"].ToString());
                // Only zero is replaced by 10. A negative setting is returned as read.
                if (maxCount == 0)
                {
                    return 10;
                }
                return maxCount;
            }
            catch
            {
                return 10;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetTimeoutFromString(string timeoutInSecond)
        {
            try
            {
                // Converts seconds to milliseconds, so "3" gives 3000. A zero or negative result,
                // for example from "0" or "-2", becomes 5000.
                int t = AppLib.lib.clsCommon.ToInt(timeoutInSecond) * 1000; // miliseconds
                if (t <= 0)
                {
                    t = 5000;  // defaule is 5 seconds
                }
                return t;
            }
            catch
            {
                return 5000;
            }
        }

        /// <summary>
        /// Reads rows by position, not by any key column: 0 is workday, 1 restday, 2 offday, 3
        /// holiday and 4 supplies only the leave-type colour. A non-empty table with fewer than
        /// five rows throws on indexing. The empty catch then ends the method, so the remaining
        /// fields and the whole wages section keep their previous values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PopulateContentAndColorWorkdayRestdayOffdayHoliday()
        {
            try
            {
                // Content and color
                using (DataTable dt = AppLib.lib.clsFuncs.GetAllDayTypeNameAndColor())
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // An empty NAME cell falls back to the multilingual text for "Workday".
                        // The same rule applies to the other three day types below.
                        string workdayContent = dt.Rows[0]["NAME"].ToString() != string.Empty ? dt.Rows[0]["NAME"].ToString() : AppLib.lib.clsFuncs.PopulateMultilangual("Workday");
                        // Each name is written to both MainWindow and SystemSettings, so code
                        // reading either copy sees the same text.
                        Ingress.MainWindow.gContentWorkday = (workdayContent);
                        AppLib.IngressLib.SystemSettings.ContentWorkday = (workdayContent);
                        string restdayContent = dt.Rows[1]["NAME"].ToString() != string.Empty ? dt.Rows[1]["NAME"].ToString() : AppLib.lib.clsFuncs.PopulateMultilangual("Restday");
                        Ingress.MainWindow.gContentRestday = (restdayContent);
                        AppLib.IngressLib.SystemSettings.ContentRestday = (restdayContent);
                        string offdayContent = dt.Rows[2]["NAME"].ToString() != string.Empty ? dt.Rows[2]["NAME"].ToString() : AppLib.lib.clsFuncs.PopulateMultilangual("Offday");
                        Ingress.MainWindow.gContentOffday = (offdayContent);
                        AppLib.IngressLib.SystemSettings.ContentOffday = (offdayContent);
                        string holidayContent = dt.Rows[3]["NAME"].ToString() != string.Empty ? dt.Rows[3]["NAME"].ToString() : AppLib.lib.clsFuncs.PopulateMultilangual("Holiday");
                        Ingress.MainWindow.gContentHoliday = (holidayContent);
                        AppLib.IngressLib.SystemSettings.ContentHoliday = (holidayContent);
                        // An empty COLOR cell falls back to a fixed hex colour, which is converted
                        // through ToColor just like a stored value.
                        Ingress.MainWindow.gColorWorkday = dt.Rows[0]["COLOR"].ToString() != string.Empty ? ToColor(dt.Rows[0]["COLOR"].ToString()) : ToColor("#f1f0ee");
                        Ingress.MainWindow.gColorRestday = dt.Rows[1]["COLOR"].ToString() != string.Empty ? ToColor(dt.Rows[1]["COLOR"].ToString()) : ToColor("#D6EAF8");
                        Ingress.MainWindow.gColorOffday = dt.Rows[2]["COLOR"].ToString() != string.Empty ? ToColor(dt.Rows[2]["COLOR"].ToString()) : ToColor("#F6DDCC");
                        Ingress.MainWindow.gColorHoliday = dt.Rows[3]["COLOR"].ToString() != string.Empty ? ToColor(dt.Rows[3]["COLOR"].ToString()) : ToColor("#D5F5E3");
                        // Row 4 has no name counterpart. Only its colour is used, for leave types.
                        Ingress.MainWindow.gColorLeaveType = dt.Rows[4]["COLOR"].ToString() != string.Empty ? ToColor(dt.Rows[4]["COLOR"].ToString()) : ToColor("#FCF3CF");
                    }
                    else
                    {
                        // The chained assignment sets the SystemSettings and MainWindow copies to
                        // the same multilingual default.
                        AppLib.IngressLib.SystemSettings.ContentWorkday = Ingress.MainWindow.gContentWorkday = AppLib.lib.clsFuncs.PopulateMultilangual("Workday");
                        AppLib.IngressLib.SystemSettings.ContentRestday = Ingress.MainWindow.gContentRestday = AppLib.lib.clsFuncs.PopulateMultilangual("Restday");
                        AppLib.IngressLib.SystemSettings.ContentOffday = Ingress.MainWindow.gContentOffday = AppLib.lib.clsFuncs.PopulateMultilangual("Offday");
                        AppLib.IngressLib.SystemSettings.ContentHoliday = Ingress.MainWindow.gContentHoliday = AppLib.lib.clsFuncs.PopulateMultilangual("Holiday");
                        Ingress.MainWindow.gColorWorkday = ToColor("#f1f0ee");
                        Ingress.MainWindow.gColorRestday = ToColor("#D6EAF8");
                        Ingress.MainWindow.gColorOffday = ToColor("#F6DDCC");
                        Ingress.MainWindow.gColorHoliday = ToColor("#D5F5E3");
                        Ingress.MainWindow.gColorLeaveType = ToColor("#FCF3CF");
                    }
                }
                // Wagest
                using (DataTable dt = AppLib.lib.clsFuncs.GetAllDayTypeWages())
                {
                    // Uses the same positional row order as the name table, needing rows 0 to 3.
                    // An empty WAGES cell defaults to 100, so a row with OTHOUR blank and WORKHOUR
                    // "150" gives 150 and 100.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        Ingress.MainWindow.gWorkday_Wages_WorkHour = dt.Rows[0]["WORKHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[0]["WORKHOUR"]) : 100;
                        Ingress.MainWindow.gWorkday_Wages_OTHour = dt.Rows[0]["OTHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[0]["OTHOUR"]) : 100;
                        Ingress.MainWindow.gWorkday_Wages_DiffOTHour = dt.Rows[0]["DIFFOTHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[0]["DIFFOTHOUR"]) : 100;
                        Ingress.MainWindow.gRestday_Wages_WorkHour = dt.Rows[1]["WORKHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[1]["WORKHOUR"]) : 100;
                        Ingress.MainWindow.gRestday_Wages_OTHour = dt.Rows[1]["OTHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[1]["OTHOUR"]) : 100;
                        Ingress.MainWindow.gRestday_Wages_DiffOTHour = dt.Rows[1]["DIFFOTHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[1]["DIFFOTHOUR"]) : 100;
                        Ingress.MainWindow.gOffday_Wages_WorkHour = dt.Rows[2]["WORKHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[2]["WORKHOUR"]) : 100;
                        Ingress.MainWindow.gOffday_Wages_OTHour = dt.Rows[2]["OTHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[2]["OTHOUR"]) : 100;
                        Ingress.MainWindow.gOffday_Wages_DiffOTHour = dt.Rows[2]["DIFFOTHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[2]["DIFFOTHOUR"]) : 100;
                        Ingress.MainWindow.gHoliday_Wages_WorkHour = dt.Rows[3]["WORKHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[3]["WORKHOUR"]) : 100;
                        Ingress.MainWindow.gHoliday_Wages_OTHour = dt.Rows[3]["OTHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[3]["OTHOUR"]) : 100;
                        Ingress.MainWindow.gHoliday_Wages_DiffOTHour = dt.Rows[3]["DIFFOTHOUR"].ToString() != string.Empty ? AppLib.lib.clsCommon.ToInt(dt.Rows[3]["DIFFOTHOUR"]) : 100;
                    }
                    else
                    {
                        // With no rows at all, every wage rate for every day type is set to 100.
                        Ingress.MainWindow.gWorkday_Wages_WorkHour = 100;
                        Ingress.MainWindow.gWorkday_Wages_OTHour = 100;
                        Ingress.MainWindow.gWorkday_Wages_DiffOTHour = 100;
                        Ingress.MainWindow.gRestday_Wages_WorkHour = 100;
                        Ingress.MainWindow.gRestday_Wages_OTHour = 100;
                        Ingress.MainWindow.gRestday_Wages_DiffOTHour = 100;
                        Ingress.MainWindow.gOffday_Wages_WorkHour = 100;
                        Ingress.MainWindow.gOffday_Wages_OTHour = 100;
                        Ingress.MainWindow.gOffday_Wages_DiffOTHour = 100;
                        Ingress.MainWindow.gHoliday_Wages_WorkHour = 100;
                        Ingress.MainWindow.gHoliday_Wages_OTHour = 100;
                        Ingress.MainWindow.gHoliday_Wages_DiffOTHour = 100;
                    }
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDayTypeContent(string dayTypeCode)
        {
            // Maps the one-letter codes W, H, R and O to the loaded names. Any other code,
            // including null, matches no case and yields an empty string.
            switch (dayTypeCode)
            {
                case "W": return Ingress.MainWindow.gContentWorkday;
                case "H": return Ingress.MainWindow.gContentHoliday;
                case "R": return Ingress.MainWindow.gContentRestday;
                case "O": return Ingress.MainWindow.gContentOffday;
            }
            return "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FingerPrintDbPath()
        {
            try
            {
                // The trimmed value is returned as given, relative or absolute. A blank or missing
                // setting falls through to RMSDB.mdb under SystemSettings.StartupPath.
                string s = System.Configuration.ConfigurationManager.AppSettings["FingerPrintDbPath"].ToString().Trim();
                if (s != "")
                {
                    return s;
                }
            }
            catch { }
            return AppLib.IngressLib.SystemSettings.StartupPath + "\\RMSDB.mdb";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FingerPrintDbPathAbsolute()
        {
            try
            {
                // Always prefixes the WinForms startup path to the setting, with no blank check,
                // so an empty setting yields just the folder plus a backslash. Only an exception,
                // such as a missing key, gives the RMSDB.mdb path under the AppDomain base
                // directory.
                return System.Windows.Forms.Application.StartupPath + "\\" + System.Configuration.ConfigurationManager.AppSettings["FingerPrintDbPath"].ToString().Trim();
            }
            catch
            {
                return System.AppDomain.CurrentDomain.BaseDirectory + "\\RMSDB.mdb";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SqlTracing()
        {
            try
            {
                // Only a trimmed value of exactly "1" enables tracing. Anything else, or a missing
                // key, returns false.
                string s = System.Configuration.ConfigurationManager.AppSettings["SqlTracing"].ToString().Trim();
                if (s == "1")
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool EnableTimeAttendance()
        {
            try
            {
                // Same rule as SqlTracing: only a trimmed "1" returns true.
                string s = System.Configuration.ConfigurationManager.AppSettings["EnableTimeAttendance"].ToString().Trim();
                if (s == "1")
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EmployeeProfileDefaultPath()
        {
            try
            {
                // Returns the trimmed setting, or an empty string when the key is missing.
                return System.Configuration.ConfigurationManager.AppSettings["EmployeeProfileDefaultPath"].ToString().Trim();
            }
            catch { }
            return "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FindRowByFirstColumnValue(DevExpress.Xpf.Grid.GridControl dtgv, string cellStringValue)
        {
            int nRow = -1;
            try
            {
                // Walks visible rows in display order and skips group rows. It compares the
                // display text of the EMPLOYEEID column exactly and case-sensitively, and returns
                // the first matching row handle. It returns -1 when nothing matches or an
                // exception occurs.
                for (int i = 0; i < dtgv.VisibleRowCount; i++)
                {
                    int rHandle = dtgv.GetRowHandleByVisibleIndex(i);
                    if (!dtgv.IsGroupRowHandle(rHandle))
                    {
                        if (dtgv.GetCellDisplayText(rHandle, "EMPLOYEEID").Equals(cellStringValue))
                        {
                            nRow = rHandle;
                            break;
                        }
                    }
                }
            }
            catch { }
            return nRow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FindRowByCompleteGroupName(DevExpress.Xpf.Grid.GridControl dtgv, string groupName)
        {
            int nRow = -1;
            try
            {
                string s1 = groupName;
                // A group name wider than 110 px in Tahoma 9 loses its last three characters
                // before matching. The prefix match then still succeeds when the displayed name
                // differs from groupName only in its ending.
                if (GetStringWidthInPixel(groupName, new System.Drawing.Font("Tahoma", 9)) > 110)
                {
                    s1 = groupName.Remove(groupName.Length - 3);
                }

                for (int i = 0; i < dtgv.VisibleRowCount; i++)
                {
                    int rHandle = dtgv.GetRowHandleByVisibleIndex(i);
                    if (!dtgv.IsGroupRowHandle(rHandle))
                    {
                        // Group rows here are data rows whose GROUPID is "-1". A null GROUPID
                        // makes ToString throw, which the catch turns into -1.
                        if (dtgv.GetCellValue(rHandle, "GROUPID").ToString().Equals("-1") &&
                            dtgv.GetCellDisplayText(rHandle, "EMPLOYEENAME").StartsWith(s1))
                        {
                            nRow = rHandle;
                            break;
                        }
                    }
                }
            }
            catch { }
            return nRow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TrimStringLengthInPixel(string s, int l)
        {
            try
            {
                // An empty or whitespace-only string returns empty. A null string throws here, is
                // caught, and null is returned.
                if (s.Trim() == string.Empty) return string.Empty;

                int maxWidth = 0;
                // The allowed width grows in tiers above l. For example, l=80 gives 100, l=100
                // gives 130 and l=150 gives 195.
                if (l < 90) maxWidth = l + 20;
                else if (l < 120) maxWidth = l + 30;
                else maxWidth = l + 45;

                // Measured in Verdana 9, a different font from the Tahoma 9 used by
                // FindRowByCompleteGroupName.
                int w = GetStringWidthInPixel(s, new Font("Verdana", 9));
                if (w <= maxWidth)
                {
                    return s;
                }
                else
                {
                    // Removes one character at a time, trimming any exposed trailing spaces, until
                    // the text fits within maxWidth minus 15 px, which leaves room for the "..."
                    // appended next. With l=100 the text is cut to at most 115 px.
                    while (w > maxWidth - 15)
                    {
                        s = s.Remove(s.Length - 1).Trim();
                        w = GetStringWidthInPixel(s, new Font("Verdana", 9));
                    }
                    s = s + "...";
                }
            }
            catch { }

            // On an exception the partly trimmed value of s is returned, without the ellipsis.
            return s;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetStringWidthInPixel(string text, System.Drawing.Font f)
        {
            // Returns the GDI+ pixel width of the text as rendered by WinForms TextRenderer in
            // font f. Callers create a new Font for each call.
            return System.Windows.Forms.TextRenderer.MeasureText(text, f).Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Imaging.BitmapImage Base64StringToImage(string st)
        {
            try
            {
                // Invalid Base64 throws FormatException, and bytes that are not a decodable image
                // throw during initialization. Both are caught and return null.
                byte[] b = Convert.FromBase64String(st);
                MemoryStream ms = new MemoryStream();
                ms.Write(b, 0, b.Length);
                // Write leaves the position at the end of the stream. Rewinding it is needed for
                // the image to read from the first byte.
                ms.Position = 0;
                System.Windows.Media.Imaging.BitmapImage bitmapSource = new System.Windows.Media.Imaging.BitmapImage();
                bitmapSource.BeginInit();
                bitmapSource.StreamSource = ms;
                // The stream is not disposed here, because the image was given it as its
                // StreamSource.
                bitmapSource.EndInit();

                return bitmapSource;
            }
            catch { return null; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddBackgroundBrushToHashtable(string c, string slbCode)
        {
            try
            {
                // The key has the form "slbCode.c", and the brush is built from the colour c.
                // An existing entry is replaced, so calling this again for a key refreshes it
                // instead of throwing on a duplicate Add.
                string key = slbCode + "." + c;
                // Any exception, including one from ToBrush, is swallowed and leaves the brush
                // table unchanged.
                System.Windows.Media.SolidColorBrush newBshList = ToBrush(c);
                System.Windows.Media.SolidColorBrush oldBshList = null;

                if (Ingress.MainWindow.BackgroundColor.TryGetValue(key, out oldBshList))
                {
                    Ingress.MainWindow.BackgroundColor[key] = newBshList;
                }
                else
                {
                    Ingress.MainWindow.BackgroundColor.Add(key, newBshList);
                }
            }
            catch { }
        }
    }
}
