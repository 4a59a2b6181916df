/*
 * Fills a settings panel for one time set. It sets every label, tab header and button caption from
 * the string table and a day-of-week list, then loads the time set's name and description by id.
 * ShowPanel takes the id from the first element of the selected tree node's Tag, and
 * ShowPanelByDoubleClick takes it as an argument. Both store the id in lstrTSID and call
 * LoadPanel, which rebuilds captions only when the language code or first day of week differ from
 * the values cached in clsLanguage and clsFirstDayOfWeek. LoadPanel then applies privileges, loads
 * the time set and hands over to LoadTimeZones, and failures are written to the error log and not
 * rethrown.
 */
using DevExpress.Xpf.Core;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Access
{
    public partial class pnlTime : UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Called only from LoadPanel when the cached language or first day of week has changed, so
        /// captions are rebuilt once per change and not on every show. It has no try block of its
        /// own: an exception here, such as a day list shorter than seven entries, falls to
        /// LoadPanel's handler. That skips the rest of the load and leaves the caches unchanged, so
        /// the next LoadPanel runs this method again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitialMultilangual()
        {
            // Panel
            groupBox1.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870698));
            tblDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870734));

            // Time
            dXTabItem1.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870760));
            // Each chained assignment evaluates the translation once and passes the same string
            // right to left, because a C# assignment returns the assigned value. Here it fills the
            // summary label and the matching label on all seven day tabs.
            tblFPeriod.Text = tblTab1_First.Text = tblTab2_First.Text = tblTab3_First.Text = tblTab4_First.Text = tblTab5_First.Text = tblTab6_First.Text = tblTab7_First.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870780));

            tblSPeriod.Text = tblTab1_Second.Text = tblTab2_Second.Text = tblTab3_Second.Text = tblTab4_Second.Text = tblTab5_Second.Text = tblTab6_Second.Text = tblTab7_Second.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870806));

            tblTPeriod.Text = tblTab1_Third.Text = tblTab2_Third.Text = tblTab3_Third.Text = tblTab4_Third.Text = tblTab5_Third.Text = tblTab6_Third.Text = tblTab7_Third.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870836));

            tblTab1_NoAccess.Text = tblTab2_NoAccess.Text = tblTab3_NoAccess.Text = tblTab4_NoAccess.Text = tblTab5_NoAccess.Text = tblTab6_NoAccess.Text = tblTab7_NoAccess.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870864));

            tblStart1.Text = tblTab1_Start1.Text = tblTab2_Start1.Text = tblTab3_Start1.Text = tblTab4_Start1.Text = tblTab5_Start1.Text = tblTab6_Start1.Text = tblTab7_Start1.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870900));

            tblStart2.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870922));
            tblStart3.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870944));

            tblEnd1.Text = tblTab1_End1.Text = tblTab2_End1.Text = tblTab3_End1.Text = tblTab4_End1.Text = tblTab5_End1.Text = tblTab6_End1.Text = tblTab7_End1.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870966));

            tblEnd2.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1870984));
            tblEnd3.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871002));

            tblTab1_CopyFrom.Text = tblTab2_CopyFrom.Text = tblTab3_CopyFrom.Text = tblTab4_CopyFrom.Text = tblTab5_CopyFrom.Text = tblTab6_CopyFrom.Text = tblTab7_CopyFrom.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871020));

            tblMessage_Tab1.Text = tblMessage_Tab2.Text = tblMessage_Tab3.Text = tblMessage_Tab4.Text = tblMessage_Tab5.Text = tblMessage_Tab6.Text = tblMessage_Tab7.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871032));

            // The message labels get their text now but start hidden. Hidden, unlike Collapsed,
            // keeps their layout space, so showing them later does not shift the tab contents.
            tblMessage_Tab1.Visibility = tblMessage_Tab2.Visibility = tblMessage_Tab3.Visibility = tblMessage_Tab4.Visibility = tblMessage_Tab5.Visibility = tblMessage_Tab6.Visibility = tblMessage_Tab7.Visibility = Visibility.Hidden;

            // The day list is fetched for the current FirstDayOfWeek, which is why LoadPanel also
            // re-runs this method when that setting changes. Indexes 0 to 6 are read below, so the
            // array must hold at least seven entries.
            string[] sTranslate = AppLib.lib.clsFuncs.TimeZone_GetLanguageDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek);

            // Day of Week
            dXTabItem2.Header = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[0]);
            dXTabItem3.Header = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[1]);
            dXTabItem4.Header = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[2]);
            dXTabItem5.Header = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[3]);
            dXTabItem6.Header = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[4]);
            dXTabItem7.Header = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[5]);
            dXTabItem8.Header = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[6]);

            // Day tab k is headed by sTranslate[k-1] on dXTabItem(k+1). It gets six buttons
            // captioned with the other six days in array order, skipping its own index. For
            // example, tab 3 is headed by sTranslate[2], so its buttons 1 to 6 show entries 0, 1,
            // 3, 4, 5 and 6.
            btnTab1_1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[1]);
            btnTab1_2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[2]);
            btnTab1_3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[3]);
            btnTab1_4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[4]);
            btnTab1_5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[5]);
            btnTab1_6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[6]);

            btnTab2_1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[0]);
            btnTab2_2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[2]);
            btnTab2_3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[3]);
            btnTab2_4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[4]);
            btnTab2_5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[5]);
            btnTab2_6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[6]);

            btnTab3_1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[0]);
            btnTab3_2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[1]);
            btnTab3_3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[3]);
            btnTab3_4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[4]);
            btnTab3_5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[5]);
            btnTab3_6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[6]);

            btnTab4_1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[0]);
            btnTab4_2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[1]);
            btnTab4_3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[2]);
            btnTab4_4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[4]);
            btnTab4_5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[5]);
            btnTab4_6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[6]);

            btnTab5_1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[0]);
            btnTab5_2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[1]);
            btnTab5_3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[2]);
            btnTab5_4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[3]);
            btnTab5_5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[5]);
            btnTab5_6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[6]);

            btnTab6_1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[0]);
            btnTab6_2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[1]);
            btnTab6_3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[2]);
            btnTab6_4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[3]);
            btnTab6_5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[4]);
            btnTab6_6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[6]);

            btnTab7_1.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[0]);
            btnTab7_2.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[1]);
            btnTab7_3.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[2]);
            btnTab7_4.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[3]);
            btnTab7_5.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[4]);
            btnTab7_6.Content = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[5]);

            // These labels take the day list in index order, so the label named tblSun shows entry
            // 0 of the list returned for the current FirstDayOfWeek.
            tblSun.Text = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[0]);
            tblMon.Text = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[1]);
            tblTue.Text = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[2]);
            tblWed.Text = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[3]);
            tblThu.Text = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[4]);
            tblFri.Text = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[5]);
            tblSat.Text = AppLib.lib.clsFuncs.PopulateMultilangual(sTranslate[6]);

            // Unlike the labels above, these captions come from fixed string-table entries and not
            // from the day list, so they do not follow the FirstDayOfWeek order.
            btnCSun.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871044));
            btnCMon.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871066));
            btnCTue.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871088));
            btnCWed.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871110));
            btnCThur.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871132));
            btnCFri.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871154));
            btnCSat.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871176));

            btnEdit.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871198));
            btnApply.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871210));
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871224));
            btnTransfer.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(1871240));
        }

        /// <summary>
        /// Sets status, reads the time set id from element 0 of the object array in the selected
        /// node's Tag, then loads the panel. The exception is logged and LoadPanel is not called if
        /// no node is selected, the Tag is not an object array, or the element does not convert to
        /// an int. In that case lstrTSID keeps its previous id, although status has already
        /// changed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowPanel()
        {
            try
            {
                status = StringTable.Get(1871276);

                lstrTSID = Convert.ToInt32(((object[])MainWindow.selectedNode.Tag)[0]);

                LoadPanel();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, StringTable.Get(1871288), StringTable.Get(1871330), ex.ToString());
            }
        }

        /// <summary>
        /// Follows the same flow as ShowPanel, but the caller supplies the id, so no tree node
        /// needs to be selected. It sets its own status string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowPanelByDoubleClick(int id)
        {
            try
            {
                status = StringTable.Get(1871418);

                lstrTSID = id;

                LoadPanel();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, StringTable.Get(1871444), StringTable.Get(1871512), ex.ToString());
            }
        }

        /// <summary>
        /// Expects lstrTSID and status to have been set by one of the two Show methods. The order
        /// is fixed: captions first, then privileges, then the name that sTimeSetName is built
        /// from, and LoadTimeZones last.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadPanel()
        {
            try
            {
                // Comparing against the cached values avoids rebuilding every caption on each
                // show. Both pairs are compared as strings, with FirstDayOfWeek compared through
                // its ToString text. The caches are written only after InitialMultilangual has
                // finished without an exception.
                if (clsLanguage != AppLib.IngressLib.SystemSettings.LanguageCode || clsFirstDayOfWeek != AppLib.IngressLib.SystemSettings.FirstDayOfWeek.ToString())
                {
                    InitialMultilangual();

                    clsLanguage = AppLib.IngressLib.SystemSettings.LanguageCode;
                    clsFirstDayOfWeek = AppLib.IngressLib.SystemSettings.FirstDayOfWeek.ToString();
                }

                UpdateAccessLevel();

                // The Edit and Transfer buttons are enabled straight from the current user's
                // privilege flags on every load, after UpdateAccessLevel has run.
                btnEdit.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.EditTimeset;
                btnTransfer.IsEnabled = AppLib.IngressLib.UserPrivilege.AccessLevel.TransferTimeset;

                // The id is passed as text, and the using block disposes the table once the first
                // row has been read.
                using (DataTable dtbl = AppLib.lib.clsSQL.Access_GetTimeSet(lstrTSID.ToString()))
                {
                    // Only the first row is used. If the query returns null or no rows, txtName,
                    // txtDesc, sName_old and sDesc_old keep whatever they held before.
                    if (dtbl != null && dtbl.Rows.Count > 0)
                    {
                        // The chained assignment puts the same loaded text in the text box and in
                        // sName_old, and the next line does the same for sDesc_old. The fields
                        // keep the values as loaded while the boxes can be edited.
                        sName_old = txtName.Text = dtbl.Rows[0][StringTable.Get(1871632)].ToString();
                        sDesc_old = txtDesc.Text = dtbl.Rows[0][StringTable.Get(1871658)].ToString();
                    }
                }

                // Built from the id and the trimmed name text after the load. Leading or trailing
                // spaces in the stored name are left out here but stay in txtName.
                sTimeSetName = string.Format(StringTable.Get(1871684), lstrTSID, txtName.Text.Trim());
                LoadTimeZones();
            }
            catch (Exception ex)
            {
                // An error that escapes any step, including InitialMultilangual and LoadTimeZones,
                // ends up here and is logged without rethrow. The steps after the failing one do
                // not run.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, StringTable.Get(1871710), StringTable.Get(1871756), ex.ToString());
            }
        }
    }
}
