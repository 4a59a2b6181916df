/*
 * Reads user records from a user file on USB storage through a class_ZKUSB_Management object and
 * turns them into DataTables for the ReadFromUSB window. test1 opens the file with
 * SSR_ReadUserFile and pulls records one at a time with SSR_GetUserFileDataCard. It reads the ID
 * as an int or as a string depending on SystemSettings.UserIDFormat, and marks whether a matching
 * .jpg exists in the image and ID-photo folders. test2 uses ReadUserFile and GetUserFileDataCard
 * instead, picks the card number form from cboUserID, and leaves the photo columns empty. Both
 * stop after more than 4000 counted records, log exceptions through clsFuncs.WriteErrorLog, and
 * report rejected IDs through IsNotFormat.
 */
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Microsoft.VisualBasic;
using System;
using System.Data;
using System.IO;
using System.Windows;

namespace Ingress.User {
    /// <summary>
    /// Interaction logic for ReadFromUSB.xaml
    /// </summary>
    public partial class ReadFromUSB {
        // Methods
        private DataTable test1(class_ZKUSB_Management objfile, string File_Name, string IDPhotoPath, string ImagePath, ref bool IsNotFormat) {
            //table users.
            DataTable users = new DataTable();
            // Column names pass through Strings.StrConv with VbStrConv.None, which applies no
            // conversion, so each column is named by its literal text and every row assignment
            // below must use the same text.
            users.Columns.Add(Strings.StrConv("userpin", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("check", VbStrConv.None, 0), typeof(bool));
            users.Columns.Add(Strings.StrConv("code", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("username", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("password", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("passwordlen", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("userpwd", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("privilege", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("cardnumber", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("blocked", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("groupid", VbStrConv.None, 0), typeof(int));

            users.Columns.Add(Strings.StrConv("mode", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("unkonw1", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("unkonw2", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("unkonw3", VbStrConv.None, 0), typeof(int));
            // The third argument makes isactive an expression column rather than a default, so it
            // is computed as 1 for every row and cannot be assigned, which is why no row sets it.
            users.Columns.Add(Strings.StrConv("isactive", VbStrConv.None, 0), typeof(int), Strings.StrConv("1", VbStrConv.None, 0));
            users.Columns.Add(Strings.StrConv("ImageHavePhoto", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("IDPhotoHavePhoto", VbStrConv.None, 0), typeof(string));

            DataRow newRow;
            // The ref locals are overwritten by each successful read; i counts processed records
            // and becomes the row's userpin, so that column holds a running index, not the device
            // PIN.
            int UserPIN = 0, Privelage = 0, Enable = 0, i = 0;
            string Card = string.Empty, Password = string.Empty, Name = string.Empty, Password_ = string.Empty, Password_db = String.Empty;

            try {
                // A non-zero return from SSR_ReadUserFile skips all reading and returns the table
                // with its columns but no rows.
                if (objfile.SSR_ReadUserFile(File_Name) == 0) {
                    // UserIDFormat 0 reads each ID through the int overload; any other value uses
                    // the string overload below.
                    if (SystemSettings.UserIDFormat == 0) {
                        // Each call returns 0 while a record was read into the ref variables, and
                        // the first non-zero return ends the loop; records with PIN 0 are skipped
                        // and not counted.
                        while (objfile.SSR_GetUserFileDataCard(ref UserPIN, ref Name, ref Password, ref Privelage, ref Enable, ref Card, ref Password_) == 0) {
                            if (UserPIN != 0) {
                                newRow = users.NewRow();
                                newRow[Strings.StrConv("userpin", VbStrConv.None, 0)] = i;
                                newRow[Strings.StrConv("check", VbStrConv.None, 0)] = false;
                                // code holds the PIN after clsFuncs.UserID_AutoCorrection,
                                // username holds the raw PIN text, and the password column
                                // receives the record's Name.
                                newRow[Strings.StrConv("code", VbStrConv.None, 0)] = clsFuncs.UserID_AutoCorrection(UserPIN.ToString());
                                newRow[Strings.StrConv("username", VbStrConv.None, 0)] = UserPIN.ToString();
                                newRow[Strings.StrConv("password", VbStrConv.None, 0)] = Name;
                                // passwordlen comes from clsFuncs.ReturnPasswordLength, while
                                // userpwd keeps the password text itself.
                                newRow[Strings.StrConv("passwordlen", VbStrConv.None, 0)] = clsFuncs.ReturnPasswordLength(Password);
                                newRow[Strings.StrConv("userpwd", VbStrConv.None, 0)] = Password;
                                newRow[Strings.StrConv("privilege", VbStrConv.None, 0)] = Privelage;
                                // cardnumber is filled from Password_, with null stored as an
                                // empty string.
                                newRow[Strings.StrConv("cardnumber", VbStrConv.None, 0)] = (Password_ == null ? string.Empty : Password_);
                                // blocked, groupid and mode are fixed at 0; unkonw1 to unkonw3 are
                                // left unassigned.
                                newRow[Strings.StrConv("blocked", VbStrConv.None, 0)] = 0;
                                newRow[Strings.StrConv("groupid", VbStrConv.None, 0)] = 0;
                                newRow[Strings.StrConv("mode", VbStrConv.None, 0)] = 0;
                                // (char)92 is a backslash, so for PIN 15 this checks
                                // ImagePath\15.jpg; the result is stored as the text "true" or
                                // "false", not as a bool.
                                newRow[Strings.StrConv("ImageHavePhoto", VbStrConv.None, 0)] = System.IO.File.Exists(string.Concat(ImagePath, ((char)(92)).ToString(), UserPIN.ToString(), ".jpg")) ? "true" : "false";
                                newRow[Strings.StrConv("IDPhotoHavePhoto", VbStrConv.None, 0)] = System.IO.File.Exists(string.Concat(IDPhotoPath, ((char)(92)).ToString(), UserPIN.ToString(), ".jpg")) ? "true" : "false";
                                if (SystemSettings.UserIDFormat == 1)
                                    users.Rows.Add(newRow);
                                else {
                                    // A row is kept only if clsCommon.String_IsDigitsOnly accepts
                                    // the PIN text and it is not "0"; otherwise the row is dropped
                                    // and IsNotFormat is set. The flag is never reset here, so the
                                    // caller's value stays unless some record is rejected.
                                    if (clsCommon.String_IsDigitsOnly(UserPIN.ToString()) && UserPIN.ToString() != "0")
                                        users.Rows.Add(newRow);
                                    else
                                        IsNotFormat = true;
                                }
                                // i grows for dropped rows too, so kept rows can skip index
                                // values: kept, dropped, kept gives userpin 0 and 2.
                                i++;
                                // Processing the 4001st counted record makes i 4001; the table is
                                // disposed and reading stops, and that same table object is still
                                // returned below.
                                if (i > 4000) {
                                    users.Dispose();
                                    break;
                                }
                            }
                        }
                    }
                    else {
                        // In the string-ID branch the ID arrives in Password_db, and records whose
                        // ID is "0" or empty are skipped without counting.
                        while (objfile.SSR_GetUserFileDataCard(ref Password_db, ref Name, ref Password, ref Privelage, ref Enable, ref Card, ref Password_) == 0) {
                            if (Password_db != "0" && Password_db != "") {
                                newRow = users.NewRow();
                                newRow[Strings.StrConv("userpin", VbStrConv.None, 0)] = i;
                                newRow[Strings.StrConv("check", VbStrConv.None, 0)] = false;
                                newRow[Strings.StrConv("code", VbStrConv.None, 0)] = clsFuncs.UserID_AutoCorrection(Password_db);
                                newRow[Strings.StrConv("username", VbStrConv.None, 0)] = Password_db;
                                newRow[Strings.StrConv("password", VbStrConv.None, 0)] = Name;
                                newRow[Strings.StrConv("passwordlen", VbStrConv.None, 0)] = clsFuncs.ReturnPasswordLength(Password);
                                newRow[Strings.StrConv("userpwd", VbStrConv.None, 0)] = Password;
                                newRow[Strings.StrConv("privilege", VbStrConv.None, 0)] = Privelage;
                                newRow[Strings.StrConv("cardnumber", VbStrConv.None, 0)] = (Password_ == null ? string.Empty : Password_);
                                newRow[Strings.StrConv("blocked", VbStrConv.None, 0)] = 0;
                                newRow[Strings.StrConv("groupid", VbStrConv.None, 0)] = 0;
                                newRow[Strings.StrConv("mode", VbStrConv.None, 0)] = 0;
                                // The photo paths use the string ID text directly, e.g. ID A7
                                // checks ImagePath\A7.jpg.
                                newRow[Strings.StrConv("ImageHavePhoto", VbStrConv.None, 0)] = System.IO.File.Exists(string.Concat(ImagePath, ((char)(92)).ToString(), Password_db, ".jpg")) ? "true" : "false";
                                newRow[Strings.StrConv("IDPhotoHavePhoto", VbStrConv.None, 0)] = System.IO.File.Exists(string.Concat(IDPhotoPath, ((char)(92)).ToString(), Password_db, ".jpg")) ? "true" : "false";
                                // Every accepted string ID is added without the digit check, so
                                // IsNotFormat is left unchanged in this branch.
                                users.Rows.Add(newRow);
                                i++;
                                // Same limit as the int branch: the table is disposed after the
                                // 4001st added row and reading ends.
                                if (i > 4000) {
                                    users.Dispose();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Any exception is logged and not rethrown, so the caller receives whatever rows
                // were added before it.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User.ReadFromUSB.test1", "Function Invocation Error", ex.ToString());
            }
            return users;
        }

        /// <summary>
        /// Builds the same kind of user table as test1 through ReadUserFile and
        /// GetUserFileDataCard, always reading the PIN as an int, with the card number form taken
        /// from cboUserID and both photo columns left as empty text.
        /// </summary>
        private DataTable test2(class_ZKUSB_Management objfile, string File_Name, DataTable getDataFromDevice, DataTable getDataFromDataBase, DataTable getFingerprints, ref bool IsNotFormat) {
            //table users.
            DataTable users = new DataTable();
            users.Columns.Add(Strings.StrConv("userpin", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("check", VbStrConv.None, 0), typeof(bool));
            users.Columns.Add(Strings.StrConv("code", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("username", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("password", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("passwordlen", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("userpwd", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("privilege", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("cardnumber", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("blocked", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("groupid", VbStrConv.None, 0), typeof(int));

            users.Columns.Add(Strings.StrConv("mode", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("unkonw1", VbStrConv.None, 0), typeof(int));
            users.Columns.Add(Strings.StrConv("unkonw2", VbStrConv.None, 0), typeof(int));
            // unkonw7 is never assigned and stays DBNull; unkonw8 is an expression column computed
            // as 2 for every row, so it cannot be set per row.
            users.Columns.Add(Strings.StrConv("unkonw7", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("unkonw8", VbStrConv.None, 0), typeof(int), Strings.StrConv("2", VbStrConv.None, 0));
            users.Columns.Add(Strings.StrConv("ImageHavePhoto", VbStrConv.None, 0), typeof(string));
            users.Columns.Add(Strings.StrConv("IDPhotoHavePhoto", VbStrConv.None, 0), typeof(string));

            DataRow newRow;
            int UserPIN = 0, Privelage = 0, Enable = 0, i = 0;
            string Card = string.Empty, Password = string.Empty, Name = string.Empty, Password_ = string.Empty;
            // Stays false if reading cboUserID throws, though the catch then returns the empty
            // table anyway.
            bool isCardnumberIntegerType = false;

            try {
                // cboUserID index 1 makes GetUserFileDataCard treat card numbers as integers; any
                // other index, including -1 for no selection, passes false.
                isCardnumberIntegerType = (cboUserID.SelectedIndex == 1) ? true : false;
                // A non-zero return from ReadUserFile returns the table with columns and no rows.
                if (objfile.ReadUserFile(File_Name) == 0) {
                    while (objfile.GetUserFileDataCard(ref UserPIN, ref Name, ref Password, ref Privelage, ref Enable, ref Card, ref Password_, isCardnumberIntegerType) == 0) {
                        // PIN 0 records are skipped and not counted, as in test1.
                        if (UserPIN != 0) {
                            newRow = users.NewRow();
                            newRow[Strings.StrConv("userpin", VbStrConv.None, 0)] = i;
                            newRow[Strings.StrConv("check", VbStrConv.None, 0)] = false;
                            newRow[Strings.StrConv("code", VbStrConv.None, 0)] = clsFuncs.UserID_AutoCorrection(UserPIN.ToString());
                            newRow[Strings.StrConv("username", VbStrConv.None, 0)] = UserPIN.ToString();
                            newRow[Strings.StrConv("password", VbStrConv.None, 0)] = Name;
                            newRow[Strings.StrConv("passwordlen", VbStrConv.None, 0)] = clsFuncs.ReturnPasswordLength(Password);
                            newRow[Strings.StrConv("userpwd", VbStrConv.None, 0)] = Password;
                            newRow[Strings.StrConv("privilege", VbStrConv.None, 0)] = Privelage;
                            newRow[Strings.StrConv("cardnumber", VbStrConv.None, 0)] = (Password_ == null ? string.Empty : Password_);
                            newRow[Strings.StrConv("blocked", VbStrConv.None, 0)] = 0;
                            newRow[Strings.StrConv("groupid", VbStrConv.None, 0)] = 0;
                            newRow[Strings.StrConv("mode", VbStrConv.None, 0)] = 0;
                            // Unlike test1, unkonw1 and unkonw2 are set to 0 on every row.
                            newRow[Strings.StrConv("unkonw1", VbStrConv.None, 0)] = 0;
                            newRow[Strings.StrConv("unkonw2", VbStrConv.None, 0)] = 0;
                            // No file checks are made here; both photo columns hold empty text
                            // instead of "true" or "false".
                            newRow[Strings.StrConv("ImageHavePhoto", VbStrConv.None, 0)] = "";
                            newRow[Strings.StrConv("IDPhotoHavePhoto", VbStrConv.None, 0)] = "";
                            if (SystemSettings.UserIDFormat == 1)
                                users.Rows.Add(newRow);
                            else {
                                // Rows are kept under UserIDFormat 1, or when the PIN text passes
                                // clsCommon.String_IsDigitsOnly and is not "0"; any other row is
                                // dropped and IsNotFormat is set to true.
                                if (clsCommon.String_IsDigitsOnly(UserPIN.ToString()) && UserPIN.ToString() != "0")
                                    users.Rows.Add(newRow);
                                else
                                    IsNotFormat = true;
                            }
                            // i counts dropped rows as well, so userpin values of kept rows may
                            // have gaps.
                            i++;
                            // After the 4001st counted record the table is disposed and the loop
                            // ends; the disposed table is what gets returned.
                            if (i > 4000) {
                                users.Dispose();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Errors are logged under the label getDataFromDeviceTable, and the rows added
                // before the failure are returned.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User.ReadFromUSB.getDataFromDeviceTable", "Function Invocation Error", ex.ToString());
            }
            return users;
        }
    }
}
