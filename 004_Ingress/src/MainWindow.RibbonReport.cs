using AppLib.IngressLib;
using DevExpress.Xpf.Bars;

namespace Ingress
{
    public partial class MainWindow
    {
        /// <summary>
        /// An attendance-summary item of the ribbon opens the summary panel for its Tag, the report
        /// type that pnlReport_AttendanceSummary.LoadUI takes; guarded as LoadUI_Report is.
        /// </summary>
        private void bbiReport_AttendanceSummary_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsServerConfigurationChange() || SystemSettings.IsEditState || SystemSettings.IsGenerateReport) return;
            ShowToolBar(true);
            g_currentSelectedReportParameterPanelControl = null;
            currentSelectedReportGUID = 0;
            if (objReport_AttendanceSummary == null) objReport_AttendanceSummary = new Ingress.reports.pnlReport_AttendanceSummary();
            objReport_AttendanceSummary.LoadUI((string)e.Item.Tag);
            Tool.Content = objReport_AttendanceSummary;
        }
    }
}
