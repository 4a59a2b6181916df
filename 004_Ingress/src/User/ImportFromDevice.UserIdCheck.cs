/*
 * Builds the list of users to import from a device through the WDMS API, as part of the
 * ImportFromDevice control. CheckUsernameViaAPI reports whether the stored WDMS settings pass a
 * connection test. CorrectUserId looks up the device's area code by serial number and fetches that
 * area's users. It filters them by the role settings and the ID format, then appends rows to the
 * caller's table with department data from the local employee list. EscapeFilterValue prepares
 * user names before they are spliced into DataTable.Select filter strings.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using AppLib.Data;
using AppLib.Data.api;
using Ingress.User;
using System.Windows.Threading;
using System.Data.SqlClient;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using AppLib;
using AppLib.IngressLib;
using AppLib.model;
using DevExpress.Xpf.Printing;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ImportFromDevice.xaml
    /// </summary>
    public partial class ImportFromDevice : UserControl
    {
        private async Task<bool> CheckUsernameViaAPI()
        {
            try
            {
                // Returning true needs at least one of the three settings to be non-empty and a
                // successful connection test; the test is skipped when all three are empty. A null
                // setting makes Equals throw, which the catch turns into false.
                if ((MainWindow.gWdmsDomainUrl.Equals(string.Empty) == false ||
                    MainWindow.gWdmsUsername.Equals(string.Empty) == false ||
                    MainWindow.gWdmsPassword.Equals(string.Empty) == false) &&
                    await WDMSapi.TestingConnectionAsync(MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsDomainUrl))
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        private async Task CorrectUserId(DataTable dt, DataTable dTableRight, DeviceInfo objDevice)
        {
            // WatchID counter. It advances for every user that passes the role filter, even one
            // the ID-format check then drops, so WatchIDs can have gaps: with format not 1, users
            // A (digits), B (letters) and C (digits) get WatchIDs 1 and 3.
            int index = 1;
            // Stays empty when the device lookup returns no rows.
            string AreaCode = String.Empty;
            string UserName = String.Empty;

            // Any failure leaves dt with whatever rows were added before it and shows the error as the status.
            try
            {
                using (DataTable dtEmployee = clsSQL.User_GetFullName())
                {
                    using (DataTable dtDevice = await WDMSapi.GetDevice(objDevice.SerialNo))
                    {
                        if (dtDevice != null && dtDevice.Rows.Count > 0)
                            AreaCode = dtDevice.Rows[0]["AreaCode"].ToString();
                    }

                    using (DataTable dtUserNameListViaApi = await WDMSapi.GetUserByAreaAsync(AreaCode, 100))
                    {
                        if (dtUserNameListViaApi != null && dtUserNameListViaApi.Rows.Count > 0)
                        {
                            foreach (DataRow row in dtUserNameListViaApi.Rows)
                            {
                                UserName = row["user_name"].ToString();

                                // This filter applies only with a department restriction and no
                                // door-group restriction. A user who matches no row of dTableRight
                                // but is found in the employee list is skipped; a user in neither
                                // table is kept.
                                if (SystemSettings.UserRoleDepartment != "不限制" && SystemSettings.UserRoleDoorGroup == "不限制")
                                {
                                    //從DT_Location驗證
                                    DataRow[] dTableRight_ = dTableRight.Select(@"DT_Full_Name like '%" + EscapeFilterValue(UserName, true) + @"%'");
                                    if (dTableRight_.Length == 0)
                                    {
                                        // 若沒有，從DT_Full_Name交驗
                                        DataRow[] dTableRight_2 = dtEmployee.Select(@"DT_Full_Name like '%" + EscapeFilterValue(UserName, true) + @"%'");
                                        if (dTableRight_2.Length != 0)
                                            continue;
                                    };
                                }

                                DataRow dr = dt.NewRow();
                                dr["Sel"] = false;
                                dr["WatchID"] = index;
                                dr["UserID"] = clsFuncs.UserID_AutoCorrection(UserName);
                                dr["UserName"] = AppLib.Data.Function.FromDeviceUsername(row["user_name"].ToString());
                                // This is an exact match, so wildcard characters need no escaping
                                // and only quotes are doubled. Without a match, both department
                                // fields are set to empty strings.
                                DataRow[] drFullName = dtEmployee.Select(@"DT_Full_Name = '" + EscapeFilterValue(UserName, false) + @"'");
                                if (drFullName.Length > 0)
                                {
                                    dr["Department"] = drFullName[0]["Ingress_Department"].ToString();
                                    dr["OfficialDeptNO"] = drFullName[0]["Ingress_OfficialDeptNO"].ToString();
                                }
                                else
                                {
                                    dr["Department"] = "";
                                    dr["OfficialDeptNO"] = "";
                                }
                                dr["FromDevice"] = row["FromDevice"].ToString();

                                // Format 1 accepts every user; otherwise only names made solely of
                                // digits are added.
                                if (SystemSettings.UserIDFormat == 1)
                                    dt.Rows.Add(dr);
                                else if (clsCommon.String_IsDigitsOnly(UserName))
                                    dt.Rows.Add(dr);

                                index++;
                            }//end foreach

                            // The previous table's rows are cleared before the field is pointed at
                            // the API result.
                            this.dtApiUsers.Rows.Clear();
                            this.dtApiUsers = dtUserNameListViaApi;

                            // Shown only when the API returned at least one user.
                            ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("總共載入***筆資料"), false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowCurrentUpdateStatus("", ex.Message, true);
            }
        }

        /// <summary>
        /// Prepares a value for a single-quoted DataTable filter literal. Each quote is doubled,
        /// and when forLike is true, [, ], * and % are wrapped in brackets so LIKE treats them
        /// literally. Example: O'Ne%l with forLike becomes O''Ne[%]l.
        /// </summary>
        private static string EscapeFilterValue(string value, bool forLike)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '\'')
                    sb.Append("''");
                else if (forLike && (c == '[' || c == ']' || c == '*' || c == '%'))
                    sb.Append('[').Append(c).Append(']');
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
