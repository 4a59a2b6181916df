/*
 * Fills a user detail panel for one user chosen in the main window's tree. ShowPanel takes the
 * user ID, name and department from the selected node's Tag array. ShowPanelByDoubleClick takes
 * the ID as an argument and reads the department from the database. Both then load the panel data
 * and departments, adjust controls for the software type, and start a fresh DataTable. The static
 * objUser and objUserInfo hold the current user for every instance of this panel, and each call
 * overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AppLib.lib;
using System.Windows.Threading;
using AppLib.model;
using AppLib.Data.model;
using DevExpress.Xpf.Grid;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        string sModuleName = AppLib.IngressLib.SystemSettings.ModuleName;
        List<DutyGroup> _oDutyGroup = new List<DutyGroup>();
        List<Combo> _oList = new List<Combo>();
        List<AccessGroupSelection> _oAccess = new List<AccessGroupSelection>();
        List<Department> _oDept = new List<Department>();
        List<VerifyTypeCollection> _oVer;
        List<PayType> _oPay;
        List<VerifyType> _oVT;
        List<Combo> _oMat;
        List<Combo> _oNat;
        List<Combo> _oReli;
        public int pkid = 0;
        public string sTargetID = string.Empty;
        public List<string> _lstrField = new List<string>();
        /// <summary>
        /// Static, so every pnlUser instance shares this object, and the latest ShowPanel call
        /// decides its contents.
        /// </summary>
        public static ObjUser objUser = new ObjUser();
        public static ObjUserInfo objUserInfo = new ObjUserInfo();
        public static string sFp;
        public static string sFpTab;
        bool bSubmit = false;
        bool bExit = false;
        bool bFP = false;
        bool bEdit = false;
        /// <summary>
        /// Starts true, so SetDepartmentControls shows the department text box and tree button
        /// unless this is set false before that call.
        /// </summary>
        bool bView = true;
        string sO = string.Empty;
        string sN = string.Empty;
        string sPermission = string.Empty;
        string sLastUpdate = string.Empty;
        int _iFP9CardID = 1;
        int _iFP10CardID = 0;
        winRegenerateSheet _winRegenerateSheet;
        winCard _winCard;
        winOFIS _winOFIS;
        DataTable _dt;
        DataRow dr;
        DateTime retrievedate = new DateTime();

        List<RosterCalendar> _RC = new List<RosterCalendar>();
        RosterCalendar MC = new RosterCalendar();
        public pnlUser()
        {
            // Makes the verify-type label and combo visible whatever the XAML sets.
            InitializeComponent();
            tblVerifyType.Visibility = Visibility.Visible;
            cboVerifyType.Visibility = Visibility.Visible;
        }
      
        #region Public Functions
        public void ShowPanel()
        {
            // Any exception is written to the error log and not rethrown, so a failure partway
            // leaves the panel partly filled.
            try
            {
                sPermission = AppLib.IngressLib.SystemSettings.UserRolesID;
                // Tag must be an object[] with ID at index 0, name at 1 and department at 2. Any
                // other Tag throws an exception that the catch below logs.
                objUser.sUserID = objUserInfo.sUserID = ((object[])MainWindow.selectedNode.Tag)[0].ToString();
                objUser.sUsername = objUserInfo.sUsername = ((object[])MainWindow.selectedNode.Tag)[1].ToString();
                objUser.iDepartment = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[2]);
                // For example, ID "U1" and name "admin" give "U1 [admin]".
                sTargetID = objUser.sUserID + " [" + objUser.sUsername + "]";
                LoadAll();
                SetDepartmentControls();
                LoadDept();
                VisibilityDependOnSoftwareType();
                // Each call replaces the previous table with a new one that has a single Int32
                // column named "Select".
                _dt = new DataTable();
                _dt.Columns.Add("Select", typeof(Int32));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name, "ShowPanel", ex.ToString());
            }
        }

        //20200328: double click will bring to pnlUser, if yes, here's the function
        public void ShowPanelByDoubleClick(string sUserID)
        {
            try
            {
                sPermission = AppLib.IngressLib.SystemSettings.UserRolesID;
                // Only the ID comes from the argument. The username is still read from index 1 of
                // the selected node's Tag, so a selected node is still needed.
                objUser.sUserID = objUserInfo.sUserID = sUserID;
                objUser.sUsername = objUserInfo.sUsername = ((object[])MainWindow.selectedNode.Tag)[1].ToString();
                // The department is looked up by user ID in the database rather than taken from
                // the Tag. SetDepartmentControls is not called on this path.
                objUser.iDepartment = clsCommon.ToInt(clsSQL.User_GetSingleRecord(objUser.sUserID, "iDepartment"));
                sTargetID = objUser.sUserID + " [" + objUser.sUsername + "]";
                LoadAll();
                LoadDept();
                VisibilityDependOnSoftwareType();
                _dt = new DataTable();
                _dt.Columns.Add("Select", typeof(Int32));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.GetType().Name, "ShowPanelByDoubleClick", ex.ToString());
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Sets the user-defined column widths from the number of rows. With 1 to 5 rows, columns 0
        /// and 1 are 150, columns 2 to 4 are hidden at 0, and column 5 is 50. With 0 rows, every
        /// column but gc6 is hidden. With more than 5, all are shown. A null table leaves the
        /// widths unchanged. For example, 3 rows take the first branch.
        /// </summary>
        void SetUserDefinedColumns()
        {
            using (DataTable dtUserDefined = clsSQL.User_GetUserDefined())
            {
                if (dtUserDefined != null)
                {
                    // gc6 stays at 300 in every branch.
                    if (dtUserDefined.Rows.Count > 0 && dtUserDefined.Rows.Count <= 5)
                    {
                        gc0.Width = new GridLength(150);
                        gc1.Width = new GridLength(150);
                        gc2.Width = new GridLength(0);
                        gc3.Width = new GridLength(0);
                        gc4.Width = new GridLength(0);
                        gc5.Width = new GridLength(50);
                        gc6.Width = new GridLength(300);
                    }
                    else if (dtUserDefined.Rows.Count <= 0)
                    {
                        gc0.Width = new GridLength(0);
                        gc1.Width = new GridLength(0);
                        gc2.Width = new GridLength(0);
                        gc3.Width = new GridLength(0);
                        gc4.Width = new GridLength(0);
                        gc5.Width = new GridLength(0);
                        gc6.Width = new GridLength(300);
                    }
                    else
                    {
                        gc0.Width = new GridLength(150);
                        gc1.Width = new GridLength(150);
                        gc2.Width = new GridLength(50);
                        gc3.Width = new GridLength(150);
                        gc4.Width = new GridLength(150);
                        gc5.Width = new GridLength(50);
                        gc6.Width = new GridLength(300);
                    }
                }
            }
        }

        void VisibilityDependOnSoftwareType()
        {
            // For CCC, the QR and profile buttons are hidden and the profile column shrinks to
            // zero pixels.
            if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.CCC)
            {
                btnCardQR.Visibility = Visibility.Hidden;
                btnProfileDetails.Visibility = Visibility.Hidden;
                cdfProfile.Width = new GridLength(0, GridUnitType.Pixel);
            }
            else
            {
                // Without the ViewQRCode privilege, the button's visibility is not changed here.
                // With it, the button shows only when the card number is not blank.
                if (AppLib.IngressLib.UserPrivilege.User.ViewQRCode)
                    btnCardQR.Visibility = string.IsNullOrWhiteSpace(objUserInfo.sCardNo) ? Visibility.Hidden : Visibility.Visible;
            }
        }

        void SetDepartmentControls()
        {
            // When true, the department is shown as a text box with a tree button and a 50-wide
            // column. When false, a combo bound to _oDept with empty display and value members
            // takes their place, and the column is 0.
            if (bView)
            {
                txtDepartment.Visibility = Visibility.Visible;
                btnOpenTreeView.Visibility = Visibility.Visible;
                cboDeptNoChild.Visibility = Visibility.Collapsed;
                cdfDept.Width = new GridLength(50);
            }
            else
            {
                txtDepartment.Visibility = Visibility.Collapsed;
                btnOpenTreeView.Visibility = Visibility.Collapsed;
                cboDeptNoChild.Visibility = Visibility.Visible;
                cboDeptNoChild.ItemsSource = _oDept;
                cboDeptNoChild.DisplayMember = "";
                cboDeptNoChild.ValueMember = "";
                cdfDept.Width = new GridLength(0);
            }
        }
        #endregion
    }
}
