/*
 * Builds DataTables of users and fingerprint templates for the read-from-USB screen from three
 * kinds of source: raw buffers parsed by UDiskStructVisibleLight, files on a USB drive read
 * through class_ZKUSB_Management, and a connected device reached through an Ingressus object. Each
 * method creates its own table with fixed column names, fills it from a parsed table or from a
 * loop that reads until a call reports no more data, and returns it. The user lists share one
 * filter: when SystemSettings.UserIDFormat is not 1, rows whose ID is not all digits are dropped
 * and the caller's ref flag is set to true. Exceptions raised while reading are written to the
 * error log, and the partly filled table is returned instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.User
{
    public partial class ReadFromUSB : UserControl
    {
        /// <summary>
        /// List User From Device
        /// </summary>
        /// <param name="ByteBuffer"></param>
        /// <returns></returns>
        private DataTable ListDeviceBioLight(string ByteBuffer, string ByteBufferFIR, string PhotoPath, string FPPath, ref bool UserIDFormatBOOL)
        {
            // Parses the main user buffer and the second buffer into tables, then copies each user
            // into a grid row with a privilege level, photo and fingerprint flags, and values from
            // the matching entry of the second table. param is passed unchanged to the error log
            // and stays empty.
            string param = "";

            AppLib.Data.lib.UDiskStructVisibleLight StVisibleLight = new AppLib.Data.lib.UDiskStructVisibleLight();

            // RolNum holds a 1-based row number, and RolChecked starts as false for every row.
            DataTable dtdata = new DataTable();
            dtdata.Columns.Add("RolNum", typeof(Int32));
            dtdata.Columns.Add("RolChecked", typeof(bool));
            dtdata.Columns.Add("User ID", typeof(string));
            dtdata.Columns.Add("Name", typeof(string));
            dtdata.Columns.Add("Badge Number", typeof(string));
            dtdata.Columns.Add("Card Number", typeof(string));
            dtdata.Columns.Add("Password", typeof(string));
            dtdata.Columns.Add("Privilege", typeof(int));
            dtdata.Columns.Add("Group", typeof(string));

            dtdata.Columns.Add("Tzi", typeof(int));
            dtdata.Columns.Add("Tz2", typeof(int));

            dtdata.Columns.Add("Tz3", typeof(int));
            dtdata.Columns.Add("Tz4", typeof(int));
            dtdata.Columns.Add("Prox / MF Card ID", typeof(int));
            dtdata.Columns.Add("Tz6", typeof(int));
            // Tz5 is a computed column with the expression "Tz2", so its value comes from Tz2 of
            // the same row rather than holding its own data.
            dtdata.Columns.Add("Tz5", typeof(int), "Tz2");

            dtdata.Columns.Add("Photo", typeof(string));
            dtdata.Columns.Add("Finger", typeof(string));

            try
            {
                // Both parsed tables are disposed when the using block ends, after their rows have
                // been copied into dtdata, which is the table returned.
                using (DataTable table = StVisibleLight.BufferToProtocolData(ByteBuffer))
                using (DataTable tableFIR = StVisibleLight.BufferToProtocolData(ByteBufferFIR))
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {

                        DataRow row = dtdata.NewRow();

                        row["RolNum"] = i + 1;
                        row["RolChecked"] = false;
                        // The stored User ID goes through UserID_AutoCorrection. The photo and
                        // fingerprint file names and the lookup in tableFIR below use the raw
                        // UserID from the buffer instead.
                        row["User ID"] = AppLib.lib.clsFuncs.UserID_AutoCorrection(table.Rows[i]["UserID"].ToString());

                        row["Name"] = table.Rows[i]["Name"].ToString();
                        row["Badge Number"] = table.Rows[i]["Badgenumber"].ToString();
                        row["Password"] = AppLib.lib.clsFuncs.ReturnPasswordLength(table.Rows[i]["PWord"].ToString());
                        row["Group"] = table.Rows[i]["Grpid"].ToString();
                        // Device roles are mapped to this grid's privilege levels: 2 becomes 1, 6
                        // and 14 become 2, and any other value, including 0, becomes 0. For
                        // example, a buffer role of 14 is stored as Privilege 2.
                        int Privilege = AppLib.lib.clsCommon.ToInt(table.Rows[i]["Role"]);

                        switch (Privilege) 
                        { 
                            
                            case 2: //Auth Issuer

                                Privilege = 1;
                                break;
                            case 6: //Admin (Master)
                            case 14: //Auth Issuer (Admin)
                                Privilege = 2;
                                break;
                            default://    = 0
                                Privilege = 0;
                                break;
                        }
                        row["Privilege"] = Privilege;
                        row["Prox / MF Card ID"] = table.Rows[i]["CardNumber"].ToString();

                        row["Tzi"] = 0;
                        row["Tz2"] = 0;
                        row["Tz3"] = 0;
                        // Photo and Finger report whether a file named after the raw user ID
                        // exists. For example, PhotoPath "E:\photo" and UserID "15" check
                        // E:\photo\15.jpg, and FPPath is checked for 15.png in the same way.
                        row["Photo"] = (System.IO.File.Exists(PhotoPath + @"\" + table.Rows[i]["UserID"].ToString() + ".jpg") == true) ? "Yes" : "No";
                        row["Finger"] = (System.IO.File.Exists(FPPath + @"\" + table.Rows[i]["UserID"].ToString() + ".png") == true) ? "Yes" : "No";

                        row["Tz5"] = 0;

                        // The user ID is inserted unquoted into the filter, so user 15 gives the
                        // expression userid=15. Only the first match supplies Tzi and Tz2; with no
                        // match, both are set to empty strings.
                        DataRow[] auroParams = tableFIR.Select("userid=" + table.Rows[i]["UserID"].ToString() + "");
                        if (auroParams.Length > 0)
                        {
                            row["Tzi"] = auroParams[0]["password"].ToString();
                            row["Tz2"] = auroParams[0]["role"].ToString();
                        }
                        else
                        {
                            row["Tzi"] = "";
                            row["Tz2"] = "";
                        }

                        // With UserIDFormat 1, every row is kept. Otherwise a row is kept only if
                        // its raw UserID is non-empty and all digits, and each dropped row sets
                        // UserIDFormatBOOL. The flag is only ever set to true here, so the caller
                        // decides its starting value.
                        if (AppLib.IngressLib.SystemSettings.UserIDFormat == 1)
                        {
                            dtdata.Rows.Add(row);

                        }
                        else
                        {
                            if (AppLib.lib.clsCommon.String_IsDigitsOnly(table.Rows[i]["UserID"].ToString()) && table.Rows[i]["UserID"].ToString() != "")
                            {
                                dtdata.Rows.Add(row);
                            }
                            else
                                UserIDFormatBOOL = true;

                        }



                        // The cap is checked after row i has been handled, so reading stops once
                        // index 4001 is processed, which is after 4002 buffer rows.
                        if (i > 4000)
                        {
                            dtdata.Dispose();
                            break;
                        }


                    }
                }


            }

            catch (Exception ex)
            {
                // The error is logged with the current class and method name, and any rows added
                // before the exception are still returned.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                                                AppLib.lib.clsCommon.GetCurrentClassAndMethod(System.Diagnostics.StackFrame.OFFSET_UNKNOWN),
                                                param, ex.ToString());
            }

            return dtdata;
        }

        /// <summary>
        /// Reads users from a connected device after unlocking it with MachinePwd, and counts each
        /// user's fingerprint templates in dtFIR. dtFIR needs a USERID column for the Select below
        /// to work.
        /// </summary>
        private DataTable ListDataBio(Ingressus.Ingressus zkemkeeper, DataTable dtFIR, string MachinePwd, ref bool UserIDFormatBOOL)
        {
            DataTable dtdata = new DataTable();

            dtdata.Columns.Add("RolNum", typeof(Int32));
            dtdata.Columns.Add("RolChecked", typeof(bool));
            dtdata.Columns.Add("User ID", typeof(string));
            dtdata.Columns.Add("Name", typeof(string));
            dtdata.Columns.Add("Badge Number", typeof(string));
            dtdata.Columns.Add("Card Number", typeof(string));
            dtdata.Columns.Add("Password", typeof(string));
            dtdata.Columns.Add("Privilege", typeof(Int32));
            dtdata.Columns.Add("Group", typeof(string));
            dtdata.Columns.Add("Tzi", typeof(Int32));
            dtdata.Columns.Add("Tz2", typeof(Int32));
            dtdata.Columns.Add("Tz3", typeof(Int32));
            dtdata.Columns.Add("Tz4", typeof(Int32));
            DataRow row;

            // These locals receive the out values of GetUserInfo on each pass of the loop and are
            // overwritten by every call.
            int Id = 0;

            string Name = string.Empty;
            string Pass = string.Empty;
            string Badge = string.Empty;
            string Prox = string.Empty;
            string Card = string.Empty;
            string Template = string.Empty;
            int Role = 0;
            int Privilege = 0;

            // countIndex numbers the rows from 0, unlike the 1-based RolNum in ListDeviceBioLight,
            // and it also drives the 4000-user cap.
            int countIndex = 0;

            try
            {
                // If the device cannot be opened with MachinePwd, the user is asked to check the
                // network connection and an empty table is returned.
                if (zkemkeeper.Keylock_ReadAllDeviceData(MachinePwd, "ACTIVE_MACHINE") == true)
                {

                    // GetUserInfo is called until it returns false, each call giving the next
                    // user. Entries with Id 0 are skipped without using up a row number.
                    while (zkemkeeper.GetUserInfo(out Id, out Role, out Name, out Badge, out Privilege, out Pass, out Prox, out Card))
                    {

                        if (Id != 0)
                        {
                            row = dtdata.NewRow();

                            row["RolNum"] = countIndex;
                            row["RolChecked"] = false;
                            row["User ID"] = Id;
                            row["Name"] = Id.ToString();
                            row["Badge Number"] = Name;
                            row["Card Number"] = AppLib.lib.clsFuncs.ReturnPasswordLength(Pass);
                            row["Password"] = Pass;

                            // This role mapping differs from the one in ListDeviceBioLight: 14
                            // becomes 2, 6 becomes 3, and anything else becomes 0. For example, a
                            // device role of 6 shows as Privilege 3.
                            switch (Role)
                            {
                                case 14: //Auth Issuer (Admin)
                                    Role = 2;
                                    break;
                                case 6: //Auth Issuer
                                    Role = 3;
                                    break;
                                default://    = 0
                                    Role = 0;
                                    break;
                            }
                            row["Privilege"] = Role;
                            row["Group"] = Badge;
                            row["Tzi"] = 0;

                            // Tz2 holds how many rows of dtFIR belong to this user. For example,
                            // if three finger templates were read for ID 27, the filter USERID=27
                            // matches three rows and Tz2 is 3.
                            DataRow[] tempRow = dtFIR.Select("USERID=" + Id + "");
                            row["Tz2"] = tempRow.Length;
                            row["Tz3"] = 0;
                            row["Tz4"] = 0;

                            // This is the same ID filter as in ListDeviceBioLight, applied to the
                            // string form of the integer Id.
                            if (AppLib.IngressLib.SystemSettings.UserIDFormat == 1)
                            {
                                dtdata.Rows.Add(row);

                            }
                            else
                            {
                                if (AppLib.lib.clsCommon.String_IsDigitsOnly(Id.ToString()) && Id.ToString() != "")
                                {
                                    dtdata.Rows.Add(row);
                                }
                                else
                                    UserIDFormatBOOL = true;

                            }

                            // countIndex rises after each non-zero Id, even when the format filter
                            // drops the row. The loop therefore stops after 4001 such users.
                            countIndex++;
                            if (countIndex > 4000)
                            {
                                dtdata.Dispose();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please check the device is connected to the network!"),
                              AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                                                AppLib.lib.clsCommon.GetCurrentClassAndMethod(System.Diagnostics.StackFrame.OFFSET_UNKNOWN),
                                                "--", ex.ToString());
            }

            return dtdata;
        }

        /// <summary>
        /// List Finger Templates From USB
        /// </summary>
        /// <param name="_class_ZKUSB"></param>
        /// <returns></returns>
        private DataTable ListDeviceBioTemplate(AppLib.Data.class_ZKUSB_Management _class_ZKUSB, string PathAdmin)
        {
            // Reads fingerprint templates from template.dat at the chosen USB location, using the
            // user file at PathAdmin. The column names are shared with the other template lists:
            // Finger Template holds the finger index and Description holds the template text.
            DataTable dtuser_time = new DataTable();

            dtuser_time.Columns.Add("User ID", typeof(string));
            dtuser_time.Columns.Add("Finger Template", typeof(string));
            dtuser_time.Columns.Add("Description", typeof(string));

            DataRow row;

            int dwEnrollNumber = 0;
            int dwFingerIndex = 0;
            string strTemplate = string.Empty;
            string Path = string.Empty;

            try
            {
                // If the group box header differs from the localized "USB Path" text, the folder
                // comes from the typed path box. Otherwise it comes from the selected drive in the
                // combo box.
                if (groupBox1.Header.ToString() != AppLib.lib.clsFuncs.PopulateMultilangual("USB Path"))
                {
                    Path = txtUSBPath.Text.Trim() + @"\template.dat";
                }
                else
                {
                    Path = cboDriveName.EditValue.ToString().Trim() + @"\template.dat";
                }

                // When template.dat is missing, nothing is read and an empty table is returned
                // without any message.
                if (System.IO.File.Exists(Path) == true)
                {
                    // The user file is read with ReadUserFile first. SSR_ReadUserFile is called
                    // only if that returns non-zero, because of the short-circuit ||. A return of
                    // 0 counts as success for every call in this method.
                    bool userFileRead = _class_ZKUSB.ReadUserFile(PathAdmin) == 0
                                        || _class_ZKUSB.SSR_ReadUserFile(PathAdmin) == 0;

                    if (userFileRead && _class_ZKUSB.ReadTemplateFile(Path) == 0)
                    {
                        // GetTemplateFileData returns the stored templates one at a time until it
                        // gives a non-zero result. The three ref variables are overwritten by each
                        // call before the row is built.
                        while (_class_ZKUSB.GetTemplateFileData(ref dwEnrollNumber, ref dwFingerIndex, ref strTemplate) == 0)
                        {
                            row = dtuser_time.NewRow();
                            row["User ID"] = dwEnrollNumber.ToString();
                            row["Finger Template"] = dwFingerIndex.ToString();
                            row["Description"] = strTemplate;
                            dtuser_time.Rows.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                                                AppLib.lib.clsCommon.GetCurrentClassAndMethod(System.Diagnostics.StackFrame.OFFSET_UNKNOWN),
                                                "--", ex.ToString());
            }

            return dtuser_time;
        }

            /// <summary>
            /// List User From Device Biometric
            /// </summary>
            /// <param name="_class_ZKUSB"></param>
            /// <returns></returns>
            /// 
            private DataTable ListDeviceBio(AppLib.Data.class_ZKUSB_Management _class_ZKUSB, string PathAdmin)
        {
            // Reads finger data from biodata.dat into the same three columns as
            // ListDeviceBioTemplate. It reads user IDs as integers or as strings, depending on
            // UserIDFormat.
            DataTable dtuser_time = new DataTable();

            dtuser_time.Columns.Add("User ID", typeof(string));
            dtuser_time.Columns.Add("Finger Template", typeof(string));
            dtuser_time.Columns.Add("Description", typeof(string));

            DataRow row;


            int dwEnrollNumber = 0;
            int dwFingerIndex = 0;
            string strTemplate = string.Empty;
            string Path = string.Empty;
            string Template = string.Empty;

            try
            {
                // The folder is chosen the same way as in ListDeviceBioTemplate, but the file name
                // is biodata.dat.
                if (groupBox1.Header.ToString() != AppLib.lib.clsFuncs.PopulateMultilangual("USB Path"))
                {
                    Path = txtUSBPath.Text.Trim() + @"\biodata.dat";

                }
                else
                {
                    Path = cboDriveName.EditValue.ToString().Trim() + @"\biodata.dat";

                }

                if (System.IO.File.Exists(Path) == true)
                {
                    // ReadUserFile is tried first. The else branch falls back to SSR_ReadUserFile
                    // only when ReadUserFile returns non-zero, and then reads biodata.dat in the
                    // same way.
                    if (_class_ZKUSB.ReadUserFile(PathAdmin) == 0)
                    {
                        if (_class_ZKUSB.ReadFinger10File(Path) == 0)
                        {
                            // UserIDFormat 0 reads the enroll number as an integer, so ID 42 is
                            // stored as "42". Any other value uses the string overload, which
                            // fills Template, and that text is stored as the User ID as it is.
                            if (AppLib.IngressLib.SystemSettings.UserIDFormat == 0)
                            {
                                while (_class_ZKUSB.GetFinger10FileData(ref dwEnrollNumber, ref dwFingerIndex, ref strTemplate) == 0)
                                {
                                    row = dtuser_time.NewRow();
                                    row["User ID"] = dwEnrollNumber.ToString();
                                    row["Finger Template"] = dwFingerIndex.ToString();
                                    row["Description"] = strTemplate;
                                    dtuser_time.Rows.Add(row);

                                }

                            }
                            else
                            {
                                while (_class_ZKUSB.GetFinger10FileData(ref Template, ref dwFingerIndex, ref strTemplate) == 0)
                                {
                                    row = dtuser_time.NewRow();
                                    row["User ID"] = Template;
                                    row["Finger Template"] = dwFingerIndex.ToString();
                                    row["Description"] = strTemplate;
                                    dtuser_time.Rows.Add(row);

                                }
                            }

                        }

                    }

                    else
                    {
                        // This fallback is reached only when ReadUserFile failed. If
                        // SSR_ReadUserFile also returns non-zero, the table stays empty.
                        if (_class_ZKUSB.SSR_ReadUserFile(PathAdmin) == 0)
                        {
                            if (_class_ZKUSB.ReadFinger10File(Path) == 0)
                            {
                                if (AppLib.IngressLib.SystemSettings.UserIDFormat == 0)
                                {
                                    while (_class_ZKUSB.GetFinger10FileData(ref dwEnrollNumber, ref dwFingerIndex, ref strTemplate) == 0)
                                    {
                                        row = dtuser_time.NewRow();
                                        row["User ID"] = dwEnrollNumber.ToString();
                                        row["Finger Template"] = dwFingerIndex.ToString();
                                        row["Description"] = strTemplate;
                                        dtuser_time.Rows.Add(row);

                                    }

                                }
                                else
                                {
                                    // This uses the same string-ID overload as the branch above.
                                    // dwFingerIndex and strTemplate are refreshed by every call.
                                    while (_class_ZKUSB.GetFinger10FileData(ref Template, ref dwFingerIndex, ref strTemplate) == 0)
                                    {
                                        row = dtuser_time.NewRow();
                                        row["User ID"] = Template;
                                        row["Finger Template"] = dwFingerIndex.ToString();
                                        row["Description"] = strTemplate;
                                        dtuser_time.Rows.Add(row);

                                    }
                                }
                            }
                        }
                    }
                }

            }


            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                                                AppLib.lib.clsCommon.GetCurrentClassAndMethod(System.Diagnostics.StackFrame.OFFSET_UNKNOWN),
                                                "--", ex.ToString());
            }

            return dtuser_time;
        }
    

    /// <summary>
    /// Reads every fingerprint template from a connected device after unlocking it with MachineCode
    /// in TEMP_MACHINE mode. If unlocking fails, no message is shown and an empty table is
    /// returned.
    /// </summary>
    private DataTable ListDataBioTemplate(Ingressus.Ingressus _class_ZKEMKeeper, string MachineCode)
        {
            DataTable dtuser_time = new DataTable();

            dtuser_time.Columns.Add("User ID", typeof(string));
            dtuser_time.Columns.Add("Finger Template", typeof(string));
            dtuser_time.Columns.Add("Description", typeof(string));

            DataRow row;

            int dwEnrollNumber = 0;
            int dwFingerIndex = 0;
            string Template = string.Empty;

            try
            {
                if (_class_ZKEMKeeper.Keylock_ReadAllDeviceData(MachineCode, "TEMP_MACHINE") == true)

                {
                    // GetUserTemplate is called until it returns false. Its flag output is read
                    // into dwFlag but never stored in the table.
                    while (_class_ZKEMKeeper.GetUserTemplate(out dwEnrollNumber, out dwFingerIndex, out int dwFlag, out Template))
                    {
                        row = dtuser_time.NewRow();
                        row["User ID"] = dwEnrollNumber.ToString();
                        row["Finger Template"] = dwFingerIndex.ToString();
                        row["Description"] = Template;
                        dtuser_time.Rows.Add(row);

                    }

                }
            }
            catch (Exception ex)
            {
                // Templates read before an exception are kept, and the logged entry uses "--" as
                // its parameter text.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName,
                                                AppLib.lib.clsCommon.GetCurrentClassAndMethod(System.Diagnostics.StackFrame.OFFSET_UNKNOWN),
                                                "--", ex.ToString());
            }

            return dtuser_time;
        }
    }

}
