/*
 * Validates one time interval of the access panel, showing a localized message box and returning
 * false at the first rule it breaks, or true otherwise. The old values are tested first against
 * -1439 and 1439 for whichever of the general and overnight check boxes are ticked. Only when none
 * of those tests fire are the new values compared for ordering. Each message is read by a
 * multilingual key, with the localized interval name put in place of {IntervalName}.
 */
#region Using directives

using AppLib.lib;
using System;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;

#endregion

//==============================================================================

namespace Ingress.Access
{
    public partial class pnlTime : UserControl
    {
        //---------------------------------------------------------------------------------------------------------------

        private bool timeTest(int oldFrom, int oldTo, int oldFromNext,
                              int newFrom, int newTo, int newFromNext, int newToNext,
                              CheckEdit chkGeneral, CheckEdit chkOvernight, string intervalName)
        {
            // When oldFrom is either value, the interval fails if either box is ticked; with
            // neither ticked, the branch ends and the method returns true without any ordering
            // check below.
            if (oldFrom == -1439 || oldFrom == 1439)
            {
                // Comparing the nullable IsChecked with true treats an indeterminate (null) box as
                // unticked, and every check box test in this method works the same way.
                if (chkGeneral.IsChecked == true || chkOvernight.IsChecked == true)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MsgInvalidTimeInterval").
                        Replace("{IntervalName}", clsFuncs.PopulateMultilangual(intervalName)), SystemSettings.SoftwareName,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            else if (chkGeneral.IsChecked == true && oldTo == -1439)
            {
                // Reached only when oldFrom is neither value; a ticked general box with oldTo at
                // -1439 rejects the start.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MsgInvalidTImeIntervalStart").
                    Replace("{IntervalName}", clsFuncs.PopulateMultilangual(intervalName)), SystemSettings.SoftwareName,
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            else if (chkOvernight.IsChecked == true && oldFromNext == -1439)
            {
                // Checked only when the general test above did not fire, so at most one old-value
                // message is shown.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MsgInvalidTImeIntervalNextDayStart").
                    Replace("{IntervalName}", clsFuncs.PopulateMultilangual(intervalName)), SystemSettings.SoftwareName,
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            else
            {
                // From here only the new values matter, and the old ones no longer take part.
                if (chkGeneral.IsChecked == true)
                {
                    // Equal times pass: newFrom 480 with newTo 480 is accepted, while newTo 479 is
                    // rejected.
                    if (newTo < newFrom)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MsgInvalidTImeIntervalEnd").
                            Replace("{IntervalName}", clsFuncs.PopulateMultilangual(intervalName)), SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                    else if (chkOvernight.IsChecked == true)
                    {
                        // The next-day end must be at least the next-day start, so an overnight
                        // continuation may end before the day's start time.
                        if (newToNext < newFromNext)
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MsgInvalidTImeIntervalNextDayEnd").
                                Replace("{IntervalName}", clsFuncs.PopulateMultilangual(intervalName)), SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }
                }
                else
                {
                    if (chkOvernight.IsChecked == true)
                    {
                        // Next-day check against both starts, applied when only the continuation is
                        // switched on.
                        if (newToNext < newFrom || newToNext < newFromNext)
                        {
                            // For example, newFrom 600, newFromNext 0 and newToNext 300 are
                            // rejected, because 300 is below 600 even though it follows the
                            // next-day start.
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MsgInvalidTImeIntervalNextDayEnd").
                                Replace("{IntervalName}", clsFuncs.PopulateMultilangual(intervalName)), SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }
                }
            }

            // Reached when no rule failed, including when neither box is ticked, since then no new
            // value is checked.
            return true;
        }
    }
}
