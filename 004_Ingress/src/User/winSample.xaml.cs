/*
 * Shows a help window that steps through an image page and then three grids of user fields, each
 * laid out under field, maximum-length and accepted-value headers, plus descriptions of the CSV,
 * TXT and XLS formats. The constructor builds the controls, applies the language, and then
 * initLabels fills every label from multilingual lookups and collapses grid rows according to
 * system settings. The sampleCount field is the only state shared by the Next and Back handlers:
 * each click switches which of imgSample and the three grids is visible and moves the count.
 * ConnectStringinList turns each list of accepted codes and texts into a single label string.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Charts;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Printing;

using AppLib;
using AppLib.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winSample.xaml
    /// </summary>
    public partial class winSample : DXWindow
    {
        /// <summary>
        /// Current view, read and changed only by btnNext_Click and btnBack_Click: 1 is imgSample,
        /// 2 is gridDisplay, 3 is gridDisplay2 and 4 is gridDisplay3. It starts at 1, the image
        /// page.
        /// </summary>
        int sampleCount = 1;
        public winSample()
        {
            // initLabels writes to named controls, which are assigned only once
            // InitializeComponent has run, so this call must stay first.
            InitializeComponent();
            AppLib.lib.clsFuncs.ChangeLanguage(this);
            initLabels();
        }

        /// <summary>
        /// Runs once, from the constructor. It sets every header and accepted-value text from
        /// multilingual keys and chooses row heights from IngressLib.SystemSettings.
        /// </summary>
        private void initLabels()
        {
            // These two flags only decide whether rdfRemark is collapsed. empty becomes false for
            // VMS software, and payclass becomes false when the pay class row is hidden.
            bool empty = true, payclass = true;
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.VMS)
            {
                rdfAccess.Height = new GridLength(0);
                empty = false;
            }
            // Only the exact string "1" shows the pay class row, at a fixed height of 35. Any
            // other value collapses it.
            if (IngressLib.SystemSettings.ShowPayClass == "1") rdfPayClass.Height = new GridLength(35);
            else
            {
                rdfPayClass.Height = new GridLength(0);
                payclass = false;
            }
            // The remark row collapses only when both flags are still true. For example, non-VMS
            // software with ShowPayClass "1" leaves both true, so rdfRemark gets height 0. With
            // VMS software, or with pay class hidden, rdfRemark keeps whatever height it already
            // had.
            if (empty && payclass) rdfRemark.Height = new GridLength(0);

            #region Window title & button
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("CsvSampleDesc");
            btnBack.Content = AppLib.lib.clsFuncs.PopulateMultilangual("btnBackContent");
            btnNext.Content = AppLib.lib.clsFuncs.PopulateMultilangual("btnNextContent");
            btnClose.Content = AppLib.lib.clsFuncs.PopulateMultilangual("tbiExtractClose.Header");
            #endregion

            #region page 1 (user basic setting)
            // One lookup feeds the matching header on all three pages.
            lblField.Text = lblField2.Text = lblField3.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smField"); //Field
            lblMaxLength.Text = lblMaxLength2.Text = lblMaxLength3.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smMaxLength.Text"); //Max Length
            lblAcceptedValue.Text = lblAcceptedValue2.Text = lblAcceptedValue3.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smAcceptedValue"); //Accepted Values
            lblUserID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgUserIDColumn.Header"); //User ID
            lblUsername.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgUsernameColumn.Header"); //Username
            lblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgNameColumn.Header"); //First Name
            lblLName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgLNameColumn.Header"); //Last Name
            lblEmployeeID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgEmployeeIDColumn.Header"); //Employee ID
            lblID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgIDColumn.Header"); //Identity Card Number
            lblGender.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgGenderColumn.Header"); //Gender

            // Codes and looked-up texts are interleaved in display order, and not every code is
            // followed by a text. In a left-to-right language the label reads "0 <text> 1 2 <text>
            // 3 4 <text> 5", where each <text> is the looked-up string placed after the code
            // before it.
            List<string> listGender = new List<string>();
            listGender.Add("0");
            listGender.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepGender0"));
            listGender.Add("1");
            listGender.Add("2");
            listGender.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepGender2"));
            listGender.Add("3");
            listGender.Add("4");
            listGender.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepGender4"));
            listGender.Add("5");
            lblGenderValue.Text = ConnectStringinList(listGender);
            lblDOB.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgDOBColumn.Header"); //Date of Birth
            lblEmail.Text = AppLib.lib.clsFuncs.PopulateMultilangual("dalgUserEditEmailLabel"); //Email

            lblDepartment.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgDepartmentColumn.Header"); //Department
            lblPhone.Text = AppLib.lib.clsFuncs.PopulateMultilangual("tdiUserDetailsPhone"); //Mobile No.
            lblAddress.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgAddressColumn.Header"); //Address

            lblDesignation.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgDesignationColumn.Header"); //Designation
            lblPrivilege.Text = AppLib.lib.clsFuncs.PopulateMultilangual("tdiUserDetailsUserLevel1Label"); //Privilege
            // Same interleaving as the gender list: codes 0 to 7, with a looked-up text after 0,
            // 1, 2, 4, 5 and 6 but not after 3 or 7.
            List<string> listPrivilege = new List<string>();
            listPrivilege.Add("0");
            listPrivilege.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepPrivilege0"));
            listPrivilege.Add("1");
            listPrivilege.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepPrivilege1"));
            listPrivilege.Add("2");
            listPrivilege.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepPrivilege2"));
            listPrivilege.Add("3");
            listPrivilege.Add("4");
            listPrivilege.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepPrivilege3"));
            listPrivilege.Add("5");
            listPrivilege.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepPrivilege4"));
            listPrivilege.Add("6");
            listPrivilege.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepPrivilege5"));
            listPrivilege.Add("7");
            lblPrivilegeValue.Text = ConnectStringinList(listPrivilege);
            lblPassword.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgPasswordColumn.Header"); //Password #
            #endregion

            #region page 2 (Access, Pay & Remark)
            lblCardNo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgCardNoColumn.Header"); //Card No.
            lblIssueDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgIssueDateColumn.Header"); //Card Issue Date
            lblExpiryDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgExpiryDateColumn.Header"); //Card Expiry Date
            lblSuspended.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgSuspendedColumn.Header"); //Suspended
            lblEnabled.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgEnabledColumn.Header"); //Enabled

            lblUserVerifyType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgUserVerifyTypeColumn.Header"); //User Verify Type
            lblAccessLevel.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgAccessLevelColumn.Header"); //Access Level
            lblGroupRoster.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgGroupRosterColumn.Header"); //Group/Roster

            // Codes 0 to 3, with a looked-up text after 0 and after 2.
            List<string> listPayType = new List<string>();
            listPayType.Add("0");
            listPayType.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepPayType0"));
            listPayType.Add("1");
            listPayType.Add("2");
            listPayType.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepPayType1"));
            listPayType.Add("3");
            lblPayType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgPayTypeColumn.Header"); //Pay Type
            lblPayTypeValue.Text = ConnectStringinList(listPayType);
            lblPayRate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgPayRateColumn.Header"); //Pay Rate

            // Same code and text pattern as the gender list, with different lookup keys.
            List<string> listEnabled = new List<string>();
            listEnabled.Add("0");
            listEnabled.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepEnabled0"));
            listEnabled.Add("1");
            listEnabled.Add("2");
            listEnabled.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepEnabled1")); 
            listEnabled.Add("3");
            listEnabled.Add("4");
            listEnabled.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepEnabled2"));
            listEnabled.Add("5");
            lblEnabledValue.Text = ConnectStringinList(listEnabled);
            lblPayClass.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgPayClassColumn.Header"); //Pay Class
            lblRemark.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgRemarkColumn.Header"); //Remark
            #endregion

            #region page 3 (user personal data)
            lblNationality.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgNationalityColumn.Header"); //Nationality
            lblMaritalStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgMaritalStatusColumn.Header"); //Marital Status
            // Marital status and religion each get a two-code list with a single text between the
            // codes.
            List<string> listMaritalStatus = new List<string>();
            listMaritalStatus.Add("0");
            listMaritalStatus.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepMaritalStatus0"));
            listMaritalStatus.Add("1");
            lblMaritalStatusValue.Text = ConnectStringinList(listMaritalStatus);
            lblReligion.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgReligionColumn.Header"); //Religion
            List<string> listReligion = new List<string>();
            listReligion.Add("0");
            listReligion.Add(AppLib.lib.clsFuncs.PopulateMultilangual("smAccepReligion0"));
            listReligion.Add("1");
            lblReligionValue.Text = ConnectStringinList(listReligion);
            lblRace.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgRaceColumn.Header"); //Race
            lblEmergencyName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgEmergencyNameColumn.Header"); //Emergency Contact Name
            lblEmergencyContact.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgEmergencyContactColumn.Header"); //Emergency Contact No.
            lblEmergencyRelation.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgEmergencyRelationColumn.Header"); //Emergency Relation
            #endregion

            #region file format description
            tblCSVDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("tblCSVDesc.Text");
            tblTXTDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("tblTXTDesc.Text");
            tblXLSDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("tblXLSDesc.Text");
            #endregion

            #region dynamic data
            // Only a UserIDFormat of exactly 1 selects the numeric text. Every other value gets
            // the alphanumeric text.
            lblUserIDValue.Text = IngressLib.SystemSettings.UserIDFormat == 1 ? AppLib.lib.clsFuncs.PopulateMultilangual("smAccepUserIDNumeric") : AppLib.lib.clsFuncs.PopulateMultilangual("smAccepUserIDAlphaNumeric");
            // All four date columns show the same format string, taken from GetToStringDateFormat.
            lblDOBValue.Text = lblIssueDateValue.Text = lblExpiryDateValue.Text = lblSuspendedValue.Text = AppLib.lib.clsFuncs.GetToStringDateFormat();
            lblEmailValue.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smAccepEmail");
            lblAccessLevelValue.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smdgAccessLevelValue");
            lblGroupRosterValue.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smAccepGroupRoster");
            lblPayClassValue.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smAccepPayClass");
            // These four fields share a single numeric accepted-value text.
            lblPhoneValue.Text = lblPasswordValue.Text = lblCardNoValue.Text = lblUserVerifyTypeValue.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smAccepNumeric");
            // Every free-text field shares one lookup, so changing the key here changes all
            // fourteen labels.
            lblUsernameValue.Text = lblNameValue.Text = lblLNameValue.Text = lblEmployeeIDValue.Text = lblIDValue.Text =
                lblDepartmentValue.Text = lblAddressValue.Text = lblDesignationValue.Text = lblRemarkValue.Text =
                lblNationalityValue.Text = lblRaceValue.Text = lblEmergencyContactValue.Text =
                lblEmergencyNameValue.Text = lblEmergencyRelationValue.Text = AppLib.lib.clsFuncs.PopulateMultilangual("smAccepString");
            #endregion
        }

        #region NextButton_Click
        /// <summary>
        /// Moves forward one view based on sampleCount. Each branch returns, so only one branch
        /// runs per click.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // From the image page to the first grid. Back is made visible because there is now a
            // page to return to.
            if (sampleCount == 1)
            {
                imgSample.Visibility = Visibility.Collapsed;
                gridDisplay.Visibility = Visibility.Visible;
                gridDisplay2.Visibility = Visibility.Collapsed;
                gridDisplay3.Visibility = Visibility.Collapsed;

                sampleCount++;
                btnBack.Visibility = Visibility.Visible;
                return;
            }

            if (sampleCount == 2)
            {
                imgSample.Visibility = Visibility.Collapsed;
                gridDisplay.Visibility = Visibility.Collapsed;
                gridDisplay2.Visibility = Visibility.Visible;
                gridDisplay3.Visibility = Visibility.Collapsed;

                sampleCount++;
                btnBack.Visibility = Visibility.Visible;
                btnNext.Content = AppLib.lib.clsFuncs.PopulateMultilangual("btnNextContent");

                return;
            }

            // From the second grid to the last one.
            if (sampleCount == 3)
            {
                imgSample.Visibility = Visibility.Collapsed;
                gridDisplay.Visibility = Visibility.Collapsed;
                gridDisplay2.Visibility = Visibility.Collapsed;
                gridDisplay3.Visibility = Visibility.Visible;

                sampleCount++;
                // Back is hidden on the last grid, so btnBack_Click never sees a count of 4.
                btnBack.Visibility = Visibility.Collapsed;
                // The Next caption becomes the finish text. This is the only place it changes; the
                // other branches put back "btnNextContent".
                btnNext.Content = AppLib.lib.clsFuncs.PopulateMultilangual("btnNextContentFinished"); // Finish
                return;
            }

            // Reached only when sampleCount is 4, with the last grid showing. It shows
            // gridDisplay2 again, restores Back and the usual Next caption, and drops the count to
            // 3, so the next Next click returns to gridDisplay3.
            imgSample.Visibility = Visibility.Collapsed;
            gridDisplay.Visibility = Visibility.Collapsed;
            gridDisplay2.Visibility = Visibility.Visible;
            gridDisplay3.Visibility = Visibility.Collapsed;

            btnBack.Visibility = Visibility.Visible;
            btnNext.Content = AppLib.lib.clsFuncs.PopulateMultilangual("btnNextContent");

            sampleCount--;

        }
        #endregion

        #region BackButton_Click
        /// <summary>
        /// Moves back one view and handles only counts 2 and 3. At 4, Back has been hidden by
        /// btnNext_Click; at any other count a click does nothing.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Back to the image page. Back hides itself because there is no earlier page.
            if (sampleCount == 2)
            {
                imgSample.Visibility = Visibility.Visible;
                gridDisplay.Visibility = Visibility.Collapsed;
                gridDisplay2.Visibility = Visibility.Collapsed;
                gridDisplay3.Visibility = Visibility.Collapsed;

                btnBack.Visibility = Visibility.Collapsed;
                sampleCount--;
                return;
            }
            // From gridDisplay2 to gridDisplay. Back stays visible, and the Next caption needs no
            // reset here because only count 4 carries the finish text.
            if (sampleCount == 3)
            {
                imgSample.Visibility = Visibility.Collapsed;
                gridDisplay.Visibility = Visibility.Visible;
                gridDisplay2.Visibility = Visibility.Collapsed;
                gridDisplay3.Visibility = Visibility.Collapsed;

                sampleCount--;
                return;
            }
        }
        #endregion

        /// <summary>
        /// Closes the window without touching sampleCount or any settings.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Joins the items in order into one string. For "ar-sa" or "fa-IR" the items are
        /// concatenated with no separator. For any other code, each item is followed by a space and
        /// the last space is trimmed, so ["0","A","1"] gives "0 A 1". An empty list gives an empty
        /// string.
        /// </summary>
        private string ConnectStringinList(List<string> _str)
        {
            string _result = string.Empty;
            foreach (string _string in _str)
            {
                // The comparison is exact and case-sensitive, so a code such as "AR-SA" takes the
                // spaced branch. The setting is read again for every item.
                if (IngressLib.SystemSettings.LanguageCode == "ar-sa" || IngressLib.SystemSettings.LanguageCode == "fa-IR") _result += _string;
                else _result = _result + _string + " ";
            }
            // Trim also strips any leading or trailing whitespace from the first and last items
            // themselves, not only the added separator.
            return _result.Trim();
        }
    }
}
