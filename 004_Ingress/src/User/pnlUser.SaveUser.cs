/*
 * Saves an edited user record field by field from the panel's controls to the database. Each save
 * method compares a value captured when the user was loaded (the `_lstrField` list or an `objUser`
 * property) with the control's current value. It writes only when they differ, through a
 * single-column update or a dedicated photo, roster or pay-class call. It writes one client
 * user-log entry only when that update reports success. Any exception is caught inside the method
 * that raised it and written to the error log, so a failing field stops only that method's
 * remaining work. A separate progress-bar helper pushes a value to `barProgress` and pumps the
 * dispatcher so the bar can repaint during long work on the UI thread.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using AppLib;
using AppLib.Data;
using DevExpress.Xpf.Editors;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        #region Save User Class

        private void Save_User_Class()
        {
            // `i` indexes `_lstrField`, which is zero-based, while `ii` picks the generated
            // control, which is one-based. For the third user-defined row, `i` is 2 and `ii` is 3,
            // so `Get_Txt(3)` is compared with `_lstrField[2]`.
            int i = 0;
            int ii = 1;
            string sOldValue = string.Empty;
            string sNewValue = string.Empty;

            try
            {
                using (DataTable dt = AppLib.lib.clsSQL.User_GetUserDefined())
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Row order from `User_GetUserDefined` must match the order in which the
                        // controls and `_lstrField` were filled, because pairing is purely
                        // positional.
                        foreach (DataRow dr in dt.Rows)
                        {
                            switch (Convert.ToInt32(dr["XType"]))
                            {
                                case 0: //Text
                                    TextEdit txt = Get_Txt(ii);
                                    // The text is trimmed before comparing, so adding or removing
                                    // only surrounding spaces writes nothing.
                                    if (_lstrField[i] != txt.Text.Trim())
                                    {
                                        if (AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "CustomText" + dr["XTypeNo"].ToString(), "'", txt.Text.Trim(), DbType.String))
                                        {
                                            sOldValue = _lstrField[i];
                                            sNewValue = txt.Text.Trim();

                                            AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, dr["XTitle"].ToString(), "", sOldValue, sNewValue);
                                        }
                                    }
                                    break;
                                case 1: //Combo
                                    ComboBoxEdit cbo = Get_Cbo(ii);
                                    // The comparison and the log use the combo's display text, but
                                    // the value written is `EditValue`. This means `_lstrField` is
                                    // expected to hold display text for combo fields.
                                    if (_lstrField[i] != cbo.DisplayText.Trim())
                                    {
                                        if (AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "CustomText" + dr["XTypeNo"].ToString(), "'", cbo.EditValue.ToString(), DbType.String))
                                        {
                                            sOldValue = _lstrField[i];
                                            sNewValue = cbo.DisplayText.Trim();

                                            AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, dr["XTitle"].ToString(), "", sOldValue, sNewValue);
                                        }
                                    }
                                    break;
                                case 2: //Boolean
                                    CheckEdit chk = Get_Chk(ii);
                                    // Checkbox state is stored as "1" or "0", and a null
                                    // (indeterminate) state counts as "0".
                                    string sCheck = chk.IsChecked == true ? "1" : "0";
                                    if (_lstrField[i] != sCheck)
                                    {
                                        if (AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "CustomBoolean" + dr["XTypeNo"].ToString(), "'", sCheck, DbType.String))
                                        {
                                            // The log shows the stored "1"/"0" values turned into
                                            // readable true/false text by
                                            // `ReturnStringTrueFalseByInt`.
                                            sOldValue = AppLib.lib.clsFuncs.ReturnStringTrueFalseByInt(_lstrField[i]);
                                            sNewValue = AppLib.lib.clsFuncs.ReturnStringTrueFalseByInt(sCheck);

                                            AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, dr["XTitle"].ToString(), "", sOldValue, sNewValue);
                                        }
                                    }
                                    break;
                                case 3: //Date
                                    FarsiDateControl dat = Get_Dat(ii);
                                    // A date field has three outcomes. A changed date is written,
                                    // a first date is written, and clearing a previously set date
                                    // writes NULL. When both old and new are empty, nothing
                                    // happens.
                                    if (dat.DisplayDateTime.Trim() != "")
                                    {
                                        DateTime dtNew = dat.DateTime;

                                        if (_lstrField[i] != "")
                                        {
                                            DateTime dtOld = Convert.ToDateTime(_lstrField[i]);

                                            // Dates are compared by calendar day only, so a change
                                            // that touches only the time part is not saved or
                                            // logged.
                                            if (dtOld.ToString("yyyyMMdd") != dtNew.ToString("yyyyMMdd"))
                                            {
                                                if (AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "CustomDate" + dr["XTypeNo"]?.ToString(), "'", dtNew.ToString("yyyy-MM-dd"), DbType.String))
                                                {
                                                    sOldValue = dtOld.ToString("yyyy-MM-dd");
                                                    sNewValue = dtNew.ToString("yyyy-MM-dd");

                                                    AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, dr["XTitle"]?.ToString(), "", sOldValue, sNewValue);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "CustomDate" + dr["XTypeNo"]?.ToString(), "'", dtNew.ToString("yyyy-MM-dd"), DbType.String))
                                            {
                                                sOldValue = "";
                                                sNewValue = dtNew.ToString("yyyy-MM-dd");

                                                AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, dr["XTitle"]?.ToString(), "", sOldValue, sNewValue);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // `Convert.ToDateTime` throws on a stored value it cannot
                                        // parse, which jumps to the catch and skips all remaining
                                        // rows.
                                        if (_lstrField[i] != "")
                                        {
                                            DateTime dtOld = Convert.ToDateTime(_lstrField[i]);
                                            if (AppLib.lib.clsSQL.User_UpdateSingleRecord_ToNull(objUser.sUserID, "CustomDate" + dr["XTypeNo"].ToString()))
                                            {
                                                sOldValue = dtOld.ToString("yyyy-MM-dd");
                                                sNewValue = "";

                                                AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, dr["XTitle"].ToString(), "", sOldValue, sNewValue);
                                            }
                                        }
                                    }
                                    break;

                            }

                            // Both counters advance for every row, including an `XType` not
                            // handled by the switch, so later rows stay paired with their own
                            // control and stored value.
                            i++;
                            ii++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One failing row ends the loop. Rows already saved stay saved, and later rows are
                // not attempted.
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.ToString(), "Save_User_Class", ex.ToString());
            }
        }

        #endregion

        #region ProgressBar

        public delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);

        private void UpdateProgressBar(UpdateProgressBarDelegate updPbDelegate, int prog)
        {
            // The delegate passed in is replaced here, so the value always goes to
            // `barProgress.SetValue`.
            updPbDelegate = new UpdateProgressBarDelegate(barProgress.SetValue);
            // `Invoke` runs synchronously on the panel's dispatcher. The progress is cast to
            // double so the boxed value is a double rather than an int when it is set on the
            // editor's `ValueProperty`.
            this.Dispatcher.Invoke(updPbDelegate, System.Windows.Threading.DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)prog });
            // Without pumping, a loop running on the UI thread would not let the bar repaint until
            // the loop finished.
            DoEvents();
        }

        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // The queued callback sets `Continue` to false at Background priority. It therefore
            // runs only after pending higher-priority work such as input and rendering has been
            // processed.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback((arg) => { ((DispatcherFrame)arg).Continue = false; }), frame);
            // `PushFrame` blocks here in a nested message loop until the callback above ends the
            // frame.
            Dispatcher.PushFrame(frame);
        }

        #endregion
        #region Save User Extra

        /// <summary>
        /// `sFieldCond` selects the table. "User" goes through `User_UpdateSingleRecord` with a
        /// quote marker, and "UserInfo" goes through `UserInfo_UpdateSingleRecord` with an empty
        /// marker. Any other value writes nothing.
        /// </summary>
        private void Save_User_Extra_String(string sNewString, string sOldString, string sFieldCond, string sFieldName, string sXTitle)
        {
            try
            {
                // The comparison is exact, with no trimming, so callers should pass values already
                // normalised the same way.
                if (sOldString != sNewString)
                {
                    if (sFieldCond == "User")
                    {
                        if (AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, sFieldName, "'", sNewString, DbType.String))
                        {
                            AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, sXTitle, "", sOldString, sNewString);
                        }
                    }
                    else if (sFieldCond == "UserInfo")
                    {
                        if (AppLib.lib.clsSQL.UserInfo_UpdateSingleRecord(objUser.sUserID, sFieldName, "", sNewString, DbType.String))
                        {
                            AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, sXTitle, "", sOldString, sNewString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.ToString(), "Save_User_Extra_String", ex.ToString());
            }
        }
        private void Save_User_DOB()
        {
            try
            {
                // An empty date picker means no change. Clearing the birth date is not written.
                if (datDOB.DisplayDateTime.Trim() != "")
                {
                    string sOldString = string.Empty;
                    string sNewString = string.Empty;

                    DateTime dtNew = datDOB.DateTime;
                    // When no birth date was stored, `dtOld` stays at the default `DateTime`
                    // (0001-01-01). Any chosen date then differs, and the log's old value reads
                    // "0001-01-01" instead of blank.
                    DateTime dtOld = new DateTime();
                    if (objUser.sDOB != "")
                        dtOld = Convert.ToDateTime(objUser.sDOB);

                    if (dtOld.ToString("yyyy-MM-dd") != dtNew.ToString("yyyy-MM-dd"))
                    {
                        if (AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "DOB",  "'", dtNew.ToString("yyyy-MM-dd"), DbType.String))
                        {
                            sOldString = dtOld.ToString("yyyy-MM-dd");
                            sNewString = dtNew.ToString("yyyy-MM-dd");

                            AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, "Date of Birth", "", sOldString, sNewString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.ToString(), "Save_User_DOB", ex.ToString());

            }
        }

        #endregion

        private void SetPhoto()
        {
            try
            {
                // Anything other than a byte array, including no image at all, takes the
                // remove-photo branch below.
                byte[] bytes = imgProfile.EditValue as byte[];

                if (bytes != null)
                {
                    string sText = Convert.ToBase64String(bytes);

                    // Base64 length is 4 × ceil(n / 3). A 75,000-byte image gives exactly 100,000
                    // characters and is stored as is. A 75,001-byte image gives 100,004 characters
                    // and is first re-encoded as a JPEG at quality 50.
                    if (sText.Length > 100000)
                    {
                        using (Stream input = new MemoryStream(bytes))
                        {
                            System.Drawing.Image objImage = System.Drawing.Image.FromStream(input);
                            // The conversion happens inside the `using` block because a GDI+ image
                            // loaded from a stream needs that stream open while it is being used.
                            sText = AppLib.Data.Function.ReturnSaveJpeg(objImage, 50);
                        }
                    }

                    if (AppLib.lib.clsSQL.User_UpdatePhoto(objUser.sUserID, sText))
                    {
                        // The photo log entry carries empty old and new values, so it records only
                        // that the photo changed.
                        AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, "Photo", "", "", "");
                    }
                }
                else
                {
                    if (AppLib.lib.clsSQL.User_RemovePhoto(objUser.sUserID))
                    {
                        AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, "Photo", "", "", "");
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.ToString(), "SetPhoto", ex.ToString());
            }
        }
        private void Save_User_Department()
        {
            try
            {
                // The change is detected by department name, but the value written is
                // `objUser.iDepartment`. That field must therefore already hold the newly chosen
                // department's ID when this runs.
                if (objUser.sDepartment != txtDepartment.Text.Trim())
                {
                    string s1 = string.Empty;
                    string s2 = string.Empty;
                    bool bOK = false;

                    if (objUser.iDepartment != 0)
                    {
                        bOK = AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "DepartmentID", "", objUser.iDepartment.ToString(), DbType.String);
                    }
                    else
                    {
                        // An ID of 0 means no department, and an empty string is written instead.
                        bOK = AppLib.lib.clsSQL.User_UpdateSingleRecord(objUser.sUserID, "DepartmentID", "'", "", DbType.String);
                    }

                    if (bOK == true)
                    {
                        s1 = objUser.sDepartment;
                        s2 = txtDepartment.Text.Trim();
                        AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, "Department", "", s1, s2);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.ToString(), "Save_User_Department", ex.ToString());
            }
        }
        private void Save_User_Roster()
        {
            string s3 = string.Empty;
            try
            {
                // A null `EditValue` throws here. The catch logs it and the roster is left
                // unchanged.
                s3 = cboRoster.EditValue.ToString().Trim();
                if (objUser.sRoster != s3)
                {
                    string s1 = string.Empty;
                    string s2 = string.Empty;
                    if (AppLib.lib.clsSQL.UserInfo_UpdateSingleRecord(objUser.sUserID, "RosterID", "", s3, DbType.String))
                    {
                        // The old roster name is looked up before `objUser.sRoster` is overwritten
                        // below. Reversing these steps would log the new name as the old one.
                        s1 = AppLib.lib.clsSQL.Roster_GetSingleRecord(objUser.sRoster, "RosterName");
                        s2 = cboRoster.DisplayText.Trim();


                        AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, "Roster", "", s1, s2);
                        objUser.sRoster = s3;

                        regenerateWin = new winRegenerateSheet();
                        // The handler is detached before it is attached, so `btnRegenerate_Click`
                        // is subscribed exactly once on this window.
                        regenerateWin.btnOK.Click -= btnRegenerate_Click;
                        regenerateWin.btnOK.Click += btnRegenerate_Click;
                        // The modal dialog blocks until closed and opens only after the roster
                        // update has succeeded.
                        regenerateWin.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.ToString(), "Save_User_Roster", ex.ToString());
            }
        }

        private void Save_User_PayClass()
        {
            string s3 = string.Empty;
            try
            {
                s3 = cboPayClass.EditValue.ToString().Trim();
                if (objUser.sPayClass != s3)
                {
                    string s1 = string.Empty;
                    string s2 = string.Empty;
                    if (AppLib.lib.clsSQL.UserInfo_UpdateSingleRecord(objUser.sUserID, "PayClassID", "", s3, DbType.String))
                    {
                        // The pay class name comes from the schedule table and is logged under
                        // "Schedule". As with roster, the lookup must happen before
                        // `objUser.sPayClass` is replaced.
                        s1 = AppLib.lib.clsSQL.Schedule_GetSingleRecord(objUser.sPayClass, "ScheduleName");
                        s2 = cboPayClass.DisplayText.Trim();

                        AppLib.lib.clsFuncs.WriteClientUserLog(AppLib.lib.clsConst.ClientUseraction.USER_UPDATE_USER, sTargetID, "Schedule", "", s1, s2);
                        objUser.sPayClass = s3;

                        // An empty or "0" selection means no pay class, so the user is also
                        // removed through `PayClass_RemoveUser`.
                        if (s3 == "" || s3 == "0")
                        {
                            AppLib.lib.clsSQL.PayClass_RemoveUser(objUser.sUserID);
                        }
                    }
                }
                else
                {
                    // The removal also runs when the value is unchanged, so every save of a user
                    // without a pay class repeats it, with no log entry.
                    if (s3 == "" || s3 == "0")
                    {
                        AppLib.lib.clsSQL.PayClass_RemoveUser(objUser.sUserID);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, this.ToString(), "Save_User_PayClass", ex.ToString());
            }
        }
    }
}
