/*
 * Fills the attendance sheet's visible text with localized strings: the layout item caption, grid
 * column headers, legend labels, check boxes and buttons. Each string is looked up by key through
 * AppLib.lib.clsFuncs.PopulateMultilangual. Most headers are wrapped by
 * WindowHelper.CreateHeaderTemplate, while overtime and shortfall headers go through
 * TreeViewHelpers.ControlInvoker.Image with blue or red. The method keeps no state of its own and
 * only overwrites properties, so calling it again re-applies whatever language the lookup
 * currently returns.
 */
#pragma warning disable 1591

namespace Ingress.Attendance {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using VideoOS.Platform;
    using WinFormsColor = System.Drawing.Color;
    using Color=System.Windows.Media.Color;
    using Point=System.Drawing.Point;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for AttendanceSheet.xaml
    /// </summary>
    public partial class AttendanceSheet : UserControl {
        
        /// <summary>
        /// Dereferences MainWindow.CurrentLayoutItem and every named control without null checks,
        /// so it can only run once the XAML controls exist and a layout item is current.
        /// </summary>
        public void PopulateMultilingual() {
            MainWindow.CurrentLayoutItem.Caption = AppLib.lib.clsFuncs.PopulateMultilangual("Attendance_Sheet");
            // The only assignment here that sets a field instead of a control property, so the
            // localized value is kept for use outside this method.
            aglHmSPlkXU = AppLib.lib.clsFuncs.PopulateMultilangual("context.106");
            // Plain headers are turned into templates by WindowHelper.CreateHeaderTemplate, which
            // takes the localized text alone.
            grcDate.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.107"));
            grcDayType.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.109"));
            grcLeave.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.111"));
            grcSche.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.113"));
            grcWork.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.115"));
            // Overtime-related headers use ControlInvoker.Image with Colors.Blue, and shortfall
            // headers use Colors.Red. The same colour split is repeated in the total and summary
            // groups below, so a new overtime or shortfall column should follow it.
            grcOverTime.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(AppLib.lib.clsFuncs.PopulateMultilangual("context.117"), Colors.Blue);
             grcDiffOverTime.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(AppLib.lib.clsFuncs.PopulateMultilangual("context.119"), Colors.Blue);
            grcShort.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(AppLib.lib.clsFuncs.PopulateMultilangual("context.121"), Colors.Red);
            grcName.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.123"));
            grcRemark.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.125"));
            grcDesc.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.127"));

            // Total-column headers follow the same plain-versus-blue rule as the daily columns
            // above.
            grcTotWork.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.129"));
            grcTotOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(AppLib.lib.clsFuncs.PopulateMultilangual("context.131"), Colors.Blue);
            grcTotDiffOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(AppLib.lib.clsFuncs.PopulateMultilangual("context.133"), Colors.Blue);

            // Summary headers follow the same rule, with the shortfall column in red as in the
            // daily group.
            grcSumWork.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.135"));
            grcSumOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(AppLib.lib.clsFuncs.PopulateMultilangual("context.137"), Colors.Blue);
            grcSumDiffOT.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(AppLib.lib.clsFuncs.PopulateMultilangual("context.139"), Colors.Blue);
            grcSumShort.HeaderTemplate = TreeViewHelpers.ControlInvoker.Image(AppLib.lib.clsFuncs.PopulateMultilangual("context.141"), Colors.Red);
            grcLeaveHour.HeaderTemplate = WindowHelper.CreateHeaderTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("context.143"));

            // Legend and filter labels take plain strings, not templates, because they set Text or
            // Content directly.
            tblDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("context.145");
            tblUser.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Employee_Name");
            tblDayType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("context.149");
            chkExpand.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.151");
            chkTotal.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.155");
            tblOriginalClocking.Text = AppLib.lib.clsFuncs.PopulateMultilangual("context.157");
            // Unlike its neighbours, this label is not looked up by key. It copies
            // SystemSettings.ContentAbsent, so it shows whatever that setting holds regardless of
            // the lookup's language.
            tblAbsent.Text = AppLib.IngressLib.SystemSettings.ContentAbsent;
            tblEarlyOut.Text = AppLib.lib.clsFuncs.PopulateMultilangual("context.161");
            tblExtendedBreak.Text = AppLib.lib.clsFuncs.PopulateMultilangual("context.163");
            tblLateIn.Text = AppLib.lib.clsFuncs.PopulateMultilangual("context.167");
            tblLeave.Text = AppLib.lib.clsFuncs.PopulateMultilangual("context.169");
            tblMissPunch.Text = AppLib.lib.clsFuncs.PopulateMultilangual("context.171");
            tblOvertime.Text = AppLib.lib.clsFuncs.PopulateMultilangual("context.173");
            tblDiffOT.Text = AppLib.lib.clsFuncs.PopulateMultilangual("context.175");

            // Action buttons receive plain localized Content with no template or colour.
            btnGenerate.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.177");
            btnDownload.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.179");
            btnAddJobCost.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.181");
            btnJobList.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.183");
            btnImportLeave.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.185");

            // FormatColoredText is given the target control itself along with the text and
            // Colors.Red, and its return value becomes that control's Text. The red matches the
            // shortfall column headers above.
            tblShortMin.Text = FormatColoredText(tblShortMin, AppLib.lib.clsFuncs.PopulateMultilangual("context.187"), Colors.Red);
            // The remaining buttons are set last. Their order has no effect, since each assignment
            // is independent.
            btnEdit.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.189");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.191");
            btnApply.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.193");
            btnExport.Content = AppLib.lib.clsFuncs.PopulateMultilangual("context.195");
        }
    }
}
