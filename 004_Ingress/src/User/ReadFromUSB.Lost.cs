using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.User
{
    /// <summary>Members that ReadFromUSB's pieces call and that none of them holds.</summary>
    public partial class ReadFromUSB
    {
        /// <summary>A folder node holds no records: the grid shows an empty list.</summary>
        private void LoadDummyFile()
        {
            gridControl1.ItemsSource = new DataTable();
        }

        /// <summary>Lists the USB files again, from the chosen drive (0) or from the typed or browsed folder (1).</summary>
        private void LoadTreeViewFolde(int source)
        {
            if (source == 0)
            {
                if (cboDriveName.EditValue == null) return;
                txtUSBPath.Text = cboDriveName.EditValue.ToString().Trim();
            }
            if (txtUSBPath.Text.Trim() == string.Empty || !Directory.Exists(txtUSBPath.Text.Trim())) return;
            USBTreeView.Items.Clear();
            gridControl1.ItemsSource = null;
            LoadUSBTree();
        }

        /// <summary>The folder comes from the drive list (0) or is typed or browsed (1).</summary>
        private void txtUSBPath_Controller(int mode)
        {
            cboDriveName.IsEnabled = mode == 0;
            txtUSBPath.IsEnabled = mode == 1;
            btnUSBPath.IsEnabled = mode == 1;
        }

        /// <summary>Shows the chosen table: the users of the chosen file, or the fingerprint templates read with them.</summary>
        private void ReadSelectedTable(bool isUserTable)
        {
            if (isUserTable) LoadUSBData(true);
            else gridControl1.ItemsSource = dtFingerprints;
        }

        /// <summary>The visitors' tree: the drive's root with its Visitor.txt files.</summary>
        private void BuildTreeView_USB_ObjBioTemplate_Visitor()
        {
            try
            {
                string drive = cboDriveName.Text.Trim();
                TreeViewItem root = clsCommon.CreateMenuItem(@"USB Drive (" + drive.TrimEnd('\\') + @")", "/Images/icon-usb.png", false, false);
                root.Tag = new object[] { 0, "" };
                USBTreeView.ItemContainerStyle = FindResource("TreeViewItemStyle_yellow") as Style;
                USBTreeView.Items.Add(root);
                foreach (string file in Directory.GetFiles(drive, "Visitor.txt"))
                {
                    string relative = file.Remove(0, drive.Length);
                    TreeViewItem item = clsCommon.CreateMenuItem(relative, "/Images/staffcopy.png", false, false);
                    item.Tag = new object[] { 2, relative };
                    root.Items.Add(item);
                }
                root.IsExpanded = true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ReadFromUSB", "BuildTreeView_USB_ObjBioTemplate_Visitor", ex.ToString());
            }
        }

        /// <summary>Writes the audit entry of a user read from the USB disk (its status: new or updated).</summary>
        private void WriteUserHistoryLog(string sUserId, string sName, string sStatus)
        {
            clsFuncs.WriteClientUserLog(sStatus, sUserId, sName, "USB", string.Empty, string.Empty);
        }

        /// <summary>
        /// Updates a stored user from the USB record: names, ID number, issue date, department and
        /// duty group as the Replace options say, the card (unless another user holds it or it is
        /// reported lost) and the photo.
        /// </summary>
        private void User_Edit_Import(string sUserId, string sFirstName, string sLastName, string sPersonalId, string sPhone,
            int iModule, string sCardNo, bool bFlag, DateTime datIssueDate, string sPhoto, string sDepartment)
        {
            if (string.IsNullOrEmpty(sFirstName.Trim()))
                sFirstName = sUserId;
            if (!clsSQL.User_UpdateUserRead(sUserId, true, true, chkReplaceIssue.IsChecked == true, true, chkReplaceGroup.IsChecked == true, chkReplaceDept.IsChecked == true,
                    sFirstName, sFirstName, sLastName, sPersonalId, datIssueDate.ToString(clsConstant.sDFormatWOTime),
                    cboGroupDutyRoster.EditValue == null ? string.Empty : cboGroupDutyRoster.EditValue.ToString(), sDepartment))
                return;
            ++updatedCount;
            WriteUserHistoryLog(sUserId, sFirstName, "sEditStatus");
            if (sCardNo != "" && sCardNo != "0")
            {
                string sUserNo = string.Empty;
                if (!clsSQL.User_CheckCardNoExisted(sUserId, sCardNo, ref sUserNo) && !clsSQL.User_CheckCardLossStolen(sCardNo) && clsSQL.User_UpdateCardNo(sUserId, sCardNo))
                    clsFuncs.InsertCardClientLog(sUserId, sFirstName, sCardNo, string.Empty);
            }
            if (!string.IsNullOrEmpty(sPhoto))
                clsSQL.User_UpdatePhoto(sUserId, sPhoto);
        }

        /// <summary>Replaces the user's stored template of the finger (version 10).</summary>
        private void Write_User_BioTemplate(string sUserId, int iFingerNo, string sTemplate, int iFlag, string sFormat)
        {
            if (clsSQL.User_UpdateFPTemplate(sUserId, iFingerNo, sTemplate, sTemplate.Length, iFlag, 10))
                WriteUserHistoryLog(sUserId, "FP" + iFingerNo, "sEditStatus");
        }

        /// <summary>Adds a template of the user for the finger (version 10).</summary>
        private void Write_User_BioTemplateData(string sUserId, int iFingerNo, string sTemplate, int iFlag, string sFormat)
        {
            if (clsSQL.User_InsertFPTemplate(sUserId, iFingerNo, sTemplate, sTemplate.Length, iFlag, 10))
                WriteUserHistoryLog(sUserId, "FP" + iFingerNo, clsVariable.sNewStatus);
        }
    }
}
