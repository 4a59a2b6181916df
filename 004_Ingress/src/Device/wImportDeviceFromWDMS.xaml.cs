/*
 * Loads a device list from one of two remote device servers (the ADMS or WDMS radio button picks
 * which) into a check-box grid, then copies the checked devices into the local Ingress database.
 * The terminal-list button fills both the grid and the dtblG field. The import button then walks
 * dtblG row by row and reads each row's check state back from the grid. bGridFlag ties the two
 * steps together: the row check-box handler and the header check-box handler set it, and import
 * refuses to run while it is false. For ADMS attendance devices, import also creates or updates an
 * area on the server and registers the device there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using AppLib;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.Device
{
    public partial class wImportDeviceFromWDMS : DXWindow
    {
        /// <summary>
        /// When true, IsDeviceSelected reports every row as selected without reading the grid;
        /// inside this class it is only ever assigned false.
        /// </summary>
        private bool bSelectAll = false;
        /// <summary>
        /// Import gate. SetViewFlag sets it after a row check box is clicked, and Flag_Checked sets
        /// it from the header. It starts false, so import shows a warning until the user clicks a
        /// row or the header, even though loading pre-checks every row.
        /// </summary>
        private bool bGridFlag = false;
        private string sToken = string.Empty;
        private string wdmsUrl = string.Empty;
        /// <summary>
        /// Table from the last successful load; the same object is the grid's ItemsSource, so check
        /// marks made in the grid land in these rows.
        /// </summary>
        private DataTable dtblG = new DataTable();
        /// <summary>
        /// Backs the status property; set to true once an import stores at least one device.
        /// </summary>
        private bool _Status = false;
        #region "Constructor"
        /// <summary>
        /// Chooses which server source can be used, based on the connection settings held in
        /// MainWindow, and builds the unchecked header check box.
        /// </summary>
        public wImportDeviceFromWDMS()
        {
            InitializeComponent();
            FanControl.ApplyCulture(this);
            this.DataContext = MainWindow.objMainWindow;

            fncSetLanguageTalk();

            // sToken keeps the token as it was when the window opened. The test at 574 reads
            // MainWindow.gWdmsToken, not this copy.
            sToken = MainWindow.gWdmsToken;
            wdmsUrl = MainWindow.gWdmsDomainUrl;

            //Alwyas set false 
            SetViewHeaderChecked(false);

            // WDMS needs a domain, user name, password and a stored token; if any one is empty,
            // its radio button is disabled and ADMS is preselected.
            if (MainWindow.gWdmsDomainUrl == string.Empty || MainWindow.gWdmsUsername == string.Empty || MainWindow.gWdmsPassword == string.Empty || MainWindow.gWdmsToken == string.Empty)
            {
                rdbWdms.IsTabStop = false;
                rdbWdms.IsEnabled = false;
                rdbWdms.IsChecked = false;
                rdbAdms.IsChecked = true;
            }

            //For ADMS
            if (MainWindow.gAdmsDomainUrl == string.Empty || MainWindow.gAdmsUsername == string.Empty || MainWindow.gAdmsPassword == string.Empty)
            {
                // Runs after the WDMS check, so when both sets of settings are incomplete, both
                // radio buttons end up disabled and WDMS stays checked; loading then takes the
                // WDMS branch.
                rdbAdms.IsTabStop = false;
                rdbAdms.IsEnabled = false;
                rdbAdms.IsChecked = false;
                rdbWdms.IsChecked = true;
            }
        }
        #endregion

        #region "General Function"
        /// <summary>
        /// Fills the title, buttons, column headers and replace label from the multilingual text
        /// table by numeric key; the colon is stripped from the replace label's text.
        /// </summary>
        private void fncSetLanguageTalk()
        {
            this.Title = clsFuncs.PopulateMultilangual("35028");
            btnGetTerminalList.Content = clsFuncs.PopulateMultilangual("25024");
            btnImport.Content = clsFuncs.PopulateMultilangual("35029");

            grcSerialNo.Header = clsFuncs.PopulateMultilangual("25002");
            grcDeviceName.Header = clsFuncs.PopulateMultilangual("25003");
            grcDeviceIp.Header = clsFuncs.PopulateMultilangual("25006");
            grcStatus.Header = clsFuncs.PopulateMultilangual("25004");
            tblReplace.Text = clsFuncs.PopulateMultilangual("35030").Replace(":", "");
        }

        protected bool AddDevice()
        {
            bool bReturn = false;
            try
            {
            }
            catch (Exception) { }

            return bReturn;
        }
        //Set flag All Header Grid
        protected bool SetViewFlag(GridControl gridControl1)
        {
            // Counts checked and unchecked visible data rows and returns whether at least one is
            // checked. Example: with 3 rows and 2 checked it returns true and leaves the header
            // unchecked; with 3 rows all checked, the header is checked. With no rows it returns
            // true.
            int ixCheckCount = 0;
            int ixNotCheckCount = 0;
            bool bSelectStatus = false;

            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    // Group rows have no Select1 cell and are skipped, so they count as neither
                    // checked nor unchecked.
                    if (gridControl1.IsGroupRowHandle(rowHandle) == false)
                    {
                        bool bflag = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select1"));

                        if (bflag == true)
                        {
                            ixCheckCount += 1;
                            // Writes the checked value back and commits the view's pending edit,
                            // so a click still held in the cell editor reaches the bound row.
                            gridControl1.SetCellValue(rowHandle, "Select1", true);
                            gridControl1.View.CommitEditing();
                        }
                        else
                        {
                            ixNotCheckCount += 1;
                        }

                    }
                }

                // False only when every visible row is unchecked and there is at least one row.
                if (ixNotCheckCount == gridControl1.VisibleRowCount && ixNotCheckCount != 0)
                    bSelectStatus = false;
                else
                    bSelectStatus = true;

                // The header shows checked only when every visible row is checked; otherwise it
                // shows unchecked.
                if (ixCheckCount == gridControl1.VisibleRowCount && ixCheckCount != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
                return bSelectStatus;
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wImportDeviceFromWDMS.SetViewFlag", "Set flag all in header grid", exp.ToString());
                return false;
            }
        }
        //Set flag All Header Grid
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // Rebuilds the first column's header as a check editor in the given state, wired
                // to Flag_Checked. A header click therefore reaches Flag_Checked, and the check
                // mark always shows the last state set here.
                grdDevice.Columns[0].HeaderTemplate = FanControl.HeaderCheckEdit(status, Flag_Checked);
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wImportDeviceFromWDMS.SetViewHeaderChecked", "Set flag all header in grid.", exp.ToString());
            }
        }
        //Set Check all
        private void SetSelectAll(bool bChecked, GridControl gridControl1)
        {
            // Batches the per-row writes so the grid refreshes once; EndDataUpdate sits in finally
            // so the grid is released even if a write fails.
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(rowHandle) == false)
                    {
                        gridControl1.SetCellValue(rowHandle, "Select1", bChecked);
                    }
                }
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wImportDeviceFromWDMS.SetSelectAll", "Set checked on grid header.", exp.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
        }
        //Check whether device already selected to import
        protected bool IsDeviceSelected(string sDeviceSerialno)
        {
            try
            {
                // Short-circuit that treats every row as chosen without looking at the grid.
                if (bSelectAll)
                    return true;

                // Reads check marks from the table bound to the grid rather than from grid cells.
                using (DataTable dtblResult = grdDevice.ItemsSource as DataTable)
                {
                    if (dtblResult != null && dtblResult.Rows.Count > 0)
                    {
                        // The serial number is placed inside single quotes in the filter text, and
                        // a row counts as chosen only when a row with that serial also has Select1
                        // true.
                        DataRow[] ResultSearch = dtblResult.Select("serialNo='" + sDeviceSerialno + "' AND Select1=True");
                        if (ResultSearch.Length > 0)
                        {
                            ResultSearch = null;
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            catch 
            { 
                // Any failure while filtering is treated as not selected, so import skips that
                // row.
                return false;
            }
            return false;
        }

        //Shoe hour glass
        protected void ShowWaitCursor()
        {
            // DoEvents lets the wait cursor render before the long awaited calls begin.
            this.Cursor = Cursors.Wait;
            DoEvents();
        }

        //Show arrow cursor instead of hour glass
        protected void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
            DoEvents();
        }
        //Allow Processing Messages in Main Thread
        protected void DoEvents()
        {
            // A synchronous Invoke at Background priority returns only after higher-priority
            // queued work, such as layout, rendering and input, has run. Cursor and progress-bar
            // changes therefore appear during long work on the UI thread.
            App.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }
        private void prg_ProgressChanged(double progress, string statusMessage)
        {
            // Sets the bar value and pumps the dispatcher so the new value is painted before the
            // next device is processed.
            prgMigrate.Value = progress;
            DoEvents();
        }
        #endregion
        #region "Event"
        //Import Device from WDMS to Ingress
        private async void BtnImport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // ixCount counts stored devices, ixCountFail counts failed inserts, and ixCountEx
            // counts failures while replace is on, which are reported as already existing.
            bool bReplace = false;
            int ixCount = 0;
            int ixCountEx = 0;
            int ixCountFail = 0;
            string sMsg = string.Empty;
            string sResultMessage = string.Empty;
            List<AdmsAccDoor> admsAccDoorList = new List<AdmsAccDoor>();
            List<AdmsAreaPerson> admsAreaPersonList = new List<AdmsAreaPerson>();
            try
            {
                // Nothing happens until a terminal list with at least one row has been loaded.
                if (dtblG != null && dtblG.Rows.Count > 0)
                {
                    // Requires bGridFlag, which only the row and header check-box handlers set.
                    if (bGridFlag == false)
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("30024"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                        return;
                    }
                    //Load profressing bar status
                    prgMigrate.Minimum = 0;
                    // Progress runs on a fixed 0–1000 scale whatever the number of rows.
                    prgMigrate.Maximum = 1000;
                    prgMigrate.DisplayFormatString = "#";
                    prgMigrate.Visibility = Visibility.Visible;

                    // The replace flag is passed to every insert call and also decides which
                    // counter a failure goes to.
                    bReplace = (bool)chkReplace.IsChecked; // true = replace , false = insert
                    // The schedule is the first element of the selected tree node's Tag, converted
                    // to an int and then to text. If there is no node or Tag, the exception lands
                    // in the catch below and is only logged.
                    string sSchedule = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]).ToString();

                    if ((bool)rdbAdms.IsChecked)
                    {
                        // Both ADMS lists are fetched once, before the loop, and every row reuses
                        // them.
                        admsAccDoorList = await ADMSapi.GetAccDoor();
                        admsAreaPersonList = await ADMSapi.GetAreaPerson();
                    }
                    // Door devices and device info are read once and shared by all inserts in this
                    // run.
                    DataTable dtblDoor = clsFuncs.GetAllDoorDevice();
                    DataTable dtblSecret = clsFuncs.GetAllDeviceInfo_TreeView();

                    // Integer step per row. Example: 3 rows give 1000 / 3 = 333, so the bar
                    // reaches 999 after the loop; more than 1000 rows give a step of 0.
                    int step = (1000 / dtblG.Rows.Count);
                    int currentstep = 0;
                    foreach (DataRow dr in dtblG.Rows)
                    {
                        currentstep = currentstep + step;
                        prg_ProgressChanged(currentstep, "");

                        // Rows that are not checked are skipped, but the bar still advances for
                        // them.
                        if (IsDeviceSelected(dr["serialNo"].ToString()))
                        {
                            if ((bool)rdbAdms.IsChecked)
                            {
                                // REGISTERED rows are the access-control devices built by the ADMS
                                // load; they are inserted with the door list and need no further
                                // server calls.
                                if (dr["deviceType"].ToString() == "REGISTERED")
                                {
                                    // On failure, replace mode counts the row as already existing
                                    // (ixCountEx); insert mode counts it as failed (ixCountFail).
                                    if (Function.InsertAwdmsDeviceIntoIngress(dr, dtblSecret, bReplace, dtblDoor, admsAccDoorList, sSchedule))
                                    {
                                        ixCount++;
                                        dr["resultMsg"] = clsFuncs.PopulateMultilangual("30026"); //Sucess Message
                                    }
                                    else { if (bReplace) ixCountEx++; else ixCountFail++; }
                                }
                                else
                                {
                                    long code = 0;
                                    bool bUpdateAttDevice = false;
                                    bool bCreateAttDevice = false;
                                    string parentId = String.Empty;
                                    string areaId = String.Empty;
                                    AdmsAreaPerson areaData = new AdmsAreaPerson();
                                    // ATT_DEVICE rows are inserted into Ingress first. The insert
                                    // hands back a code by ref, which becomes the code of the
                                    // server area for this device model.
                                    if (Function.InsertAwdmsAttDeviceIntoIngress(dr, dtblSecret, bReplace, sSchedule, ref code))
                                    {
                                        // parentId is always the first area's id, so it stays
                                        // empty if the server returned no areas. When several
                                        // areas share the row's model name, the last one wins.
                                        foreach(AdmsAreaPerson area in admsAreaPersonList)
                                        {
                                            parentId = admsAreaPersonList[0].id;
                                            if(area.name == dr["deviceModel"].ToString())
                                            {
                                                areaData = area;
                                                bUpdateAttDevice = true;
                                            }
                                        }

                                        // An area already named after the device model is updated
                                        // in place with the new code and the first area as its
                                        // parent; its id becomes the area for the device.
                                        if (bUpdateAttDevice)
                                        {
                                            AdmsAreaPersonUpdate areaP = new AdmsAreaPersonUpdate();
                                            areaP.id = areaData.id;
                                            areaP.code = code.ToString();
                                            areaP.name = dr["deviceModel"].ToString();
                                            areaP.parentId = parentId;
                                            bool updated = await ADMSapi.AttAreaPersonUpdate(areaP);
                                            if (updated)
                                            {
                                                areaId = areaP.id;
                                                bCreateAttDevice = true;
                                            }
                                        }
                                        else
                                        {
                                            // A new area is created, but this call does not return
                                            // its id. The list is fetched again and the id is
                                            // looked up by model name. If no name matches, areaId
                                            // stays empty.
                                            AdmsAreaPersonCreate areaP = new AdmsAreaPersonCreate();
                                            areaP.code = code.ToString();
                                            areaP.name = dr["deviceModel"].ToString();
                                            areaP.parentId = parentId;
                                            // The new area's parent is the first area from the
                                            // pre-loop list.
                                            bool created = await ADMSapi.AttAreaPersonCreate(areaP);
                                            if (created)
                                            {
                                                bCreateAttDevice = true;
                                                List<AdmsAreaPerson> areaList = await ADMSapi.GetAreaPerson();
                                                
                                                for(int i = 0; i < areaList.Count; i++)
                                                {
                                                    if(areaList[i].name == dr["deviceModel"].ToString())
                                                    {
                                                        areaId = areaList[i].id;
                                                    }
                                                }
                                                
                                            }
                                        }
                                        
                                        // Registers the device on the server in the chosen area.
                                        // The ipAddress is taken from the manufacturer column,
                                        // which ATT rows fill with the device IP when loaded.
                                        // areaId may be empty if the area lookup failed.
                                        if (bCreateAttDevice)
                                        {
                                            AdmsAttDeviceQuickCreate acpq = new AdmsAttDeviceQuickCreate();
                                            acpq.id = dr["devId"].ToString();
                                            acpq.devSn = dr["serialNo"].ToString();
                                            acpq.devName = dr["deviceName"].ToString();
                                            acpq.ipAddress = dr["manufacturer"].ToString();
                                            acpq.isRegDevice = true;
                                            acpq.areaId = areaId;
                                            // The company time zone setting is passed through
                                            // FilterTimeZone before it is sent.
                                            acpq.timeZone = Function.FilterTimeZone(SystemSettings.CompanyTimeZone);
                                            await ADMSapi.AddQuickAttDevice(acpq);
                                        }


                                        // The row counts as imported once the Ingress insert
                                        // succeeds, whatever the area and quick-create calls
                                        // returned.
                                        ixCount++;
                                        dr["resultMsg"] = clsFuncs.PopulateMultilangual("30026"); //Sucess Message
                                    }
                                    else { if (bReplace) ixCountEx++; else ixCountFail++; }
                                }
                            }
                            else
                            {
                                // WDMS rows take a single async insert that needs neither the door
                                // list nor a schedule.
                                if (await Function.InsertWDMSDeviceIntoIngressAsync(dr, dtblSecret, bReplace))
                                {
                                    ixCount++;
                                    dr["resultMsg"] = clsFuncs.PopulateMultilangual("30026"); //Sucess Message
                                }
                                else { if (bReplace) ixCountEx++; else ixCountFail++; }
                            }
                        }
                    }
                    
                    // Forces the bar to full, because the integer step leaves a remainder (999 in
                    // the 3-row example).
                    prg_ProgressChanged(1000, "");
                    prgMigrate.Visibility = Visibility.Collapsed;
                    // The status property becomes true only when at least one device was stored;
                    // each message line replaces %1 in a translated template with its count.
                    if (ixCount > 0)
                    {
                        _Status = true;
                        sResultMessage += clsFuncs.PopulateMultilangual("30027").Replace("%1", ixCount.ToString()) + Environment.NewLine; //value = %1 Device Successfully Import
                    }
                    if (ixCountFail > 0)
                    {
                        sResultMessage += clsFuncs.PopulateMultilangual("20073").Replace("%1", ixCountFail.ToString())  +  Environment.NewLine; //value = %1 Insert Faile
                    }
                    if (ixCountEx > 0)
                    {
                        sResultMessage += clsFuncs.PopulateMultilangual("30028").Replace("%1", ixCountEx.ToString()); //value = %1 already exist
                    }
                    // Shown after every pass over a non-empty list; if no row was checked, all
                    // counts are zero and the text is empty.
                    MainWindow.ShowMessageBox(sResultMessage, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only; no message is shown to the user.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wImportDeviceFromWDMS.BtnImport_Click", "Import Device from WDMS.", ex.ToString());
            }
        }
        //Get All device from WDMS
        private async void BtnGetTerminalList_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // sResult1 marks a device not yet in Ingress, and sResult2 marks one already present.
            string sResult1 = clsFuncs.PopulateMultilangual("20160");
            string sResult2 = clsFuncs.PopulateMultilangual("30025");
            DataTable dtblCurrentDevice = null;
            DataTable dtblWdmsDevice = null;
            
            try
            {
                //Show Hour glass
                ShowWaitCursor();

                // Both buttons are disabled while the list loads and re-enabled after the try
                // block, whatever the outcome.
                btnGetTerminalList.IsEnabled = false;
                btnImport.IsEnabled = false;

                // Serial numbers of devices already in Ingress, used by the ADMS branch to set
                // each row's status text.
                dtblCurrentDevice = Function.DeviceSN();

                if ((bool)rdbAdms.IsChecked)
                {
                    // Columns.Add with only a name creates string columns; the column names match
                    // those the import loop and insert functions read.
                    dtblWdmsDevice = new DataTable();
                    dtblWdmsDevice.Columns.Add("Select1");
                    dtblWdmsDevice.Columns.Add("resultMsg");
                    dtblWdmsDevice.Columns.Add("serialNo");
                    dtblWdmsDevice.Columns.Add("deviceName");
                    dtblWdmsDevice.Columns.Add("manufacturer");
                    dtblWdmsDevice.Columns.Add("deviceModel");
                    dtblWdmsDevice.Columns.Add("fwVersion");
                    dtblWdmsDevice.Columns.Add("devId");
                    dtblWdmsDevice.Columns.Add("deviceType");
                    dtblWdmsDevice.Columns.Add("commMode");
                    dtblWdmsDevice.Columns.Add("other");

                    // If any ADMS setting is blank after trimming, no request is made and both the
                    // grid and dtblG keep their previous contents.
                    if (MainWindow.gAdmsUsername.Trim() != string.Empty && MainWindow.gAdmsPassword.Trim() != string.Empty && MainWindow.gAdmsDomainUrl.Trim() != string.Empty)
                    {
                        List<AdmsAccDevice> accDevicelist = await ADMSapi.GetAccDevice();
                        if (accDevicelist.Count > 0)
                        {
                            for(int i = 0; i < accDevicelist.Count; i++)
                            {


                                // Only access devices whose module equals this value become rows.
                                if (accDevicelist[i].module == "passCommDeviceType")
                                {
                                    DataRow drd = dtblWdmsDevice.NewRow();
                                    drd["Select1"] = false;
                                    // Whether or not the serial is already known, the row starts
                                    // checked; only the status text differs.
                                    DataRow[] found1 = dtblCurrentDevice.Select($"serialNo = '{accDevicelist[i].sn}'");
                                    if (found1.Length != 0)
                                    {
                                        drd["resultMsg"] = sResult2;
                                        drd["Select1"] = true;
                                    }
                                    else
                                    {
                                        drd["resultMsg"] = sResult1;
                                        drd["Select1"] = true;
                                    }
                                    drd["serialNo"] = accDevicelist[i].sn;
                                    drd["deviceName"] = accDevicelist[i].name;
                                    // Access devices have no IP or firmware value here, so those
                                    // cells stay blank.
                                    drd["manufacturer"] = "";
                                    drd["deviceModel"] = accDevicelist[i].type;
                                    drd["fwVersion"] = "";
                                    drd["devId"] = accDevicelist[i].id;
                                    drd["deviceType"] = "REGISTERED";
                                    drd["other"] = "";
                                    dtblWdmsDevice.Rows.Add(drd);
                                }
                            }
                        }

                        // Every attendance device becomes a row, with no module filter.
                        List<AdmsAttDeviceInfo> admsAttDeviceInfoList = await ADMSapi.GetAttDeviceInfo();
                        if(admsAttDeviceInfoList.Count > 0)
                        {
                            for(int i = 0; i < admsAttDeviceInfoList.Count; i++)
                            {
                                DataRow drd2 = dtblWdmsDevice.NewRow();
                                drd2["Select1"] = false;
                                DataRow[] found2 = dtblCurrentDevice.Select($"serialNo = '{admsAttDeviceInfoList[i].devSn}'");
                                if (found2.Length != 0)
                                {
                                    drd2["resultMsg"] = sResult2;
                                    drd2["Select1"] = true;
                                }
                                else
                                {
                                    drd2["resultMsg"] = sResult1;
                                    drd2["Select1"] = true;
                                }

                                drd2["serialNo"] = admsAttDeviceInfoList[i].devSn;
                                drd2["deviceName"] = admsAttDeviceInfoList[i].devName;
                                // The manufacturer column holds the device IP for these rows,
                                // which import later sends as ipAddress.
                                drd2["manufacturer"] = admsAttDeviceInfoList[i].ipAddress;
                                // A model name containing "readonly", ignoring case, is replaced
                                // with a fixed literal. This value is also the area name that
                                // import matches and creates.
                                drd2["deviceModel"] = admsAttDeviceInfoList[i].devModel.ToLower().Contains("readonly") == true ? "XXXX" : admsAttDeviceInfoList[i].devModel;
                                drd2["fwVersion"] = admsAttDeviceInfoList[i].fwVersion;
                                drd2["devId"] = admsAttDeviceInfoList[i].id;
                                drd2["deviceType"] = "ATT_DEVICE";
                                // Shows the person count, then an opening parenthesis and the
                                // record count.
                                drd2["other"] = admsAttDeviceInfoList[i].personCount.ToString() + " (" + admsAttDeviceInfoList[i].recordCount.ToString();
                                dtblWdmsDevice.Rows.Add(drd2);
                            }
                        }
                        dtblG = dtblWdmsDevice;
                        grdDevice.ItemsSource = dtblWdmsDevice;
                        // The IP column is hidden in ADMS mode.
                        grcDeviceIp.Visible = false;
                    }
                }
                else
                {
                    // Logs in only when no token is held.
                    if (MainWindow.gWdmsToken.Equals(string.Empty))
                    {
                        // Tries to log in unless all three settings are empty, so a single filled
                        // setting is enough to attempt it.
                        if (!(MainWindow.gWdmsDomainUrl.Equals(string.Empty) && MainWindow.gWdmsUsername.Equals(string.Empty) && MainWindow.gWdmsPassword.Equals(string.Empty)))
                        {
                            // Step 2: Login
                            if (await AppLib.Data.api.WDMSapi.LoginAsync(MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsDomainUrl))
                            {
                                // The new token is stored globally and saved through
                                // WDMSUpdateToken, so later windows reuse it.
                                MainWindow.gWdmsToken = AppLib.Data.api.WDMSapi.Token;
                                Function.WDMSUpdateToken(MainWindow.gWdmsDomainUrl, MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsToken);
                            }
                        }
                    }

                    if (!MainWindow.gWdmsToken.Equals(string.Empty))
                    {
                        dtblWdmsDevice = await AppLib.Data.api.WDMSapi.GetAllDevice();
                        if (dtblWdmsDevice != null && dtblWdmsDevice.Rows.Count > 0)
                        {
                            // Select1 and resultMsg are added as string columns with false as the
                            // default; the rows get real values in the loop below.
                            System.Data.DataColumn newcol = new System.Data.DataColumn("Select1", typeof(System.String));
                            newcol.DefaultValue = false;
                            System.Data.DataColumn newcol1 = new System.Data.DataColumn("resultMsg", typeof(System.String));
                            newcol1.DefaultValue = false;

                            System.Data.DataColumn newcol2 = new System.Data.DataColumn("serialNo", typeof(System.String));
                            newcol.DefaultValue = false;

                            DataColumn newcol3 = new System.Data.DataColumn("devModel", typeof(System.String));
                            DataColumn newcol4 = new System.Data.DataColumn("fwVersion", typeof(System.String));

                            dtblWdmsDevice.Columns.Add(newcol);
                            dtblWdmsDevice.Columns.Add(newcol1);
                            dtblWdmsDevice.Columns.Add(newcol2);
                            dtblWdmsDevice.Columns.Add(newcol3);
                            dtblWdmsDevice.Columns.Add(newcol4);

                            foreach (DataRow dr in dtblWdmsDevice.Rows)
                            {
                                // A non-empty id for the serial number means the device already
                                // exists in Ingress.
                                if (AppLib.lib.clsFuncs.GetIDDeviceBySerialNo(dr["serialNo"].ToString()) != string.Empty)
                                {
                                    dr["resultMsg"] = sResult2;
                                    dr["Select1"] = true;
                                }
                                else
                                {
                                    dr["resultMsg"] = sResult1;
                                    dr["Select1"] = true;
                                }
                                // Rows are tagged WDMS, but import chooses its branch from the
                                // radio button, not from this value.
                                dr["deviceType"] = "WDMS";
                            }

                            // dtblG and the grid are replaced only when the server returns rows;
                            // otherwise the previous list stays.
                            dtblG = dtblWdmsDevice;
                            grdDevice.ItemsSource = dtblWdmsDevice;
                            newcol = null;
                            newcol1 = null;
                            newcol2 = null;
                            newcol3 = null;
                            newcol4 = null;
                            btnImport.IsEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wImportDeviceFromWDMS.BtnGetTerminalList_Click", "Get list of device from WDMS.", ex.ToString());
            }
            //Show arrow cursor
            ShowArrowCursor();
            // The import button is re-enabled even after a failed or empty load; BtnImport's own
            // check on dtblG guards that case.
            btnGetTerminalList.IsEnabled = true;
            btnImport.IsEnabled = true;
        }
        //Flag All Header
        private void chkSelect_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Each row check-box click recomputes the import gate and the header state from
                // every visible row.
                bGridFlag = SetViewFlag(grdDevice);

                if (bGridFlag == false)
                {
                    return;
                }
            }
            catch
            {
            }
        }
        //Select all row or not
        private void Flag_Checked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var ckFlag = sender as CheckEdit;


                // A header that is currently checked is read as a request to clear all rows and
                // close the import gate; otherwise all rows are checked and import is allowed.
                if (ckFlag.IsChecked == true)
                {
                    bSelectAll = false;
                    bGridFlag = false;
                    SetSelectAll(false, grdDevice);
                    grdDevice.UnselectAll();
                }
                else
                {
                    bSelectAll = false;
                    bGridFlag = true;
                    SetSelectAll(true, grdDevice);
                    grdDevice.SelectAll();
                }
                // Commits the cell edits made by SetSelectAll and moves focus back to the grid.
                grdDevice.View.CommitEditing();
                grdDevice.Focus();
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wImportDeviceFromWDMS.Flag_Checked", "Set check all", exp.ToString());
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Read by the caller after the window closes to learn whether at least one device was
        /// imported; inside this class it is only set back to false through the setter.
        /// </summary>
        public bool status
        {
            get { return _Status; }
            set { _Status = value; }
        }
    }
}
