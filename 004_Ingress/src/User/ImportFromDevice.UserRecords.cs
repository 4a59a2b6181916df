/*
 * Writes user records read from a device into the database, one user per call, and reports each
 * outcome through ShowCurrentUpdateStatus and the shared counters (successCount, failureCount,
 * rejectedCount, cardUpdatedCount, photoUpdatedCount, photoFailedCount). New users go through
 * clsSQL.User_InsertUserInfo, and then an optional card or photo step runs for that user. Existing
 * users go through SyncExistingUser, which reads the stored row and hands each field to
 * LogUserFieldChange. That method writes a field and its change log only when the value differs.
 * Department, duty group and the replace checkboxes come from the shared UI state:
 * MainWindow.selectedNode.Tag, cboDutyGroup, chkReplaceIssue, chkReplaceGroup and chkReplaceDept.
 */
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ImportFromDevice.xaml
    /// </summary>
    public partial class ImportFromDevice : UserControl
    {
        /// <summary>
        /// Inserts a new user and then tries to attach a card number. A successful insert does not
        /// raise successCount here. Only the card step changes counters: rejectedCount or
        /// cardUpdatedCount. A failed insert adds to rejectedCount and skips the card step.
        /// </summary>
        private void InsertUserWithCard(string userId, string userName, string password, int privilege, string cardNo, bool enabled, bool isNameReady)
        {
            string cardOwner = string.Empty;
            // When isNameReady is false, the raw device name is first converted by
            // FromDeviceUsername. If the result is empty, the user ID is used as the name. For
            // example, user "1024" with a blank name is stored as "1024".
            userName = isNameReady ? userName : AppLib.Data.Function.FromDeviceUsername(userName);
            userName = userName == "" ? userId : userName;
            // The password check runs only when a password was supplied and IsPasswordChecking is
            // on. If CheckUserPassword returns true, the password is cleared before the insert, so
            // the user is stored without it, and a status with the error flag is shown. The import
            // still continues.
            if (password != string.Empty && AppLib.IngressLib.SystemSettings.IsPasswordChecking)
            {
                if (AppLib.Data.Function.CheckUserPassword(password, userId))
                {
                    password = "";
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503016)).Replace(StringResources.StringResources.GetString2(503054), userId), true);
                }
            }
            // The department passed here is always the first element of MainWindow.selectedNode.Tag,
            // whatever the module setting is.
            if (clsSQL.User_InsertUserInfo(userId, userName, password, privilege, enabled, ((object[])MainWindow.selectedNode.Tag)[0].ToString(), cboDutyGroup.EditValue.ToString()))
            {
                WriteUserInsertLog(userId, userName, StringResources.StringResources.GetString2(503062));
                // An empty card number, or one equal to that resource string, ends the method
                // after the insert. In that case no card counter changes.
                if (cardNo == "" || cardNo == StringResources.StringResources.GetString2(503072))
                {
                    return;
                }
                // The card checks run in a fixed order: first a card already held by another user
                // (cardOwner is filled by reference), then a card flagged as lost or stolen, then
                // the actual update. The first check that hits adds one to rejectedCount and stops
                // the chain.
                if (clsSQL.User_CheckCardNoExisted(userId, cardNo, ref cardOwner))
                {
                    rejectedCount++;
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503078)).Replace(StringResources.StringResources.GetString2(503114), userId), true);
                }
                else if (clsSQL.User_CheckCardLossStolen(cardNo))
                {
                    rejectedCount++;
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503122)), true);
                }
                else if (AppLib.Data.Function.User_UpdateCardNo(userId, userName, cardNo, string.Empty))
                {
                    cardUpdatedCount++;
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503168)).Replace(StringResources.StringResources.GetString2(503210), userId), false);
                }
                else
                {
                    rejectedCount++;
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503218)).Replace(StringResources.StringResources.GetString2(503258), userId), true);
                }
            }
            else
            {
                rejectedCount++;
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503266)).Replace(StringResources.StringResources.GetString2(503306), userId), true);
            }
        }

        /// <summary>
        /// Runs the same card chain as InsertUserWithCard for a user who already exists, without
        /// inserting anything first. The user ID is passed to User_UpdateCardNo in place of a name.
        /// </summary>
        private void UpdateUserCard(string userId, string cardNo)
        {
            string cardOwner = string.Empty;
            // An empty card number, or one equal to the resource string, is ignored and leaves
            // every counter unchanged.
            if (cardNo == "" || cardNo == StringResources.StringResources.GetString2(503314))
            {
                return;
            }
            if (clsSQL.User_CheckCardNoExisted(userId, cardNo, ref cardOwner))
            {
                rejectedCount++;
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503320)).Replace(StringResources.StringResources.GetString2(503356), userId), true);
            }
            else if (clsSQL.User_CheckCardLossStolen(cardNo))
            {
                rejectedCount++;
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503364)), true);
            }
            else if (AppLib.Data.Function.User_UpdateCardNo(userId, userId, cardNo, string.Empty))
            {
                cardUpdatedCount++;
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503410)).Replace(StringResources.StringResources.GetString2(503452), userId), false);
            }
            else
            {
                rejectedCount++;
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503460)).Replace(StringResources.StringResources.GetString2(503500), userId), true);
            }
        }

        /// <summary>
        /// Inserts one new user, counting success or failure in successCount and failureCount. It
        /// then records the issue date and disables the user if needed. Any exception thrown inside
        /// the try block, including one from the insert or from reading the UI controls, is counted
        /// as a failure and does not propagate.
        /// </summary>
        private void ImportUserRecord(string userId, string userName, string password, int privilege, bool enabled, DateTime issueDate, bool isNameReady)
        {
            string logKey = string.Empty;
            string moduleName = string.Empty;
            try
            {
                // The department is taken from MainWindow.selectedNode.Tag only when the module is
                // "Ingress"; otherwise the literal "WDMS" is used.
                moduleName = (AppLib.IngressLib.SystemSettings.ModuleName == "Ingress") ? ((object[])MainWindow.selectedNode.Tag)[0].ToString() : "WDMS";
                userName = isNameReady ? userName : AppLib.Data.Function.FromDeviceUsername(userName);
                userName = userName == string.Empty ? userId : userName;
                // logKey is the user ID and name joined with resource separators. Every change log
                // entry for this user carries it.
                logKey = userId + StringResources.StringResources.GetString2(503526) + userName + StringResources.StringResources.GetString2(503538);
                if (password != string.Empty && AppLib.IngressLib.SystemSettings.IsPasswordChecking)
                {
                    if (AppLib.Data.Function.CheckUserPassword(password, userId))
                    {
                        password = "";
                        ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503544)).Replace(StringResources.StringResources.GetString2(503582), userId), true);
                    }
                }
                // The department argument is moduleName, worked out above, and the duty group is
                // the current value of cboDutyGroup. If that combo has no EditValue, ToString
                // throws and the catch block counts a failure.
                if (clsSQL.User_InsertUserInfo(userId, userName, password, privilege, enabled, moduleName, cboDutyGroup.EditValue.ToString()))
                {
                    successCount++;
                    WriteUserInsertLog(userId, userName, StringResources.StringResources.GetString2(503590));
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503600)).Replace(StringResources.StringResources.GetString2(503646), userId), false);
                    // Passes the issue date, formatted, as the new value and the current time as
                    // the old value. LogUserFieldChange writes the field only if the two differ
                    // after its own comparison.
                    LogUserFieldChange(StringResources.StringResources.GetString2(503654), StringResources.StringResources.GetString2(503676), issueDate.ToString(StringResources.StringResources.GetString2(503700)), DateTime.Now.ToString(StringResources.StringResources.GetString2(503724)), userId, logKey, DbType.Date);
                    // The user is inserted with the enabled flag first. A disabled user then also
                    // gets an explicit User_DisableUser call after the insert.
                    if (!enabled)
                    {
                        clsSQL.User_DisableUser(userId);
                    }
                }
                else
                {
                    failureCount++;
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503748)).Replace(StringResources.StringResources.GetString2(503792), userId), true);
                }
            }
            catch
            {
                failureCount++;
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503800)).Replace(StringResources.StringResources.GetString2(503844), userId), true);
            }
        }

        /// <summary>
        /// Brings an existing user in line with the device record. Each field goes through
        /// LogUserFieldChange, so only changed values are written and logged. If User_GetUserInfo
        /// returns null or no rows, nothing is compared, but the user is still counted in
        /// successCount and reported as a success.
        /// </summary>
        private void SyncExistingUser(string userId, string userName, string password, int privilege, bool enabled, DateTime issueDate, bool keepPrivilege, bool isNameReady)
        {
            string logKey = string.Empty;
            string moduleName = string.Empty;
            try
            {
                // The department is chosen by the same rule as in ImportUserRecord.
                moduleName = (AppLib.IngressLib.SystemSettings.ModuleName == "Ingress") ? ((object[])MainWindow.selectedNode.Tag)[0].ToString() : "WDMS";
                userName = isNameReady ? userName : AppLib.Data.Function.FromDeviceUsername(userName);
                userName = userName == string.Empty ? userId : userName;
                logKey = userId + StringResources.StringResources.GetString2(503870) + userName + StringResources.StringResources.GetString2(503882);
                using (DataTable dt = clsSQL.User_GetUserInfo(userId))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow row = dt.Rows[0];
                        // The name is compared first, against the stored value in the column named
                        // by that resource.
                        LogUserFieldChange(StringResources.StringResources.GetString2(503888), StringResources.StringResources.GetString2(503908), userName, row[StringResources.StringResources.GetString2(503930)].ToString(), userId, logKey, DbType.String);
                        // With password checking on and a supplied password that CheckUserPassword
                        // accepts, the password is blanked, a status is shown and the stored
                        // password is left alone. In every other case, including an empty incoming
                        // password, the incoming value is compared with the stored one and written
                        // if they differ.
                        if (password != string.Empty && AppLib.IngressLib.SystemSettings.IsPasswordChecking)
                        {
                            if (AppLib.Data.Function.CheckUserPassword(password, userId))
                            {
                                password = "";
                                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(503950)).Replace(StringResources.StringResources.GetString2(503988), userId), true);
                            }
                            else
                            {
                                LogUserFieldChange(StringResources.StringResources.GetString2(503996), StringResources.StringResources.GetString2(504016), password, row[StringResources.StringResources.GetString2(504038)].ToString(), userId, logKey, DbType.String);
                            }
                        }
                        else
                        {
                            LogUserFieldChange(StringResources.StringResources.GetString2(504058), StringResources.StringResources.GetString2(504078), password, row[StringResources.StringResources.GetString2(504100)].ToString(), userId, logKey, DbType.String);
                        }
                        // When keepPrivilege is true, the stored privilege is kept and the device
                        // value is ignored.
                        if (!keepPrivilege)
                        {
                            LogUserFieldChange(StringResources.StringResources.GetString2(504120), StringResources.StringResources.GetString2(504142), privilege.ToString(), row[StringResources.StringResources.GetString2(504166)].ToString(), userId, logKey, DbType.Int32);
                        }
                        // The enabled flag is compared as the text of a bool, "True" or "False",
                        // against the stored column's ToString result.
                        LogUserFieldChange(StringResources.StringResources.GetString2(504188), StringResources.StringResources.GetString2(504206), enabled.ToString(), row[StringResources.StringResources.GetString2(504226)].ToString(), userId, logKey, DbType.String);
                        // The issue date, duty group and department are overwritten only when
                        // their checkbox is ticked. A null IsChecked counts as not ticked.
                        if (chkReplaceIssue.IsChecked == true)
                        {
                            LogUserFieldChange(StringResources.StringResources.GetString2(504244), StringResources.StringResources.GetString2(504266), issueDate.ToString(StringResources.StringResources.GetString2(504290)), row[StringResources.StringResources.GetString2(504314)].ToString(), userId, logKey, DbType.Date);
                        }
                        if (chkReplaceGroup.IsChecked == true)
                        {
                            LogUserFieldChange(StringResources.StringResources.GetString2(504336), StringResources.StringResources.GetString2(504358), cboDutyGroup.EditValue.ToString(), row[StringResources.StringResources.GetString2(504382)].ToString(), userId, logKey, DbType.Int32);
                        }
                        if (chkReplaceDept.IsChecked == true)
                        {
                            LogUserFieldChange(StringResources.StringResources.GetString2(504404), StringResources.StringResources.GetString2(504428), moduleName, row[StringResources.StringResources.GetString2(504452)].ToString(), userId, logKey, DbType.Int32);
                        }
                    }
                }
                successCount++;
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(504476)).Replace(StringResources.StringResources.GetString2(504522), userId), false);
            }
            catch
            {
                failureCount++;
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(504530)).Replace(StringResources.StringResources.GetString2(504574), userId), true);
            }
        }

        /// <summary>
        /// Compares one field's new and old values and, only when they differ, writes the new value
        /// and a client log entry with that logKey. Note the argument order: the new value comes
        /// before the old one. Field names are matched against resource strings, and each match
        /// sends the field to one of three write paths.
        /// </summary>
        private void LogUserFieldChange(string fieldName, string fieldCaption, string newValue, string oldValue, string userId, string logKey, DbType dbType)
        {
            string logField = string.Empty;
            string oldText = string.Empty;
            string newText = string.Empty;
            // The first two field names are date fields. The old value is parsed with
            // clsCommon.ToDateTime and formatted before it is compared with newValue, so the same
            // date stored with a time part does not count as a change. The write goes through
            // User_UpdateSingleRecord.
            if (fieldName == StringResources.StringResources.GetString2(504582) || fieldName == StringResources.StringResources.GetString2(504604))
            {
                if (clsCommon.ToDateTime(oldValue).ToString(StringResources.StringResources.GetString2(504626)) != newValue)
                {
                    if (clsSQL.User_UpdateSingleRecord(userId, fieldName, fieldCaption, newValue, dbType))
                    {
                        clsFuncs.WriteClientUserLog(StringResources.StringResources.GetString2(504650), logKey, fieldName, StringResources.StringResources.GetString2(504668), clsCommon.ToDateTime(oldValue).ToString(StringResources.StringResources.GetString2(504688)), newValue);
                    }
                }
            }
            else if (fieldName == StringResources.StringResources.GetString2(504712))
            {
                // This field is compared as plain text and written through
                // User_UpdateSingleRecord. The log shows the raw old and new values.
                if (oldValue != newValue)
                {
                    if (clsSQL.User_UpdateSingleRecord(userId, fieldName, fieldCaption, newValue, dbType))
                    {
                        clsFuncs.WriteClientUserLog(StringResources.StringResources.GetString2(504736), logKey, fieldName, StringResources.StringResources.GetString2(504754), oldValue, newValue);
                    }
                }
            }
            else if (oldValue != newValue)
            {
                if (clsSQL.UserInfo_UpdateSingleRecord(userId, fieldName, fieldCaption, newValue, dbType))
                {
                    if (fieldName == StringResources.StringResources.GetString2(504774))
                    {
                        logField = StringResources.StringResources.GetString2(504876);
                        // Privilege values are turned from integers into display text for the log,
                        // via clsCommon.ToInt and ReturnStringPrivilegeByIntPrivilege.
                        oldText = clsFuncs.ReturnStringPrivilegeByIntPrivilege(clsCommon.ToInt(oldValue));
                        newText = clsFuncs.ReturnStringPrivilegeByIntPrivilege(clsCommon.ToInt(newValue));
                    }
                    else if (fieldName == StringResources.StringResources.GetString2(504796))
                    {
                        logField = StringResources.StringResources.GetString2(504898);
                        oldText = oldValue;
                        newText = newValue;
                        // This field is also written a second time through
                        // User_UpdateSingleRecord, so both stores get the new value.
                        clsSQL.User_UpdateSingleRecord(userId, fieldName, fieldCaption, newValue, dbType);
                    }
                    else if (fieldName == StringResources.StringResources.GetString2(504816))
                    {
                        logField = StringResources.StringResources.GetString2(504920);
                        // Both password values pass through ReturnPasswordLength before logging,
                        // rather than being written to the log as given.
                        oldText = clsFuncs.ReturnPasswordLength(oldValue);
                        newText = clsFuncs.ReturnPasswordLength(newValue);
                    }
                    else if (fieldName == StringResources.StringResources.GetString2(504836))
                    {
                        logField = StringResources.StringResources.GetString2(504940);
                        oldText = oldValue;
                        newText = newValue;
                        // The enabled flag also goes through User_UpdateEnabled, with the text
                        // converted back to a bool by clsCommon.ToBoolean.
                        clsSQL.User_UpdateEnabled(userId, clsCommon.ToBoolean((object)newValue));
                    }
                    else if (fieldName == StringResources.StringResources.GetString2(504854))
                    {
                        logField = StringResources.StringResources.GetString2(504958);
                        oldText = oldValue;
                        newText = newValue;
                    }
                    // If fieldName matches none of the branches above, the record is still
                    // updated. The log entry then goes out with an empty field caption and empty
                    // old and new text.
                    clsFuncs.WriteClientUserLog(StringResources.StringResources.GetString2(504992), logKey, logField, StringResources.StringResources.GetString2(505010), oldText, newText);
                }
            }
        }

        /// <summary>
        /// Reads the stored enabled flag from the column named by that resource and calls
        /// User_UpdateEnabled only when it differs from the requested value. Repeated calls with
        /// the same value cause no write.
        /// </summary>
        private void SetUserEnabled(bool enabled, string userId, string userName)
        {
            bool currentEnabled = clsCommon.ToBoolean((object)clsSQL.UserInfo_GetSingleRecord(userId, StringResources.StringResources.GetString2(505030)));
            if (currentEnabled != enabled)
            {
                clsSQL.User_UpdateEnabled(userId, enabled);
            }
        }

        /// <summary>
        /// Inserts a new user and then stores the photo. Success and failure are counted in
        /// photoUpdatedCount and photoFailedCount, not in successCount. A failed insert counts as a
        /// photo failure and skips the photo step.
        /// </summary>
        private void InsertUserWithPhoto(string userId, string userName, string password, int privilege, bool enabled, string photo, bool isNameReady)
        {
            userName = isNameReady ? userName : AppLib.Data.Function.FromDeviceUsername(userName);
            userName = userName == "" ? userId : userName;
            if (clsSQL.User_InsertUserInfo(userId, userName, password, privilege, enabled, ((object[])MainWindow.selectedNode.Tag)[0].ToString(), cboDutyGroup.EditValue.ToString()))
            {
                WriteUserInsertLog(userId, userName, StringResources.StringResources.GetString2(505048));
                if (!string.IsNullOrEmpty(photo))
                {
                    // Photos longer than 100000 Base64 characters, which is about 75,000 decoded
                    // bytes, are decoded, loaded as an image and re-encoded by ReturnSaveJpeg with
                    // the argument 50. Shorter photos are stored unchanged. Invalid Base64 or
                    // image data throws here, and nothing in this method catches it.
                    if (photo.Length > 100000)
                    {
                        byte[] imageBytes = Convert.FromBase64String(photo);
                        using (MemoryStream m = new MemoryStream(imageBytes))
                        {
                            System.Drawing.Image image = System.Drawing.Image.FromStream(m);
                            photo = AppLib.Data.Function.ReturnSaveJpeg(image, 50);
                        }
                    }
                }
                // User_UpdatePhoto is called whether or not the photo text is empty.
                if (clsSQL.User_UpdatePhoto(userId, photo))
                {
                    photoUpdatedCount++;
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(505058)).Replace(StringResources.StringResources.GetString2(505106), userId), false);
                }
                else
                {
                    photoFailedCount++;
                    ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(505114)).Replace(StringResources.StringResources.GetString2(505160), userId), true);
                }
            }
            else
            {
                photoFailedCount++;
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(505168)).Replace(StringResources.StringResources.GetString2(505214), userId), true);
            }
        }

        /// <summary>
        /// Stores a photo for an existing user, shrinking it by the same 100000-character rule as
        /// InsertUserWithPhoto. Empty or null input returns with no change.
        /// </summary>
        private void UpdateUserPhoto(string userId, string photo)
        {
            if (string.IsNullOrEmpty(photo))
            {
                return;
            }
            if (photo.Length > 100000)
            {
                byte[] imageBytes = Convert.FromBase64String(photo);
                using (MemoryStream m = new MemoryStream(imageBytes))
                {
                    System.Drawing.Image image = System.Drawing.Image.FromStream(m);
                    photo = AppLib.Data.Function.ReturnSaveJpeg(image, 50);
                }
            }
            // Only a successful update is counted and reported. A false result leaves every
            // counter unchanged and shows no status.
            if (clsSQL.User_UpdatePhoto(userId, photo))
            {
                photoUpdatedCount++;
                ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(505222)).Replace(StringResources.StringResources.GetString2(505270), userId), false);
            }
        }

            /// <summary>
            /// Returns a new array holding the first iByteLength bytes of buffer. The contents are
            /// not examined, so every byte after that length is dropped whatever its value. For
            /// example, a 10-byte buffer with iByteLength 4 yields bytes 0 to 3. A length larger
            /// than the buffer makes Array.Copy throw, and a negative length makes the array
            /// allocation throw.
            /// </summary>
            public static byte[] RemoveEmptyByteArray(byte[] buffer, int iByteLength)
            {
                byte[] trans = new byte[iByteLength];
                Array.Copy(buffer, trans, iByteLength);
                return trans;
            }
    }
}
