/*
 * Provides a wizard window where the user picks how many doors to create, fills in a grid row per
 * door (entry device, exit device, sensor type, opening time, buffer time) and presses Done to
 * store them. The constructor builds the backing DataTable and the two lookup lists that feed the
 * grid's combo boxes. Changing the door count grows or shrinks the table and rebinds the grid.
 * Closing an entry or exit cell editor clears device picks that clash. Done runs the validation
 * and insert routine and closes the window only if it reports success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Ingress.Properties;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wSetupWizardAccessControl.xaml
    /// </summary>
    public partial class wSetupWizardAccessControl : DXWindow
    {
        #region Properties

        /// <summary>
        /// Localized base name for generated rows; it is set by PopulateMultilangual, so it must
        /// run before any row is added.
        /// </summary>
        private string sDoorName;
        /// <summary>
        /// Shared by the entry and exit combo boxes; the first item, ID "-1" with an empty name,
        /// stands for "no device".
        /// </summary>
        private List<AppLib.model.FullAccessDevice> access_device_list;
        /// <summary>
        /// Sensor types keyed "1" to "3"; the saving code treats "2" and "3" as sensors needing an
        /// automatic device name.
        /// </summary>
        private List<AppLib.model.FullAccessDevice> doorsensortypeList;
        /// <summary>
        /// Its column names double as the grid's field names and as the keys used when reading
        /// rows, so they must stay in step with the grid columns.
        /// </summary>
        private DataTable doorTable;
        #endregion

        #region Constructor

        public wSetupWizardAccessControl()
        {
            sDoorName = string.Empty;
            access_device_list = new List<AppLib.model.FullAccessDevice>();
            doorsensortypeList = new List<AppLib.model.FullAccessDevice>();
            doorTable = new DataTable();
            InitializeComponent();
            // Runs before the columns are added because it also fills sDoorName, which new rows
            // use.
            AppLib.lib.clsFuncs.RegisterLocalizationSource(this);
            PopulateMultilangual();
            doorTable.Columns.Add("Door name");
            doorTable.Columns.Add("Entry devices");
            doorTable.Columns.Add("Exit devices");
            doorTable.Columns.Add("Door sensor type");
            doorTable.Columns.Add("Door opening time");
            doorTable.Columns.Add("Buffer time before trigger alarm");

            //populate sensor type list
            doorsensortypeList.Clear();
            doorsensortypeList.Add(new AppLib.model.FullAccessDevice { sID = "1", sName = AppLib.lib.clsFuncs.PopulateMultilangual( "No Sensor") });
            doorsensortypeList.Add(new AppLib.model.FullAccessDevice { sID = "2", sName = "Normally Open Sensor" });
            doorsensortypeList.Add(new AppLib.model.FullAccessDevice { sID = "3", sName = "Normally Closed Sensor" });

            //popupate device list
            access_device_list.Clear();
            // Placeholder row so a cell can hold "-1" and still show as blank.
            access_device_list.Add(new AppLib.model.FullAccessDevice { sID = "-1", sName = "" });
            // Only devices not yet assigned to a door are offered.
            using (DataTable dt = AppLib.lib.clsFuncs.GetAllStandAloneDeviceNotUsedInDoor())
            {
                foreach (DataRow r in dt.Rows)
                {
                    access_device_list.Add(new AppLib.model.FullAccessDevice { sID = r["id"].ToString(), sName = r["name"].ToString() });
                }
            }

            foreach (DataRow r in doorTable.Rows)
            {
                r["Door sensor type"] = "No Sensor";
                r["Door opening time"] = "8";
            }
        }

        #endregion
        #region Function

        protected void PopulateMultilangual()
        {
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Access Control Simple Wizard");
            sDoorName = AppLib.lib.clsFuncs.PopulateMultilangual("Door");

            txtACTitle.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Access Control Simple Wizard");

            txtACMsg1.Text = AppLib.lib.clsFuncs.PopulateMultilangual("This wizard will configure 'Simple Access Control' for Ingress software.");
            txtACMsg2.Text = AppLib.lib.clsFuncs.PopulateMultilangual("This is advance configuration for Access Control. If you are not familiar with the concept of Door and its function,");
            txtACMsg3.Text = AppLib.lib.clsFuncs.PopulateMultilangual("you can refer to concept documentation in help chapter.");
            txtACMsg4.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Click Done button after finish filling all information. Click Cancel if you don't want to continue to next page or Click Back to go");
            txtACMsg5.Text = AppLib.lib.clsFuncs.PopulateMultilangual("back to the previous page.");
            txtACMsg6.Text = AppLib.lib.clsFuncs.PopulateMultilangual("How many Doors do you want to configure?");
            this.grcDoorName.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Door name");
            this.grcEntryDevice.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Entry devices");
            this.grcExitDevice.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Exit devices");
            this.grcDoorSensorType.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Door sensor type");
            this.grcDoorOpeningTime.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Door opening time");
            this.grcBufferTimeBeforeTriggerAlarm.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Buffer time before trigger alarm");

            btnDone.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Done");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Cancel");
        }


        /// <summary>
        /// Keeps the row count equal to the spin value: rows are appended or removed only at the
        /// end, so edits in earlier rows survive a change. For example, going from 1 to 3 adds
        /// "Door_1" and "Door_2", and going back to 1 removes those two. Any exception is swallowed
        /// and leaves the table as it was at that point.
        /// </summary>
        private void txtDoorCount_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                int count = doorTable.Rows.Count;
                // The cast to int drops any fractional part of the spin value.
                int tempCount = (int)txtDoorCount.Value;

                // When the value equals the current count, no rows change, but the grid is still
                // rebound below.
                if (txtDoorCount.Value >= count)
                {
                    for (int i = count; i < tempCount; i++)
                    {
                        // Only index 0 gets the bare name, so generated names stay distinct from
                        // one another.
                        if (i == 0)
                        {
                            // Each new row starts with no entry or exit device ("-1"), "No
                            // Sensor" ("1"), an opening time of 8 and a buffer time of 10.
                            doorTable.Rows.Add(new string[] { sDoorName, "-1", "-1", "1", "8", "10" });
                        }
                        else
                        {
                            doorTable.Rows.Add(new string[] { sDoorName + "_" + i.ToString(), "-1", "-1", "1", "8", "10" });
                        }
                    }

                }
                else
                {
                    // Each pass removes the last row and rereads the count until it matches the
                    // target.
                    while (count > tempCount)
                    {
                        doorTable.Rows.RemoveAt(count - 1);

                        count = doorTable.Rows.Count; //adjust the new count
                    }
                }

                // The grid and combo settings are rebound on every change; each combo stores sID
                // in the row and shows sName.
                grdDoor.ItemsSource = doorTable;
                grdDoor.RefreshData();

                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)grdDoor.Columns["Entry devices"].EditSettings).ItemsSource = access_device_list;

                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)grdDoor.Columns["Exit devices"].EditSettings).ItemsSource = access_device_list;

                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)grdDoor.Columns["Door sensor type"].EditSettings).ItemsSource = doorsensortypeList;

                
                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)grdDoor.Columns["Entry devices"].EditSettings).DisplayMember = "sName";
                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)grdDoor.Columns["Entry devices"].EditSettings).ValueMember = "sID";

                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)grdDoor.Columns["Exit devices"].EditSettings).DisplayMember = "sName";
                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)grdDoor.Columns["Exit devices"].EditSettings).ValueMember = "sID";

                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)grdDoor.Columns["Door sensor type"].EditSettings).DisplayMember = "sName";
                ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)grdDoor.Columns["Door sensor type"].EditSettings).ValueMember = "sID";
            }
            catch { }
        }

        
        /// <summary>
        /// Runs when an entry or exit cell editor closes and puts "-1" back into the edited cell if
        /// the choice clashes. It also rebinds the grid so the reset shows.
        /// </summary>
        private void tableview_HiddenEditor(object sender, DevExpress.Xpf.Grid.EditorEventArgs e)
        {
            string colName = e.Column.FieldName;

            if (colName == "Exit devices" || colName == "Entry devices")
            {
                DataRow row = ((DataRowView)grdDoor.GetRow(e.RowHandle)).Row;
                string sExit = row["Exit devices"].ToString();
                string sEntry = row["Entry devices"].ToString();
                // Same real device picked as both entry and exit of this row.
                if (sExit == sEntry && sExit != "-1")
                {
                    row[colName] = "-1";
                    grdDoor.ItemsSource = doorTable;
                    grdDoor.RefreshData();
                }
                else
                {
                    // This branch is reached only when the row's entry and exit differ or both are
                    // "-1".
                    string sSelectedID = row[colName].ToString();
                    if (sSelectedID != "-1")
                    {
                        // Finds rows that use this device as both entry and exit. Reuse in just
                        // one column of another row is not caught here; SaveSetupWizard rejects
                        // it.
                        DataRow[] foundRows = doorTable.Select("[Entry devices]='" + sSelectedID + "' AND [Exit devices]='" + sSelectedID + "'");
                        if (foundRows.Length >= 1)
                        {
                            row[colName] = "-1";
                            grdDoor.ItemsSource = doorTable;
                            grdDoor.RefreshData();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validates in order: repeated names within the grid, names already stored, then devices
        /// used more than once. It inserts only after all checks pass. Every return path restores
        /// the arrow cursor; an exception makes it return false.
        /// </summary>
        private bool SaveSetupWizard()
        {
            this.Cursor = Cursors.Wait;

            try
            {
                DataView view = new DataView(doorTable);
                // Distinct names fewer than rows means a repeat; for example "Door", "Door_1",
                // "Door_1" gives 2 distinct against 3 rows.
                DataTable distinctValues = view.ToTable(true, "Door name");
                if (distinctValues.Rows.Count != doorTable.Rows.Count)
                {
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Door Name can not be same with each other"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK,
                   MessageBoxImage.Warning);
                    return false;
                }

                //validate the duplication door groupname
                foreach (DataRow r in doorTable.Rows)
                {
                    // The first stored name that matches stops the save before anything is
                    // inserted.
                    if (AppLib.lib.clsFuncs.IsDoorNameExistInDoorGroup(r["Door name"].ToString(),string.Empty))
                    {
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("This Door name is already used by another Door and can not be duplicated"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK,
                       MessageBoxImage.Warning);
                        return false;
                    }
                }
                
                //validate the device cannot be used in 2 different doors
                List<string> deviceublist = new List<string>();
                foreach (DataRow r in doorTable.Rows)
                {
                    string sExitDevice = r["Exit devices"].ToString();
                    string sEntryDevice = r["Entry devices"].ToString();
                    if (sExitDevice != "-1")  //meaning is not default
                    {
                        int iPos = deviceublist.FindIndex(item => item == sExitDevice);
                        if (iPos >= 0)
                        {
                            //found duplicate
                            this.Cursor = Cursors.Arrow;
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("One device cannot be used in multiple doors"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK,
                              MessageBoxImage.Warning);
                            return false;
                        }
                        else
                        {
                            deviceublist.Add(sExitDevice);
                        }
                    }
                    if (sEntryDevice != "-1")  //meaning is not default
                    {
                        int iPos = deviceublist.FindIndex(item => item == sEntryDevice);
                        if (iPos >= 0)
                        {
                            //found duplicate
                            this.Cursor = Cursors.Arrow;
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("One device cannot be used in multiple doors"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK,
                              MessageBoxImage.Warning);
                            return false;
                        }
                        else
                        {
                            deviceublist.Add(sEntryDevice);
                        }
                    }
                }

                //save new door to the database
                foreach (DataRow r in doorTable.Rows)
                {
                    // A returned ID of 0 skips the settings update for that row.
                    long lNewDoorID = AppLib.lib.clsFuncs.InsertNewDoor(r["Door name"].ToString(), 0, "1");//insert new door with parent = 0
                    if (lNewDoorID != 0)
                    {
                        string sDeviceName = string.Empty;
                        // For sensor types "2" and "3", the device name is the exit device's name
                        // plus a localized "Auto" suffix, for example "Gate A (Auto)". With no
                        // exit device, the placeholder's empty name gives " (Auto)". For other
                        // types it stays empty.
                        if (r["Door sensor type"].ToString() == "2" || r["Door sensor type"].ToString() == "3")
                        {
                           
                            foreach (AppLib.model.FullAccessDevice d in access_device_list)
                            {
                                if (d.sID == r["Exit devices"].ToString())
                                {
                                    sDeviceName = d.sName + " (" + AppLib.lib.clsFuncs.PopulateMultilangual("Auto") + ")";
                                    break;
                                }
                            }
                        }
                        // Device and sensor values are passed as the stored ID strings, not the
                        // display names.
                        AppLib.lib.clsFuncs.UpdateDoorSimpleAccessControlSettings(lNewDoorID.ToString(), r["Entry devices"].ToString(), r["Exit devices"].ToString(),
                                                                                  r["Door sensor type"].ToString(), r["Door opening time"].ToString(), r["Buffer time before trigger alarm"].ToString(), sDeviceName);
                    }
                }

                this.Cursor = Cursors.Arrow;
                return true;
            }
            catch { }

            // Reached only when an exception was swallowed above.
            this.Cursor = Cursors.Arrow;
            return false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Closes without saving anything.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// On failure the window stays open so the user can correct the grid after the warning.
        /// </summary>
        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            if (SaveSetupWizard())
            {
                this.Close();
            }
        }
        #endregion
    }
}
