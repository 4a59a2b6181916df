using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace Ingress.Door
{
    // Members that pnlTimezone's pieces call and that no piece holds.
    public partial class pnlTimezone
    {
        private static readonly string[] SaveDays = { "Sun", "Mon", "Tue", "Wed", "Thur", "Fri", "Sat" };

        /// <summary>Empties the name and description before the time zone is loaded.</summary>
        private void ClearData()
        {
            txtName.Text = string.Empty;
            txtDesc.Text = string.Empty;
            timeSetKey = string.Empty;
        }

        /// <summary>Fills the day fields from the stored time zone (and keeps its row for Apply).</summary>
        private void SetTextboxes()
        {
            LoadPermanentOpenTimezone();
            if (dtTimezoneDetails.Rows.Count > 0)
                LoadTZSchedule(dtTimezoneDetails.Rows[0]["Timezone"].ToString(), string.Empty);
        }

        /// <summary>Shows the Edit button while viewing and Apply/Cancel while editing, with the fields to match.</summary>
        private void EnableDisableButtonsByStatus(bool editing)
        {
            ChangeStatus(editing);
        }

        /// <summary>Whether each day's second (2) or third (3) range is on, one "1"/"0" a day from Sunday.</summary>
        private string BuildSaveData(int range)
        {
            string flags = string.Empty;
            foreach (string day in SaveDays)
                flags += FindName("chk" + day + "Time" + range) is CheckEdit chk && chk.IsChecked == true ? "1" : "0";
            return flags;
        }

        /// <summary>Ends the equipment helper's busy state (the wait cursor).</summary>
        private void IWGHelper_Hide()
        {
            ShowArrowCursor();
        }

        /// <summary>The equipment set-up has finished: its message block is hidden again.</summary>
        private void MposNetSetup_Done(object sender, RunWorkerCompletedEventArgs e)
        {
            tblMessage_Tab1.Visibility = Visibility.Collapsed;
        }
    }
}
