/*
 * Loads one user's record into the user-detail panel and mirrors most values into the objUser and
 * objUserInfo fields. DisplayUser fetches a table by objUser.sUserID, reads only its first row,
 * and calls DisplayGender and DisplayDepartment to bind and select their combo boxes. It then runs
 * the extra-tab routines, restores the tab selections and sets the date combo. If no row comes
 * back, the detail controls keep their previous contents, but the extra-tab routines and tab
 * settings still run. A stored profile picture is decoded from Base64, shown, and also written as
 * a JPEG to a file under the startup path's Temp folder.
 */
using System;
using System.IO;
using System.Data;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using AppLib;
using AppLib.Data;
using AppLib.model;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;


using AppLib.lib;

using AppLib.IngressLib;


namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        /// <summary>
        /// Turns the stored gender code into a list position. The three literal codes map to
        /// positions 0, 1 and 2, and any other non-empty code keeps position 0, so it selects the
        /// first item. A null or empty code clears the selection instead. The position is applied
        /// to the list that List_GetGender returns, so the order of these tests must match that
        /// list's order.
        /// </summary>
        private void DisplayGender(string sGender)
        {
            int index = 0;

            if (sGender == "梅")
            {
                index = 0;
            }
            else if (sGender == "万")
            {
                index = 1;
            }
            else if (sGender == "F")
            {
                index = 2;
            }

            // The list is rebound on every call before the selection is set, so the index always
            // refers to the fresh list. Showing and returning the same "id" column makes the
            // display text equal the stored value.
            cboGender.ItemsSource = AppLib.Data.Function.List_GetGender();
            cboGender.DisplayMember = "id";
            cboGender.ValueMember = "id";
            if (!string.IsNullOrEmpty(sGender))
            {
                cboGender.SelectedIndex = index;
            }
            else
            {
                cboGender.SelectedItem = null;
            }
        }

        /// <summary>
        /// Binds the department combo to _lstDpt. Setting EditValue selects the entry whose deptID
        /// equals iDepartment, and that entry is shown by its section text.
        /// </summary>
        private void DisplayDepartment(int iDepartment)
        {
            cboDeptNoChild.ItemsSource = _lstDpt;
            cboDeptNoChild.DisplayMember = "section";
            cboDeptNoChild.ValueMember = "deptID";
            cboDeptNoChild.EditValue = iDepartment;
        }

        private void DisplayUser()
        {
            // First, display basic information.
            using (DataTable dtblUser = clsFuncs.GetSingleUserInformation(objUser.sUserID))
            {
                if (dtblUser.Rows.Count > 0)
                {
                    // The row's primary key is kept in pkid, apart from the displayed user ID.
                    pkid = clsCommon.ToInt(dtblUser.Rows[0]["pkid"]);
                    txtUserID.Text = dtblUser.Rows[0]["userID"].ToString();
                    txtUsername.Text = dtblUser.Rows[0]["userName"].ToString();
                    // Each chained assignment gives the control and the matching objUser field the
                    // same column text.
                    txtAddress.Text = objUser.sAddress = dtblUser.Rows[0]["address"].ToString();

                    objUser.sDepartment = dtblUser.Rows[0]["department"].ToString();
                    // isDepartmentText picks free text or the combo. In the combo case the
                    // selection comes from objUser.iDepartment, not from the department column
                    // just read.
                    if (isDepartmentText)
                    {
                        txtDepartment.Text = objUser.sDepartment;
                    }
                    else
                    {
                        DisplayDepartment(clsCommon.ToInt(objUser.iDepartment));
                    }
                    txtEmployeeID.Text = objUser.sEmployeeNo = dtblUser.Rows[0]["employeeNo"].ToString();
                    txtID.Text = objUser.sIC = dtblUser.Rows[0]["ic"].ToString();
                    txtEmail.Text = objUser.sEmail = dtblUser.Rows[0]["email"].ToString();
                    txtName.Text = objUser.sFirstName = dtblUser.Rows[0]["firstName"].ToString();
                    txtLName.Text = objUser.sLastName = dtblUser.Rows[0]["lastName"].ToString();
                    cboDesignation.EditValue = objUser.sDesignation = dtblUser.Rows[0]["desigation"].ToString();
                    txtPhone.Text = objUser.sPhoneNo = dtblUser.Rows[0]["phone"].ToString();
                    // The combo gets the numeric isPayType column, while the payType text is kept
                    // only in objUser.
                    cboPayType.EditValue = clsCommon.ToInt(dtblUser.Rows[0]["isPayType"]);
                    objUser.sPayType = dtblUser.Rows[0]["payType"].ToString();
                    DisplayCRM(clsCommon.ToInt(dtblUser.Rows[0]["Class"]));
                    DisplayArea(clsCommon.ToInt(dtblUser.Rows[0]["Area"]));
                    DisplayUserStatus(clsCommon.ToInt(dtblUser.Rows[0]["Verified"]));
                    DisplayGender(dtblUser.Rows[0]["Gender"].ToString());
                    objUser.sGender = dtblUser.Rows[0]["Gender"].ToString();
                    // The rate is shown only if User_PayRateCheck accepts the raw column text. It
                    // is then parsed to a double and formatted with 3 digits when
                    // IsPayRate3DecimalPlaces is set, otherwise 2. If the check fails, both the
                    // textbox and sPayRate become empty.
                    txtPayRate.Text = objUser.sPayRate = AppLib.Data.Function.User_PayRateCheck(dtblUser.Rows[0]["payRate"].ToString()) ? (SystemSettings.IsPayRate3DecimalPlaces ? clsFuncs.Convert_DBLToTwoDP(clsCommon.ToDouble(dtblUser.Rows[0]["payRate"].ToString()), 3) : clsFuncs.Convert_DBLToTwoDP(clsCommon.ToDouble(dtblUser.Rows[0]["payRate"].ToString()), 2)) : string.Empty;
                    txtPassword.Text = objUserInfo.sPassword = dtblUser.Rows[0]["Password"].ToString();
                    objUserInfo.iPrivilege = clsCommon.ToInt(dtblUser.Rows[0]["Privilege"]);
                    objUser.sRoster = dtblUser.Rows[0]["Roster"].ToString();
                    objUser.sPayClass = dtblUser.Rows[0]["PayClass"].ToString();

                    // System Verification Type
                    cboVerifyType.EditValue = clsCommon.ToInt(dtblUser.Rows[0]["VerificationType"]);

                    // Remark
                    txtRemark.Text = dtblUser.Rows[0]["Remark"].ToString();
                    // The remark as loaded is kept apart from the textbox, which the user can
                    // still edit.
                    sOldRemark = txtRemark.Text;

                    // Suspended
                    if (dtblUser.Rows[0]["suspendedDate"].ToString() != "")
                    {
                        // A non-empty suspendedDate marks the user as suspended, and the checkbox
                        // caption shows that date in SystemSettings.DateFormat. Convert.ToDateTime
                        // throws if the text is not a parsable date.
                        chkSuspended.IsChecked = true;

                        DateTime dt = Convert.ToDateTime(dtblUser.Rows[0]["suspendedDate"]);

                        objUser.sSuspendedDate = dtblUser.Rows[0]["suspendedDate"].ToString();
                        chkSuspended.Content = dt.ToString(SystemSettings.DateFormat);
                    }
                    else
                    {
                        // With no suspension date, the caption is cleared and sSuspendedDate takes
                        // the empty column text.
                        chkSuspended.IsChecked = false;
                        chkSuspended.Content = "";
                        objUser.sSuspendedDate = dtblUser.Rows[0]["suspendedDate"].ToString();
                    }

                    // verifyType is read twice. objUserInfo keeps the raw integer, and
                    // cboVerifyType gets the converted value, which replaces the one set from
                    // VerificationType above.
                    objUserInfo.UserVerifyType = clsCommon.ToInt(dtblUser.Rows[0]["verifyType"].ToString());
                    cboVerifyType.EditValue = AppLib.Data.Function.Convert_DBToUserVerifyType(dtblUser.Rows[0]["verifyType"].ToString());
                    txtCard.Text = objUserInfo.sCardNo = dtblUser.Rows[0]["cardNo"].ToString();

                    // FP
                    if (AppLib.IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Ingress)
                    {
                        // For Ingress software the enrolment label ends in "FP9" or "FP",
                        // depending on User_Palm_Check of enroll_exist. Other software types show
                        // only the ID and name.
                        if (AppLib.Data.Function.User_Palm_Check(dtblUser.Rows[0]["enroll_exist"].ToString()))
                        {
                            txtFP9.Text = dtblUser.Rows[0]["userID"].ToString() + ", " + dtblUser.Rows[0]["name"].ToString() + ", FP9";
                        }
                        else
                        {
                            txtFP9.Text = dtblUser.Rows[0]["userID"].ToString() + ", " + dtblUser.Rows[0]["name"].ToString() + ", FP";
                        }
                    }
                    else
                    {
                        txtFP9.Text = dtblUser.Rows[0]["userID"].ToString() + ", " + dtblUser.Rows[0]["name"].ToString();
                    }

                    // A literal "True" or "False" in isFace is shown as is; any other value makes
                    // the face text come from enroll_exist.
                    if (dtblUser.Rows[0]["isFace"].ToString() == "True" || dtblUser.Rows[0]["isFace"].ToString() == "False")
                        txtFace.Text = dtblUser.Rows[0]["isFace"].ToString();
                    else
                        txtFace.Text = clsSQL.User_CalcCountFace(dtblUser.Rows[0]["enroll_exist"].ToString());

                    // Profile Pic
                    if (dtblUser.Rows[0]["Profile_Pic_Exist"].ToString() == "1")
                    {
                        // FromBase64String throws FormatException on invalid text. An empty string
                        // decodes to a zero-length array, which takes the Clear branch below.
                        Byte[] imgBytes = Convert.FromBase64String(dtblUser.Rows[0]["Profile_Pic"].ToString());

                        if (imgBytes.Length != 0)
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                ms.Write(imgBytes, 0, imgBytes.Length);
                                // Write leaves the position at the end of the stream, so it is
                                // rewound for the decoder to read from the start.
                                ms.Position = 0;

                                BitmapImage photoImg = new BitmapImage();

                                photoImg.BeginInit();
                                // The MemoryStream is disposed when the using block ends, so the
                                // image must be decoded from it before then. The OnLoad cache
                                // option decodes during EndInit, which is what lets the
                                // image outlive the stream.
                                photoImg.CacheOption = BitmapCacheOption.OnLoad;
                                photoImg.StreamSource = ms;
                                photoImg.EndInit();

                                // The decoded image is re-encoded as JPEG. FileMode.Create
                                // overwrites the same file on every call, so the file only ever
                                // holds the last user displayed.
                                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                                Guid photoID = System.Guid.NewGuid();
                                string photolocation = SystemSettings.StartupPath + @"Temp/Profile.bmp"; ;  //file path

                                encoder.Frames.Add(BitmapFrame.Create(photoImg));

                                using (var filestream = new FileStream(photolocation, FileMode.Create))
                                    encoder.Save(filestream);

                                // photoImg was fully decoded at EndInit, so it stays usable after
                                // the stream is disposed.
                                imgProfile.Source = photoImg;
                            }
                        }
                        else
                        {
                            imgProfile.Clear();
                        }
                    }
                    else
                    {
                        imgProfile.Clear();
                    }

                    // Issue Date
                    if (dtblUser.Rows[0]["issueDate"].ToString() != "")
                    {
                        // On an empty issueDate only the picker is cleared. sIssueDate keeps its
                        // previous value, as sDOB does below.
                        objUser.sIssueDate = dtblUser.Rows[0]["issueDate"].ToString();

                        DateTime tmp = clsCommon.ToDateTime(dtblUser.Rows[0]["issueDate"].ToString());
                        datIssue.DisplayDate(tmp);
                    }
                    else
                    {
                        datIssue.DisplayDate_Empty();
                    }

                    // Expiry Date
                    if (dtblUser.Rows[0]["expiryDate"].ToString() != "")
                    {
                        // I there is expiry date, check whether it is 01/01/0001 or not. 
                        // If is really having an expiry date, do below:
                        if (clsCommon.ToDateTime(dtblUser.Rows[0]["expiryDate"].ToString()).ToString("dd/MM/yyyy") != clsCommon.ToDateTime("0001/01/01").ToString("dd/MM/yyyy"))
                        {
                            // This branch is reached only when the date differs from 0001-01-01.
                            // The check compares dd/MM/yyyy strings, so any time part is ignored,
                            // and the minimum date counts as "no expiry".
                            objUser.sExpiryDate = dtblUser.Rows[0]["expiryDate"].ToString();

                            datExpiry.DisplayDate(clsCommon.ToDateTime(dtblUser.Rows[0]["expiryDate"].ToString()));
                        }
                        // Otherwise, do like this
                        else
                        {
                            // Unlike the issue and birth dates, a missing expiry explicitly clears
                            // sExpiryDate, so the minimum-date text is never stored.
                            objUser.sExpiryDate = "";

                            datExpiry.DisplayDate_Empty();
                        }
                    }
                    else
                    {
                        objUser.sExpiryDate = "";

                        datExpiry.DisplayDate_Empty();
                    }

                    // Date of Birth
                    if (dtblUser.Rows[0]["DOB"].ToString() != "")
                    {
                        // sDOB is updated only when the column has a value.
                        objUser.sDOB = dtblUser.Rows[0]["DOB"].ToString();

                        datDOB.DisplayDate(clsCommon.ToDateTime(dtblUser.Rows[0]["DOB"].ToString()));
                    }
                    else
                    {
                        datDOB.DisplayDate_Empty();
                    }

                    // Nationality
                    cboNationality.EditValue = objUser.sNationality = dtblUser.Rows[0]["Nationality"].ToString();
                    // Marital status and religion are stored as integers, while nationality and
                    // race stay strings, matching the value type each combo uses.
                    cboMaritalStatus.EditValue = objUser.iMaritalStatus = clsCommon.ToInt(dtblUser.Rows[0]["Marital_Status"]);
                    cboReligion.EditValue = objUser.iReligion = clsCommon.ToInt(dtblUser.Rows[0]["Religion"]);
                    cboRace.EditValue = objUser.sRace = dtblUser.Rows[0]["Race"].ToString();

                    // Emergency
                    txtEmergencyName.Text = objUser.sEmergencyName = dtblUser.Rows[0]["EmergencyName"].ToString();
                    txtEmergencyContact.Text = objUser.sEmergencyContact = dtblUser.Rows[0]["EmergencyContact"].ToString();
                    txtEmergencyRelation.Text = objUser.sEmergencyRelation = dtblUser.Rows[0]["EmergencyRelation"].ToString();
                }
            }

            // Then, display extra information.
            cbDisplay_Banking();
            // These calls run after the row block whether or not a row was found.
            LoadFP();
            cbDisplay_Permissions();
            cbDisplay_Access();
            cbDisplay_Employment();
            cbDisplay_SecureMode();
            cbDisplay_LeaveSetting();

            // Tab positions come from UserManagement, so the panel reopens on the tabs recorded
            // there.
            dXTabControl1.SelectedIndex = UserManagement.SelectedIndex;
            dXTabControl2.SelectedIndex = UserManagement.mySelectedIndex;

            // The date combo is always reset to position 5, regardless of any earlier selection.
            cboDate.SelectedIndex = 5;
        }
    }
}
