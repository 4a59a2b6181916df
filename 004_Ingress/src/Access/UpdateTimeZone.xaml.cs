/*
 * A dialog that changes the schedule and holiday assigned to one door row in a grid owned by the
 * caller. The constructor receives the door id, the current schedule and holiday ids, the row
 * handle and the grid, then shows the door name and preselects both combo boxes. OK writes the
 * choices back into that grid row and rebinds its data. Cancel closes the dialog without touching
 * the grid.
 */
using AppLib.IngressLib;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

using System.Windows;
using System.Windows.Controls;

namespace Ingress.Access
{
    public partial class UpdateTimeZone : DXWindow
    {
        /// <summary>
        /// Replaced in the constructor by the caller's grid, so OK edits the caller's data rather
        /// than this placeholder.
        /// </summary>
        private GridControl grid = new GridControl();
        /// <summary>
        /// Row handle in the caller's grid that OK writes to.
        /// </summary>
        private int iRow;

        public UpdateTimeZone(int iDoor, int iTimeZone, int iHoliday, int iRowHandle, GridControl gridControl1)
        {
            InitializeComponent();

            InitializeControlContent();
            InitializeDataErrorInfo(this);

            LoadComboBoxData();

            grid = gridControl1;
            iRow = iRowHandle;

            // Reads the DoorName column of the door record found by its id.
            txtDoorName.Text = AppLib.lib.clsSQL.Door_GetSingleRecord(iDoor.ToString(), "DoorName");

            // Selection is by id, so the text shown depends on which items the combo boxes hold.
            cboTimeSet.EditValue = iTimeZone;
            cboHoliday.EditValue = iHoliday;
        }

        private void InitializeControlContent()
        {   // populate multilanguage text
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("5037||BIOMETRIC_DEVICE_UPDATE_TIMEZONE");
            tblDoorName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("5073||DOOR_NAME");
            tblTimeSet.Text = AppLib.lib.clsFuncs.PopulateMultilangual("5167||SCHEDULE");
            tblHoliday.Text = AppLib.lib.clsFuncs.PopulateMultilangual("5123||HOLIDAY");
            btnOK.Content = AppLib.lib.clsFuncs.PopulateMultilangual("5000||BTN_OK");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("5027||BTN_CANCEL");
        }

        private void LoadComboBoxData()
        {
            try
            {
            }
            catch (System.Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Access", "LoadComboBoxData:" + this.GetType().FullName + ":" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        private void InitializeDataErrorInfo(Window paramWindow)
        {
            try
            {
            }
            catch (System.Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Access",
                     "InitializeDataErrorInfo:" + this.GetType().FullName + ":" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // When this check returns true, OK leaves the grid unchanged and the dialog stays
            // open.
            if (MainWindow.IsServerConfigurationChange()) return;

            // Batches the four cell writes so the grid updates once, after EndDataUpdate.
            grid.BeginDataUpdate();

            // Both display text and id are stored, so the row shows names while keeping the ids.
            grid.SetCellValue(iRow, "TimeZone", cboTimeSet.Text);
            grid.SetCellValue(iRow, "TimeZoneID", cboTimeSet.EditValue);
            grid.SetCellValue(iRow, "Holiday", cboHoliday.Text);
            grid.SetCellValue(iRow, "HolidayID", cboHoliday.EditValue);

            grid.EndDataUpdate();

            // Clearing and reassigning ItemsSource forces the grid to rebind to the same table.
            var tbl = (grid.ItemsSource as System.Data.DataTable);
            grid.ItemsSource = null;
            grid.ItemsSource = tbl;

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
