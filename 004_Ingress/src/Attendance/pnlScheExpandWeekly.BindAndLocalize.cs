/*
 * Binds two calculation drop-downs to item lists held on the panel, and fills every caption of the
 * weekly schedule panel with display text. Each binding method takes a ComboBoxEdit, points it at
 * a list field, sets its display and value member names from string lookups, and picks a default
 * index. ApplyLocalization writes labels, grid column headers and tab headers. Most of these pass
 * a looked-up key through clsFuncs.PopulateMultilangual, while the In, Break, Resume, Out, OT and
 * Done columns copy static names from MainWindow. Two grids, the second with a "1" suffix on its
 * column names, get the same set of headers.
 */
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;

using AppLib.lib;
using AppLib.model;
using System.Windows.Markup;
using Jqjn5mRAshI2bvUF4lw;
using Ingress.Helpers;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    public partial class pnlScheExpandWeekly
    {
        /// <summary>
        /// Fills the overtime drop-down from overtimeCalcItems; the member names come from
        /// ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC, so they must match property names on the items in that
        /// source or the editor shows and returns nothing useful.
        /// </summary>
        private void BindOvertimeCalculation(ComboBoxEdit a)
        {
            // Each call replaces whatever list the editor was bound to before, so calling this
            // again on the same editor rebinds it rather than adding items.
            a.ItemsSource = overtimeCalcItems;
            // Display and value members come from different lookups, so the editor shows one
            // property of each item and returns another as its edit value.
            a.DisplayMember = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405258);
            a.ValueMember = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405274);
            // Preselects the second item, so overtimeCalcItems needs at least two entries for a valid
            // default.
            a.SelectedIndex = 1;
        }

        /// <summary>
        /// Fills the lunch-break drop-down the same way as the overtime one, but from lunchCalcItems.
        /// </summary>
        private void BindLunchCalculation(ComboBoxEdit a)
        {
            // Takes the editor as a parameter like the overtime binder, so any ComboBoxEdit passed
            // in gets the same list and default.
            a.ItemsSource = lunchCalcItems;
            a.DisplayMember = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405302);
            a.ValueMember = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405318);
            // Picks the first item, so lunchCalcItems needs at least one entry for a default
            // selection to exist.
            a.SelectedIndex = 0;
        }


        #region Localization
        /// <summary>
        /// Every statement is a plain assignment, so calling this more than once reassigns each
        /// caption rather than appending to it.
        /// </summary>
        private void ApplyLocalization()
        {
            // Each caption is built in two steps: a numeric key yields a lookup string, and
            // clsFuncs.PopulateMultilangual turns that string into the text shown.
            tblName.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405346));
            tblDesc.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405358));
            tblCopyFrom.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405384));
            tblUseTemplate.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405404));
            tblOr.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405430));
            tblObjectives.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405438));
            tblRules.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405462));
            grcWeekday.Header = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405476));
            grcDayType.Header = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405494));
            // These six headers take MainWindow's static names as they are at call time, with no
            // PopulateMultilangual step; if those names are set after this runs, the headers keep
            // the old values until it runs again.
            grcIn.Header = MainWindow.gContentInName;
            grcBreak.Header = MainWindow.gContentBreakName;
            grcResume.Header = MainWindow.gContentResumeName;
            grcOut.Header = MainWindow.gContentOutName;
            grcOT.Header = MainWindow.gContentOTName;
            grcDone.Header = MainWindow.gContentDoneName;
            grcRate.Header = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405512));

            // Captions for the clocking schedule options, one label per setting.
            tblClockingSchedule.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405524));
            tblFlexibleBreak.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405560));
            tblDeductShortWork.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405590));
            tblDeductBreakW.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405624));
            tblReplaceLatest.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405652));

            // Captions for the general, rounding, break and overtime settings follow in the same
            // pattern, one lookup key per label.
            tblGeneral.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405686));
            tblOTDoneToWork.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405704));
            tblInOut.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405732));
            tblRounding.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405758));
            tblRoundTime.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405778));
            tblRoundingWay.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405800));
            tblBreak.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405826));
            tblDeductLunchHalfDay.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405840));
            tblAddRemainingBreak.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405880));
            tblDeductBreak.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405908));
            tblIncludeBreak.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405944));
            tblOvertime.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1405992));
            tblEarlyLogin.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406012));
            tblOvertimeDiffIn.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406034));
            tblOvertimeDiffOut.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406066));
            tblMinMinute.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406100));
            tblMaxHour.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406126));
            tblDeductShort.Text = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406152));


            // The translated text is joined with a second string before
            // ControlInvoker.TabHeader_WrapText runs, so that call sees the joined value and not the
            // bare translation.
            dXTabItem1.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406178)) + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406198));
            // Built the same way as the first tab header: the translation plus a second looked-up
            // string, then wrapped.
            dXTabItem2.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406206)) + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406226));

            // The second grid repeats the first grid's headers column for column, so a column
            // added to or renamed in one grid needs a matching line in the other block.
            grcWeekday1.Header = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406234));
            grcDayType1.Header = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406252));
            grcIn1.Header = MainWindow.gContentInName;
            grcBreak1.Header = MainWindow.gContentBreakName;
            grcResume1.Header = MainWindow.gContentResumeName;
            grcOut1.Header = MainWindow.gContentOutName;
            grcOT1.Header = MainWindow.gContentOTName;
            grcDone1.Header = MainWindow.gContentDoneName;
            // The rate header of the second grid uses its own lookup key rather than reusing the
            // first grid's key.
            grcRate1.Header = clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1406270));
        }
        #endregion
    }
}
