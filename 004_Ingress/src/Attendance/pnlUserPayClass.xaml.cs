using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// The pay class of one user: shows the user and picks the pay class (PayClass_Get), saved
    /// as the user's PayClassID. Opened in the main panel from the user pay class list, or inside
    /// wUserPayClass as a popup that closes once saved or cancelled.
    /// </summary>
    public partial class pnlUserPayClass : UserControl
    {
        public Window WinPayClass;
        public bool IsPopup;
        string sUserID = string.Empty;

        public pnlUserPayClass()
        {
            InitializeComponent();
        }

        /// <summary>Shows a user of the pay class list (name, latin name, department, duty group and pay class).</summary>
        public void ShowPanel(string userID, string userName, string userLatinName, string department, string dutyGroup, string employeeID, string payClassID)
        {
            LoadUser(userID, employeeID, userName + " " + userLatinName, department + " / " + dutyGroup, payClassID);
        }

        /// <summary>Shows a user opened from the user screens (user name, name, last name and pay class).</summary>
        public void ShowPanel_User(string userid, string employeeid, string pay_class_id, string sUsername, string sName, string sLastName, string sPayClassName)
        {
            LoadUser(userid, employeeid, sUsername + " - " + sName + " " + sLastName, sPayClassName, pay_class_id);
        }

        void LoadUser(string userID, string employeeID, string name, string detail, string payClassID)
        {
            sUserID = userID;
            tblUser.Text = (employeeID == string.Empty ? userID : employeeID) + " : " + name;
            tblDepartment.Text = detail;
            tblPayClass.Text = clsFuncs.PopulateMultilangual("PayClass");
            btnSave.Content = clsFuncs.PopulateMultilangual("Save");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            cboPayClass.ItemsSource = clsSQL.PayClass_Get();
            cboPayClass.DisplayMember = "Name";
            cboPayClass.ValueMember = "PayClassID";
            cboPayClass.EditValue = payClassID == string.Empty ? null : (object)clsCommon.ToInt(payClassID);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sPayClassID = cboPayClass.EditValue == null ? "NULL" : clsCommon.ToInt(cboPayClass.EditValue).ToString();
                clsSQL.UserInfo_UpdateSingleRecord(sUserID, "PayClassID", "PayClass", sPayClassID, DbType.String);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlUserPayClass", "btnSave_Click", ex.ToString());
            }
            if (IsPopup && WinPayClass != null) WinPayClass.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (IsPopup && WinPayClass != null) WinPayClass.Close();
        }
    }
}
