using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;
using AppLib.Data.model;
using AppLib.model;

namespace Ingress.User
{
    // Fields of pnlUser that its pieces use and whose declarations were in a piece that is lost.
    public partial class pnlUser : UserControl
    {
        bool MGQK3FcuBW = false;
        bool nsgKLAOTlO = false;
        bool klxKtQrZvi = false;
        bool HiMKESxKL2 = false;
        bool mG8K88Q2WM = false;
        int ek8KAQTfoC = 0;
        int g8bKM8Q7gP = DateTime.Now.Month;
        int _iCurrentDateSelection = 0;
        string JZjKK2pYZT = "";
        string tGMKraxmwG = "0";
        string sExpandGeneralState = "";
        string kwHKSIgNPY = "";
        string dkHKCWm3dI = "pnlUser";
        DateTime XwKKOEiDWk = DateTime.Now;
        RosterCalendar ELdKsTBUWw = new RosterCalendar();
        List<RosterCalendar> QEWKPSHr1r = new List<RosterCalendar>();
        DataTable hWiKIuFhib = new DataTable();
        DataRow a6SKls4Hem;
        winCard seLKuAAkYp;
        winRegenerateSheet sX8KqCR0TA;
        winOFIS CtpK5WKdTL;
        List<VerifyType> ltVerifyType = new List<VerifyType>();
        List<Combo> _ltVerifyType;
        List<PayType> _ltPayType;
        List<Combo> _ltMaritalStatus;
        List<Combo> _ltEducation;
        List<Combo> _ltReligion;
        List<DutyGroup> _listRoster;
        List<Combo> _listPayClass;
        List<AccessGroupSelection> _lstAccessControl = new List<AccessGroupSelection>();
        List<Department> _lstDpt = new List<Department>();

        /// <summary>
        /// Writes one field of the User or UserInfo table when its value changed, and logs the
        /// change for the user shown.
        /// </summary>
        private void UpdateUserField(string sNewValue, string sOldValue, string sStamp, string sFieldName, string sTable)
        {
            if (sNewValue == (sOldValue ?? string.Empty))
                return;
            bool bSaved = sTable == "User"
                ? AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, sFieldName, sStamp, sNewValue, DbType.String)
                : AppLib.lib.clsSQL.UserInfo_UpdateSingleRecord(objUser.sUserID, sFieldName, sStamp, sNewValue, DbType.String);
            if (bSaved)
                AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, sFieldName, "", sOldValue, sNewValue);
        }

        /// <summary>
        /// Fills the pick lists and shows every tab of the user in objUser: profile (with card,
        /// fingerprints and the extra sections), cards, access group, roster, door log and the
        /// user-defined fields.
        /// </summary>
        private void LoadAll()
        {
            GenerateComboBox();
            GenerateCombo();
            DisplayUser();
            LoadProfileCard();
            LoadAccessGroup();
            Load_Schedule();
            Load_LogTime();
            SetUserDefinedColumns();
            Load_UserDefined();
        }

        /// <summary>Shows the user's department in the department combo.</summary>
        private void LoadDept()
        {
            DisplayDepartment(objUser.iDepartment);
        }

        /// <summary>Gives the schedule grid's rows the height that fills the grid.</summary>
        private void DynamicRowHeight(double dHeight)
        {
            if (dHeight > 0 && !double.IsInfinity(dHeight))
                gridSche.RowHeight = dHeight;
        }
    }
}
