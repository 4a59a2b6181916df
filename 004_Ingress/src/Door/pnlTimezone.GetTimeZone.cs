/*
 * Reads the start and end text of three time windows for each of the seven days from the panel's
 * editors, validates them, and packs them into three strings, one per window. First, every window
 * is checked alone in a fixed order: window 1 for Sunday through Saturday, then window 2, then
 * window 3. After that, CheckTimeRanges judges each day's three windows together, starting with
 * Sunday. The first failure ends the method with false. Only when all 21 windows and all seven
 * days pass are the ref strings written, in a day order chosen by SystemSettings.FirstDayOfWeek.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Ingress;
using DevExpress.Xpf.Editors;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;
using System.Runtime.CompilerServices;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlTimezone.xaml
    /// </summary>
    public partial class pnlTimezone : UserControl
    {
        #region GetTimeZone
        /// <summary>
        /// Validates every window of every weekday, and only when all checks pass does it fill the
        /// three ref strings. On any failure it shows one message and returns false, leaving the
        /// ref arguments as the caller passed them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool GetTimeZone(ref string timezone1, ref string timezone2, ref string timezone3)
        {
            #region sunday1
            // Each window is read twice from the same editor text. The string form is used to
            // build the output, and the integer form is used only for the checks below.
            string sun1_start1 = clsFuncs.Convert_ProperTimezone(SunStartTime1.DisplayText.Trim());
            // The end editor's text goes through the same Trim and Convert_ProperTimezone call as
            // the start, so both strings this window adds to timezone1 are produced the same way.
            string sun1_end1 = clsFuncs.Convert_ProperTimezone(SunEndTime1.DisplayText.Trim());

            // Of window 1's two integers, only the end is handed to CheckTimeRanges directly. The
            // start reaches it only through the difference taken from it.
            int sun1_start2 = clsFuncs.Convert_ProperMinute(SunStartTime1.DisplayText.Trim());
            int sun1_end2 = clsFuncs.Convert_ProperMinute(SunEndTime1.DisplayText.Trim());

            // The end value minus the start value. Zero or more passes this per-window check. For
            // example, a start of 480 and an end of 1020 give 540.
            int sun_price_diff = sun1_end2 - sun1_start2;

            // A negative difference is rejected with one exception: exactly -1439 is accepted. For
            // example, a start of 1439 and an end of 0 give 0 - 1439 = -1439. Any other end below
            // the start, such as a start of 600 and an end of 540 (-60), stops the whole method.
            if (sun_price_diff < 0)
            {
                // Only the exact value -1439 gets through, so -1438 and -1440 both fail. A window
                // accepted this way is still written to the output as entered, because nothing
                // later swaps or changes its start and end.
                if (sun_price_diff != -1439)
                {
                    // The message is shown here and the method returns at the first failing
                    // window. Windows later in this method are never examined after a failure.
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }

            #endregion

            #region monday2
            // Monday's first window repeats Sunday's reading and rule. All seven first windows are
            // checked before any second window, so an inverted Saturday first window is reported
            // before an inverted Sunday second window.
            string mon1_start1 = clsFuncs.Convert_ProperTimezone(MonStartTime1.DisplayText.Trim());
            string mon1_end1 = clsFuncs.Convert_ProperTimezone(MonEndTime1.DisplayText.Trim());

            // mon1_end2 is what CheckTimeRanges receives as Monday's window 1 end, in the call
            // that pairs Monday's values with arrDays[1].
            int mon1_start2 = clsFuncs.Convert_ProperMinute(MonStartTime1.DisplayText.Trim());
            int mon1_end2 = clsFuncs.Convert_ProperMinute(MonEndTime1.DisplayText.Trim());

            // A difference of zero passes. A start and an end that both convert to 540 give 0, so
            // a window of no length is not rejected by this check.
            int mon_price_diff = mon1_end2 - mon1_start2;

            if (mon_price_diff < 0)
            {
                if (mon_price_diff != -1439)
                {
                    // Every rejection in this method shows this same resource text, title and
                    // icon, whichever day or window failed. The message therefore cannot point to
                    // the editor at fault.
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region tuesday3
            // Tuesday's window 1 texts, tue1_start1 and tue1_end1, appear in every branch of the
            // switch at the end, at a position that depends on FirstDayOfWeek.
            string tue1_start1 = clsFuncs.Convert_ProperTimezone(TueStartTime1.DisplayText.Trim());
            string tue1_end1 = clsFuncs.Convert_ProperTimezone(TueEndTime1.DisplayText.Trim());

            int tue1_start2 = clsFuncs.Convert_ProperMinute(TueStartTime1.DisplayText.Trim());
            int tue1_end2 = clsFuncs.Convert_ProperMinute(TueEndTime1.DisplayText.Trim());

            // For example, a start of 1020 and an end of 480 give -540. That is below zero and not
            // -1439, so the method returns here and the Wednesday editors are never read.
            int tue_price_diff = tue1_end2 - tue1_start2;

            if (tue_price_diff < 0)
            {
                if (tue_price_diff != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region wednesday4
            // Wednesday's first window follows the same rule, and its values end up in the
            // CheckTimeRanges call that carries arrDays[3].
            string wed1_start1 = clsFuncs.Convert_ProperTimezone(WedStartTime1.DisplayText.Trim());
            string wed1_end1 = clsFuncs.Convert_ProperTimezone(WedEndTime1.DisplayText.Trim());

            int wed1_start2 = clsFuncs.Convert_ProperMinute(WedStartTime1.DisplayText.Trim());
            int wed1_end2 = clsFuncs.Convert_ProperMinute(WedEndTime1.DisplayText.Trim());

            int wed_price_diff = wed1_end2 - wed1_start2;

            if (wed_price_diff < 0)
            {
                if (wed_price_diff != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region thursday5
            // Thursday's first window reads ThurStartTime1 and ThurEndTime1 and goes to the call
            // that carries arrDays[4].
            string thurs1_start1 = clsFuncs.Convert_ProperTimezone(ThurStartTime1.DisplayText.Trim());
            string thurs1_end1 = clsFuncs.Convert_ProperTimezone(ThurEndTime1.DisplayText.Trim());

            int thurs1_start2 = clsFuncs.Convert_ProperMinute(ThurStartTime1.DisplayText.Trim());
            int thurs1_end2 = clsFuncs.Convert_ProperMinute(ThurEndTime1.DisplayText.Trim());

            int thurs_price_diff = thurs1_end2 - thurs1_start2;

            if (thurs_price_diff < 0)
            {
                if (thurs_price_diff != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region friday6
            // Friday's first window is paired with arrDays[5] in the CheckTimeRanges chain below.
            string fri1_start1 = clsFuncs.Convert_ProperTimezone(FriStartTime1.DisplayText.Trim());
            string fri1_end1 = clsFuncs.Convert_ProperTimezone(FriEndTime1.DisplayText.Trim());

            int fri1_start2 = clsFuncs.Convert_ProperMinute(FriStartTime1.DisplayText.Trim());
            int fri1_end2 = clsFuncs.Convert_ProperMinute(FriEndTime1.DisplayText.Trim());

            int fri_price_diff = fri1_end2 - fri1_start2;

            if (fri_price_diff < 0)
            {
                if (fri_price_diff != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region saturday7
            // Saturday's first window is the last first-window check. Once it passes, every first
            // window has a difference of zero or more, or exactly -1439.
            string sat1_start1 = clsFuncs.Convert_ProperTimezone(SatStartTime1.DisplayText.Trim());
            string sat1_end1 = clsFuncs.Convert_ProperTimezone(SatEndTime1.DisplayText.Trim());

            int sat1_start2 = clsFuncs.Convert_ProperMinute(SatStartTime1.DisplayText.Trim());
            int sat1_end2 = clsFuncs.Convert_ProperMinute(SatEndTime1.DisplayText.Trim());

            int sat_price_diff = sat1_end2 - sat1_start2;

            if (sat_price_diff < 0)
            {
                if (sat_price_diff != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region sunday21
            // The second-window blocks repeat the first-window rule for each day. They run even if
            // that day's second-window checkbox is not ticked, so an unused second window must
            // still pass this check.
            string sun2_start1 = clsFuncs.Convert_ProperTimezone(SunStartTime2.DisplayText.Trim());
            // Sunday's second-window strings feed only timezone2. Windows never mix between the
            // three output strings.
            string sun2_end1 = clsFuncs.Convert_ProperTimezone(SunEndTime2.DisplayText.Trim());

            // Both integers of window 2, start and end, are passed to CheckTimeRanges. Windows 1
            // and 3 each pass only one endpoint directly.
            int sun2_start2 = clsFuncs.Convert_ProperMinute(SunStartTime2.DisplayText.Trim());
            int sun2_end2 = clsFuncs.Convert_ProperMinute(SunEndTime2.DisplayText.Trim());

            // This difference is passed to compare for Sunday together with the first and third
            // window differences.
            int sun_price_diff1 = sun2_end2 - sun2_start2;

            if (sun_price_diff1 < 0)
            {
                if (sun_price_diff1 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region monday22

            // Monday's second window. A failure here comes before any CheckTimeRanges call,
            // because those run only after all 21 per-window checks.
            string mon2_start1 = clsFuncs.Convert_ProperTimezone(MonStartTime2.DisplayText.Trim());
            string mon2_end1 = clsFuncs.Convert_ProperTimezone(MonEndTime2.DisplayText.Trim());

            int mon2_start2 = clsFuncs.Convert_ProperMinute(MonStartTime2.DisplayText.Trim());
            int mon2_end2 = clsFuncs.Convert_ProperMinute(MonEndTime2.DisplayText.Trim());

            int mon_price_diff1 = mon2_end2 - mon2_start2;

            if (mon_price_diff1 < 0)
            {
                if (mon_price_diff1 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region Tuesday23
            // Tuesday's second window. tue2_start2 and tue2_end2 go to the Tuesday call with
            // arrDays[2].
            string tue2_start1 = clsFuncs.Convert_ProperTimezone(TueStartTime2.DisplayText.Trim());
            string tue2_end1 = clsFuncs.Convert_ProperTimezone(TueEndTime2.DisplayText.Trim());

            int tue2_start2 = clsFuncs.Convert_ProperMinute(TueStartTime2.DisplayText.Trim());
            int tue2_end2 = clsFuncs.Convert_ProperMinute(TueEndTime2.DisplayText.Trim());

            // For example, a start of 720 and an end of 780 give 60 and pass. Swapping them gives
            // -60, which stops the method.
            int tue_price_diff1 = tue2_end2 - tue2_start2;

            if (tue_price_diff1 < 0)
            {
                if (tue_price_diff1 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region wednesday24
            // Wednesday's second window is checked only after Tuesday's second window has passed.
            string wed2_start1 = clsFuncs.Convert_ProperTimezone(WedStartTime2.DisplayText.Trim());
            string wed2_end1 = clsFuncs.Convert_ProperTimezone(WedEndTime2.DisplayText.Trim());

            int wed2_start2 = clsFuncs.Convert_ProperMinute(WedStartTime2.DisplayText.Trim());
            int wed2_end2 = clsFuncs.Convert_ProperMinute(WedEndTime2.DisplayText.Trim());

            int wed_price_diff1 = wed2_end2 - wed2_start2;

            if (wed_price_diff1 < 0)
            {
                if (wed_price_diff1 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region thursday25
            // Thursday's second window uses ThurStartTime2 and ThurEndTime2. chkThurTime2 is
            // handed on together with these values, but this method never reads it.
            string thurs2_start1 = clsFuncs.Convert_ProperTimezone(ThurStartTime2.DisplayText.Trim());
            string thurs2_end1 = clsFuncs.Convert_ProperTimezone(ThurEndTime2.DisplayText.Trim());

            int thurs2_start2 = clsFuncs.Convert_ProperMinute(ThurStartTime2.DisplayText.Trim());
            int thurs2_end2 = clsFuncs.Convert_ProperMinute(ThurEndTime2.DisplayText.Trim());

            int thurs_price_diff1 = thurs2_end2 - thurs2_start2;

            if (thurs_price_diff1 < 0)
            {
                if (thurs_price_diff1 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region friday26
            // Friday's second window is paired with chkFriTime2 and arrDays[5] in the
            // CheckTimeRanges chain.
            string fri2_start1 = clsFuncs.Convert_ProperTimezone(FriStartTime2.DisplayText.Trim());
            string fri2_end1 = clsFuncs.Convert_ProperTimezone(FriEndTime2.DisplayText.Trim());

            int fri2_start2 = clsFuncs.Convert_ProperMinute(FriStartTime2.DisplayText.Trim());
            int fri2_end2 = clsFuncs.Convert_ProperMinute(FriEndTime2.DisplayText.Trim());

            int fri_price_diff1 = fri2_end2 - fri2_start2;

            if (fri_price_diff1 < 0)
            {
                if (fri_price_diff1 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region saturday27
            // Saturday's second window closes the second-window checks. Its start and end go into
            // the last CheckTimeRanges call, together with arrDays[6].
            string sat2_start1 = clsFuncs.Convert_ProperTimezone(SatStartTime2.DisplayText.Trim());
            string sat2_end1 = clsFuncs.Convert_ProperTimezone(SatEndTime2.DisplayText.Trim());

            int sat2_start2 = clsFuncs.Convert_ProperMinute(SatStartTime2.DisplayText.Trim());
            int sat2_end2 = clsFuncs.Convert_ProperMinute(SatEndTime2.DisplayText.Trim());

            int sat_price_diff1 = sat2_end2 - sat2_start2;

            if (sat_price_diff1 < 0)
            {
                if (sat_price_diff1 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region sunday31
            // The third-window blocks follow the same rule. An inverted third window fails here,
            // before compare can take its checkbox into account.
            string sun3_start1 = clsFuncs.Convert_ProperTimezone(SunStartTime3.DisplayText.Trim());
            // Sunday's third-window strings feed only timezone3.
            string sun3_end1 = clsFuncs.Convert_ProperTimezone(SunEndTime3.DisplayText.Trim());

            // Of window 3's integers, only the start is handed to CheckTimeRanges directly. The
            // end reaches it only through the difference below.
            int sun3_start2 = clsFuncs.Convert_ProperMinute(SunStartTime3.DisplayText.Trim());
            int sun3_end2 = clsFuncs.Convert_ProperMinute(SunEndTime3.DisplayText.Trim());

            // For example, a start of 900 and an end of 840 give -60, so an inverted Sunday third
            // window ends the method before Monday's third window is read.
            int sun_price_diff2 = sun3_end2 - sun3_start2;

            if (sun_price_diff2 < 0)
            {
                if (sun_price_diff2 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region monday32

            // Monday's third window is paired with chkMonTime3 in Monday's CheckTimeRanges call.
            string mon3_start1 = clsFuncs.Convert_ProperTimezone(MonStartTime3.DisplayText.Trim());
            string mon3_end1 = clsFuncs.Convert_ProperTimezone(MonEndTime3.DisplayText.Trim());

            int mon3_start2 = clsFuncs.Convert_ProperMinute(MonStartTime3.DisplayText.Trim());
            int mon3_end2 = clsFuncs.Convert_ProperMinute(MonEndTime3.DisplayText.Trim());

            int mon_price_diff2 = mon3_end2 - mon3_start2;

            if (mon_price_diff2 < 0)
            {
                if (mon_price_diff2 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region Tuesday33

            // Tuesday's third window. tue3_start1 and tue3_end1 take the same position in
            // timezone3 that tue1_start1 and tue1_end1 take in timezone1.
            string tue3_start1 = clsFuncs.Convert_ProperTimezone(TueStartTime3.DisplayText.Trim());
            string tue3_end1 = clsFuncs.Convert_ProperTimezone(TueEndTime3.DisplayText.Trim());

            int tue3_start2 = clsFuncs.Convert_ProperMinute(TueStartTime3.DisplayText.Trim());
            int tue3_end2 = clsFuncs.Convert_ProperMinute(TueEndTime3.DisplayText.Trim());

            int tue_price_diff2 = tue3_end2 - tue3_start2;

            if (tue_price_diff2 < 0)
            {
                if (tue_price_diff2 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region wednesday34
            // Wednesday's third window is paired with chkWedTime3 and arrDays[3].
            string wed3_start1 = clsFuncs.Convert_ProperTimezone(WedStartTime3.DisplayText.Trim());
            string wed3_end1 = clsFuncs.Convert_ProperTimezone(WedEndTime3.DisplayText.Trim());

            int wed3_start2 = clsFuncs.Convert_ProperMinute(WedStartTime3.DisplayText.Trim());
            int wed3_end2 = clsFuncs.Convert_ProperMinute(WedEndTime3.DisplayText.Trim());

            int wed_price_diff2 = wed3_end2 - wed3_start2;

            if (wed_price_diff2 < 0)
            {
                if (wed_price_diff2 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region thursday35
            string thurs3_start1 = clsFuncs.Convert_ProperTimezone(ThurStartTime3.DisplayText.Trim());
            string thurs3_end1 = clsFuncs.Convert_ProperTimezone(ThurEndTime3.DisplayText.Trim());

            int thurs3_start2 = clsFuncs.Convert_ProperMinute(ThurStartTime3.DisplayText.Trim());
            int thurs3_end2 = clsFuncs.Convert_ProperMinute(ThurEndTime3.DisplayText.Trim());

            int thurs_price_diff2 = thurs3_end2 - thurs3_start2;

            if (thurs_price_diff2 < 0)
            {
                if (thurs_price_diff2 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region friday36
            // Friday's third window. fri3_start2 is the only one of its integers passed directly
            // to CheckTimeRanges.
            string fri3_start1 = clsFuncs.Convert_ProperTimezone(FriStartTime3.DisplayText.Trim());
            string fri3_end1 = clsFuncs.Convert_ProperTimezone(FriEndTime3.DisplayText.Trim());

            int fri3_start2 = clsFuncs.Convert_ProperMinute(FriStartTime3.DisplayText.Trim());
            int fri3_end2 = clsFuncs.Convert_ProperMinute(FriEndTime3.DisplayText.Trim());

            int fri_price_diff2 = fri3_end2 - fri3_start2;

            if (fri_price_diff2 < 0)
            {
                if (fri_price_diff2 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion

            #region saturday37
            // Saturday's third window is the last of the 21 per-window checks. After it passes,
            // only CheckTimeRanges can still reject the input.
            string sat3_start1 = clsFuncs.Convert_ProperTimezone(SatStartTime3.DisplayText.Trim());
            string sat3_end1 = clsFuncs.Convert_ProperTimezone(SatEndTime3.DisplayText.Trim());

            int sat3_start2 = clsFuncs.Convert_ProperMinute(SatStartTime3.DisplayText.Trim());
            int sat3_end2 = clsFuncs.Convert_ProperMinute(SatEndTime3.DisplayText.Trim());

            int sat_price_diff2 = sat3_end2 - sat3_start2;

            if (sat_price_diff2 < 0)
            {
                if (sat_price_diff2 != -1439)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Properties.Resources.Display_TimeZone_StartTiemGreaterOrEqualEndTime), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            #endregion



            // The day names come from the configured first day of the week. The index passed with
            // each compare call below is the only thing tying a day's windows to the name shown in
            // its message.
            string[] arrDays = clsFuncs.TimeZone_GetLanguageDayOfWeek(SystemSettings.FirstDayOfWeek);

            // compare receives the three differences for one day, the end of window 1, the start
            // and end of window 2, the start of window 3, the checkboxes for windows 2 and 3, and
            // a day name. Days are checked Sunday through Saturday, and the first day that fails
            // ends the method.
            if (CheckTimeRanges(sun_price_diff, sun_price_diff1, sun_price_diff2, sun1_end2, sun2_start2, sun2_end2, sun3_start2, chkSunTime2, chkSunTime3, arrDays[0]) == false)
            {
                // GetTimeZone shows no message of its own before this return.
                return false;
            }
            else if (CheckTimeRanges(mon_price_diff, mon_price_diff1, mon_price_diff2, mon1_end2, mon2_start2, mon2_end2, mon3_start2, chkMonTime2, chkMonTime3, arrDays[1]) == false)
            {
                // Each call sits in an else-if, so Monday is judged only after Sunday has passed.
                // arrDays[1] goes with Monday's values whatever FirstDayOfWeek is.
                return false;
            }
            else if (CheckTimeRanges(tue_price_diff, tue_price_diff1, tue_price_diff2, tue1_end2, tue2_start2, tue2_end2, tue3_start2, chkTueTime2, chkTueTime3, arrDays[2]) == false)
            {
                // Tuesday is judged third, with arrDays[2] as its day name.
                return false;
            }
            else if (CheckTimeRanges(wed_price_diff, wed_price_diff1, wed_price_diff2, wed1_end2, wed2_start2, wed2_end2, wed3_start2, chkWedTime2, chkWedTime3, arrDays[3]) == false)
            {
                // For example, if Sunday through Tuesday pass and Wednesday fails, Thursday
                // through Saturday are never judged and the method returns false.
                return false;
            }
            else if (CheckTimeRanges(thurs_price_diff, thurs_price_diff1, thurs_price_diff2, thurs1_end2, thurs2_start2, thurs2_end2, thurs3_start2, chkThurTime2, chkThurTime3, arrDays[4]) == false)
            {
                // Thursday is judged fifth, with arrDays[4].
                return false;
            }
            else if (CheckTimeRanges(fri_price_diff, fri_price_diff1, fri_price_diff2, fri1_end2, fri2_start2, fri2_end2, fri3_start2, chkFriTime2, chkFriTime3, arrDays[5]) == false)
            {
                return false;
            }
            else if (CheckTimeRanges(sat_price_diff, sat_price_diff1, sat_price_diff2, sat1_end2, sat2_start2, sat2_end2, sat3_start2, chkSatTime2, chkSatTime3, arrDays[6]) == false)
            {
                // arrDays[6] requires TimeZone_GetLanguageDayOfWeek to return at least seven
                // names. A shorter array would throw IndexOutOfRangeException when the chain
                // reaches that index.
                return false;
            }
            else
            {
                // The three output strings are built only after every day has passed both the
                // per-window checks and compare.
                switch (SystemSettings.FirstDayOfWeek)
                {
                    // Each output string is the start text and then the end text for each of seven
                    // days. timezone1 takes window 1 of every day, timezone2 takes window 2, and
                    // timezone3 takes window 3. The three strings always use the same day order,
                    // so position N in one string refers to the same day as position N in the
                    // other two.
                    case DayOfWeek.Sunday:
                        // With Sunday as the first day, the days are concatenated Sunday through
                        // Saturday.
                        timezone1 = sun1_start1 + sun1_end1 + mon1_start1 + mon1_end1 + tue1_start1 + tue1_end1 + wed1_start1 + wed1_end1 + thurs1_start1 + thurs1_end1 + fri1_start1 + fri1_end1 + sat1_start1 + sat1_end1;
                        // The concatenation never reads chkSunTime2 or any other checkbox, so a
                        // second window whose checkbox is unticked is still included in timezone2.
                        timezone2 = sun2_start1 + sun2_end1 + mon2_start1 + mon2_end1 + tue2_start1 + tue2_end1 + wed2_start1 + wed2_end1 + thurs2_start1 + thurs2_end1 + fri2_start1 + fri2_end1 + sat2_start1 + sat2_end1;
                        // timezone3 likewise includes every third window, ticked or not.
                        timezone3 = sun3_start1 + sun3_end1 + mon3_start1 + mon3_end1 + tue3_start1 + tue3_end1 + wed3_start1 + wed3_end1 + thurs3_start1 + thurs3_end1 + fri3_start1 + fri3_end1 + sat3_start1 + sat3_end1;
                        break;
                    // With Monday as the first day, the days run Saturday, Sunday, Monday,
                    // Tuesday, Wednesday, Thursday, Friday.
                    case DayOfWeek.Monday:
                        // For example, timezone1 here begins with sat1_start1 and sat1_end1 and
                        // ends with fri1_start1 and fri1_end1.
                        timezone1 = sat1_start1 + sat1_end1 + sun1_start1 + sun1_end1 + mon1_start1 + mon1_end1 + tue1_start1 + tue1_end1 + wed1_start1 + wed1_end1 + thurs1_start1 + thurs1_end1 + fri1_start1 + fri1_end1;
                        timezone2 = sat2_start1 + sat2_end1 + sun2_start1 + sun2_end1 + mon2_start1 + mon2_end1 + tue2_start1 + tue2_end1 + wed2_start1 + wed2_end1 + thurs2_start1 + thurs2_end1 + fri2_start1 + fri2_end1;
                        timezone3 = sat3_start1 + sat3_end1 + sun3_start1 + sun3_end1 + mon3_start1 + mon3_end1 + tue3_start1 + tue3_end1 + wed3_start1 + wed3_end1 + thurs3_start1 + thurs3_end1 + fri3_start1 + fri3_end1;

                        break;
                    // With Tuesday as the first day, the days run Friday, Saturday, Sunday,
                    // Monday, Tuesday, Wednesday, Thursday.
                    case DayOfWeek.Tuesday:
                        timezone1 = fri1_start1 + fri1_end1 + sat1_start1 + sat1_end1 + sun1_start1 + sun1_end1 + mon1_start1 + mon1_end1 + tue1_start1 + tue1_end1 + wed1_start1 + wed1_end1 + thurs1_start1 + thurs1_end1;
                        timezone2 = fri2_start1 + fri2_end1 + sat2_start1 + sat2_end1 + sun2_start1 + sun2_end1 + mon2_start1 + mon2_end1 + tue2_start1 + tue2_end1 + wed2_start1 + wed2_end1 + thurs2_start1 + thurs2_end1;
                        timezone3 = fri3_start1 + fri3_end1 + sat3_start1 + sat3_end1 + sun3_start1 + sun3_end1 + mon3_start1 + mon3_end1 + tue3_start1 + tue3_end1 + wed3_start1 + wed3_end1 + thurs3_start1 + thurs3_end1;

                        break;
                    // With Wednesday as the first day, the days run Thursday through Wednesday, so
                    // Wednesday's windows are the last two pieces of each string.
                    case DayOfWeek.Wednesday:
                        timezone1 = thurs1_start1 + thurs1_end1 + fri1_start1 + fri1_end1 + sat1_start1 + sat1_end1 + sun1_start1 + sun1_end1 + mon1_start1 + mon1_end1 + tue1_start1 + tue1_end1 + wed1_start1 + wed1_end1;
                        timezone2 = thurs2_start1 + thurs2_end1 + fri2_start1 + fri2_end1 + sat2_start1 + sat2_end1 + sun2_start1 + sun2_end1 + mon2_start1 + mon2_end1 + tue2_start1 + tue2_end1 + wed2_start1 + wed2_end1;
                        timezone3 = thurs3_start1 + thurs3_end1 + fri3_start1 + fri3_end1 + sat3_start1 + sat3_end1 + sun3_start1 + sun3_end1 + mon3_start1 + mon3_end1 + tue3_start1 + tue3_end1 + wed3_start1 + wed3_end1;

                        break;
                    // With Thursday as the first day, the days run Wednesday, Thursday, Friday,
                    // Saturday, Sunday, Monday, Tuesday.
                    case DayOfWeek.Thursday:
                        timezone1 = wed1_start1 + wed1_end1 + thurs1_start1 + thurs1_end1 + fri1_start1 + fri1_end1 + sat1_start1 + sat1_end1 + sun1_start1 + sun1_end1 + mon1_start1 + mon1_end1 + tue1_start1 + tue1_end1;
                        timezone2 = wed2_start1 + wed2_end1 + thurs2_start1 + thurs2_end1 + fri2_start1 + fri2_end1 + sat2_start1 + sat2_end1 + sun2_start1 + sun2_end1 + mon2_start1 + mon2_end1 + tue2_start1 + tue2_end1;
                        timezone3 = wed3_start1 + wed3_end1 + thurs3_start1 + thurs3_end1 + fri3_start1 + fri3_end1 + sat3_start1 + sat3_end1 + sun3_start1 + sun3_end1 + mon3_start1 + mon3_end1 + tue3_start1 + tue3_end1;

                        break;
                    // With Friday as the first day, the days run Tuesday through Monday.
                    case DayOfWeek.Friday:
                        timezone1 = tue1_start1 + tue1_end1 + wed1_start1 + wed1_end1 + thurs1_start1 + thurs1_end1 + fri1_start1 + fri1_end1 + sat1_start1 + sat1_end1 + sun1_start1 + sun1_end1 + mon1_start1 + mon1_end1;
                        timezone2 = tue2_start1 + tue2_end1 + wed2_start1 + wed2_end1 + thurs2_start1 + thurs2_end1 + fri2_start1 + fri2_end1 + sat2_start1 + sat2_end1 + sun2_start1 + sun2_end1 + mon2_start1 + mon2_end1;
                        timezone3 = tue3_start1 + tue3_end1 + wed3_start1 + wed3_end1 + thurs3_start1 + thurs3_end1 + fri3_start1 + fri3_end1 + sat3_start1 + sat3_end1 + sun3_start1 + sun3_end1 + mon3_start1 + mon3_end1;

                        break;
                    // With Saturday as the first day, the days run Monday through Sunday, so
                    // Sunday's windows come last.
                    case DayOfWeek.Saturday:
                        timezone1 = mon1_start1 + mon1_end1 + tue1_start1 + tue1_end1 + wed1_start1 + wed1_end1 + thurs1_start1 + thurs1_end1 + fri1_start1 + fri1_end1 + sat1_start1 + sat1_end1 + sun1_start1 + sun1_end1;
                        timezone2 = mon2_start1 + mon2_end1 + tue2_start1 + tue2_end1 + wed2_start1 + wed2_end1 + thurs2_start1 + thurs2_end1 + fri2_start1 + fri2_end1 + sat2_start1 + sat2_end1 + sun2_start1 + sun2_end1;
                        timezone3 = mon3_start1 + mon3_end1 + tue3_start1 + tue3_end1 + wed3_start1 + wed3_end1 + thurs3_start1 + thurs3_end1 + fri3_start1 + fri3_end1 + sat3_start1 + sat3_end1 + sun3_start1 + sun3_end1;
                        break;

                    // Any FirstDayOfWeek value not matched by the cases above falls back to the
                    // Sunday through Saturday order.
                    default:
                        // As in every branch, each string joins 14 pieces, a start and an end for
                        // each of seven days, with no separator between them.
                        timezone1 = sun1_start1 + sun1_end1 + mon1_start1 + mon1_end1 + tue1_start1 + tue1_end1 + wed1_start1 + wed1_end1 + thurs1_start1 + thurs1_end1 + fri1_start1 + fri1_end1 + sat1_start1 + sat1_end1;
                        timezone2 = sun2_start1 + sun2_end1 + mon2_start1 + mon2_end1 + tue2_start1 + tue2_end1 + wed2_start1 + wed2_end1 + thurs2_start1 + thurs2_end1 + fri2_start1 + fri2_end1 + sat2_start1 + sat2_end1;
                        timezone3 = sun3_start1 + sun3_end1 + mon3_start1 + mon3_end1 + tue3_start1 + tue3_end1 + wed3_start1 + wed3_end1 + thurs3_start1 + thurs3_end1 + fri3_start1 + fri3_end1 + sat3_start1 + sat3_end1;
                        break;
                }


                // Returns true only on this path, and only here are all three ref strings
                // assigned.
                return true;
            }

        }
        #endregion
    }
}
