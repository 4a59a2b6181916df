/*
 * Validates the weekly access time set entered on this panel and saves whatever changed. The panel
 * has three windows per weekday, 21 start and end pairs in all. Each editor's text is converted by
 * clsFuncs into a string that gets stored and a minute count used only for checking. The first
 * window whose end comes before its start shows a message box and stops the whole method. Windows
 * that pass are joined into per-slot strings rotated to SystemSettings.FirstDayOfWeek, plus
 * fallback strings for slots 2 and 3 in which an unticked day borrows its slot 1 window. The panel
 * fields oldtimezone1 to 3 and oldflag2 and oldflag3 are only read here, so they must already hold
 * the stored values for the change checks to mean anything.
 */
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Editors;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for pnlTime.xaml
    /// </summary>
    public partial class pnlTime : UserControl
    {

        /// <summary>
        /// NoInlining stops the JIT from folding this method into its caller, so the method always
        /// runs in its own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool InsertTimeZoneIntoTimeSet(ref bool isChangeSuccess)
        {
            // Slot 1 strings, a start and end pair for each weekday from Sunday to Saturday, with
            // the leading s or e marking start or end. They are stored in day1 and also serve as
            // fallbacks for the slot 2 and slot 3 t values.
            string stime;
            string etime;
            string smtime;
            string emtime;
            string sttime;
            string ettime;
            string swtime;
            string ewtime;
            string srtime;
            string ertime;
            string sftime;
            string eftime;
            string sstime;
            string estime;

            // Slot 2 strings for each weekday, taken straight from the second row of editors. day2
            // always holds these raw values, whatever state each day's checkbox is in.
            string ssunTime2;
            string esunTime2;
            string smonTime2;
            string emonTime2;
            string stueTime2;
            string etueTime2;
            string swedTime2;
            string ewedTime2;
            string sthurTime2;
            string ethurTime2;
            string sfriTime2;
            string efriTime2;
            string ssatTime2;
            string esatTime2;

            // Slot 3 strings in the same pattern. They feed day3 directly, and t8 to t14 only when
            // a day's box is not explicitly false.
            string ssunTime3;
            string esunTime3;
            string smonTime3;
            string emonTime3;
            string stueTime3;
            string etueTime3;
            string swedTime3;
            string ewedTime3;
            string sthurTime3;
            string ethurTime3;
            string sfriTime3;
            string efriTime3;
            string ssatTime3;
            string esatTime3;

            // Slot 1 minute counts that pair with the strings above. They are compared only within
            // their own pair and are never saved.
            int ss, se, smens, mens, tus, tue, wedss, wedse, thurss, thurse, fris, frie, sats, sate;
            // Minute counts for slot 2, used only by the range check for each slot 2 window.
            int ssunTime2ss, esunTime2ss, smonTime2ss, emonTime2ss, stueTime2ss, etueTime2ss, swedTime2ss, ewedTime2ss, sthurTime2ss, ethurTime2ss, sfriTime2ss, efriTime2ss, ssatTime2ss, esatTime2ss;
            // Minute counts for slot 3, used the same way as the slot 2 counts.
            int ssunTime3ss, esunTime3ss, smonTime3ss, emonTime3ss, stueTime3ss, etueTime3ss, swedTime3ss, ewedTime3ss, sthurTime3ss, ethurTime3ss, sfriTime3ss, efriTime3ss, ssatTime3ss, esatTime3ss;

            // The Timezone string is what gets stored, while the Minute value is used only for the
            // range check. Both are read from the same trimmed DisplayText so they describe the
            // same input.
            stime = clsFuncs.Convert_ProperTimezone(SunStartTime1.DisplayText.Trim());
            // Every window reads its two editors' DisplayText twice, once for the string and once
            // for the minute count. A later change to how text is cleaned must be applied to both
            // calls.
            etime = clsFuncs.Convert_ProperTimezone(SunEndTime1.DisplayText.Trim());

            ss = clsFuncs.Convert_ProperMinute(SunStartTime1.DisplayText.Trim());
            // ss and se are compared only with each other. No check relates one window to another
            // day or slot, so slot 1 and slot 2 of the same day may overlap and still pass.
            se = clsFuncs.Convert_ProperMinute(SunEndTime1.DisplayText.Trim());

            // End may not be before start, with one exception: a difference of exactly -(24*60)+1
            // = -1439 minutes is let through. For example, a start that converts to 1439 and an
            // end that converts to 0 gives 0 - 1439 = -1439 and passes, while 600 to 540 gives -60
            // and is rejected. The same test guards all 21 windows, so a change to the rule must
            // be made in every copy.
            if (se - ss < 0 && (se - ss != -(24 * 60) + 1))
            {
                // The text comes from the panel's full type name and a fixed key, so every failure
                // shows the same message and never says which day or slot was rejected.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                // A failed check returns before any database call, so one bad window saves
                // nothing, not even days that were already checked. The caller's isChangeSuccess
                // is left as it came in.
                return false;
            }

            // Monday's slot 1 pair is converted only after Sunday passed, so an early failure
            // leaves the later days' strings unassigned, which is harmless because the method has
            // already returned.
            smtime = clsFuncs.Convert_ProperTimezone(MonStartTime1.DisplayText.Trim());
            emtime = clsFuncs.Convert_ProperTimezone(MonEndTime1.DisplayText.Trim());

            // smens and mens hold Monday's start and end minutes. For example, 480 and 1020 give
            // 540, which passes.
            smens = clsFuncs.Convert_ProperMinute(MonStartTime1.DisplayText.Trim());
            mens = clsFuncs.Convert_ProperMinute(MonEndTime1.DisplayText.Trim());

            if (mens - smens < 0 && (mens - smens != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                // Same early exit as Sunday. The switch and every clsSQL call below are skipped.
                return false;
            }

            // Tuesday's pair is stored in sttime and ettime, the names that later fill the Tuesday
            // fallbacks t3 and t10.
            sttime = clsFuncs.Convert_ProperTimezone(TueStartTime1.DisplayText.Trim());
            ettime = clsFuncs.Convert_ProperTimezone(TueEndTime1.DisplayText.Trim());

            tus = clsFuncs.Convert_ProperMinute(TueStartTime1.DisplayText.Trim());
            tue = clsFuncs.Convert_ProperMinute(TueEndTime1.DisplayText.Trim());

            // With tus 1020 and tue 480 the difference is -540, which is neither non-negative nor
            // the single allowed value, so the save is refused.
            if (tue - tus < 0 && (tue - tus != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            // Wednesday's pair is stored in swtime and ewtime, which t4 and t11 reuse when their
            // box is false.
            swtime = clsFuncs.Convert_ProperTimezone(WedStartTime1.DisplayText.Trim());
            ewtime = clsFuncs.Convert_ProperTimezone(WedEndTime1.DisplayText.Trim());

            wedss = clsFuncs.Convert_ProperMinute(WedStartTime1.DisplayText.Trim());
            wedse = clsFuncs.Convert_ProperMinute(WedEndTime1.DisplayText.Trim());

            if (wedse - wedss < 0 && (wedse - wedss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            // Thursday's slot 1 pair is stored in srtime and ertime. These same names fill t5 and
            // t12, so any rename must reach every use.
            srtime = clsFuncs.Convert_ProperTimezone(ThurStartTime1.DisplayText.Trim());
            ertime = clsFuncs.Convert_ProperTimezone(ThurEndTime1.DisplayText.Trim());

            thurss = clsFuncs.Convert_ProperMinute(ThurStartTime1.DisplayText.Trim());
            thurse = clsFuncs.Convert_ProperMinute(ThurEndTime1.DisplayText.Trim());

            if (thurse - thurss < 0 && (thurse - thurss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            // Friday's pair in sftime and eftime is the fallback source for t6 and t13.
            sftime = clsFuncs.Convert_ProperTimezone(FriStartTime1.DisplayText.Trim());
            eftime = clsFuncs.Convert_ProperTimezone(FriEndTime1.DisplayText.Trim());

            fris = clsFuncs.Convert_ProperMinute(FriStartTime1.DisplayText.Trim());
            frie = clsFuncs.Convert_ProperMinute(FriEndTime1.DisplayText.Trim());

            if (frie - fris < 0 && (frie - fris != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            // Saturday is the last slot 1 window. Once it passes, all seven slot 1 strings are set
            // and the t fallbacks below can read them.
            sstime = clsFuncs.Convert_ProperTimezone(SatStartTime1.DisplayText.Trim());
            estime = clsFuncs.Convert_ProperTimezone(SatEndTime1.DisplayText.Trim());

            sats = clsFuncs.Convert_ProperMinute(SatStartTime1.DisplayText.Trim());
            sate = clsFuncs.Convert_ProperMinute(SatEndTime1.DisplayText.Trim());

            // If the allowed -1439 case ever needs to change, this is one of the 21 identical
            // conditions that must be edited together.
            if (sate - sats < 0 && (sate - sats != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                    AppLib.IngressLib.SystemSettings.SoftwareName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
                return false;
            }

            // Slot 2 windows are validated whether or not their day's checkbox is ticked, so an
            // unticked day with an inverted slot 2 window still blocks the save.
            ssunTime2 = clsFuncs.Convert_ProperTimezone(SunStartTime2.DisplayText.Trim());
            esunTime2 = clsFuncs.Convert_ProperTimezone(SunEndTime2.DisplayText.Trim());

            ssunTime2ss = clsFuncs.Convert_ProperMinute(SunStartTime2.DisplayText.Trim());
            esunTime2ss = clsFuncs.Convert_ProperMinute(SunEndTime2.DisplayText.Trim());

            // Sunday's slot 2 minutes are checked here with the same exception for a difference of
            // exactly -1439.
            if (esunTime2ss - ssunTime2ss < 0 && (esunTime2ss - ssunTime2ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                // Rejecting a slot 2 window still discards the slot 1 days that already passed,
                // because nothing has been written yet.
                return false;
            }

            #region setting time string for update to database
            // t1 to t14 hold the value actually saved for each day: t1 to t7 are slot 2 from
            // Sunday to Saturday, and t8 to t14 are slot 3 in the same order.
            string t1s, t1e;
            // IsChecked is a nullable bool, so only an explicit false takes this branch. For an
            // unchecked day, day2Time repeats that day's slot 1 window, while day2 still carries
            // the slot 2 fields as typed. A null (indeterminate) box falls to the else branch and
            // uses the slot 2 values.
            if (chkSunTime2.IsChecked == false)
            {
                // With this branch, Sunday's slot 2 position in day2Time repeats the slot 1
                // window, so the same hours are saved in both slots.
                t1s = stime;
                t1e = etime;
            }
            else
            {
                // Here t1 equals Sunday's part of day2, so day2 and day2Time differ only on days
                // whose box is explicitly false.
                t1s = ssunTime2;
                t1e = esunTime2;
            }

            // Each slot 2 day is validated before its t pair is set, so a t variable is assigned
            // only after its own window has passed.
            smonTime2 = clsFuncs.Convert_ProperTimezone(MonStartTime2.DisplayText.Trim());
            emonTime2 = clsFuncs.Convert_ProperTimezone(MonEndTime2.DisplayText.Trim());

            smonTime2ss = clsFuncs.Convert_ProperMinute(MonStartTime2.DisplayText.Trim());
            emonTime2ss = clsFuncs.Convert_ProperMinute(MonEndTime2.DisplayText.Trim());

            if (emonTime2ss - smonTime2ss < 0 && (emonTime2ss - smonTime2ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t2s, t2e;
            // Monday falls back to smtime and emtime, the Monday slot 1 strings converted earlier.
            if (chkMonTime2.IsChecked == false)
            {
                t2s = smtime;
                t2e = emtime;
            }
            else
            {
                t2s = smonTime2;
                t2e = emonTime2;
            }

            // Tuesday slot 2 follows the same order: convert, check, then resolve t3.
            stueTime2 = clsFuncs.Convert_ProperTimezone(TueStartTime2.DisplayText.Trim());
            etueTime2 = clsFuncs.Convert_ProperTimezone(TueEndTime2.DisplayText.Trim());

            stueTime2ss = clsFuncs.Convert_ProperMinute(TueStartTime2.DisplayText.Trim());
            etueTime2ss = clsFuncs.Convert_ProperMinute(TueEndTime2.DisplayText.Trim());

            if (etueTime2ss - stueTime2ss < 0 && (etueTime2ss - stueTime2ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t3s, t3e;
            // An explicitly unticked Tuesday puts sttime and ettime into t3.
            if (chkTueTime2.IsChecked == false)
            {
                t3s = sttime;
                t3e = ettime;
            }
            else
            {
                t3s = stueTime2;
                t3e = etueTime2;
            }

            // Wednesday slot 2 is read from the second Wednesday row and checked before t4 is
            // chosen.
            swedTime2 = clsFuncs.Convert_ProperTimezone(WedStartTime2.DisplayText.Trim());
            ewedTime2 = clsFuncs.Convert_ProperTimezone(WedEndTime2.DisplayText.Trim());

            swedTime2ss = clsFuncs.Convert_ProperMinute(WedStartTime2.DisplayText.Trim());
            ewedTime2ss = clsFuncs.Convert_ProperMinute(WedEndTime2.DisplayText.Trim());

            if (ewedTime2ss - swedTime2ss < 0 && (ewedTime2ss - swedTime2ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t4s, t4e;
            // t4 takes the Wednesday slot 1 strings only for an explicit false.
            if (chkWedTime2.IsChecked == false)
            {
                t4s = swtime;
                t4e = ewtime;
            }
            else
            {
                t4s = swedTime2;
                t4e = ewedTime2;
            }

            // Thursday slot 2 is converted here and resolved into t5 below.
            sthurTime2 = clsFuncs.Convert_ProperTimezone(ThurStartTime2.DisplayText.Trim());
            ethurTime2 = clsFuncs.Convert_ProperTimezone(ThurEndTime2.DisplayText.Trim());

            sthurTime2ss = clsFuncs.Convert_ProperMinute(ThurStartTime2.DisplayText.Trim());
            ethurTime2ss = clsFuncs.Convert_ProperMinute(ThurEndTime2.DisplayText.Trim());

            if (ethurTime2ss - sthurTime2ss < 0 && (ethurTime2ss - sthurTime2ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t5s, t5e;
            // An unticked Thursday reuses srtime and ertime from slot 1.
            if (chkThurTime2.IsChecked == false)
            {
                t5s = srtime;
                t5e = ertime;
            }
            else
            {
                t5s = sthurTime2;
                t5e = ethurTime2;
            }

            // Friday slot 2 feeds t6 after the range check.
            sfriTime2 = clsFuncs.Convert_ProperTimezone(FriStartTime2.DisplayText.Trim());
            efriTime2 = clsFuncs.Convert_ProperTimezone(FriEndTime2.DisplayText.Trim());

            sfriTime2ss = clsFuncs.Convert_ProperMinute(FriStartTime2.DisplayText.Trim());
            efriTime2ss = clsFuncs.Convert_ProperMinute(FriEndTime2.DisplayText.Trim());

            if (efriTime2ss - sfriTime2ss < 0 && (efriTime2ss - sfriTime2ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t6s, t6e;
            if (chkFriTime2.IsChecked == false)
            {
                t6s = sftime;
                t6e = eftime;
            }
            else
            {
                t6s = sfriTime2;
                t6e = efriTime2;
            }

            // Saturday slot 2 is the last window of this slot to be checked.
            ssatTime2 = clsFuncs.Convert_ProperTimezone(SatStartTime2.DisplayText.Trim());
            esatTime2 = clsFuncs.Convert_ProperTimezone(SatEndTime2.DisplayText.Trim());

            ssatTime2ss = clsFuncs.Convert_ProperMinute(SatStartTime2.DisplayText.Trim());
            esatTime2ss = clsFuncs.Convert_ProperMinute(SatEndTime2.DisplayText.Trim());

            if (esatTime2ss - ssatTime2ss < 0 && (esatTime2ss - ssatTime2ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t7s, t7e;
            // t7 completes the slot 2 set. From here on, t1 to t7 all hold values and can be
            // joined into day2Time.
            if (chkSatTime2.IsChecked == false)
            {
                t7s = sstime;
                t7e = estime;
            }
            else
            {
                t7s = ssatTime2;
                t7e = esatTime2;
            }

            // Slot 3 checks follow the same rule and likewise run regardless of the checkbox
            // state.
            ssunTime3 = clsFuncs.Convert_ProperTimezone(SunStartTime3.DisplayText.Trim());
            // Sunday slot 3 is validated only after all of slot 2 passed, so an error in slot 2
            // hides any error in slot 3 until it is corrected.
            esunTime3 = clsFuncs.Convert_ProperTimezone(SunEndTime3.DisplayText.Trim());

            ssunTime3ss = clsFuncs.Convert_ProperMinute(SunStartTime3.DisplayText.Trim());
            esunTime3ss = clsFuncs.Convert_ProperMinute(SunEndTime3.DisplayText.Trim());

            // Here too the slot 3 check ignores chkSunTime3, so an inverted slot 3 window on an
            // unused day still blocks the save.
            if (esunTime3ss - ssunTime3ss < 0 && (esunTime3ss - ssunTime3ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t8s, t8e;
            // Slot 3 falls back to the day's slot 1 window, not slot 2, when its box is explicitly
            // false.
            if (chkSunTime3.IsChecked == false)
            {
                // For example, with chkSunTime3 false, t8 and t9 skip slot 3 and take Sunday's
                // slot 1 strings stime and etime, while day3 keeps the slot 3 editor text.
                t8s = stime;
                t8e = etime;
            }
            else
            {
                t8s = ssunTime3;
                t8e = esunTime3;
            }

            // Monday slot 3 is converted, checked, and then resolved into t9.
            smonTime3 = clsFuncs.Convert_ProperTimezone(MonStartTime3.DisplayText.Trim());
            emonTime3 = clsFuncs.Convert_ProperTimezone(MonEndTime3.DisplayText.Trim());

            smonTime3ss = clsFuncs.Convert_ProperMinute(MonStartTime3.DisplayText.Trim());
            emonTime3ss = clsFuncs.Convert_ProperMinute(MonEndTime3.DisplayText.Trim());

            if (emonTime3ss - smonTime3ss < 0 && (emonTime3ss - smonTime3ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t9s, t9e;
            // t9 falls back to the Monday slot 1 pair, not to smonTime2 or emonTime2.
            if (chkMonTime3.IsChecked == false)
            {
                t9s = smtime;
                t9e = emtime;
            }
            else
            {
                t9s = smonTime3;
                t9e = emonTime3;
            }

            // Tuesday slot 3 comes next and feeds t10.
            stueTime3 = clsFuncs.Convert_ProperTimezone(TueStartTime3.DisplayText.Trim());
            etueTime3 = clsFuncs.Convert_ProperTimezone(TueEndTime3.DisplayText.Trim());

            stueTime3ss = clsFuncs.Convert_ProperMinute(TueStartTime3.DisplayText.Trim());
            etueTime3ss = clsFuncs.Convert_ProperMinute(TueEndTime3.DisplayText.Trim());

            if (etueTime3ss - stueTime3ss < 0 && (etueTime3ss - stueTime3ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t10s, t10e;
            if (chkTueTime3.IsChecked == false)
            {
                t10s = sttime;
                t10e = ettime;
            }
            else
            {
                t10s = stueTime3;
                t10e = etueTime3;
            }

            // Wednesday slot 3 is handled the same way and feeds t11.
            swedTime3 = clsFuncs.Convert_ProperTimezone(WedStartTime3.DisplayText.Trim());
            ewedTime3 = clsFuncs.Convert_ProperTimezone(WedEndTime3.DisplayText.Trim());

            swedTime3ss = clsFuncs.Convert_ProperMinute(WedStartTime3.DisplayText.Trim());
            ewedTime3ss = clsFuncs.Convert_ProperMinute(WedEndTime3.DisplayText.Trim());

            if (ewedTime3ss - swedTime3ss < 0 && (ewedTime3ss - swedTime3ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t11s, t11e;
            if (chkWedTime3.IsChecked == false)
            {
                t11s = swtime;
                t11e = ewtime;
            }
            else
            {
                t11s = swedTime3;
                t11e = ewedTime3;
            }

            // Thursday slot 3 feeds t12, which falls back to srtime and ertime.
            sthurTime3 = clsFuncs.Convert_ProperTimezone(ThurStartTime3.DisplayText.Trim());
            ethurTime3 = clsFuncs.Convert_ProperTimezone(ThurEndTime3.DisplayText.Trim());

            sthurTime3ss = clsFuncs.Convert_ProperMinute(ThurStartTime3.DisplayText.Trim());
            ethurTime3ss = clsFuncs.Convert_ProperMinute(ThurEndTime3.DisplayText.Trim());

            if (ethurTime3ss - sthurTime3ss < 0 && (ethurTime3ss - sthurTime3ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t12s, t12e;
            if (chkThurTime3.IsChecked == false)
            {
                t12s = srtime;
                t12e = ertime;
            }
            else
            {
                t12s = sthurTime3;
                t12e = ethurTime3;
            }

            // Friday slot 3 is checked before t13 is resolved.
            sfriTime3 = clsFuncs.Convert_ProperTimezone(FriStartTime3.DisplayText.Trim());
            efriTime3 = clsFuncs.Convert_ProperTimezone(FriEndTime3.DisplayText.Trim());

            sfriTime3ss = clsFuncs.Convert_ProperMinute(FriStartTime3.DisplayText.Trim());
            efriTime3ss = clsFuncs.Convert_ProperMinute(FriEndTime3.DisplayText.Trim());

            if (efriTime3ss - sfriTime3ss < 0 && (efriTime3ss - sfriTime3ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t13s, t13e;
            if (chkFriTime3.IsChecked == false)
            {
                t13s = sftime;
                t13e = eftime;
            }
            else
            {
                t13s = sfriTime3;
                t13e = efriTime3;
            }

            // Saturday slot 3 is the final range check. Passing it means all 21 windows were
            // accepted.
            ssatTime3 = clsFuncs.Convert_ProperTimezone(SatStartTime3.DisplayText.Trim());
            esatTime3 = clsFuncs.Convert_ProperTimezone(SatEndTime3.DisplayText.Trim());

            ssatTime3ss = clsFuncs.Convert_ProperMinute(SatStartTime3.DisplayText.Trim());
            esatTime3ss = clsFuncs.Convert_ProperMinute(SatEndTime3.DisplayText.Trim());

            if (esatTime3ss - ssatTime3ss < 0 && (esatTime3ss - ssatTime3ss != -(24 * 60) + 1))
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(base.GetType().FullName, "AccessTimeEnd>=AccessTimeStart"),
                                          AppLib.IngressLib.SystemSettings.SoftwareName,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Asterisk);
                return false;
            }

            string t14s, t14e;
            // t14 completes the slot 3 set, so t8 to t14 are ready for day3Time.
            if (chkSatTime3.IsChecked == false)
            {
                t14s = sstime;
                t14e = estime;
            }
            else
            {
                t14s = ssatTime3;
                t14e = esatTime3;
            }
            #endregion

            // These start empty because the switch has no default. A FirstDayOfWeek value outside
            // the seven cases would leave all five empty, and day1 would then differ from any
            // stored non-empty value.
            string day1 = string.Empty;
            // day2 and day3 receive the raw slot 2 and slot 3 strings and go to the update
            // overloads that also take a flag.
            string day2 = string.Empty;
            string day3 = string.Empty;
            // day2Time and day3Time receive the checkbox-resolved t strings and go only to the
            // two-argument update overloads at the end.
            string day2Time = string.Empty;
            string day3Time = string.Empty;

            // Every case builds the 14 strings in the same rotated day order, and day1, day2,
            // day3, day2Time and day3Time must all share that order. Sunday keeps the natural
            // order Sun through Sat. Each later first day starts the string one day earlier:
            // Monday gives Sat, Sun, Mon through Fri, and Tuesday gives Fri, Sat, Sun through Thu.
            // Reordering one line without the others would save windows under the wrong weekday.
            switch (AppLib.IngressLib.SystemSettings.FirstDayOfWeek)
            {
                // In Sunday order the t lists map directly: t1 and t8 are Sunday, through t7 and
                // t14, which are Saturday.
                case DayOfWeek.Sunday:
                    // Each piece is the Convert_ProperTimezone string of one field, start then
                    // end, for all seven days, so day1 is 14 pieces joined with no separator. Its
                    // layout depends on those strings keeping a fixed length.
                    day1 = stime + etime + smtime + emtime + sttime + ettime + swtime + ewtime + srtime
                        + ertime + sftime + eftime + sstime + estime;
                    // day2 is built from the slot 2 editors regardless of the checkboxes, so an
                    // unticked day still stores its slot 2 text here.
                    day2 = ssunTime2 + esunTime2 + smonTime2 + emonTime2 + stueTime2 + etueTime2 + swedTime2 + ewedTime2
                        + sthurTime2 + ethurTime2 + sfriTime2 + efriTime2 + ssatTime2 + esatTime2;
                    // day3 follows the same Sunday to Saturday order using the raw slot 3 strings.
                    day3 = ssunTime3 + esunTime3 + smonTime3 + emonTime3 + stueTime3 + etueTime3 + swedTime3 + ewedTime3
                        + sthurTime3 + ethurTime3 + sfriTime3 + efriTime3 + ssatTime3 + esatTime3;

                    // Same day order as day2, but built from the checkbox-resolved t1 to t7
                    // values, not from the raw slot 2 fields.
                    day2Time = t1s + t1e + t2s + t2e + t3s + t3e + t4s + t4e + t5s + t5e + t6s + t6e + t7s + t7e;
                    // day3Time uses t8 to t14, so an unticked slot 3 day repeats that day's slot 1
                    // window at its position.
                    day3Time = t8s + t8e + t9s + t9e + t10s + t10e + t11s + t11e + t12s + t12e + t13s + t13e + t14s + t14e;
                    break;
                // The t lists rotate in the same way as day1: Saturday's t7 and t14 come first,
                // followed by the Sunday-based t1 and t8.
                case DayOfWeek.Monday:
                    day1 = sstime + estime + stime + etime + smtime + emtime + sttime + ettime + swtime
                        + ewtime + srtime + ertime + sftime + eftime;
                    day2 = ssatTime2 + esatTime2 + ssunTime2 + esunTime2 + smonTime2 + emonTime2 + stueTime2 + etueTime2
                        + swedTime2 + ewedTime2 + sthurTime2 + ethurTime2 + sfriTime2 + efriTime2;
                    day3 = ssatTime3 + esatTime3 + ssunTime3 + esunTime3 + smonTime3 + emonTime3 + stueTime3 + etueTime3
                        + swedTime3 + ewedTime3 + sthurTime3 + ethurTime3 + sfriTime3 + efriTime3;

                    day2Time = t7s + t7e + t1s + t1e + t2s + t2e + t3s + t3e + t4s + t4e + t5s + t5e + t6s + t6e;
                    day3Time = t14s + t14e + t8s + t8e + t9s + t9e + t10s + t10e + t11s + t11e + t12s + t12e + t13s + t13e;

                    break;
                // Tuesday puts Friday's t6 and t13 first and ends with Thursday's t5 and t12.
                case DayOfWeek.Tuesday:
                    day1 = sftime + eftime + sstime + estime + stime + etime + smtime + emtime + sttime
                        + ettime + swtime + ewtime + srtime + ertime;
                    day2 = sfriTime2 + efriTime2 + ssatTime2 + esatTime2 + ssunTime2 + esunTime2 + smonTime2 + emonTime2
                        + stueTime2 + etueTime2 + swedTime2 + ewedTime2 + sthurTime2 + ethurTime2;
                    day3 = sfriTime3 + efriTime3 + ssatTime3 + esatTime3 + ssunTime3 + esunTime3 + smonTime3 + emonTime3
                        + stueTime3 + etueTime3 + swedTime3 + ewedTime3 + sthurTime3 + ethurTime3;

                    day2Time = t6s + t6e + t7s + t7e + t1s + t1e + t2s + t2e + t3s + t3e + t4s + t4e + t5s + t5e;
                    day3Time = t13s + t13e + t14s + t14e + t8s + t8e + t9s + t9e + t10s + t10e + t11s + t11e + t12s + t12e;

                    break;
                // Wednesday starts at Thursday, with srtime, sthurTime2, sthurTime3, t5 and t12
                // leading, and Wednesday's own pairs come last.
                case DayOfWeek.Wednesday:
                    day1 = srtime + ertime + sftime + eftime + sstime + estime + stime + etime
                        + smtime + emtime + sttime + ettime + swtime + ewtime;
                    day2 = sthurTime2 + ethurTime2 + sfriTime2 + efriTime2 + ssatTime2 + esatTime2 + ssunTime2 + esunTime2
                        + smonTime2 + emonTime2 + stueTime2 + etueTime2 + swedTime2 + ewedTime2;
                    day3 = sthurTime3 + ethurTime3 + sfriTime3 + efriTime3 + ssatTime3 + esatTime3 + ssunTime3 + esunTime3
                        + smonTime3 + emonTime3 + stueTime3 + etueTime3 + swedTime3 + ewedTime3;

                    day2Time = t5s + t5e + t6s + t6e + t7s + t7e + t1s + t1e + t2s + t2e + t3s + t3e + t4s + t4e;
                    day3Time = t12s + t12e + t13s + t13e + t14s + t14e + t8s + t8e + t9s + t9e + t10s + t10e + t11s + t11e;

                    break;
                // Thursday starts at Wednesday (swtime, t4, t11) and ends with Tuesday's pairs.
                case DayOfWeek.Thursday:
                    day1 = swtime + ewtime + srtime + ertime + sftime + eftime + sstime + estime
                        + stime + etime + smtime + emtime + sttime + ettime;
                    day2 = swedTime2 + ewedTime2 + sthurTime2 + ethurTime2 + sfriTime2 + efriTime2 + ssatTime2 + esatTime2
                        + ssunTime2 + esunTime2 + smonTime2 + emonTime2 + stueTime2 + etueTime2;
                    day3 = swedTime3 + ewedTime3 + sthurTime3 + ethurTime3 + sfriTime3 + efriTime3 + ssatTime3 + esatTime3
                        + ssunTime3 + esunTime3 + smonTime3 + emonTime3 + stueTime3 + etueTime3;

                    day2Time = t4s + t4e + t5s + t5e + t6s + t6e + t7s + t7e + t1s + t1e + t2s + t2e + t3s + t3e;
                    day3Time = t11s + t11e + t12s + t12e + t13s + t13e + t14s + t14e + t8s + t8e + t9s + t9e + t10s + t10e;

                    break;
                // Friday starts at Tuesday (sttime, t3, t10) and ends with Monday's pairs.
                case DayOfWeek.Friday:
                    day1 = sttime + ettime + swtime + ewtime + srtime + ertime + sftime + eftime + sstime
                        + estime + stime + etime + smtime + emtime;
                    day2 = stueTime2 + etueTime2 + swedTime2 + ewedTime2 + sthurTime2 + ethurTime2 + sfriTime2 + efriTime2 + ssatTime2
                        + esatTime2 + ssunTime2 + esunTime2 + smonTime2 + emonTime2;
                    day3 = stueTime3 + etueTime3 + swedTime3 + ewedTime3 + sthurTime3 + ethurTime3 + sfriTime3 + efriTime3 + ssatTime3
                        + esatTime3 + ssunTime3 + esunTime3 + smonTime3 + emonTime3;

                    day2Time = t3s + t3e + t4s + t4e + t5s + t5e + t6s + t6e + t7s + t7e + t1s + t1e + t2s + t2e;
                    day3Time = t10s + t10e + t11s + t11e + t12s + t12e + t13s + t13e + t14s + t14e + t8s + t8e + t9s + t9e;

                    break;
                // Saturday starts at Monday (smtime, t2, t9) and puts Sunday's pairs, t1 and t8,
                // last.
                case DayOfWeek.Saturday:
                    day1 = smtime + emtime + sttime + ettime + swtime + ewtime + srtime + ertime
                        + sftime + eftime + sstime + estime + stime + etime;
                    day2 = smonTime2 + emonTime2 + stueTime2 + etueTime2 + swedTime2 + ewedTime2 + sthurTime2 + ethurTime2
                        + sfriTime2 + efriTime2 + ssatTime2 + esatTime2 + ssunTime2 + esunTime2;
                    day3 = smonTime3 + emonTime3 + stueTime3 + etueTime3 + swedTime3 + ewedTime3 + sthurTime3 + ethurTime3
                        + sfriTime3 + efriTime3 + ssatTime3 + esatTime3 + ssunTime3 + esunTime3;

                    day2Time = t2s + t2e + t3s + t3e + t4s + t4e + t5s + t5e + t6s + t6e + t7s + t7e + t1s + t1e;
                    day3Time = t9s + t9e + t10s + t10e + t11s + t11e + t12s + t12e + t13s + t13e + t14s + t14e + t8s + t8e;

                    break;

            }

            // The database is written only when the built string differs from the value held in
            // oldtimezone1. isChangeSuccess is set and the old and new values are logged only when
            // the update reports success.
            if (oldtimezone1 != day1)
            {
                // The TSID goes in as text from ToString. A false result leaves isChangeSuccess
                // unchanged and writes no log entry, and the slot 2 and slot 3 writes still run.
                if (clsSQL.Access_TimeSet_UpdateTimeZone_1(lstrTSID.ToString(), day1))
                {
                    isChangeSuccess = true;
                    // The log records the old and new TimeZone_1 strings so the change can be
                    // traced per field.
                    clsFuncs.WriteClientAccessLog(this.GetType().FullName,
                                                  strMethodName,
                                                  "Access_TimeSet_UpdateTimeZone_1(long pTSID, string pTimeZone)",
                                                  "TimeZone_1",
                                                  oldtimezone1,
                                                  day1);
                }
            }

            // A change in the checked-count flag alone is enough to rewrite slot 2, even when the
            // window string itself is unchanged.
            int falg2 = GetCheckedCount(2);
            // For example, if GetCheckedCount(2) returns 6 while oldflag2 holds 7, the update runs
            // even when day2 equals oldtimezone2, rewriting the same string with the new flag.
            if ((oldtimezone2 != day2) || (oldflag2 != falg2))
            {
                // This three-argument overload stores day2 together with falg2, and its result
                // alone decides whether isChangeSuccess is set and the log is written.
                if (clsSQL.Access_TimeSet_UpdateTimeZone_2(lstrTSID.ToString(), day2, falg2))
                {
                    isChangeSuccess = true;
                    // The log holds only the old and new strings, not the flag, so a change to the
                    // flag alone is logged with two equal values.
                    clsFuncs.WriteClientAccessLog(this.GetType().FullName,
                                                  strMethodName,
                                                  "Access_TimeSet_UpdateTimeZone_2(long pTSID, string pTimeZone)",
                                                  "TimeZone_2",
                                                  oldtimezone2,
                                                  day2);
                }
            }
            // This second UpdateTimeZone_2 overload runs on every save, whether or not anything
            // changed, and its result is ignored. It neither sets isChangeSuccess nor writes an
            // access log entry. It always runs after the flagged update above, so both writes
            // reach the same TSID in that order.
            clsSQL.Access_TimeSet_UpdateTimeZone_2(lstrTSID.ToString(), day2Time);

            // falg3 is read after the slot 2 writes have already run. Like falg2, it is compared
            // with its stored oldflag field, not derived from day3.
            int falg3 = GetCheckedCount(3);
            // As with slot 2, either a changed string or a changed checked count triggers the slot
            // 3 update.
            if ((oldtimezone3 != day3) || (oldflag3 != falg3))
            {
                // The slot 3 write mirrors slot 2: day3 and falg3 go in together, and only a true
                // result counts as a change.
                if (clsSQL.Access_TimeSet_UpdateTimeZone_3(lstrTSID.ToString(), day3, falg3))
                {
                    isChangeSuccess = true;
                    // Only the string values are logged, as for slot 2, so a flag-only change
                    // again shows the same value as old and new.
                    clsFuncs.WriteClientAccessLog(this.GetType().FullName,
                                                  strMethodName,
                                                  "Access_TimeSet_UpdateTimeZone_3(long pTSID, string pTimeZone)",
                                                  "TimeZone_3",
                                                  oldtimezone3,
                                                  day3);
                }
            }

            // Like the slot 2 call, this runs on every save with its result ignored. It writes the
            // fallback-filled slot 3 string after the flagged slot 3 update.
            clsSQL.Access_TimeSet_UpdateTimeZone_3(lstrTSID.ToString(), day3Time);
            // isChangeSuccess is passed by ref and never reset here, so a true that was already
            // set by the caller also triggers the sync log, even when none of these writes
            // succeeded.
            if (isChangeSuccess)
            {
                // Only one sync entry is written per save, however many slots changed.
                clsFuncs.WriteUpdateSyncLog("Access_TimeSet_UpdateTimeZone", false, false);
            }

            // True means every window passed validation. It says nothing about whether the
            // database writes succeeded; isChangeSuccess reports that instead.
            return true;
        }
    }
}
