/*
 * Fills every caption, label, button, tab header and grid column header of the schedule panel with
 * text for the current language. Most strings come from clsFuncs.PopulateMultilangual, looked up
 * by a text key, and many get a literal " :" suffix. Tab headers also pass through FixAccessKey,
 * and grid column headers are wrapped in header templates. A few labels are copied from MainWindow
 * fields instead of being looked up. The method ends by adjusting font sizes and two row heights
 * according to SystemSettings.LanguageCode.
 */
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using DevExpress.XtraEditors.Repository;
using AppLib.Data;
using AppLib.IngressLib;
using Ingressus;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors.Settings;
using System.Windows.Shell;
using System.Web.Script.Serialization;
using DevExpress.Xpf.Docking;

namespace Ingress.Attendance
{
    public partial class pnlSchedule : UserControl
    {
        /// <summary>
        /// Each statement overwrites a property outright, so running this again after a language
        /// switch replaces the previous language's text rather than adding to it.
        /// </summary>
        private void HandleLanguageChanges()
        {
            // The docked panel caption lives on MainWindow, so MainWindow.layoutPanel_Inner must
            // already exist before this runs.
            MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("Schedule");
            // Only the word for schedule is translated; the " ID" suffix stays the same in every
            // language.
            tblScheduleID.Text = clsFuncs.PopulateMultilangual("schedule") + " ID";
            tblName.Text = clsFuncs.PopulateMultilangual("name");
            tblDesc.Text = clsFuncs.PopulateMultilangual("description");
            tblWork.Text = clsFuncs.PopulateMultilangual("work");
            // The edit, cancel and apply buttons take their text from the same lookup as the
            // labels.
            btnEdit.Content = clsFuncs.PopulateMultilangual("edit");
            btnCancel.Content = clsFuncs.PopulateMultilangual("cancel");
            btnApply.Content = clsFuncs.PopulateMultilangual("apply");

            // Only the six tab headers go through FixAccessKey; the other labels and buttons are
            // assigned the looked-up text as is.
            dXTabItem1.Header = clsFuncs.PopulateMultilangual("work_time").FixAccessKey();
            dXTabItem2.Header = clsFuncs.PopulateMultilangual("replace").FixAccessKey();
            dXTabItem3.Header = clsFuncs.PopulateMultilangual("ot/late/early").FixAccessKey();
            dXTabItem4.Header = clsFuncs.PopulateMultilangual("rounding").FixAccessKey();
            dXTabItem5.Header = clsFuncs.PopulateMultilangual("other_setting").FixAccessKey();
            dXTabItem6.Header = clsFuncs.PopulateMultilangual("day_type_setting").FixAccessKey();
            // The two group boxes split the settings into instant and range work-time sections,
            // matching the two grids whose column headers are set further down.
            groupBox1.Header = clsFuncs.PopulateMultilangual("instant_work_time_setting");
            groupBox3.Header = clsFuncs.PopulateMultilangual("range_work_time_setting");

            // Labels in this block pair with an input on the same row, so each one gets a trailing
            // " :" after the translated text.
            tblRoundingNearest.Text = clsFuncs.PopulateMultilangual("rounding_to_nearest") + " :";
            tblRounding.Text = clsFuncs.PopulateMultilangual("full_or_half_rounding") + " :";
            tblAllowGrace.Text = clsFuncs.PopulateMultilangual("grace_time") + " :";
            tblFlexibleBreak.Text = clsFuncs.PopulateMultilangual("flexible_break_minutes") + " :";
            tblExcludeBreak.Text = clsFuncs.PopulateMultilangual("max_deductable_break_time") + " :";
            tblReplaceClocking.Text = clsFuncs.PopulateMultilangual("enable_replace_clocking") + " :";
            tblCertainDevice.Text = clsFuncs.PopulateMultilangual("setting_certain_device") + " :";
            tblOTDoneToWork.Text = clsFuncs.PopulateMultilangual("count_ot_done_in_work_day") + " :";
            tblInOut.Text = clsFuncs.PopulateMultilangual("in_out_priority") + " :";

            // These OT/late/early labels get no colon suffix, unlike the block above.
            tblOT.Text = clsFuncs.PopulateMultilangual("ot");
            tblWorkTime.Text = clsFuncs.PopulateMultilangual("work_time");
            tblDeductWorkFromLate.Text = clsFuncs.PopulateMultilangual("deduct_work_from_late");
            tblLateInExceed.Text = clsFuncs.PopulateMultilangual("max_allowed_late_exceed");
            tblLateIn.Text = clsFuncs.PopulateMultilangual("late_in");
            tblConsiderLate.Text = clsFuncs.PopulateMultilangual("consider_late_after");
            tblDeductWorkFromEarly.Text = clsFuncs.PopulateMultilangual("deduct_work_from_early");
            tblEarlyOutExceed.Text = clsFuncs.PopulateMultilangual("max_allowed_early_exceed");
            tblEarlyOut.Text = clsFuncs.PopulateMultilangual("early_out");
            tblConsiderEarly.Text = clsFuncs.PopulateMultilangual("consider_early_after");

            // Rounding labels: the first five take the " :" suffix, while the round_to labels
            // below do not.
            tblRoundWork.Text = clsFuncs.PopulateMultilangual("to_nearest_work_time") + " :";
            tblRoundOvertime.Text = clsFuncs.PopulateMultilangual("to_nearest_overtime") + " :";
            tblRoundShort.Text = clsFuncs.PopulateMultilangual("to_nearest_short_time") + " :";
            tblFirstRound.Text = clsFuncs.PopulateMultilangual("first_work/ot") + " :";
            tblLastRound.Text = clsFuncs.PopulateMultilangual("last_work/ot") + " :";
            // Five separate labels share the single key "round_to", so changing that entry changes
            // all five.
            tblRounding1.Text = clsFuncs.PopulateMultilangual("round_to");
            tblRounding2.Text = clsFuncs.PopulateMultilangual("round_to");
            tblRounding3.Text = clsFuncs.PopulateMultilangual("round_to");
            tblRoundTo1.Text = clsFuncs.PopulateMultilangual("round_to");
            tblRoundTo2.Text = clsFuncs.PopulateMultilangual("round_to");
            // The chained assignment gives both recommend buttons the same looked-up string.
            btnFirstRecommend.Content = btnLastRecommend.Content = clsFuncs.PopulateMultilangual("recommend");
            tblDeductLunchHalfDay.Text = clsFuncs.PopulateMultilangual("half_day_lunch_time_Is_deductible");

            tblAutoAddBreak.Text = clsFuncs.PopulateMultilangual("auto_add_Break");
            // Here the " :" separator comes before the translated text, not after it as in the
            // other colon labels.
            tblDeductBreakAuto.Text = " :" + clsFuncs.PopulateMultilangual("deduct_break");
            tblAutoAddBreakRule.Text = clsFuncs.PopulateMultilangual("rule");
            tblDeductBreak.Text = clsFuncs.PopulateMultilangual("deduct_break_from_work_time");
            tblIncludeBreak.Text = clsFuncs.PopulateMultilangual("include_of_break_in_OT_calculation");
            tblDeductBreakFromOT.Text = clsFuncs.PopulateMultilangual("break_deduction_from_OT_Is_only_possible_time");
            tblOvertimeExceed.Text = clsFuncs.PopulateMultilangual("max_allowed_overtime_exceed");
            chkDeductLunchHalfDay.Content = clsFuncs.PopulateMultilangual("core_ot_exclude_lunch_time_is_deductable");
            // From this line down to tblDeductShort the labels again use the trailing " :" form,
            // while the two add-OT labels that follow do not.
            tblMinMinute.Text = clsFuncs.PopulateMultilangual("if_short_less_than") + " :";
            tblEarlyTimeExceed.Text = clsFuncs.PopulateMultilangual("max_allowed_early_out_time_exceed");
            tblMaxHour.Text = clsFuncs.PopulateMultilangual("if_OT_more_than") + " :";
            tblOvertimeDiff.Text = clsFuncs.PopulateMultilangual("consider_OT_after") + " :";
            tblEarlytime.Text = clsFuncs.PopulateMultilangual("consider_early_time_After") + " :";
            tblDeductShort.Text = clsFuncs.PopulateMultilangual("deduct_short_from") + " :";
            tblAddOT.Text = clsFuncs.PopulateMultilangual("add_OT");
            tblAddOTExceed.Text = clsFuncs.PopulateMultilangual("max_allowed_add_OT_exceed");

            // Grid column headers need a header template, not a plain string, so CreateHeaderTemplate
            // wraps the translated text. The weekday and day-type columns of both grids use the
            // same keys.
            grcWeekday.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("weekday"));
            // Each grid gets its own template instance, even where the keys match.
            grcDayType.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("day_type"));
            grcWeekdayRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("weekday"));
            grcDayTypeRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("day_type"));
            grpDouble.Header = clsFuncs.PopulateMultilangual("double_salary_of__day_work_off_holiday");
            // These three labels copy MainWindow's stored rest day, off day and holiday strings,
            // so they show whatever MainWindow last set and do not go through PopulateMultilangual
            // here.
            tblDoubleTime_R.Text = MainWindow.gContentRestday;
            tblDoubleTime_O.Text = MainWindow.gContentOffday;
            tblDoubleTime_H.Text = MainWindow.gContentHoliday;
            // One translated string is shared by the ignore labels for holiday, rest day and off
            // day.
            tblDoubleIgnore_H.Text = tblDoubleIgnore_R.Text = tblDoubleIgnore_O.Text = clsFuncs.PopulateMultilangual("ignore_overtime_time_in_calculation");
            // Language-specific layout. "my-MM" and "en-US" get an 11-point OT label and 202-pixel
            // rows, and other languages except "zh-CN" get 12-point fonts and 186-pixel rows.
            if (SystemSettings.LanguageCode == "my-MM" || SystemSettings.LanguageCode == "en-US")
            {
                // One point smaller than the 12 used in the default branch.
                tblOT.FontSize = 11;

                // GridLength(202) is a fixed pixel height, 16 more than the 186 set in the default
                // branch.
                rdfSche.Height = new GridLength(202);
                rdfRange.Height = new GridLength(202);
            }
            else if (SystemSettings.LanguageCode == "zh-CN") 
            {
                // The "zh-CN" branch sets only this font. tblOT's size and both row heights keep
                // their previous values, so a switch from "en-US" to "zh-CN" leaves the rows at
                // 202 and tblOT at 11.
                tblInOut.FontSize = 10;
            }
            else
            {
                tblOT.FontSize = 12;
                tblInOut.FontSize = 12;
                // These heights match the ones in the first branch, so a switch back from "my-MM"
                // or "en-US" replaces 202 with 186.
                rdfSche.Height = new GridLength(186);
                rdfRange.Height = new GridLength(186);
            }
        }
    }
}
