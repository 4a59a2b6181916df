/*
 * Handles a selection change on dXTabControl1 for the time panel. When tab 1 to 7 is selected, it
 * takes that tab's range string (sunTimeRange through satTimeRange) and splits it into two
 * four-character halves. It then enables that tab's two pairs of check boxes and passes each half,
 * after clsFuncs.Convert_ProperTimeDisplay, to Depenedencies. The suppressEvents flag, shared with
 * the rest of the class, switches the handler off. Any exception inside the switch is caught and
 * discarded, so a short range string or a failing call simply ends the handler.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress.Access
{
    public partial class pnlTime : UserControl, IComponentConnector
    {
        /// <summary>
        /// Bound as a routed event handler. sender and e are never read; the tab is identified only
        /// through dXTabControl1.SelectedIndex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTabSelectionChanged(object sender, RoutedEventArgs e)
        {
            // While suppressEvents is true the whole body is skipped, so other code can change the
            // selected tab without the range strings being reloaded.
            if (!this.suppressEvents)
            {
                // empty and empty2 receive the first and second four-character halves of the
                // chosen range; every case overwrites them before use.
                string empty = string.Empty;
                string empty2 = string.Empty;
                try
                {
                    // Index 0 and any index above 7 match no case, so selecting those tabs changes
                    // nothing here.
                    switch (this.dXTabControl1.SelectedIndex)
                    {
                        case 1:
                            {
                                // Characters 0-3 and 4-7 are taken, so an eight-character value
                                // such as "abcdefgh" gives "abcd" and "efgh". A null string, or
                                // one shorter than eight characters, throws here, and the catch
                                // ends the handler before any box is enabled.
                                empty = this.sunTimeRange.Substring(0, 4);
                                empty2 = this.sunTimeRange.Substring(4, 4);
                                CheckEdit checkEdit = this.Tab1_chk2;
                                bool flag;
                                // The chained assignment enables both Tab1_chk2 and Tab1_chk3, and
                                // the next pair does the same for chkSunTime2 and chkSunTime3.
                                // Because this happens before the Depenedencies calls, anything
                                // those calls set on the boxes is not overwritten by this step.
                                this.Tab1_chk3.IsEnabled = (flag = true);
                                checkEdit.IsEnabled = flag;
                                CheckEdit checkEdit2 = this.chkSunTime2;
                                this.chkSunTime3.IsEnabled = (flag = true);
                                checkEdit2.IsEnabled = flag;
                                // Both calls pass the tab index and 1. The fourth argument is true
                                // for the first half and false for the second, and the fifth is
                                // always true; the first-half call always runs first.
                                this.Depenedencies(1, 1, clsFuncs.Convert_ProperTimeDisplay(empty), true, true);
                                this.Depenedencies(1, 1, clsFuncs.Convert_ProperTimeDisplay(empty2), false, true);
                                break;
                            }
                        // Tabs 2 to 7 repeat the tab 1 steps with their own range string and check
                        // boxes, passing their own index as the first Depenedencies argument.
                        case 2:
                            {
                                empty = this.monTimeRange.Substring(0, 4);
                                empty2 = this.monTimeRange.Substring(4, 4);
                                CheckEdit checkEdit3 = this.Tab2_chk2;
                                bool flag;
                                this.Tab2_chk3.IsEnabled = (flag = true);
                                checkEdit3.IsEnabled = flag;
                                CheckEdit checkEdit4 = this.chkMonTime2;
                                this.chkMonTime3.IsEnabled = (flag = true);
                                checkEdit4.IsEnabled = flag;
                                this.Depenedencies(2, 1, clsFuncs.Convert_ProperTimeDisplay(empty), true, true);
                                this.Depenedencies(2, 1, clsFuncs.Convert_ProperTimeDisplay(empty2), false, true);
                                break;
                            }
                        // Tab 3 reads tueTimeRange and enables Tab3_chk2/Tab3_chk3 and
                        // chkTueTime2/chkTueTime3.
                        case 3:
                            {
                                empty = this.tueTimeRange.Substring(0, 4);
                                empty2 = this.tueTimeRange.Substring(4, 4);
                                CheckEdit checkEdit5 = this.Tab3_chk2;
                                bool flag;
                                this.Tab3_chk3.IsEnabled = (flag = true);
                                checkEdit5.IsEnabled = flag;
                                CheckEdit checkEdit6 = this.chkTueTime2;
                                this.chkTueTime3.IsEnabled = (flag = true);
                                checkEdit6.IsEnabled = flag;
                                this.Depenedencies(3, 1, clsFuncs.Convert_ProperTimeDisplay(empty), true, true);
                                this.Depenedencies(3, 1, clsFuncs.Convert_ProperTimeDisplay(empty2), false, true);
                                break;
                            }
                        // Tab 4 reads wedTimeRange; the same eight-character minimum applies.
                        case 4:
                            {
                                empty = this.wedTimeRange.Substring(0, 4);
                                empty2 = this.wedTimeRange.Substring(4, 4);
                                CheckEdit checkEdit7 = this.Tab4_chk2;
                                bool flag;
                                this.Tab4_chk3.IsEnabled = (flag = true);
                                checkEdit7.IsEnabled = flag;
                                CheckEdit checkEdit8 = this.chkWedTime2;
                                this.chkWedTime3.IsEnabled = (flag = true);
                                checkEdit8.IsEnabled = flag;
                                this.Depenedencies(4, 1, clsFuncs.Convert_ProperTimeDisplay(empty), true, true);
                                this.Depenedencies(4, 1, clsFuncs.Convert_ProperTimeDisplay(empty2), false, true);
                                break;
                            }
                        case 5:
                            {
                                empty = this.thuTimeRange.Substring(0, 4);
                                empty2 = this.thuTimeRange.Substring(4, 4);
                                CheckEdit checkEdit9 = this.Tab5_chk2;
                                bool flag;
                                this.Tab5_chk3.IsEnabled = (flag = true);
                                checkEdit9.IsEnabled = flag;
                                // The second pair for tab 5 is named chkThurTime2/chkThurTime3,
                                // not with the three-letter prefix the other days use.
                                CheckEdit checkEdit10 = this.chkThurTime2;
                                this.chkThurTime3.IsEnabled = (flag = true);
                                checkEdit10.IsEnabled = flag;
                                this.Depenedencies(5, 1, clsFuncs.Convert_ProperTimeDisplay(empty), true, true);
                                this.Depenedencies(5, 1, clsFuncs.Convert_ProperTimeDisplay(empty2), false, true);
                                break;
                            }
                        // Tab 6 reads friTimeRange and calls Depenedencies with index 6.
                        case 6:
                            {
                                empty = this.friTimeRange.Substring(0, 4);
                                empty2 = this.friTimeRange.Substring(4, 4);
                                CheckEdit checkEdit11 = this.Tab6_chk2;
                                bool flag;
                                this.Tab6_chk3.IsEnabled = (flag = true);
                                checkEdit11.IsEnabled = flag;
                                CheckEdit checkEdit12 = this.chkFriTime2;
                                this.chkFriTime3.IsEnabled = (flag = true);
                                checkEdit12.IsEnabled = flag;
                                this.Depenedencies(6, 1, clsFuncs.Convert_ProperTimeDisplay(empty), true, true);
                                this.Depenedencies(6, 1, clsFuncs.Convert_ProperTimeDisplay(empty2), false, true);
                                break;
                            }
                        // Tab 7 is the last handled index and reads satTimeRange.
                        case 7:
                            {
                                empty = this.satTimeRange.Substring(0, 4);
                                empty2 = this.satTimeRange.Substring(4, 4);
                                CheckEdit checkEdit13 = this.Tab7_chk2;
                                bool flag;
                                this.Tab7_chk3.IsEnabled = (flag = true);
                                checkEdit13.IsEnabled = flag;
                                CheckEdit checkEdit14 = this.chkSatTime2;
                                this.chkSatTime3.IsEnabled = (flag = true);
                                checkEdit14.IsEnabled = flag;
                                // As in every case, if Convert_ProperTimeDisplay or Depenedencies
                                // throws after the boxes were enabled, they stay enabled, because
                                // the empty catch restores nothing.
                                this.Depenedencies(7, 1, clsFuncs.Convert_ProperTimeDisplay(empty), true, true);
                                this.Depenedencies(7, 1, clsFuncs.Convert_ProperTimeDisplay(empty2), false, true);
                                break;
                            }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
