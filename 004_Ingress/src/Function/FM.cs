/*
 * Static helpers for a WPF screen that sync database lookup values into shared static state and
 * turn UI and database rows into display elements. Status colours, the false-log colour and
 * clocking-type names are read from database tables and stored in MainWindow static fields, and
 * the clocking-type names are also copied into IngressLib.SystemSettings. Other methods read those
 * fields back, so UpdateClockingTypeName must run before GetContentByName, and
 * UpdateColorForFalseLog before ConvertStringToColorBrush("Black"), or they return whatever the
 * fields held before. Checked devices are read from a device tree and resolved to DeviceInfo
 * records, a renamed clocking type is saved with an audit-trail entry, and small Label, TextBlock
 * and DataTemplate builders format result columns.
 */
using IngressLib = AppLib.IngressLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.ServiceModel;
using System.ServiceModel.Channels;
using AppLib.Data;
using AppLib.lib;
using AppLib.model;
using AppLib;
using System.ServiceModel.Configuration;
using System.Net;
using std = System.Collections.Generic;
using System.Reflection;
using System.Web.UI;

namespace Ingress.Functions
{
    partial class FM
    {
        /// <summary>
        /// Returns the ID of a designation, creating it when needed: a blank or whitespace name
        /// gives 0, an existing row in DsgTable gives its nDesignationID, and any other name is
        /// inserted under the system user and the new ID is returned.
        /// </summary>
        public static int ManageDesignation(DataTable DsgTable, string sObjDesignation)
        {
            if (string.IsNullOrWhiteSpace(sObjDesignation)) return 0;

            #region Check If Designation Available

            // The match ignores case and surrounding spaces on both sides, so " Manager " finds a
            // row holding "manager" and no duplicate is inserted.
            var dsg = DsgTable.AsEnumerable().Where(row => row.Field<string>("sDsgDesignation").Trim().ToLower() == sObjDesignation.Trim().ToLower());

            if (dsg.Any())
            {
                // When several rows match, only the first row's ID is used, converted through
                // clsCommon.ToInt.
                object dsgID = dsg.Select(row => row.Field<object>("nDesignationID")).FirstOrDefault();
                return clsCommon.ToInt(dsgID);
            }

            #endregion

            #region Insert New Designation

            // The insert returns a long, and it is narrowed to int through clsCommon.ToInt like
            // the lookup result.
            long iDsgID = AppLib.Data.Function.InsertDesignation(sObjDesignation, AppLib.IngressLib.SystemSettings.SystemUserID);

            return clsCommon.ToInt(iDsgID);

            #endregion
        }




        /// <summary>
        /// Picks the status text for an entry row: with no nRkoEntameID the row's own sIcsStatus is
        /// used, a zero nBfReqID gives an empty string, and otherwise the status of the first
        /// tblRkoEntame row with the same request ID wins, falling back to the row's own status.
        /// </summary>
        private string GetRkoEntameStatus(DataTable tblRkoEntame, DataRow EntryRow)
        {
            if (string.IsNullOrWhiteSpace(EntryRow["nRkoEntameID"].ToString())) return EntryRow["sIcsStatus"].ToString();
            int iBfReqID = clsCommon.ToInt(EntryRow["nBfReqID"]);

            if (iBfReqID == 0) return string.Empty;

            // Equals compares the boxed column value with a boxed int, so the column value must
            // itself be a boxed int for a row to match.
            var BfReq = tblRkoEntame.AsEnumerable().Where(row => row.Field<object>("nBfReqID").Equals(iBfReqID));

            if (BfReq.Any()) return BfReq.Select(row => row.Field<object>("sIcsStatus")).FirstOrDefault().ToString();
            else return EntryRow["sIcsStatus"].ToString();
        }

        /// <summary>
        /// Loads the five scheduler status colours into the MainWindow brush fields, and any
        /// exception is swallowed so the brushes keep their earlier values.
        /// </summary>
        public static void UserScheduler_GetAllStatusAndColor()
        {

            try
            {
                using (DataTable tblAll = AppLib.Data.Function.UserScheduler_GetAllStatusAndColor())
                {
                    if (tblAll == null) return;
                    // Row order sets the meaning: rows 0 to 4 are OnHold, Pending, Overdue, Failed
                    // and Complete. A table with one to four rows throws before any brush is
                    // assigned, and the empty catch hides that.
                    if (tblAll.Rows.Count > 0) {
                        string OnHold = (tblAll.Rows[0]["sColor"] ?? "Transparent").ToString();
                        string Pending = (tblAll.Rows[1]["sColor"] ?? "Transparent").ToString();
                        string Overdue = (tblAll.Rows[2]["sColor"] ?? "Transparent").ToString();
                        string Failed = (tblAll.Rows[3]["sColor"] ?? "Transparent").ToString();
                        string Complete = (tblAll.Rows[4]["sColor"] ?? "Transparent").ToString();

                        // Every colour is read before any brush is set, so the five brushes change
                        // together or not at all.
                        MainWindow.gColorOnHold = GetBrushFromString(OnHold);
                        MainWindow.gColorPending = GetBrushFromString(Pending);
                        MainWindow.gColorOverdue = GetBrushFromString(Overdue);
                        MainWindow.gColorFailed = GetBrushFromString(Failed);
                        MainWindow.gColorComplete = GetBrushFromString(Complete);
                    }
                }
            }
            catch
            {
            }


        }

        /* STEP 1 - get the list all device selected, if device selected causes
         * "bContainsSync" to be true, show the loadingWindow indefinitely later on 
         */
        public static List<DeviceInfo> GetDeviceSelectedInfo(TreeView dgDevice, ref string DeviceID, ref bool bContainsSync, ref bool bModeFilter)
        {

            // Collects the checked devices from the tree in dgDevice and loads their details from
            // the database. DeviceID is appended to, so any text the caller passes in stays at its
            // front. bContainsSync and bModeFilter are only ever set to true, never reset, so
            // callers should pass false. Errors are swallowed and the list built so far is
            // returned.
            List<DeviceInfo> DeviceSelectedInfo = new List<DeviceInfo>();

            try
            {
                // The first top-level item is the device root; its children are either single
                // devices or groups.
                var itemBase = (TreeViewItem)dgDevice.Items[0];


                #region Get Selected Device



                foreach (TreeViewItem citm in itemBase.Items)
                {
                    var chkx = GetChildNode(citm);

                    // Each node's Tag is an object array: index 0 holds the device ID, and index 3
                    // marks a group node when it reads "nParentDvcGroupID".
                    var tagsCit = ((object[])citm.Tag)[3].ToString();
                    switch (tagsCit)
                    {
                        case "nParentDvcGroupID":

                            foreach (TreeViewItem sitm in citm.Items)
                            {
                                var schkx = GetChildNode(sitm);
                                if (schkx.IsChecked == true)
                                {
                                    // For a group, only the checked child devices are added, and
                                    // the group's own check box is not consulted.
                                    DeviceID = DeviceID + ((object[])sitm.Tag)[0].ToString() + " ,";
                                }
                            }

                            break;
                        default:

                            if (chkx.IsChecked == true)
                            {
                                DeviceID = DeviceID + ((object[])citm.Tag)[0].ToString() + " ,";
                            }

                            break;

                    }


                }

                if (DeviceID.Length > 0)
                {
                    // IDs are joined as "ID ," pieces, so checking 12 and 34 gives "12 ,34 ," and
                    // removing the last two characters leaves "12 ,34" for Device_Get.
                    DeviceID = DeviceID.Remove(DeviceID.Length - 2, 2);

                    #region deviceinfo
                    using (DataTable tblX = clsSQL.Device_Get(DeviceID))
                    {
                        if (tblX.Rows.Count > 0)

                            for (int i = 0; i < tblX.Rows.Count; i++)
                            {

                                DeviceInfo dev_Info = new DeviceInfo();
                                dev_Info.DeviceID = clsCommon.ToInt(tblX.Rows[i]["nDvcID"]);
                                dev_Info.DeviceName = tblX.Rows[i]["sDvcName"].ToString();
                                dev_Info.ControllerFlag = tblX.Rows[i]["sDvcControllerFlag"].ToString();
                                dev_Info.CommunicationMode = clsCommon.ToInt(tblX.Rows[i]["nDvcCommunicationMode"]);
                                // IPAddress falls back to the URL when the IP column is empty,
                                // while URL always keeps the raw URL column.
                                dev_Info.IPAddress = tblX.Rows[i]["sDvcIPAddress"].ToString() != string.Empty ? tblX.Rows[i]["sDvcIPAddress"].ToString() : tblX.Rows[i]["sDvcURL"].ToString();
                                dev_Info.URL = tblX.Rows[i]["sDvcURL"].ToString();
                                dev_Info.Port = clsCommon.ToInt(tblX.Rows[i]["nDvcPort"]);
                                dev_Info.CommKey = tblX.Rows[i]["sDvcCommKey"].ToString();
                                dev_Info.MachineNo = clsCommon.ToInt(tblX.Rows[i]["nDvcMachineNo"]);
                                dev_Info.ComPort = clsFuncs.GetDeviceComPortBySerialPort(tblX.Rows[i]["sSerialPort"].ToString()).ToString();
                                dev_Info.Baudrate = clsCommon.ToInt(tblX.Rows[i]["sDvcBaudrate"]);
                                dev_Info.SerialNo = tblX.Rows[i]["sDvcSerialNumber"].ToString();
                                dev_Info.Model = tblX.Rows[i]["sDvcModel"].ToString();
                                dev_Info.Firmware = tblX.Rows[i]["sDvcFirmware"].ToString();
                                DeviceSelectedInfo.Add(dev_Info);


                                // A device whose communication mode is 10 sets bContainsSync;
                                // other devices leave the flag as it was.
                                if (dev_Info.CommunicationMode == 10)
                                {
                                    bContainsSync = true;
                                }
                            }


                        #endregion
                    }
                }




                #endregion

                #region Get Mode Filter

                // An optional second top-level item carries the mode-filter check box, and only a
                // checked box sets bModeFilter.
                if (dgDevice.Items.Count > 1)
                {
                    var CBModeFilter = GetChildNode(dgDevice.Items[1] as TreeViewItem);
                    if (CBModeFilter.IsChecked == true) bModeFilter = true;
                }

                #endregion

            }
            catch
            {

            }




            return DeviceSelectedInfo;
        }





        /// <summary>
        /// Maps a check-box index to day numbers: with AMPM "1", index 0 gives 0 to 6, index 1
        /// gives 0 to 5, index 2 gives 6, and index 3 gives none. Any other AMPM value or index
        /// yields an empty list.
        /// </summary>
        public static List<int> GetListDayIdByChkValue(string AMPM, int index)
        {
            string a = string.Empty;
            if (AMPM == "1")
            {
                if (index == 0)
                    a = "0,1,2,3,4,5,6";
                else if (index == 1)
                    a = "0,1,2,3,4,5";
                else if (index == 2)
                    a = "6";
                else if (index == 3)
                    a = "";
            }
            else
            {
                if (index == 0)
                    a = "";
                else if (index == 1)
                    a = "";
                else if (index == 2)
                    a = "";
                else if (index == 3)
                    a = "";
            }

            // RemoveEmptyEntries turns an empty string into an empty list, and "0,1" becomes [0,
            // 1].
            return a.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(n => Convert.ToInt32(n)).ToList();
        }

        /// <summary>
        /// Maps a colour name to a brush: "Black" returns the current false-log brush,
        /// "Transparent" returns plain black, and any other name, null included, returns null.
        /// </summary>
        public static SolidColorBrush ConvertStringToColorBrush(string s)
        {
            try
            {

                switch (s)
                {

                    case "Black":
                        return MainWindow.gColorFalseLog;
                    case "Transparent":
                        return Brushes.Black;
                    default:
                        return null;
                }


            }
            catch
            {
                return null;
            }



        }

        /// <summary>
        /// Sets MainWindow.gColorFalseLog: the Lite software type always uses black, and other
        /// types read the colour from the day-type table, using black when it is blank.
        /// </summary>
        public static void UpdateColorForFalseLog()
        {

            try
            {
                if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite)
                {
                    // Lite skips the database read entirely.
                    MainWindow.gColorFalseLog = GetBrushFromString("Black");
                }
                else
                {
                    SolidColorBrush BrushFalseLog = new SolidColorBrush();
                    string FalseLogColor = string.Empty;

                    bool bError = false;

                    using (DataTable dtColor = AppLib.lib.clsFuncs.GetAllDayTypeNameAndColor())
                    {
                        if (dtColor == null) bError = true;
                        // A table with no rows sets bError, so FalseLogColor stays empty and black
                        // is used.
                        if (!(dtColor.Rows.Count > 0)) bError = true;

                        // The false-log colour is the sixth row (index 5), so the table needs at
                        // least six rows; with one to five rows the exception is swallowed and the
                        // brush is left unchanged.
                        if (!bError) FalseLogColor = (dtColor.Rows[5]["sColor"] ?? string.Empty).ToString();
                    }

                    // Whitespace-only colour text also falls back to black.
                    BrushFalseLog = (string.IsNullOrWhiteSpace(FalseLogColor) ? GetBrushFromString("Black") : GetBrushFromString(FalseLogColor));

                    MainWindow.gColorFalseLog = BrushFalseLog;
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Returns the display name cached for a clocking-type key, with the exact-case keys "IN",
        /// "Break", "Resume", "OUT", "OT" and "DONE". Any other key returns an empty string.
        /// </summary>
        public static string GetContentByName(string sName)
        {
            try
            {
                switch (sName)
                {
                    case "IN":
                        {
                            return MainWindow.gContentInName;

                        }
                    case "Break":
                        {
                            return MainWindow.gContentBreakName;

                        }
                    case "Resume":
                        {
                            return MainWindow.gContentResumeName;

                        }
                    case "OUT":
                        {
                            return MainWindow.gContentOutName;

                        }
                    case "OT":
                        {
                            return MainWindow.gContentOTName;
                        }
                    case "DONE":
                        {
                            return MainWindow.gContentDoneName;
                        }
                    default:
                        {
                            return string.Empty;

                        }


                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Ingress.Properties.Resources.MessageProceedClose, System.Reflection.MethodBase.GetCurrentMethod().Name, Ingress.Properties.Resources.MessageCaption, ex.Message);
                return string.Empty;
            }

        }

        /// <summary>
        /// Loads the six clocking-type names, fills blanks with multilingual defaults, and stores
        /// each in both SystemSettings and MainWindow. An exception is logged, and any names not
        /// yet assigned stay unchanged.
        /// </summary>
        public static void UpdateClockingTypeName()
        {
            try
            {
                string ClockingTypeInName = string.Empty;
                string ClockingTypeBreakName = string.Empty;
                string ClockingTypeResumeName = string.Empty;
                string ClockingTypeOutName = string.Empty;
                string ClockingTypeOTName = string.Empty;
                string ClockingTypeDoneName = string.Empty;

                bool bError = false;

                #region Get Name from SystemClockingType

                using (DataTable dt = AppLib.Data.Function.GetAllClockingTypeName())
                {
                    if (dt == null) bError = true;

                    if (!(dt.Rows.Count > 0)) bError = true;

                    if (!bError)
                    {
                        // Each name comes from its own row and column, row 0 for In through row 5
                        // for Done, so the table needs at least six rows. With fewer, the
                        // exception goes to the catch and no name is assigned.
                        ClockingTypeInName = (dt.Rows[0]["sIn"] ?? string.Empty).ToString();

                        ClockingTypeBreakName = (dt.Rows[1]["sBreak"] ?? string.Empty).ToString();

                        ClockingTypeResumeName = (dt.Rows[2]["sResume"] ?? string.Empty).ToString();

                        ClockingTypeOutName = (dt.Rows[3]["sOut"] ?? string.Empty).ToString();

                        ClockingTypeOTName = (dt.Rows[4]["sOT"] ?? string.Empty).ToString();

                        ClockingTypeDoneName = (dt.Rows[5]["sDone"] ?? string.Empty).ToString();
                    }

                }

                // A blank database value falls back to the multilingual text for the key; Done
                // uses the key "Done", while GetContentByName uses "DONE".
                ClockingTypeInName = string.IsNullOrWhiteSpace(ClockingTypeInName) ? clsFuncs.PopulateMultilangual("IN") : ClockingTypeInName;

                ClockingTypeBreakName = string.IsNullOrWhiteSpace(ClockingTypeBreakName) ? clsFuncs.PopulateMultilangual("Break") : ClockingTypeBreakName;

                ClockingTypeResumeName = string.IsNullOrWhiteSpace(ClockingTypeResumeName) ? clsFuncs.PopulateMultilangual("Resume") : ClockingTypeResumeName;

                ClockingTypeOutName = string.IsNullOrWhiteSpace(ClockingTypeOutName) ? clsFuncs.PopulateMultilangual("OUT") : ClockingTypeOutName;

                ClockingTypeOTName = string.IsNullOrWhiteSpace(ClockingTypeOTName) ? clsFuncs.PopulateMultilangual("OT") : ClockingTypeOTName;

                ClockingTypeDoneName = string.IsNullOrWhiteSpace(ClockingTypeDoneName) ? clsFuncs.PopulateMultilangual("Done") : ClockingTypeDoneName;




                #endregion

                // Chained assignment keeps the library settings and the window cache equal.
                IngressLib.SystemSettings.ContentInName = MainWindow.gContentInName = ClockingTypeInName;

                IngressLib.SystemSettings.ContentBreakName = MainWindow.gContentBreakName = ClockingTypeBreakName;

                IngressLib.SystemSettings.ContentResumeName = MainWindow.gContentResumeName = ClockingTypeResumeName;

                IngressLib.SystemSettings.ContentOutName = MainWindow.gContentOutName = ClockingTypeOutName;

                IngressLib.SystemSettings.ContentOTName = MainWindow.gContentOTName = ClockingTypeOTName;

                IngressLib.SystemSettings.ContentDoneName = MainWindow.gContentDoneName = ClockingTypeDoneName;


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Ingress.Properties.Resources.MessageProceedClose, System.Reflection.MethodBase.GetCurrentMethod().Name, Ingress.Properties.Resources.MessageCaption, ex.Message);
            }


        }



        /// <summary>
        /// Saves a renamed clocking type and writes an audit trail. It returns false only when the
        /// database update fails; an unchanged name, a successful save, or a caught exception all
        /// return true. curContent is updated on success so the caller sees the stored name.
        /// </summary>
        public static bool UpdateSystemClockingTypeNamebyTag(string newContent, string tagChanged, ref string curContent, string defaultContent)
        {

            try
            {
                // Trimming happens before the comparison, so "IN " matches a current value of "IN"
                // and nothing is saved.
                newContent = newContent.Trim();
                // kalau sama, x perlu save apa2
                if (curContent.Equals(newContent, StringComparison.Ordinal)) return true;

                // hantar yg default content yg asal

                string DefaultContent;

                DefaultContent = clsFuncs.PopulateMultilangual(defaultContent);

                // Typing exactly the localized default text stores the default marker instead of
                // custom text, so the name keeps following the default.
                if (DefaultContent == newContent)
                {
                    // dia bukan default code, dia default content
                    // so start DEFAULT + DEFAULT

                    #region Update System ClockingType Table
                    if (!AppLib.Data.Function.UpdateSystemClockingTypeName(tagChanged, DefTxt.DefaultContent, string.Empty)) return false;

                    #endregion

                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemClockingTypes.ToString(),
                        "Saved",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        AppLib.Data.Function.TxClockingTypeTagChanged(tagChanged),//tag kena transform dulu
                        curContent,
                        newContent,
                        ((object[])MainWindow.selectedNode.Tag)[0].ToString()
                    );


                    #region Update Local Data

                    // Both audit calls read MainWindow.selectedNode.Tag at indexes 0 and 1, so a
                    // node must be selected before this runs.
                    curContent = DefaultContent;


                    #endregion

                    return true;
                }
                else
                {



                    #region Update System ClockingType Table
                    // Any other text, including an empty string, is stored as custom content.
                    if (!AppLib.Data.Function.UpdateSystemClockingTypeName(tagChanged, DefTxt.CustomContent, newContent)) return false;

                    #endregion

                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.SystemClockingTypes.ToString(),
                        "Saved",
                        AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                        ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        AppLib.Data.Function.TxClockingTypeTagChanged(tagChanged),//tag kena transform dulu
                        curContent,
                        newContent,
                        ((object[])MainWindow.selectedNode.Tag)[0].ToString()
                    );



                    #region Update Local Data

                    // An empty custom name shows the localized default locally, e.g. saving "" for
                    // the Break tag leaves curContent as the multilingual "Break" text.
                    curContent = string.IsNullOrWhiteSpace(newContent) ? DefaultContent : newContent;


                    #endregion


                }






            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Ingress.Properties.Resources.MessageProceedClose, System.Reflection.MethodBase.GetCurrentMethod().Name, Ingress.Properties.Resources.MessageCaption, ex.Message);
            }


            // The custom-content branch reaches this line too, so success there also returns true.
            return true;
        }




        /// <summary>
        /// Runs the delegate on the WinForms control's own thread: BeginInvoke queues it and
        /// returns at once without waiting, while on the owning thread it runs synchronously before
        /// this method returns.
        /// </summary>
        public static void ThreadStarter(System.Windows.Forms.Control form, Action updateResultsDelegate)
        {
            if (form.InvokeRequired)
            {
                form.BeginInvoke(updateResultsDelegate);
            }
            else
            {
                updateResultsDelegate();
            }
        }



        /// <summary>
        /// Result Rendering Section
        /// </summary>

        public static Label DvcStatusColumn(string sContent)
        {
            // Device status label with a fixed width of 135.
            Label Report = new Label();
            Report.Content = sContent;
            Report.HorizontalContentAlignment = HorizontalAlignment.Center;
            Report.VerticalContentAlignment = VerticalAlignment.Center;
            Report.Width = 135;
            // Content longer than 25 characters drops to font size 10 so it fits the fixed width,
            // e.g. 30 characters gives 10 and 20 gives 11.
            if (sContent.Length > 25) Report.FontSize = 10;
            else Report.FontSize = 11;
            return Report;
        }



        /// <summary>
        /// Employee report cell sharing the status column's width and alignment, with a fixed font
        /// size of 11 and a tooltip.
        /// </summary>
        public static Label EmpRepColumn(string sContent, string ToolTip)
        {


            Label Report = new Label();
            Report.Content = sContent;
            Report.HorizontalContentAlignment = HorizontalAlignment.Center;
            Report.VerticalContentAlignment = VerticalAlignment.Center;
            Report.Width = 135;
            Report.FontSize = 11;
            Report.ToolTip = ToolTip;
            return Report;
        }


        /// <summary>
        /// General log cell, narrower at a width of 110.
        /// </summary>
        public static Label GenLogColumn(string sContent)
        {
            Label Report = new Label();
            Report.Content = sContent;
            Report.HorizontalContentAlignment = HorizontalAlignment.Center;
            Report.VerticalContentAlignment = VerticalAlignment.Center;
            Report.Width = 110;
            Report.FontSize = 11;
            return Report;
        }



        /// <summary>
        /// Builds a template whose visual tree is a single wrapped, justified TextBlock; every use
        /// of the template shows the same fixed text, not bound data.
        /// </summary>
        public static DataTemplate MultiColumn(string sContent)
        {
            DataTemplate DataTemp = new DataTemplate();
            FrameworkElementFactory element = new FrameworkElementFactory(typeof(TextBlock));
            element.SetValue(TextBlock.TextProperty, sContent);
            element.SetValue(TextBlock.FontSizeProperty, 10.0);
            element.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
            element.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Justify);
            DataTemp.VisualTree = element;
            return DataTemp;
        }


        /// <summary>
        /// Same as MultiColumn, with a foreground brush made from the given colour.
        /// </summary>
        public static DataTemplate MultiColumnWithColor(string sContent, System.Windows.Media.Color sColor)
        {
            DataTemplate DataTemp = new DataTemplate();
            FrameworkElementFactory element = new FrameworkElementFactory(typeof(TextBlock));
            element.SetValue(TextBlock.TextProperty, sContent);
            element.SetValue(TextBlock.FontSizeProperty, 10.0);
            element.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
            element.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Justify);
            element.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(sColor));
            DataTemp.VisualTree = element;
            return DataTemp;
        }

        #region Return Label


        /// <summary>
        /// Plain centred, wrapping TextBlock with no fixed width, so its size follows its
        /// container.
        /// </summary>
        public static TextBlock UsrEntryMissPuch(string sContent)
        {

            TextBlock txt = new TextBlock();
            txt.Text = sContent;
            txt.TextWrapping = TextWrapping.Wrap;
            txt.TextAlignment = TextAlignment.Center;

            return txt;
        }


        #endregion



    }


}
