/*
 * Converts the rows of an imported table into rows of the user grid's table. PopulateImportTable
 * reads the ID and Username columns named by the main page's combo boxes. Then, for each field
 * marked selected in the UserImportList, it copies that source column into a fixed target column.
 * Along the way it cuts text to a maximum length, turns coded values into localized labels, or
 * looks up names and IDs in roster, pay class and department tables that are fetched once per
 * call. Rows lacking an ID or username are dropped, and in non-GUID ID mode rows whose raw ID is
 * not all digits are skipped and flagged through the ref parameter.
 */
using System;
using System.Linq;
using System.Data;
using DevExpress.Xpf.Core;
using AppLib.lib;
using AppLib.IngressLib;
using Newtonsoft.Json;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winAddRead.xaml
    /// </summary>
    public partial class winAddRead : DXWindow
    {
        /// <summary>
        /// Fills ParamDataTable with one new row per usable row of dt. Each UsrImpLst entry's
        /// isSelected says whether to import that field, and its Header names the source column in
        /// dt. The target columns must already exist in ParamDataTable. WrongIDFormat is only ever
        /// set to true here, never reset, so the caller sees true if any row failed the digits
        /// check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PopulateImportTable(System.Data.DataTable ParamDataTable, System.Data.DataTable dt, UserImportList UsrImpLst, ref bool WrongIDFormat)
        {
            // A single row variable is reused; each pass replaces it with a fresh NewRow, and a
            // row that is skipped is simply never added to the table.
            DataRow dr;
            // Running number written to the Sel column, starting at 1.
            int j = 1;
            try
            {
                // The three lookup tables are read once before the loop and disposed when it ends,
                // so every source row is resolved against the same snapshot. The department tree
                // is fetched for SystemSettings.UserRoleDepartment.
                using (DataTable dt_roster_all = clsSQL.Roster_All_Get())
                using (DataTable dt_payclass = clsSQL.PayClass_Get())
                using (DataTable dt_dept = clsSQL.Access_GetTreeView(SystemSettings.UserRoleDepartment))
                {

                    // The ID and Username columns are found by the trimmed text of the main page's
                    // cboUserID and cboUsername, so those combo boxes must name columns that exist
                    // in dt.
                    foreach (DataRow row in dt.Rows)
                    {
                        // Only the fields selected below are assigned. Any target column left
                        // untouched keeps whatever default ParamDataTable defines.
                        dr = ParamDataTable.NewRow();
                        dr["Sel"] = j;
                        dr["MANUAL_ADDED"] = false;
                        // Leading zeros are stripped before autocorrection, so a source ID of
                        // "000123" is passed on as "123", and an ID of "000" becomes an empty
                        // string before autocorrection.
                        dr["ID"] = clsFuncs.UserID_AutoCorrection(row[mainPageRead.cboUserID.Text.Trim()].ToString().TrimStart(new char[] { '0' }));
                        dr["Username"] = clsFuncs.Username_AutoCorrection(row[mainPageRead.cboUsername.Text.Trim()].ToString());

                        // Free-text fields follow one pattern: values longer than the limit keep
                        // only their leading characters. A 60-character first name keeps its first
                        // 50, while shorter values are copied unchanged.
                        if (UsrImpLst.isName.isSelected)
                        {
                            if (row[UsrImpLst.isName.Header].ToString().Length > 50) dr["FIRST_NAME"] = row[UsrImpLst.isName.Header].ToString().Substring(0, 50);
                            else dr["FIRST_NAME"] = row[UsrImpLst.isName.Header].ToString();
                        }
                        if (UsrImpLst.isLastName.isSelected)
                        {
                            if (row[UsrImpLst.isLastName.Header].ToString().Length > 50) dr["LAST_NAME"] = row[UsrImpLst.isLastName.Header].ToString().Substring(0, 50);
                            else dr["LAST_NAME"] = row[UsrImpLst.isLastName.Header].ToString();
                        }
                        if (UsrImpLst.isEmployeeID.isSelected)
                        {
                            if (row[UsrImpLst.isEmployeeID.Header].ToString().Length > 15) dr["EMPLOYID"] = row[UsrImpLst.isEmployeeID.Header].ToString().Substring(0, 15);
                            else dr["EMPLOYID"] = row[UsrImpLst.isEmployeeID.Header].ToString();
                        }
                        if (UsrImpLst.isID.isSelected)
                        {
                            if (row[UsrImpLst.isID.Header].ToString().Length > 20) dr["IDENTITY"] = row[UsrImpLst.isID.Header].ToString().Substring(0, 20);
                            else dr["IDENTITY"] = row[UsrImpLst.isID.Header].ToString();
                        }
                        // Matching is exact and case-sensitive. "M", "Male", "L" or "Lelaki" give
                        // the localized Male label, and "F", "Female", "P" or "Perempuan" give
                        // Female. Any other text, including "male" in lower case, leaves GENDER
                        // empty.
                        if (UsrImpLst.isGender.isSelected)
                        {
                            if (row[UsrImpLst.isGender.Header].ToString() == "M" || row[UsrImpLst.isGender.Header].ToString() == "Male") dr["GENDER"] = clsFuncs.PopulateMultilangual("{tc Male}");
                            else if (row[UsrImpLst.isGender.Header].ToString() == "F" || row[UsrImpLst.isGender.Header].ToString() == "Female") dr["GENDER"] = clsFuncs.PopulateMultilangual("{tc Female}");
                            else if (row[UsrImpLst.isGender.Header].ToString() == "L" || row[UsrImpLst.isGender.Header].ToString() == "Male" || row[UsrImpLst.isGender.Header].ToString() == "Lelaki") dr["GENDER"] = clsFuncs.PopulateMultilangual("{tc Male}");
                            else if (row[UsrImpLst.isGender.Header].ToString() == "P" || row[UsrImpLst.isGender.Header].ToString() == "Female" || row[UsrImpLst.isGender.Header].ToString() == "Perempuan") dr["GENDER"] = clsFuncs.PopulateMultilangual("{tc Female}");
                            else dr["GENDER"] = string.Empty;
                        }
                        // An empty cell or the literal "N/A" leaves the date empty. Any other text
                        // is passed through VerifyDate, whose result is stored. The issue, expiry
                        // and suspend dates below follow the same rule.
                        if (UsrImpLst.isDOB.isSelected)
                        {
                            if (row[UsrImpLst.isDOB.Header].ToString() != "" && row[UsrImpLst.isDOB.Header].ToString() != "N/A") dr["BIRTHDAY"] = VerifyDate(row[UsrImpLst.isDOB.Header].ToString());
                            else dr["BIRTHDAY"] = string.Empty;
                        }
                        // An address that clsFuncs.IsValidEmail rejects is blanked instead of
                        // being copied.
                        if (UsrImpLst.isEmail.isSelected)
                        {
                            if (clsFuncs.IsValidEmail(row[UsrImpLst.isEmail.Header].ToString())) dr["EMAIL"] = row[UsrImpLst.isEmail.Header].ToString();
                            else dr["EMAIL"] = string.Empty;
                        }
                        if (UsrImpLst.isDepartment.isSelected)
                        {
                            if (row[UsrImpLst.isDepartment.Header].ToString().Length > 200) dr["DEPTNAME"] = row[UsrImpLst.isDepartment.Header].ToString().Substring(0, 200);
                            else dr["DEPTNAME"] = row[UsrImpLst.isDepartment.Header].ToString();
                        }
                        if (UsrImpLst.isPhone.isSelected)
                        {
                            if (row[UsrImpLst.isPhone.Header].ToString().Length > 20) dr["ALINE"] = row[UsrImpLst.isPhone.Header].ToString().Substring(0, 20);
                            else dr["ALINE"] = row[UsrImpLst.isPhone.Header].ToString();
                        }
                        // The address value is stored in the CARDNO column, with a 200-character
                        // limit.
                        if (UsrImpLst.isAddress.isSelected)
                        {
                            if (row[UsrImpLst.isAddress.Header].ToString().Length > 200) dr["CARDNO"] = row[UsrImpLst.isAddress.Header].ToString().Substring(0, 200);
                            else dr["CARDNO"] = row[UsrImpLst.isAddress.Header].ToString();
                        }
                        if (UsrImpLst.isDesignation.isSelected)
                        {
                            if (row[UsrImpLst.isDesignation.Header].ToString().Length > 100) dr["TITLE"] = row[UsrImpLst.isDesignation.Header].ToString().Substring(0, 100);
                            else dr["TITLE"] = row[UsrImpLst.isDesignation.Header].ToString();
                        }
                        // Accepts either a numeric code or an upper-case name: "0"/"USER",
                        // "2"/"REGISTRAR", "6"/"SUPERADMIN" and "14"/"ENROLLER". Unlike gender, an
                        // unrecognised value falls back to the User label rather than to an empty
                        // string.
                        if (UsrImpLst.isPrivilege.isSelected)
                        {
                            if (row[UsrImpLst.isPrivilege.Header].ToString() == "0" || row[UsrImpLst.isPrivilege.Header].ToString() == "USER") dr["SUPERUSER"] = clsFuncs.PopulateMultilangual("{tc User}");
                            else if (row[UsrImpLst.isPrivilege.Header].ToString() == "2" || row[UsrImpLst.isPrivilege.Header].ToString() == "REGISTRAR") dr["SUPERUSER"] = clsFuncs.PopulateMultilangual("{tc Registrar}");
                            else if (row[UsrImpLst.isPrivilege.Header].ToString() == "6" || row[UsrImpLst.isPrivilege.Header].ToString() == "SUPERADMIN") dr["SUPERUSER"] = clsFuncs.PopulateMultilangual("{tc Super Administrator}");
                            else if (row[UsrImpLst.isPrivilege.Header].ToString() == "14" || row[UsrImpLst.isPrivilege.Header].ToString() == "ENROLLER") dr["SUPERUSER"] = clsFuncs.PopulateMultilangual("{tc Enroller}");
                            else dr["SUPERUSER"] = clsFuncs.PopulateMultilangual("{tc User}");
                        }
                        // When clsCommon.ToInt returns 0 for the text, PSW is left empty.
                        // Otherwise at most 8 characters are kept, so "123456789" is stored as
                        // "12345678".
                        if (UsrImpLst.isPassword.isSelected)
                        {
                            if (clsCommon.ToInt(row[UsrImpLst.isPassword.Header].ToString()) != 0)
                            {
                                if (row[UsrImpLst.isPassword.Header].ToString().Length > 8) dr["PSW"] = row[UsrImpLst.isPassword.Header].ToString().Substring(0, 8);
                                else dr["PSW"] = row[UsrImpLst.isPassword.Header].ToString();
                            }
                            else
                            {
                                dr["PSW"] = string.Empty;
                            }
                        }
                        // The card number is stored in the PAGER column, with a 15-character
                        // limit.
                        if (UsrImpLst.isCardNo.isSelected)
                        {
                            if (row[UsrImpLst.isCardNo.Header].ToString().Length > 15) dr["PAGER"] = row[UsrImpLst.isCardNo.Header].ToString().Substring(0, 15);
                            else dr["PAGER"] = row[UsrImpLst.isCardNo.Header].ToString();
                        }
                        // The issue date is stored in the STREET column.
                        if (UsrImpLst.isIssueDate.isSelected)
                        {
                            if (row[UsrImpLst.isIssueDate.Header].ToString() != "" && row[UsrImpLst.isIssueDate.Header].ToString() != "N/A") dr["STREET"] = VerifyDate(row[UsrImpLst.isIssueDate.Header].ToString());
                            else dr["STREET"] = string.Empty;
                        }
                        if (UsrImpLst.isExpiryDate.isSelected)
                        {
                            if (row[UsrImpLst.isExpiryDate.Header].ToString() != "" && row[UsrImpLst.isExpiryDate.Header].ToString() != "N/A") dr["EXPIRYDATETIME"] = VerifyDate(row[UsrImpLst.isExpiryDate.Header].ToString());
                            else dr["EXPIRYDATETIME"] = string.Empty;
                        }
                        if (UsrImpLst.isSuspended.isSelected)
                        {
                            if (row[UsrImpLst.isSuspended.Header].ToString() != "" && row[UsrImpLst.isSuspended.Header].ToString() != "N/A") dr["SUSPENDATETIME"] = VerifyDate(row[UsrImpLst.isSuspended.Header].ToString());
                            else dr["SUSPENDATETIME"] = string.Empty;
                        }
                        // "Enable", "Activate" or "1" give Normal, and "False", "Disable" or "0"
                        // give Blocklisted. Every other value, including an empty cell, also gives
                        // Normal.
                        if (UsrImpLst.isEnabled.isSelected)
                        {
                            if (row[UsrImpLst.isEnabled.Header].ToString() == "Enable" || row[UsrImpLst.isEnabled.Header].ToString() == "Activate" || row[UsrImpLst.isEnabled.Header].ToString() == "1") dr["CARD_STATUS"] = clsFuncs.PopulateMultilangual("{tc Normal}");
                            else if (row[UsrImpLst.isEnabled.Header].ToString() == "False" || row[UsrImpLst.isEnabled.Header].ToString() == "Disable" || row[UsrImpLst.isEnabled.Header].ToString() == "0") dr["CARD_STATUS"] = clsFuncs.PopulateMultilangual("{tc Blocklisted}");
                            else dr["CARD_STATUS"] = clsFuncs.PopulateMultilangual("{tc Normal}");
                        }
                        DataRow[] grp;
                        // A non-empty value is looked up by exact department name among rows whose
                        // ISUBGROUP is 0. The first match's DEPTID is stored, and no match or an
                        // empty cell stores an empty string.
                        if (UsrImpLst.isAccessLevel.isSelected)
                        {
                            if (row[UsrImpLst.isAccessLevel.Header].ToString() != string.Empty)
                            {
                                // Single quotes are doubled so that a name such as O'Neil stays a
                                // valid string literal inside the DataTable.Select filter.
                                grp = dt_dept.Select("ISUBGROUP = 0 AND DEPTNAME = '" + row[UsrImpLst.isAccessLevel.Header].ToString().Replace("'", "''") + "'");
                                if (grp.Length > 0) dr["ACCGROUPID"] = grp[0]["DEPTID"].ToString();
                                else dr["ACCGROUPID"] = string.Empty;
                            }
                            else dr["ACCGROUPID"] = string.Empty;
                        }
                        DataRow[] gtc, gtd;
                        // The cell is tried two ways. As a group name it is matched against
                        // SCHGROUP, storing SCHGROUPID in SCHGROUP. As an integer, through
                        // clsCommon.ToInt, it is matched against SCHGROUPID, storing SCHID in
                        // NEWSCHID. A name such as "Shift A" can hit the first lookup, and "3" can
                        // hit the second.
                        if (UsrImpLst.isGroupRoster.isSelected)
                        {
                            if (row[UsrImpLst.isGroupRoster.Header].ToString() != string.Empty)
                            {
                                gtc = dt_roster_all.Select("SCHGROUP = '" + row[UsrImpLst.isGroupRoster.Header].ToString().Replace("'", "''") + "'");
                                if (gtc.Length > 0) dr["SCHGROUP"] = gtc[0]["SCHGROUPID"].ToString();
                                gtd = dt_roster_all.Select("SCHGROUPID = '" + clsCommon.ToInt(row[UsrImpLst.isGroupRoster.Header].ToString()).ToString() + "'");
                                if (gtd.Length > 0) dr["NEWSCHID"] = gtd[0]["SCHID"].ToString();

                                // NEWSCHID is cleared only when neither lookup matched. If only
                                // the name lookup matched, NEWSCHID is not assigned here.
                                if (gtc.Length == 0 && gtd.Length == 0) dr["NEWSCHID"] = string.Empty;
                            }
                            else dr["NEWSCHID"] = string.Empty;
                        }
                        // "1"/"DAILY" and "2"/"HOURLY" map to localized labels. Anything else
                        // leaves PAYTYPE empty.
                        if (UsrImpLst.isPayType.isSelected)
                        {
                            if (row[UsrImpLst.isPayType.Header].ToString() == "1" || row[UsrImpLst.isPayType.Header].ToString() == "DAILY") dr["PAYTYPE"] = clsFuncs.PopulateMultilangual("{tc Daily}");
                            else if (row[UsrImpLst.isPayType.Header].ToString() == "2" || row[UsrImpLst.isPayType.Header].ToString() == "HOURLY") dr["PAYTYPE"] = clsFuncs.PopulateMultilangual("{tc Hourly}");
                            else dr["PAYTYPE"] = string.Empty;
                        }
                        if (UsrImpLst.isPayRate.isSelected)
                        {
                            // The raw cell object is copied rather than its string. "N/A" becomes
                            // a zero shown with three or two decimals, depending on
                            // SystemSettings.IsPayRate3DecimalPlaces.
                            if (row[UsrImpLst.isPayRate.Header].ToString() != "N/A") dr["PAYRATE"] = row[UsrImpLst.isPayRate.Header];
                            else dr["PAYRATE"] = SystemSettings.IsPayRate3DecimalPlaces ? "0.000" : "0.00";
                        }
                        DataRow[] gtp, gtq;
                        // Works like the roster lookup. The name goes through LIKE against PCNAME,
                        // where a * or % in the value acts as a DataTable wildcard, and its PCID
                        // is stored in PAYCLASS. The integer form is matched against PCID and
                        // stored in NEWPCID, which is cleared only when both lookups miss.
                        if (UsrImpLst.isPayClass.isSelected)
                        {
                            if (row[UsrImpLst.isPayClass.Header].ToString() != string.Empty)
                            {
                                gtp = dt_payclass.Select("PCNAME LIKE '" + row[UsrImpLst.isPayClass.Header].ToString().Replace("'", "''") + "'");
                                if (gtp.Length > 0) dr["PAYCLASS"] = gtp[0]["PCID"].ToString();
                                gtq = dt_payclass.Select("PCID = '" + clsCommon.ToInt(row[UsrImpLst.isPayClass.Header].ToString()).ToString() + "'");
                                if (gtq.Length > 0) dr["NEWPCID"] = gtq[0]["PCID"].ToString();
                                if (gtp.Length == 0 && gtq.Length == 0) dr["NEWPCID"] = string.Empty;
                            }
                            else dr["NEWPCID"] = string.Empty;
                        }
                        if (UsrImpLst.isRemark.isSelected)
                        {
                            if (row[UsrImpLst.isRemark.Header].ToString().Length > 200) dr["REMARKS"] = row[UsrImpLst.isRemark.Header].ToString().Substring(0, 200);
                            else dr["REMARKS"] = row[UsrImpLst.isRemark.Header].ToString();
                        }
                        // Only these exact English phrases are recognised; any other value leaves
                        // VERIFY_MODE empty. Most labels are built by joining separately localized
                        // words with " / ", " & " or " Then ".
                        if (UsrImpLst.isUserVerifyType.isSelected)
                        {
                            switch (row[UsrImpLst.isUserVerifyType.Header].ToString())
                            {
                                case "Password Only": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Password Only}"); break;
                                case "Card Only": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Card Only}"); break;
                                // This case joins three localized parts with " / ": card or
                                // password, a Blocklisted password entry and a Blocklisted card
                                // entry.
                                case "Card or Password": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Card Or Password}") + " / " +
                                    clsFuncs.PopulateMultilangual("{tc Blocklisted}") + " " + clsFuncs.PopulateMultilangual("{tc Password}") + " / " +
                                    clsFuncs.PopulateMultilangual("{tc Blocklisted}") + " " + clsFuncs.PopulateMultilangual("{tc Card}"); break;
                                // Here a single string containing both tokens is passed to
                                // PopulateMultilangual, unlike the other cases, which localize
                                // each word in its own call.
                                case "Card and Password": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Card} & " + "{tc Password}"); break;
                                case "Fingerprint": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Fingerprint}"); break;
                                case "Fingerprint then Password": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Fingerprint}") + " " + clsFuncs.PopulateMultilangual("{tc Then}") + " " +
                                   clsFuncs.PopulateMultilangual("{tc Password}"); break;
                                case "Fingerprint or Password": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Fingerprint}") + " / " +
                                  clsFuncs.PopulateMultilangual("{tc Password}"); break;
                                case "Fingerprint then Card": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Fingerprint}") + " " + clsFuncs.PopulateMultilangual("{tc Then}") + " " +
                                  clsFuncs.PopulateMultilangual("{tc Card}"); break;
                                case "Fingerprint or Card": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Fingerprint}") + " / " +
                                  clsFuncs.PopulateMultilangual("{tc Card}"); break;
                                case "Fingerprint and Password": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Fingerprint}") + " & " +
                                  clsFuncs.PopulateMultilangual("{tc Password}"); break;
                                case "Fingerprint and Card": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Fingerprint}") + " & " +
                                  clsFuncs.PopulateMultilangual("{tc Card}"); break;
                                case "Fingerprint and Card and Password": dr["VERIFY_MODE"] = clsFuncs.PopulateMultilangual("{tc Fingerprint}") + " & " +
                                  clsFuncs.PopulateMultilangual("{tc Card}") + " & " + clsFuncs.PopulateMultilangual("{tc Password}"); break;
                                default: dr["VERIFY_MODE"] = string.Empty; break;
                            }
                        }
                        if (UsrImpLst.isNationality.isSelected)
                        {
                            if (row[UsrImpLst.isNationality.Header].ToString().Length > 50) dr["NATION"] = row[UsrImpLst.isNationality.Header].ToString().Substring(0, 50);
                            else dr["NATION"] = row[UsrImpLst.isNationality.Header].ToString();
                        }
                        // The marital status value is stored in the SSN column. Only the listed
                        // exact values give a label; anything else gives an empty string.
                        if (UsrImpLst.isMaritalStatus.isSelected)
                        {
                            switch (row[UsrImpLst.isMaritalStatus.Header].ToString())
                            {
                                case "Single": dr["SSN"] = clsFuncs.PopulateMultilangual("{tc Single}"); break;
                                case "Married": dr["SSN"] = clsFuncs.PopulateMultilangual("{tc Married}"); break;
                                case "Widowed": dr["SSN"] = clsFuncs.PopulateMultilangual("{tc Widowed}"); break;
                                case "Divorced": dr["SSN"] = clsFuncs.PopulateMultilangual("{tc Divorced}"); break;
                                case "TK": dr["SSN"] = clsFuncs.PopulateMultilangual("{tc TK}"); break;
                                case "K0": dr["SSN"] = clsFuncs.PopulateMultilangual("{tc K0}"); break;
                                case "K1": dr["SSN"] = clsFuncs.PopulateMultilangual("{tc K1}"); break;
                                case "K2": dr["SSN"] = clsFuncs.PopulateMultilangual("{tc K2}"); break;
                                case "K3": dr["SSN"] = clsFuncs.PopulateMultilangual("{tc K3}"); break;
                                default: dr["SSN"] = string.Empty; break;
                            }
                        }

                        // The religion value is stored in the BP column. Matching is exact, so
                        // spelling and case must agree with the listed names, or BP is left empty.
                        if (UsrImpLst.isReligion.isSelected)
                        {
                            switch (row[UsrImpLst.isReligion.Header].ToString())
                            {
                                case "Islam": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Islam}"); break;
                                case "Hindu": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Hindu}"); break;
                                case "Buddhism": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Buddhism}"); break;
                                case "Taoism": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Taoism}"); break;
                                case "Confucianism": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Confucianism}"); break;
                                case "Christian": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Christian}"); break;
                                case "Catholic": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Catholic}"); break;
                                case "Zoroastrianism": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Zoroastrianism}"); break;
                                case "Judaism": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Judaism}"); break;
                                case "Mormons": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Mormons}"); break;
                                case "Jehovah's Witnesses": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Jehovah's Witnesses}"); break;
                                case "Scientology": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Scientology}"); break;
                                case "Jainism": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Jainism}"); break;
                                case "Sikhism": dr["BP"] = clsFuncs.PopulateMultilangual("{tc Sikhism}"); break;
                                default: dr["BP"] = string.Empty; break;
                            }
                        }
                        // Race goes to POSTCODE, and the three emergency-contact fields go to
                        // OPHONE, FPHONE and HPHONE, each with a 50-character limit.
                        if (UsrImpLst.isRace.isSelected)
                        {
                            if (row[UsrImpLst.isRace.Header].ToString().Length > 50) dr["POSTCODE"] = row[UsrImpLst.isRace.Header].ToString().Substring(0, 50);
                            else dr["POSTCODE"] = row[UsrImpLst.isRace.Header].ToString();
                        }
                        if (UsrImpLst.isEmergencyName.isSelected)
                        {
                            if (row[UsrImpLst.isEmergencyName.Header].ToString().Length > 50) dr["OPHONE"] = row[UsrImpLst.isEmergencyName.Header].ToString().Substring(0, 50);
                            else dr["OPHONE"] = row[UsrImpLst.isEmergencyName.Header].ToString();
                        }
                        if (UsrImpLst.isEmergencyContact.isSelected)
                        {
                            if (row[UsrImpLst.isEmergencyContact.Header].ToString().Length > 50) dr["FPHONE"] = row[UsrImpLst.isEmergencyContact.Header].ToString().Substring(0, 50);
                            else dr["FPHONE"] = row[UsrImpLst.isEmergencyContact.Header].ToString();
                        }
                        if (UsrImpLst.isEmergencyRelation.isSelected)
                        {
                            if (row[UsrImpLst.isEmergencyRelation.Header].ToString().Length > 50) dr["HPHONE"] = row[UsrImpLst.isEmergencyRelation.Header].ToString().Substring(0, 50);
                            else dr["HPHONE"] = row[UsrImpLst.isEmergencyRelation.Header].ToString();
                        }

                        // The check runs after autocorrection. Such rows are dropped without
                        // setting WrongIDFormat and without advancing j, so the next kept row
                        // reuses the same Sel number.
                        if (string.IsNullOrEmpty(dr["ID"].ToString()) || string.IsNullOrEmpty(dr["Username"].ToString()))
                        {
                            continue;
                        }

                        // In GUID mode any ID is accepted. Otherwise the raw source ID, before its
                        // zeros are stripped, must consist of digits only.
                        if (SystemSettings.UserIDFormat == idFormat.GUID) ParamDataTable.Rows.Add(dr);
                        else
                        {
                            // A non-digit ID is not added, but j is still advanced below, so a gap
                            // appears in Sel. For example, if row 2 fails, the kept rows are
                            // numbered 1 and 3.
                            if (clsCommon.String_IsDigitsOnly(row[mainPageRead.cboUserID.Text.Trim()].ToString())) ParamDataTable.Rows.Add(dr);
                            else WrongIDFormat = true;
                        }

                        j += 1;
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
