/*
 * Hosts the options for importing user data from devices: which devices to read from, and whether
 * to replace the department, roster group and issue date. The constructor asks whether departments
 * have sub-children and shows either the tree picker (txtDepartment/btnDepartment) or the flat
 * cboDeptNoChild combo. It then loads the device list, the localized labels and the roster combo.
 * EnabledController switches between the options view and the import log view, then reapplies the
 * row selection through SelectAll. SetOnlyNewUserChecked and SelectAll share the bb_Chk flag, so
 * SelectAll does nothing while the checkbox is being set from code.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.model;
using DevExpress.Xpf.Grid;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
#pragma warning disable CS8618
#pragma warning disable CS8600
#pragma warning disable CS0219
#pragma warning disable CS8629
#pragma warning disable CS8625
#pragma warning disable CS8632
#pragma warning disable CA1416

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ImportFromDevice.xaml
    /// </summary>
    public partial class ImportFromDevice : UserControl
    {
        /// <summary>
        /// Devices shown in listBoxEdit1, cleared and rebuilt by PopulateListBox; the AWDMS entry,
        /// when configured, is appended last.
        /// </summary>
        private ObservableCollection<DeviceInfo> arrDevice = new ObservableCollection<DeviceInfo>();
        private List<AppLib.model.Department> listDepartment = new List<AppLib.model.Department>();
        /// <summary>
        /// Supplied by the constructor; gridWindow loses hit testing while EnabledController(false)
        /// is in effect, so the whole window ignores clicks during an import.
        /// </summary>
        DevExpress.Xpf.Editors.ProgressBarEdit barProgress;
        DevExpress.Xpf.Core.DXWindow gridWindow;
        public DataTable dt = null;
        public DataTable dtTemplate = null;
        public DataTable dtUserInfo = null;
        bool bLoaded = false;
        private string sCommand = string.Empty;
        int nNewTemplate;
        int nUpdateTemplate;
        int nNoChanged;

        int nCard;
        int nCorrectCard;
        int nDepartmentFK;
        int nSelect;
        int nDeleted;
        int nError;
        int nOutOfRange;
        int nDuplicateCardNoEmpID;
        int nSkipped;
        DataTable dt2;

        public List<string> lSelectedUserTreeView = new List<string>();
        /// <summary>
        /// True only when the ADMS domain URL, username and password are all non-blank; computed in
        /// PopulateListBox.
        /// </summary>
        public bool isAWDMS { get; set; }
        public bool IsSelectedAWDMS = false;

        /// <summary>
        /// Replaced in the constructor by rtbStatus.Document, so text added through this reference
        /// appears in the status box.
        /// </summary>
        FlowDocument mcFlowDoc = new FlowDocument();
        Paragraph para = new Paragraph();

        int nTotalUserProcessed = 0;
        int nCountUserProcess = 0;

        /// <summary>
        /// The default of true is overwritten in the constructor; it decides which department
        /// picker EnabledController makes visible again.
        /// </summary>
        bool isHierachyDepartment = true;
        bool isSortByDeptChild = false;

        private string sTagDropDown = "";

        DataTable dtEmployee = new DataTable();

        List<string> dicEmployee = new List<string>();
        List<string> dicCardNo = new List<string>();

        /// <summary>
        /// While true, SelectAll returns at once; only SetOnlyNewUserChecked sets it, and only for
        /// the moment it writes IsChecked.
        /// </summary>
        bool bb_Chk;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
        public ImportFromDevice(DevExpress.Xpf.Editors.ProgressBarEdit progressBarUser, DevExpress.Xpf.Core.DXWindow win)
        {
            InitializeComponent();

            // Must run before the visibility choice below, because both the picker layout and
            // EnabledController depend on it.
            isHierachyDepartment = AppLib.Data.Function.IsDepartmentHaveSubChild();

            // Loads listDepartment before SetDefaultDepartmentNoChild binds it to the combo in the
            // flat-department branch.
            getDepartment();

            if (isHierachyDepartment)
            {
                txtDepartment.Visibility = Visibility.Visible;
                btnDepartment.Visibility = Visibility.Visible;
                cboDeptNoChild.Visibility = Visibility.Collapsed;
                // The checkbox margin differs between the two layouts so it sits after whichever
                // department picker is shown.
                chkReplaceDept.Margin = new Thickness(315, 0, 0, 0);
            }
            else
            {
                txtDepartment.Visibility = Visibility.Collapsed;
                btnDepartment.Visibility = Visibility.Collapsed;
                cboDeptNoChild.Visibility = Visibility.Visible;
                chkReplaceDept.Margin = new Thickness(280, 0, 0, 0);

                // Assign EditValue for Department
                SetDefaultDepartmentNoChild(clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()));
            }

            PopulateListBox();

            PopulateMultilingual();

            // The status box is cleared once here, so only text written during this control's
            // lifetime is shown.
            mcFlowDoc = rtbStatus.Document;
            rtbStatus.Document.Blocks.Clear();

            barProgress = progressBarUser;
            gridWindow = win;

            // Roster IDs come from idRoster and the first roster is preselected, so a group value
            // always exists before any import.
            cboDutyGroup.ItemsSource = clsFuncs.List_GetAllRoster();
            cboDutyGroup.DisplayMember = "sDescription";
            cboDutyGroup.ValueMember = "idRoster";
            cboDutyGroup.SelectedIndex = 0;

            // Hide the option for a user role restricted only to specific door group assignment
            if (SystemSettings.UserRoleDepartment != "RD" && SystemSettings.UserRoleDoorGroup == "RDG")
            {
                this.chkOnlySelectNewUser.Visibility = Visibility.Hidden;
                this.tblWarningRight.Visibility = Visibility.Visible;
            }
        }

        #region Public Method
        /// <summary>
        /// Only sets text from the translation lookup and has no other side effects. It can be
        /// called again to relabel the control after a language change.
        /// </summary>
        public void PopulateMultilingual()
        {
            tblSelectDevice.Text = clsFuncs.PopulateMultilangual("Select_Device_And_Import") + ":";
            grpLog.Header = clsFuncs.PopulateMultilangual("Import_Log");
            chkSelectData.Content = clsFuncs.PopulateMultilangual("User_Data");

            tblUserInfo.Text = clsFuncs.PopulateMultilangual("User_Information");

            // For the eIngress software type the fingerprint label also gets " 1&10 " and the word
            // for template; other software types show just the fingerprint word.
            tblFingerprint.Text = SystemSettings.SoftwareType == TypeOfSoftware.eIngress ? clsFuncs.PopulateMultilangual("Fingerprint") + " 1&10 "
                + clsFuncs.PopulateMultilangual("Template") : clsFuncs.PopulateMultilangual("Fingerprint");
            tblFaceID.Text = clsFuncs.PopulateMultilangual("Face_ID");
            tblCardID.Text = clsFuncs.PopulateMultilangual("Card_ID");
            tblPhoto.Text = clsFuncs.PopulateMultilangual("Photo");

            grcNo.Header = clsFuncs.PopulateMultilangual("C_No");
            grcUserID.Header = clsFuncs.PopulateMultilangual("User_ID");

            grcUsername.Header = clsFuncs.PopulateMultilangual("Username");
            grcName.Header = clsFuncs.PopulateMultilangual("First_Name");
            grcLastName.Header = clsFuncs.PopulateMultilangual("Last_Name");

            tblReplace.Text = clsFuncs.PopulateMultilangual("Replace_Update");
            tblOnlySelectNewUser.Text = clsFuncs.PopulateMultilangual("Only_New_User");
            tblIssueDate.Text = clsFuncs.PopulateMultilangual("Issue_Date");
            tblReplaceIssue.Text = clsFuncs.PopulateMultilangual("Replace");

            tblGroupRoster.Text = clsFuncs.PopulateMultilangual("Group_Roster");
            tblReplaceGroup.Text = clsFuncs.PopulateMultilangual("Replace");

            tblDepartment.Text = clsFuncs.PopulateMultilangual("Department");
            tblReplaceDept.Text = clsFuncs.PopulateMultilangual("Replace");
        }

        /// <summary>
        /// Rebuilds arrDevice from the transfer list and rebinds listBoxEdit1. Any exception is
        /// logged and swallowed, so the list can end up partly filled.
        /// </summary>
        public void PopulateListBox()
        {
            try
            {
                arrDevice.Clear();

                using (DataTable dt = clsSQL.Device_GetTransferList())
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // Rows of this device type are skipped and never offered for import.
                            if (clsCommon.ToInt(row["idDeviceType"].ToString()) == 11)
                                continue;

                            string sImagePath = string.Empty;

                            // Icon choice: under eWorktime, type 14 gets the single-reader image
                            // and every other type the card reader image. Otherwise types 9 and 6
                            // get the card reader image. The rest get the special image if either
                            // idFacePhotoAccEnable or isSpecialFun is "1", else the normal image.
                            if (SystemSettings.SoftwareType == TypeOfSoftware.eWorktime)
                            {
                                sImagePath = row["idDeviceType"].ToString() != "14" ? "/images/device-card-reader-online-bg.png" : "/images/device-card-reader-one-online-bg.png";
                            }
                            else
                            {
                                if (clsCommon.ToInt(row["idDeviceType"].ToString()) == 9 || clsCommon.ToInt(row["idDeviceType"].ToString()) == 6)
                                {
                                    sImagePath = "/images/device-card-reader-online-bg.png";
                                }
                                else
                                {
                                    sImagePath = (row["idFacePhotoAccEnable"].ToString() != "1" && row["isSpecialFun"].ToString() != "1")
                                                ? "/images/Device-Normal-50x50.png" : "/images/Device-Special-50x50.png";
                                }
                            }

                            // If Device Off Line
                            string sImagePath2 = row["isActive"].ToString() == "0" ? "/images/device-off-line-bg.png" : string.Empty;

                            // ImagePath2 is an overlay that is non-empty only when isActive is
                            // "0". The tooltip is built from the serial/port fields plus the
                            // chosen icon path.
                            arrDevice.Add(new DeviceInfo()
                            {
                                IdDevice = clsCommon.ToInt(row["idDevice"]),
                                IPaddress = row["sIPAddress"].ToString(),
                                DeviceName = row["sDeviceName"].ToString(),
                                ImagePath = sImagePath,
                                ImagePath2 = sImagePath2,
                                ToolTipText = Function.GetConnectionString(row["isSerialComm"].ToString(),
                                row["sComportNo"].ToString(), row["sCommPort"].ToString(), sImagePath),
                                isBold = SystemSettings.SoftwareType == TypeOfSoftware.eWorktime ? FontWeights.Normal : FontWeights.Bold
                            });
                        }
                    }
                }

                // All three ADMS settings must be present; a single blank value keeps the AWDMS
                // device out of the list.
                isAWDMS = !(string.IsNullOrWhiteSpace(MainWindow.gAdmsDomainUrl) || string.IsNullOrWhiteSpace(MainWindow.gAdmsUsername) || string.IsNullOrWhiteSpace(MainWindow.gAdmsPassword));
                if (isAWDMS)
                {
                    var aWDMSDevice = Function.GetAnvizWDMSDevice();
                    // GetAnvizWDMSDevice may return null, and then nothing is added.
                    if (aWDMSDevice != null)
                        arrDevice.Add(aWDMSDevice);
                }

                listBoxEdit1.ItemsSource = arrDevice;
                listBoxEdit1.DisplayMember = "DeviceName";
                listBoxEdit1.ValueMember = "IdDevice";

                // Filled only in the eMobile module, and only when the selected node's Tag id is
                // not "0". For example, Tag {"5","Sales"} gives "Sales", while Tag {"0",...} or
                // any other module gives "".
                txtDepartment.Text = SystemSettings.ModuleName == "eMobile" ? ((object[])MainWindow.selectedNode.Tag)[0].ToString() != "0" ? ((object[])MainWindow.selectedNode.Tag)[1].ToString() : "" : "";

                datIssueDate.DisplayDate(DateTime.Now);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ImportFromDevice.xaml.cs", "PopulateListBox", ex.ToString());
            }
        }
        #endregion

        #region Department
        private void getDepartment()
        {
            // With at most one department there is no choice to make, so the flat combo and the
            // replace-department checkbox are disabled.
            listDepartment = AppLib.Data.Function.List_GetDepartment();
            // If there is no child inside the tree diable combobox and checkbox
            if (listDepartment.Count <= 1)
            {
                cboDeptNoChild.IsEnabled = false;
                chkReplaceDept.IsEnabled = false;
            }
        }

        /// <summary>
        /// Binds the flat combo to listDepartment and selects the given id, which the constructor
        /// takes from the first element of the selected tree node's Tag.
        /// </summary>
        private void SetDefaultDepartmentNoChild(int idDepartment)
        {
            cboDeptNoChild.ItemsSource = listDepartment;
            cboDeptNoChild.DisplayMember = "sDescription";
            cboDeptNoChild.ValueMember = "idDepartment";
            cboDeptNoChild.EditValue = idDepartment;
        }
        #endregion

        /// <summary>
        /// Passing false locks the inputs, blocks clicks on the host window, shows the import log
        /// and hides the option fields. Passing true reverses this and restores the department
        /// picker that matches isHierachyDepartment. Either way the grid selection is then
        /// recomputed.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            GridLHS.IsEnabled = isEnabled;
            gridControl1.IsEnabled = isEnabled;
            chkReplace.IsEnabled = isEnabled;
            chkOnlySelectNewUser.IsEnabled = isEnabled;
            chkReplaceGroup.IsEnabled = isEnabled;
            cboDutyGroup.IsEnabled = isEnabled;
            datIssueDate.IsEnabled = isEnabled;
            chkReplaceIssue.IsEnabled = isEnabled;
            gridWindow.IsHitTestVisible = isEnabled;

            if (isEnabled)
            {
                grpLog.Visibility = Visibility.Hidden;
                groupBox2.Visibility = Visibility.Visible;
                chkReplace.Visibility = Visibility.Visible;
                tblGroupRoster.Visibility = Visibility.Visible;
                cboDutyGroup.Visibility = Visibility.Visible;
                chkReplaceGroup.Visibility = Visibility.Visible;
                tblIssueDate.Visibility = Visibility.Visible;
                datIssueDate.Visibility = Visibility.Visible;
                chkReplaceIssue.Visibility = Visibility.Visible;

                tblDepartment.Visibility = Visibility.Visible;
                chkReplaceDept.Visibility = Visibility.Visible;

                // The department pickers are not simply shown together; only the one that suits
                // the department structure comes back.
                if (isHierachyDepartment)
                {
                    txtDepartment.Visibility = Visibility.Visible;
                    btnDepartment.Visibility = Visibility.Visible;

                    cboDeptNoChild.Visibility = Visibility.Collapsed;
                }
                else
                {
                    txtDepartment.Visibility = Visibility.Collapsed;
                    btnDepartment.Visibility = Visibility.Collapsed;

                    cboDeptNoChild.Visibility = Visibility.Visible;
                }
            }
            else
            {
                grpLog.Visibility = Visibility.Visible;
                groupBox2.Visibility = Visibility.Hidden;
                chkReplace.Visibility = Visibility.Hidden;
                tblGroupRoster.Visibility = Visibility.Hidden;

                cboDutyGroup.Visibility = Visibility.Hidden;
                chkReplaceGroup.Visibility = Visibility.Hidden;
                tblIssueDate.Visibility = Visibility.Hidden;
                datIssueDate.Visibility = Visibility.Hidden;
                chkReplaceIssue.Visibility = Visibility.Hidden;

                tblDepartment.Visibility = Visibility.Hidden;
                txtDepartment.Visibility = Visibility.Hidden;
                cboDeptNoChild.Visibility = Visibility.Hidden;

                btnDepartment.Visibility = Visibility.Hidden;
                chkReplaceDept.Visibility = Visibility.Hidden;
            }

            // Reapplies the "only new users" selection after the view switch, so the grid matches
            // the checkbox again.
            SelectAll(chkOnlySelectNewUser.IsChecked == true);
        }

        #region Select All
        /// <summary>
        /// Writes the checkbox without letting SelectAll run. bb_Chk is cleared right after the
        /// write, so later user clicks behave normally.
        /// </summary>
        private void SetOnlyNewUserChecked(bool sisChecked)
        {
            bb_Chk = true;
            chkOnlySelectNewUser.IsChecked = sisChecked;
            bb_Chk = false;
        }

        /// <summary>
        /// Walks the visible rows by visible index. When isChecked is true, only rows whose
        /// IdEmployee converts to 0 are ticked and every other row is unticked. When it is false,
        /// every row is unticked. Each write is committed at once so the grid's data source holds
        /// the value.
        /// </summary>
        private void SelectAll(bool isChecked)
        {
            if (bb_Chk) return;
            int i = 0;
            try
            {
                for (int j = 0; j <= gridControl1.VisibleRowCount - 1; j++)
                {
                    int bb_GridRowhandle = gridControl1.GetRowHandleByVisibleIndex(j);
                    // A group row ends the whole method, so the rows after it are left as they are
                    // and the header checkbox is not updated.
                    if (gridControl1.IsGroupRowHandle(bb_GridRowhandle)) return;
                    if (isChecked && clsCommon.ToInt(gridControl1.GetCellValue(bb_GridRowhandle, "IdEmployee")) == 0)
                    {
                        i++;
                        gridControl1.SetCellValue(bb_GridRowhandle, "Select", true);
                        gridControl1.View.CommitEditing();
                    }
                    else
                    {
                        gridControl1.SetCellValue(bb_GridRowhandle, "Select", false);
                        gridControl1.View.CommitEditing();
                    }
                }

                // The header is checked only when every visible row was ticked and at least one
                // exists. Example: with 3 visible rows, two of which have IdEmployee 0, i is 2,
                // not 3, so the header stays unchecked.
                if ((i == gridControl1.VisibleRowCount) && (i != 0))
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the selection can be left partly
                // applied.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ImportFromDevice.xaml.cs", "SelectAll", ex.ToString());
            }
        }
        #endregion
    }
}
