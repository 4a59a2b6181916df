/*
 * Static helpers for the Ingress screens that build lookup lists, parse and reformat
 * space-separated date/time text, map codes to WPF brushes or colors, and read cell text from a
 * DevExpress grid. Every method is stateless and either returns a fresh list or a value; none of
 * them throws, because each parsing or conversion step sits inside a try/catch that falls back to
 * an empty string, null, or white. The day-type lists and timesheet brushes read MainWindow's
 * static content and color fields at call time, so they return whatever those fields hold at that
 * moment. The two public flags are the only mutable state kept here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Ingress
{
    partial class Common
    {
        /// <summary>The device SDK was closed: the next click on the main window's ribbon asks for a reset (IsReset).</summary>
        public static bool SDKClose;
        public static bool IsReset;

        /// <summary>
        /// Builds a new list each call that pairs a code string (sValue) with display text.
        /// Multi-part labels are separate localized strings joined with "|", so a caller splitting
        /// on "|" gets the parts back. Entries appear in insertion order, not numeric order: "8"
        /// sits between "2" and "3", and the 1001–1014 block follows "9".
        /// </summary>
        public static List<Access.ListHolder> GetListSSLTag()
        {
            var lstHolder = new List<Access.ListHolder>();

            lstHolder.Add(new Access.ListHolder { sValue = "1", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("WorkingClock2") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("WorkingDay") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("ShiftWorking") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("1Shift") });
            lstHolder.Add(new Access.ListHolder { sValue = "2", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Int24") });
            lstHolder.Add(new Access.ListHolder { sValue = "8", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Up7") });
            lstHolder.Add(new Access.ListHolder { sValue = "3", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("2short") });
            lstHolder.Add(new Access.ListHolder { sValue = "4", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("ContinueWS") });
            lstHolder.Add(new Access.ListHolder { sValue = "5", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Shift1") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("ShiftWorking") });
            lstHolder.Add(new Access.ListHolder { sValue = "6", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("ShiftContinuous") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("2Shifts") });
            lstHolder.Add(new Access.ListHolder { sValue = "7", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("ShiftContinuous") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("3Shifts") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("ShiftWorking") });
            lstHolder.Add(new Access.ListHolder { sValue = "9", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Class") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("1Shift") });
            var tmp = new Access.ListHolder { sValue = "1001", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("ShiftWorking") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("2Shifts") };
            lstHolder.Add(tmp);
            lstHolder.Add(new Access.ListHolder { sValue = "1002", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("ShiftWorking") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("3Shifts") });
            lstHolder.Add(new Access.ListHolder { sValue = "1003", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("ShiftContinuous") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("4Shifts") });
            lstHolder.Add(new Access.ListHolder { sValue = "1004", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Shortened") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("2Shifts") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("ShiftWorking") });
            lstHolder.Add(new Access.ListHolder { sValue = "1005", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Int24") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("4Shifts") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("ShiftContinuous") });
            lstHolder.Add(new Access.ListHolder { sValue = "1006", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Inter24") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("5Shifts") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("ShiftContinuous") });
            lstHolder.Add(new Access.ListHolder { sValue = "1007", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("ShiftWorking") });
            lstHolder.Add(new Access.ListHolder { sValue = "1008", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("ShiftWorking") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("4Shifts") });
            lstHolder.Add(new Access.ListHolder { sValue = "1009", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("ShiftWorking") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("5Shifts") });
            lstHolder.Add(new Access.ListHolder { sValue = "1010", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("ShiftContinuous") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("5Shifts") });
            lstHolder.Add(new Access.ListHolder { sValue = "1011", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Shortened") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("3Shifts") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("ShiftWorking") });
            lstHolder.Add(new Access.ListHolder { sValue = "1012", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Int24") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("2Shifts") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("ShiftContinuous") });
            lstHolder.Add(new Access.ListHolder { sValue = "1013", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Class") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("2Shifts") });
            lstHolder.Add(new Access.ListHolder { sValue = "1014", sDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("Inter24") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("4Shifts") + "|" + AppLib.lib.clsFuncs.PopulateMultilangual("ShiftContinuous") });
            return lstHolder;
        }

        /// <summary>
        /// Returns exactly two entries, codes "0" and "1", whose display text comes from
        /// ReturnStringHolidayFlag for the same number, so each code and its label stay matched.
        /// </summary>
        public static List<Access.ListHolder> GetListHoliday()
        {
            var lstHolder = new List<Access.ListHolder>();
            lstHolder.Add(new Access.ListHolder { sDisplay = AppLib.lib.clsFuncs.ReturnStringHolidayFlag(0), sValue = "0" });
            lstHolder.Add(new Access.ListHolder { sDisplay = AppLib.lib.clsFuncs.ReturnStringHolidayFlag(1), sValue = "1" });
            return lstHolder;
        }

        /// <summary>
        /// Splits on a single space, so repeated spaces produce empty tokens and change the token
        /// count: "x  y" yields ["x","","y"], which takes the three-token branch and returns "|y".
        /// A null sData throws inside the try and comes back as an empty string.
        /// </summary>
        public static string RetCashTimesheet(string sData)
        {
            var sRet = string.Empty;
            string[] sSplit;
            string sReturn;
            try
            {
                sSplit = sData.Split(' ');
                // With three tokens the first is dropped and the other two are joined with "|".
                // For example, "a b c" returns "b|c".
                if(sSplit.Length == 3)
                {
                    sReturn = sSplit[1] + "|" + sSplit[2];
                } else if(sSplit.Length == 2)
                {
                    // With two tokens, the input is returned whole when the second token is one of
                    // these two literal month names, and only the second token is returned
                    // otherwise.
                    if (sSplit[1] == "فروردین" || sSplit[1] == "اردیبهشت")
                    {
                        sReturn = sData;
                    } else
                    {
                        sReturn = sSplit[1];
                    }
                } else
                {
                    // One token, or four or more, returns the input unchanged.
                    sReturn = sData;
                }
            }
            catch
            {
                sReturn = sRet;
            }
            return sReturn;
        }

        /// <summary>
        /// Uses the same token-count dispatch as RetCashTimesheet. Instead of joining tokens, it
        /// parses the chosen text with Convert.ToDateTime using the current culture and formats it
        /// with GetToStringTimeFormat. Null input, or text that does not parse, returns an empty
        /// string.
        /// </summary>
        public static string ReturnTime(string sTime)
        {
            var sTimeReturn = string.Empty;
            string[] sTimes;
            DateTime dTime;
            string sReturn;

            try
            {
                sTimes = sTime.Split(' ');
                if(sTimes.Length == 3)
                {
                    // Three space-separated tokens: the last two are rejoined with " " before parsing. If the
                    // text does not parse, the catch below returns an empty string instead of
                    // throwing.
                    dTime = Convert.ToDateTime(sTimes[1] + " " + sTimes[2]);
                    sReturn = dTime.ToString(AppLib.lib.clsFuncs.GetToStringTimeFormat());
                } else if(sTimes.Length == 2)
                {
                    // When the second token is one of these two month names, the whole two-token
                    // string is parsed rather than the second token alone, which mirrors
                    // RetCashTimesheet.
                    if (sTimes[1] == "فروردین" || sTimes[1] == "اردیبهشت")
                    {
                        dTime = Convert.ToDateTime(sTime);
                        sReturn = dTime.ToString(AppLib.lib.clsFuncs.GetToStringTimeFormat());
                    } else
                    {
                        dTime = Convert.ToDateTime(sTimes[1]);
                        sReturn = dTime.ToString(AppLib.lib.clsFuncs.GetToStringTimeFormat());
                    }
                } else
                {
                    // One token, or four or more, is parsed as the whole string. An input with
                    // four or more tokens usually fails to parse and so yields an empty string.
                    dTime = Convert.ToDateTime(sTime);
                    sReturn = dTime.ToString(AppLib.lib.clsFuncs.GetToStringTimeFormat());
                }
            }
            catch
            {
                sReturn = sTimeReturn;
            }
            return sReturn;
        }

        /// <summary>
        /// When bEmpty is true, a blank entry is inserted at index 0 so the other four shift down
        /// by one; callers that index into the list must allow for this. fDayType comes from
        /// MainWindow's static content fields, and sDayType is a fixed English label.
        /// </summary>
        public static List<AppLib.model.DayType> GetListDayTypeForTimeHub(Boolean bEmpty)
        {
            var sReturn = new List<AppLib.model.DayType>();
            if (bEmpty) sReturn.Add(new AppLib.model.DayType { fDayType = "", sDayType = "" });
            sReturn.Add(new AppLib.model.DayType { fDayType = Ingress.MainWindow.gContentWorkday, sDayType = "Work day" });
            sReturn.Add(new AppLib.model.DayType { fDayType = Ingress.MainWindow.gContentRestday, sDayType= "Rest day" });
            sReturn.Add(new AppLib.model.DayType { fDayType = Ingress.MainWindow.gContentOffday, sDayType = "Off day" });
            sReturn.Add(new AppLib.model.DayType { fDayType = Ingress.MainWindow.gContentHoliday, sDayType= "Holiday" });
            return sReturn;
        }

        /// <summary>
        /// Has the same shape and bEmpty behavior as the TimeHub list, but omits the Holiday entry,
        /// so it holds three entries, or four with the blank one.
        /// </summary>
        public static List<AppLib.model.DayType> GetListDayTypeForTimesheet(Boolean bEmpty)
        {
            var sReturn = new List<AppLib.model.DayType>();
            if (bEmpty) sReturn.Add(new AppLib.model.DayType { fDayType = "", sDayType = "" });
            sReturn.Add(new AppLib.model.DayType { fDayType = Ingress.MainWindow.gContentWorkday, sDayType = "Work day" });
            sReturn.Add(new AppLib.model.DayType { fDayType = Ingress.MainWindow.gContentRestday, sDayType = "Rest day" });
            sReturn.Add(new AppLib.model.DayType { fDayType = Ingress.MainWindow.gContentOffday, sDayType = "Off day" });
            return sReturn;
        }

        /// <summary>
        /// Maps codes 0–9 to a brush. Empty text, code 0, any code outside 1–9, or a failed
        /// conversion in ToInt all return null, so callers must accept a null brush. For example,
        /// "4" returns Blue and "12" returns null.
        /// </summary>
        public static SolidColorBrush ReturnSolidColorBrush(string sText)
        {
            if (string.IsNullOrEmpty(sText)) return null;
            else
            {
                try
                {
                    switch (AppLib.lib.clsCommon.ToInt(sText))
                    {
                        case 0:
                            return null;
                        case 1:
                            return Brushes.DarkGray; 
                        case 2:
                            return Brushes.Violet;
                        case 3:
                            return Brushes.Aqua; 
                        case 4:
                            return Brushes.Blue; 
                        case 5:
                            return Brushes.LightGreen;                
                        case 6:
                            return Brushes.Green; 
                        case 7:
                            return Brushes.Yellow; 
                        case 8:
                            return Brushes.Orange;  
                        case 9:
                            return Brushes.Red;
                        default:
                            return null;
                    }
                } catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Matches the type code exactly and is case-sensitive, so "wd" returns null. A null sType
        /// falls through to default and returns null rather than throwing. Most codes return
        /// MainWindow's current static color fields; "LT" always returns black.
        /// </summary>
        public static SolidColorBrush ReturnSolidColorBrushForTimsheet(string sType)
        {
            try
            {
                switch (sType)
                {
                    case "WD":
                        return MainWindow.gColorWorkday;
                    case "RD":
                        return MainWindow.gColorRestday;
                    case "OD":
                        return MainWindow.gColorOffday;
                    case "H":
                        return MainWindow.gColorHoliday;
                    case "L":
                        return MainWindow.gColorLeaveType;
                    case "LT":
                        return Brushes.Black;
                    default:
                        return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same 1–9 mapping as ReturnSolidColorBrush but returns a Color struct. Color
        /// cannot be null, so every case where the brush method returns null returns White here
        /// instead: empty text, 0, out-of-range codes, and conversion failures.
        /// </summary>
        public static Color ReturnColorBrush(string sText)
        {
            if (string.IsNullOrEmpty(sText)) return Colors.White;
            else
            {
                try
                {
                    switch (AppLib.lib.clsCommon.ToInt(sText))
                    {
                        case 0:
                            return Colors.White;
                        case 1:
                            return Colors.DarkGray;
                        case 2:
                            return Colors.Violet;
                        case 3:
                            return Colors.Aqua;
                        case 4:
                            return Colors.Blue;
                        case 5:
                            return Colors.LightGreen;
                        case 6:
                            return Colors.Green;
                        case 7:
                            return Colors.Yellow;
                        case 8:
                            return Colors.Orange;
                        case 9:
                            return Colors.Red;
                        default:
                            return Colors.White;
                    }
                }
                catch
                {
                    return Colors.White;
                }
            }
        }

        /// <summary>
        /// Passes nRow as the row handle and sColumnName as the field name to GetCellDisplayText.
        /// </summary>
        public static string GetCellValue(int nRow, string sColumnName, DevExpress.Xpf.Grid.GridControl gridControl)
        {
            var sGet = string.Empty;
            try
            {
                sGet = gridControl.GetCellDisplayText(nRow, sColumnName).ToString();
                // Blank display text is reported as "0", so a caller that converts the result to a
                // number gets zero for an empty cell.
                if (sGet == "")
                {
                    return "0";
                } else
                {
                    return sGet;
                }
            }
            catch
            {
                // On an exception, sGet has not been reassigned and is still empty, so a failed
                // read returns "" while a blank cell returns "0". Callers can tell the two cases
                // apart by this difference.
                return sGet;
            }
        }
    }
}
