/*
 * Imports face templates and user photos from a device service into the local database, working
 * through a user table one row at a time. ImportFaceFromDevice looks up each user's device-side ID
 * and, unless replace is checked, first clears the stored face data. It then either joins a
 * twelve-part template (chosen by a firmware check) or hands each face row of the bio template
 * table to ImportFaceTemplate. ImportAdmsPerson reads user info and photo, then creates the user
 * or updates only the photo. Both methods drive barProgress and update counters shared with the
 * rest of the class; GetSerialno reads one column of a device record.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using AppLib;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using AppLib.Data;

namespace Ingress.User
{
    public partial class ImportFromDevice
    {
        /// <summary>
        /// Any exception is logged and not rethrown, and it ends the loop for all remaining rows,
        /// so users after a failing one are not imported.
        /// </summary>
        private async Task ImportFaceFromDevice(DeviceInfo objDevice, DataTable dTableUser)
        {
            string strGroupID = string.Empty;
            string strUserID = string.Empty;
            // Holds the device user ID used by later template lookups. It is reset for each user
            // and overwritten when the user-info lookup returns a row.
            string strWDMSUserID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987796);
            // Starts at 1 so the bar shows the current row as its step; with Maximum set to the
            // row count, the last row sets the bar to Rows.Count.
            iProgress = 1;

            try
            {
                barProgress.Visibility = Visibility.Visible;

                barProgress.Maximum = dTableUser.Rows.Count;
                foreach (DataRow dr in dTableUser.Rows)
                {
                    // Sets the bar value through the dispatcher before the row's work starts, so
                    // the bar shows the row being processed.
                    Dispatcher.Invoke(new SetValueHandler(barProgress.SetValue),
                        DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)iProgress });

                    strUserID = dr[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987802)].ToString(); // user id
                    strWDMSUserID = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987796);

                    DataTable dt = await WDMSapi.GetUserInfoAsync(strUserID, 100);
                    try
                    {
                        // When the lookup returns no rows, strWDMSUserID keeps the value set just
                        // before the lookup, and the template lookups below use that value.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            strWDMSUserID = dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987818)].ToString(); // device user id
                        }
                    }
                    finally
                    {
                        dt?.Dispose();
                    }

                    // With replace unchecked, both the stored face template and all face bio
                    // templates are removed up front. A user with no face data on the device
                    // therefore ends up with none locally.
                    if (chkReplace.IsChecked == false)
                    {
                        clsSQL.User_RemoveFaceTemplate(strUserID);
                        AppLib.Data.Function.User_BioTemplate_RemoveAll(strUserID, (int) clsCommon.BioType.Face);
                    }

                    // The firmware string is lowercased before the match, so the test ignores
                    // case; the result picks the twelve-part template path or the generic bio
                    // template path.
                    if (objDevice.Firmware.ToLower().Contains(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987826)))
                    {
                        var t25 = new string[12];
                        var len25 = new int[12];
                        var hasBioData = false;

                        // get face template
                        DataTable dataTable = await WDMSapi.GetFaceTemplateAsync(strWDMSUserID, 100);
                        try
                        {
                            if (dataTable != null && dataTable.Rows.Count > 0)
                            {
                                // Exactly twelve rows are required. Any other count leaves
                                // hasBioData false, and the user is skipped without changing
                                // either import counter.
                                if (dataTable.Rows.Count == 12)
                                {
                                    var n = 0;
                                    foreach (DataRow dataRow in dataTable.Rows)
                                    {
                                        // Parts are stored in the order the rows come back, and
                                        // that order is the order in which they are joined below.
                                        t25[n] = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987836)].ToString();
                                        len25[n] = clsCommon.ToInt(dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987856)].ToString());
                                        n++;
                                    }
                                    hasBioData = true;
                                }
                            }
                        }
                        finally
                        {
                            dataTable?.Dispose();
                        }

                        if (hasBioData)
                        {
                            // Any existing template is removed first, so the insert leaves one
                            // face template per user.
                            if (clsSQL.User_CheckFaceTemplateExisted(strUserID))// face template existed
                            {
                                clsSQL.User_RemoveFaceTemplate(strUserID);
                            }

                            // Joins the twelve parts in row order; for example, twelve
                            // 100-character parts give a 1200-character string.
                            var strBiotemplate = string.Empty;
                            for (var n = 0; n < 12; n++)
                            {
                                strBiotemplate = strBiotemplate + t25[n];
                            }


                            // The total length is taken as the first part's length times twelve,
                            // for example 512 × 12 = 6144, whatever lengths the other eleven parts
                            // report.
                            if (clsSQL.User_InsertFaceTemplate(strUserID, strBiotemplate, 50, len25[0] * 12))
                            {
                                clsFuncs.WriteClientUserLog("Import Face", strUserID,
                                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987886),
                                    Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987914), "", "");

                                // iImport grows only when the insert succeeds. A failed insert
                                // adds to iImportErr instead and passes true to the status call.
                                iImport = iImport + 1;

                                ShowCurrentUpdateStatus(string.Empty,
                                    clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987924))
                                           .Replace(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987962), strUserID));
                            }
                            else // error
                            {
                                iImportErr = iImportErr + 1;

                                ShowCurrentUpdateStatus(string.Empty,
                                    clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1987970))
                                           .Replace(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988006), strUserID), true);
                            }

                            // Runs for every user whose twelve parts were read, whether or not the
                            // insert succeeded.
                            clsFuncs.CountFPFaceUser(dr[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988014)].ToString()); // card no
                        }
                    }
                    else
                    {
                        // Only rows whose type column equals BioType.Face are forwarded. Each one
                        // goes to ImportFaceTemplate together with the device user ID.
                        DataTable dtBio = await WDMSapi.GetBioTemplateAsync(strWDMSUserID, 100);
                        try
                        {
                            if (dtBio != null && dtBio.Rows.Count > 0)
                            {
                                // has template
                                if (AppLib.Data.Function.User_BioTemplate_Check_Face(strUserID))
                                {
                                    AppLib.Data.Function.User_BioTemplate_RemoveAll(strUserID, (int)clsCommon.BioType.Face);
                                }

                                foreach (DataRow dataRow in dtBio.Rows)
                                {
                                    if (clsCommon.ToInt(dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988030)]) == (int)clsCommon.BioType.Face) // face
                                    {
                                        ImportFaceTemplate(strUserID, dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988050)].ToString(), clsCommon.ToInt(dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988070)]),
                                            clsCommon.ToInt(dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988086)]), clsCommon.ToInt(dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988106)]), strWDMSUserID);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            dtBio?.Dispose();
                        }
                    }

                    // Advances for every row, including users skipped for lack of data, so the bar
                    // reaches the row count.
                    iProgress = iProgress + 1;
                }

                barProgress.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988120),
                                             Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988210), ex.ToString());
            }
        }

        /// <summary>
        /// For each user, checks for a photo on the device. A new user is created with the photo
        /// data; a user who already exists locally gets only the photo replaced. Exceptions are
        /// logged and stop the remaining rows.
        /// </summary>
        private async Task ImportAdmsPerson(DataTable dTableUser)
        {
            string strUserID = String.Empty;
            string strUserName = String.Empty;
            string strCardNo = String.Empty;
            int deleteFlag = 0;
            int auxIncrementKq = 1; // auxiliary variable for keeping track of how many admsPersons were read
            bool hasUserData = false; // set once a person's data and photo were read
            string strUserInfo = string.Empty;
            try
            {
                barProgress.Visibility = Visibility.Visible;

                barProgress.Maximum = dTableUser.Rows.Count;
                foreach (DataRow dr in dTableUser.Rows)
                {
                    Dispatcher.Invoke(new SetValueHandler(barProgress.SetValue),
                        DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)auxIncrementKq });

                    strUserID = dr[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988270)].ToString(); // user id
                    // With replace unchecked, the stored photo is deleted before the lookup. A
                    // user whose lookup or photo fetch returns nothing therefore loses the photo.
                    if (chkReplace.IsChecked == false)
                    {
                        clsSQL.User_RemovePhoto(strUserID); // delete photo if existed
                    }

                    // Cleared on each row so a previous user's photo data cannot be written for
                    // this user.
                    strUserInfo = string.Empty;

                    DataTable dt = await WDMSapi.GetUserInfoAsync(strUserID, 100);
                    try
                    {
                        if (dt != null && dt.Rows.Count > 0) // if data returned
                        {
                            var photo = await WDMSapi.GetUserPhoto(strUserID, 100);
                            // An empty photo reply skips the user, even when user info was
                            // returned.
                            if (photo != string.Empty)
                            {
                                // Falls back to the user ID as the name when the name column is
                                // empty.
                                strUserName = dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988286)].ToString() == string.Empty ? strUserID : dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988306)].ToString(); //full name
                                strCardNo = dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988326)].ToString(); // card no

                                deleteFlag = clsCommon.ToInt(dt.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988346)].ToString()); // delete flag

                                // Never reset between rows. It is always true when
                                // ImportXAdmsPerson runs, because strUserInfo is only non-empty
                                // after this same branch.
                                hasUserData = true;
                                // Drops the first two characters and the last one. For example, a
                                // 10-character reply keeps 7 characters starting at index 2. A
                                // reply of 2 characters or fewer gives an empty string.
                                strUserInfo = photo.Length > 2 ? photo.Substring(2, photo.Length - 3) : string.Empty;
                            }
                        }
                    }
                    finally
                    {
                        dt?.Dispose();
                    }

                    // Only users whose trimmed photo data is non-empty are added or updated; all
                    // others are left as they are.
                    if (strUserInfo != string.Empty)
                    {
                        // add user
                        if (!clsSQL.User_CheckUserExisted(strUserID))
                        {
                            // The name, card number and delete flag passed here were all read from
                            // this row's lookup, in the same branch that set strUserInfo.
                            ImportXAdmsPerson(strUserID, strUserName, strCardNo, deleteFlag, hasUserData, strUserInfo, false);
                        }
                        else // user existed
                        {
                            UpdateUserPhoto(strUserID, strUserInfo);
                        }
                        // Advances only for users added or updated, so the bar falls short of its
                        // maximum when some rows are skipped.
                        auxIncrementKq++;
                    }
                }

                barProgress.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988368),
                                             Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988438), ex.ToString());
            }
        }

        /// <summary>
        /// Takes one column from the first row of the device record returned for the given serial
        /// number.
        /// </summary>
        public async Task<string> GetSerialno(string serialno)
        {
            var strNotSupported = string.Empty;

            try
            {
                var dataTable = await WDMSapi.GetDevice(serialno);
                try
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        strNotSupported = dataTable.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1988258)].ToString();
                    }
                }
                finally
                {
                    dataTable?.Dispose();
                }
            }
            catch { }

            // Empty when no device row was found or the lookup failed, so an empty result cannot
            // tell these cases apart.
            return strNotSupported;
        }
    }
}
