/*
 * A WPF user control that finds removable drives, shows the selected drive's contents as a tree,
 * and sets up the pickers and an empty selection table for copying user records. The constructor
 * runs a fixed sequence: it checks the department hierarchy, builds the tree, shows one of two
 * department pickers, fills the combos and drive list, sets the localized labels, and finally
 * stores the progress bar and sets _IsRenderComplete. The tree builder reads the drive path from
 * cboDriveName.Text, and _iStaffProfile selects the staff or visitor layout.
 */
#region
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AppLib.Data;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
#endregion

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ReadFromUSB.xaml
    /// </summary>
    public partial class ReadFromUSB : UserControl
    {

        #region Class Variables
        string _sFileName = string.Empty;
        /// <summary>
        /// Filled in FillCombos_OnFormLoad with two entries, values 0 and 1, whose labels pass
        /// through PopulateMultilangual.
        /// </summary>
        List<ComboBoxCollection> mcomboBoxCollection;
        List<Department> lstDepartment = new List<Department>();
        TreeViewItem Root;
        ProgressBarEdit barProgress;
        int i = 0, j = 0;
        DataTable dtSelected, dtRoster, dtUsers, dtAccessGroup;
        private List<ObjBioTemplate> objBioTemplate;
        Ingressus.Ingressus objIngress;
        private class_ZKUSB_Management objLiveCapture;
        /// <summary>
        /// Starts true but is overwritten in the constructor before any use.
        /// </summary>
        private bool IsDepartmentHaveSubChild = true;
        /// <summary>
        /// Stays false while the constructor runs and becomes true only as its last step.
        /// </summary>
        bool _IsRenderComplete = false;
        /// <summary>
        /// 0 selects the staff tree layout; any other value selects the visitor layout.
        /// </summary>
        int _iStaffProfile = 0;
        #endregion

        #region "Constructors"

        /// <summary>
        /// Each step below writes controls or fields that later steps or handlers read, so the
        /// order matters.
        /// </summary>
        public ReadFromUSB(ProgressBarEdit progressBarUser)
        {
            InitializeComponent();

            IsDepartmentHaveSubChild = AppLib.Data.Function.IsDepartmentHaveSubChild();

            // Runs before FillCombos_OnFormLoad, so getDriveList has not yet filled cboDriveName
            // when the first tree is built.
            BuildTreeView_USB_ObjBioTemplate(_iStaffProfile);

            // With sub-departments, the text box and button are shown; otherwise the flat combo is
            // shown and the department grid is filled at once.
            if (IsDepartmentHaveSubChild)
            {
                txtDepartment.Visibility = Visibility.Visible;
                btnDepartment.Visibility = Visibility.Visible;
                cboDeptNoChild.Visibility = Visibility.Collapsed;
                // The checkbox margin differs by 35 between the two layouts (315 versus 280).
                chkReplaceDept.Margin = new Thickness(315, 0, 0, 0);
            }
            else
            {
                txtDepartment.Visibility = Visibility.Collapsed;
                btnDepartment.Visibility = Visibility.Collapsed;
                cboDeptNoChild.Visibility = Visibility.Visible;
                chkReplaceDept.Margin = new Thickness(280, 0, 0, 0);
                // Expects MainWindow.selectedNode.Tag to be an object array; its first element is
                // turned into a string and then into an int before being passed on.
                PopulateDepartmentGrid(AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()));
            }

            FillCombos_OnFormLoad();
            FillMultilanguages();
            // Assigned only after the fill steps, so none of them uses barProgress.
            barProgress = progressBarUser;
            _IsRenderComplete = true;
        }

        /// <summary>
        /// Every label passes through PopulateMultilangual; the face-photo column header joins two
        /// translated words with a space.
        /// </summary>
        private void FillMultilanguages()
        {
            tblUSB.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strUSBSelectDrive) + @" :";
            btn.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strRefresh);
            tblUSBPath.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strSelectPath) + @" :";
            btnUSBPath.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strExport);
            groupBox1.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strTreeViewData);
            grcNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strNo);
            grcUserID.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strUserID);
            grcUsername.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strName);
            grcPassword.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strPassword);
            grcPrivilege.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strPrivilege);
            grcCardNum.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strCardNumber);
            grcFP.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strFP);
            grcFP10.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strFP10);
            grcFace.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strFace);
            grcPhoto.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strPhoto1);
            grcFacePhoto.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strFace) + " " + AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strPhoto1);
            grcPalm.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strPalm);
            tblIssueDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strIssueDate);
            tblReplaceIssue.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strOverrideExistingData);
            tblDepartment.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strDepartment);
            tblReplaceDept.Text= AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strOverrideExistingData);
            tblGroupRoster.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strGroupofDutyRoster);
            tblReplaceGroup.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strOverrideExistingData);
            tblBlackTerminal.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strBlackTerminal);
            tblColorTerminal.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strColorTerminal);
            gbDeviceType.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strDeviceType);
            tblUserID.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.IngressLib.LanguageFile.strUserID);
        }

        /// <summary>
        /// If any step throws, the later steps are skipped and the error is logged, so the combos
        /// or dtSelected may be left partly set up.
        /// </summary>
        private void FillCombos_OnFormLoad()
        {
            try
            {
                cboGroupDutyRoster.ItemsSource = clsFuncs.List_GetAllRoster();
                cboGroupDutyRoster.DisplayMember = "sName";
                // The roster combo shows sName and returns iGroupRosterID; index 0 selects the
                // first roster by default.
                cboGroupDutyRoster.ValueMember = "iGroupRosterID";
                cboGroupDutyRoster.SelectedIndex = 0;

                mcomboBoxCollection = new List<ComboBoxCollection>();
                mcomboBoxCollection.Add(new ComboBoxCollection() { iValue = 0, sValue = clsFuncs.PopulateMultilangual("Black & White") });
                mcomboBoxCollection.Add(new ComboBoxCollection() { iValue = 1, sValue = clsFuncs.PopulateMultilangual("Color") });

                getDriveList();

                // Defines the grid's row schema: bSelected is bool, while the b-prefixed bFP,
                // bFace and bIsPalm columns are int.
                dtSelected = new DataTable();
                dtSelected.Columns.Add("iRow", typeof(int));
                dtSelected.Columns.Add("bSelected", typeof(bool));
                dtSelected.Columns.Add("sUserID", typeof(string));
                dtSelected.Columns.Add("sName", typeof(string));
                dtSelected.Columns.Add("sPassword", typeof(string));
                dtSelected.Columns.Add("iPrivilege", typeof(int));
                dtSelected.Columns.Add("sCardNum", typeof(string));
                dtSelected.Columns.Add("bFP", typeof(int));
                dtSelected.Columns.Add("bFace", typeof(int));
                dtSelected.Columns.Add("bIsPalm", typeof(int));

                // set default date
                datIssueDate.DisplayDate(DateTime.Now);

                // Items are appended, not replaced; index 0 makes "EmpNo" the default.
                cboUserID.Items.Add("EmpNo");
                cboUserID.Items.Add("Card Number");
                cboUserID.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ReadFromUSB", "FillCombos_OnFormLoad", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch and adds only drives of type Removable, each as its root
        /// path such as "E:\". Any exception is swallowed, which can leave the list partly filled.
        /// </summary>
        private void getDriveList()
        {
            try
            {
                cboDriveName.Items.Clear();
                DriveInfo[] allDrives = DriveInfo.GetDrives();

                foreach (DriveInfo d in allDrives)
                {
                    if (d.DriveType == DriveType.Removable)
                    {
                        cboDriveName.Items.Add(d.RootDirectory.ToString());
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the whole tree before either layout adds nodes, so a rebuild never duplicates
        /// entries.
        /// </summary>
        private void BuildTreeView_USB_ObjBioTemplate(int iStaffProfile)
        {
            USBTreeView.Items.Clear();
            if (iStaffProfile==0)
                BuildTreeView_USB_ObjBioTemplate_Staff();
            else
                BuildTreeView_USB_ObjBioTemplate_Visitor();
        }

        /// <summary>
        /// Builds one root node with three kinds of children, told apart by the first element of
        /// each Tag: 0 for the root, 1 for data folders, and 2 for the top-level Test.txt and
        /// Visitor.txt files. Each kind is collected into a comma-joined string, the trailing comma
        /// is trimmed, and the string is split back into nodes.
        /// </summary>
        private void BuildTreeView_USB_ObjBioTemplate_Staff()
        {
            // Despite its name, _ContentForFileJpg collects the Visitor.txt entries.
            string _ContentDir = string.Empty, _ContentForFileTxt = string.Empty, _ContentForFileJpg = string.Empty;

            try
            {               
                //Create main tree node
                TreeViewItem mnu = clsCommon.CreateMenuItem(@"USB Drive (" +
                            cboDriveName.Text.Trim().Remove(cboDriveName.Text.ToString().Length - 1) + @")", "/Images/icon-usb.png", false, false);
                // The root's Tag is type 0 with an empty relative path.
                mnu.Tag = new object[] { 0, "" };

                USBTreeView.ItemContainerStyle = FindResource("TreeViewItemStyle_yellow") as Style;
                USBTreeView.Items.Add(mnu);

                //Get subdirectories list 
                string[] _directories = System.IO.Directory.GetDirectories(cboDriveName.Text.Trim());
                foreach (string directory in _directories)
                {
                    // The match is a substring test on the full path, so "E:\OldLocalData" is kept
                    // as well. Removing the drive-text length turns "E:\LocalData" into
                    // "LocalData".
                    if (directory.Contains("LocalData") || directory.Contains("GlobalData"))
                        _ContentDir = _ContentDir + directory.Remove(0, cboDriveName.Text.ToString().Trim().Length) + @",";
                }

                // Trims the trailing comma, e.g. "LocalData,GlobalData," becomes
                // "LocalData,GlobalData", so Split yields no empty last item.
                _ContentDir = (_ContentDir != string.Empty ? _ContentDir.Remove(_ContentDir.Length - 1) : _ContentDir);

                //set sub directory
                if (!string.IsNullOrEmpty(_ContentDir))
                {
                    string[] _forContentDir = _ContentDir.Split(',');
                    foreach (var _item in _forContentDir)
                    {
                        TreeViewItem sub = clsCommon.CreateMenuItem(_item, "/Images/folder.png", false, false);
                        // Folder nodes are type 1 and carry their path relative to the drive root.
                        sub.Tag = new object[] { 1, _item };
                        mnu.Items.Add(sub);
                    }
                }

                //Text file 
                string[] _filestxt = System.IO.Directory.GetFiles(cboDriveName.Text.Trim(), "Test.txt");
                // GetFiles searches only the drive's top folder with a fixed pattern, so the
                // Contains check passes for every returned path.
                foreach (var file in _filestxt)
                {
                    if (file.Contains("Test.txt"))
                        _ContentForFileTxt = _ContentForFileTxt + file.Remove(0, cboDriveName.Text.ToString().Trim().Length) + @",";
                }
                _ContentForFileTxt = (_ContentForFileTxt != string.Empty ? _ContentForFileTxt.Remove(_ContentForFileTxt.Length - 1) : _ContentForFileTxt);

                if (!string.IsNullOrEmpty(_ContentForFileTxt))
                {
                    string[] _fileTxt = _ContentForFileTxt.Split(',');
                    foreach (var _item in _fileTxt)
                    {
                        TreeViewItem sub = clsCommon.CreateMenuItem(_item, "/Images/staffcopy.png", false, false);
                        // File nodes are type 2; Visitor.txt nodes below use the same code and
                        // differ only in their icon.
                        sub.Tag = new object[] { 2, _item };
                        mnu.Items.Add(sub);
                    }
                }

                string[] _files_txtFile = System.IO.Directory.GetFiles(cboDriveName.Text.Trim(), "Visitor.txt");
                foreach (var file in _files_txtFile)
                {
                    if (file.Contains("Visitor.txt"))
                        _ContentForFileJpg = _ContentForFileJpg + file.Remove(0, cboDriveName.Text.ToString().Trim().Length) + @",";
                }
                _ContentForFileJpg = (_ContentForFileJpg != string.Empty ? _ContentForFileJpg.Remove(_ContentForFileJpg.Length - 1) : _ContentForFileJpg);

                if (!string.IsNullOrEmpty(_ContentForFileJpg))
                {
                    string[] _fileJpg = _ContentForFileJpg.Split(',');
                    foreach (var _item in _fileJpg)
                    {
                        TreeViewItem sub = clsCommon.CreateMenuItem(_item, "/Images/visitorcopy.png", false, false);
                        sub.Tag = new object[] { 2, _item };
                        mnu.Items.Add(sub);
                    }
                }

                // The bold style applies to the root's child containers; the root is expanded and
                // selected so its children show at once.
                mnu.ItemContainerStyle = FindResource("TreeViewItemStyle_BoldLabel") as Style;
                mnu.IsExpanded = true;
                mnu.IsSelected = true;

                // The "USB drive is empty." message appears only when no matching folder and
                // neither text file was found; other content on the drive is ignored.
                if (string.IsNullOrEmpty(_ContentForFileTxt) && string.IsNullOrEmpty(_ContentDir) && string.IsNullOrEmpty(_ContentForFileJpg))
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("USB drive is empty."), AppLib.IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                // The log entry names BuildTreeView_USB_ObjBioTemplate rather than the _Staff
                // variant, and any nodes added before the exception stay in the tree.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ReadFromUSB", "BuildTreeView_USB_ObjBioTemplate", ex.ToString());
            }
        }
        #endregion
    }
}
