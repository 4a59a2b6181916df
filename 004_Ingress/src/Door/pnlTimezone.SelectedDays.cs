/*
 * Builds a comma-separated list of weekday names from one of two sets of seven day checkboxes on
 * the pnlTimezone control, the Time2 set or the Time3 set. GetSelectedDays picks the set from its
 * argument. It then reads AppLib.IngressLib.SystemSettings.FirstDayOfWeek to choose the order in
 * which the checked days are written. The result is returned as a string and the control's
 * checkbox state is not changed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AppLib.Data;
using DevExpress.Xpf.Grid;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Web;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using VideoOS.Platform.SDK.Export;
using System.Runtime.Remoting;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using System.ServiceModel.Channels;
using Microsoft.VisualBasic;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;

namespace Ingress.Door
{
    public partial class pnlTimezone : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The JIT never inlines this method, so it always appears as its own frame in stack traces
        /// and profiles.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetSelectedDays(int a)
        {
            // Every checked day adds a comma followed by its name, so a non-empty result always
            // starts with a comma (for example ",Monday,Friday"). If no box is checked, or the
            // argument is neither 2 nor 3, the result is the empty string. Splitting the result on
            // commas gives an empty first entry.
            string b = string.Empty;
            // Only the values 2 and 3 select a checkbox set; 1, 0 and every other value skip both
            // branches and return empty.
            if (a == 2)
            {
                // Every case lists all seven days exactly once, so the set of names returned is
                // the same in each case and only their order changes. The order is a rotation of
                // the week that depends on the configured first day.
                switch (AppLib.IngressLib.SystemSettings.FirstDayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        // Sunday first: Sunday through Saturday. The Sunday box writes
                        // FirstDayOfWeek, which equals Sunday in this case, so its text is
                        // "Sunday". The enum is turned into its name by string concatenation.
                        b += (chkSunTime2.IsChecked == true ? "," + AppLib.IngressLib.SystemSettings.FirstDayOfWeek : "") + (chkMonTime2.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime2.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime2.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime2.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime2.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime2.IsChecked == true ? "," + DayOfWeek.Saturday : "");
                        break;
                    case DayOfWeek.Monday:
                        // Monday first gives Saturday, Sunday, Monday through Friday. For example,
                        // with Sunday and Monday checked, the result is ",Sunday,Monday".
                        b += (chkSatTime2.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime2.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime2.IsChecked == true ? "," + AppLib.IngressLib.SystemSettings.FirstDayOfWeek : "") + (chkTueTime2.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime2.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime2.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime2.IsChecked == true ? "," + DayOfWeek.Friday : "");
                        break;
                    case DayOfWeek.Tuesday:
                        // Tuesday first gives Friday, Saturday, Sunday, Monday, Tuesday,
                        // Wednesday, Thursday. With Monday and Friday checked, the result is
                        // ",Friday,Monday".
                        b += (chkFriTime2.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime2.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime2.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime2.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime2.IsChecked == true ? "," + AppLib.IngressLib.SystemSettings.FirstDayOfWeek : "") + (chkWedTime2.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime2.IsChecked == true ? "," + DayOfWeek.Thursday : "");
                        break;
                    case DayOfWeek.Wednesday:
                        // Wednesday first gives Thursday through Tuesday, then Wednesday last. Its
                        // name comes from FirstDayOfWeek, which is Wednesday here.
                        b += (chkThurTime2.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime2.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime2.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime2.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime2.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime2.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime2.IsChecked == true ? "," + AppLib.IngressLib.SystemSettings.FirstDayOfWeek : "");
                        break;
                    case DayOfWeek.Thursday:
                        // Thursday first gives Wednesday, Thursday, Friday, Saturday, Sunday,
                        // Monday, Tuesday.
                        b += (chkWedTime2.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime2.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime2.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime2.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime2.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime2.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime2.IsChecked == true ? "," + DayOfWeek.Tuesday : "");
                        break;
                    case DayOfWeek.Friday:
                        // Friday first gives Tuesday, Wednesday, Thursday, Friday, Saturday,
                        // Sunday, Monday.
                        b += (chkTueTime2.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime2.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime2.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime2.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime2.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime2.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime2.IsChecked == true ? "," + DayOfWeek.Monday : "");
                        break;
                    case DayOfWeek.Saturday:
                        // Saturday first gives Monday through Sunday, which places Sunday last.
                        b += (chkMonTime2.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime2.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime2.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime2.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime2.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime2.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime2.IsChecked == true ? "," + DayOfWeek.Sunday : "");
                        break;
                    // Reached only if FirstDayOfWeek holds a value outside the seven named days.
                    // In that case the same Sunday-to-Saturday order as the Sunday case is used.
                    default:
                        // IsChecked is a nullable bool, so an indeterminate (null) checkbox is
                        // treated like an unchecked one and adds nothing.
                        b += (chkSunTime2.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime2.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime2.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime2.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime2.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime2.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime2.IsChecked == true ? "," + DayOfWeek.Saturday : "");
                        break;
                }
            }
            else if (a == 3)
            {
                // The Time3 branch repeats the Time2 logic exactly, with the same seven orders,
                // but reads the chk...Time3 checkboxes. Any change to one branch's ordering needs
                // the same change in the other, or the two sets will report days differently.
                switch (AppLib.IngressLib.SystemSettings.FirstDayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        // Sunday first: Sunday through Saturday from the Time3 boxes. With Tuesday
                        // and Saturday checked, the result is ",Tuesday,Saturday".
                        b += (chkSunTime3.IsChecked == true ? "," + AppLib.IngressLib.SystemSettings.FirstDayOfWeek : "") + (chkMonTime3.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime3.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime3.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime3.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime3.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime3.IsChecked == true ? "," + DayOfWeek.Saturday : "");
                        break;
                    case DayOfWeek.Monday:
                        // Monday first gives Saturday, Sunday, then Monday through Friday for the
                        // Time3 set.
                        b += (chkSatTime3.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime3.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime3.IsChecked == true ? "," + AppLib.IngressLib.SystemSettings.FirstDayOfWeek : "") + (chkTueTime3.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime3.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime3.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime3.IsChecked == true ? "," + DayOfWeek.Friday : "");
                        break;
                    case DayOfWeek.Tuesday:
                        // Tuesday first starts at Friday and ends at Thursday, as in the Time2
                        // branch.
                        b += (chkFriTime3.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime3.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime3.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime3.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime3.IsChecked == true ? "," + AppLib.IngressLib.SystemSettings.FirstDayOfWeek : "") + (chkWedTime3.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime3.IsChecked == true ? "," + DayOfWeek.Thursday : "");
                        break;
                    case DayOfWeek.Wednesday:
                        // Wednesday first starts at Thursday and ends with Wednesday.
                        b += (chkThurTime3.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime3.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime3.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime3.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime3.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime3.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime3.IsChecked == true ? "," + AppLib.IngressLib.SystemSettings.FirstDayOfWeek : "");
                        break;
                    case DayOfWeek.Thursday:
                        // Thursday first starts at Wednesday and ends at Tuesday.
                        b += (chkWedTime3.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime3.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime3.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime3.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime3.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime3.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime3.IsChecked == true ? "," + DayOfWeek.Tuesday : "");
                        break;
                    case DayOfWeek.Friday:
                        // Friday first starts at Tuesday and ends at Monday.
                        b += (chkTueTime3.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime3.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime3.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime3.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime3.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime3.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime3.IsChecked == true ? "," + DayOfWeek.Monday : "");
                        break;
                    case DayOfWeek.Saturday:
                        // Saturday first runs Monday through Sunday.
                        b += (chkMonTime3.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime3.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime3.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime3.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime3.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime3.IsChecked == true ? "," + DayOfWeek.Saturday : "") + (chkSunTime3.IsChecked == true ? "," + DayOfWeek.Sunday : "");
                        break;
                    default:
                        // The fallback for an out-of-range first day is the plain
                        // Sunday-to-Saturday order.
                        b += (chkSunTime3.IsChecked == true ? "," + DayOfWeek.Sunday : "") + (chkMonTime3.IsChecked == true ? "," + DayOfWeek.Monday : "") + (chkTueTime3.IsChecked == true ? "," + DayOfWeek.Tuesday : "") + (chkWedTime3.IsChecked == true ? "," + DayOfWeek.Wednesday : "") + (chkThurTime3.IsChecked == true ? "," + DayOfWeek.Thursday : "") + (chkFriTime3.IsChecked == true ? "," + DayOfWeek.Friday : "") + (chkSatTime3.IsChecked == true ? "," + DayOfWeek.Saturday : "");
                        break;
                }
            }
            // Returns the accumulated list, with its leading comma, or the empty string when
            // nothing was selected.
            return b;
        }
    }
}
