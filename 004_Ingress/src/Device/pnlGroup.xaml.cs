/*
 * Fills a DevExpress device grid for whichever device-group node is selected in the main window's
 * tree, and opens a device's own panel when its row is double-clicked. LoadUI re-translates the
 * column headers only when the system language has changed, stores the device panel, and rebuilds
 * the grid from Function.GetGridViewDeviceInfo_New. For each device row it blanks zero counts and
 * offsets, picks icon keys from activation and connection state, and adds a row number. The grid
 * and the tree share state through static MainWindow members, mainly objOldSelectedTreeNode, whose
 * Tag array gives the group id here and is replaced when a row is double-clicked. LoadUI must run
 * before any double-click, because it supplies the panel that the tree search shows.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for pnlGroup.xaml
    /// </summary>
    public partial class pnlGroup : UserControl
    {
        /// <summary>
        /// Panel shown in the document window after a row is double-clicked; null until LoadUI
        /// assigns it.
        /// </summary>
        pnlDevice pnlDevice;
        /// <summary>
        /// Language code the headers were last translated for; LoadUI compares against it to skip
        /// the re-translation when nothing changed.
        /// </summary>
        string strLanguageCode;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public pnlGroup()
        {
            InitializeComponent();

            pnlDevice = null;
            strLanguageCode = "";
        }

        #region [Public Method]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadUI(pnlDevice pnl)
        {
            // Headers are rebuilt only when the language differs from the cached code, so repeated
            // loads in one language skip the template work.
            if (strLanguageCode != IngressLib.SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                // Cached even if PopulateMultilangual failed part-way, since that method swallows
                // its exceptions; such a partial result is not retried until the language changes
                // again.
                strLanguageCode = IngressLib.SystemSettings.LanguageCode;
            }

            // Stored before the grid loads so a later double-click can hand this panel to the
            // document window.
            pnlDevice = pnl;
            LoadGridViewDevice();

            // The Lite edition hides the Imported column, which is where the port-forwarding key
            // set during the grid load appears.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite)
            {
                imgHaveConnection.Visible = false;
            }
        }

        #endregion

        #region [Private Method]

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PopulateMultilangual()
        {
            // Each header is translated by key and wrapped in a DataTemplate; any exception ends
            // the block silently, so headers after the failing one keep their previous text.
            try
            {
                rowNo.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("rowNo.Header"));
                devicename.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("Description"));
                devicegroup.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("DeviceGroup"));
                serialno.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("SerialNo"));
                machinesn.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("MachineSN"));
                CommunicationDesc.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("CommunicationType"));
                ipaddress.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("IPAddress"));
                Model.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("ModelDevice"));
                Firmware.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("Firmware"));
                imgEnabled.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("Enabled"));
                UserSize.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("Members"));
                fpsize.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("Fingerprints"));
                transactionsize.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("Transactions"));
                imgActivate.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("Active"));
                imgHaveConnection.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("Imported"));
                facesize.HeaderTemplate = clsCommon.StringToDataTemplate(clsFuncs.PopulateMultilangual("FacesMembers"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Description: Loading for GridView
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadGridViewDevice()
        {
            // Receives the copy of the rows matching the selected group; it is used only in the
            // filtered branch.
            DataTable dtFound = new DataTable();
            // Display table, built fresh on every call and bound to the grid at the end. Most
            // columns are strings so that an empty string can stand in for a zero count or offset.
            DataTable dTable = new DataTable();
            dTable.Columns.Add("rowNo", typeof(int));
            dTable.Columns.Add("iddevice", typeof(int));
            dTable.Columns.Add("devicename", typeof(string));
            dTable.Columns.Add("iddevicegroup", typeof(string));
            dTable.Columns.Add("serialno", typeof(string));
            dTable.Columns.Add("machinesn", typeof(string));
            dTable.Columns.Add("ipaddress", typeof(string));
            dTable.Columns.Add("modelno", typeof(string));
            dTable.Columns.Add("firmware", typeof(string));
            dTable.Columns.Add("enabledflag", typeof(string));
            dTable.Columns.Add("commentflag", typeof(string));
            dTable.Columns.Add("statusflag", typeof(string));
            dTable.Columns.Add("fpsize", typeof(string));
            dTable.Columns.Add("usersize", typeof(string));
            dTable.Columns.Add("totalpinsize", typeof(string));
            dTable.Columns.Add("oneidsize", typeof(string));
            dTable.Columns.Add("cardsize", typeof(string));
            dTable.Columns.Add("passwordsize", typeof(string));
            dTable.Columns.Add("facesize", typeof(string));
            dTable.Columns.Add("imgEnabled", typeof(string));
            dTable.Columns.Add("imgHaveConnection", typeof(string));
            dTable.Columns.Add("lastupdatedatetime", typeof(string));
            dTable.Columns.Add("imgActive", typeof(string));
            dTable.Columns.Add("UserDate", typeof(string));
            dTable.Columns.Add("FpDate", typeof(string));
            dTable.Columns.Add("FaceDate", typeof(string));
            dTable.Columns.Add("OneTDate", typeof(string));
            dTable.Columns.Add("SSRung", typeof(string));
            dTable.Columns.Add("imgActivationVisible", typeof(string));

            try
            {
                using (DataTable dtDevice = Function.GetGridViewDeviceInfo_New())
                {
                    // Added so the per-row visibility check below can read the column; a newly
                    // added column holds DBNull in each existing row.
                    dtDevice.Columns.Add("imgActivationVisible");

                    // Translated once, outside the loop, and reused as the prefix of every
                    // last-communicated text.
                    string strLastCommunicated = clsFuncs.PopulateMultilangual("LastCommunicatedTime");
                    // Element 0 of the selected node's Tag is its id. "0" lists every device; any
                    // other value is used as a group id filter in the else branch.
                    if (((object[])MainWindow.objOldSelectedTreeNode.Tag)[0].ToString() == "0")
                    {
                        // 1-based row counter written to rowNo, so row numbers stay consecutive
                        // whatever the source order.
                        int ii = 1;
                        foreach (DataRow dr in dtDevice.Rows)
                        {
                            DataRow drOne = dTable.NewRow();
                            drOne["rowNo"] = ii;
                            string strIPPort = clsFuncs.GetIPAddressDisplay(dr["ipaddress"].ToString(), dr["ipport"].ToString());
                            // A display result of "0" is shown as a blank cell rather than an
                            // address.
                            drOne["ipaddress"] = (strIPPort == "0" ? "" : strIPPort);
                            // Both offsets "0" gives a blank cell; otherwise the values are
                            // joined, e.g. offsetTime "5" and offsetDay "2" give "5 / 2".
                            drOne["commentflag"] = (dr["offsetTime"].ToString().Trim() == "0" && dr["offsetDay"].ToString().Trim() == "0") ? "" : dr["offsetTime"].ToString().Trim() + " / " + dr["offsetDay"].ToString().Trim();

                            // No last-update time means no activation icon; otherwise the
                            // activation check's result picks the expired key (0) or the check key
                            // (any other value).
                            if (string.IsNullOrEmpty(dr["lastupdatedatetime"].ToString()))
                            {
                                drOne["imgEnabled"] = "";
                            }
                            else
                            {
                                bool isExpiredWithin30Days = false;
                                int iRet = clsFuncs.IsDeviceActivationValid_TrailCheck(dr["lastupdatedatetime"].ToString(), dr["imgActivate"].ToString(), dr["ipaddress"].ToString(), false, ref isExpiredWithin30Days);
                                if (iRet == 0)
                                {
                                    drOne["imgEnabled"] = "Expired_red_dark";
                                }
                                else
                                {
                                    drOne["imgEnabled"] = "Check_green_dark";
                                }
                            }

                            // The row is marked Visible unless the source value equals the
                            // translated "InValid" text; only this branch also clears the source
                            // cell afterwards.
                            if (dr["imgActivationVisible"].ToString() != clsFuncs.PopulateMultilangual("InValid"))
                            {
                                drOne["imgActivationVisible"] = "Visible";
                                dr["imgActivationVisible"] = "";
                            }

                            // Connection state "1" shows either the port-forwarding label plus its
                            // icon key, or the last-communicated prefix with the IVersion value
                            // formatted for the calendar type. "0" shows the not-connected text,
                            // and any other value shows the connected text.
                            if (dr["imgActive"].ToString() == "1")
                            {
                                if (clsFuncs.IsPortForwardingDevice(dr["ipaddress"].ToString()))
                                {
                                    drOne["imgActive"] = clsFuncs.PopulateMultilangual("portforwarding_v");
                                    drOne["imgHaveConnection"] = "portforwarding_v";
                                    // Clears only the source cell in dtDevice, which is disposed
                                    // when the using block ends.
                                    dr["imgActive"] = "";
                                }
                                else
                                {
                                    string strDT = strLastCommunicated + ": " + clsCommon.ToDateTimeFormatByCalendarType(dr["IVersion"].ToString());
                                    drOne["imgActive"] = strDT;
                                }
                            }
                            else if (dr["imgActive"].ToString() == "0")
                            {
                                drOne["imgActive"] = clsFuncs.PopulateMultilangual("connection_x_v");
                            }
                            else
                            {
                                drOne["imgActive"] = clsFuncs.PopulateMultilangual("connection_v");
                            }

                            // These fields are copied unchanged; note that firmware is read from
                            // the source "version" column.
                            drOne["UserDate"] = dr["UserDate"];
                            drOne["FpDate"] = dr["FpDate"];
                            drOne["FaceDate"] = dr["FaceDate"];
                            drOne["OneTDate"] = dr["OneTDate"];
                            drOne["SSRung"] = dr["SSRung"];
                            drOne["iddevice"] = dr["iddevice"];
                            drOne["devicename"] = dr["devicename"];
                            drOne["iddevicegroup"] = dr["iddevicegroup"];
                            drOne["serialno"] = dr["serialno"];
                            drOne["machinesn"] = dr["machinesn"];
                            drOne["modelno"] = dr["modelno"];
                            drOne["firmware"] = dr["version"];
                            // A count of "0" becomes an empty cell, e.g. UserNum 0 shows blank
                            // while 25 shows 25; the same rule applies to every size column below.
                            drOne["fpsize"] = (dr["FingerPrintNum"].ToString() == "0" ? "" : dr["FingerPrintNum"]);
                            drOne["usersize"] = (dr["UserNum"].ToString() == "0" ? "" : dr["UserNum"]);
                            drOne["totalpinsize"] = (dr["totalpinsize"].ToString() == "0" ? "" : dr["totalpinsize"]);
                            drOne["oneidsize"] = (dr["oneidsize"].ToString() == "0" ? "" : dr["oneidsize"]);
                            drOne["cardsize"] = (dr["cardsize"].ToString() == "0" ? "" : dr["cardsize"]);
                            drOne["passwordsize"] = (dr["passwordsize"].ToString() == "0" ? "" : dr["passwordsize"]);
                            drOne["facesize"] = (dr["facesize"].ToString() == "0" ? "" : dr["facesize"]);
                            dTable.Rows.Add(drOne);
                            ii++;
                        }
                    }
                    else
                    {
                        // The id is concatenated without quotes, so the filter reads as a numeric
                        // comparison, e.g. "iddevicegroup = 3".
                        DataRow[] ddr = dtDevice.Select("iddevicegroup = " + ((object[])MainWindow.objOldSelectedTreeNode.Tag)[0].ToString());
                        // CopyToDataTable throws on an empty row array, hence the length check; a
                        // group with no devices leaves dTable empty and the grid shows no rows.
                        if (ddr.Length > 0)
                        {
                            dtFound = ddr.CopyToDataTable();
                            // Same per-row mapping as the unfiltered branch, except that the
                            // source cells are not cleared.
                            int ii = 1;
                            foreach (DataRow dr in dtFound.Rows)
                            {
                                DataRow drOne = dTable.NewRow();
                                drOne["rowNo"] = ii;
                                string strIPPort = clsFuncs.GetIPAddressDisplay(dr["ipaddress"].ToString(), dr["ipport"].ToString());
                                drOne["ipaddress"] = (strIPPort == "0" ? "" : strIPPort);
                                drOne["commentflag"] = (dr["offsetTime"].ToString().Trim() == "0" && dr["offsetDay"].ToString().Trim() == "0") ? "" : dr["offsetTime"].ToString().Trim() + " / " + dr["offsetDay"].ToString().Trim();

                                if (string.IsNullOrEmpty(dr["lastupdatedatetime"].ToString()))
                                {
                                    drOne["imgEnabled"] = "";
                                }
                                else
                                {
                                    bool isExpiredWithin30Days = false;
                                    int iRet = clsFuncs.IsDeviceActivationValid_TrailCheck(dr["lastupdatedatetime"].ToString(), dr["imgActivate"].ToString(), dr["ipaddress"].ToString(), false, ref isExpiredWithin30Days);
                                    if (iRet == 0)
                                    {
                                        drOne["imgEnabled"] = "Expired_red_dark";
                                    }
                                    else
                                    {
                                        drOne["imgEnabled"] = "Check_green_dark";
                                    }
                                }

                                if (dr["imgActivationVisible"].ToString() != clsFuncs.PopulateMultilangual("InValid"))
                                {
                                    drOne["imgActivationVisible"] = "Visible";
                                }

                                if (dr["imgActive"].ToString() == "1")
                                {
                                    if (clsFuncs.IsPortForwardingDevice(dr["ipaddress"].ToString()))
                                    {
                                        drOne["imgActive"] = clsFuncs.PopulateMultilangual("portforwarding_v");
                                        drOne["imgHaveConnection"] = "portforwarding_v";
                                    }
                                    else
                                    {
                                        string strDT = strLastCommunicated + ": " + clsCommon.ToDateTimeFormatByCalendarType(dr["IVersion"].ToString());
                                        drOne["imgActive"] = strDT;
                                    }
                                }
                                else if (dr["imgActive"].ToString() == "0")
                                {
                                    drOne["imgActive"] = clsFuncs.PopulateMultilangual("connection_x_v");
                                }
                                else
                                {
                                    drOne["imgActive"] = clsFuncs.PopulateMultilangual("connection_v");
                                }

                                drOne["UserDate"] = dr["UserDate"];
                                drOne["FpDate"] = dr["FpDate"];
                                drOne["FaceDate"] = dr["FaceDate"];
                                drOne["OneTDate"] = dr["OneTDate"];
                                drOne["SSRung"] = dr["SSRung"];
                                drOne["iddevice"] = dr["iddevice"];
                                drOne["devicename"] = dr["devicename"];
                                drOne["iddevicegroup"] = dr["iddevicegroup"];
                                drOne["serialno"] = dr["serialno"];
                                drOne["machinesn"] = dr["machinesn"];
                                drOne["modelno"] = dr["modelno"];
                                drOne["firmware"] = dr["version"];
                                drOne["fpsize"] = (dr["FingerPrintNum"].ToString() == "0" ? "" : dr["FingerPrintNum"]);
                                drOne["usersize"] = (dr["UserNum"].ToString() == "0" ? "" : dr["UserNum"]);
                                drOne["totalpinsize"] = (dr["totalpinsize"].ToString() == "0" ? "" : dr["totalpinsize"]);
                                drOne["oneidsize"] = (dr["oneidsize"].ToString() == "0" ? "" : dr["oneidsize"]);
                                drOne["cardsize"] = (dr["cardsize"].ToString() == "0" ? "" : dr["cardsize"]);
                                drOne["passwordsize"] = (dr["passwordsize"].ToString() == "0" ? "" : dr["passwordsize"]);
                                drOne["facesize"] = (dr["facesize"].ToString() == "0" ? "" : dr["facesize"]);
                                dTable.Rows.Add(drOne);
                                ii++;
                            }
                        }
                    }
                }

                // The group column is shown only when at least one device group exists.
                if (Function.GetAllDeviceGroup().Rows.Count > 0)
                    grdDevice.Columns["iddevicegroup"].Visible = true;
                else
                    grdDevice.Columns["iddevicegroup"].Visible = false;
                // Bound only after every row is built; if an exception occurs first, the grid
                // keeps its previous source and the error is logged.
                grdDevice.ItemsSource = dTable;
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the exception does not reach the caller of
                // LoadUI.
                clsFuncs.WriteErrorLog("Ingress", "pnlGroup.cs", "LoadGridViewDevice", ex.Message);
            }
        }

        #endregion

        #region [Event-Handler]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void grd_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks are ignored while MainWindow.IsServerConfigurationChange() returns
            // true.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // Clicks outside any row give InvalidRowHandle. Group rows are skipped below
                // because they carry no single device id.
                var hi = grdDevice.View.GetRowHandleByMouseEventArgs(e);
                if (hi != GridControl.InvalidRowHandle)
                {
                    if (!grdDevice.IsGroupRowHandle(hi))
                    {
                        // The hidden iddevice cell identifies which tree node to select.
                        SearchSelectedRowTreeNode(grdDevice.GetCellValue(hi, "iddevice").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Ingress", "pnlGroup.cs", "grd_MouseDoubleClick", ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void grdDevice_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only the offset column gets this ordering; for other columns the handler returns
            // without setting Handled, so the grid sorts them its default way.
            if (e.Column.FieldName != "commentflag")
            {
                return;
            }
            // Setting Handled tells the grid to use e.Result instead of its default comparison for
            // this column.
            e.Handled = true;
            string lval = e.Value1.ToString();
            string rval = e.Value2.ToString();
            long lten = 0;
            long rten = 0;
            string[] lvals = new string[4];
            string[] rvals = new string[4];
            // Values are split on dots and right-aligned into four parts, e.g. "1.2.3" becomes
            // {"0","1","2","3"}.
            string[] lparts = lval.Split('.');
            string[] rparts = rval.Split('.');

            // Split never returns an empty array, so the all-zero fallback applies only to five or
            // more parts.
            if (lparts.Length == 4) lvals = lparts;
            else if (lparts.Length == 3) lvals = new string[] { "0", lparts[0], lparts[1], lparts[2] };
            else if (lparts.Length == 2) lvals = new string[] { "0", "0", lparts[0], lparts[1] };
            else if (lparts.Length == 1) lvals = new string[] { "0", "0", "0", lparts[0] };
            else lvals = new string[] { "0", "0", "0", "0" };

            if (rparts.Length == 4) rvals = rparts;
            else if (rparts.Length == 3) rvals = new string[] { "0", rparts[0], rparts[1], rparts[2] };
            else if (rparts.Length == 2) rvals = new string[] { "0", "0", rparts[0], rparts[1] };
            else if (rparts.Length == 1) rvals = new string[] { "0", "0", "0", rparts[0] };
            else rvals = new string[] { "0", "0", "0", "0" };

            lten  = (clsCommon.ToLong(lvals[0]) * 1000000000) + (clsCommon.ToInt(lvals[1]) * 1000000) + (clsCommon.ToInt(lvals[2]) * 1000) + clsCommon.ToInt(lvals[3]);
            rten  = (clsCommon.ToLong(rvals[0]) * 1000000000) + (clsCommon.ToInt(rvals[1]) * 1000000) + (clsCommon.ToInt(rvals[2]) * 1000) + clsCommon.ToInt(rvals[3]);

            // Maps the two weighted values to the -1/0/1 result the grid expects.
            if (lten > rten)
            {
                e.Result = 1;
            }
            else
            {
                if (lten == rten)
                {
                    e.Result = 0;
                }
                else
                {
                    e.Result = -1;
                }
            }
        }

        #endregion

        #region [Private Methods]
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SearchSelectedRowTreeNode(string iddevice)
        {
            try
            {
                // Only the first root item of the left tree is searched. Its children are device
                // nodes or group nodes, told apart by Tag element 3.
                TreeViewItem tItemAll = (TreeViewItem)MainWindow.tvLeft.Items[0];
                foreach (TreeViewItem groupdevice in tItemAll.Items)
                {
                    // A device directly under the root matches on Tag element 0; the first match
                    // wins and returns.
                    if (((object[])groupdevice.Tag)[3].ToString().Equals(SEARCHTAG.DEVICE))
                    {
                        if (((object[])groupdevice.Tag)[0].ToString().Equals(iddevice))
                        {
                            // Updates the shared selection state in MainWindow before the node is
                            // selected, focused and scrolled into view.
                            MainWindow.objOldSelectedTreeNode = groupdevice;
                            MainWindow.SelectedDeviceId = clsCommon.ToInt(iddevice);
                            MainWindow.objOldSelectedTreeNode.IsSelected = true;
                            MainWindow.objOldSelectedTreeNode.Focus();
                            MainWindow.objOldSelectedTreeNode.BringIntoView();

                            // Display Single Panel
                            MainWindow.ShowTreeNodeBarItem();

                            // Reset To fisrt pnlDevice
                            pnlDevice.LoadUI();
                            // Runs after pnlDevice.LoadUI so the document window shows the
                            // refreshed panel for the newly selected device.
                            MainWindow.windowDocumentDevice.Content = pnlDevice;
                            return;
                        }
                    }
                    else if (((object[])groupdevice.Tag)[3].ToString().Equals(SEARCHTAG.DEVICEGROUP))
                    {
                        // Children of a group node are matched on Tag element 0 alone, one level
                        // deep, without checking their element 3.
                        foreach (TreeViewItem item in groupdevice.Items)
                        {
                            if (((object[])item.Tag)[0].ToString().Equals(iddevice))
                            {
                                MainWindow.objOldSelectedTreeNode = item;
                                MainWindow.SelectedDeviceId = clsCommon.ToInt(iddevice);
                                MainWindow.objOldSelectedTreeNode.IsSelected = true;
                                MainWindow.objOldSelectedTreeNode.Focus();
                                MainWindow.objOldSelectedTreeNode.BringIntoView();

                                // Display Single Panel
                                MainWindow.ShowTreeNodeBarItem();

                                // Reset To fisrt pnlDevice
                                pnlDevice.LoadUI();
                                // Same hand-off as for a top-level device; if no node matches,
                                // selection and panel stay unchanged.
                                MainWindow.windowDocumentDevice.Content = pnlDevice;
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers a null pnlDevice and malformed Tag arrays alike; in every case the error
                // is only logged.
                clsFuncs.WriteErrorLog("Ingress", "pnlGroup.cs", "SearchSelectedRowTreeNode", ex.Message);
            }
        }

        #endregion
    }
}
