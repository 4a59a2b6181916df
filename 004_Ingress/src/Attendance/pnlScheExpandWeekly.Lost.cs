namespace Ingress.Attendance
{
    public partial class pnlScheExpandWeekly
    {
        /// <summary>Shows the schedule's own values again (no template); OnScan keeps the template box's reset from reloading twice.</summary>
        private void LoadSchedule()
        {
            OnScan = true;
            try { LoadUI(); }
            finally { OnScan = false; }
        }

        /// <summary>With nothing to copy from, the grid shows the schedule's own weekday table (entry 0).</summary>
        private void autoMatch()
        {
            gridControl1.ItemsSource = _objScheWeekday[0].dt;
            ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)gridControl1.Columns["autobreak"].EditSettings).ItemsSource = autoBreakItems;
        }
    }
}
