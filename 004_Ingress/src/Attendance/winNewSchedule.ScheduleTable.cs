/*
 * Builds the window's three-year monthly roster table from a weekly pattern. It first replaces
 * dtWeeklyRosterCalendar with a new DataTable that has two key columns and five groups of 31
 * per-day columns. It adds one row per month, from January of the current year to December two
 * years later, and marks the day cells that a shorter month lacks. It then splits three
 * comma-separated strings into a name per weekday, a number per weekday and a set of day and week
 * flags. Each calendar day of each row is filled from its weekday, and one chosen weekday can be
 * set to an Off message in selected weeks or read from the weekly grid. Any exception stops the
 * fill and is only written to the error log.
 */
using DevExpress.Xpf.Core;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

using AppLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;

using DevExpress.Xpf.Docking;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winNewSchedule.xaml
    /// </summary>
    public partial class winNewSchedule: DXWindow
    {
        /// <summary>
        /// strWName and strWHF each need at least seven comma-separated entries, ordered Sunday to
        /// Saturday, and strFlag needs at least six: a weekday number followed by five week flags.
        /// </summary>
        void NewSchedule(string strWHF, string strWName, string strFlag)
        {
            try
            {
                // dayOfWeek is set from the first flag entry. It uses the same numbering as
                // DayOfWeek, Sunday 0 through Saturday 6, so that it can be compared with each
                // date's weekday.
                int dayOfWeek = 0;
                int year = DateTime.Now.Year;
                int sunday = 0;
                // These constants are used as grid row handles in grdAutoSchedule, so grid rows 0
                // to 6 are read as Sunday to Saturday.
                int monday = 1;
                int tuesday = 2;
                int wednesday = 3;
                int thursday = 4;
                int friday = 5;
                int saturday = 6;
                // week1 to week5 are later set from flags 1 to 5; a value of 1 marks that week of
                // the month as off for the chosen weekday.
                int week1 = 0;
                int week2 = 0;
                int week3 = 0;
                int week4 = 0;
                int week5 = 0;

                // The field is replaced, not cleared, so a table built by an earlier call is
                // dropped and every call starts with 36 fresh rows.
                dtWeeklyRosterCalendar = new DataTable();
                {
                    dtWeeklyRosterCalendar.Columns.Add(Msgs.GetMsg(1536)); //"Schedule ID"
                    dtWeeklyRosterCalendar.Columns.Add(Msgs.GetMsg(1537)); //"Work Schedule"
                    // Each per-day group has one column for each day 1 to 31, named by its message
                    // prefix plus the day number. For example, day 15 is the prefix followed by
                    // "15". All rows have all 31 columns whatever the month's length.
                    for (int i = 1; i <= 31; i++) dtWeeklyRosterCalendar.Columns.Add(Msgs.GetMsg(1538)+ i.ToString()); //"dayInSche"
                    for (int i = 1; i <= 31; i++) dtWeeklyRosterCalendar.Columns.Add(Msgs.GetMsg(1539) + i.ToString()); //"TimeIn"
                    for (int i = 1; i <= 31; i++) dtWeeklyRosterCalendar.Columns.Add(Msgs.GetMsg(1540) + i.ToString()); //"TimeOut"
                    for (int i = 1; i <= 31; i++) dtWeeklyRosterCalendar.Columns.Add(Msgs.GetMsg(1541) + i.ToString()); //"LunchStart"
                    for (int i = 1; i <= 31; i++) dtWeeklyRosterCalendar.Columns.Add(Msgs.GetMsg(1542) + i.ToString()); //"LunchEnd"

                    // The outer loop runs three years, the current year and the next two. The
                    // inner loop runs twelve zero-based months, so rows are added in
                    // year-then-month order. The second loop depends on that order.
                    for (int y = year; y <= (year + 2); y++)
                    {
                        for (int i = 0; i < 12; i++)
                        {
                            switch (i)
                            {
                                // Zero-based indexes 3, 5, 8 and 10 are April, June, September and
                                // November, the 30-day months. Each row marks one cell, so the
                                // number of marked cells is 31 minus the month's length.
                                case 3:
                                case 5:
                                case 8:
                                case 10:
                                    DataRow row3 = dtWeeklyRosterCalendar.NewRow();
                                    {
                                        // ScheduleID holds the year and WorkSchedule holds the
                                        // month number from 1 to 12. For example, y = current year
                                        // and i = 3 gives month 4.
                                        row3["ScheduleID"] = y;
                                        row3["WorkSchedule"] = (i + 1);
                                        row3["D30"] = Msgs.GetMsg(1543);
                                        dtWeeklyRosterCalendar.Rows.Add(row3);
                                        // This break leaves the switch, so each month index adds
                                        // exactly one row.
                                        break;
                                    }
                                default:
                                    // February counts as a leap month when the year is divisible
                                    // by four. Two cells, D29 and D30, are marked because the
                                    // month has 29 days.
                                    if (i == 1 && y % 4 == 0)
                                    {
                                        DataRow row1 = dtWeeklyRosterCalendar.NewRow();
                                        {
                                            row1["ScheduleID"] = y;
                                            row1["WorkSchedule"] = (i + 1);
                                            row1["D29"] = Msgs.GetMsg(1544);
                                            row1["D30"] = Msgs.GetMsg(1544);
                                            dtWeeklyRosterCalendar.Rows.Add(row1);
                                            break;
                                        }
                                    }
                                    else if(i == 1 && y % 4 != 0)
                                    {
                                        // A non-leap February has 28 days, so three cells, D28 to
                                        // D30, get their own marker messages.
                                        DataRow row1 = dtWeeklyRosterCalendar.NewRow();
                                        {
                                            row1["ScheduleID"] = y;
                                            row1["WorkSchedule"] = (i + 1);
                                            row1["D28"] = Msgs.GetMsg(1545);
                                            row1["D29"] = Msgs.GetMsg(1546);
                                            row1["D30"] = Msgs.GetMsg(1547);
                                            dtWeeklyRosterCalendar.Rows.Add(row1);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        //row ครบ 31 วัน
                                        DataRow row = dtWeeklyRosterCalendar.NewRow();
                                        {
                                            // The 31-day months and a leap or non-leap February
                                            // are the only other cases, and these 31-day rows get
                                            // no marker cells.
                                            row["ScheduleID"] = y;
                                            row["WorkSchedule"] = (i + 1);
                                            dtWeeklyRosterCalendar.Rows.Add(row);
                                            break;
                                        }
                                    }

                            }

                        }
                    }

                }
                // An empty argument leaves its array null. The indexing below then throws, and the
                // method ends in the catch block with the table built but not filled.
                string[] str = strWName != string.Empty ? strWName.Split(',') : null;
                string[] strAuto = strWHF != string.Empty ? strWHF.Split(',') : null;
                string[] strFLAG = strFlag != string.Empty ? strFlag.Split(',') : null;

                // Sun to Sat start as the passed names and persist across the whole loop. Only the
                // chosen weekday's variable is ever reassigned, and its new value then carries
                // over to later dates of that weekday.
                string Sun = str[0];
                string Mon = str[1];
                string Tus = str[2];
                string Wen = str[3];
                string Thu = str[4];
                string Fri = str[5];
                string Sat = str[6];
                // The numbers for each weekday are parsed once here through clsCommon.ToInt and
                // written unchanged to every date that falls on that weekday.
                int intSun = clsCommon.ToInt(strAuto[0]);
                int intMon = clsCommon.ToInt(strAuto[1]);
                int intTus = clsCommon.ToInt(strAuto[2]);
                int intWen = clsCommon.ToInt(strAuto[3]);
                int intThu = clsCommon.ToInt(strAuto[4]);
                int intFri = clsCommon.ToInt(strAuto[5]);
                int intSat = clsCommon.ToInt(strAuto[6]);
                dayOfWeek = clsCommon.ToInt(strFLAG[0]);
                week1 = clsCommon.ToInt(strFLAG[1]);
                week2 = clsCommon.ToInt(strFLAG[2]);
                week3 = clsCommon.ToInt(strFLAG[3]);
                week4 = clsCommon.ToInt(strFLAG[4]);
                week5 = clsCommon.ToInt(strFLAG[5]);

                int daysomth = 0;
                int month = 0;

                // Rows are visited in the same order they were added, so the running month and
                // year counters match each row's ScheduleID and WorkSchedule without reading them.
                foreach (DataRow dr in dtWeeklyRosterCalendar.Rows)
                {
                    // When the counter wraps from 12 back to 0, the year advances. That moves from
                    // the twelfth row of one year to the January row of the next.
                    if (month == 12)
                    {
                        month = 0;
                        year = year + 1;
                    }
                    // The day loop runs only to the month's length from
                    // SystemSettings.CurrentCalendar. In a 30-day month, the day 31 cells in each
                    // group are not written by this loop.
                    daysomth = SystemSettings.CurrentCalendar.GetDaysInMonth(year, month + 1);
                    for (int i = 1; i <= daysomth; i++)
                    {
                        // The date is built from the counters through
                        // clsFuncs.Convert_ToActualDateTime. Its weekday and week of the month
                        // decide which case and flags apply.
                        DateTime curTime = clsFuncs.Convert_ToActualDateTime(year, month + 1, i);
                        // Casting DayOfWeek gives Sunday 0 through Saturday 6, the values of the
                        // case labels below.
                        int dow = Convert.ToInt32(curTime.DayOfWeek);
                        // Only week numbers 1 to 5 from Function.GetWeekOfMonth are tested against
                        // the flags. Any other result takes the grid branch.
                        int woym = Function.GetWeekOfMonth(curTime);

                        switch (dow)
                        {
                            // Sunday
                            case 0:
                                // Only the flagged weekday can change its name, and every other
                                // weekday keeps its strWName entry for every date.
                                if (dow == dayOfWeek)
                                {
                                    // Because && binds tighter than ||, each week-and-flag pair is
                                    // tested on its own. For example, strFlag "6,0,1,0,1,0" turns
                                    // Saturdays in weeks 2 and 4 to Off, while Saturdays in weeks
                                    // 1, 3 and 5 take the grid value.
                                    if (woym == 1 && week1 == 1 || woym == 2 && week2 == 1 || woym == 3 && week3 == 1 || woym == 4 && week4 == 1 || woym == 5 && week5 == 1)
                                    {
                                        Sun = Msgs.GetMsg(1548); //"Off"
                                    }
                                    else
                                    {
                                        // The value is read only when the cell's display text in
                                        // grid row 0 is not empty. Otherwise Sun keeps its last
                                        // value. That value can be Off from an earlier flagged
                                        // week, so week 3 stays Off after week 2 when the grid
                                        // cell is empty.
                                        Sun = (pnlRosterExpWeekly.grdAutoSchedule.GetCellDisplayText(sunday, Msgs.GetMsg(1549)).ToString() != "" ? pnlRosterExpWeekly.grdAutoSchedule.GetCellValue(sunday, Msgs.GetMsg(1550)).ToString() : Sun);
                                    }
                                }
                                // A nonzero weekday number is stored in that day's cell, and zero
                                // clears the cell.
                                if (intSun != 0)
                                    dr[Msgs.GetMsg(1551) + i.ToString()] = intSun;
                                else
                                    dr[Msgs.GetMsg(1552) + i.ToString()] = null;
                                // The name is written only when the checked cell does not already
                                // hold the comparison message, so a cell holding that message
                                // keeps its content.
                                if (dr[Msgs.GetMsg(1553) + i.ToString()].ToString() != Msgs.GetMsg(1554)) dr[Msgs.GetMsg(1555) + i.ToString()] = Sun;
                                // A further per-day cell is set to 0 on every date, whatever the
                                // weekday or flags.
                                dr[Msgs.GetMsg(1556) + i.ToString()] = 0;
                                break;
                            // Monday
                            case 1:
                                // Monday follows the same steps as Sunday, using grid row 1, Mon
                                // and intMon.
                                if (dow == dayOfWeek)
                                {
                                    if (woym == 1 && week1 == 1 || woym == 2 && week2 == 1 || woym == 3 && week3 == 1 || woym == 4 && week4 == 1 || woym == 5 && week5 == 1)
                                    {
                                        Mon = Msgs.GetMsg(1557); //"Off"
                                    }
                                    else
                                    {
                                        Mon = (pnlRosterExpWeekly.grdAutoSchedule.GetCellDisplayText(monday, Msgs.GetMsg(1558)).ToString() != "" ? pnlRosterExpWeekly.grdAutoSchedule.GetCellValue(monday, Msgs.GetMsg(1559)).ToString() : Mon);
                                    }
                                }
                                if (intMon != 0)
                                    dr[Msgs.GetMsg(1560) + i.ToString()] = intMon;
                                else
                                    dr[Msgs.GetMsg(1561) + i.ToString()] = "";
                                if (dr[Msgs.GetMsg(1562) + i.ToString()].ToString() != Msgs.GetMsg(1563)) dr[Msgs.GetMsg(1564) + i.ToString()] = Mon;
                                dr[Msgs.GetMsg(1565) + i.ToString()] = 0;
                                break;
                            // Tuesday
                            case 2:
                                // Tuesday follows the Sunday steps with grid row 2, Tus and
                                // intTus.
                                if (dow == dayOfWeek)
                                {
                                    if (woym == 1 && week1 == 1 || woym == 2 && week2 == 1 || woym == 3 && week3 == 1 || woym == 4 && week4 == 1 || woym == 5 && week5 == 1)
                                    {
                                        Tus = Msgs.GetMsg(1566); //"Off"
                                    }
                                    else
                                    {
                                        Tus = (pnlRosterExpWeekly.grdAutoSchedule.GetCellDisplayText(tuesday, Msgs.GetMsg(1567)).ToString() != "" ? pnlRosterExpWeekly.grdAutoSchedule.GetCellValue(tuesday, Msgs.GetMsg(1568)).ToString() : Tus);
                                    }
                                }
                                if (intTus != 0)
                                    dr[Msgs.GetMsg(1569) + i.ToString()] = intTus;
                                else
                                    dr[Msgs.GetMsg(1570) + i.ToString()] = null;
                                if (dr[Msgs.GetMsg(1571) + i.ToString()].ToString() != Msgs.GetMsg(1572)) dr[Msgs.GetMsg(1573) + i.ToString()] = Tus;
                                dr[Msgs.GetMsg(1574) + i.ToString()] = 0;
                                break;
                            // Wednesday
                            case 3:
                                // Wednesday follows the Sunday steps with grid row 3, Wen and
                                // intWen.
                                if (dow == dayOfWeek)
                                {
                                    if (woym == 1 && week1 == 1 || woym == 2 && week2 == 1 || woym == 3 && week3 == 1 || woym == 4 && week4 == 1 || woym == 5 && week5 == 1)
                                    {
                                        Wen = Msgs.GetMsg(1575); //"Off"
                                    }
                                    else
                                    {
                                        Wen = (pnlRosterExpWeekly.grdAutoSchedule.GetCellDisplayText(wednesday, Msgs.GetMsg(1576)).ToString() != "" ? pnlRosterExpWeekly.grdAutoSchedule.GetCellValue(wednesday, Msgs.GetMsg(1577)).ToString() : Wen);
                                    }
                                }
                                if (intWen != 0)
                                    dr[Msgs.GetMsg(1578) + i.ToString()] = intWen;
                                else
                                    dr[Msgs.GetMsg(1579) + i.ToString()] = null;
                                if (dr[Msgs.GetMsg(1580) + i.ToString()].ToString() != Msgs.GetMsg(1581)) dr[Msgs.GetMsg(1582) + i.ToString()] = Wen;
                                dr[Msgs.GetMsg(1583) + i.ToString()] = 0;
                                break;
                            // Thursday
                            case 4:
                                // Thursday follows the Sunday steps with grid row 4, Thu and
                                // intThu.
                                if (dow == dayOfWeek)
                                {
                                    if (woym == 1 && week1 == 1 || woym == 2 && week2 == 1 || woym == 3 && week3 == 1 || woym == 4 && week4 == 1 || woym == 5 && week5 == 1)
                                    {
                                        Thu = Msgs.GetMsg(1584); //"Off"
                                    }
                                    else
                                    {
                                        Thu = (pnlRosterExpWeekly.grdAutoSchedule.GetCellDisplayText(thursday, Msgs.GetMsg(1585)).ToString() != "" ? pnlRosterExpWeekly.grdAutoSchedule.GetCellValue(thursday, Msgs.GetMsg(1586)).ToString() : Thu);
                                    }
                                }
                                if (intThu != 0)
                                    dr[Msgs.GetMsg(1587) + i.ToString()] = intThu;
                                else
                                    dr[Msgs.GetMsg(1588) + i.ToString()] = null;
                                if (dr[Msgs.GetMsg(1589) + i.ToString()].ToString() != Msgs.GetMsg(1590)) dr[Msgs.GetMsg(1591) + i.ToString()] = Thu;
                                dr[Msgs.GetMsg(1592) + i.ToString()] = 0;
                                break;
                            // Friday
                            case 5:
                                // Friday follows the Sunday steps with grid row 5, Fri and intFri.
                                if (dow == dayOfWeek)
                                {
                                    if (woym == 1 && week1 == 1 || woym == 2 && week2 == 1 || woym == 3 && week3 == 1 || woym == 4 && week4 == 1 || woym == 5 && week5 == 1)
                                    {
                                        Fri = Msgs.GetMsg(1593); //"Off"
                                    }
                                    else
                                    {
                                        Fri = (pnlRosterExpWeekly.grdAutoSchedule.GetCellDisplayText(friday, Msgs.GetMsg(1594)).ToString() != "" ? pnlRosterExpWeekly.grdAutoSchedule.GetCellValue(friday, Msgs.GetMsg(1595)).ToString() : Fri);
                                    }
                                }
                                if (intFri != 0)
                                    dr[Msgs.GetMsg(1596) + i.ToString()] = intFri;
                                else
                                    dr[Msgs.GetMsg(1597) + i.ToString()] = null;
                                if (dr[Msgs.GetMsg(1598) + i.ToString()].ToString() != Msgs.GetMsg(1599)) dr[Msgs.GetMsg(1600) + i.ToString()] = Fri;
                                dr[Msgs.GetMsg(1601) + i.ToString()] = 0;
                                break;
                            // Saturday
                            case 6:
                                // Saturday follows the Sunday steps with grid row 6, Sat and
                                // intSat.
                                if (dow == dayOfWeek)
                                {
                                    if (woym == 1 && week1 == 1 || woym == 2 && week2 == 1 || woym == 3 && week3 == 1 || woym == 4 && week4 == 1 || woym == 5 && week5 == 1)
                                    {
                                        Sat = Msgs.GetMsg(1602); //"Off"
                                    }
                                    else
                                    {
                                        Sat = (pnlRosterExpWeekly.grdAutoSchedule.GetCellDisplayText(saturday, Msgs.GetMsg(1603)).ToString() != "" ? pnlRosterExpWeekly.grdAutoSchedule.GetCellValue(saturday, Msgs.GetMsg(1604)).ToString() : Sat);
                                    }
                                }
                                if (intSat != 0)
                                    dr[Msgs.GetMsg(1605) + i.ToString()] = intSat;
                                else
                                    dr[Msgs.GetMsg(1606) + i.ToString()] = null;
                                if (dr[Msgs.GetMsg(1607) + i.ToString()].ToString() != Msgs.GetMsg(1608)) dr[Msgs.GetMsg(1609) + i.ToString()] = Sat;
                                dr[Msgs.GetMsg(1610) + i.ToString()] = 0;
                                break;
                            default:
                                break;
                        }

                    }
                    // The month counter advances once per row, after all of that row's days are
                    // written.
                    month++;

                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. Rows are changed in place, so the
                // table keeps any days filled before the failure.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Msgs.GetMsg(1612), Msgs.GetMsg(1614), ex.ToString()); //". From FNS = " //Method/Function = //Ingress Module = //Message = //Parameter = //StackTrace =
            }
        }

    }
}
