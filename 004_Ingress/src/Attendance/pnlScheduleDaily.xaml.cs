/*
 * Fills the labels and default lists of a daily schedule panel. ApplyLanguage sets display text on
 * captions, labels, buttons, tabs, group boxes and grid columns. It then picks row heights and
 * font sizes by SystemSettings.LanguageCode. LoadDefault runs ApplyLanguage only when the language
 * code differs from the cached currentLanguageCode. It then rebuilds the column headers and fills
 * the rounding, device and leave type lists, sets the input masks for the hour format, applies the
 * edit privilege and selects a tab. The fields currentLanguageCode, roundingList, deviceList and
 * leaveTypes live in the rest of the partial class, and LoadDefault reassigns them on every call.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress;
using Ingressus;

namespace Ingress.Attendance
{
    public partial class pnlScheduleDaily : UserControl
    {
        /// <summary>
        /// Writes only display text and layout, so running it again just rewrites the same values.
        /// It also sets the caption of MainWindow.layoutPanel_Inner, a panel reached through
        /// MainWindow rather than through this control. Each text comes from passing the result of
        /// Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC for a numeric argument through
        /// clsFuncs.PopulateMultilangual.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyLanguage() {
            ((DevExpress.Xpf.Docking.BaseLayoutItem)MainWindow.layoutPanel_Inner).Caption = (object)clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525322));
            // Each plain label gets exactly one PopulateMultilangual result and no suffix.
            this.tblScheduleID.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525358));
            this.tblName.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525382));
            this.tblDesc.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525394));
            this.tblWork.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525420));
            this.btnEdit.Content = (object)clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525448));
            this.btnCancel.Content = (object)clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525460));
            this.btnApply.Content = (object)clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525476));
            // Tab headers go through TabHeader_WrapText, and the object it returns becomes the
            // header, so the headers are not plain strings.
            this.dXTabItem1.Header = (object)TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525490)));
            this.dXTabItem2.Header = (object)TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525518)));
            this.dXTabItem3.Header = (object)TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525548)));
            this.dXTabItem4.Header = (object)TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525566)));
            this.dXTabItem5.Header = (object)TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525586)));
            this.dXTabItem6.Header = (object)TreeViewHelpers.ControlInvoker.TabHeader_WrapText(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525610)));
            this.groupBox1.Header = (object)clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525630));
            this.groupBox3.Header = (object)clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525666));
            // These labels join two parts: the PopulateMultilangual result, followed by a second
            // z4YfmDYFPOC result appended as it is, without passing it through
            // PopulateMultilangual.
            this.tblRoundingNearest.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525698)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525726);
            this.tblRounding.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525736)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525756);
            this.tblAllowGrace.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525764)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525788);
            this.tblFlexibleBreak.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525798)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525828);
            this.tblExcludeBreak.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525838)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525866);
            this.tblReplaceClocking.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525876)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525910);
            this.lblRotationallQualifyMin.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525920)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525970);
            this.tblCertainDevice.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1525980)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526022);
            this.tblOTDoneToWork.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526032)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526060);
            this.tblInOut.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526070)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526096);
            this.tblOT.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526106));
            this.tblWorkTime.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526114));
            this.tblDeductWorkFromLate.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526134));
            this.tblLateInExceed.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526166));
            this.tblLateIn.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526198));
            this.tblConsiderLate.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526230));
            this.tblDeductWorkFromEarly.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526254));
            this.tblEarlyOutExceed.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526286));
            this.tblEarlyOut.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526322));
            this.tblConsiderEarly.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526358));
            this.tblRoundWork.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526382)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526410);
            this.tblRoundOvertime.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526420)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526444);
            this.tblRoundShort.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526454)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526484);
            this.tblFirstRound.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526494)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526524);
            this.tblLastRound.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526534)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526562);
            this.tblRounding1.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526572));
            this.tblRounding2.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526592));
            this.tblRounding3.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526612));
            this.tblRoundTo1.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526632));
            this.tblRoundTo2.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526650));
            // The text is computed once and assigned to both recommend buttons, so the two always
            // show the same content.
            string recommendText = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526668));
            this.btnLastRecommend.Content = (object)recommendText;
            this.btnFirstRecommend.Content = (object)recommendText;
            this.tblDeductLunchHalfDay.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526690));
            this.tblAutoAddBreak.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526730));
            // The parts are in reverse order here: the unconverted z4YfmDYFPOC result comes first
            // and the PopulateMultilangual result follows it.
            this.tblDeductBreakAuto.Text = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526758) + clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526766));
            this.tblDeductBreak.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526808));
            this.tblIncludeBreak.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526844));
            this.tblDeductBreakFromOT.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526892));
            this.tblOvertimeExceed.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526942));
            this.chkDeductLunchHalfDay.Content = (object)clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1526978));
            this.tblMinMinute.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527002)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527028);
            this.tblEarlyTimeExceed.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527038));
            this.tblMaxHour.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527070)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527096);
            this.tblOvertimeDiff.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527106)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527122);
            this.tblEarlytime.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527132)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527154);
            this.tblDeductShort.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527164)) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527190);
            this.tblAddOT.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527200));
            this.tblAddOTExceed.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527234));
            // Grid columns take a HeaderTemplate rather than a text header, so each header string
            // is wrapped by CreateHeaderTemplate.
            this.grcWeekday.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527270)));
            this.grcDayType.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527288)));
            this.grcWeekdayRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527306)));
            this.grcDayTypeRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527324)));
            this.grpDouble.Header = (object)clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527342));
            // These three labels copy MainWindow.gContentRestday, gContentOffday and
            // gContentHoliday directly, with no PopulateMultilangual step.
            this.tblDoubleTime_R.Text = MainWindow.gContentRestday;
            this.tblDoubleTime_O.Text = MainWindow.gContentOffday;
            this.tblDoubleTime_H.Text = MainWindow.gContentHoliday;
            // One computed string is shared by the three ignore labels.
            string ignoreText = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527362));
            this.tblDoubleIgnore_O.Text = ignoreText;
            this.tblDoubleIgnore_R.Text = ignoreText;
            this.tblDoubleIgnore_H.Text = ignoreText;
            // Layout depends on the language code. Two codes give rows of 63 and a tblOT font of
            // 11. A third code only sets the tblInOut font to 10 and leaves the row heights and
            // the tblOT font as earlier calls set them. Every other code gives rows of 46 and
            // fonts of 12 on both labels. The first branch does not touch the tblInOut font
            // either.
            if (SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527390) || SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527398)) {
                RowDefinition rowDefinition1 = this.rdfSche;
                RowDefinition rowDefinition2 = this.rdfRange;
                // Builds a fixed height of 63 device-independent units. Through the chained
                // temporaries, both rdfRange and rdfSche get this same value.
                GridLength gridLength = new GridLength(63.0);
                GridLength gridLength1 = gridLength;
                rowDefinition2.Height = gridLength1;
                GridLength gridLength2 = gridLength1;
                rowDefinition1.Height = gridLength2;
                this.tblOT.FontSize = 11.0;
            } else if (SystemSettings.LanguageCode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527408)) {
                this.tblInOut.FontSize = 10.0;
            } else {
                RowDefinition rowDefinition1 = this.rdfSche;
                RowDefinition rowDefinition2 = this.rdfRange;
                // Same pattern as the first branch, with a fixed height of 46 for both rows.
                GridLength gridLength = new GridLength(46.0);
                GridLength gridLength1 = gridLength;
                rowDefinition2.Height = gridLength1;
                GridLength gridLength2 = gridLength1;
                rowDefinition1.Height = gridLength2;
                this.tblOT.FontSize = 12.0;
                this.tblInOut.FontSize = 12.0;
            }
        }

        /// <summary>
        /// Brings the panel to its default state. Apart from headers and lists, it writes no
        /// schedule values. It can be called again: each call rebuilds every list field from
        /// scratch instead of appending to it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDefault() {
            // The language guard skips the full relabel when the code is unchanged. Updating
            // currentLanguageCode after ApplyLanguage means a second call with the same code does
            // no relabel work.
            if (this.currentLanguageCode != SystemSettings.LanguageCode) {
                this.ApplyLanguage();
                this.currentLanguageCode = SystemSettings.LanguageCode;
            }
            // The In, Break, Resume and Out headers sit outside the language guard, so they take
            // the current MainWindow content names on every load. The schedule and range grids
            // both get the same four names.
            this.grcIn.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentInName);
            this.grcBreak.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentBreakName);
            this.grcResume.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentResumeName);
            this.grcOut.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentOutName);
            this.grcInRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentInName);
            this.grcBreakRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentBreakName);
            this.grcResumeRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentResumeName);
            this.grcOutRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(MainWindow.gContentOutName);
            // Blue is used only when IsChecked is exactly true. False or null (the indeterminate
            // state of a nullable check) falls to the Black branch. The expression is the same as
            // isChecked == true.
            bool? isChecked = this.rdbOT.IsChecked;
            bool flag = true;
            if ((isChecked.GetValueOrDefault() == flag ? (isChecked.HasValue ? 1 : 0) : 0) != 0) {
                // The OT and Done headers go through ControlInvoker.Image with a colour, not
                // through CreateHeaderTemplate like the other columns. All four OT/Done headers
                // always share one colour.
                this.grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, Colors.Blue);
                this.grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, Colors.Blue);
                this.grcOTRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, Colors.Blue);
                this.grcDoneRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, Colors.Blue);
            } else {
                this.grcOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, Colors.Black);
                this.grcDone.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, Colors.Black);
                this.grcOTRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentOTName, Colors.Black);
                this.grcDoneRange.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(MainWindow.gContentDoneName, Colors.Black);
            }
            // roundingList is reloaded from clsFuncs.List_GetRounding before the nine combo boxes
            // are bound, and one BindRoundingList call is made per box.
            this.roundingList = clsFuncs.List_GetRounding();
            this.BindRoundingList(this.cboRoundIn);
            this.BindRoundingList(this.cboRoundBreak);
            this.BindRoundingList(this.cboRoundResume);
            this.BindRoundingList(this.cboRoundOut);
            this.BindRoundingList(this.cboRoundOT);
            this.BindRoundingList(this.cboRoundDone);
            this.BindRoundingList(this.cboRoundWork);
            this.BindRoundingList(this.cboRoundOvertime);
            this.BindRoundingList(this.cboRoundShort);
            // deviceList is reloaded on every call. Nothing shown in this method binds it.
            this.deviceList = clsFuncs.List_GetDevice();
            // A new list on each call prevents duplicate entries across repeated loads. The first
            // entry is a placeholder with iLeave 0, an empty sLeave and bLeave false, so database
            // rows start at index 1.
            this.leaveTypes = new System.Collections.Generic.List<LeaveType>();
            this.leaveTypes.Add(new LeaveType() { iLeave = 0, sLeave = "", bLeave = false });
            // The using block disposes the DataTable after the rows are copied. A null table or
            // zero rows leaves only the placeholder. For example, three rows give a list of four
            // entries.
            using (DataTable sqlData = clsSQL.LeaveType_Get()) {
                if (sqlData != null && sqlData.Rows.Count > 0) {
                    // index holds the row count captured once, and num walks from 0 to count minus
                    // one.
                    for (int index = sqlData.Rows.Count, num = 0; num < index; ++num) {
                        // The id cell is converted with clsCommon.ToInt, and the name cell with
                        // ToString, which gives an empty string for DBNull. Each loaded entry
                        // starts with bLeave false.
                        this.leaveTypes.Add(new LeaveType() {
                            iLeave = clsCommon.ToInt(sqlData.Rows[num][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527418)]),
                            sLeave = sqlData.Rows[num][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527444)].ToString(),
                            bLeave = false
                        });
                    }
                }
            }
            // The late-in and early-out leave combo boxes are bound only after leaveTypes holds
            // the placeholder and all loaded rows.
            this.BindLeaveTypeList(this.cboLeaveLateIn);
            this.BindLeaveTypeList(this.cboLeaveEarlyOut);
            // Masks on the same three editors switch on the hour format.
            // DateTimeFormat_HourFormat.HourMinute gets one set, and any other format value gets
            // the second set.
            if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute) {
                this.txtNoofHours.Mask = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527474);
                this.txtOvertimeExceed.Mask = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527550);
                this.txtMaxOT.Mask = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527626);
            } else {
                this.txtNoofHours.Mask = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527702);
                this.txtOvertimeExceed.Mask = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527796);
                this.txtMaxOT.Mask = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1527890);
            }
            // The Edit button follows UserPrivilege.Attendance.EditClockingSchedule and is
            // re-evaluated on every load.
            this.btnEdit.IsEnabled = UserPrivilege.Attendance.EditClockingSchedule;
            // Maps the outer AttendanceManagement.SelectedIndex to a tab here. 6 becomes 5, and
            // any other value is used as it is, so 3 selects tab 3. The six tab items here span
            // indexes 0 to 5.
            if (AttendanceManagement.SelectedIndex == 6)
                this.dXTabControl1.SelectedIndex = 5;
            else
                this.dXTabControl1.SelectedIndex = AttendanceManagement.SelectedIndex;
        }
    }
}
