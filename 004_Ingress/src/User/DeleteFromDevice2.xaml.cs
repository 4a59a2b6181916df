/*
 * Builds a device-selection window: the constructor runs one query for the transfer device list
 * and passes the same table to two loaders that fill a device list box and a device tree. Labels
 * are then translated and a log control is hosted in the window. LoadDevice turns each table row
 * into a DeviceInfo with status icons and a tooltip, skips one device type, and may append an
 * AWDMS device. It stores the list in lstDevice and the isAWDMS flag on the instance. Both loaders
 * log their errors and swallow them, so the window still opens when loading fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Integration;
using System.Text;
using System.Windows;
using System.Data;

using DevExpress.Xpf.Core;

using VideoOS.Platform;
using VideoOS.Platform.Data;

using AppLib.lib;
using AppLib.model;
using AppLib;
using System.Windows.Controls;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    public partial class DeleteFromDevice2 : DXWindow
    {
        /// <summary>
        /// Cleared and refilled by LoadDevice, then bound as the list box ItemsSource.
        /// </summary>
        List<DeviceInfo> lstDevice = new List<DeviceInfo>();
        /// <summary>
        /// Placed into windowsFormsHost2 at the end of the constructor, so Log must be a Windows
        /// Forms control.
        /// </summary>
        Log log = new Log(ModContext.LogID);
        StringBuilder sb = new StringBuilder();

        private DataTable TransferUserDt = new DataTable();
        private DataTable ArchivedUserDt = new DataTable();

        private string strConfig = string.Empty;
        private string Command = string.Empty;
        private string strDevIp = string.Empty;
        bool userdata = false;
        bool backupfingerprint = false;
        bool comm_error = false;
        private int intCurProgress = 0;
        #region Constructor

        public DeleteFromDevice2()
        {
            // Must run first, because every later call touches named controls from the XAML.
            InitializeComponent();
            Ingress.Helpers.AppHelper.InitializeWindow(this);

            // Both loaders read the same table, so the list and the tree come from one query. The
            // using block disposes the table only after both have finished.
            using (DataTable dt = clsSQL.Device_GetTransferList())
            {
                LoadDevice(dt);
                GetDeviceTreeView(dt);
            }
            LoadLanguageTags();
            windowsFormsHost2.Child = log;
        }

        private void LoadLanguageTags()
        {
            // The title key joins the module title tag, the menu group ID, a dash and the menu
            // item ID.
            this.Title = clsFuncs.PopulateMultilangual(ConstValue.mc_strModuleTitleTag + ModContext.VideoOSModuleID.MenuGroupID + "-" + ModContext.VideoOSModuleID.MenuItemID.ToString());
            grpLog.Header = clsFuncs.PopulateMultilangual(ConstValue.mc_strLogTag);
            tblTitle1.Text = clsFuncs.PopulateMultilangual(ModContext.VideoOSModuleID.MenuItemID.ToString() + "-Title") + " ";
            chkSearch.Content = clsFuncs.PopulateMultilangual(ConstValue.mc_strCheckAll);
            chkSelectData.Content = clsFuncs.PopulateMultilangual(ConstValue.mc_strDeleteDataFromDevice);
            // ZKAccess shows only the fingerprint label. Other software types show the fingerprint
            // label, a "/" and the password label.
            tblFingerprint.Text = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ZKAccess ? clsFuncs.PopulateMultilangual(ConstValue.mc_strFingerPrint) : clsFuncs.PopulateMultilangual(ConstValue.mc_strFingerPrint) + "/" + clsFuncs.PopulateMultilangual(ConstValue.mc_strPassword);
            tblFaceID.Text = clsFuncs.PopulateMultilangual(ConstValue.mc_strFaceID);
            tblCardID.Text = clsFuncs.PopulateMultilangual(ConstValue.mc_strCardID);
            tblAccessGroup.Text = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ZKAccess ? clsFuncs.PopulateMultilangual(ConstValue.mc_strAccessLevel) : clsFuncs.PopulateMultilangual(ConstValue.mc_strUserAccessGroup);
            tblUserInfo.Text = clsFuncs.PopulateMultilangual(ConstValue.mc_strUserInfo);
            grcNo.Header = clsFuncs.PopulateMultilangual(ConstValue.mc_strNo);
            grcUserID.Header = clsFuncs.PopulateMultilangual(ConstValue.mc_strUserID);
            grcName.Header = clsFuncs.PopulateMultilangual(ConstValue.mc_strName);
            grcLastName.Header = clsFuncs.PopulateMultilangual(ConstValue.mc_strLastName);
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual(ConstValue.mc_strAddToScheduler);
            btnErrorLog.Content = clsFuncs.PopulateMultilangual(ConstValue.mc_strErrorLog);
            btnDelete.Content = clsFuncs.PopulateMultilangual(ConstValue.mc_strDelete);
            btnClose.Content = clsFuncs.PopulateMultilangual(ConstValue.mc_strClose);
            tblSearch.Text = clsFuncs.PopulateMultilangual(ConstValue.mc_strSearch);
            // A chained assignment sets IsEnabled and IsTabStop to one privilege. ZKAccess uses
            // UploadUser and the other types use TransferAccessGroup.
            chkAccessGroup.IsEnabled = chkAccessGroup.IsTabStop = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ZKAccess ? IngressLib.UserPrivilege.User.UploadUser : IngressLib.UserPrivilege.AccessLevel.TransferAccessGroup;
        }
        #endregion

        #region Functions
        private void LoadDevice(DataTable dt)
        {
            string strImgPath = string.Empty;
            string strImgPath2 = string.Empty;

            try
            {
                // Cleared before refilling. If an exception stops the loop, the list keeps the
                // rows added so far.
                lstDevice.Clear();

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Rows with device type 11 are skipped and never reach the list box.
                            if (clsCommon.ToInt(dr[ConstValue.mc_strDeviceType].ToString()) == 11)
                                continue;

                            // For ZKAccess, the icon is online unless the status equals
                            // mc_strStatus0.
                            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ZKAccess)
                                strImgPath = dr[ConstValue.mc_strStatus].ToString() != ConstValue.mc_strStatus0 ? ConstValue.mc_strImgCamOnline : ConstValue.mc_strImgCamOffline;
                            else
                            {
                                switch (clsCommon.ToInt(dr[ConstValue.mc_strWsDeviceType].ToString()))
                                {
                                    // Device types 9 and 6 get a fixed image, whatever their
                                    // status.
                                    case 9:
                                    case 6:
                                        strImgPath = ConstValue.mc_strDL3T10F1;
                                        break;
                                    default:
                                        // The second online image is used only when neither status
                                        // column equals mc_strStatus0. For example, status "1"
                                        // with status2 equal to mc_strStatus0 gives
                                        // mc_strImgCamOnline.
                                        strImgPath = dr[ConstValue.mc_strStatus].ToString() != ConstValue.mc_strStatus0 && dr[ConstValue.mc_strStatus2].ToString() != ConstValue.mc_strStatus0 ? ConstValue.mc_strImgCamOnline2 : ConstValue.mc_strImgCamOnline;
                                        break;
                                }
                            }

                            // The door symbol depends only on the ws status column.
                            strImgPath2 = dr[ConstValue.mc_strWsStatus].ToString() == ConstValue.mc_strStatus0 ? ConstValue.mc_strDoorSymbol : ConstValue.mc_strDoorSymbol2;

                            // The tooltip is built from the IP, port, status and the image chosen
                            // above. Entries are bold only when the software type is not ZKAccess.
                            lstDevice.Add(new DeviceInfo()
                            {
                                IdDevice = clsCommon.ToInt(dr[ConstValue.mc_strWsDeviceID]),
                                IPaddress = dr[ConstValue.mc_strIPAddress].ToString(),
                                DeviceName = dr[ConstValue.mc_strWsDeviceName].ToString(),
                                ImagePath = strImgPath,
                                ImagePath2 = strImgPath2,
                                ToolTipText = clsHelper.GetDevStatus(dr[ConstValue.mc_strIPAddress].ToString(), dr[ConstValue.mc_strWsPort].ToString(), dr[ConstValue.mc_strStatus].ToString(), strImgPath),
                                isBold = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ZKAccess ? FontWeights.Normal : FontWeights.Bold
                            });
                        }
                    }
                }

                // The AWDMS device is added only when the domain URL, username and password are
                // all non-blank. The result is kept in isAWDMS for other members.
                isAWDMS = !string.IsNullOrWhiteSpace(MainWindow.gAdmsDomainUrl) &&
                        !string.IsNullOrWhiteSpace(MainWindow.gAdmsUsername) &&
                        !string.IsNullOrWhiteSpace(MainWindow.gAdmsPassword);

                if (isAWDMS)
                {
                    var awdms = clsHelper.GetAwdmsDevice();
                    // A null result from GetAwdmsDevice is skipped, so no empty entry is added.
                    if (awdms != null)
                        lstDevice.Add(awdms);
                }

                // Binding happens even when the table was null or empty, which leaves the list box
                // empty. It is not reached if an exception occurs earlier.
                listBoxEdit1.ItemsSource = lstDevice;
                listBoxEdit1.DisplayMember = ConstValue.mc_strDeviceName;
                listBoxEdit1.ValueMember = ConstValue.mc_strWsDeviceID;
            }
            catch (Exception ex)
            {
                // The error is written to the error log and not rethrown, so the constructor
                // continues with the tree view.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, ConstValue.mc_strLoadDevice, ConstValue.mc_strLoadDevice + "() :: " + "\r\n\r\n" + "Error :: ", ex.ToString());
            }
        }

        private void GetDeviceTreeView(DataTable dt)
        {
            try
            {
                // Cleared so that a rebuild does not add the nodes a second time.
                DeviceTreeView.Items.Clear();

                clsHelper.GetTreeView(DeviceTreeView, dt);
                DeviceTreeView.ItemContainerStyle = FindResource(ConstValue.mc_strTreeViewStyleName) as Style;
                // Expects at least one root item. With an empty tree the index throws, and a
                // non-TreeViewItem gives null, which then fails on the next line. Both end in the
                // catch below.
                TreeViewItem item = DeviceTreeView.Items[0] as TreeViewItem;
                item.ItemContainerStyle = FindResource(ConstValue.mc_strTreeViewParentStyleName) as Style;

            }
            catch (Exception ex)
            {
                // Logged and swallowed, so a failed tree build leaves the window usable without
                // its parent-node style.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, ConstValue.mc_strGetDeviceTreeView, "\r\n\r\n" + "Error :: ", ex.ToString());
            }
        }
        #endregion
    }
}
