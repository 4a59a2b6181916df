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
        bool isEditState = false;
        bool isDoubleClickEdit = false;
        bool isTabInitialized = false;
        bool isEnrolTabInitialized = false;
        bool isDepartmentText = true;
        int iShiftCount = 0;
        int iCurrentMonth = DateTime.Now.Month;
        int _iCurrentDateSelection = 0;
        string pressedKey = "";
        string sOpenMode = "0";
        string sExpandGeneralState = "";
        string sOldRemark = "";
        string sFormName = "pnlUser";
        DateTime dtSuspendDate = DateTime.Now;
        RosterCalendar objEditedDay = new RosterCalendar();
        List<RosterCalendar> lstEditedDays = new List<RosterCalendar>();
        DataTable dtRemovedCards = new DataTable { Columns = { { "UID", typeof(int) } } };
        DataRow drRemovedCard;
        winRegenerateSheet regenerateWin;
        winOFIS ofisWin;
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
            PopulatePrivilege(objUserInfo.iPrivilege);
            PopulateRoster(AppLib.lib.clsCommon.ToInt(objUser.sRoster));
            PopulatePaycls(AppLib.lib.clsCommon.ToInt(objUser.sPayClass));
            LoadCardLog();
            LoadAccessGroup();
            Load_Schedule();
            Load_LogTime();
            SetUserDefinedColumns();
            Load_UserDefined();
        }

        /// <summary>
        /// Shows the user's card log in the card tab under the columns that the card add builds and
        /// the edit and SaveCardLog read; a logged card keeps its entry's ID in userCardId, so a
        /// save after an edit rewrites that entry. The log keeps no remark.
        /// </summary>
        private void LoadCardLog()
        {
            DataTable dtCards = new DataTable();
            foreach (string sColumn in new[] { "index", "activeFlag", "userCardId", "userDateTime", "userCardNo", "userRemark", "globalDateTime", "checkBoxColumn" })
                dtCards.Columns.Add(sColumn, sColumn == "index" || sColumn == "userCardId" ? typeof(int) : sColumn == "activeFlag" || sColumn == "checkBoxColumn" ? typeof(bool) : typeof(string));
            using (DataTable dtLog = AppLib.lib.clsSQL.User_GetCardLog(objUser.sUserID))
            {
                foreach (DataRow dr in dtLog.Rows)
                {
                    DateTime dtInput = AppLib.lib.clsCommon.ToDateTime(dr["InputTime"].ToString());
                    dtCards.Rows.Add(dtCards.Rows.Count + 1, dr["Status"].ToString() == "1", AppLib.lib.clsCommon.ToInt(dr["CardID"]),
                        AppLib.lib.clsFuncs.Process_DateTime(dtInput, dtInput.ToString(AppLib.lib.clsFuncs.Card_ConvertDateTime()), true, true),
                        dr["CardNo"].ToString(), string.Empty, dtInput.ToString("yyyy-MM-dd HH:mm:ss.fff"), false);
                }
            }
            gridControl1.ItemsSource = dtCards;
            SetViewHeaderChecked(false);
        }

        /// <summary>Shows the roster of the month (1 to 12) in the schedule grid.</summary>
        private void loadSchedule(int iMonth)
        {
            iCurrentMonth = iMonth;
            Load_Schedule();
        }

        /// <summary>Shows the roster of the month in the schedule grid; false (nothing shown) for a month outside 1 to 12.</summary>
        private bool FillMasterRosterCalendar(int iMonth)
        {
            if (iMonth < 1 || iMonth > 12)
                return false;
            loadSchedule(iMonth);
            return true;
        }

        /// <summary>Shows the user's department in the department combo.</summary>
        private void LoadDept()
        {
            DisplayDepartment(objUser.iDepartment);
        }

        /// <summary>The first card row whose box is ticked; -1 when none is.</summary>
        private int GetSelectedRow()
        {
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!gridControl1.IsGroupRowHandle(rowHandle) && Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "checkBoxColumn")))
                    return rowHandle;
            }
            return -1;
        }

    }
}
