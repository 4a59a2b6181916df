/*
 * Saves edits from a door timezone settings panel and writes an audit entry for each changed
 * value. UpdateTimezoneInfo compares the stored name and description in the first row of
 * dtTimezoneDetails with the trimmed text boxes. It saves only the values that differ, then always
 * saves the force-open mode. UpdateTimezone compares three joined timezone parts and two joined
 * flags against the same row, and on any change writes a sync log and shows an alert. Both methods
 * take the item to update from MainWindow.selectedNodeID and return false at the first failed save
 * they check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AppLib.Data;
using AppLib.lib;

namespace Ingress.Door
{
    public partial class pnlTimezone : UserControl
    {
        #region permanatn door open logic
        /// <summary>
        /// Maps the radio button to a mode code: 1 when rForceOpen is checked, and 2 when it is
        /// unchecked or null, because IsChecked is a nullable bool and only true counts.
        /// </summary>
        private int GetForceOpenMode()
        {
            if (rForceOpen.IsChecked == true)
                return 1;
            return 2;
        }
        /// <summary>
        /// Returns true only when every save it makes succeeds; a failed name save returns before
        /// the description or mode is touched, and saves that already succeeded are left in place.
        /// </summary>
        protected bool UpdateTimezoneInfo()
        {
            string itemId = MainWindow.selectedNodeID.ToString();

            // Both stored values come from row 0, so dtTimezoneDetails must hold at least one row
            // before this runs or the indexer throws.
            string oldName = dtTimezoneDetails.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779082)].ToString();
            string oldDesc = dtTimezoneDetails.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779094)].ToString();
            // The comparison uses the trimmed text, so adding only spaces around an unchanged name
            // does not cause a save.
            if (!oldName.Equals(txtName.Text.Trim()))
            {
                // On success, slot 1 of the selected node's Tag gets the new name, an audit entry
                // records the old and new name, and the tree node is rebuilt.
                if (clsFuncs.UpdatePermenantDoorOpenTimezoneSettings(itemId, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779120), txtName.Text))
                {
                    ((object[])MainWindow.selectedNode.Tag)[1] = txtName.Text.Trim();
                    clsFuncs.WriteAuditTrail(Convert.ToString(clsConst.ClientLog_TableName.tbl_PermanentDoorOpenTimezoneSettings), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779132), itemId, oldName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779170), oldName, txtName.Text.Trim(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779182));
                    ReloadSelectedItem();
                }
                else
                    return false;
            }
            if (!oldDesc.Equals(txtDesc.Text.Trim()))
            {
                if (clsFuncs.UpdatePermenantDoorOpenTimezoneSettings(itemId, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779202), txtDesc.Text))
                {
                    clsFuncs.WriteAuditTrail(Convert.ToString(clsConst.ClientLog_TableName.tbl_PermanentDoorOpenTimezoneSettings), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779228), itemId, oldName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779266), oldDesc, txtDesc.Text.Trim(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779292));
                }
                else
                    return false;
            }
            // The mode is saved on every call, even when neither the name nor the description
            // changed.
            if (Function.UpdatePermanentDoorForceOpenClose(itemId, GetForceOpenMode().ToString()))
            {

            }
            else
                return false;
            return true;
        }
        /// <summary>
        /// Rebuilds the selected tree node's header from the trimmed name and replaces its Tag with
        /// a new four-element array holding the id, the name and two fixed strings. Any exception,
        /// such as no node being selected, is swallowed, so the node keeps its old display.
        /// </summary>
        protected void ReloadSelectedItem()
        {
            try
            {
                TreeViewItem tr = MainWindow.selectedNode;
                tr.Header = GENERAL_FUNCS.TreeView.CreateHeaderForControlLogo(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779312), txtName.Text.Trim());
                tr.Tag = new object[]
                {
                    MainWindow.selectedNodeID.ToString(),
                txtName.Text.Trim(),
                Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779410),
                Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779416)
                };
            }
            catch { }
        }

        #endregion

        #region Timezone Update

        /// <summary>
        /// Returns false only when the save of the joined timezones fails; otherwise it returns
        /// true, whether or not anything changed.
        /// </summary>
        protected bool UpdateTimezone(string timezone1, string timezone2, string timezone3, string flag2, string flag3)
        {
            bool change = false;

            string itemId = MainWindow.selectedNodeID.ToString();

            string itemName = dtTimezoneDetails.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779446)].ToString();

            // The parts are joined with no separator, for example "A", "B" and "C" give "ABC", and
            // the result is compared as one string with the stored column.
            string newTimezones = timezone1 + timezone2 + timezone3;

            if (dtTimezoneDetails.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779458)].ToString() != newTimezones)
            {
                // Each part is compared with the matching oldtimezone field of the panel, so one
                // audit entry is written per changed part, and all of them are written before the
                // save runs.
                if (oldtimezone1 != timezone1)
                {
                    clsFuncs.WriteAuditTrail(Convert.ToString(clsConst.ClientLog_TableName.tbl_PermanentDoorOpenTimezoneSettings), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779478), itemId, itemName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779516), oldtimezone1, timezone1, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779542));
                }
                if (oldtimezone2 != timezone2)
                {
                    clsFuncs.WriteAuditTrail(Convert.ToString(clsConst.ClientLog_TableName.tbl_PermanentDoorOpenTimezoneSettings), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779562), itemId, itemName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779600), oldtimezone2, timezone2, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779630));
                }
                if (oldtimezone3 != timezone3)
                {
                    clsFuncs.WriteAuditTrail(Convert.ToString(clsConst.ClientLog_TableName.tbl_PermanentDoorOpenTimezoneSettings), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779650), itemId, itemName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779688), oldtimezone3, timezone3, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779716));
                }

                if (clsFuncs.UpdatePermenantDoorOpenTimezoneSettings(MainWindow.selectedNodeID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779736), newTimezones))
                {
                    change = true;

                }
                else
                    return false;
            }

            // The flags are joined the same way, for example "1" and "0" give "10".
            if (dtTimezoneDetails.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779756)].ToString() != flag2 + flag3)
            {
                change = true;
                clsFuncs.UpdatePermenantDoorOpenTimezoneSettings(MainWindow.selectedNodeID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779768), flag2 + flag3);
            }

            // The sync log and the alert run once, whether the timezones changed, the flags
            // changed, or both did.
            if (change)
            {
                clsFuncs.WriteUpdateSyncLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(779780), false, false);
                MainWindow.ShowAlertControl();
            }

            // A failed timezone save has returned false above.
            return true;
        }
        #endregion
    }
}
