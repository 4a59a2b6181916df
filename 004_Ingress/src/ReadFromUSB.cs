/*
 * Lists the .dat files at the top level of a USB path in a WPF tree, then loads user records for
 * the chosen tree item into a DevExpress grid. LoadUSBTree builds one root node plus child nodes,
 * and tags each child with an object array whose second element is the file's path suffix.
 * LoadUSBData and LoadSecureUSBData read that suffix from selectedTreeItem.Tag, so a node must be
 * selected before either runs. Both methods share the dtUsers, dtCards and reader fields. Both set
 * the grid's ItemsSource to null if any step throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors.Settings;
using Ingressus;
using Microsoft.VisualBasic;
namespace Ingress
{
    namespace User
    {
        /// <summary>
        /// Interaction logic for ReadFromUSB.xaml
        /// </summary>
        public partial class ReadFromUSB : UserControl
        {
            /// <summary>
            /// Builds the tree under USBTreeView from two scans of the same folder: files whose
            /// path contains "BIO", then files whose path contains "SC" but not "SC1". A file
            /// matching both tests appears twice.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void LoadUSBTree()
            {
                // The suffixes are first collected as comma-joined strings, then split back into
                // arrays to build the nodes.
                string dirList = string.Empty;
                string rootFileList = string.Empty;
                string scData = string.Empty;
                // Any exception is swallowed, for example GetFiles on a path that does not exist.
                // Nodes already added stay in the tree and no message is shown.
                try
                {
                    TreeViewItem parentItem = new TreeViewItem();
                    {
                        // The root label is the last segment of the typed path, taken by
                        // DirectoryInfo.Name. For example, "E:\Export" is shown as "Export".
                        parentItem = clsFuncs.Controller_CreateTreeViewItem(new DirectoryInfo(txtUSBPath.Text.Trim()).Name, "USB", false, false);
                        // The root is tagged { 0, "" }, so selecting it gives LoadUSBData an empty
                        // suffix. Its path is then the base path alone.
                        parentItem.Tag = new object[] { 0, "" };
                        USBTreeView.ItemContainerStyle = FindResource("FormatTypeStyle") as Style;
                        USBTreeView.Items.Add(parentItem);
                        string[] ALLDIRECTORIES = null;
                        // Despite the variable name, this holds files: only *.dat files directly
                        // in the folder, with no subfolders.
                        ALLDIRECTORIES = System.IO.Directory.GetFiles(txtUSBPath.Text.Trim(), "*.dat", System.IO.SearchOption.TopDirectoryOnly);
                        foreach (string dir in ALLDIRECTORIES)
                        {
                            // The test is case-sensitive and runs on the full path, not just the
                            // file name. The remainder after removing the typed base path becomes
                            // the suffix.
                            if (dir.Contains("BIO"))
                                dirList += dir.Remove(0, txtUSBPath.Text.Trim().Length) + ",";
                        }
                        // Drops the trailing comma. For example, "\BIO1.dat,\BIO2.dat," becomes
                        // "\BIO1.dat,\BIO2.dat", so Split gives no empty last entry.
                        if (dirList != string.Empty)
                            dirList = dirList.Remove(dirList.Length - 1);
                        if (!string.IsNullOrEmpty(dirList))
                        {
                            string[] dirs = dirList.Split(',');
                            foreach (string dir in dirs)
                            {
                                TreeViewItem childItem = new TreeViewItem();
                                // The suffix starts with a backslash when the typed path has no
                                // trailing one. "E:\Data" with "E:\Data\BIO1.dat" gives
                                // "\BIO1.dat", which is shown as "BIO1.dat". With "E:\Data\" the
                                // suffix is "BIO1.dat" and takes the other branch.
                                if (dir.StartsWith("\\"))
                                    childItem = clsFuncs.Controller_CreateTreeViewItem(dir.Substring(1), "Subdir", false, false);
                                else
                                    childItem = clsFuncs.Controller_CreateTreeViewItem(dir, "Folder", false, false);
                                // The suffix is stored unchanged, leading backslash included.
                                // LoadUSBData appends it straight back onto the base path.
                                childItem.Tag = new object[2] { 2, dir };
                                childItem.ItemContainerStyle = FindResource("FolderTypeStyle") as Style;
                                parentItem.Items.Add(childItem);
                            }
                        }
                        // This is the same query as the first scan and is filtered by a different
                        // rule.
                        string[] ROOTFILES = System.IO.Directory.GetFiles(txtUSBPath.Text.Trim(), "*.dat", System.IO.SearchOption.TopDirectoryOnly);
                        foreach (string file in ROOTFILES)
                        {
                            if (file.Contains("SC"))
                            {
                                // Files containing "SC1" are excluded even though they also
                                // contain "SC". LoadUSBData builds an SC\SC1.dat path itself
                                // instead of taking it from the tree.
                                if (file.Contains("SC1"))
                                {
                                    continue;
                                }
                                rootFileList += file.Remove(0, txtUSBPath.Text.Trim().Length) + ",";
                            }
                        }

                        // Same trailing-comma trim as for dirList.
                        rootFileList = rootFileList != string.Empty ? rootFileList.Remove(rootFileList.Length - 1) : rootFileList;

                        if (!string.IsNullOrEmpty(rootFileList))
                        {
                            string[] files = rootFileList.Split(',');
                            foreach (string file in files)
                            {
                                TreeViewItem childItem = new TreeViewItem();
                                // Same leading-backslash rule as the BIO nodes, with a different
                                // second argument to Controller_CreateTreeViewItem.
                                if (file.StartsWith("\\"))
                                    childItem = clsFuncs.Controller_CreateTreeViewItem(file.Substring(1), "DataType1", false, false);
                                else
                                    childItem = clsFuncs.Controller_CreateTreeViewItem(file, "DataBio1", false, false);
                                childItem.Tag = new object[2] { 2, file };
                                childItem.ItemContainerStyle = FindResource("DataTypeStyle") as Style;
                                parentItem.Items.Add(childItem);
                            }
                        }
                        parentItem.ItemContainerStyle = FindResource("ParentTypeStyle") as Style;
                        parentItem.IsExpanded = true;
                        // The root is expanded and selected after all children are added, so its
                        // children are visible straight away.
                        parentItem.IsSelected = true;
                        // The empty-USB message shows only when both scans found nothing. The bare
                        // root node still remains in the tree.
                        if (string.IsNullOrEmpty(dirList) && string.IsNullOrEmpty(rootFileList))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("USBContainsNoData"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }
                catch
                {
                }
            }
            /// <summary>
            /// Reads the file for the selected node in one of three modes, chosen by the rdblack
            /// and rdAcc radio buttons, with the third mode as the fallback. It adds per-user
            /// counts from related tables, sorts the result into dtUsers and binds it to the grid.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void LoadUSBData(bool isBrowse)
            {
                dtUsers.Clear();            
                DataTable dt = new DataTable();
                DataTable dtColor = new DataTable();
                DataTable dtAcc = new DataTable();
                // The shared tables and template list are replaced before reading. A mode that
                // does not fill one of them leaves it empty rather than holding rows from an
                // earlier load.
                dtFingerprints = new DataTable();
                dtCards = new DataTable();
                dtPins = new DataTable();
                objBioTemplate = new List<ObjBioTemplate>();
                string path = string.Empty;
                string folderPath = string.Empty;
                string scFileName = string.Empty;
                string scData = string.Empty;
                string userData = string.Empty;
                bool isZeroData = false;
                try
                {
                    // The reader is created on first use and reused on later calls.
                    if (objLiveCapture == null) objLiveCapture = new class_ZKUSB_Management();
                    string dataType = ((object[])selectedTreeItem.Tag)[1].ToString();
                    // isBrowse picks the drive combo's value as the base, otherwise the typed
                    // path. The suffix is appended with no separator, so "E:\Data" + "\BIO1.dat"
                    // gives "E:\Data\BIO1.dat".
                    path = isBrowse ? cboDriveName.EditValue.ToString().Trim() + dataType : txtUSBPath.Text.Trim() + dataType;
                    folderPath = isBrowse ? cboDriveName.EditValue.ToString().Trim() + "\\SC\\SC.dat" : txtUSBPath.Text.Trim() + "SCSCdat";
                    scFileName = isBrowse ? cboDriveName.EditValue.ToString().Trim() + "\\SC\\SC1.dat" : txtUSBPath.Text.Trim() + "\\SC\\SC1.dat";
                    scData = isBrowse ? cboDriveName.EditValue.ToString().Trim() + "\\UserData.dat" : txtUSBPath.Text.Trim() + "\\UserData.dat";
                    // IsChecked is a bool?, so comparing with true treats both null and false as
                    // unchecked.
                    if(rdblack.IsChecked == true)
                    {
                        // isZeroData is passed by ref for the reader to set. It later decides
                        // which message is shown.
                        dt = ReadBlackWhiteUsers(objLiveCapture, path, dtFingerprints, dtCards, dtPins,ref isZeroData);
                        dtFingerprints = ReadFingerprintData(objLiveCapture, path);
                        dtCards = ReadCardData(objLiveCapture, path);
                        dtPins = ReadPinData(objLiveCapture, path);
                        // For each user, this stores how many related rows match. Fingerprints are
                        // matched on UserID, while cards and pins are matched on the
                        // OriginalPassword column. A user with two matching card rows gets Card =
                        // 2.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            DataRow[] foundRows = dtFingerprints.Select("UserIdEqual1" + dt.Rows[i]["UserID"]?.ToString() + "sPrivilegeEqual0Select");
                            DataRow[] foundCardInfo = dtCards.Select("userId = '" + dt.Rows[i]["OriginalPassword"]?.ToString() + "'   AND CardStatus =1 ");
                            DataRow[] foundPinInfo = dtPins.Select("USERID =  '" + dt.Rows[i]["OriginalPassword"]?.ToString() + "'   AND PinStatus =1 ");
                            dt.Rows[i]["Fingerprint"] = foundRows.Length;
                            dt.Rows[i]["Card"] = foundCardInfo.Length;
                            dt.Rows[i]["Pin"] = foundPinInfo.Length;
                            // This mode always stores 0 in the bio column.
                            dt.Rows[i]["bio"] = 0;
                        }
                    }
                    else if (rdAcc.IsChecked == true)
                    {
                        // This mode reads its own tables. The fingerprint and card tables come
                        // from the same reader, selected by its bool argument.
                        dtAcc = ReadAccUsers(path, folderPath, scFileName, scData, ref isZeroData);
                        dtFingerprints = ReadAccTemplateData(false);
                        dtCards = ReadAccTemplateData(true);
                        objBioTemplate = GetUDiskOTPRYTemplate();
                        for (int i = 0; i < dtAcc.Rows.Count; i++)
                        {
                            System.Data.DataRow[] foundRows = dtFingerprints.Select(string.Format("AcUserIDEqual", dtAcc.Rows[i]["AcUserID"]));
                            System.Data.DataRow[] foundCardInfo = dtCards.Select(string.Format("UserIdEqual", dtAcc.Rows[i]["AcUserID"]));
                            // Templates are matched on the AcUserID value converted with
                            // Convert.ToInt32. A DBNull or non-numeric value throws, which sends
                            // control to the catch and leaves an empty grid.
                            var foundBios = objBioTemplate.FindAll(ud => clsCommon.ToInt(ud.userId) == Convert.ToInt32(dtAcc.Rows[i]["AcUserID"]));                            
                            dtAcc.Rows[i]["AcAc_Fingerprint"] = foundRows.Length;
                            dtAcc.Rows[i]["AcAc_Card"] = foundCardInfo.Length;
                            dtAcc.Rows[i]["AcGeo"] = 0;
                            // This is a yes/no flag, not a count. Three matching templates still
                            // give 1, and none gives 0.
                            dtAcc.Rows[i]["AcFVFacePhoto"] = foundBios.Count > 0 ? 1 : 0;
                        }
                    }
                    else
                    {
                        dtColor = ReadColorUsers(objLiveCapture, path, scFileName, scData,ref isZeroData);
                        dtFingerprints = ReadFingerprintData(objLiveCapture, path);
                        dtCards = ReadCardData(objLiveCapture, path);
                        dtPins = ReadPinData(objLiveCapture, path);
                        objBioTemplate = ReadBioTemplates(objLiveCapture, path);
                        for (int i = 0; i < dtColor.Rows.Count; i++)
                        {
                            DataRow[] foundRows = dtFingerprints.Select("UserIdEqual1" + dtColor.Rows[i]["UserID"]?.ToString() + "sPrivilegeEqual0Select");
                            DataRow[] foundCardInfo = dtCards.Select("userId = '" + dtColor.Rows[i]["OriginalPassword"]?.ToString() + "'   AND CardStatus =1 ");
                            DataRow[] foundPinInfo = dtPins.Select("USERID =  '" + dtColor.Rows[i]["OriginalPassword"]?.ToString() + "'   AND PinStatus =1 ");
                            // In this mode the templates are matched on OriginalPassword, the same
                            // column used for cards and pins.
                            var foundBios = objBioTemplate.FindAll(ud => clsCommon.ToInt(ud.userId) == Convert.ToInt32(dtColor.Rows[i]["OriginalPassword"]));
                            dtColor.Rows[i]["Fingerprint"] = foundRows.Length;
                            dtColor.Rows[i]["Card"] = foundCardInfo.Length;
                            dtColor.Rows[i]["Pin"] = foundPinInfo.Length;                            
                            dtColor.Rows[i]["FVFacePhoto"] = foundBios.Count>0?1:0;
                        }
                    }
                    // The sorted copy from ToTable becomes the grid source, so edits in the grid
                    // go to dtUsers and not to dt, dtAcc or dtColor.
                    if (rdblack.IsChecked == true)
                    {
                        DataView view = dt.DefaultView;
                        view.Sort = "Page_DESCSortFile";
                        dtUsers = view.ToTable(); //Get sorted tablle
                    }
                    else if (rdAcc.IsChecked == true)
                    {
                        DataView view = dtAcc.DefaultView;
                        view.Sort = "Page_ASCSortFile";
                        dtUsers = view.ToTable(); //Get sorted tablle

                    }
                    else
                    {
                        DataView view = dtColor.DefaultView;
                        view.Sort = "Page_ASCSort";
                        dtUsers = view.ToTable(); //Get sorted tablle
                    }
                    // The "NoRecord" message appears only when the table is empty and the reader
                    // did not set isZeroData. When the flag is set, the message below is shown
                    // instead.
                    if (dtUsers.Rows.Count <= 0 && !isZeroData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("NoRecord"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    gridControl1.ItemsSource = null;
                    gridControl1.ItemsSource = dtUsers;
                    ((ComboBoxEditSettings)gridControl1.Columns["Page_2"].EditSettings).ItemsSource = clsFuncs.List_GetPrivilege();
                    ((ComboBoxEditSettings)gridControl1.Columns["BathroomCheck0Column1"].EditSettings).ItemsSource = mcomboBoxCollection;
                    ((ComboBoxEditSettings)gridControl1.Columns["FingerprintColumn1"].EditSettings).ItemsSource = mcomboBoxCollection;
                    ((ComboBoxEditSettings)gridControl1.Columns["GroupColumn1"].EditSettings).ItemsSource = mcomboBoxCollection;
                    ((ComboBoxEditSettings)gridControl1.Columns["FVFacePhotoColumn1"].EditSettings).ItemsSource = mcomboBoxCollection;
                    SetViewHeaderChecked(gridControl1, false);
                    // This shows whenever the reader set the flag, whatever the row count.
                    if(isZeroData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("AA"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
                catch
                {
                    
                    gridControl1.ItemsSource = null;
                }
            }
            /// <summary>
            /// Loads users from a folder on the drive only when it contains ZlemSecuVal.dat and the
            /// key-lock checks pass. Every check that fails still binds the grid to the cleared
            /// dtUsers.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void LoadSecureUSBData()
            {
                // Clearing first means a missing file or a failed check shows an empty grid
                // instead of the previous rows.
                dtUsers.Clear();                
                dtCards = new DataTable();
                string dataType = string.Empty;
                string folderPath = string.Empty;
                string scData = string.Empty;
                bool isIsEnrolCVSecVal = false;
                // An exception from any step is caught and leaves the grid with no source.
                try
                {
                    // As with objLiveCapture, this reader is created once and reused.
                    if (objIngress == null) objIngress = new Ingressus.Ingressus();
                    dataType = ((object[])selectedTreeItem.Tag)[1].ToString();
                    var type = dataType.Split('_');
                    // The base here is cboDriveName.Text, where LoadUSBData uses EditValue. The
                    // tree suffix is appended with no separator.
                    folderPath = cboDriveName.Text.Trim() + dataType;
                    scData = folderPath + "\\ZlemSecuVal.dat";
                    // If the file is absent, no message is shown and the grid just binds to the
                    // empty table.
                    if (File.Exists(scData))
                    {
                        // A null result is handled the same way as a missing file: no message and
                        // an empty grid.
                        var deviceDetails = clsCommon.GetKeyLockInfo(scData);
                        if (deviceDetails != null)
                        {
                            string madeKey = deviceDetails.SerialNo;
                            // The serial read from the file is looked up through clsSQL. A result
                            // of 0 stops the load with the "USBIsNotValid1" message.
                            int eSerial = clsSQL.Device_GetKeyLock(madeKey);
                            if (eSerial == 0)
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("USBIsNotValid1"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                            else
                            {
                                // Card data is read before user data because ListDataBio
                                // receives the card table as input.
                                if (clsFuncs.IsDeviceActivationValid(eSerial, madeKey))
                                {
                                    // ListDataBio receives the card table just read and sets
                                    // isIsEnrolCVSecVal through its ref parameter.
                                    dtCards = ReadSecureCardData(objIngress, folderPath);
                                    dtUsers = ListDataBio(objIngress, dtCards, folderPath, ref isIsEnrolCVSecVal);
                                    // As in LoadUSBData, the "NoRecord" message is skipped when
                                    // the flag is set.
                                    if (dtUsers.Rows.Count <= 0 && !isIsEnrolCVSecVal)
                                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("NoRecord"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                }
                                else
                                {
                                    // A failed activation check gives a different message key than
                                    // the zero-serial case above.
                                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("USBIsNotValid"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                }
                            }
                        }
                    }
                    // This runs on every path through the checks above, so the grid always
                    // reflects the current dtUsers.
                    gridControl1.ItemsSource = null;
                    // Only two column editors are set here, while LoadUSBData sets six.
                    gridControl1.ItemsSource = dtUsers;
                    ((ComboBoxEditSettings)gridControl1.Columns["Page_2"].EditSettings).ItemsSource = clsFuncs.List_GetPrivilege();
                    ((ComboBoxEditSettings)gridControl1.Columns["BathroomCheck0Column1"].EditSettings).ItemsSource = mcomboBoxCollection;
                    SetViewHeaderChecked(gridControl1, false);
                    // isIsEnrolCVSecVal is set by ListDataBio and replaces the "NoRecord"
                    // message with its own.
                    if (isIsEnrolCVSecVal)
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Selected"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                }
                catch
                {
                  
                    gridControl1.ItemsSource = null;
                }
            }
        }
    }
}
