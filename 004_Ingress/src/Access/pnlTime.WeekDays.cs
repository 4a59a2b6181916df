/*
 * Builds a seven-part text from the Time2 or Time3 group of day checkboxes on this pnlTime
 * control. It walks the seven boxes of the chosen group in an order picked by
 * AppLib.IngressLib.SystemSettings.FirstDayOfWeek. For each box it appends one of two strings
 * returned by ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC: one key is used when the box is checked and the
 * other when it is not. The method keeps no fields and changes no state. Any slot number other
 * than 2 or 3 yields an empty string.
 */
using System;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for pnlTime.xaml
    /// </summary>
    public partial class pnlTime : UserControl, IComponentConnector
    {
        /// <summary>
        /// Returns the concatenation of seven looked-up pieces, one per weekday checkbox of slot
        /// timeIndex (2 or 3). The first-day setting is read again on every call, so a settings
        /// change shows on the next call. The method does not cache anything. Example: with Sunday
        /// as the first day, timeIndex 2 and only chkMonTime2 checked, the result is
        /// z4YfmDYFPOC(1876948) + z4YfmDYFPOC(1876966) + z4YfmDYFPOC(1876972) +
        /// z4YfmDYFPOC(1876984) + z4YfmDYFPOC(1876996) + z4YfmDYFPOC(1877008) +
        /// z4YfmDYFPOC(1877020).
        /// </summary>
        private string GetWeekDaysString(int timeIndex)
        {
            // The result starts empty and every matched branch appends to it. A slot number
            // outside 2 and 3 therefore falls through both if blocks and returns this empty value,
            // and so does a first-day value that matches no case.
            string message = string.Empty;
            // Slot 2 reads only the chk*Time2 boxes. The parallel block below reads only the
            // chk*Time3 boxes. The two blocks are the same apart from the boxes they read and the
            // lookup keys they use, so an edit to one usually needs the same edit in the other.
            if (timeIndex == 2)
            {
                // The switch picks the order in which the seven checkboxes are appended. Every
                // case appends all seven boxes exactly once, walking forward through the week and
                // wrapping from Saturday to Sunday. The cases differ only in the starting box.
                // There is no default branch, so a DayOfWeek value outside the seven named members
                // leaves the result empty.
                switch (AppLib.IngressLib.SystemSettings.FirstDayOfWeek)
                {
                    // With Sunday as the first day, the boxes are appended in calendar order from
                    // Sunday to Saturday. On every line the checked key is six above the unchecked
                    // key, for example 1876954 against 1876948 here.
                    case DayOfWeek.Sunday:
                        // IsChecked is a nullable bool. Comparing it with true sends both false
                        // and null (an indeterminate box) to the unchecked key, so only an
                        // explicit tick selects the first key.
                        message = message + ((chkSunTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1876954) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1876948));
                        message = message + ((chkMonTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1876966) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1876960));
                        message = message + ((chkTueTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1876978) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1876972));
                        message = message + ((chkWedTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1876990) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1876984));
                        message = message + ((chkThurTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877002) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1876996));
                        message = message + ((chkFriTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877014) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877008));
                        // Saturday is the last piece for this case, which makes seven pieces in
                        // total. The break then skips the remaining cases.
                        message = message + ((chkSatTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877026) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877020));
                        break;
                    // With Monday as the first day, this case starts at the Saturday box and wraps
                    // forward: Sat, Sun, Mon, Tue, Wed, Thu, Fri. The first piece therefore comes
                    // from chkSatTime2.
                    case DayOfWeek.Monday:
                        // Each line uses its own pair of keys, which rise by 12 from one line to
                        // the next. If lines are reordered, their keys must move with them, or the
                        // strings will no longer line up with the boxes.
                        message = message + ((chkSatTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877038) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877032));
                        message = message + ((chkSunTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877050) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877044));
                        message = message + ((chkMonTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877062) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877056));
                        message = message + ((chkTueTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877074) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877068));
                        message = message + ((chkWedTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877086) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877080));
                        message = message + ((chkThurTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877098) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877092));
                        message = message + ((chkFriTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877110) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877104));
                        break;
                    // With Tuesday as the first day, the order starts at Friday: Fri, Sat, Sun,
                    // Mon, Tue, Wed, Thu. Example: only chkMonTime2 checked gives the keys
                    // 1877116, 1877128, 1877140, 1877158, 1877164, 1877176, 1877188, with 1877158
                    // being the only checked-branch key.
                    case DayOfWeek.Tuesday:
                        message = message + ((chkFriTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877122) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877116));
                        message = message + ((chkSatTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877134) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877128));
                        message = message + ((chkSunTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877146) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877140));
                        message = message + ((chkMonTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877158) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877152));
                        message = message + ((chkTueTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877170) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877164));
                        message = message + ((chkWedTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877182) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877176));
                        message = message + ((chkThurTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877194) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877188));
                        break;
                    // With Wednesday as the first day, the order starts at Thursday and wraps:
                    // Thu, Fri, Sat, Sun, Mon, Tue, Wed.
                    case DayOfWeek.Wednesday:
                        message = message + ((chkThurTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877206) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877200));
                        message = message + ((chkFriTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877218) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877212));
                        message = message + ((chkSatTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877230) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877224));
                        message = message + ((chkSunTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877242) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877236));
                        message = message + ((chkMonTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877254) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877248));
                        message = message + ((chkTueTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877266) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877260));
                        message = message + ((chkWedTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877278) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877272));
                        break;
                    // With Thursday as the first day, the order starts at Wednesday: Wed, Thu,
                    // Fri, Sat, Sun, Mon, Tue.
                    case DayOfWeek.Thursday:
                        message = message + ((chkWedTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877290) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877284));
                        message = message + ((chkThurTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877302) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877296));
                        message = message + ((chkFriTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877314) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877308));
                        message = message + ((chkSatTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877326) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877320));
                        message = message + ((chkSunTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877338) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877332));
                        message = message + ((chkMonTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877350) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877344));
                        message = message + ((chkTueTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877362) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877356));
                        break;
                    // With Friday as the first day, the order starts at Tuesday: Tue, Wed, Thu,
                    // Fri, Sat, Sun, Mon.
                    case DayOfWeek.Friday:
                        message = message + ((chkTueTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877374) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877368));
                        message = message + ((chkWedTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877386) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877380));
                        message = message + ((chkThurTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877398) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877392));
                        message = message + ((chkFriTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877410) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877404));
                        message = message + ((chkSatTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877422) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877416));
                        message = message + ((chkSunTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877434) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877428));
                        message = message + ((chkMonTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877446) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877440));
                        break;
                    // With Saturday as the first day, the order starts at Monday and ends with
                    // Sunday: Mon, Tue, Wed, Thu, Fri, Sat, Sun.
                    case DayOfWeek.Saturday:
                        message = message + ((chkMonTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877458) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877452));
                        message = message + ((chkTueTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877470) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877464));
                        message = message + ((chkWedTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877482) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877476));
                        message = message + ((chkThurTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877494) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877488));
                        message = message + ((chkFriTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877506) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877500));
                        message = message + ((chkSatTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877518) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877512));
                        message = message + ((chkSunTime2.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877530) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877524));
                        // This ends the slot-2 switch. Control goes straight to the return,
                        // because the else-if for slot 3 is skipped once slot 2 has matched.
                        break;
                }
            }
            else if (timeIndex == 3)
            {
                // Slot 3 reads the setting again and runs the same seven orderings as slot 2, this
                // time over the chk*Time3 boxes. Its lookup keys continue the same step-of-12
                // sequence, starting at 1877536 for the unchecked Sunday key of the first case.
                switch (AppLib.IngressLib.SystemSettings.FirstDayOfWeek)
                {
                    // With Sunday as the first day, the slot-3 boxes are appended in calendar
                    // order from Sunday to Saturday.
                    case DayOfWeek.Sunday:
                        // As in slot 2, a null IsChecked counts as unchecked, so the second key
                        // (1877536 on this line) is the one used by default.
                        message = message + ((chkSunTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877542) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877536));
                        message = message + ((chkMonTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877554) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877548));
                        message = message + ((chkTueTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877566) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877560));
                        message = message + ((chkWedTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877578) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877572));
                        message = message + ((chkThurTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877590) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877584));
                        message = message + ((chkFriTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877602) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877596));
                        message = message + ((chkSatTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877614) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877608));
                        break;
                    // With Monday as the first day, slot 3 starts at Saturday and wraps: Sat, Sun,
                    // Mon, Tue, Wed, Thu, Fri. This matches the slot-2 ordering for the same
                    // setting.
                    case DayOfWeek.Monday:
                        message = message + ((chkSatTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877626) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877620));
                        message = message + ((chkSunTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877638) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877632));
                        message = message + ((chkMonTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877650) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877644));
                        message = message + ((chkTueTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877662) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877656));
                        message = message + ((chkWedTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877674) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877668));
                        message = message + ((chkThurTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877686) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877680));
                        message = message + ((chkFriTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877698) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877692));
                        break;
                    // With Tuesday as the first day, slot 3 starts at Friday: Fri, Sat, Sun, Mon,
                    // Tue, Wed, Thu.
                    case DayOfWeek.Tuesday:
                        message = message + ((chkFriTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877710) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877704));
                        message = message + ((chkSatTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877722) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877716));
                        message = message + ((chkSunTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877734) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877728));
                        message = message + ((chkMonTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877746) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877740));
                        message = message + ((chkTueTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877758) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877752));
                        message = message + ((chkWedTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877770) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877764));
                        message = message + ((chkThurTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877782) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877776));
                        break;
                    // With Wednesday as the first day, slot 3 starts at Thursday: Thu, Fri, Sat,
                    // Sun, Mon, Tue, Wed.
                    case DayOfWeek.Wednesday:
                        message = message + ((chkThurTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877794) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877788));
                        message = message + ((chkFriTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877806) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877800));
                        message = message + ((chkSatTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877818) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877812));
                        message = message + ((chkSunTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877830) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877824));
                        message = message + ((chkMonTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877842) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877836));
                        message = message + ((chkTueTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877854) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877848));
                        message = message + ((chkWedTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877866) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877860));
                        break;
                    // With Thursday as the first day, slot 3 starts at Wednesday: Wed, Thu, Fri,
                    // Sat, Sun, Mon, Tue.
                    case DayOfWeek.Thursday:
                        message = message + ((chkWedTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877878) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877872));
                        message = message + ((chkThurTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877890) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877884));
                        message = message + ((chkFriTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877902) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877896));
                        message = message + ((chkSatTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877914) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877908));
                        message = message + ((chkSunTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877926) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877920));
                        message = message + ((chkMonTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877938) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877932));
                        message = message + ((chkTueTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877950) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877944));
                        break;
                    // With Friday as the first day, slot 3 starts at Tuesday: Tue, Wed, Thu, Fri,
                    // Sat, Sun, Mon.
                    case DayOfWeek.Friday:
                        message = message + ((chkTueTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877962) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877956));
                        message = message + ((chkWedTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877974) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877968));
                        message = message + ((chkThurTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877986) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877980));
                        message = message + ((chkFriTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877998) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1877992));
                        message = message + ((chkSatTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878010) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878004));
                        message = message + ((chkSunTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878022) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878016));
                        message = message + ((chkMonTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878034) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878028));
                        break;
                    // With Saturday as the first day, slot 3 starts at Monday: Mon, Tue, Wed, Thu,
                    // Fri, Sat, Sun. Its last line uses keys 1878118 and 1878112, the highest keys
                    // in the method.
                    case DayOfWeek.Saturday:
                        message = message + ((chkMonTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878046) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878040));
                        message = message + ((chkTueTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878058) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878052));
                        message = message + ((chkWedTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878070) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878064));
                        message = message + ((chkThurTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878082) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878076));
                        message = message + ((chkFriTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878094) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878088));
                        message = message + ((chkSatTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878106) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878100));
                        message = message + ((chkSunTime3.IsChecked == true) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878118) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1878112));
                        // This ends the slot-3 switch. As with slot 2, an unmatched first-day
                        // value leaves the result empty rather than throwing.
                        break;
                }
            }
            // The result holds either seven pieces in the order chosen above or nothing at all.
            // Callers cannot tell an empty result caused by an unsupported slot from one caused by
            // an unmatched first-day value.
            return message;
        }
    }
}
