/*
 * Loads localized text into the report-options window's captions and applies the app theme to its
 * check boxes and a few other controls. PopulateMultilangual asks clsFuncs.PopulateMultilangual
 * for a string per numeric-string key. It writes most results straight onto labels, text blocks,
 * check boxes, radio buttons and buttons, and keeps others in m-prefixed fields instead of on a
 * control. InitializeWindowIconAndTheme passes the window to AppHelper.InitializeWindow, then
 * themes every CheckEdit in three check-group collections and several individual controls. Both
 * methods read control and group fields of this partial class, so those fields must be set before
 * either method is called.
 */
#pragma warning disable 1591

using System.Runtime.CompilerServices;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace Ingress.reports
{
    public partial class wReportOptions : DXWindow
    {
        /// <summary>
        /// Only assigns, never reads back a control, so each call fetches every key again and
        /// overwrites the earlier text. Running it a second time leaves the window in the same
        /// state as one run with the same lookup results. NoInlining keeps it as its own method
        /// frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PopulateMultilangual()
        {
            // The window Title and both group box headers come from the same lookup as the field
            // labels, so they follow the same language.
            Title = clsFuncs.PopulateMultilangual("132");
            groupBox1.Header = clsFuncs.PopulateMultilangual("133");
            groupBox2.Header = clsFuncs.PopulateMultilangual("134");
            lblReportName.Content = clsFuncs.PopulateMultilangual("135");
            lblData.Content = clsFuncs.PopulateMultilangual("136");
            lblEvery.Content = clsFuncs.PopulateMultilangual("137");
            lblRuntime.Content = clsFuncs.PopulateMultilangual("138");
            lblStartRun.Content = clsFuncs.PopulateMultilangual("141");
            lblDesc.Content = clsFuncs.PopulateMultilangual("142");
            lblEnabled.Content = clsFuncs.PopulateMultilangual("143");
            lblEvent.Content = clsFuncs.PopulateMultilangual("144");
            lblDevice.Content = clsFuncs.PopulateMultilangual("145");
            lblUser.Content = clsFuncs.PopulateMultilangual("146");
            // Two separate keys are joined with a literal " / ", so if they resolve to A and B the
            // label reads "A / B". The separator itself is never localized.
            lblUserDept.Content = clsFuncs.PopulateMultilangual("147") + " / " + clsFuncs.PopulateMultilangual("508");
            lblDoor.Content = clsFuncs.PopulateMultilangual("150");
            lblGroupDutyRoster.Content = clsFuncs.PopulateMultilangual("151");
            lblSchedule.Content = clsFuncs.PopulateMultilangual("154");
            lblLeaveType.Content = clsFuncs.PopulateMultilangual("156");
            lblZoneType.Content = clsFuncs.PopulateMultilangual("155");
            lblAccessLevel.Content = clsFuncs.PopulateMultilangual("157");
            lblModule.Content = clsFuncs.PopulateMultilangual("158");
            lblDesignation.Content = clsFuncs.PopulateMultilangual("176");
            lblOrder.Content = clsFuncs.PopulateMultilangual("418");
            lblDirection.Content = clsFuncs.PopulateMultilangual("419");
            lblOption.Content = clsFuncs.PopulateMultilangual("420");
            lblTardinessOption.Content = clsFuncs.PopulateMultilangual("421");
            lblVCompanyName.Content = clsFuncs.PopulateMultilangual("424");
            lblVIDCardLicense.Content = clsFuncs.PopulateMultilangual("425");
            lblVName.Content = clsFuncs.PopulateMultilangual("426");
            lblVEmail.Content = clsFuncs.PopulateMultilangual("427");
            lblVMobile.Content = clsFuncs.PopulateMultilangual("428");
            lblVReportOutput.Content = clsFuncs.PopulateMultilangual("429");
            tbkGroupBy.Text = clsFuncs.PopulateMultilangual("432");
            tbkWorkOTTotal.Text = clsFuncs.PopulateMultilangual("433");
            tbkRateHr.Text = clsFuncs.PopulateMultilangual("434");
            tbkClockingCount.Text = clsFuncs.PopulateMultilangual("435");
            tbkInOutClocking.Text = clsFuncs.PopulateMultilangual("436");
            tbkRemark.Text = clsFuncs.PopulateMultilangual("437");
            tbkOriClocking.Text = clsFuncs.PopulateMultilangual("438");
            mCaptionWorkDoneInDays = clsFuncs.PopulateMultilangual("440");
            mCaptionWorkDoneAlternate = clsFuncs.PopulateMultilangual("");
            // tbkWorkDoneInDays starts with the days caption, and a second caption is also kept in
            // a field beside it.
            tbkWorkDoneInDays.Text = mCaptionWorkDoneInDays;
            tbkShowDevice.Text = clsFuncs.PopulateMultilangual("441");
            tbkUser.Text = clsFuncs.PopulateMultilangual("444");
            tbkScheduleCount.Text = clsFuncs.PopulateMultilangual("445");
            tbkShowZeroHour.Text = clsFuncs.PopulateMultilangual("446");
            tbkLeaveInHours.Text = clsFuncs.PopulateMultilangual("447");
            tbkJobCost.Text = clsFuncs.PopulateMultilangual("448");
            tbkIncompletePair.Text = clsFuncs.PopulateMultilangual("450");
            tbkDetailedShort.Text = clsFuncs.PopulateMultilangual("451");
            tbkGroupByDoor.Text = clsFuncs.PopulateMultilangual("453");
            tbkShowAllUsers.Text = clsFuncs.PopulateMultilangual("454");
            tbkDisablePageBreak.Text = clsFuncs.PopulateMultilangual("455");
            // Check box captions go to Content rather than Text, because CheckEdit shows its label
            // through Content, as the labels above do.
            chkAbsent.Content = clsFuncs.PopulateMultilangual("457");
            chkEarlyOut.Content = clsFuncs.PopulateMultilangual("459");
            chkExtendedBreak.Content = clsFuncs.PopulateMultilangual("460");
            chkLateIn.Content = clsFuncs.PopulateMultilangual("462");
            chkMissPunch.Content = clsFuncs.PopulateMultilangual("463");
            chkOnLeave.Content = clsFuncs.PopulateMultilangual("465");
            chkOvertime.Content = clsFuncs.PopulateMultilangual("466");
            rbAll.Content = clsFuncs.PopulateMultilangual("467");
            rbEither.Content = clsFuncs.PopulateMultilangual("468");
            lblTotal.Content = clsFuncs.PopulateMultilangual("470");
            lblHealthScreeningOption.Content = clsFuncs.PopulateMultilangual("507");
            rbAllH.Content = clsFuncs.PopulateMultilangual("471");
            rbEitherH.Content = clsFuncs.PopulateMultilangual("472");
            chkTemperature.Content = clsFuncs.PopulateMultilangual("473");
            chkMask.Content = clsFuncs.PopulateMultilangual("474");
            chkWorkrateAtt.Content = clsFuncs.PopulateMultilangual("475");
            chkTotalDaysAtt.Content = clsFuncs.PopulateMultilangual("476");
            chkPresentAtt.Content = clsFuncs.PopulateMultilangual("477");
            // Combines a static prefix from MainWindow with a localized suffix, separated by a
            // space. C# string concatenation treats a null operand as empty, so if gContentWorkday
            // is still null the caption becomes just " " followed by the suffix, with no
            // exception.
            chkWorkdayPresentAtt.Content = MainWindow.gContentWorkday + " " + clsFuncs.PopulateMultilangual("478");
            // Two MainWindow prefixes are joined by " / " before the suffix, giving "Restday /
            // Holiday suffix" in whatever words those statics hold.
            chkRestdayAtt.Content = MainWindow.gContentRestday + " / " + MainWindow.gContentHoliday + " " + clsFuncs.PopulateMultilangual("479");
            chkOffdayAtt.Content = MainWindow.gContentOffday + " " + clsFuncs.PopulateMultilangual("480");
            chkAbsentAtt.Content = clsFuncs.PopulateMultilangual("481");
            chkLeaveTaken.Content = clsFuncs.PopulateMultilangual("482");
            chkLateInAtt.Content = clsFuncs.PopulateMultilangual("483");
            chkEarlyOutAtt.Content = clsFuncs.PopulateMultilangual("484");
            chkMissPunchAtt.Content = clsFuncs.PopulateMultilangual("485");
            chkScheAtt.Content = clsFuncs.PopulateMultilangual("486");
            // The " OT " text between prefix and suffix is a literal, so it stays the same in
            // every language while the day-type word and suffix change.
            chkWorkdayOTAtt.Content = MainWindow.gContentWorkday + " OT " + clsFuncs.PopulateMultilangual("487");
            chkHolidatOTAtt.Content = MainWindow.gContentHoliday + " OT " + clsFuncs.PopulateMultilangual("488");
            chkRestdayOTAtt.Content = MainWindow.gContentRestday + " OT " + clsFuncs.PopulateMultilangual("489");
            chkOffdayOTAtt.Content = MainWindow.gContentOffday + " OT " + clsFuncs.PopulateMultilangual("490");
            // These shift and rule captions are stored only in fields. No control receives them in
            // this method.
            mCaptionByShift = clsFuncs.PopulateMultilangual("492");
            mCaptionByRule = clsFuncs.PopulateMultilangual("493");
            mCaptionByShiftOption = clsFuncs.PopulateMultilangual("494");
            mCaptionByRuleOption = clsFuncs.PopulateMultilangual("495");
            mCaptionIncludeAbsentWithoutShift = clsFuncs.PopulateMultilangual("496");
            mCaptionIncludeOnLeaveWithoutShift = clsFuncs.PopulateMultilangual("497");
            mCaptionIncludeHolidayWithoutShift = clsFuncs.PopulateMultilangual("498");
            mCaptionIncludeScheduleWithoutShift = clsFuncs.PopulateMultilangual("499");
            // The with-rule captions reuse keys 496 to 499, the same keys as the with-shift
            // captions above. Each pair therefore holds identical text unless the lookup returns
            // different results between calls.
            mCaptionIncludeAbsentWithoutRule = clsFuncs.PopulateMultilangual("496");
            mCaptionIncludeOnLeaveWithoutRule = clsFuncs.PopulateMultilangual("497");
            mCaptionIncludeHolidayWithoutRule = clsFuncs.PopulateMultilangual("498");
            mCaptionIncludeScheduleWithoutRule = clsFuncs.PopulateMultilangual("499");
            // These captions, like the shift and rule ones, are kept in fields rather than set on
            // a control here.
            mCaptionEmployeeClockingLogs = clsFuncs.PopulateMultilangual("500");
            mCaptionShowDormantFace = clsFuncs.PopulateMultilangual("501");
            mCaptionEmployeeDetailed = clsFuncs.PopulateMultilangual("502");
            mCaptionAppendPdf = clsFuncs.PopulateMultilangual("503");
            mCaptionShowCoord = clsFuncs.PopulateMultilangual("504");
            mCaptionDData = clsFuncs.PopulateMultilangual("505");
            mCaptionFailAttStatus = clsFuncs.PopulateMultilangual("506");
            mCaptionExtra01 = clsFuncs.PopulateMultilangual("");
            mCaptionExtra02 = clsFuncs.PopulateMultilangual("");
            mCaptionExtra03 = clsFuncs.PopulateMultilangual("");
            mCaptionExtra04 = clsFuncs.PopulateMultilangual("");
            mCaptionExtra05 = clsFuncs.PopulateMultilangual("");
            mCaptionExtra06 = clsFuncs.PopulateMultilangual("");
            mCaptionExtra07 = clsFuncs.PopulateMultilangual("");
            mCaptionExtra08 = clsFuncs.PopulateMultilangual("");
            mCaptionExtra09 = clsFuncs.PopulateMultilangual("");
            mCaptionExtra10 = clsFuncs.PopulateMultilangual("");
            mCaptionExtra11 = clsFuncs.PopulateMultilangual("");
            // Button captions are also looked up, so OK and Cancel follow the selected language
            // like the rest of the window.
            btnOK.Content = clsFuncs.PopulateMultilangual("209");
            btnCancel.Content = clsFuncs.PopulateMultilangual("210");
            // Email, format and language labels and the send-to-user check box are set last. Their
            // position in the method has no effect on the result, because each assignment is
            // independent.
            lblEmail.Content = clsFuncs.PopulateMultilangual("512");
            lblFormat.Content = clsFuncs.PopulateMultilangual("513");
            lblLanguage.Content = clsFuncs.PopulateMultilangual("514");
            chkSendEmailUser.Content = clsFuncs.PopulateMultilangual("515");
        }

        /// <summary>
        /// Sets up the window first and then applies the theme to each control. Every collection it
        /// loops over must be non-null, or the foreach throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InitializeWindowIconAndTheme()
        {
            // The window-level setup runs before any per-control theming, so control styles are
            // applied after it.
            Ingress.Helpers.AppHelper.InitializeWindow(this);
            // The explicit CheckEdit loop variable casts each element when the collection's
            // element type is broader than CheckEdit. In that case a non-CheckEdit element throws
            // InvalidCastException partway through, leaving the controls before it themed and the
            // rest untouched.
            foreach (CheckEdit b in mFirstCheckGroup)
                Ingress.Helpers.AppHelper.ApplyTheme(b);
            foreach (CheckEdit d in mSecondCheckGroup)
                Ingress.Helpers.AppHelper.ApplyTheme(d);
            // The radio buttons, the total label and text box, and the operator combo are themed
            // one by one, besides the three groups.
            Ingress.Helpers.AppHelper.ApplyTheme(rbAll);
            Ingress.Helpers.AppHelper.ApplyTheme(rbEither);
            Ingress.Helpers.AppHelper.ApplyTheme(lblTotal);
            Ingress.Helpers.AppHelper.ApplyTheme(txtTotal);
            Ingress.Helpers.AppHelper.ApplyTheme(cboOperator);
            // The third group is themed last. Nothing shown makes its result depend on the earlier
            // calls.
            foreach (CheckEdit f in mThirdCheckGroup)
                Ingress.Helpers.AppHelper.ApplyTheme(f);
        }
    }
}
#pragma warning restore 1591
