/*
 * Edits one user's profile against a local SQLite store. Static loaders read v_User and related
 * tables into pnlUserList.list_pnlUser, into the controls reached through pnlUserInfo, and into
 * LocalDictionary "current" fields. Handlers write edits back: the profile button sends one UPDATE
 * over the User row, the access-group and card handlers rebuild their grids from query results,
 * and the roster handlers upsert DateTimeRecord, ScheduleData and DepartmentShiftDetails rows
 * keyed by a date string and a user ID. Much of this state is static and shared. The save path
 * reads LocalDictionary.currentPrivilege and UserGridUpdateDR finds its user through
 * LocalDictionary.currentUserID, so LoadUserInfo has to fill those fields before either can act on
 * the right user.
 */
using AppLib;
using AppLib.Data;
using DevExpress.Xpf.Editors;
using Ingress.Model;
using Ingress.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using static Ingress.IngressOleDB;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        #region Layout
        /// <summary>
        /// Set to this at the start of InitializeComponent, so it holds a typed reference to the
        /// panel itself.
        /// </summary>
        internal pnlUser pnl;
        /// <summary>
        /// Each layout field creates its control in its initializer, so every control already
        /// exists by the time InitializeComponent subscribes to its events. Nothing in this file
        /// adds these controls to a parent element.
        /// </summary>
        internal ScrollViewer scrollViewer = new ScrollViewer();
        internal GroupBox groupBox1 = new GroupBox();
        /// <summary>
        /// Has an EditValueChanged handler. LoadUserInfo sets the Source of the same-named editor
        /// on pnlUserInfo from the stored image bytes.
        /// </summary>
        internal ImageEdit imgProfile = new ImageEdit();
        internal TextBlock lblAsterixID = new TextBlock();
        internal TextBlock tblUserID = new TextBlock();
        internal TextBlock tblEmployeeID = new TextBlock();
        internal TextBlock tblID = new TextBlock();
        internal TextEdit txtUserID = new TextEdit();
        internal TextEdit txtEmployeeID = new TextEdit();
        internal TextEdit txtID = new TextEdit();
        internal ColumnDefinition cdfDept = new ColumnDefinition();
        internal TextBlock tblName = new TextBlock();
        internal TextBlock tblLName = new TextBlock();
        internal TextBlock tblDepartment = new TextBlock();
        internal TextEdit txtName = new TextEdit();
        internal TextEdit txtLName = new TextEdit();
        internal TextEdit txtDepartment = new TextEdit();
        internal Button btnOpenTreeView = new Button();
        internal ComboBoxEdit cboDeptNoChild = new ComboBoxEdit();
        internal TextBlock tblDOB = new TextBlock();
        internal TextBlock tblGender = new TextBlock();
        internal TextBlock tblPayType = new TextBlock();
        internal TextBlock tblPayRate = new TextBlock();
        internal FarsiDateControl datDOB = new FarsiDateControl();
        internal ComboBoxEdit cboGender = new ComboBoxEdit();
        internal ComboBoxEdit cboPayType = new ComboBoxEdit();
        internal TextEdit txtPayRate = new TextEdit();
        internal ColumnDefinition cdfDesignation_1 = new ColumnDefinition();
        internal ColumnDefinition cdfDesignation_2 = new ColumnDefinition();
        internal ColumnDefinition cdfEmail_1 = new ColumnDefinition();
        internal ColumnDefinition cdfEmail_2 = new ColumnDefinition();
        internal ColumnDefinition cdfPhone_1 = new ColumnDefinition();
        internal ColumnDefinition cdfPhone_2 = new ColumnDefinition();
        internal ColumnDefinition cdfPayClass_1 = new ColumnDefinition();
        internal ColumnDefinition cdfPayClass_2 = new ColumnDefinition();
        internal TextBlock tblDesignation = new TextBlock();
        internal TextBlock tblEmail = new TextBlock();
        internal TextBlock tblPhone = new TextBlock();
        internal TextBlock tblPayClass = new TextBlock();
        internal ComboBoxEdit cboDesignation = new ComboBoxEdit();
        internal TextEdit txtEmail = new TextEdit();
        internal TextEdit txtPhone = new TextEdit();
        internal ComboBoxEdit cboPayClass = new ComboBoxEdit();
        internal Button btnEditPayClass = new Button();
        internal ColumnDefinition cdfProfile = new ColumnDefinition();
        internal TextBlock tblAddress = new TextBlock();
        internal TextBlock tblAsterixGroup = new TextBlock();
        internal TextBlock tblRoster = new TextBlock();
        internal ComboBoxEdit cboRoster = new ComboBoxEdit();
        internal TextEdit txtAddress = new TextEdit();
        internal Button btnProfileDetails = new Button();
        internal DevExpress.Xpf.Core.DXTabControl dXTabControl1 = new DevExpress.Xpf.Core.DXTabControl();
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem1 = new DevExpress.Xpf.Core.DXTabItem();
        internal TextBlock tblAsterixName = new TextBlock();
        internal TextBlock tblUsername = new TextBlock();
        internal TextBlock tblPassword = new TextBlock();
        internal TextEdit txtUsername = new TextEdit();
        internal PasswordBoxEdit txtPassword = new PasswordBoxEdit();
        internal TextBlock tblPrivilege = new TextBlock();
        internal TextBlock tblIssueDate = new TextBlock();
        internal ComboBoxEdit cboPrivilege = new ComboBoxEdit();
        internal FarsiDateControl datIssue = new FarsiDateControl();
        internal TextBlock tblSuspended = new TextBlock();
        internal TextBlock tblExpiryDate = new TextBlock();
        internal CheckEdit chkSuspended = new CheckEdit();
        internal FarsiDateControl datExpiry = new FarsiDateControl();
        internal TextBlock tblVerifyType = new TextBlock();
        internal TextBlock tblCard = new TextBlock();
        internal ComboBoxEdit cboVerifyType = new ComboBoxEdit();
        internal TextEdit txtCard = new TextEdit();
        internal DevExpress.Xpf.Core.SimpleButton btnCardQR = new DevExpress.Xpf.Core.SimpleButton();
        internal TextBlock tblFP9 = new TextBlock();
        internal TextBlock tblFace = new TextBlock();
        internal TextEdit txtFP9 = new TextEdit();
        internal TextEdit txtFace = new TextEdit();
        internal DevExpress.Xpf.Core.DXTabItem dxTabItem11 = new DevExpress.Xpf.Core.DXTabItem();
        internal TextBlock tblNationality = new TextBlock();
        internal TextBlock tblMaritalStatus = new TextBlock();
        internal ComboBoxEdit cboNationality = new ComboBoxEdit();
        internal ComboBoxEdit cboMaritalStatus = new ComboBoxEdit();
        internal TextBlock tblReligion = new TextBlock();
        internal TextBlock tblRace = new TextBlock();
        internal ComboBoxEdit cboReligion = new ComboBoxEdit();
        internal ComboBoxEdit cboRace = new ComboBoxEdit();
        internal TextBlock tblEmergencyName = new TextBlock();
        internal TextBlock tblEmergencyContact = new TextBlock();
        internal TextEdit txtEmergencyName = new TextEdit();
        internal TextEdit txtEmergencyContact = new TextEdit();
        internal TextBlock tblEmergencyRelation = new TextBlock();
        internal TextEdit txtEmergencyRelation = new TextEdit();
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem2 = new DevExpress.Xpf.Core.DXTabItem();
        internal DevExpress.Xpf.Core.DXTabControl dXTabControl2 = new DevExpress.Xpf.Core.DXTabControl();
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem8 = new DevExpress.Xpf.Core.DXTabItem();
        /// <summary>
        /// Grid for the first template set. btnRegister_Click and btnRemove_Click pass
        /// pnlUserInfo.gridControlfp9 by ref to pnlUserFuncs. btnFaceRemove_Click clears the groups
        /// of that same grid and hands it to UserRepo.DeleteFace.
        /// </summary>
        internal DevExpress.Xpf.Grid.GridControl gridControlfp9 = new DevExpress.Xpf.Grid.GridControl();
        internal DevExpress.Xpf.Grid.GridColumn grcIndexfp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate1fp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate2fp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate3fp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate4fp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate5fp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate6fp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate7fp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate8fp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate9fp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate10fp9 = new DevExpress.Xpf.Grid.GridColumn();
        internal Button btnRegister = new Button();
        internal Button btnRemove = new Button();
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem9 = new DevExpress.Xpf.Core.DXTabItem();
        /// <summary>
        /// Grid for the second template set. It goes through the same pnlUserFuncs calls as
        /// gridControlfp9, via btnRegisterFP10 and btnRemoveFP10, and the face removal does not
        /// touch it.
        /// </summary>
        internal DevExpress.Xpf.Grid.GridControl gridControlfp10 = new DevExpress.Xpf.Grid.GridControl();
        internal DevExpress.Xpf.Grid.GridColumn grcIndexfp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate1fp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate2fp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate3fp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate4fp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate5fp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate6fp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate7fp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate8fp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate9fp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTemplate10fp10 = new DevExpress.Xpf.Grid.GridColumn();
        internal Button btnRegisterFP10 = new Button();
        internal Button btnRemoveFP10 = new Button();
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem4 = new DevExpress.Xpf.Core.DXTabItem();
        /// <summary>
        /// Card grid. Its double-click handler is empty, and its cell text goes through
        /// gridControl_CustomColumnDisplayText, which changes only a column whose FieldName is
        /// Phone.
        /// </summary>
        internal DevExpress.Xpf.Grid.GridControl gridControl1 = new DevExpress.Xpf.Grid.GridControl();
        internal DevExpress.Xpf.Grid.GridColumn Select = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcCardNo = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcIDCardLog = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcIssueDate = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcValueIssueDate = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcCardCardNo = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcRemarks = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcStatus = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.TableView tableViewCard = new DevExpress.Xpf.Grid.TableView();
        internal Button btnCardAdd = new Button();
        internal Button btnCardEdit = new Button();
        internal Button btnCardDelete = new Button();
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem5 = new DevExpress.Xpf.Core.DXTabItem();
        internal TextBlock tblAccessGroup = new TextBlock();
        internal ComboBoxEdit cboAccessGroup = new ComboBoxEdit();
        /// <summary>
        /// cboAccessGroup_EditValueChanged fills this grid with one DataControlItem per
        /// door-group/time-set/holiday entry of the chosen group, and sets ItemsSource to null when
        /// no group is selected.
        /// </summary>
        internal DevExpress.Xpf.Grid.GridControl gridControlAccess = new DevExpress.Xpf.Grid.GridControl();
        internal DevExpress.Xpf.Grid.GridColumn grcNo = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcDoor = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTimeSet = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcHoliday = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.TableView tableView1 = new DevExpress.Xpf.Grid.TableView();
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem6 = new DevExpress.Xpf.Core.DXTabItem();
        /// <summary>
        /// Roster grid with several handlers. MouseDown toggles its selection mode, KeyDown and
        /// KeyUp clear and then persist schedule cells, MouseLeftButtonDown fills the attendance
        /// editors, and Loaded and SizeChanged keep the table view's extent width equal to the
        /// grid's width.
        /// </summary>
        internal DevExpress.Xpf.Grid.GridControl gridSche = new DevExpress.Xpf.Grid.GridControl();
        internal DevExpress.Xpf.Grid.GridColumn grcOne = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcTwo = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcThree = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcFour = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcFive = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcSix = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcSeven = new DevExpress.Xpf.Grid.GridColumn();
        /// <summary>
        /// The FocusedCell and SelectedCells of this view drive every schedule write below:
        /// KeyDown, KeyUp, UpdateDR and gd_MouseDoubleClick. UpdateDR reads them even when it is
        /// handed a different grid.
        /// </summary>
        internal DevExpress.Xpf.Grid.TableView tableViewSche = new DevExpress.Xpf.Grid.TableView();
        /// <summary>
        /// Acts as a clickable button: its MouseLeftButtonDown checks that a month is selected and
        /// then runs the month change and roster refresh.
        /// </summary>
        internal Image imgPreviousMonth = new Image();
        internal ComboBoxEdit cboRosterMonth = new ComboBoxEdit();
        internal TextBlock tblYear = new TextBlock();
        internal Image imgNextMonth = new Image();
        internal TextBlock tblAttendanceDate = new TextBlock();
        internal TextBlock tblAttendanceSchedule = new TextBlock();
        internal TextBlock tblAttendanceDayType = new TextBlock();
        internal TextBlock tblAttendanceLeaveType = new TextBlock();
        internal TextBlock tblAttendanceLeaveHour = new TextBlock();
        internal TextEdit txtAttendanceDate = new TextEdit();
        /// <summary>
        /// Of the three schedule combos, only the first, reached through pnlUserInfo, is read by
        /// btnAttendanceSet_Click and written by gridSche_MouseLeftButtonDown.
        /// </summary>
        internal ComboBoxEdit cboAttendanceSchedule1 = new ComboBoxEdit();
        internal ComboBoxEdit cboAttendanceSchedule2 = new ComboBoxEdit();
        internal ComboBoxEdit cboAttendanceSchedule3 = new ComboBoxEdit();
        internal ComboBoxEdit cboAttendanceDaytype = new ComboBoxEdit();
        internal ComboBoxEdit cboAttendanceLeaveType = new ComboBoxEdit();
        /// <summary>
        /// Its Visibility is used as state, not only for display.
        /// cboAttendanceLeaveType_EditValueChanged switches it between Visible and Hidden, and
        /// btnAttendanceSet_Click branches on exactly those two values to choose the leave data.
        /// </summary>
        internal TextEdit txtLeaveHour = new TextEdit();
        internal Button btnAttendanceSet = new Button();
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem7 = new DevExpress.Xpf.Core.DXTabItem();
        internal TextBlock lblPeriod = new TextBlock();
        internal ComboBoxEdit cboDate = new ComboBoxEdit();
        internal Label label2 = new Label();
        internal FarsiDateControl datStart = new FarsiDateControl();
        internal TextEdit txtStartTime = new TextEdit();
        internal FarsiDateControl datEnd = new FarsiDateControl();
        internal TextEdit txtEndTime = new TextEdit();
        internal Button btnSearch = new Button();
        internal DevExpress.Xpf.Grid.GridControl gridControlLog = new DevExpress.Xpf.Grid.GridControl();
        internal DevExpress.Xpf.Grid.GridColumn grcCheckTime = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcDeviceName = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcDoorName = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcVerifyType = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Grid.GridColumn grcWorkCode = new DevExpress.Xpf.Grid.GridColumn();
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem10 = new DevExpress.Xpf.Core.DXTabItem();
        internal ColumnDefinition gc0 = new ColumnDefinition();
        internal ColumnDefinition gc1 = new ColumnDefinition();
        internal ColumnDefinition gc2 = new ColumnDefinition();
        internal ColumnDefinition gc3 = new ColumnDefinition();
        internal ColumnDefinition gc4 = new ColumnDefinition();
        internal ColumnDefinition gc5 = new ColumnDefinition();
        internal ColumnDefinition gc6 = new ColumnDefinition();
        internal TextBlock tbl1 = new TextBlock();
        internal TextBlock tbl2 = new TextBlock();
        internal TextBlock tbl3 = new TextBlock();
        internal TextBlock tbl4 = new TextBlock();
        internal TextBlock tbl5 = new TextBlock();
        internal TextEdit txt1 = new TextEdit();
        internal ComboBoxEdit cbo1 = new ComboBoxEdit();
        internal CheckEdit chk1 = new CheckEdit();
        internal FarsiDateControl dat1 = new FarsiDateControl();
        internal TextEdit txt2 = new TextEdit();
        internal ComboBoxEdit cbo2 = new ComboBoxEdit();
        internal CheckEdit chk2 = new CheckEdit();
        internal FarsiDateControl dat2 = new FarsiDateControl();
        internal TextEdit txt3 = new TextEdit();
        internal ComboBoxEdit cbo3 = new ComboBoxEdit();
        internal CheckEdit chk3 = new CheckEdit();
        internal FarsiDateControl dat3 = new FarsiDateControl();
        internal TextEdit txt4 = new TextEdit();
        internal ComboBoxEdit cbo4 = new ComboBoxEdit();
        internal CheckEdit chk4 = new CheckEdit();
        internal FarsiDateControl dat4 = new FarsiDateControl();
        internal TextEdit txt5 = new TextEdit();
        internal ComboBoxEdit cbo5 = new ComboBoxEdit();
        internal CheckEdit chk5 = new CheckEdit();
        internal FarsiDateControl dat5 = new FarsiDateControl();
        internal TextBlock tbl6 = new TextBlock();
        internal TextBlock tbl7 = new TextBlock();
        internal TextBlock tbl8 = new TextBlock();
        internal TextBlock tbl9 = new TextBlock();
        internal TextBlock tbl10 = new TextBlock();
        internal TextEdit txt6 = new TextEdit();
        internal ComboBoxEdit cbo6 = new ComboBoxEdit();
        internal CheckEdit chk6 = new CheckEdit();
        internal FarsiDateControl dat6 = new FarsiDateControl();
        internal TextEdit txt7 = new TextEdit();
        internal ComboBoxEdit cbo7 = new ComboBoxEdit();
        internal CheckEdit chk7 = new CheckEdit();
        internal FarsiDateControl dat7 = new FarsiDateControl();
        internal TextEdit txt8 = new TextEdit();
        internal ComboBoxEdit cbo8 = new ComboBoxEdit();
        internal CheckEdit chk8 = new CheckEdit();
        internal FarsiDateControl dat8 = new FarsiDateControl();
        internal TextEdit txt9 = new TextEdit();
        internal ComboBoxEdit cbo9 = new ComboBoxEdit();
        internal CheckEdit chk9 = new CheckEdit();
        internal FarsiDateControl dat9 = new FarsiDateControl();
        internal TextEdit txt10 = new TextEdit();
        internal ComboBoxEdit cbo10 = new ComboBoxEdit();
        internal CheckEdit chk10 = new CheckEdit();
        internal FarsiDateControl dat10 = new FarsiDateControl();
        internal TextBlock tblRemark = new TextBlock();
        internal TextEdit txtRemark = new TextEdit();
        internal ProgressBarEdit barProgress = new ProgressBarEdit();
        internal Button btnEdit = new Button();
        internal Button btnApply = new Button();
        internal Button btnCancel = new Button();

        /// <summary>
        /// Assigns pnl and subscribes every event handler; it places no controls into a layout.
        /// Calling it a second time would subscribe each handler again, so every event would then
        /// run its handler twice. gridSche gets both a MouseDown and a MouseLeftButtonDown handler,
        /// so a left click runs both. gridControl1 and gridControlAccess share
        /// gridControl_CustomColumnDisplayText, so the phone formatting applies to both grids.
        /// </summary>
        private void InitializeComponent()
        {
            pnl = this;

            imgProfile.EditValueChanged += imgProfile_EditValueChanged;
            btnOpenTreeView.Click += btnOpenTreeView_Click;
            cboDeptNoChild.SelectedIndexChanged += cboDeptNoChild_SelectedIndexChanged;
            cboPayClass.SelectedIndexChanged += cboPayClass_SelectedIndexChanged;
            btnEditPayClass.Click += btnEditPayClass_Click;
            btnProfileDetails.Click += btnProfileDetails_Click;
            dXTabControl1.SelectionChanged += dXTabControl1_SelectionChanged;
            dXTabControl1.SelectionChanging += dXTabControl1_SelectionChanging;
            chkSuspended.Checked += chkSuspended_Checked;
            chkSuspended.Unchecked += chkSuspended_Unchecked;
            btnCardQR.Click += btnCardQR_Click;
            dXTabControl2.SelectionChanged += dXTabControl2_SelectionChanged;
            btnRegister.Click += btnRegister_Click;
            btnRemove.Click += btnRemove_Click;
            btnRegisterFP10.Click += btnRegisterFP10_Click;
            btnRemoveFP10.Click += btnRemoveFP10_Click;

            gridSche.MouseDown += gridSche_MouseDown;
            gridSche.KeyDown += gridSche_KeyDown;
            gridSche.KeyUp += gridSche_KeyUp;
            gridControl1.MouseDoubleClick += gridControl1_MouseDoubleClick;
            gridControl1.CustomColumnDisplayText += gridControl_CustomColumnDisplayText;

            btnCardAdd.Click += btnCardAdd_Click;
            btnCardEdit.Click += btnCardEdit_Click;
            btnCardDelete.Click += btnCardDelete_Click;
            cboAccessGroup.EditValueChanged += cboAccessGroup_EditValueChanged;
            gridControlAccess.CustomColumnDisplayText += gridControl_CustomColumnDisplayText;

            gridSche.MouseLeftButtonDown += gridSche_MouseLeftButtonDown;
            gridSche.Loaded += gridSche_Loaded;
            gridSche.SizeChanged += gridSche_SizeChanged;

            imgPreviousMonth.MouseLeftButtonDown += imgPreviousMonth_MouseLeftButtonDown;
            cboRosterMonth.PopupClosed += cboRosterMonth_PopupClosed;
            imgNextMonth.MouseLeftButtonDown += imgNextMonth_MouseLeftButtonDown;
            cboAttendanceLeaveType.EditValueChanged += cboAttendanceLeaveType_EditValueChanged;
            btnAttendanceSet.Click += btnAttendanceSet_Click;
            cboDate.EditValueChanged += cboDate_EditValueChanged;
            btnSearch.Click += btnSearch_Click;
            btnEdit.Click += btnEdit_Click;
            btnApply.Click += btnApply_Click;
            btnCancel.Click += btnCancel_Click;
        }
        #endregion

        #region Read/Write FP or Face Device
        /// <summary>
        /// These device-related values are static, so a single copy is shared by every pnlUser
        /// instance rather than held per panel.
        /// </summary>
        public static int user_iMachineNumber = 1;
        public static int user_idwErrorCode = 0;
        public static string user_sdwEnrollNumber = "";
        public static string user_sName = "";
        public static string user_sPassword = "";
        public static int user_iPrivilege = 0;
        public static bool user_bEnabled = false;

        /// <summary>
        /// Static like the fields above: a change made through any instance is seen by all of them.
        /// </summary>
        public static int user_iFlag = 1;
        public static int user_iFaceIndex = 50;   //only one type of value
        public static int user_iTmpLength = 0;
        #endregion

        /// <summary>
        /// Collapses child2 to a width of 0 pixels when width is below 450, and otherwise leaves
        /// every column untouched. Nothing restores the old width, so a column collapsed while the
        /// window was narrow stays collapsed after it widens. Example: at an ActualWidth of 420 the
        /// SizeChanged handler sets cdfDesignation_1, cdfEmail_2, cdfPhone_2, cdfPayClass_2 and
        /// cdfProfile to 0; at 800 none of them changes.
        /// </summary>
        private void cdfAdjust(ColumnDefinition child1, ColumnDefinition child2, double width, double width2)
        {
            if (width < 450)
            {
                child2.Width = new GridLength(0, GridUnitType.Pixel);
            }
        }

        #region User List
        /// <summary>
        /// Rebuilds the shared user list from non-deleted v_User rows, then the template list from
        /// LocalDictionary.ListTemplate, then the ID cache. Any exception is logged by its message
        /// only, and the lists keep whatever state they reached before the failing step.
        /// </summary>
        public static void LoadUserList()
        {
            try
            {
                // The IsDeleted = 0 filter keeps soft-deleted users out of the list and therefore
                // out of LocalDictionary.list_userID as well.
                List<User> users = sqLite.GetResults<User>("SELECT * FROM v_User WHERE IsDeleted = 0 ");
                // list_pnlUser is passed by ref, so LoadUser_List can replace the list object
                // itself and not only its contents.
                pnlUserList.LoadUser_List(ref pnlUserList.list_pnlUser, users);
                pnlTemplateList.LoadLogTemplate_List(ref pnlTemplateList.list_pnlTemplate, LocalDictionary.ListTemplate);
                // Must run after LoadUser_List, because it projects IDs from the list that call
                // has just rebuilt.
                LoadIDList();
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Replaces LocalDictionary.list_userID with a new list holding the UserID of every entry
        /// in pnlUserList.list_pnlUser, in the same order. An empty user list gives an empty ID
        /// list. A null user list makes the LINQ Select throw ArgumentNullException, which is
        /// logged, and the old ID list stays.
        /// </summary>
        public static void LoadIDList()
        {
            try
            {
                List<string> list_userID = pnlUserList.list_pnlUser.Select(x => x.UserID).ToList();
                LocalDictionary.list_userID = list_userID;
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }
        #endregion
        #region User Profile
        /// <summary>
        /// Asks for an ID through a modal pinDialog and checks whether a non-deleted User row with
        /// that ID exists. If none does, it runs the six UserRepo loaders for that ID and enables
        /// the parent panel for editing. If the ID exists it only shows a notice. An empty entry
        /// gets a prompt. Casting the nullable ShowDialog result to bool throws when it is null,
        /// and the catch logs that.
        /// </summary>
        private void GetUserID()
        {
            try
            {
                pinDialog userID = new pinDialog("User ID");
                // ShowDialog blocks until the dialog closes; only an explicit true result goes on
                // to read inputData.
                if ((bool)userID.ShowDialog())
                {
                    if (userID.inputData.Text != "" && userID.inputData.Text != null)
                    {
                        string user_ID = userID.inputData.Text;

                        // The existence query and all six loader calls run inside this using
                        // block, so the Transaction is disposed only after the last loader
                        // returns.
                        using (var t = new Transaction())
                        {
                            List<User> user_data = t.SQLite.GetResults<User>("SELECT * FROM User WHERE UserID = @UserID AND IsDeleted = 0", new SQLiteParameter("@UserID", user_ID));

                            // A count of 0 means the ID has no non-deleted local row yet, which is
                            // the only case that loads the user's data.
                            if (user_data.Count == 0)
                            {

                                // Each of these loaders is given the same ID, in the order info,
                                // fingerprints, face, access, card, then attendance settings.
                                UserRepo.LoadUserInfo(user_ID);
                                UserRepo.LoadUserFP(user_ID);
                                UserRepo.LoadUserFace(user_ID);
                                UserRepo.LoadUserAccess(user_ID);
                                UserRepo.LoadUserCard(user_ID);
                                UserRepo.LoadAttendanceSetting(user_ID);


                                MessageBox.Show("Employee Added To Server.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                                // After a load, the ID is shown in txtUserID, pnlParentUser is
                                // enabled, and the button text changes to the save label.
                                txtUserID.EditValue = user_ID;
                                pnlParentUser.IsEnabled = true;
                                btnProfileDetails.Content = "Save User Details";
                            }
                            else
                            {
                                MessageBox.Show("User Already In Server.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Please enter employee ID", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }

            }
            catch (Exception ex)
            {
                // A new EventLog is created here to write the error, rather than the shared
                // pnlControlPanel.objLog that most of the other handlers use.
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }

        }

        /// <summary>
        /// Reads one user through a v_User query left-joined to User as Checker on CheckerID, then
        /// copies each field into the pnlUserInfo controls and into the matching
        /// LocalDictionary.current* fields. When no row matches, nothing is touched, so the
        /// controls and current* fields keep the previous user's values. Errors are logged by
        /// message and may leave the controls partly updated.
        /// </summary>
        public static void LoadUserInfo(string UserID)
        {
            try
            {
                string cmdText = @"SELECT User.UserID AS CheckerUserID, * FROM v_User AS User LEFT OUTER JOIN User AS Checker ON User.CheckerID = Checker.UserID WHERE User.UserID = @UserID";
                List<User> users = sqLite.GetResults<User>(cmdText, new SQLiteParameter("@UserID", UserID));

                // Only the first row of the result is used.
                if (users.Count != 0)
                {
                    User user = users[0];

                    pnlUserInfo.tbAsterixName.Text = user.AsterixName;
                    pnlUserInfo.txtUserID.Text = user.UserID;
                    pnlUserInfo.txtEmployeeID.Text = user.EmployeeID;
                    pnlUserInfo.txtID.Text = user.ID;
                    pnlUserInfo.txtName.Text = user.Name;
                    pnlUserInfo.txtLName.Text = user.LName;

                    pnlUserInfo.cboDeptNoChild.SelectedValue = user.DeptID;
                    pnlUserInfo.txtDepartment.Text = user.Department;
                    pnlUserInfo.datDOB.ItemDate = user.DOB;
                    pnlUserInfo.txtPayRate.Text = user.PayRate;
                    pnlUserInfo.cboPayClass.EditValue = user.PayClassID;
                    pnlUserInfo.cboGender.SelectedValue = user.Gender;

                    pnlUserInfo.cboDesignation.SelectedValue = user.DesignationID;
                    pnlUserInfo.cboPayType.SelectedValue = user.PayType;
                    pnlUserInfo.txtEmail.Text = user.Email;
                    pnlUserInfo.txtPhone.Text = user.Phone;
                    pnlUserInfo.cboRoster.EditValue = user.RosterGroup;
                    pnlUserInfo.txtAddress.Text = user.Address;

                    // Raw image bytes as stored; LocalDictionary.currentImage later receives this
                    // same array, which may be null.
                    byte[] imageData = user.Image;


                    // A null image leaves imgProfile.Source unchanged, so the previous user's
                    // picture stays on screen.
                    if (imageData != null)
                    {
                        BitmapImage image = new BitmapImage();
                        using (var mem = new MemoryStream(imageData))
                        {
                            if (mem != null)
                            {
                                mem.Position = 0;

                                image.BeginInit();
                                // CacheOption OnLoad makes EndInit read the whole stream at once.
                                // That is required because the MemoryStream is disposed when this
                                // using block ends. IgnoreColorProfile skips any embedded color
                                // profile while decoding.
                                image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = null;
                                image.StreamSource = mem;
                                image.EndInit();
                                // Freeze makes the bitmap immutable, so it can be shared between
                                // threads and WPF no longer tracks changes to it.
                                image.Freeze();
                                pnlUserInfo.imgProfile.Source = image;

                            }
                        }
                    }

                    //Access Information

                    pnlUserInfo.txtUsername.Text = user.UserName;
                    // The editor is filled with the Password value exactly as it is held in the
                    // user row.
                    pnlUserInfo.txtPassword.Text = user.Password;
                    pnlUserInfo.cboPrivilege.SelectedValue = user.Privilege;
                    pnlUserInfo.datIssue.ItemDate = user.IssueDate;
                    pnlUserInfo.chkSuspended.IsChecked = user.Suspended;
                    pnlUserInfo.datExpiry.ItemDate = user.ExpiryDate;
                    pnlUserInfo.cboVerifyType.SelectedValue = user.VerifyType;
                    // Card is read later by ApplyCardAccess to find the user's card row.
                    pnlUserInfo.Card = user.Cardno;

                    pnlUserInfo.txtNationality.Text = user.Nationality;
                    pnlUserInfo.txtMaritalStatus.Text = user.Marital;
                    pnlUserInfo.txtReligion.Text = user.Religion;
                    pnlUserInfo.txtRace.Text = user.Race;

                    pnlUserInfo.txtEmergencyName.Text = user.EmergencyName;
                    pnlUserInfo.txtEmergencyContact.Text = user.EmergencyContact;
                    pnlUserInfo.txtEmergencyRelation.Text = user.EmergencyRelation;

                    // The current* fields become the baseline the other handlers read. For
                    // example, btnProfileDetails_Click compares currentPrivilege against the newly
                    // chosen privilege, and UserGridUpdateDR finds its user through currentUserID.
                    LocalDictionary.currentUserID = user.UserID;
                    LocalDictionary.currentEmployeeID = user.EmployeeID;
                    LocalDictionary.currentAsterixID = user.ID;
                    LocalDictionary.currentName = user.Name;
                    LocalDictionary.currentDepartment = user.Department;
                    LocalDictionary.currentDOB = user.DOB;
                    LocalDictionary.currentPayRate = user.PayRate;
                    LocalDictionary.currentPayClassID = user.PayClassID;

                    LocalDictionary.currentgender = user.Gender;
                    LocalDictionary.currentDesignationID = user.DesignationID;
                    LocalDictionary.currentPayType = user.PayType;
                    LocalDictionary.currentEmail = user.Email;
                    LocalDictionary.currentPhone = user.Phone;
                    LocalDictionary.currentrosterGroup = user.RosterGroup;
                    LocalDictionary.currentAddress = user.Address;
                    LocalDictionary.currentImage = imageData;

                    LocalDictionary.currentUsername = user.UserName;
                    LocalDictionary.currentPassword = user.Password;
                    LocalDictionary.currentPrivilege = user.Privilege;
                    LocalDictionary.currentAccessIssueDate = user.IssueDate;
                    LocalDictionary.currentSuspended = user.Suspended;
                    LocalDictionary.currentExpiryDate = user.ExpiryDate;
                    LocalDictionary.currentVerifyType = user.VerifyType;
                    LocalDictionary.currentCardno = user.Cardno;

                }
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Opens a non-modal pnlPopup seeded with the department currently selected in pnlUserInfo.
        /// A snapshot of every window open at that moment is stored in the popup's Tag. The
        /// snapshot is taken before Show, so it never contains the popup itself, and this method
        /// returns while the popup stays open.
        /// </summary>
        private void btnOpenTreeView_Click(object sender, RoutedEventArgs e)
        {

            List<Window> openWindows = new List<Window>();
            foreach (var window in System.Windows.Application.Current.Windows)
            {
                openWindows.Add(window as Window);
            }


            pnlPopup treeview = new pnlPopup(pnlPopup.PopupChildType.None);
            treeview.cboDeptNoChild.SelectedValue = pnlUserInfo.cboDeptNoChild.SelectedValue;
            // The department combo of the popup starts with its dropdown closed and with keyboard
            // focus.
            treeview.cboDeptNoChild.IsPopupOpen = false;
            treeview.cboDeptNoChild.Focus();
            treeview.Tag = openWindows;
            treeview.Show();
        }



        /// <summary>
        /// Runs each time the panel loads. It disables the save button for users without
        /// OverrideEditProfile, fills the lookup combos, lays out the weekday headers, shows the
        /// report panel when any of three report rights is held, and subscribes to the host
        /// window's size changes. WPF can raise Loaded more than once for the same element, and
        /// each time this adds another pair of window handlers.
        /// </summary>
        private void pnlUserProfile_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!pnlControlPanel.HasUserAccess(AccessRight.OverrideEditProfile,false))
                {
                   btnProfileDetails.IsEnabled = false;
                }
                // Shows Constant.program_Access in the header text; btnProfileDetails_Click saves
                // only when this value is "edit".
                pnlUserInfo.tbAsterixName.Text = Constant.program_Access;
                // Selects leaf departments only: those whose DeptId is nobody's DeptParent. The IS
                // NOT NULL filter matters because in SQL, NOT IN against a subquery containing
                // NULL matches no rows. Example: with A (no parent) and B (parent A), the subquery
                // gives {A} and the combo lists only B.
                pnlUserInfo.cboDeptNoChild.ItemsSource = sqLite.GetResults<noChildDept>("SELECT * FROM v_Department WHERE (DeptId NOT IN (SELECT DeptParent FROM v_Department WHERE DeptParent IS NOT NULL)) ORDER BY Department", null);
                pnlUserInfo.cboDesignation.ItemsSource = sqLite.GetResults<Designation>("SELECT * FROM Title WHERE IsDeleted = 0 ORDER BY Name ASC");
                pnlUserInfo.cboRoster.ItemsSource = sqLite.GetResults<RosterGroup>("SELECT * FROM RosterGroup WHERE IsDeleted = 0 ORDER BY Name ASC");
                pnlUserInfo.cboPayClass.ItemsSource = sqLite.GetResults<PayClass>("SELECT * FROM PayClass WHERE IsDeleted = 0 ORDER BY Name ASC");
                pnlUserInfo.cboAccessGroup.ItemsSource = sqLite.GetResults<AccessGroup>("SELECT * FROM AccessGroup WHERE IsDeleted = 0 ");
                pnlUserInfo.cboNationality.ItemsSource = sqLite.GetResults<Nationality>("SELECT * FROM Nationality");

                GridHelper.LoadTimeSegment(pnlUserInfo.cdfMon, pnlUserInfo.cdfTue, pnlUserInfo.cdfWed, pnlUserInfo.cdfThu,
                                    pnlUserInfo.cdfFri, pnlUserInfo.cdfSat, pnlUserInfo.cdfSun, pnlUserInfo.tbMonday, pnlUserInfo.tbTuesday, pnlUserInfo.tbWednesday,
                                    pnlUserInfo.tbThursday, pnlUserInfo.tbFriday, pnlUserInfo.tbSaturday, pnlUserInfo.tbSunday);

                // Keeps only the entries of UserRight that equal one of the three report rights;
                // at least one match is enough to show pnlReport.
                List<int> ReportAccessList = pnlControlPanel.UserRight.Cast<int>().Where(x => x == (int)AccessRight.ReportEmployeeProfile || x == (int)AccessRight.ReportUserCardAccess || x == (int)AccessRight.ReportUserTemplateList).ToList();
                if (ReportAccessList.Count > 0)
                {
                    pnlReport.Visibility = Visibility.Visible;
                }
                else
                {
                    pnlReport.Visibility = Visibility.Collapsed;
                }
                ///Device list Popup
                window = Window.GetWindow(this);
                window.LocationChanged += delegate (object sender2, EventArgs e2)
                {
                };
                // Skips the column adjustments while pnlControlPanel.IsPopupOpen is true.
                // txt_GotFocus clears that flag again.
                window.SizeChanged += delegate (object sender2, SizeChangedEventArgs e2)
                {
                    if (pnlControlPanel.IsPopupOpen == false)
                    {
                        cdfAdjust(cdfDept, cdfDesignation_1, window.ActualWidth, 0);
                        cdfAdjust(cdfEmail_1, cdfEmail_2, window.ActualWidth, 0);
                        cdfAdjust(cdfPhone_1, cdfPhone_2, window.ActualWidth, 1);
                        cdfAdjust(cdfPayClass_1, cdfPayClass_2, window.ActualWidth, 0);
                        cdfAdjust(cdfProfile, cdfProfile, window.ActualWidth, 0);
                    }
                };
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }
        #region User Edit Buttons
        /// <summary>
        /// Saves only when program_Access is "edit", and runs its checks in order: user ID, name,
        /// the last-admin guard, then the fingerprint upload guard. It then encodes the picture as
        /// PNG, sends one UPDATE for the User row, reloads the shared user list, and refreshes a
        /// few LocalDictionary.current* fields. Any exception is logged, and nothing is written
        /// unless the UPDATE itself has already run.
        /// </summary>
        private void btnProfileDetails_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Constant.program_Access == "edit")
                {
                    // Both checks read the Text of this panel's own editors, while the saved
                    // values below are read through pnlUserInfo.
                    if (string.IsNullOrEmpty(txtUserID.Text))
                    {
                        MessageBox.Show("Please Check User ID!", "Notice", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    if (string.IsNullOrEmpty(txtName.Text))
                    {
                        MessageBox.Show("Please Check Name!", "Notice", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    //Admin cannot save profile and other tab details, it need to work at server side
                    if (LocalDictionary.currentPrivilege == (int)Privilege.Admin && pnlUserInfo.cboPrivilege.SelectedValue.ObjToInt() != (int)Privilege.Admin)
                    {
                        // Applies only when an admin is being demoted and the operator lacks
                        // GroupAssignAdmin. The count covers every non-deleted admin, including
                        // the one being edited. Example: with two admins the count is 2 and the
                        // demotion goes ahead; with only this admin the count is 1 and the save
                        // stops.
                        if (!pnlControlPanel.HasUserAccess(AccessRight.GroupAssignAdmin))
                        {
                            string cmdText = "SELECT COUNT(*) FROM User WHERE Privilege = @Privilege AND IsDeleted = 0";
                            SQLiteParameter[] parameters = {
                                                new SQLiteParameter("@Privilege", LocalDictionary.currentPrivilege),
                                             };
                            long count = sqLite.GetCount(cmdText, parameters);
                            if (count == 1)
                            {
                                MessageBox.Show("You Cannot Save With This Privillege!", "Notice", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }
                        }
                    }

                    //Check FP
                    long first, second, third, forth, fifth, sixth, seventh, eighth, nineth, tenth;
                    // CountFP fills ten counts through out parameters. Any non-zero total blocks
                    // the save when DownloadCounter is 0, UploadCounter is 0, or tempFile is
                    // empty. Example: first = 1 and UploadCounter = 0 gives the error message; if
                    // all ten counts are 0, the counters are not looked at.
                    UserRepo.CountFP(out first, out second, out third, out forth, out fifth, out sixth, out seventh, out eighth, out nineth, out tenth);
                    if ((first + second + third + forth + fifth + sixth + seventh + eighth + nineth + tenth > 0) && (DownloadCounter == 0 || UploadCounter == 0 || tempFile.Count == 0))
                    {
                        MessageBox.Show("Fingerprint detected! Please upload FP to device!", "Notice", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    //Update to db

                    //Save and Update User Tab Profile Details

                    byte[] imageData = null;


                    // With no picture, imageData stays null, and null is what gets bound to @Image
                    // in the UPDATE.
                    if (pnlUserInfo.picture != null)
                    {
                        using (var mem = new MemoryStream())
                        {

                            // Re-encoding to PNG gives the stored bytes one format whatever source
                            // the picture came from. The cast throws if picture is not a
                            // BitmapSource, and the outer catch then logs it before anything is
                            // written.
                            PngBitmapEncoder encoder = new PngBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create((BitmapSource)pnlUserInfo.picture));
                            encoder.Save(mem);
                            imageData = mem.ToArray();

                        }
                    }




                    byte[] passwordEncrypted = Constant.EncryptPassword(pnlUserInfo.txtPassword.Text);
                    // One statement, keyed only by UserID. Every listed column is overwritten,
                    // including Image and AccessGroupID. The affected-row count is not checked, so
                    // a UserID that matches no row still leads to the success message.
                    string cmdTextProfile = @"UPDATE User SET EmployeeID=@EmployeeID, Name=@Name, LName=@LName, DeptID=@DeptID, DesignationID=@DesignationID, Gender=@Gender, 
                                        PayRate=@PayRate, PayType=@PayType, PayClassID=@PayClassID, DOB=@DOB, Email=@Email, Phone=@Phone, RosterGroup=@RosterGroup, [Address]=@Address, Image=@Image,
                                        UserName=@UserName, Password=@Password, Privilege=@Privilege, IssueDate=@IssueDate, ExpiryDate=@ExpiryDate, Suspended=@Suspended,
                                        VerifyType=@VerifyType, Cardno=@Cardno, Nationality=@Nationality, Marital=@Marital, Religion=@Religion, Race=@Race,
                                        EmergencyName=@EmergencyName, EmergencyContact=@EmergencyContact, EmergencyRelation=@EmergencyRelation,
                                        CheckerID = @CheckerID, [AccessGroupID] = @AccessGroupID
                                        WHERE UserID=@UserID";

                    // Each parameter name must match a placeholder in the statement. Combo values
                    // go through ObjToInt, except @RosterGroup, which passes the combo's EditValue
                    // unchanged.
                    SQLiteParameter[] parametersProfile = {
                        new SQLiteParameter("@UserID", pnlUserInfo.txtUserID.Text),
                        new SQLiteParameter("@EmployeeID", pnlUserInfo.txtEmployeeID.Text),
                        new SQLiteParameter("@Name", pnlUserInfo.txtName.Text),
                        new SQLiteParameter("@LName", pnlUserInfo.txtLName.Text),

                        new SQLiteParameter("@DeptID", pnlUserInfo.cboDeptNoChild.SelectedValue.ObjToInt()),
                        new SQLiteParameter("@DesignationID",pnlUserInfo.cboDesignation.SelectedValue.ObjToInt()),
                        new SQLiteParameter("@Gender", pnlUserInfo.cboGender.SelectedValue.ObjToInt()),
                        new SQLiteParameter("@PayRate", pnlUserInfo.txtPayRate.Text),
                        new SQLiteParameter("@PayType", pnlUserInfo.cboPayType.SelectedValue.ObjToInt()),
                        new SQLiteParameter("@PayClassID", pnlUserInfo.cboPayClass.EditValue.ObjToInt()),
                        new SQLiteParameter("@DOB", pnlUserInfo.datDOB.ItemDate),
                        new SQLiteParameter("@Email", pnlUserInfo.txtEmail.Text),
                        new SQLiteParameter("@Phone", pnlUserInfo.txtPhone.Text),
                        new SQLiteParameter("@RosterGroup", pnlUserInfo.cboRoster.EditValue),
                        new SQLiteParameter("@Address", pnlUserInfo.txtAddress.Text),
                        new SQLiteParameter("@Image", imageData),

                        new SQLiteParameter("@UserName", pnlUserInfo.txtUsername.Text),
                        new SQLiteParameter("@Password", pnlUserInfo.txtPassword.Text),
                        new SQLiteParameter("@Privilege", pnlUserInfo.cboPrivilege.SelectedValue.ObjToInt()),
                        new SQLiteParameter("@IssueDate", pnlUserInfo.datIssue.ItemDate),
                        new SQLiteParameter("@ExpiryDate", pnlUserInfo.datExpiry.ItemDate),
                        new SQLiteParameter("@Suspended", pnlUserInfo.chkSuspended.IsChecked),
                        new SQLiteParameter("@VerifyType", pnlUserInfo.cboVerifyType.SelectedValue.ObjToInt()),
                        new SQLiteParameter("@Cardno", pnlUserInfo.txtCard.Text),

                        new SQLiteParameter("@Nationality", pnlUserInfo.txtNationality.Text),
                        new SQLiteParameter("@Marital", pnlUserInfo.txtMaritalStatus.Text),
                        new SQLiteParameter("@Religion", pnlUserInfo.txtReligion.Text),
                        new SQLiteParameter("@Race", pnlUserInfo.txtRace.Text),

                        new SQLiteParameter("@EmergencyName", pnlUserInfo.txtEmergencyName.Text),
                        new SQLiteParameter("@EmergencyContact", pnlUserInfo.txtEmergencyContact.Text),
                        new SQLiteParameter("@EmergencyRelation", pnlUserInfo.txtEmergencyRelation.Text),

                        new SQLiteParameter("@CheckerID", pnlUserInfo.tbCheckerID.Text),
                        new SQLiteParameter("@AccessGroupID", pnlUserInfo.cboAccessGroup.SelectedValue.ObjToInt())
                    };


                    sqLite.ExecuteNonQuery(cmdTextProfile, parametersProfile);

                    MessageBox.Show("Profile Successfully updated!", "Notice", MessageBoxButton.OK, MessageBoxImage.Information);

                    // Reloading refreshes pnlUserList.list_pnlUser and
                    // LocalDictionary.list_userID, so the list reflects the edited row.
                    pnlUser.LoadUserList();

                    // Only these seven current* fields are refreshed. The others, currentPrivilege
                    // among them, keep the values from the last LoadUserInfo, so the next
                    // last-admin check compares against the privilege that was loaded, not the one
                    // just saved.
                    LocalDictionary.currentgender = pnlUserInfo.cboGender.SelectedValue.ObjToInt();
                    LocalDictionary.currentDesignationID = pnlUserInfo.cboDesignation.SelectedValue.ObjToInt();
                    LocalDictionary.currentPayType = pnlUserInfo.cboPayType.SelectedValue.ObjToInt();
                    LocalDictionary.currentEmail = pnlUserInfo.txtEmail.Text;
                    LocalDictionary.currentPhone = pnlUserInfo.txtPhone.Text;
                    LocalDictionary.currentrosterGroup = pnlUserInfo.cboRoster.EditValue.ObjToInt();
                    LocalDictionary.currentAddress = pnlUserInfo.txtAddress.Text;

                }
                else
                {
                    // Any other program_Access value stops here, before validation or database
                    // access.
                    MessageBox.Show("You don't have access for saving profile!", "Notice", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }
        #endregion
        #endregion
        #region User Access
        /// <summary>
        /// Finds the grid node whose CardID cell equals CardId. It deletes the UserCard row only
        /// when CardId is above zero, and then removes that node from the grid. A zero ID therefore
        /// removes the row from the grid only, leaving the database untouched.
        /// </summary>
        private void dgCard_Remove(long CardId)
        {
            try
            {
                int CardIndex = pnlUserInfo.gridViewCard.Nodes.IndexOf(pnlUserInfo.gridViewCard.Nodes.Where(x => (long)x[(int)UserCard.CardID] == CardId).FirstOrDefault());

                // The database DELETE runs before the grid removal, so if the removal fails, the
                // row is already gone from UserCard while still showing in the grid.
                if (CardId > 0)
                {
                    string cmdText = @"DELETE FROM UserCard WHERE CardID = @CardID";

                    SQLiteParameter[] parameters = {
                        new SQLiteParameter("@CardID",CardId)
                    };


                    sqLite.ExecuteNonQuery(cmdText, parameters);
                }



                pnlUserInfo.gridViewCard.Nodes.RemoveAt(CardIndex);
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Appends a row built from the card editors, with 0 as the first value; nothing is written
        /// to UserCard here. The values must stay in the same order as the grid's columns.
        /// </summary>
        private void dgCard_Add()
        {
            try
            {
                pnlUserInfo.gridViewCard.Nodes.Add(new object[] {
                    0,
                    pnlUserInfo.tbUserIDForCard.Text.ObjToString(),
                    pnlUserInfo.tbName.Text,
                    pnlUserInfo.datIssueDate.ItemDate,
                    pnlUserInfo.tbCardno.Text,
                    pnlUserInfo.txtCardRemarks.Text,
                    pnlUserInfo.tbLost.IsChecked
                });
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }

        private void btnCardAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The try/catch here wraps dgCard_Add, which catches and logs its own errors.
                dgCard_Add();
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }
        private void btnCardDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The prompt combines two entries of the language table with the card number. Any
                // answer other than Yes leaves both the grid and the database unchanged.
                MessageBoxResult confirmation = new frmConfirm(LocalDictionary.ListLanguage[(int)Word.Confirmation], $"{LocalDictionary.ListLanguage[(int)Word.DeleteConfirm]}{Environment.NewLine + Environment.NewLine}CardNo: {pnlUserInfo.tbCardno.Text}").ShowDialog();
                if (confirmation != MessageBoxResult.Yes)
                {
                    return;
                }

                // tbCardID text becomes the long ID passed to dgCard_Remove, so a value of 0
                // removes the card from the grid only.
                dgCard_Remove(pnlUserInfo.tbCardID.Text.ObjToLong());

            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }

        private void btnCardQR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The code from GenQR.CreateQR only replaces the card number text; it is stored
                // only through the later card and profile actions.
                string genQR = GenQR.CreateQR(null);
                pnlUserInfo.tbCardno.Text = genQR;

            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }
        #endregion
        #region User Report
        private void pnlUserList_Selected(object sender, SelectionChangedEventArgs e)
        {
            // Option 0 only reads and filters the existing schedule; the card access grid is then
            // rebuilt for the same current user.
            UserGridUpdateDR(0);
            ApplyCardAccess();
        }

        /// <summary>
        /// Clears the dynamic roster columns, finds the current user in the shared list and reads
        /// that user's schedule. Option 1 first runs CreateEmpSchedule and option 2 first runs
        /// CreateEmpScheduleGroup, both over the roster period; 0 only reads. Option 0 keeps the
        /// items dated inside the period, the other options keep all of them. The columns are then
        /// rebuilt from the distinct dates. With no user match or no schedule, the grid is left
        /// with no dynamic columns at all.
        /// </summary>
        public static void UserGridUpdateDR(byte insertOption)
        {
            try
            {
                // Seven placeholder names. Unused slots keep this quoted text and still become
                // columns, so at least seven columns are built whenever the schedule is non-empty.
                string[] Schedule_col_list = { "'None'", "'None'", "'None'", "'None'", "'None'", "'None'", "'None'" };

                int index = 1;
                // Iterates over a ToList copy, because removing items from a collection while
                // enumerating it directly is not allowed for standard .NET collections.
                foreach (var col_data in pnlUserInfo.cdfDT.DynamicColumns.ToList())
                {
                    pnlUserInfo.cdfDT.DynamicColumns.Remove(col_data as DevExpress.Xpf.Grid.ColumnBase);
                }

                var selectUser = pnlUserList.list_pnlUser.FirstOrDefault(x => x.UserID == LocalDictionary.currentUserID);
                if (selectUser != null)
                {
                    if (insertOption == 1)
                    {
                        UserRepo.CreateEmpSchedule(selectUser.UserID, pnlRosterPeriod.dtpStartDate.SelectedDate.ObjToDateTime(), pnlRosterPeriod.dtpEndDate.SelectedDate.ObjToDateTime());
                    }
                    else if (insertOption == 2)
                    {
                        UserRepo.CreateEmpScheduleGroup(selectUser.UserID, LocalDictionary.currentOpenProgressBar, pnlRosterPeriod.dtpStartDate.SelectedDate.ObjToDateTime(), pnlRosterPeriod.dtpEndDate.SelectedDate.ObjToDateTime());
                    }

                    var empSche = SQLiteRepo.CheckEmpSchedule(selectUser.UserID);
                    if (empSche.Count > 0)
                    {
                        List<DataControlItem> dataItem = new List<DataControlItem>();

                        if (insertOption == 0)
                        {
                            foreach (var item in empSche)
                            {
                                // Both ends are inclusive and compared on the date part of each
                                // item's Name.
                                if (item.Name.Date >= pnlRosterPeriod.dtpStartDate.SelectedDate.ObjToDateTime() && item.Name.Date <= pnlRosterPeriod.dtpEndDate.SelectedDate.ObjToDateTime())
                                {
                                    dataItem.Add(item);
                                }

                            }
                        }
                        else
                        {
                            dataItem.AddRange(empSche);
                        }

                        foreach (var sche in dataItem)
                        {
                            // Once any item is present, slot 0 becomes "Select"; dates are then
                            // placed from slot 1 onward.
                            if (Schedule_col_list[0] == "'None'") { Schedule_col_list[0] = "Select"; }
                            // Contains removes duplicate dates: two items on the same day produce
                            // a single column.
                            if (!Schedule_col_list.Contains(date_adapt(sche.Name.Date)))
                            {
                                // The array grows by one slot when the next index reaches its
                                // length. Example: nine distinct dates fill slots 1 to 6, then
                                // grow the array to 8, 9 and 10 entries, giving "Select" plus nine
                                // date columns.
                                if (index >= Schedule_col_list.Length) { Array.Resize(ref Schedule_col_list, index + 1); }
                                Schedule_col_list[index++] = date_adapt(sche.Name.Date);
                            }
                        }
                        // Cleared so the column keys can be added again from 0 without clashing
                        // with the keys of the previous call.
                        LocalDictionary.dicScheduleLog.Clear();
                        short colIndex = 0;
                        foreach (var c_name in Schedule_col_list)
                        {
                            // Row 0 holds the column name and row 1 the fixed field name; only
                            // vars[1, 0] is read below.
                            string[,] vars = new string[2, 1]
                            {
                                    {
                                        c_name
                                    },
                                    {
                                        "AttendanceSchedule"
                                    }
                            };

                            // Each column gets its index in order, and dicScheduleLog records that
                            // same index with "AttendanceSchedule".
                            GridHelper.DataColumnItem(pnlUserInfo.cdfDT, c_name, colIndex, vars[1, 0], "DataTbSchedule");
                            LocalDictionary.dicScheduleLog.Add(colIndex, vars[1, 0]);
                            colIndex++;
                        }
                        // UpdateDT receives the same list the columns were built from, filtered
                        // when the option is 0.
                        UserRepo.UpdateDT(dataItem);

                        // A locale_OT of 0 hides both overtime columns, and any other value shows
                        // them.
                        if (LocalDictionary.locale_OT == 0)
                        {
                            pnlUserInfo.gridViewDT.Columns[(int)AttDT.OT1].IsVisible = false;
                            pnlUserInfo.gridViewDT.Columns[(int)AttDT.OT2].IsVisible = false;
                        }
                        else
                        {
                            pnlUserInfo.gridViewDT.Columns[(int)AttDT.OT1].IsVisible = true;
                            pnlUserInfo.gridViewDT.Columns[(int)AttDT.OT2].IsVisible = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }


        private void pnlUserProfile_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns at once for null, empty, or the "Not Selected." placeholder ID.
                if (LocalDictionary.currentUserID == "" || LocalDictionary.currentUserID == null || LocalDictionary.currentUserID == "Not Selected.")
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }

        }


        #endregion
        #region Fingerprint
        #region Template A
        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            // Hands the first template grid to LogTemplate1_DL by ref, together with fixed
            // arguments and the "FP9" tag.
            pnlUserFuncs.LogTemplate1_DL(ref pnlUserInfo.gridControlfp9, 8888, 8888, 1, "FP9");
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {

            // Removal goes through DeleteLogFP9 for this grid.
            pnlUserFuncs.DeleteLogFP9(ref pnlUserInfo.gridControlfp9);
        }

        private void pnlFP9_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // A ten-element tag array; it is passed by ref, so SetGridTemplate may replace it.
                string[] arrayTemp = { "FP9", "FP9", "14", "14", "FP9", "FP9", "FP9", "FP9", "FP9", "FP9" };
                pnlUserFuncs.SetGridTemplate(ref pnlUserInfo.grdTemplateList, ref arrayTemp);

            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }

        }
        #endregion
        #region Template B
        private void btnRegisterFP10_Click(object sender, RoutedEventArgs e)
        {
            // Same call as btnRegister_Click, except for the two numeric arguments, the flag of 0
            // and the "FP10" tag, and it uses the second grid.
            pnlUserFuncs.LogTemplate1_DL(ref pnlUserInfo.gridControlfp10, 8899, 8899, 0, "FP10");
        }

        private void btnRemoveFP10_Click(object sender, RoutedEventArgs e)
        {
            // The second grid also uses DeleteLogFP9, only with gridControlfp10 as its target.
            pnlUserFuncs.DeleteLogFP9(ref pnlUserInfo.gridControlfp10);
        }

        private void pnlFP10_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same layout as the FP9 array, with FP10 tags and a different value in the two
                // middle slots.
                string[] arrayTemp = { "FP10", "FP10", "5", "5", "FP10", "FP10", "FP10", "FP10", "FP10", "FP10" };
                pnlUserFuncs.SetGridTemplate(ref pnlUserInfo.grdTemplateListFP10, ref arrayTemp);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }

        }
        #endregion
        #region Face
        /// <summary>
        /// Needs a non-empty EmployeeID and a visible face panel. It clears the groups of the first
        /// template grid and then asks UserRepo.DeleteFace to remove the face data. It passes the
        /// shared axCZKEM1 object, the grid, machine number 1 and the EmployeeID as the enroll
        /// number.
        /// </summary>
        private void btnFaceRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int iMachineNumber = 1;
                string sdwEnrollNumber = pnlUserInfo.txtEmployeeID.Text.ObjToString();

                // The EmployeeID text is used as the enroll number; either failed check shows the
                // same prompt.
                if (sdwEnrollNumber != "" && pnlUserInfo.pnlFace.IsVisible == true)
                {


                    pnlUserInfo.gridControlfp9.ClearGroups();
                    UserRepo.DeleteFace(pnlControlPanel.axCZKEM1, pnlUserInfo.gridControlfp9, iMachineNumber, sdwEnrollNumber);

                }
                else
                {
                    MessageBox.Show("Please, select an index/employee from backup list.", "Notice", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }

        private void pnlFace_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }
        #endregion
        #endregion
        #region Access

        private void pnlUserAccess_Selected(object sender, RoutedEventArgs e)
        {
            // Opening the access tab rebuilds the card access grid from the current Card value.
            ApplyCardAccess();
        }

        /// <summary>
        /// Rebuilds the access grid from the selected access group. It first asks the device for
        /// single-device access data and stores a gate list and a time number in LocalDictionary,
        /// falling back to fixed values when the call fails. It then splits the group's
        /// AccessGroupItem into rows. Unlike most handlers here it has no try/catch, so a bad item,
        /// a non-numeric Id or a missing group row raises an unhandled exception.
        /// </summary>
        private void cboAccessGroup_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (pnlUserInfo.cboAccessGroup.SelectedValue != null)
            {
                AccessGroup select_item = pnlUserInfo.cboAccessGroup.SelectedItem as AccessGroup;
                if (select_item != null)
                {

                    // The row is read again by ID, and only its AccessGroupItem is used below; the
                    // combo's item supplies just the Id.
                    AccessGroup assignGroup = sqLite.GetFirstOrDefault<AccessGroup>("SELECT * FROM AccessGroup WHERE IsDeleted = 0 AND AccessGroupID =  @AccessGroupID", new SQLiteParameter("@AccessGroupID", select_item.Id.ObjToInt()));

                    ///AccessGroup Choosed if Single Device User.
                    byte[] time_sch = { };
                    // The starting values are passed by ref, and the device call may overwrite
                    // them.
                    byte door_access = 36;
                    pbyte_Enabled idverifystyle = new pbyte_Enabled();

                    // int.Parse throws FormatException when the Id does not convert to a whole
                    // number.
                    if (DeviceRepo.GetSingleDeviceAccess(pnlControlPanel.axCZKEM1, pnlControlPanel.iMachineNumber, int.Parse(select_item.Id.ObjToString()), ref time_sch, ref door_access, ref idverifystyle))
                    {
                        // On success, the gate list is the comma-split text from
                        // ConvertNumberToString and the time number is the first element of
                        // time_sch.
                        LocalDictionary.dt_Gate = DeviceRepo.ConvertNumberToString(door_access).Split(',');
                        LocalDictionary.dt_No = time_sch[0];
                    }
                    else
                    {
                        LocalDictionary.dt_Gate = "1111".EnumerateString();
                        LocalDictionary.dt_No = 1;
                    }

                    // The group stores comma-separated entries of three dash-separated numbers.
                    // Example: "2-1-0,3-4-1" gives two rows, DoorGroup 2 / TimeSet 1 / Holiday 0
                    // and DoorGroup 3 / TimeSet 4 / Holiday 1. Each row also carries the display
                    // names from pnlAccessGroup.
                    string[] access_info = assignGroup.AccessGroupItem.Split(',');

                    List<DataControlItem> dataItem = new List<DataControlItem>();


                    for (int i = 0; i < access_info.Length; i++)
                    {
                        // An entry with fewer than two dashes makes field[1] or field[2] throw
                        // IndexOutOfRangeException.
                        string[] field = access_info[i].Split('-');
                        int DoorGroup = field[0].ObjToInt();
                        int TimeSet = field[1].ObjToInt();
                        int Holiday = field[2].ObjToInt();
                        dataItem.Add(new DataControlItem(new DataItem() { DoorGroup = DoorGroup, TimeSet = TimeSet, Holiday = Holiday },
                        new DataItem() { DGroup = pnlAccessGroup.GetDoorGroup(DoorGroup), TSet = pnlAccessGroup.GetTimeSet(TimeSet), Hday = pnlAccessGroup.GetHoliday(Holiday) }));
                    }
                    pnlUserInfo.gridControlAccess.ItemsSource = dataItem;
                }
                else
                {
                    // Clears the grid when the selection is not an AccessGroup or nothing is
                    // selected.
                    pnlUserInfo.gridControlAccess.ItemsSource = null;
                }
            }
            else
            {
                pnlUserInfo.gridControlAccess.ItemsSource = null;
            }
        }
        #endregion
        private void pnlUserLog_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // The date range and the time text are normalized first, because the log query
                // below reads them.
                pnlUserFuncs.SetTransDate(ref pnlUserInfo.datStart, ref pnlUserInfo.datEnd);
                pnlUserFuncs.CheckLogTimeDot(ref pnlUserInfo.txtStartTime, ref pnlUserInfo.txtEndTime);
                pnlUserFuncs.btnGetLogUser_Click(ref pnlUserInfo.gridLog, ref pnlUserInfo.datStart, ref pnlUserInfo.datEnd, ref pnlUserInfo.txtStartTime, ref pnlUserInfo.txtEndTime, 0, ref pnlUserInfo.cmbPeriod);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }

        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clearing this flag lets the window SizeChanged handler collapse the narrow-window
            // columns again.
            pnlControlPanel.IsPopupOpen = false;
        }

        #region Profile Menu
        /// <summary>
        /// Stores the selected tab's Name in cacheMenu and runs that tab's setup. Names not in the
        /// switch do nothing, and the profile and face tabs also do nothing. A sender that is not a
        /// DXTabItem is ignored.
        /// </summary>
        private void pnlProfile_Selected(object sender, RoutedEventArgs e)
        {
            DevExpress.Xpf.Core.DXTabItem tab = sender as DevExpress.Xpf.Core.DXTabItem;
            if (tab != null)
            {
                cacheMenu = tab.Name;
                switch (cacheMenu)
                {
                    case "pnlUserBackup":
                        // The backup grid's three columns are rebuilt from the language table on
                        // every visit, so they follow the current language.
                        string[] collist = { LocalDictionary.ListLanguage[(int)Word.Select], LocalDictionary.ListLanguage[(int)Word.Index], LocalDictionary.ListLanguage[(int)Word.Template] };
                        GridHelper.GenGridColumn(pnlUserInfo.gridBackup, collist);
                        break;
                    case "pnlUserProfile":
                        break;
                    case "pnlUserFP":
                        pnlFP9_Selected(sender, e);
                        break;
                    case "pnlUserFP2":
                        pnlFP10_Selected(sender, e);
                        break;
                    case "pnlUserFace":
                        break;
                    case "pnlUserRoster":
                        // The roster tab uses option 0: nothing is generated, and only dates
                        // inside the roster period are shown.
                        UserGridUpdateDR(0);
                        break;
                    case "pnlUserAccess":
                        pnlUserAccess_Selected(sender, e);
                        break;
                    case "pnlUserLog":
                        pnlUserLog_Selected(sender, e);
                        break;
                }
            }
        }
        #endregion
        #region Bus Queue Allocation

        private void cmbPeriod_QueryPopUp(object sender, CancelEventArgs e)
        {
            try
            {
                // The dropdown handlers pass the period combo and date editors by ref to
                // pnlUserFuncs, which may replace or update them.
                pnlUserFuncs.ddlPeriod_QueryPopUp(ref pnlUserInfo.cmbPeriod, ref pnlUserInfo.datStart);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }

        private void cmbPeriod_QueryClosePopUp(object sender, ClosePopupEventArgs e)
        {
            try
            {
                pnlUserFuncs.ddlPeriod_QueryClosePopUp(ref pnlUserInfo.cmbPeriod, ref pnlUserInfo.datStart, ref pnlUserInfo.datEnd);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }
        #endregion

        private void bntClearLog_Click(object sender, RoutedEventArgs e)
        {
        }

        private void gridControlAccess_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            try
            {
                if (Constant.program_Access == "edit")
                {
                    // Finds the grid view containing the clicked element and takes its FocusedRow;
                    // any row that is not a DataControlItem is ignored. The pinAccess dialog opens
                    // modally with the row's three IDs, and its result is not used here.
                    DataControlItem selectItem = e.OriginalSource.ObjToDependancyObject().GetParentObjectFromVisualTree<DevExpress.Xpf.Grid.DataViewBase>()?.FocusedRow as DataControlItem;
                    if (selectItem != null)
                    {
                        pinAccess pinChoice = new pinAccess(selectItem.Id.DoorGroup, selectItem.Id.TimeSet, selectItem.Id.Holiday);
                        pinChoice.ShowDialog();
                    }
                }
                else
                {
                    MessageBox.Show("You don't have access for editing!", "Notice", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }
        #region Map Tab

        /// <summary>
        /// Rebuilds the card access grid for the current user. An empty Card clears the grid, but
        /// the query still runs. The query matches a UserCard row whose CardNo or CardID equals the
        /// Card text. Example: Card "1234" matches either CardNo 1234 or CardID 1234. The first
        /// match feeds CardAccessReport. When nothing matches or the report is empty, the grid
        /// keeps its previous ItemsSource.
        /// </summary>
        public static void ApplyCardAccess()
        {
            try
            {
                if (pnlUserInfo.Card == "")
                {
                    pnlUserInfo.gridCardAccess.DataControl.ItemsSource = null;
                }

                List<DataItemEntity> ListUserCard = sqLite.GetResults<DataItemEntity>("SELECT CardID AS Id,CardNo AS Name FROM UserCard WHERE UserID = @UserID AND (CardNo = @cardno OR CardID = @cardno);", new SQLiteParameter("@UserID", LocalDictionary.currentUserID), new SQLiteParameter("@cardno", pnlUserInfo.Card));

                if (ListUserCard.Count > 0)
                {
                    var selectedCard = ListUserCard[0];
                    // Only the first matching row is used, even if both a CardNo and a CardID
                    // match.
                    int CardID = selectedCard.Id.ObjToInt();
                    List<DataControlItem> listdoor = UserRepo.CardAccessReport(CardID);
                    if (listdoor?.Count > 0)
                    {
                        pnlUserInfo.gridCardAccess.DataControl.ItemsSource = listdoor;
                    }
                }
            }
            catch (Exception ex)
            {
                pnlControlPanel.objLog.LogError(ex.Message);
            }
        }

        #endregion Map Tab

        #region Other Page Event    
        /// <summary>
        /// Finds the position of "Action" in the semicolon list stored in stringarr_Misc for the
        /// selected report type. It replaces that field of the selected allocation string with the
        /// chosen attendance value and selects the result. The loop does not stop at a match, so
        /// the last "Action" wins; with no match the position stays 0. Example: "Name;Action;Date"
        /// gives position 1. Nothing runs while miscMsg is null.
        /// </summary>
        private void btnRemarkSave_Click_1(object sender, RoutedEventArgs e)
        {


            if (pnlControlPanel.miscMsg != null)
            {
                string allocation = pnlControl.cboAttendanceReportType.SelectedValue.ObjToString();
                int selectIndex = 0;

                for (int i = 0; i < LocalDictionary.stringarr_Misc[9, pnlControl.cboAttendanceReportType.SelectedIndex].Split(';').Length; i++)
                {
                    if (LocalDictionary.stringarr_Misc[9, pnlControl.cboAttendanceReportType.SelectedIndex].Split(';')[i] == "Action")
                    {
                        selectIndex = i;
                    }
                }

                allocation = pnlControlPanel.mic.ReplaceStringAttendance(ref allocation, selectIndex, pnlControl.cmbAttendance.SelectedValue.ObjToString());

                pnlControl.cboAttendanceReportType.SelectedValue = allocation;
                MessageBox.Show("< Attendance List Update Successfull. >");
            }

        }

        private void btnLeaveAdjustSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The roster grid is refreshed after the save so that it shows the adjusted leave.
                pnlUserFuncs.btnLeaveAdjustSave_Click(pnlUserInfo.gridUDT, pnlUserInfo.txtLeaveAdjust);
                UserGridUpdateDR(0);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }


        }

        private void btnLeaveAdjustView_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #region Roster Section
        private void cmbLocal_QueryPopUp(object sender, CancelEventArgs e)
        {
        }

        private void cmbLocal_QueryClosePopUp(object sender, ClosePopupEventArgs e)
        {
        }
        #region Roster Button Clicks
        private void btnPreviousRoster_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // These roster buttons use option 2, so UserGridUpdateDR first runs
                // CreateEmpScheduleGroup and then shows every returned item without filtering by
                // the roster period.
                pnlUserFuncs.btnPreviousGenerate_Click(ref pnlUserInfo.cmbLocal);
                UserGridUpdateDR(2);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }

        }

        private void btnGenerateRoster_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Generation reads the date editors, and CreateEmpScheduleGroup then uses the
                // roster period dates of pnlRosterPeriod.
                pnlUserFuncs.btnApplyGenerate_Click(ref pnlUserInfo.gridSCHE, ref pnlUserInfo.datStart, ref pnlUserInfo.datEnd, ref pnlUserInfo.cmbLocal);
                UserGridUpdateDR(2);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message);
            }
        }
        private void btnNextRoster_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                pnlUserFuncs.btnNextGenerate_Click(ref pnlUserInfo.cmbLocal);
                UserGridUpdateDR(2);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }

        }
        #endregion

        /// <summary>
        /// Each mouse down flips the selection mode: the first press enables cell multi-selection,
        /// the next turns selection off, and so on.
        /// </summary>
        bool Mouse_Flag = false;
        private void gridSche_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Mouse_Flag == false)
                {
                    gridSche.SelectionMode = DevExpress.Xpf.Grid.MultiSelectMode.Cell;
                    Mouse_Flag = true;
                }
                else
                {
                    gridSche.SelectionMode = DevExpress.Xpf.Grid.MultiSelectMode.None;
                    Mouse_Flag = false;
                }

                // The refresh makes the grid redraw with the new selection mode.
                gridSche.RefreshData();
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }
        /// <summary>
        /// Shared between KeyDown, KeyUp, UpdateDR and gd_MouseDoubleClick; each overwrites them.
        /// txtSche is the date column name plus " Schedule", which is the dicPropValue key read and
        /// written for that date.
        /// </summary>
        string txtDate;
        string txtSche;
        /// <summary>
        /// On Delete or Backspace, blanks the schedule value of every selected date column and sets
        /// keyDown, so that KeyUp asks whether to save. The blanked values live in the first
        /// DataControlItem of the grid's list. A "Name" column among the selected cells stops the
        /// loop with a message; cells handled before it stay blanked and keyDown is not set.
        /// </summary>
        private void gridSche_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                if (gridSche.SelectedItem != null)
                {
                    DevExpress.Xpf.Grid.TableCell cell = tableViewSche.FocusedCell;
                    if (cell != null)
                    {

                        foreach (DevExpress.Xpf.Grid.TableCell cells in tableViewSche.SelectedCells.ToList())
                        {
                            string dataCell = cells.Column.FieldName;

                            if (dataCell == "Name")
                            {
                                MessageBox.Show("Column " + dataCell + " . Data Cannot Be Deleted .", "Notice");
                                return;
                            }

                            // Only columns whose FieldName parses as a date are touched; any other
                            // non-Name column is skipped.
                            if (DateTime.TryParse(dataCell, out var selectedDate))
                            {
                                txtDate = dataCell;
                                txtSche = txtDate + " Schedule";
                                var grdList = gridSche.ItemsSource as List<DataControlItem>;
                                if (grdList != null)
                                {
                                    var selectedItem = grdList.FirstOrDefault();
                                    selectedItem.dicPropValue[txtSche] = "";
                                }
                            }
                        }
                        keyDown = true;
                        return;
                    }

                }
            }
        }

        /// <summary>
        /// Set by KeyDown after a clear, and reset by KeyUp once the user answers, so each clear
        /// prompts only once.
        /// </summary>
        bool keyDown = false;
        /// <summary>
        /// After a clear, asks whether to apply. Yes writes each selected date column to the
        /// database: the cell value maps to a schedule number, and DateTimeRecord and ScheduleData
        /// are each updated or inserted. No reloads the grid with option 0, which throws away the
        /// blanked values shown in memory.
        /// </summary>
        private void gridSche_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (keyDown == true)
                {
                    MessageBoxResult result = MessageBox.Show("Apply Schedule Data?", "Notice", MessageBoxButton.YesNo);
                    switch (result)
                    {
                        case MessageBoxResult.Yes:
                            DevExpress.Xpf.Grid.TableCell cell = tableViewSche.FocusedCell;
                            if (cell != null)
                            {
                                // The user key is the string form of the focused cell's row item,
                                // with single quotes doubled so it can be embedded as a quoted SQL
                                // literal.
                                string dataUser = "'" + cell.Item.ObjToString().Replace("'", "''") + "'";

                                foreach (DevExpress.Xpf.Grid.TableCell cells in tableViewSche.SelectedCells.ToList())
                                {
                                    string dataCell = cells.Column.FieldName;

                                    if (dataCell != "Name")
                                    {
                                        if (DateTime.TryParse(dataCell, out var selectedDate))
                                        {
                                            string[] Export_Value_List = new string[2];
                                            txtDate = dataCell;
                                            txtSche = txtDate + " Schedule";
                                            object Export_Value;

                                            var grdList = gridSche.ItemsSource as List<DataControlItem>;
                                            if (grdList != null)
                                            {
                                                var selectedItem = grdList.FirstOrDefault();
                                                Export_Value = selectedItem.dicPropValue[txtSche];

                                                // The COUNT decides between updating the existing
                                                // DateTimeRecord row for that date and user, and
                                                // inserting a new one.
                                                int row_count = Convert.ToInt32(SQLiteRepo.SelectCmdSQL("SELECT COUNT(*) FROM DateTimeRecord WHERE RecAttendDate = '" + txtDate + "' AND UserID = " + dataUser + "", Export_Value_List));

                                                int sche_id = 0;
                                                // Only the exact strings "S1", "S2" and "S3" map to
                                                // 1 to 3; anything else, including the "" left by
                                                // KeyDown, maps to 0. Example: "S2" gives 2, and a
                                                // cleared cell writes 0 and an empty
                                                // AttendanceSchedule.
                                                switch (Export_Value)
                                                {
                                                    case "S1":
                                                        sche_id = 1;
                                                        break;
                                                    case "S2":
                                                        sche_id = 2;
                                                        break;
                                                    case "S3":
                                                        sche_id = 3;
                                                        break;
                                                    default:
                                                        sche_id = 0;
                                                        break;
                                                }

                                                if (row_count > 0)
                                                {
                                                    SQLiteRepo.UpdateCmdSQL("UPDATE DateTimeRecord SET RecAttendTypeID = " + sche_id + " WHERE RecAttendDate = '" + txtDate + "' AND UserID = " + dataUser + "", null);
                                                }
                                                else
                                                {
                                                    SQLiteRepo.InsertCmdSQL("INSERT INTO DateTimeRecord (UserID, RecAttendTypeID, RecAttendDate,  UDF1) VALUES ( " + dataUser + ", " + sche_id + ",  '" + txtDate + "', '0')", null);
                                                }

                                                // A null result is taken to mean there is no
                                                // ScheduleData row, so one is inserted.
                                                object obj = SQLiteRepo.SelectCmdSQL("SELECT UserID FROM ScheduleData WHERE AttendanceDate = '" + txtDate + "' AND UserID = " + dataUser + "", Export_Value_List);

                                                if (obj != null)
                                                {
                                                    SQLiteRepo.UpdateCmdSQL("UPDATE ScheduleData SET AttendanceSchedule = '" + Export_Value.ObjToString().Replace("'", "''") + "' WHERE AttendanceDate = '" + txtDate + "' AND UserID = " + dataUser + "", null);
                                                }
                                                else
                                                {
                                                    SQLiteRepo.InsertCmdSQL("INSERT INTO ScheduleData (UserID, AttendanceSchedule, AttendanceDate) VALUES (" + dataUser + ", '" + Export_Value.ObjToString().Replace("'", "''") + "', '" + txtDate + "')", null);
                                                }
                                            }

                                        }

                                    }
                                }
                            }
                            MessageBox.Show("Record(s) Applied.");
                            keyDown = false;
                            break;
                        case MessageBoxResult.No:
                            MessageBox.Show("Record(s) Not Applied.");
                            UserGridUpdateDR(0);
                            keyDown = false;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }

        }

        private void gridSche_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Keeps the table view's extent width equal to the grid's new width, then
                // refreshes the grid.
                TableViewVisual.SetExtentWidth(this.tableViewSche, e.NewSize.Width);
                gridSche.RefreshData();
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }

        private void gridSche_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Applies the same extent width at load time, from ActualWidth, so the width is
                // right before the first resize.
                TableViewVisual.SetExtentWidth(this.tableViewSche, gridSche.ActualWidth);
                gridSche.RefreshData();
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }

        }

        /// <summary>
        /// Needs a selected month. DateValueChange updates the month combo and the year text
        /// through ref, then the weekday headers are laid out again and the roster grid is
        /// refreshed with option 0 for the new period.
        /// </summary>
        private void imgPreviousMonth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Convert.ToInt32(pnlUserInfo.cboRosterMonth.SelectedIndex) == -1)
                {
                    MessageBox.Show("Please select month." + "" + "");
                    return;
                }

                pnlUserFuncs.DateValueChange(ref pnlUserInfo.cboRosterMonth, ref pnlUserInfo.tblYear);
                GridHelper.LoadTimeSegment(pnlUserInfo.cdfMon, pnlUserInfo.cdfTue, pnlUserInfo.cdfWed, pnlUserInfo.cdfThu,
                                    pnlUserInfo.cdfFri, pnlUserInfo.cdfSat, pnlUserInfo.cdfSun, pnlUserInfo.tbMonday, pnlUserInfo.tbTuesday, pnlUserInfo.tbWednesday,
                                    pnlUserInfo.tbThursday, pnlUserInfo.tbFriday, pnlUserInfo.tbSaturday, pnlUserInfo.tbSunday);
                UserGridUpdateDR(0);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }

        }

        /// <summary>
        /// Makes the same three calls as the previous-month handler, after the same month check.
        /// </summary>
        private void imgNextMonth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Convert.ToInt32(pnlUserInfo.cboRosterMonth.SelectedIndex) == -1)
                {
                    MessageBox.Show("Please select month." + "");
                    return;
                }

                pnlUserFuncs.DateValueChange(ref pnlUserInfo.cboRosterMonth, ref pnlUserInfo.tblYear);
                GridHelper.LoadTimeSegment(pnlUserInfo.cdfMon, pnlUserInfo.cdfTue, pnlUserInfo.cdfWed, pnlUserInfo.cdfThu,
                                    pnlUserInfo.cdfFri, pnlUserInfo.cdfSat, pnlUserInfo.cdfSun, pnlUserInfo.tbMonday, pnlUserInfo.tbTuesday, pnlUserInfo.tbWednesday,
                                    pnlUserInfo.tbThursday, pnlUserInfo.tbFriday, pnlUserInfo.tbSaturday, pnlUserInfo.tbSunday);
                UserGridUpdateDR(0);

            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Unlike the arrow handlers, this one runs without checking that a month is selected.
        /// </summary>
        private void cboRosterMonth_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            try
            {
                pnlUserFuncs.DateValueChange(ref pnlUserInfo.cboRosterMonth, ref pnlUserInfo.tblYear);
                GridHelper.LoadTimeSegment(pnlUserInfo.cdfMon, pnlUserInfo.cdfTue, pnlUserInfo.cdfWed, pnlUserInfo.cdfThu,
                                    pnlUserInfo.cdfFri, pnlUserInfo.cdfSat, pnlUserInfo.cdfSun, pnlUserInfo.tbMonday, pnlUserInfo.tbTuesday, pnlUserInfo.tbWednesday,
                                    pnlUserInfo.tbThursday, pnlUserInfo.tbFriday, pnlUserInfo.tbSaturday, pnlUserInfo.tbSunday);
                UserGridUpdateDR(0);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }
        #endregion
        #region Roster Exception 

        private void cboDate_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // Passes the combo and both date editors by ref, so pnlUserFuncs may set the range
                // to match the chosen period.
                pnlUserFuncs.cboDate_EditValueChanged(ref pnlUserInfo.cboDate, ref pnlUserInfo.datStart, ref pnlUserInfo.datEnd);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }

        #endregion

        #region Log Backup
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reruns the log query with the current editors, without the date and time
                // normalization that pnlUserLog_Selected does first.
                pnlUserFuncs.btnGetLogUser_Click(ref pnlUserInfo.gridLog, ref pnlUserInfo.datStart, ref pnlUserInfo.datEnd, ref pnlUserInfo.txtStartTime, ref pnlUserInfo.txtEndTime, 0, ref pnlUserInfo.cmbPeriod);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }
        #endregion
        #region Attendance Edit
        private void cboAttendanceLeaveType_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The leave-hour editor shows only for a leave type other than null, "None" and
            // "Normal". Hidden keeps its space in the layout, and btnAttendanceSet_Click reads
            // exactly this Visible or Hidden state.
            if (pnlUserInfo.cboAttendanceLeaveType.SelectedValue != null && pnlUserInfo.cboAttendanceLeaveType.SelectedValue.ToString() != "None" && pnlUserInfo.cboAttendanceLeaveType.SelectedValue.ToString() != "Normal")
            {
                pnlUserInfo.txtLeaveHour.Visibility = Visibility.Visible;
                pnlUserInfo.tblAttendanceLeaveHour.Visibility = Visibility.Visible;
            }
            else
            {
                pnlUserInfo.txtLeaveHour.Visibility = Visibility.Hidden;
                pnlUserInfo.tblAttendanceLeaveHour.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// Needs AttendanceApplyEdit and a date; without the right it does nothing and shows no
        /// message. It sets the schedule in the first row of the grid, then upserts DateTimeRecord,
        /// updates TypeOfDay in ScheduleData, records leave hours when a real leave type is chosen,
        /// and upserts DepartmentShiftDetails for that day. Any exception ends the handler
        /// silently, and writes made before it stay in place.
        /// </summary>
        private void btnAttendanceSet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string Export_Value;
                string txtDate;
                string txtSche;
                string txtDaytype = " ";
                string txtLeaveType = " ";
                string txtLeaveHour = " ";
                object LeaveType;

                if (pnlControlPanel.HasUserAccess(AccessRight.AttendanceApplyEdit))
                {

                    if (pnlUserInfo.txtAttendanceDate.Text != "" && pnlUserInfo.txtAttendanceDate.Text != "")
                    {
                        string[] Export_Value_List = new string[2];
                        txtDate = pnlUserInfo.txtAttendanceDate.Text.ObjToString().Replace("'", "''");
                        // The schedule combo's value becomes the ID text used in the statements
                        // below. Example: a SelectedValue of 2 gives "2".
                        txtSche = pnlUserInfo.cboAttendanceSchedule1.SelectedValue.ObjToInt().ObjToString();
                        Export_Value = pnlUserInfo.cboAttendanceSchedule1.SelectedValue.ToString();
                        var grdList =  pnlUserInfo.gridControlDT.ItemsSource as List<DataControlItem>;
                        if (grdList != null)
                        {
                            var selectedItem = grdList.FirstOrDefault();
                            selectedItem.dicPropValue["Schedule"] = Export_Value;
                            string userId = selectedItem.UserId.ObjToString().Replace("'", "''");

                            txtDaytype = pnlUserInfo.cboAttendanceDaytype.SelectedValue.ToString();

                            // A visible leave-hour box supplies the leave type and hours. A Hidden
                            // one means "Normal" and "0.00", which skips the leave-hour step
                            // below.
                            if (pnlUserInfo.txtLeaveHour.Visibility == Visibility.Visible)
                            {
                                txtLeaveType = pnlUserInfo.cboAttendanceLeaveType.SelectedValue.ToString();
                                txtLeaveHour = pnlUserInfo.txtLeaveHour.Text;
                                LeaveType = pnlUserInfo.cboAttendanceLeaveType.SelectedItem;
                                selectedItem.dicPropValue["LeaveType"] = LeaveType;

                            }
                            else if (pnlUserInfo.txtLeaveHour.Visibility == Visibility.Hidden)
                            {
                                txtLeaveType = "Normal";
                                txtLeaveHour = "0.00";
                            }

                            // The COUNT decides between updating the DateTimeRecord row for this
                            // date and user and inserting one.
                            int row_count = Convert.ToInt32(SQLiteRepo.SelectCmdSQL("SELECT COUNT(*) FROM DateTimeRecord WHERE RecAttendDate = '" + txtDate + "' AND UserID = '" + userId + "'", Export_Value_List));

                            if (row_count > 0)
                            {
                                SQLiteRepo.UpdateCmdSQL("UPDATE DateTimeRecord SET RecAttendTypeID = " + txtSche + " WHERE RecAttendDate = '" + txtDate + "' AND UserID = '" + userId + "'", null);
                            }
                            else
                            {
                                SQLiteRepo.InsertCmdSQL("INSERT INTO DateTimeRecord (UserID, RecAttendTypeID, RecAttendDate,  UDF1) VALUES ('" + userId + "', " + txtSche + ", '" + txtDate + "', '0')", null);
                            }

                            row_count = Convert.ToInt32(SQLiteRepo.SelectCmdSQL("SELECT COUNT(*) FROM DateTimeRecord WHERE RecAttendDate = '" + txtDate + "' AND UserID = '" + userId + "'", null));

                            if (row_count == 0)
                            {
                                SQLiteRepo.UpdateCmdSQL("UPDATE DateTimeRecord SET RecAttendTypeID = '" + txtSche + "' WHERE RecAttendDate = '" + txtDate + "' AND UserID = '" + userId + "'", null);
                            }


                            object obj = SQLiteRepo.SelectCmdSQL("SELECT Lower(TypeOfDay) FROM ScheduleData WHERE AttendanceDate = '" + txtDate + "' AND UserID = '" + userId + "'", null);

                            // Updates TypeOfDay unless the stored value equals the chosen day
                            // type; a null result, meaning no row, also leads to the update.
                            if (obj?.Equals(txtDaytype) != true)
                            {
                                SQLiteRepo.UpdateCmdSQL("UPDATE ScheduleData SET TypeOfDay = '" + txtDaytype.Replace("'", "''") + "' WHERE AttendanceDate = '" + txtDate + "' AND UserID = '" + userId + "'", null);
                            }

                            // Leave hours go through Convert.ToInt32, so a value such as "1.5"
                            // throws FormatException, and the DepartmentShiftDetails step after it
                            // is skipped.
                            if (txtLeaveHour != "" && txtLeaveHour != "-" && txtLeaveType != "Normal" && txtLeaveType != "None")
                            {

                                UserRepo.Get_LeaveHours(pnlUserInfo.txtAttendanceDate.Text.ObjToString(), Convert.ToInt32(txtLeaveHour), txtLeaveType, selectedItem.UserId.ObjToInt());

                            }

                            // The shift row is keyed by user plus BenginDate and WorkingDate, both
                            // set to the same date. A missing row, or a UserID that converts to 0,
                            // leads to an insert; otherwise both schedule IDs are updated.
                            obj = SQLiteRepo.SelectCmdSQL("SELECT UserID FROM DepartmentShiftDetails WHERE UserID = '" + userId + "' AND BenginDate = '" + txtDate + "' AND WorkingDate = '" + txtDate + "'", null);

                            if (obj == null || obj.ObjToInt() == 0)
                            {
                                SQLiteRepo.InsertCmdSQL("INSERT INTO DepartmentShiftDetails (UserID, BenginDate, WorkingDate, TypeOfDay, CheckInWorkingSchID, CheckOutWorkingSchID, TotalWorkingHours) VALUES ('" + userId + "', '" + txtDate + "', '" + txtDate + "', '" + txtDaytype.Replace("'", "''") + "', '" + txtSche + "', '" + txtSche + "', '0')", null);
                            }
                            else
                            {
                                SQLiteRepo.UpdateCmdSQL("UPDATE DepartmentShiftDetails SET CheckInWorkingSchID = '" + txtSche + "', CheckOutWorkingSchID = '" + txtSche + "' WHERE UserID = '" + userId + "' AND BenginDate = '" + txtDate + "' AND WorkingDate = '" + txtDate + "'", null);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Please Select Date.");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes each selected date column of tableViewSche to DateTimeRecord and ScheduleData,
        /// for the user of the first item in the given grid's list. When editValue equals 1, the
        /// value written is "S1"; otherwise it is read from the item's dicPropValue. Cells always
        /// come from the tableViewSche field, whatever grid is passed in, and nothing runs unless
        /// that grid has a SelectedItem.
        /// </summary>
        private void UpdateDR(DevExpress.Xpf.Grid.GridControl gridSche, object editValue = null)
        {
            try
            {
                if (gridSche.SelectedItem != null)
                {
                    string[] Export_Value_List = new string[2];

                    DevExpress.Xpf.Grid.TableCell cell = tableViewSche.FocusedCell;
                    if (cell != null)
                    {
                        foreach (DevExpress.Xpf.Grid.TableCell cells in tableViewSche.SelectedCells.ToList())
                        {
                            string dataCell = cells.Column.FieldName;

                            if (dataCell != "Name")
                            {
                                if (DateTime.TryParse(dataCell, out var selectedDate))
                                {
                                    txtDate = dataCell;
                                    txtSche = txtDate + " Schedule";
                                    object Export_Value;
                                    var grdList = gridSche.ItemsSource as List<DataControlItem>;
                                    if (grdList != null)

                                    {
                                        var selectedItem = grdList.FirstOrDefault();
                                        // Example: editValue 1 gives "S1", which maps to schedule
                                        // ID 1. A null editValue falls through and reads the
                                        // item's stored value.
                                        if (editValue?.Equals(1) == true)
                                        {
                                            Export_Value = "S1";
                                        }
                                        else
                                        {
                                            Export_Value = selectedItem.dicPropValue[txtSche];
                                        }
                                        string userId = selectedItem.UserId.ObjToString().Replace("'", "''");

                                        int row_count = Convert.ToInt32(SQLiteRepo.SelectCmdSQL("SELECT COUNT(*) FROM DateTimeRecord WHERE RecAttendDate = '" + txtDate + "' AND UserID = '" + userId + "'", null));

                                        int sche_id = 0;
                                        // Same mapping as in KeyUp: only "S1", "S2" and "S3" give
                                        // 1 to 3, and everything else gives 0.
                                        switch (Export_Value)
                                        {
                                            case "S1":
                                                sche_id = 1;
                                                break;
                                            case "S2":
                                                sche_id = 2;
                                                break;
                                            case "S3":
                                                sche_id = 3;
                                                break;
                                            default:
                                                sche_id = 0;
                                                break;
                                        }

                                        if (row_count > 0)
                                        {
                                            SQLiteRepo.UpdateCmdSQL("UPDATE DateTimeRecord SET RecAttendTypeID = " + sche_id + " WHERE RecAttendDate = '" + txtDate + "' AND UserID = '" + userId + "'", null);
                                        }
                                        else
                                        {
                                            SQLiteRepo.InsertCmdSQL("INSERT INTO DateTimeRecord (UserID, RecAttendTypeID, RecAttendDate,  UDF1) VALUES ('" + userId + "', " + sche_id + ", '" + txtDate + "', '0')", null);
                                        }

                                        // A null result is taken to mean there is no ScheduleData
                                        // row for that date, so one is inserted.
                                        object ExistUserID = SQLiteRepo.SelectCmdSQL("SELECT UserID FROM ScheduleData WHERE AttendanceDate = '" + txtDate + "' AND UserID = '" + userId + "'", null);

                                        if (ExistUserID != null)
                                        {
                                            SQLiteRepo.UpdateCmdSQL("UPDATE ScheduleData SET AttendanceSchedule = '" + Export_Value.ObjToString().Replace("'", "''") + "' WHERE AttendanceDate = '" + txtDate + "' AND UserID = '" + userId + "'", null);
                                        }
                                        else
                                        {
                                            SQLiteRepo.InsertCmdSQL("INSERT INTO ScheduleData (UserID, AttendanceSchedule, AttendanceDate) VALUES ('" + userId + "', '" + Export_Value.ObjToString().Replace("'", "''") + "', '" + txtDate + "')", null);
                                        }
                                    }
                                }


                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }

        }

        /// <summary>
        /// Finds the grid view containing the edited element and hands its grid to UpdateDR without
        /// editValue, so the stored dicPropValue values are written. A missing view throws
        /// NullReferenceException, which the catch logs.
        /// </summary>
        private void Edit_CheckedChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                var vf = e.OriginalSource.ObjToDependancyObject().GetParentObjectFromVisualTree<DevExpress.Xpf.Grid.GridViewBase>();
                DevExpress.Xpf.Grid.GridControl gridsche = vf.DataControl as DevExpress.Xpf.Grid.GridControl;
                UpdateDR(gridsche);
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills the attendance editors from the clicked cells. Each selected non-Name cell with a
        /// value sets the date text to its column caption and copies schedule and day type from the
        /// focused Attendance row. When more than one cell qualifies, the combos fall back to
        /// "None" and "Working Day" but the date keeps the last caption. When none qualifies, or
        /// nothing is selected, the date is cleared as well.
        /// </summary>
        private void gridSche_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (gridSche.SelectedCells.Count > 0)
                {
                    int checkedsch = 0;
                    foreach (DevExpress.Xpf.Grid.TableCell cell in gridSche.SelectedCells.ToList())
                    {
                        if (cell.Column.HeaderCaption.ObjToString() != "Name" && cell.Value != null)
                        {
                            checkedsch += 1;

                            pnlUserInfo.txtAttendanceDate.Text = cell.Column.HeaderCaption.ObjToString();

                            if (pnlUserInfo.txtAttendanceDate.Text != "" && pnlUserInfo.txtAttendanceDate.Text != "-" && pnlUserInfo.txtAttendanceDate.Text != null)
                            {
                                // The CardView ancestor supplies the focused row; if there is
                                // none, cv is null, the next line throws, and the catch logs it.
                                DevExpress.Xpf.Grid.CardView cv = gridSche.GetParentObjectFromVisualTree<DevExpress.Xpf.Grid.CardView>();

                                Attendance attendance = cv.FocusedRow as Attendance;
                                if (attendance != null)
                                {
                                    pnlUserInfo.cboAttendanceSchedule1.SelectedValue = attendance.AttendanceSchedule;
                                    pnlUserInfo.cboAttendanceDaytype.SelectedValue = attendance.TypeOfDay;
                                }
                            }
                        }
                    }
                    // Example: two qualifying cells give checkedsch 2, so the per-cell values are
                    // replaced by the defaults.
                    if (checkedsch > 1)
                    {
                        pnlUserInfo.cboAttendanceSchedule1.SelectedValue = "None";
                        pnlUserInfo.cboAttendanceDaytype.SelectedValue = "Working Day";
                    }
                    else if (checkedsch == 0)
                    {
                        pnlUserInfo.txtAttendanceDate.Text = "";
                        pnlUserInfo.cboAttendanceSchedule1.SelectedValue = "None";
                        pnlUserInfo.cboAttendanceDaytype.SelectedValue = "Working Day";
                    }
                }
                else
                {
                    pnlUserInfo.txtAttendanceDate.Text = "";
                    pnlUserInfo.cboAttendanceSchedule1.SelectedValue = "None";
                    pnlUserInfo.cboAttendanceDaytype.SelectedValue = "Working Day";
                }

            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }
        #endregion
        #region Attendance Search
        private void cboHoliday_QueryPopUp(object sender, CancelEventArgs e)
        {

        }

        private void cboHoliday_QueryClosePopUp(object sender, ClosePopupEventArgs e)
        {

        }
        #endregion
        #region x

        /// <summary>
        /// Needs a roster group. For each selected non-Name cell it opens a modal pinAttendance
        /// tagged "EditDT". A true result ends the whole handler. Otherwise it reads that date's
        /// stored AttendanceSchedule for the user of the focused cell and maps "S01" to "S03" to 1
        /// to 3, with "-" or anything else mapping to 0.
        /// </summary>
        private void gd_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            try
            {
                if (pnlUserInfo.cboRoster.EditValue != null)
                {
                    string dataUser = txtUserID.Text;

                    DevExpress.Xpf.Grid.TableCell cell = tableViewSche.FocusedCell;
                    if (cell != null)
                    {
                        foreach (DevExpress.Xpf.Grid.TableCell cells in tableViewSche.SelectedCells.ToList())
                        {
                            // The user key always comes from the focused cell's row item, quoted
                            // with single quotes doubled, so it is the same for every selected
                            // cell.
                            dataUser = "'" + cell.Item.ObjToString().Replace("'", "''") + "'";
                            string dataCell = cells.Column.FieldName;

                            if (dataCell != "Name")
                            {
                                txtDate = dataCell;
                                txtSche = txtDate + " Schedule";
                                pinAttendance pinAttendance = new pinAttendance();
                                pinAttendance.Owner = System.Windows.Window.GetWindow(pnlUserInfo);
                                pinAttendance.Tag = "EditDT";
                                if (pinAttendance.ShowDialog() == true)
                                {
                                    return;
                                }

                                object Export_Value = SQLiteRepo.SelectCmdSQL("SELECT AttendanceSchedule FROM " + "ScheduleData" + " WHERE AttendanceDate = '" + txtDate.Replace("'", "''") + "' AND UserID = " + dataUser + "", null);

                                if (Export_Value != null)
                                {
                                    int Export_Value_ID = 0;
                                    switch (Export_Value)
                                    {
                                        case "-":
                                            Export_Value_ID = 0;
                                            break;
                                        case "S01":
                                            Export_Value_ID = 1;
                                            break;
                                        case "S02":
                                            Export_Value_ID = 2;
                                            break;
                                        case "S03":
                                            Export_Value_ID = 3;
                                            break;
                                        default:
                                            Export_Value_ID = 0;
                                            break;
                                    }
                                }
                            }



                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }
        #endregion
        private void cdfDT_Inited(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// For the DayPre column, takes the part of the value after the first '.', converts it to
        /// an int and uses it as an index into DayPresent. Example: "3.2" gives index 2, so the
        /// cell shows DayPresent[2]; "-" is left unchanged. A value with no '.' or a non-numeric
        /// part throws, and the error is logged while the value stays as it was.
        /// </summary>
        private void UDT_CalcEditValue(object sender, DevExpress.Xpf.Editors.CalcEditValueEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Grid.GridColumn cols = (DevExpress.Xpf.Grid.GridColumn)e.Column;
                if ((cols.FieldName == "DayPre") && (e.Value.ObjToString() != "-"))
                {
                    e.Value = pnlControlPanel.DayPresent[Convert.ToInt32(e.Value.ToString().Split('.')[1])];
                }
            }
            catch (Exception ex)
            {
                EventLog log = new EventLog();
                log.LogError(ex.Message.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnEditPayClass_Click(object sender, RoutedEventArgs e)
        {
            // The pay class list is reloaded only when the form reports success, using the same
            // query as the initial load.
            frmPayClass frmPayClass = new frmPayClass();
            frmPayClass.ShowDialog();
            if (frmPayClass.success == true)
            {
                pnlUserInfo.cboPayClass.ItemsSource = sqLite.GetResults<PayClass>("SELECT * FROM PayClass WHERE IsDeleted = 0 ORDER BY Name ASC");
            }
        }

        private void dXTabControl1_SelectionChanging(object sender, DevExpress.Xpf.Core.TabControlSelectionChangingEventArgs e)
        {
        }

        private void gridControl1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Formats any column whose FieldName is Phone: the value becomes a long and is laid out
        /// with twelve # placeholders. Example: 123456789012 shows as "+123 45 678 9012".
        /// Placeholders that have no digit print nothing, and any extra leading digits go into the
        /// first group.
        /// </summary>
        private void gridControl_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "Phone")
            {
                long Phone = e.Value.ToString().ObjToLong();
                var formattedPhone = string.Format("{0:+### ## ### ####}", Phone); // get +### ## ### ####
                e.DisplayText = formattedPhone;
            }
        }


        private void cboPayClass_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
        }
        #region Control Events
        private void cboDeptNoChild_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
        }

        private void dXTabControl1_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
        }

        private void dXTabControl2_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
        }

        private void btnCardEdit_Click(object sender, RoutedEventArgs e)
        {
        }

        private void chkSelect_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
