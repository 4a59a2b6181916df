/*
 * Sets the display text and language-dependent sizing for the flexi attendance schedule panel.
 * Fixed English captions are passed through AppLib.lib.clsFuncs.PopulateMultilangual, and for a
 * few text blocks so is the text they already hold. The returned strings go to labels, tab
 * headers, a group box, grid column headers, check boxes and buttons. Some captions are copied
 * straight from static MainWindow strings instead, and several get a fixed English example line
 * added after the call. Font sizes and the schedule row height are then chosen from
 * SystemSettings.LanguageCode, and the shared MainWindow.layoutPanel_Inner caption is changed as
 * well.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Text.RegularExpressions;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

using AppLib;
using System.Diagnostics;

namespace Ingress.Attendance
{
    public partial class pnlScheduleFlexi : System.Windows.Controls.UserControl
    {

        #region multiLanguage

        /// <summary>
        /// Only assigns to properties and reads no input values, so it can run before any schedule
        /// data is loaded. Repeating it overwrites each caption and size, except for the text
        /// blocks whose own Text is fed back in.
        /// </summary>
        private void PopulateMultilangual()
        {
            // MainWindow.layoutPanel_Inner is reached through the MainWindow type rather than
            // through this control, so the caption change shows on the main layout panel and stays
            // there until other code sets it again.
            MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Attendance Schedule");

            // These five text blocks pass in their current Text rather than a literal, so the
            // result depends on what the control holds when this runs. A second call feeds the
            // string returned by the first call back in.
            this.tblScheduleID.Text = AppLib.lib.clsFuncs.PopulateMultilangual(this.tblScheduleID.Text);
            this.tblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual(this.tblName.Text);
            this.tblDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual(this.tblDesc.Text);
            this.tblWork.Text = AppLib.lib.clsFuncs.PopulateMultilangual(this.tblWork.Text);
            this.tblPayClass.Text = AppLib.lib.clsFuncs.PopulateMultilangual(this.tblPayClass.Text);

            // The tab headers take the returned string and then pass it through the AddNewLines
            // extension. The group box header and the other captions below do not.
            this.dXTabItem1.Header = AppLib.lib.clsFuncs.PopulateMultilangual("One day Time Table").AddNewLines();
            this.dXTabItem3.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Exclude Time Table (What not include)").AddNewLines();
            this.dXTabItem4.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Round Punch").AddNewLines();
            this.dXTabItem5.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Add Break Time").AddNewLines();
            this.dXTabItem6.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Special Need").AddNewLines();

            this.groupBox1.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Round Work Table (Round Punch)");

            // Grid column headers are set through a header template built by
            // ControlInvoker.CreateHeaderTemplate, not through a plain string. The same approach
            // must be used to change them later.
            this.grcWeekday.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Weekday"));
            this.grcDayType.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Day Type"));
            // The six punch columns alternate between the MainWindow in-name and out-name strings
            // (In, Break, Resume, Out, OT, Done). This yields three in and three out headers,
            // taken as they are without the multilingual call.
            this.grcIn.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentInName);
            this.grcBreak.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentOutName);
            this.grcResume.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentInName);
            this.grcOut.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentOutName);
            this.grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentInName);
            this.grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentOutName);
            // Only "Rounding" goes through the call. The "\nEX : ..." suffix is concatenated
            // afterwards, so the example line stays in English whatever the language setting.
            this.tblRoundingNearest.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Rounding") + "\nEX : Nearest 5 minutes";
            this.tblRounding.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Rounding") + "\nEX : 8:35 -> 8:35";
            this.chkRounding.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Debug Round Punch");
            this.tblFlexibleBreak.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Flexible Break Time") + "\nEX : Carry forward extra hours of break time to resume time";
            this.tblCertainDevice.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Certain Device") + "\n(Only punch selected device, other device punch will be ignore)";
            this.tblFILO.Text = AppLib.lib.clsFuncs.PopulateMultilangual("FILO");
            // The whole literal, including its embedded "\n" and note, is the argument. The
            // returned text therefore depends on the multi-line string as a whole, not on "FILO
            // Pairs" alone.
            this.tblPairs.Text = AppLib.lib.clsFuncs.PopulateMultilangual("FILO Pairs\nNote : For Break / Resume with two or more");
            this.tblInOut.Text = AppLib.lib.clsFuncs.PopulateMultilangual("In/Out Group");
            this.tblInOutDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Note: using Swipe Card In/Out to clock in/out\n(In punch will only be accepted by In group, as well as Out)");
            this.tblWorkCode.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Work Code\nNote : only for Zkteco (others may use Device Source)");
            this.tblWorkCodeDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Note: using Work Code instead of Device\n(In punch will only be accepted by In Work Code, as well as Out)");
            this.tblMaxWorkHours.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Max. Work Hours\nMaximum hours can calculated for a day");
            this.tblSeparationHours.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Separation Hours\nNote: the period hours that can treat as another day");
            this.tblSeparationHoursDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(in seperate rows of An Individual date)");
            this.tblLastOut.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Last Out Punch\nTime at the end of each day that would be treated as out time\nif no out time punched");
            this.tblLastOutDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(only for employee whose time is after the time specified at 'In' row of work table)");
            // The entire multi-line explanation is passed as one argument. Changing any character
            // of it changes the input string the call receives.
            this.tblDoublePunch.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Double Punch\nTotal outside hours will be deducted from next day first Work Code In.\nThis will execute after round process.\nNote:\n1)Work Code In/Out (first and last punch being the same punch),\nexcess day will be counted (will not ignore)\n2)Next day first Work Code In - only works for same type day (not holidays)");
            this.tblDoublePunchDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(Note: works for employee with flexi schedule)");
            this.chkFILO.Content = AppLib.lib.clsFuncs.PopulateMultilangual("First In / Last In");
            this.chkInOut.Content = AppLib.lib.clsFuncs.PopulateMultilangual("In / Out");
            this.chkWorkCode.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Work Code");
            // The first literal goes through the call. The three numbered "round work table" rules
            // are joined afterwards with "\r\n" rather than "\n", so they are always appended in
            // English.
            this.tblRoundWork.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Round Work\nEX In: 8:35 -> 8:30OR 8:40, depend on rule") + "\r\nHave the following more rule in group box 'Round work table'\r\n1. Limit this rule for\r\nFirst In / Last Out and start Work < indicated hour\r\n2. Round In any time (push to Grace In or Ignore In)\r\n3. Round Work In if In between Grace In and Ignore In to Temporary Work In";
            this.tblRoundOvertime.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Round Overtime") + "\nEX Out: 18:35 -> 18:30OR 18:40, depend on rule";
            // As above, only the leading sentence is passed in. The "Actually out up to 20
            // minutes..." line is added after the call.
            this.tblRoundShort.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Round Short End Work 10~20 minutes before OT OUT, EX 8:10 OT OUT, ") + "\nActually out up to 20 minutes before OT OUT will push to OT OUT time";
            this.tblFirstRound.Text = AppLib.lib.clsFuncs.PopulateMultilangual("First Round ") + "\nOnly for First In / Last Out, ignore \"In\" time before specified hour";
            this.tblLastRound.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Last Round ") + "\nOnly for First In / Last Out, if Last Out < specified time, punch assume as 17:00r";
            // The note text is passed whole, parentheses included, as the argument to the call.
            this.tblRounding1.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(0 means no rounding,, EX: select 'Nearest 5 minutes' if round 8:02 to 8:00 and 8:03 to 8:05.)");
            this.tblRounding2.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(0 means ignore punch, EX: punched out before work, or punched start overtime work too early)");
            this.tblRounding3.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Note: Rounding import from dymaic round, time from First end till last In.\nWork throughout the period will use\nthis round rule.");
            this.tblRoundTo1.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(blank means manual end overtime)");
            this.tblRoundTo2.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(blank means push to Grace Out (or Ignore Out) - EG: 16:50 -> 17:00\n(blank and no Ignore Out means until End Work)");
            this.tblIgnoreBreak.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Ignore Break Time (Note: Status will change from 'P' to 'R')");
            this.tblIgnoreBreakDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Note: break time required exceed work minimum hours, EX: break hours 1.xx\nwill ignore against 8 hours, actual = 7 hours, otherwise 8 hours ignore all breaks time");
            this.tblAutoAddBreak.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Auto Add Punch Time\nIn other word of 'Break'");
            this.tblBreakPaid.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Break is a paid time");
            this.tblBreakTime.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(Note: agaist work exceed / work surpassed)\n'Total Work Exceed' if there's no overtime\n'Work Surpassed' if there's no work exceed");
            // The adjacent literals joined with + are constants, so the compiler merges them into
            // a single string. One call receives the full seven-line text and returns one string
            // for the block.
            this.tblIncludeBreak.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Include Break Time in Work? Yes = 'Work Table' else 'Overtime Table'\n\n" +
                                                                            "Note: specified hours will ignore out (grace period), EX:\n" +
                                                                            "1)1.00 will treat 'Work Table' has no ignore out\n" +
                                                                            "2)Setting 1.25 in 'Work Table' ignore work punch out < 1 hour 15 minutes\n" +
                                                                            "3)Settings in 'On Specified Hours' (not zero) will over write 'Work Table' rule.\n" +
                                                                            "4)Settings < 'Working Hours per Hour (minute)' in Break Time will change to 'Break Time Push to Work'\n" +
                                                                            "5)Settings > 'Working Hours per Hour (minute)' in Work Table, Actual Work maybe will < test cycle\n");
            // The six literals are joined into one constant argument before the call, as with
            // tblIncludeBreak above.
            this.tblExcludeBreak.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Exclude Break / Resume punch in paymaster or not?\n\n" +
                                                                        "Note: specified hours will ignore break punch (grace period), EX:\n" +
                                                                        "1)1.00 will exclude break punch if ignore out\n" +
                                                                        "2)Setting 1.25 will disable status No. 2, \n" +
                                                                        "status will become 'A' if all punches are equal to or < 1 hour 15 minutes\n" +
                                                                        "Note: when Exclude Break Time, 'Include Break Time in Work' will change to 'On Specified Hours' (if not yet set)");
            // The five lines form one constant string passed in a single call. Editing any line
            // changes the whole argument.
            this.tblDeductBreakFromOT.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Deduct Work Break (manually punched, normal / special) \n" +
                                                                                        "Works after paired, EX: break - resume, eg 12:00 to 1:00, \n" +
                                                                                        "break time only count 1 hour (ignore extra hours), \n" +
                                                                                        "and overtime count 5 hours (7:00-8:00am, 1:00-5:00pm)\n" +
                                                                                        "if 'Exclude Break' not ticked");
            this.tblOvertimeExceed.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(specified hour) Deduct Break from Overtime Table if only have Break punch (work day)");
            this.tblDeductBreakFromWork.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(specified hour) Deduct Break from Work Table if only have Break punch (work day)");
            this.tblTotalWorkExceed.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(sperate at 06:00-12:00 row, point to specified time (decimal))\nNote: overtime, day off and holiday maybe\naffected (ignored) due to total work exceed");
            this.tblAutoDeduction.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Auto Add Deduction\nEX: 1 hours or 1.5 hours, it will only apply for\n1) Total Work Exceed\n2) Overtime Working Hours less than specified hour\nNote: only work day, and total exceed work punch\n(other punch before/after break punch) will deduct from break");
            this.tblAutoAddTime.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Auto Break Time\nafter x hours of working (in decimal)");
            // The two concatenated literals become one argument, so the worked example about 16:00
            // in and 16:15 out is part of the string passed to the call.
            this.tblWorkSurpassed.Text = AppLib.lib.clsFuncs.PopulateMultilangual("When punch In - Out minutes less than 'Work Hours per Hour (in minute) at\n'Auto Add Time Push to Work', status will be changed to 'R', EX: \n" +
                                                                        "Work Surpassed: 0.5 and 'Work Hours of 1 Hour' is 30,\nthen 16:00 punch in, 16:15 punch out\nstatus will be 'R', worked = 15 mins");
            this.tblAutoAddition.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Auto Add Addition\nEX: 1 or 0.8 hours, it will only apply for 1 more schedule\ntable than 'Total Work Exceed'");
            this.tblWorkExceeds.Text = AppLib.lib.clsFuncs.PopulateMultilangual("(Note: Only execute when overtime is not zero)\n'Work Exceeds' if there's no working hours\n'OT Exceeds' if there's no overtime");
            // The two literals with their example lines are merged into a single constant and
            // passed to the call as one argument.
            this.tblDifferentialOvertime.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Working Hours in 1 hour (in minutes)\nOvertime differential (cederan, perubahan antara jam kerja mengikut minit)\nEX: `10` in either Work Table or OT table representing\n" +
                                                                                        "10:35 = 10:30, 10:44 = 10:40, etc\n\n" +
                                                                                        "Deduct Normal Break if Real Work < 2 mins, EX:\n" +
                                                                          "'2' - when manually clock in / out at end of day, status change from 'OP' to 'A'");
            this.tblMinMinute.Text = AppLib.lib.clsFuncs.PopulateMultilangual("1. Min punch >= 1 minute at times\n2. Max work day should less than maximum hour (if exceed and punch within 3 hours,\n will treat separate period of punches, EX: 11:00 - 1:00, 3:00 - 5:00)");
            this.tblMaxHour.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Maximum bathroom time treat as Break?\nMaximum days for back dated 'In' for Two time In/Out clock in (rejoin work)");
            this.grpDouble.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Double Time");
            // The three day-type labels copy MainWindow.gContentRestday, gContentOffday and
            // gContentHoliday directly, so their text comes from the MainWindow strings rather
            // than from this method's calls.
            this.tblDoubleTime_R.Text = MainWindow.gContentRestday;
            this.tblDoubleTime_O.Text = MainWindow.gContentOffday;
            this.tblDoubleTime_H.Text = MainWindow.gContentHoliday;
            // The chained assignment evaluates PopulateMultilangual once, and the same returned
            // string is stored in all three "Exceed from Work" text blocks.
            this.tblDoubleIgnore_O.Text = this.tblDoubleIgnore_R.Text = this.tblDoubleIgnore_H.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Exceed from Work");
            this.btnEdit.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Edit");
            this.btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Back");
            this.btnApply.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Save");

            //------------- language resolutions size
            if (AppLib.IngressLib.SystemSettings.LanguageCode == "id-ID") //-------- Indo
            {
                // Reached only when LanguageCode is exactly "id-ID", compared with ordinal,
                // case-sensitive string ==. Six text blocks are set to 11.
                this.tblSeparationHours.FontSize = 11;
                this.tblInOutDesc.FontSize = 11;
                this.tblWorkCodeDesc.FontSize = 11;
                this.tblIgnoreBreakDesc.FontSize = 11;
                this.tblCertainDevice.FontSize = 11;
                this.tblBreakTime.FontSize = 11;
                // This is an absolute pixel GridLength. "id-ID" gets 202 and the else branch gets
                // 186, a 16-unit taller row that fits the smaller font sizes set above.
                this.rdfSche.Height = new System.Windows.GridLength(202);
            }

            else if (AppLib.IngressLib.SystemSettings.LanguageCode == "ms-MY") //-------- Malay
            {
                // For "ms-MY" only four blocks are sized: tblSeparationHours to 11 and the other
                // three to 10. tblInOutDesc, tblWorkCodeDesc and tblCertainDevice keep whatever
                // size they already have, and rdfSche is not touched.
                this.tblSeparationHours.FontSize = 11;
                this.tblIgnoreBreakDesc.FontSize = 10;
                this.tblTotalWorkExceed.FontSize = 10;
                this.tblBreakTime.FontSize = 10;
            }

            else if (AppLib.IngressLib.SystemSettings.LanguageCode == "zh-CN") //-------- Simplified Chinese
            {
                // For "zh-CN" only tblIgnoreBreakDesc and tblBreakTime change, both to 10. Every
                // other size and the rdfSche height keep their current values.
                this.tblIgnoreBreakDesc.FontSize = 10;
                this.tblBreakTime.FontSize = 10;
            }

            else // ------- English and others
            {
                // Catches every code not matched above, including "en-US", a lower-case "id-id"
                // and null, because == on null returns false for all three tests. Here seven
                // blocks are set to 12, one more than the "id-ID" branch since tblTotalWorkExceed
                // is included.
                this.tblSeparationHours.FontSize = 12;
                this.tblInOutDesc.FontSize = 12;
                this.tblWorkCodeDesc.FontSize = 12;
                this.tblIgnoreBreakDesc.FontSize = 12;
                this.tblCertainDevice.FontSize = 12;
                this.tblBreakTime.FontSize = 12;
                this.tblTotalWorkExceed.FontSize = 12;
                // Sets the row height to 186 for this fallback case. Switching from "id-ID" (202)
                // to "ms-MY" or "zh-CN" without recreating the control would leave the row at 202,
                // because neither of those branches resets it.
                this.rdfSche.Height = new System.Windows.GridLength(186);
            }

        }

        #endregion 
    }
}
