namespace Ingress.Door
{
    /// <summary>A member of pnlTimezone whose piece is lost: keeping the loaded time zone's date range.</summary>
    public partial class pnlTimezone
    {
        /// <summary>Keeps the time zone's stored dates as the stored and the selected range, with the selected time zone's ID.</summary>
        private void GridDateRange(string sDateTimeStart, string sDateTimeEnd)
        {
            txtDateTimeStart = sDateTimeStart;
            txtDateTimeEnd = sDateTimeEnd;
            txtSelectedStartDate = sDateTimeStart;
            txtSelectedEndDate = sDateTimeEnd;
            txtSelected_TimezoneID = MainWindow.selectedNodeID.ToString();
        }
    }
}
