/*
 * HookEvents attaches the holiday panel's handlers: month paging and year selection, switching
 * between calendar and list views, and grid mouse, key and display-text events. It also wires add,
 * delete, import, edit, apply and cancel buttons. Each call adds the handlers again, so calling it
 * twice would run every handler twice.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    public partial class pnlHolidayList : UserControl
    {
        private delegate void SetValueDelegate(DependencyProperty dp, object value);

        private void HookEvents()
        {
            imgPreviousMonth.MouseLeftButtonDown += imgPreviousMonth_MouseLeftButtonDown;
            cboYear.SelectedIndexChanged += cboYear_SelectedIndexChanged;
            imgNextMonth.MouseLeftButtonDown += imgNextMonth_MouseLeftButtonDown;
            rdbCalendarView.Checked += rdio_Checked;
            rdbListView.Checked += rdioRelation_Checked;
            // Double-clicking the calendar grid adds a special day.
            gridCalendar.MouseDoubleClick += AddSpecialDay;
            gridCalendar.Loaded += gridCalendar_Loaded;
            gridCalendar.SizeChanged += gridCalendar_SizeChanged;
            gridControl1.MouseUp += gridControl1_MouseUp;
            gridControl1.KeyDown += gridControl1_KeyDown;
            gridControl1.KeyUp += gridControl1_KeyUp;
            gridControl1.CustomColumnDisplayText += gridControl1_CustomColumnDisplayText;
            btnAdd.Click += btnAdd_Click;
            btnDelete.Click += btnDelete_Click;
            btnImport.Click += btnImport_Click;
            btnImportFromFile.Click += btnImportFromFile_Click;
            btnEdit.Click += (s, e) => EnabledController();
            btnApply.Click += (s, e) => ApplyChanged();
            // Cancel resets the controls' enabled state the same way Edit does, then hides the
            // panel through ShowPanel(false).
            btnCancel.Click += (s, e) => { EnabledController(); ShowPanel(false); };
        }
    }
}
