/*
 * Shows one permanent door open/close timezone record in a WPF panel and translates its captions.
 * ShowPanel takes the record id from the selected tree node and sets status to ADD.
 * ShowPanelByDoubleClick takes the id as an argument and sets status to EDIT. Both set the shared
 * status and lstrTSID fields and then call ShowPanel_1. That method re-translates captions only
 * when the language or first day of week has changed, clears the form, loads the record, builds
 * timeSetKey and then updates the textboxes and buttons. Each entry point catches exceptions and
 * logs them instead of throwing.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using VideoOS.Platform;
using AppLib.IngressLib;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlTimezone.xaml
    /// </summary>
    public partial class pnlTimezone : UserControl
    {
        #region Language Methods
        /// <summary>
        /// Every caption is looked up through PopulateMultilangual, and the chained assignments
        /// give the summary labels and all seven day tabs the same translated text. The day names
        /// depend on both the language and SystemSettings.FirstDayOfWeek, so this must run again
        /// when either one changes.
        /// </summary>
        private void FormLanguageChange()
        {
            gbBasicInformation.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Basic Information");
            lblName.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Name");
            lblDescription.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Description");
            lblWarning.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Warning");
            dXTabItem1.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Summary");

            tblFPeriod.Text = tblTab1_First.Text = tblTab2_First.Text = tblTab3_First.Text = tblTab4_First.Text =
                tblTab5_First.Text = tblTab6_First.Text = tblTab7_First.Text =
                AppLib.lib.clsFuncs.PopulateMultilangual("First Period");
            tblSPeriod.Text = tblTab1_Second.Text = tblTab2_Second.Text = tblTab3_Second.Text = tblTab4_Second.Text =
                tblTab5_Second.Text = tblTab6_Second.Text = tblTab7_Second.Text =
                AppLib.lib.clsFuncs.PopulateMultilangual("Second Period");
            tblTPeriod.Text = tblTab1_Third.Text = tblTab2_Third.Text = tblTab3_Third.Text = tblTab4_Third.Text =
                tblTab5_Third.Text = tblTab6_Third.Text = tblTab7_Third.Text =
                AppLib.lib.clsFuncs.PopulateMultilangual("Third Period");
            tblTab1_NoAccess.Text = tblTab2_NoAccess.Text = tblTab3_NoAccess.Text = tblTab4_NoAccess.Text =
                tblTab5_NoAccess.Text = tblTab6_NoAccess.Text = tblTab7_NoAccess.Text =
                AppLib.lib.clsFuncs.PopulateMultilangual("No Access");
            tblStart1.Text = tblTab1_Start1.Text = tblTab2_Start1.Text = tblTab3_Start1.Text = tblTab4_Start1.Text =
                tblTab5_Start1.Text = tblTab6_Start1.Text = tblTab7_Start1.Text =
                AppLib.lib.clsFuncs.PopulateMultilangual("Start");
            tblStart2.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Start");
            tblStart3.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Start");
            tblEnd1.Text = tblTab1_End1.Text = tblTab2_End1.Text = tblTab3_End1.Text = tblTab4_End1.Text =
                tblTab5_End1.Text = tblTab6_End1.Text = tblTab7_End1.Text =
                AppLib.lib.clsFuncs.PopulateMultilangual("End");
            tblEnd2.Text = AppLib.lib.clsFuncs.PopulateMultilangual("End");
            tblEnd3.Text = AppLib.lib.clsFuncs.PopulateMultilangual("End");
            tblTab1_CopyFrom.Text = tblTab2_CopyFrom.Text = tblTab3_CopyFrom.Text = tblTab4_CopyFrom.Text =
                tblTab5_CopyFrom.Text = tblTab6_CopyFrom.Text = tblTab7_CopyFrom.Text =
                AppLib.lib.clsFuncs.PopulateMultilangual("Copy From");

            // Indices 0 to 6 are read below, so the array must hold at least seven names, ordered
            // from the configured first day of week.
            string[] days = AppLib.lib.clsFuncs.TimeZone_GetLanguageDayOfWeek(SystemSettings.FirstDayOfWeek);

            // Index d in dayTabs, in the copyButtons rows and in days all refer to the same day,
            // so row d holds the copy buttons of tab d.
            DXTabItem[] dayTabs = { dXTabItem2, dXTabItem3, dXTabItem4, dXTabItem5, dXTabItem6, dXTabItem7, dXTabItem8 };
            Button[,] copyButtons =
            {
                { btnTab1_1, btnTab1_2, btnTab1_3, btnTab1_4, btnTab1_5, btnTab1_6 },
                { btnTab2_1, btnTab2_2, btnTab2_3, btnTab2_4, btnTab2_5, btnTab2_6 },
                { btnTab3_1, btnTab3_2, btnTab3_3, btnTab3_4, btnTab3_5, btnTab3_6 },
                { btnTab4_1, btnTab4_2, btnTab4_3, btnTab4_4, btnTab4_5, btnTab4_6 },
                { btnTab5_1, btnTab5_2, btnTab5_3, btnTab5_4, btnTab5_5, btnTab5_6 },
                { btnTab6_1, btnTab6_2, btnTab6_3, btnTab6_4, btnTab6_5, btnTab6_6 },
                { btnTab7_1, btnTab7_2, btnTab7_3, btnTab7_4, btnTab7_5, btnTab7_6 }
            };

            // Each tab's six buttons list the other six days in order, skipping the tab's own day.
            // For example, day 2 fills slots 0 to 5 with days 0, 1, 3, 4, 5 and 6.
            for (int day = 0; day < 7; day++)
            {
                dayTabs[day].Header = AppLib.lib.clsFuncs.PopulateMultilangual(days[day]);

                // Each day tab offers copying from every other day of the week
                int slot = 0;
                for (int other = 0; other < 7; other++)
                {
                    if (other == day)
                        continue;
                    copyButtons[day, slot++].Content = AppLib.lib.clsFuncs.PopulateMultilangual(days[other]);
                }
            }

            // These labels are filled by position, so tblSun receives days[0], whichever day the
            // configured week starts on.
            tblSun.Text = AppLib.lib.clsFuncs.PopulateMultilangual(days[0]);
            tblMon.Text = AppLib.lib.clsFuncs.PopulateMultilangual(days[1]);
            tblTue.Text = AppLib.lib.clsFuncs.PopulateMultilangual(days[2]);
            tblWed.Text = AppLib.lib.clsFuncs.PopulateMultilangual(days[3]);
            tblThu.Text = AppLib.lib.clsFuncs.PopulateMultilangual(days[4]);
            tblFri.Text = AppLib.lib.clsFuncs.PopulateMultilangual(days[5]);
            tblSat.Text = AppLib.lib.clsFuncs.PopulateMultilangual(days[6]);

            btnCSun.Content = btnCMon.Content = btnCTue.Content = btnCWed.Content = btnCFri.Content = btnCSat.Content =
                AppLib.lib.clsFuncs.PopulateMultilangual("Copy");

            btnEdit.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Edit");
            btnApply.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Apply");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Cancel");
            rForceClose.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Force Close");
            rForceOpen.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Force Open");
            lOption.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Option");
        }
        #endregion

        #region ShowPanel Methods
        /// <summary>
        /// The selected node's Tag must be an object array whose first element converts to an int.
        /// If it is not, the exception is logged and the panel is not refreshed.
        /// </summary>
        public void ShowPanel()
        {
            try
            {
                status = "ADD";

                lstrTSID = Convert.ToInt32(((object[])MainWindow.selectedNode.Tag)[0]);

                ShowPanel_1();
            }
            catch (Exception str)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlAddTimezone", "ShowPanel", str.ToString());
            }
        }

        public void ShowPanelByDoubleClick(int id)
        {
            try
            {
                status = "EDIT";
                lstrTSID = id;

                ShowPanel_1();
            }
            catch (Exception str)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlAddTimezone", "ShowPanelByDoubleClick", str.ToString());
            }
        }

        private void ShowPanel_1()
        {
            try
            {
                // Switching language also records the current first day of week, so the else
                // branch does not translate a second time on the next call. A change to the first
                // day alone still re-translates the captions, because it reorders the day names.
                if (previousLanguageCode != SystemSettings.LanguageCode)
                {
                    FormLanguageChange();
                    previousLanguageCode = SystemSettings.LanguageCode;
                    previousFirstDayOfWeek = SystemSettings.FirstDayOfWeek;
                }
                else if (previousFirstDayOfWeek != SystemSettings.FirstDayOfWeek)
                {
                    FormLanguageChange();
                    previousFirstDayOfWeek = SystemSettings.FirstDayOfWeek;
                }
                // The form is cleared before loading so that no values from a previously shown
                // record remain if the load fails partway.
                ClearData();

                btnEdit.IsEnabled = UserPrivilege.Door.EditPermenantDoorOpenCloseTimezone;

                // Only Rows[0] is read. An empty result throws, the exception is logged below, and
                // the form is left cleared.
                using (DataTable ldtbl = AppLib.Data.Function.GetPermenantDoorOpenTimezoneDetails(
                                                                    lstrTSID.ToString()))
                {
                    txtName.Text = ldtbl.Rows[0]["HOLIDAY_TIMEZONE_CODE"].ToString();
                    txtDesc.Text = ldtbl.Rows[0]["HOLIDAY_TIMEZONE_NAME"].ToString();

                    // DBNull.ToString() returns an empty string, so a null option falls into the
                    // Force Open case, together with "A" and "N". Any other value selects Force
                    // Close.
                    if ((ldtbl.Rows[0]["TIMEZONE_OPTION"].ToString() == "A") ||
                        (ldtbl.Rows[0]["TIMEZONE_OPTION"].ToString() == "") ||
                        (ldtbl.Rows[0]["TIMEZONE_OPTION"].ToString() == "N") ||
                        (ldtbl.Rows[0]["TIMEZONE_OPTION"].ToString() == null))
                        rForceOpen.IsChecked = true;
                    else
                        rForceClose.IsChecked = true;
                }
                // The key has the form "id~name~" and uses the trimmed name. For example, id 12
                // with name " Lobby " gives "12~Lobby~".
                timeSetKey = lstrTSID.ToString() + "~" + txtName.Text.Trim() + "~";

                // This runs after the name, description, option and key have been set.
                SetTextboxes();
                EnableDisableButtonsByStatus(false);
            }
            catch (Exception str)
            {
                // Errors are logged under the name "pnlAddTimezone" and are not rethrown, so
                // callers cannot tell that the panel failed to load.
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlAddTimezone", "ShowPanel_1", str.ToString());
            }
        }
        #endregion
    }
}
