/*
 * Pushes the local access-control data to a remote ADMS server through ADMSapi and shows the
 * progress in this window. The constructor builds a tree of the configured server and its transfer
 * devices. The sync button disables the buttons, resets the progress bar and awaits Sync. Sync
 * logs in and reads each IngressAC device's area pins. It then clears access levels, persons, time
 * segments, holidays and work codes on the server, and rebuilds time segments, holidays, persons
 * with templates, doors, access levels, area assignments and work codes from local tables, storing
 * the returned server ids locally. Prg_Change and ShowCurrentUpdateStatus report each step on the
 * UI thread.
 */
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Threading.Tasks;

namespace Ingress
{
    public partial class wSyncAdms : DXWindow
    {
        #region Private Properties

        /// <summary>
        /// Set to false in the constructor and not read anywhere else in this window.
        /// </summary>
        private bool MonitorDevicesOnline { get; set; }
        /// <summary>
        /// Document shown in rtbStatus that receives one paragraph per status message, with the
        /// newest at the top.
        /// </summary>
        private FlowDocument docStatus { get; set; }
        /// <summary>
        /// Replaced with a new Paragraph by every status message that is shown, so it always holds
        /// the most recent line.
        /// </summary>
        private Paragraph paragraph { get; set; }
        /// <summary>
        /// Only ever 0 or 1: 0 means the status document has no block yet, so the first message
        /// must be added rather than inserted before a first block.
        /// </summary>
        private int FlowBlkCount { get; set; }


        #endregion Private Properties

        public wSyncAdms()
        {
            // The controls must exist before the document is attached, the captions are set and
            // the tree is filled below.
            this.InitializeComponent();
            MonitorDevicesOnline = false;
            docStatus = new FlowDocument();
            paragraph = new Paragraph();
            FlowBlkCount = 0;
            AppFunctions.SetDefaultLanguage(this);
            // The document is attached before any status can be written, and clearing it keeps it
            // empty so the first message goes through the Add branch of ShowCurrentUpdateStatus.
            rtbStatus.Document = docStatus;
            rtbStatus.Document.Blocks.Clear();
            setCaption();
            FillDevice();
        }
        private void setCaption()
        {
            // Every caption is looked up through PopulateMultilangual from a resource entry, so
            // the texts follow the language set by SetDefaultLanguage in the constructor.
            Title = clsFuncs.PopulateMultilangual(wSyncWithAttendanceSoftWare.Caption);
            chkSelectData.Content = clsFuncs.PopulateMultilangual(Transfer.DataTobeTransfers);
            tblDeviceSettings.Text = clsFuncs.PopulateMultilangual(Transfer.DeviceSettings);
            tblDoorSettings.Text = clsFuncs.PopulateMultilangual(Transfer.DoorSettings);
            tblUserInfo.Text = clsFuncs.PopulateMultilangual(Transfer.UserInfo);
            tblAccessLevel.Text = clsFuncs.PopulateMultilangual(Transfer.AccessGroup);
            tblTimeSet.Text = clsFuncs.PopulateMultilangual(Transfer.DoorGroupTimeSegments);
            tblHoliday.Text = clsFuncs.PopulateMultilangual(Transfer.Holidays);
            btnSyncServer.Content = clsFuncs.PopulateMultilangual(Transfer.SyncData);
            btnCancel.Content = clsFuncs.PopulateMultilangual(Transfer.Close);
        }

        #region Populate

        /// <summary>
        /// Builds the device tree under a single root node for the ADMS server. Any exception is
        /// swallowed, so a failed query simply leaves the tree empty.
        /// </summary>
        private void FillDevice()
        {
            try
            {
                using (DataTable dtListing = clsSQL.Device_GetTransferList())
                {
                    // The server node is added only when the domain URL, user name and password
                    // are all set; if any is empty, the tree stays empty.
                    if (MainWindow.gAdmsDomainUrl != string.Empty && MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty)
                    {
                        TreeViewItem tviTransferServer = AppFunctions.CreateTreeViewItem("Awdms", MainWindow.gAdmsDomainUrl + " ( " + MainWindow.gAdmsUsername + " ) ", true, true, false);
                        // The root Tag uses the same four-slot layout as the device nodes below:
                        // id, method, type and a fourth value, which here holds the user name.
                        tviTransferServer.Tag = new object[] { 0, "AWDMS", null, MainWindow.gAdmsUsername };
                        DeviceTreeView.Items.Add(tviTransferServer);
                        // Only devices whose Method is AWDMS and whose Trans flag is 1 are listed
                        // under the server, and their count is passed to the parent header.
                        var rows = dtListing.Select("Method = 'AWDMS' and Trans = '1'");
                        AppFunctions.TreeViewItemAddParentItems(tviTransferServer, rows.Length, "nDevices");

                        foreach (var emp in rows)
                        {
                            var tviDevice = new TreeViewItem() { Header = AppFunctions.CreateTreeViewItemHeader("portable", emp["Name"].ToString(), false, false) };
                            // Tag holds DeviceId, Method, Type and Ver from the listing row, in
                            // that order.
                            tviDevice.Tag = new object[] { emp["DeviceId"], emp["Method"], emp["Type"], emp["Ver"] };
                            tviTransferServer.Items.Add(tviDevice);
                        }
                        tviTransferServer.IsExpanded = true;
                    }
                }
            }
            catch (Exception)
            { }
        }
        #endregion Populate

        #region Main Window Event
        /// <summary>
        /// Hides and disables the window's own close button, so the window can only be closed
        /// through btnCancel. EnabledController disables that button while a sync runs, so the
        /// window cannot be closed mid-sync. A missing button part is ignored.
        /// </summary>
        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Button closeButton = (Button)LayoutHelper.FindElementByName(this, DXWindow.ButtonParts.PART_CloseButton.ToString());
                closeButton.IsEnabled = false;
                closeButton.Opacity = 0;
            }
            catch { }
        }


        /// <summary>
        /// Event handlers must be async void to await Sync; any exception escaping Sync is logged
        /// here, and the finally block always re-enables the buttons.
        /// </summary>
        async private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EnabledController(false);
                // A range of 0 to 100 matches the percentages Sync passes to Prg_Change, and N0
                // displays them as whole numbers.
                this.prgScanDevice.Minimum = 0;
                this.prgScanDevice.Maximum = 100;
                this.prgScanDevice.DisplayFormatString = "N0";
                this.prgScanDevice.Value = 0;
                await Sync();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wSyncAdms.Button_Click", "Error Synching Data.", ex.ToString());
            }
            finally { this.EnabledController(true); }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        #endregion Main Window Event

        /// <summary>
        /// Toggles only the sync and close buttons, which is enough to stop a second sync or
        /// closing the window while one runs.
        /// </summary>
        protected void EnabledController(bool isEnabled)
        {
            btnSyncServer.IsEnabled = isEnabled;
            btnCancel.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Runs every transfer step in a fixed order on the UI thread between awaits. Later steps
        /// depend on earlier ones: area pins are read before persons are removed, and the None time
        /// segment id found while clearing is reused for doors. Each rebuild step keeps its own
        /// success flag, logs a completed or failed line and moves on. An exception stops all
        /// remaining steps.
        /// </summary>
        protected async Task Sync()
        {
            // Prg_Change creates its own delegate from the progress bar, so this null value is
            // only a placeholder argument.
            UpdatePrg ChangePrg = null;
            try
            {
                // idList is reused below, first for access-level ids to delete and later for
                // person ids added to access levels; idList1 to idList3 hold the time segment,
                // holiday and work code ids to delete.
                string idList = string.Empty;
                string idList1 = string.Empty;
                string idList2 = string.Empty;
                string idList3 = string.Empty;
                Prg_Change(ChangePrg, 0);

                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.LoggingInToAPI), false);
                bool isLogin = await ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl);

                // When login fails, only the error line is shown and nothing on the server is
                // changed.
                if (!isLogin)
                {
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.PlsEnterAdmsCorrectCredentials), true);
                }
                else
                {
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.LoginSuccessfully), false);
                    Prg_Change(ChangePrg, 10);

                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.CollectingDevice), false);

                    DataTable dtAdmsDevice = Function.GetDevice_Awdms();
                    DataTable devInfo = new DataTable();

                    List<AdmsAreaPersonPinsCode> areaCode = new List<AdmsAreaPersonPinsCode>();

                    // Saves each IngressAC device's area pins, keyed by the device Code, before
                    // the persons are deleted, so they can be replayed in the area step near the
                    // end.
                    for (int x = 0; x < dtAdmsDevice.Rows.Count; x++)
                    {
                        if (dtAdmsDevice.Rows[x]["type"].ToString() == "IngressAC")
                        {
                            AdmsAreaPersonPins pins = await ADMSapi.GetAreaPersonPinsByCode(dtAdmsDevice.Rows[x]["SN"].ToString());
                            AdmsAreaPersonPins codePins = pins;
                            pins = null;
                            // Lists longer than 50 are cut into chunks of at most 50. For 120
                            // pins: y=0 takes 50 (70 remain over 50), y=50 takes 50, and y=100
                            // falls to the else branch and takes the last 20. For exactly 100
                            // pins, y=50 leaves 50, which is not over 50, so the else branch takes
                            // those 50.
                            if (codePins.pins.Length > 50)
                            {
                                for (int y = 0; codePins.pins.Length > y; y += 50)
                                {
                                    if (codePins.pins.Length - y > 50)
                                    {
                                        areaCode.Add(new AdmsAreaPersonPinsCode()
                                        {
                                            code = dtAdmsDevice.Rows[x]["Code"].ToString(),
                                            areaPersonPins = new AdmsAreaPersonPins() { pins = codePins.pins.Skip(y).Take(50).ToArray() }
                                        });
                                    }
                                    else
                                    {
                                        areaCode.Add(new AdmsAreaPersonPinsCode()
                                        {
                                            code = dtAdmsDevice.Rows[x]["Code"].ToString(),
                                            areaPersonPins = new AdmsAreaPersonPins() { pins = codePins.pins.Skip(y).Take(codePins.pins.Length - y).ToArray() }
                                        });
                                    }
                                }
                            }
                            else
                            {
                                // A list of 50 or fewer pins is kept as one entry holding the
                                // whole fetched object.
                                areaCode.Add(new AdmsAreaPersonPinsCode()
                                {
                                    code = dtAdmsDevice.Rows[x]["Code"].ToString(),
                                    areaPersonPins = codePins
                                });
                            }
                            codePins = null;
                        }
                    }

                    #region clear access level
                    // clear access level
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.ClearingAccessLevel), false);
                    // Every access level except the one named ADMS is deleted, because that level
                    // is kept and refilled later in the access-level step.
                    List<AdmsAccLevel> admsAccLevels = await ADMSapi.GetAllAccLevel("");
                    List<AdmsAccLevel> admsAccess = admsAccLevels;
                    admsAccLevels = null;
                    int c = 0;
                    for (int n = 0; n < admsAccess.Count; n++)
                    {
                        if (admsAccess[n].name != "ADMS")
                        {
                            idList += admsAccess[n].id + ",";
                            c++;

                            // Ids are sent in comma-joined batches of 50, with the trailing comma
                            // removed first. For 120 levels, two calls of 50 go out here and the
                            // last 20 go out after the loop.
                            if (c == 50)
                            {
                                idList = idList.Remove(idList.Length - 1, 1);
                                await ADMSapi.DeleteAccLevel(idList);
                                c = 0;
                                idList = "";
                            }
                        }
                    }
                    // Only the final partial batch reports completion. If the count is an exact
                    // multiple of 50, idList is empty here, so no completion line is written.
                    if (idList != string.Empty)
                    {
                        idList = idList.Remove(idList.Length - 1, 1);
                        bool isDone = await ADMSapi.DeleteAccLevel(idList);

                        if (isDone)
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Clearing)), false);
                        }
                    }
                    #endregion clear access level

                    Prg_Change(ChangePrg, 20);

                    #region clear user
                    // clear user
                    List<AdmsPerson> pers = Function.GetAllUser_AwdmsDB();
                    // The pins come from the local table read by GetAllUser_AwdmsDB, and each is
                    // deleted with its own call; the results are not checked, so the completion
                    // line is always written.
                    for (int pe = 0; pe < pers.Count; pe++)
                    {
                        await ADMSapi.DeletePerson(pers[pe].pin);
                    }
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Clearing)), false);
                    #endregion clear user

                    #region clear timeset

                    Prg_Change(ChangePrg, 30);

                    // clear timeset
                    string returnInstertedId = string.Empty;
                    // Everything except the built-in Default 24-Hours Timezone and None segments
                    // is deleted, in a single call.
                    List<AdmsAccTimeSeg> timeSegs = await ADMSapi.GetAllAccTimeSeg();
                    for (int l = 0; l < timeSegs.Count; l++)
                    {
                        if (!(timeSegs[l].name == "Default 24-Hours Timezone" || timeSegs[l].name == "None"))
                        {
                            idList1 += timeSegs[l].id + ",";
                        }
                        else
                        {
                            // The id of the None segment is remembered, and the door step later
                            // uses it as each door's active time segment; it stays empty if the
                            // server has no such segment.
                            if (timeSegs[l].name == "None") returnInstertedId = timeSegs[l].id;
                        }
                    }
                    // Removes the trailing comma; an empty list is left as it is and no delete is
                    // sent.
                    idList1 = idList1 != "" ? idList1.Remove(idList1.Length - 1, 1) : idList1;
                    if (idList1 != string.Empty)
                    {
                        bool isDone = await ADMSapi.DeleteAccTimeSeg(idList1);

                        if (isDone)
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Clearing)), false);
                        }
                    }

                    Prg_Change(ChangePrg, 40);

                    // clear holiday
                    List<AdmsAccHoliday> holidays = await ADMSapi.GetAllHoliday();
                    for (int h = 0; h < holidays.Count; h++)
                    {
                        // All holidays are deleted, with no exceptions, in one comma-joined call.
                        idList2 += holidays[h].id + ",";
                    }
                    idList2 = idList2 != "" ? idList2.Remove(idList2.Length - 1, 1) : idList2;
                    if (idList2 != string.Empty)
                    {
                        bool isDone = await ADMSapi.DeleteAccHoliday(idList2);

                        if (isDone)
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Clearing)), false);
                        }
                    }

                    Prg_Change(ChangePrg, 45);

                    // clear workcodes
                    List<AdmsAttWorkCode> workCodes = await ADMSapi.GetAttWorkCode();
                    for (int x = 0; x < workCodes.Count; x++)
                    {
                        // Work codes are deleted by their code rather than their id.
                        idList3 += workCodes[x].code + ",";
                    }
                    idList3 = idList3 != "" ? idList3.Remove(idList3.Length - 1, 1) : idList3;
                    if (idList3 != string.Empty)
                    {
                        bool isDone = await ADMSapi.DeleteAttWorkCodeByCode(idList3);

                        if (isDone)
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Clearing)), false);
                        }
                    }
                    #endregion clear timeset

                    Prg_Change(ChangePrg, 50);

                    #region SummaryTimeSet
                    // # Summary Timeset
                    bool process_IsSuccess = true;
                    using (DataTable dtTimeSet = clsSQL.Access_GetTimeSet())
                    using (DataTable dtTimeZone = clsSQL.Access_GetTimeZone())
                    {
                        // Local time sets and time zones are converted into server time segments,
                        // each tagged with the logged-in company id before it is sent.
                        List<AdmsAccTimeSeg> accTimeSeg = Function.ADMS_GetTimeZoneFromDataTable(dtTimeSet, dtTimeZone);
                        for (int iTimeSeg = 0; iTimeSeg < accTimeSeg.Count; iTimeSeg++)
                        {
                            accTimeSeg[iTimeSeg].companyId = ADMSapi.CompanyId;
                            string insertedTimeSegId = await ADMSapi.AddAccTimeSeg(accTimeSeg[iTimeSeg]);

                            if (insertedTimeSegId != string.Empty)
                            {
                                // Pairs the i-th segment with the i-th dtTimeSet row, so the
                                // converter must return one segment per row in the same order for
                                // the new server id to reach the right time set.
                                Function.Access_UpdateTimeSet(dtTimeSet.Rows[iTimeSeg]["TimeSetId"].ToString(), insertedTimeSegId);
                            }
                            else
                            {
                                // One failed segment marks the whole step as failed, but the
                                // remaining segments are still sent.
                                process_IsSuccess = false;
                            }
                        }
                    }
                    if (process_IsSuccess)
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Zone)), false);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.FailedTo) + " : " + clsFuncs.PopulateMultilangual(Transfer.Zone), true);
                    }

                    Prg_Change(ChangePrg, 55);
                    #endregion

                    #region Summary holiday
                    // # Summary holiday
                    process_IsSuccess = true;
                    using (DataTable dtHoliday = clsFuncs.Holiday_GetGlobalization())
                    {
                        List<AdmsAccHoliday> accHoliday = Function.ADMS_GetHolidayFromDataTable(dtHoliday, new List<AdmsAccHoliday>());
                        for (int iHoliday = 0; iHoliday < accHoliday.Count; iHoliday++)
                        {
                            string insertedHolidayId = await ADMSapi.AddAccHoliday(accHoliday[iHoliday]);
                            if (string.IsNullOrEmpty(insertedHolidayId))
                            {
                                // A failure is not counted when the API's last error text contains
                                // invalid username or password; every other empty id marks the
                                // holiday step as failed.
                                if (!ADMSapi.LastError.Contains("invalid username or password"))
                                    process_IsSuccess = false;
                            }
                        }
                    }
                    if (process_IsSuccess)
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Holidays)), false);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.FailedTo) + " : " + clsFuncs.PopulateMultilangual(Transfer.Holidays), true);
                    }

                    Prg_Change(ChangePrg, 60);
                    #endregion

                    bool isAdmsDevice = false;
                    c = 0;

                    #region UserInfo

                    // True if any server device has type IngressAC. This flag picks the user
                    // source below and decides whether the area and work code steps run at all.
                    for (int d = 0; d < dtAdmsDevice.Rows.Count; d++)
                    {
                        if (dtAdmsDevice.Rows[d]["Type"].ToString() == "IngressAC")
                        {
                            isAdmsDevice = true;
                        }
                    }

                    process_IsSuccess = true;
                    // Fingerprint templates and biometric rows are each loaded once and filtered
                    // per user with Select, instead of being queried per user.
                    using (DataTable dtUser = isAdmsDevice ? clsSQL.Access_User() : clsSQL.Access_GetAccess_User())
                    using (DataTable dtFPTemplate = clsSQL.User_GetFPTemplate(true))
                    using (DataTable dtBioMetric = clsSQL.User_GetBioMetric_UserList(""))
                    {
                        for (int uSync = 0; uSync < dtUser.Rows.Count; uSync++)
                        {
                            // The local UserID becomes the person's pin on the server. The Select
                            // filters below compare it without quotes, as a number.
                            string wiegand = dtUser.Rows[uSync]["UserID"].ToString();
                            string wiegandPhoto = "";
                            string wiegandCard = "";
                            // The photo is taken from the first biometric row of WiegandBioType 1,
                            // if one exists.
                            DataRow[] wiegandDataInfo = dtBioMetric.Select("UserID =" + wiegand + " and WiegandBioType = 1");
                            if (wiegandDataInfo.Length != 0)
                            {
                                wiegandPhoto = wiegandDataInfo[0]["ImageData"].ToString();
                            }
                            // A card number that is empty or "0" is treated as no card, so cardNo
                            // is sent as null.
                            if (dtUser.Rows[uSync]["WiegandCardNumber"].ToString() != "")
                                if (dtUser.Rows[uSync]["WiegandCardNumber"].ToString() != "0")
                                    wiegandCard = dtUser.Rows[uSync]["WiegandCardNumber"].ToString();

                            // The name falls back from FirstName to Name, and fields with no local
                            // source are sent as null.
                            AdmsPerson admsPerson = new AdmsPerson()
                            {
                                companyId = ADMSapi.CompanyId,
                                pin = wiegand,
                                name = !string.IsNullOrEmpty(dtUser.Rows[uSync]["FirstName"].ToString()) ? dtUser.Rows[uSync]["FirstName"].ToString() : dtUser.Rows[uSync]["Name"].ToString(),
                                lastName = !string.IsNullOrEmpty(dtUser.Rows[uSync]["LastName"].ToString()) ? dtUser.Rows[uSync]["LastName"].ToString() : null,
                                mobilePhone = null,
                                email = null,
                                gender = null,
                                birthday = null,
                                cardNo = string.IsNullOrEmpty(wiegandCard) ? null : wiegandCard,
                                personPwd = dtUser.Rows[uSync]["Password"].ToString(),
                                personPhoto = string.IsNullOrEmpty(wiegandPhoto) ? null : wiegandPhoto,
                                isSendMail = false,
                                accLevelIds = null
                            };

                            string createdPersonId = await ADMSapi.AddPerson(admsPerson);

                            if (!string.IsNullOrEmpty(createdPersonId))
                            {
                                // The server's person id is stored against the local user, and
                                // later steps use that id for templates and registration.
                                Function.Access_UpdateUser(wiegand, createdPersonId);

                                // The privilege is set only when it differs from the literal
                                // Normal User(0).
                                if (dtUser.Rows[uSync]["Privilege"].ToString() != "Normal User(0)")
                                {
                                    ADMSapi.SetPersonPrivilege(createdPersonId, dtUser.Rows[uSync]["Privilege"].ToString());
                                }

                                List<AdmsTemplateInfo> admsFP = new List<AdmsTemplateInfo>();

                                // Fingerprint rows with TemplateNum 9 are left out. The rest keep
                                // TemplateNum as templateNo, with index 0.
                                DataRow[] dtFPInfo = dtFPTemplate.Select("UserID =" + wiegand + " and TemplateNum <> 9");
                                if (dtFPInfo.Length != 0)
                                {
                                    for (int i = 0; i < dtFPInfo.Length; i++)
                                    {
                                        AdmsTemplateInfo fpInfo = new AdmsTemplateInfo()
                                        {
                                            template = dtFPInfo[i]["TemplateData"].ToString(),
                                            templateNo = clsCommon.ToInt(dtFPInfo[i]["TemplateNum"]),
                                            templateNoIndex = 0,
                                            version = "10",
                                            duress = false
                                        };
                                        admsFP.Add(fpInfo);
                                    }
                                }

                                // Biometric rows of WiegandBioType 1 are sent as templates with
                                // templateNo 0 and their TemplateNumber as the index, alongside
                                // the fingerprints.
                                DataRow[] dtBioMetricInfo = dtBioMetric.Select("UserID =" + wiegand + " and WiegandBioType = 1");
                                if (dtBioMetricInfo.Length != 0)
                                {
                                    for (int bi = 0; bi < dtBioMetricInfo.Length; bi++)
                                    {
                                        AdmsTemplateInfo fpInfo = new AdmsTemplateInfo()
                                        {
                                            template = dtBioMetricInfo[bi]["TemplateData"].ToString(),
                                            templateNo = 0,
                                            templateNoIndex = clsCommon.ToInt(dtBioMetricInfo[bi]["TemplateNumber"]),
                                            version = "10",
                                            duress = false
                                        };
                                        admsFP.Add(fpInfo);
                                    }
                                }

                                // All of a user's templates go out in one call, and only when at
                                // least one was found.
                                if (admsFP.Count > 0)
                                {
                                    AdmsBioTemplate admsBio = new AdmsBioTemplate
                                    {
                                        personId = createdPersonId,
                                        fpList = admsFP
                                    };
                                    bool isDone = await ADMSapi.AddPersonBioTemplate(admsBio);

                                    if (isDone)
                                    {
                                        // The local user is marked as registered only after the
                                        // templates were accepted; a template failure does not
                                        // fail the personnel step.
                                        clsCommon.SQLUpdateCommand_Awdms("UPDATE Access_User SET IsRegister=1 WHERE PersonID=" + createdPersonId);
                                    }
                                }
                            }
                            else
                            {
                                // A person the server did not create marks the step as failed, and
                                // that user's templates are skipped.
                                process_IsSuccess = false;
                            }
                        }
                    }
                    if (process_IsSuccess)
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Personnel)), false);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.FailedTo) + " : " + clsFuncs.PopulateMultilangual(Transfer.Personnel), true);
                    }

                    #endregion UserInfo



                    Prg_Change(ChangePrg, 70);

                    #region DoorInfo
                    process_IsSuccess = true;
                    // The time set table is read again here rather than reused from the time
                    // segment step, which already disposed of its copy.
                    using (DataTable dtDoor = clsFuncs.Door_GetAccess())
                    using (DataTable dtTimeSet = clsSQL.Access_GetTimeSet())
                    {
                        for (int dSync = 0; dSync < dtDoor.Rows.Count; dSync++)
                        {
                            // Doors with no DeviceID are skipped, since the DeviceID is sent as
                            // the door's id.
                            if (dtDoor.Rows[dSync]["DeviceID"].ToString() != string.Empty)
                            {
                                // Looks up the door's pass-mode time set and uses its
                                // TimeSetIdSDK, or null when no row matches.
                                DataRow[] dr = dtTimeSet.Select("TimeSetId=" + dtDoor.Rows[dSync]["PassModeTimeSetId"].ToString() + "");
                                AdmsAccDoorCreate accDoor = new AdmsAccDoorCreate()
                                {
                                    id = dtDoor.Rows[dSync]["DeviceID"].ToString(),
                                    name = dtDoor.Rows[dSync]["DeviceName"].ToString(),
                                    activeTimeSegId = returnInstertedId == string.Empty ? null : returnInstertedId,
                                    lockDelay = clsCommon.ToInt(dtDoor.Rows[dSync]["MagneticTimeout"]),
                                    doorSensorStatus = clsCommon.ToInt(dtDoor.Rows[dSync]["MeglockMode"]),
                                    sensorDelay = clsCommon.ToInt(dtDoor.Rows[dSync]["MeglockTimeout"]),
                                    verifyMode = clsCommon.ToInt(dtDoor.Rows[dSync]["DevVMode"]),
                                    forcePwd = dtDoor.Rows[dSync]["DuressPIN"].ToString(),
                                    supperPwd = dtDoor.Rows[dSync]["MasterPIN"].ToString(),
                                    isDisableAudio = (dtDoor.Rows[dSync]["AlarmOnSensor"].ToString() == "0" ? true : false),
                                    passModeTimeSegId = (dr.Length != 0 ? dr[0]["TimeSetIdSDK"].ToString() : null)
                                };
                                bool isDone = await ADMSapi.AddAccDoor(accDoor);
                                if (!isDone)
                                {
                                    process_IsSuccess = false;
                                }
                            }
                        }
                    }

                    if (process_IsSuccess)
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Door)), false);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.FailedTo) + " : " + clsFuncs.PopulateMultilangual(Transfer.Door), true);
                    }

                    Prg_Change(ChangePrg, 80);
                    #endregion

                    #region AccessLevel

                    process_IsSuccess = true;
                    using (DataTable dtTimeSet = clsSQL.Access_GetTimeSet())
                    using (DataTable dtAccessLevel = clsSQL.Access_GetAccess_Door(dtTimeSet))
                    using (DataTable dtAccessUser = clsSQL.Access_GetAccess_User())
                    {
                        for (int aSync = 0; aSync < dtAccessLevel.Rows.Count; aSync++)
                        {
                            // The level name joins Name and Extra1 with an underscore, so Office
                            // and 2 become Office_2.
                            string accessName = dtAccessLevel.Rows[aSync]["Name"].ToString() + "_" + dtAccessLevel.Rows[aSync]["Extra1"].ToString();

                            AdmsAccLevelCreate admsAccLevel = new AdmsAccLevelCreate()
                            {
                                companyId = ADMSapi.CompanyId,
                                timeSegId = dtAccessLevel.Rows[aSync]["TimeSetIdSDK"].ToString(),
                                name = accessName
                            };

                            string accessLevelId = await ADMSapi.AddAccLevel(admsAccLevel);

                            if (!string.IsNullOrEmpty(accessLevelId))
                            {
                                // The new level id is written back through the row's Extra2 value.
                                Function.Access_UpdateDoorLevel(dtAccessLevel.Rows[aSync]["Extra2"].ToString(), accessLevelId);

                                // Users whose AccessLevel equals this row's AccessLevelId are
                                // added to the new level in batches of 50, with the remainder sent
                                // after the loop.
                                DataRow[] userAccessLevels = dtAccessUser.Select("AccessLevel =" + dtAccessLevel.Rows[aSync]["AccessLevelId"].ToString() + "");
                                if (userAccessLevels.Length != 0)
                                {
                                    idList = string.Empty;
                                    int z = 0;
                                    for (int uAccessLevel = 0; uAccessLevel < userAccessLevels.Length; uAccessLevel++)
                                    {
                                        idList += userAccessLevels[uAccessLevel]["UserID"].ToString() + ",";
                                        z++;

                                        if (z == 50)
                                        {
                                            idList = idList.Remove(idList.Length - 1, 1);
                                            await ADMSapi.AddPersonToAccLevelByPersonIds(accessLevelId, idList);
                                            z = 0;
                                            idList = "";
                                        }
                                    }
                                    if (idList.Length > 0)
                                    {
                                        idList = idList.Remove(idList.Length - 1, 1);
                                        await ADMSapi.AddPersonToAccLevelByPersonIds(accessLevelId, idList);
                                    }
                                }

                                // Extra3 is passed as the door id list in a single call, with no
                                // batching.
                                await ADMSapi.AddDoorToAccLevelByDoorIds(accessLevelId, dtAccessLevel.Rows[aSync]["Extra3"].ToString());
                            }
                            else
                            {
                                // A level the server did not create marks the step as failed, and
                                // its users and doors are skipped.
                                process_IsSuccess = false;
                            }
                        }

                        string accessLevelIdToAdds = string.Empty;
                        // Looks up the ADMS level that survived the clearing step. If several have
                        // that name, the last one wins; if none does, the id stays empty.
                        List<AdmsAccLevel> accessLevels = await ADMSapi.GetAllAccLevel("");
                        List<AdmsAccLevel> accLevels = accessLevels;
                        accessLevels = null;
                        for (int a = 0; a < accLevels.Count; a++)
                        {
                            if (accLevels[a].name == "ADMS")
                            {
                                accessLevelIdToAdds = accLevels[a].id;
                            }
                        }
                        // When AccessUser_GetRowExisted is false, every user with a UserID is
                        // added to the ADMS level in batches of 50; otherwise that level is
                        // emptied of all persons.
                        if (!clsSQL.AccessUser_GetRowExisted())
                        {
                            idList = string.Empty;
                            c = 0;
                            for (int u = 0; u < dtAccessUser.Rows.Count; u++)
                            {
                                if (!string.IsNullOrEmpty(dtAccessUser.Rows[u]["UserID"].ToString()))
                                {
                                    idList += dtAccessUser.Rows[u]["UserID"].ToString() + ",";
                                    c++;
                                }

                                // c only rises for rows with a UserID, so each batch holds 50 real
                                // ids even when some rows are skipped.
                                if (c == 50)
                                {
                                    idList = idList.Remove(idList.Length - 1, 1);
                                    await ADMSapi.AddPersonToAccLevelByPersonIds(accessLevelIdToAdds, idList);
                                    c = 0;
                                    idList = "";
                                }
                            }
                            if (idList.Length > 0)
                            {
                                idList = idList.Remove(idList.Length - 1, 1);
                                await ADMSapi.AddPersonToAccLevelByPersonIds(accessLevelIdToAdds, idList);
                            }
                        }
                        else
                        {
                            await ADMSapi.DeleteAccLevelAllPerson(accessLevelIdToAdds);
                        }
                    }

                    if (process_IsSuccess)
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.AccessGroup)), false);
                    }
                    else
                    {
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.FailedTo) + " : " + clsFuncs.PopulateMultilangual(Transfer.AccessGroup), true);
                    }

                    #endregion AccessLevel

                    Prg_Change(ChangePrg, 90);

                    #region areaInfo

                    // Replays the pin chunks collected at the start, one call per chunk, so a
                    // device with 120 pins makes three calls under the same code.
                    if (isAdmsDevice)
                    {
                        bool isAreaSet = true;
                        // # AREA SET
                        for (int s = 0; s < areaCode.Count; s++)
                        {
                            AdmsAreaPersonSet admsAreaSet = new AdmsAreaPersonSet()
                            {
                                code = areaCode[s].code,
                                pins = new List<string>(areaCode[s].areaPersonPins.pins)
                            };
                            bool isDone = await ADMSapi.SetAreaPersonByPins(admsAreaSet);

                            if (!isDone)
                            {
                                isAreaSet = false;
                            }
                        }
                        if (isAreaSet)
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Area)), false);
                        }
                        else
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.FailedTo) + " : " + clsFuncs.PopulateMultilangual(Transfer.Area), true);
                        }
                    }
                    #endregion areaInfo
                    Prg_Change(ChangePrg, 95);

                    #region workcode

                    if (isAdmsDevice)
                    {
                        // Each local remark becomes a server work code, and its QA_ID is sent as
                        // the id only when it is not blank.
                        bool process_WorkcodeIsSuccess = true;
                        using (DataTable dtWorkCode = clsSQL.Remark_Get())
                        {
                            for (int w = 0; w < dtWorkCode.Rows.Count; w++)
                            {
                                AdmsAttWorkCodeUpdate admsWorkCode;
                                if (!string.IsNullOrEmpty(dtWorkCode.Rows[w]["QA_ID"].ToString().Trim()))
                                {
                                    admsWorkCode = new AdmsAttWorkCodeUpdate();
                                    admsWorkCode.id = dtWorkCode.Rows[w]["QA_ID"].ToString();
                                    admsWorkCode.workCode = dtWorkCode.Rows[w]["Remark"].ToString();
                                    admsWorkCode.workCodeName = dtWorkCode.Rows[w]["Remark_Desc"].ToString();
                                }
                                else
                                {
                                    admsWorkCode = new AdmsAttWorkCodeUpdate();
                                    admsWorkCode.workCode = dtWorkCode.Rows[w]["Remark"].ToString();
                                    admsWorkCode.workCodeName = dtWorkCode.Rows[w]["Remark_Desc"].ToString();
                                }

                                // The result of the add is not checked. Success is judged instead
                                // by whether the code can be read back by its Remark value.
                                await ADMSapi.AddWorkCode(admsWorkCode);

                                AdmsAttWorkCode code = await ADMSapi.GetAttWorkCodeByCode(dtWorkCode.Rows[w]["Remark"].ToString());

                                if (code != null)
                                {
                                    string lastErr = string.Empty;
                                    // The server id read back is stored on the local remark
                                    // record; the error text returned through lastErr is not
                                    // inspected.
                                    clsSQL.Remark_UpdateSingleRecord(dtWorkCode.Rows[w]["Remark"].ToString(), string.Empty, code.id, ref lastErr);
                                }
                                else
                                {
                                    process_WorkcodeIsSuccess = false;
                                }
                            }
                        }
                        if (process_WorkcodeIsSuccess)
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.Completed).Replace("{TranStatus}", clsFuncs.PopulateMultilangual(Transfer.Workcode)), false);
                        }
                        else
                        {
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.FailedTo) + " : " + clsFuncs.PopulateMultilangual(Transfer.Workcode), true);
                        }
                        // Runs whenever ADMS devices exist, whether or not the work code step
                        // failed.
                        await ADMSapi.SyncWorkCodeToAwdmsDevice();
                    }
                    #endregion workcode


                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(Transfer.TransferCompleted), false);

                    Prg_Change(ChangePrg, 100);

                    // ShowCurrentUpdateStatus returns at once when both target and message are
                    // empty, so this call adds no line.
                    ShowCurrentUpdateStatus("", string.Empty, false);
                }
            }
            catch (Exception ex)
            {
                // An exception stops every remaining step, and the progress bar stays at the last
                // percentage it reached.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wSyncAdms.Sync", "Error to Sync", ex.ToString());
            }
            return;
        }

        #region multithread UI operation
        /// <summary>
        /// Matches the signature of ShowCurrentUpdateStatus, so a call from another thread can be
        /// queued on the window's dispatcher.
        /// </summary>
        private delegate void ShowStatusHandler(string sTarget, string sMessage, bool isError);

        /// <summary>
        /// Writes one status line on the UI thread. A call from any other thread is queued with
        /// BeginInvoke and returns before the line appears.
        /// </summary>
        protected void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError)
        {
            // A call with both target and message empty writes nothing.
            if (sTarget == string.Empty && sMessage == string.Empty) return;

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(
               System.Windows.Threading.DispatcherPriority.Normal, new ShowStatusHandler(ShowCurrentUpdateStatus), sTarget, new object[] { sMessage, isError });
            }
            else
            {
                try
                {
                    // Each message gets a new paragraph with a tight line height, so lines stack
                    // closely in rtbStatus.
                    paragraph = new Paragraph();
                    paragraph.LineHeight = 0.5;
                    // A target equal to TransferScript.DeviceStyleName is shown as plain black
                    // text without a timestamp or the message.
                    if (sTarget == TransferScript.DeviceStyleName)
                    {
                        paragraph.Foreground = Brushes.Black;
                        paragraph.Inlines.Add(sTarget);
                    }
                    else
                    {
                        paragraph.Foreground = isError ? Brushes.Red : Brushes.Black;
                        if (sTarget == "")
                        {
                            // The line is the timestamp from Process_Time, then ---, then the
                            // message, with (target) - placed before the message when a target is
                            // given. Errors are shown in red.
                            paragraph.Inlines.Add(DateTime.Now.Process_Time() + "---" + sMessage);
                        }
                        else
                        {
                            paragraph.Inlines.Add(DateTime.Now.Process_Time() + "---(" + sTarget + ") - " + sMessage);
                        }
                    }
                    // The first paragraph must be added because InsertBefore needs an existing
                    // first block; every later one is inserted on top, so the newest line comes
                    // first.
                    if (FlowBlkCount == 0)
                    {
                        docStatus.Blocks.Add(paragraph);
                        FlowBlkCount = FlowBlkCount + 1;
                    }
                    else
                        docStatus.Blocks.InsertBefore(docStatus.Blocks.FirstBlock, paragraph);
                    // Sync runs its non-awaited work on the UI thread, so the new line is rendered
                    // now instead of after the next await.
                    DoEvents();
                }
                catch { }
            }
        }

        /// <summary>
        /// Matches DependencyObject.SetValue(DependencyProperty, object), so the progress bar's
        /// setter can be passed to the dispatcher.
        /// </summary>
        private delegate void UpdatePrg(DependencyProperty dp, object value);
        /// <summary>
        /// change progressbar from here.
        /// </summary>

        private void Prg_Change(UpdatePrg a, int value)
        {
            try
            {
                // Binds the progress bar's SetValue and runs it with Dispatcher.Invoke, which
                // waits until the value is set. The percentage is passed as a double to
                // ValueProperty.
                a = new UpdatePrg(this.prgScanDevice.SetValue);
                this.Dispatcher.Invoke(a, DispatcherPriority.Background, new object[] { ProgressBarEdit.ValueProperty, Convert.ToDouble(value) });
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wSyncAdms..Prg_Change", "Error.", ex.ToString());
            }
        }

        /// <summary>
        /// Pushes a nested dispatcher frame that ends when a Background-priority callback runs. All
        /// higher-priority work, such as layout, rendering and input, is processed first, so
        /// pending UI updates appear before the caller continues.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(DispatcherCallback), frame);
            Dispatcher.PushFrame(frame);
        }

        private void DispatcherCallback(object arg)
        {
            DispatcherFrame frame = arg as DispatcherFrame;
            // Setting Continue to false makes PushFrame return, which ends the nested loop started
            // in DoEvents.
            frame.Continue = false;
        }
        #endregion multithread UI operation
    }
}
