/*
 * Handles the buttons, day checkboxes, key presses and slider of a timezone editing panel. A
 * private isEditing flag, copied into SystemSettings.IsEditState each time it changes, decides
 * whether the day checkboxes act. The create, edit and save handlers and EnabledController flip
 * that flag and call EnableAllControls with the new value. Each day checkbox handler takes the
 * selected tab of dXTabControl1 as the target day and passes it, with the checkbox's own day
 * number, to CheckDaysFromSunday. Edit and save end by reloading the panel: ShowPanel when status
 * is "create", otherwise ShowPanelByDoubleClick with lstrTSID.
 */
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlTimezone.xaml
    /// </summary>
    public partial class pnlTimezone : UserControl
    {
        private void Week1_Click(object sender, RoutedEventArgs e)
        {
            // The tab index is fixed here, and the day checkbox handlers below read indexes 1 to 7
            // as Sunday to Saturday. Selecting index 6 therefore also sets the day those handlers
            // treat as current.
            dXTabControl1.SelectedIndex = 6;
        }

        private void Week2_Click(object sender, RoutedEventArgs e)
        {
            // Week2 selects index 7, which the day handlers read as Saturday.
            dXTabControl1.SelectedIndex = 7;
        }
        
        /// <summary>
        /// All seven DayXxx_Checked handlers share one pattern. Outside edit mode they return at
        /// once. Otherwise they call CheckDaysFromSunday with the checkbox's day number (Sunday 1
        /// to Saturday 7) first and the selected tab index second. The tab for the checkbox's own
        /// day has no case, and neither has any index outside 1 to 7, so those selections call
        /// nothing. Example: checking Sunday while the Monday tab (index 2) is open calls
        /// CheckDaysFromSunday(1, 2).
        /// </summary>
        private void DaySun_Checked(object sender, RoutedEventArgs e)
        {
            if (false == isEditing) return;
            // Index 1 (Sunday) is missing from this switch, so checking Sunday on the Sunday tab
            // does nothing.
            switch (dXTabControl1.SelectedIndex)
            {
                case 2:     //Monday
                    CheckDaysFromSunday(1, 2);
                    break;
                case 3:     //Tuesday
                    CheckDaysFromSunday(1, 3);
                    break;
                case 4:     //Wednesday
                    CheckDaysFromSunday(1, 4);
                    break;
                case 5:     //Thursday
                    CheckDaysFromSunday(1, 5);
                    break;
                case 6:     //Friday
                    CheckDaysFromSunday(1, 6);
                    break;
                case 7:     //Saturday
                    CheckDaysFromSunday(1, 7);
                    break;
            }
        }

        /// <summary>
        /// Monday uses day number 2. With the Friday tab (index 6) selected, checking Monday calls
        /// CheckDaysFromSunday(2, 6).
        /// </summary>
        private void DayMon_Checked(object sender, RoutedEventArgs e)
        {
            if (false == isEditing) return;
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:     //Sunday
                    CheckDaysFromSunday(2, 1);
                    break;
                case 3:     //Tuesday
                    CheckDaysFromSunday(2, 3);
                    break;
                case 4:     //Wednesday
                    CheckDaysFromSunday(2, 4);
                    break;
                case 5:     //Thursday
                    CheckDaysFromSunday(2, 5);
                    break;
                case 6:     //Friday
                    CheckDaysFromSunday(2, 6);
                    break;
                case 7:     //Saturday
                    CheckDaysFromSunday(2, 7);
                    break;
            }
        }

        /// <summary>
        /// Tuesday uses day number 3, and case 3 is left out.
        /// </summary>
        private void DayTue_Checked(object sender, RoutedEventArgs e)
        {
            if (false == isEditing) return;
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:     //Sunday
                    CheckDaysFromSunday(3, 1);
                    break;
                case 2:     //Monday
                    CheckDaysFromSunday(3, 2);
                    break;
                case 4:     //Wednesday
                    CheckDaysFromSunday(3, 4);
                    break;
                case 5:     //Thursday
                    CheckDaysFromSunday(3, 5);
                    break;
                case 6:     //Friday
                    CheckDaysFromSunday(3, 6);
                    break;
                case 7:     //Saturday
                    CheckDaysFromSunday(3, 7);
                    break;
            }
        }

        /// <summary>
        /// Wednesday uses day number 4, and case 4 is left out.
        /// </summary>
        private void DayWed_Checked(object sender, RoutedEventArgs e)
        {
            if (false == isEditing) return;
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:     //Sunday
                    CheckDaysFromSunday(4, 1);
                    break;
                case 2:     //Monday
                    CheckDaysFromSunday(4, 2);
                    break;
                case 3:     //Tuesday
                    CheckDaysFromSunday(4, 3);
                    break;
                case 5:     //Thursday
                    CheckDaysFromSunday(4, 5);
                    break;
                case 6:     //Friday
                    CheckDaysFromSunday(4, 6);
                    break;
                case 7:     //Saturday
                    CheckDaysFromSunday(4, 7);
                    break;
            }
        }

        /// <summary>
        /// Thursday uses day number 5, and case 5 is left out.
        /// </summary>
        private void DayThu_Checked(object sender, RoutedEventArgs e)
        {
            if (false == isEditing) return;
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:     //Sunday
                    CheckDaysFromSunday(5, 1);
                    break;
                case 2:     //Monday
                    CheckDaysFromSunday(5, 2);
                    break;
                case 3:     //Tuesday
                    CheckDaysFromSunday(5, 3);
                    break;
                case 4:     //Wednesday
                    CheckDaysFromSunday(5, 4);
                    break;
                case 6:     //Friday
                    CheckDaysFromSunday(5, 6);
                    break;
                case 7:     //Saturday
                    CheckDaysFromSunday(5, 7);
                    break;
            }
        }

        /// <summary>
        /// Friday uses day number 6, and case 6 is left out.
        /// </summary>
        private void DayFri_Checked(object sender, RoutedEventArgs e)
        {
            if (false == isEditing) return;
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:     //Sunday
                    CheckDaysFromSunday(6, 1);
                    break;
                case 2:     //Monday
                    CheckDaysFromSunday(6, 2);
                    break;
                case 3:     //Tuesday
                    CheckDaysFromSunday(6, 3);
                    break;
                case 4:     //Wednesday
                    CheckDaysFromSunday(6, 4);
                    break;
                case 5:     //Thursday
                    CheckDaysFromSunday(6, 5);
                    break;
                case 7:     //Saturday
                    CheckDaysFromSunday(6, 7);
                    break;
            }
        }

        /// <summary>
        /// Saturday uses day number 7, and case 7 is left out. Index 6 maps to
        /// CheckDaysFromSunday(7, 6).
        /// </summary>
        private void DaySat_Checked(object sender, RoutedEventArgs e)
        {
            if (false == isEditing) return;
            switch (dXTabControl1.SelectedIndex)
            {
                case 1:     //Sunday
                    CheckDaysFromSunday(7, 1);
                    break;
                case 2:     //Monday
                    CheckDaysFromSunday(7, 2);
                    break;
                case 3:     //Tuesday
                    CheckDaysFromSunday(7, 3);
                    break;
                case 4:     //Wednesday
                    CheckDaysFromSunday(7, 4);
                    break;
                case 5:     //Thursday
                    CheckDaysFromSunday(7, 5);
                    break;
                case 6:     //Friday
                    CheckDaysFromSunday(7, 6);
                    break;
            }
        }
        
        /// <summary>
        /// Toggles between view and edit mode. isEditing and SystemSettings.IsEditState are
        /// always set together here, so other code can read the shared flag.
        /// </summary>
        private void CreateTS_Click(object sender, RoutedEventArgs e)
        {
            // No reload follows the toggle here, so the panel keeps the content it showed before
            // the mode changed.
            if (isEditing == true)
            {
                EnableAllControls(false);
                isEditing = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnableAllControls(true);
                isEditing = true;
                SystemSettings.IsEditState = true;
            }
        }

        private void EditTS_Click(object sender, RoutedEventArgs e)
        {
            // The mode flips before the server check below. An early return therefore still leaves
            // the controls and SystemSettings.IsEditState in the toggled state.
            if (isEditing == true)
            {
                EnableAllControls(false);
                isEditing = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnableAllControls(true);
                isEditing = true;
                SystemSettings.IsEditState = true;
            }

            // When IsServerConfigurationChange returns true, the reload of the panel is skipped.
            if (MainWindow.IsServerConfigurationChange()) return;

            // In "create" status the panel is rebuilt through ShowPanel. Any other status reopens
            // the entry held in lstrTSID.
            if (status == "create")
            {
                ShowPanel();
            }
            else
            {
                ShowPanelByDoubleClick(lstrTSID);
            }
        }

        private void SaveTS_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When ApplyChanged returns false, nothing else runs: the edit mode and the panel
                // stay as they were.
                if (ApplyChanged())
                {
                    // Only in "create" status does a successful save flip the edit mode and call
                    // ShowPanel. For any other status the mode is left unchanged and the lstrTSID
                    // entry is reloaded.
                    if (status == "create")
                    {
                        if (isEditing == true)
                        {
                            EnableAllControls(false);
                            isEditing = false;

                            SystemSettings.IsEditState = false;
                        }
                        else
                        {
                            EnableAllControls(true);
                            isEditing = true;

                            SystemSettings.IsEditState = true;
                        }

                        ShowPanel();
                    }
                    else
                    {
                        ShowPanelByDoubleClick(lstrTSID);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from ApplyChanged or from the reloads are logged, not rethrown. The
                // UI keeps whatever state it reached before the failure.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TimezoneController:SaveTS_Click", "1", ex.ToString());
            }
        }

        private void sixThumbSlider1__FirstSliderValueChanged(object sender, EventArgs e)
        {
            // Writes the first thumb's current value to the console on each change; nothing else
            // reacts to it here.
            Console.WriteLine(sixThumbSlider1._FirstSlider.Value.ToString());
        }

        /// <summary>
        /// Runs a nested dispatcher loop so that queued UI work, such as layout, rendering and
        /// input, is processed before the caller continues on the same thread.
        /// </summary>
        private void DoEvents()
        {
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            // The callback is queued at Background priority, which is below input and render. The
            // nested frame therefore handles those higher-priority items first. Then the callback
            // sets Continue to false, which ends the frame.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.
                BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                new System.Threading.SendOrPostCallback(delegate (object arg) {
                    DispatcherFrame f = arg as DispatcherFrame;
                    f.Continue = false;
                }), frame);
            // PushFrame blocks here inside the nested loop until the queued callback has cleared
            // Continue.
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        private void PreviewControlKeyDown(object sender, KeyEventArgs e)
        {
            // Key formatting applies only when the TimeFormat setting's integer value is 0; every
            // other format returns early and leaves the key untouched.
            int locale = (int)SystemSettings.TimeFormat;
            if (locale != 0) return;

            // The key is passed by its enum name, so the digit 5 key on the main row arrives as
            // "D5". The sender is passed along as the control being typed into.
            mod_function.FormatTimesKeyDown(e.Key.ToString(), sender);
        }

        public void EnabledController()
        {
            // Performs the same toggle as CreateTS_Click but is public, so code outside this
            // panel's buttons can switch the edit mode.
            if (isEditing == true)
            {
                EnableAllControls(false);
                isEditing = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnableAllControls(true);
                isEditing = true;
                SystemSettings.IsEditState = true;
            }
        }
    }
}
