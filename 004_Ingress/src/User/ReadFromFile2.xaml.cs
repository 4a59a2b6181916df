/*
 * Lets the user pick a data file, reads only its header row, and offers those headers in a set of
 * drop-downs so each user field can be mapped to a source column. Picking a file in
 * btnBrowse_Click sets the file-name editor. That editor's value-change handler adapts the layout
 * and, for sheet-based files, lists the sheets over OleDb. ReadFile then chooses a reader by
 * extension. Each reader rebuilds _ColumnCollection with a blank first entry and hands it, with
 * the raw header array, to Fillin_Column_Name_into_Combobox, which binds every combo and
 * preselects headers. Changing the sheet or the delimiter clears the combos and rereads the
 * header.
 */
using AppLib;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ReadFromFile2.xaml
    /// </summary>
    public partial class ReadFromFile2 : UserControl
    {
        /// <summary>
        /// Sheet list for cboSheetName. It is replaced by a new list on every file-name change and
        /// filled only from the OleDb table schema, so it stays empty for files that take the other
        /// branches.
        /// </summary>
        List<TableName> _TableCollection = new List<TableName>();

        /// <summary>
        /// Headers offered by every mapping combo. Each reader replaces it with a new list whose
        /// first entry has an empty Header, so the combos always have a blank choice ahead of the
        /// file's columns.
        /// </summary>
        List<ColumnName> _ColumnCollection = new List<ColumnName>();

        /// <summary>
        /// Starts true and is cleared by the first cboSheetName selection change, which is ignored.
        /// Nothing shown sets it back, so every later sheet change rereads the header.
        /// </summary>
        bool _SheetNoChangedFrist = true;

        /// <summary>
        /// Builds the control and loads the localized captions, then rearranges the mapping grid
        /// from two settings: SoftwareType and ShowPayClass.
        /// </summary>
        public ReadFromFile2()
        {
            InitializeComponent();

            // load multilangual data
            Populate_Multilangual_Control();
            // In the UserManagement build the access-level row rdf13 is collapsed to zero height
            // and its label and combo are hidden. The group-roster pair moves to the left column
            // positions (label at 10, combo at 175) in its place.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.UserManagement)
            {
                this.rdf13.Height = new GridLength(0);
                this.lblAccessLevel.Visibility = Visibility.Hidden;
                this.cboAccessLevel.Visibility = Visibility.Hidden;
                this.lblGroupRoster.Margin = new Thickness(10, 0, 0, 0);
                this.cboGroupRoster.Margin = new Thickness(175, 0, 0, 0);

                // With ShowPayClass equal to "1", remark takes the left positions (10/175) and pay
                // class the right ones (410/575), and both pairs go into grid row 11. Any other
                // value hides pay class and puts remark alone into row 11.
                if (IngressLib.SystemSettings.ShowPayClass == "1")
                {
                    this.lblRemark.Margin = new Thickness(10, 0, 0, 0);
                    this.cboRemark.Margin = new Thickness(175, 0, 0, 0);
                    this.lblPayClass.Margin = new Thickness(410, 0, 0, 0);
                    this.cboPayClass.Margin = new Thickness(575, 0, 0, 0);
                    Grid.SetRow(this.lblPayClass, 11);
                    Grid.SetRow(this.cboPayClass, 11);
                }
                else
                {
                    this.lblPayClass.Visibility = Visibility.Hidden;
                    this.cboPayClass.Visibility = Visibility.Hidden;
                    Grid.SetRow(this.lblRemark, 11);
                    Grid.SetRow(this.cboRemark, 11);
                }
            }
            else
            {
                // Outside UserManagement the rows stay as laid out in markup. Only when pay class
                // is hidden does the remark pair move to the left-column margins (10/175).
                if (IngressLib.SystemSettings.ShowPayClass != "1")
                {
                    this.lblPayClass.Visibility = Visibility.Hidden;
                    this.cboPayClass.Visibility = Visibility.Hidden;
                    this.lblRemark.Margin = new Thickness(10, 0, 0, 0);
                    this.cboRemark.Margin = new Thickness(175, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Sets each caption through clsFuncs.PopulateMultilangual, passing one fixed key literal
        /// per control. A key must match what that lookup expects, or the caption comes back as
        /// whatever the lookup returns for an unknown key.
        /// </summary>
        private void Populate_Multilangual_Control()
        {
            // Concatenating an empty string turns a null lookup result into an empty string, but
            // only for this caption.
            this.tblSelect.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֕ࡣܹٙڔ࠴߆Ȥ̌ۺݨ") + "";
            this.btnBrowse.Content = AppLib.lib.clsFuncs.PopulateMultilangual("ԏࡸصݙقԀβ");
            this.btnParse.Content = AppLib.lib.clsFuncs.PopulateMultilangual("֓ࡻأܓه଩֜ν͝ۯ۵ݑߛ֠");
            this.btnViewSample.Content = AppLib.lib.clsFuncs.PopulateMultilangual("֮ࡹؿܸقԌ଩֜ν͝ۯ۵ݑߛ֠");
            this.tblSheet.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֕ࡣܹٙڔࡼ߇ͦ");
            this.chkDoubleQuo.Content = AppLib.lib.clsFuncs.PopulateMultilangual("ࡢ߀ǲ͍۹");
            this.grp.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֡ࡻ؏܄ۏ࠘߄͋ԉڤٚ");
            this.lblUserID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("օࡽؾܚ۹ࡥޛͳڨۨ࠾ߜؚ");
            this.lblUsername.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ւ");
            this.lblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Ԝࡽصܳڎ");
            this.lblLName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("և");
            this.lblEmployeeID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ֈ");
            this.lblID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ࡶ߈۪ͦ۽ߛ֢");
            this.lblGender.Text = AppLib.lib.clsFuncs.PopulateMultilangual("օࡻؾܟ۸࠯͋");
            this.lblDOB.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֚ࡽؾۦۂ");
            this.lblEmail.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֊ࡷطܹڔ࠲");
            this.lblDepartment.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֗ࡥطܢڞ࠰ߑͽڷۋ");
            this.lblPhone.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֘ࡶ؈ܽ");
            this.lblAddress.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ְࡽ؅ܧڔ࠲߃ͽڷۋ");
            this.lblDesignation.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ִࡥطܢڞ࠰ާz˛");
            this.lblPrivilege.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֛ࡳسܿڧࡲ߃͵ԋތߛ");
            this.lblPassword.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֙ࡹزܳڎࠤ߅͹");
            this.lblCardNo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Ԕࡻءܖېࡼ߇ͦ");
            this.lblIssuedDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ְࡽ؉ܼچࡳ߀ͽ͋ڍ");
            this.lblExpiredDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֯ࡡؘܷڌࡶ߆ʁ͹ۨ۵ݜߛ֘");
            this.lblSuspendedDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ִࡥؓܦڎࡣ߁ͦ۝ߚ֡ׄ");
            this.lblEnabled.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֡ࡻ؏ܥڌ࠰ߓͥډ");
            this.lblAccessLevel.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ק");
            this.lblGroupRoster.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ֈࡳػܖۇ");
            this.lblPayType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֕ࡥذ");
            this.lblPayRate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֛ࡳش");
            this.lblPayClass.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֕ࡥذܛۤࡼߜ");
            this.lblRemark.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֞ࡧؾܹܐࡼ");
            this.lblUserVerifyType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֟ࡻؾܭڎࡻ߅͹ߕ֘ࡡ؊ܽ");
            this.lblNationality.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֗ࡷػܻ۪࠿͆");
            this.lblMaritalStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֎ࡽػڰۜࠣ߅͸ԥګۀ");
            this.lblReligion.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ֆࡼؿܢۜࡥ");
            this.lblRace.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֕ࡣٙ");
            this.lblEmergencyName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞ");
            this.lblEmergencyContact.Text = AppLib.lib.clsFuncs.PopulateMultilangual("֓ࡷ؉ܹۋ࠸߇͵ԋԜ߅");
            this.lblEmergencyRelation.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ֆࡼؿܢۜࡁܣ۵ԝ߆͜");
        }

        /// <summary>
        /// Binds every mapping combo to the same _ColumnCollection and preselects a header for
        /// each. _Arr_ColumnName is the raw header array used only for matching. It can contain
        /// names the collection skipped, such as empty pieces from the text reader.
        /// </summary>
        private void Fillin_Column_Name_into_Combobox(List<ColumnName> _ColumnCollection, string[] _Arr_ColumnName)
        {
            cboUserID.ItemsSource = _ColumnCollection;
            cboUsername.ItemsSource = _ColumnCollection;
            cboName.ItemsSource = _ColumnCollection;
            cboLName.ItemsSource = _ColumnCollection;
            cboEmployeeID.ItemsSource = _ColumnCollection;
            cboID.ItemsSource = _ColumnCollection;
            cboGender.ItemsSource = _ColumnCollection;
            cboDOB.ItemsSource = _ColumnCollection;
            cboEmail.ItemsSource = _ColumnCollection;
            cboDepartment.ItemsSource = _ColumnCollection;
            cboPhone.ItemsSource = _ColumnCollection;
            cboAddress.ItemsSource = _ColumnCollection;

            cboDesignation.ItemsSource = _ColumnCollection;
            cboPrivilege.ItemsSource = _ColumnCollection;
            cboPassword.ItemsSource = _ColumnCollection;
            cboCardNo.ItemsSource = _ColumnCollection;
            cboIssueDate.ItemsSource = _ColumnCollection;
            cboExpiryDate.ItemsSource = _ColumnCollection;
            cboSuspendedDate.ItemsSource = _ColumnCollection;
            cboEnabled.ItemsSource = _ColumnCollection;
            cboAccessLevel.ItemsSource = _ColumnCollection;
            cboGroupRoster.ItemsSource = _ColumnCollection;
            cboPayType.ItemsSource = _ColumnCollection;
            cboPayRate.ItemsSource = _ColumnCollection;
            cboPayClass.ItemsSource = _ColumnCollection;
            cboRemark.ItemsSource = _ColumnCollection;
            cboUserVerifyType.ItemsSource = _ColumnCollection;

            cboNationality.ItemsSource = _ColumnCollection;
            cboMaritalStatus.ItemsSource = _ColumnCollection;
            cboReligion.ItemsSource = _ColumnCollection;
            cboRace.ItemsSource = _ColumnCollection;
            cboEmergencyName.ItemsSource = _ColumnCollection;
            cboEmergencyContact.ItemsSource = _ColumnCollection;
            cboEmergencyRelation.ItemsSource = _ColumnCollection;
            // All combos share one DisplayMember literal, so the text each shows is read from the
            // same member of every ColumnName entry.
            cboUserID.DisplayMember = cboUsername.DisplayMember = cboName.DisplayMember = cboLName.DisplayMember = cboEmployeeID.DisplayMember
                                    = cboID.DisplayMember = cboGender.DisplayMember = cboDOB.DisplayMember = cboEmail.DisplayMember
                                    = cboDepartment.DisplayMember = cboPhone.DisplayMember = cboAddress.DisplayMember
                                    = cboDesignation.DisplayMember = cboPrivilege.DisplayMember = cboPassword.DisplayMember = cboCardNo.DisplayMember
                                    = cboIssueDate.DisplayMember = cboExpiryDate.DisplayMember = cboSuspendedDate.DisplayMember
                                    = cboEnabled.DisplayMember = cboAccessLevel.DisplayMember = cboGroupRoster.DisplayMember = cboPayType.DisplayMember
                                    = cboPayRate.DisplayMember = cboPayClass.DisplayMember = cboRemark.DisplayMember = cboUserVerifyType.DisplayMember
                                    = cboNationality.DisplayMember = cboMaritalStatus.DisplayMember = cboReligion.DisplayMember = cboRace.DisplayMember
                                    = cboEmergencyName.DisplayMember = cboEmergencyContact.DisplayMember = cboEmergencyRelation.DisplayMember = "͖ܜӿ۰ݧߍࡗۊࡻ߅ͧߌ؍";

            // Every field below follows one rule. Candidate header names are tried in a fixed
            // order with Array.IndexOf, which is an exact, case-sensitive comparison, and the
            // first one present becomes the combo text; if none is present the text is cleared.
            // For example, if a file holds both the second and third candidates for a field, the
            // second wins because the chain stops at the first hit.
            int intCheckUserID = Array.IndexOf(_Arr_ColumnName, "֕ࡣق");
            if (intCheckUserID > -1)
                cboUserID.Text = "֕ࡣق";
            else if (Array.IndexOf(_Arr_ColumnName, "֕ࡣ٘ܲشۑ") > -1)
                cboUserID.Text = "֕ࡣ٘ܲشۑ";
            else if (Array.IndexOf(_Arr_ColumnName, "֕ࡣ٘ܲشۑߓ") > -1)
                cboUserID.Text = "֕ࡣ٘ܲشۑߓ";
            else
                cboUserID.Text = string.Empty;

            // Only two candidates are tried here. A header that differs from both in case or
            // spacing matches nothing and leaves this combo empty.
            if (Array.IndexOf(_Arr_ColumnName, "ߊͩ۫ۧܧԌ۫ࡗۊࡻ߅ͧߌ؍") > -1)
                cboUsername.Text = "ߊͩ۫ۧܧԌ۫ࡗۊࡻ߅ͧߌ؍";
            else if (Array.IndexOf(_Arr_ColumnName, "օࡻ͟ܠܖ۵") > -1)
                cboUsername.Text = "օࡻ͟ܠܖ۵";
            else
                cboUsername.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "Ԝࡽصܳڎࡣࡪࡼ߇ͦ") > -1)
                cboName.Text = "Ԝࡽصܳڎࡣࡪࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "Ԝࡽصܳڎࡣͼݷ߂۪́ۨߜِ") > -1)
                cboName.Text = "Ԝࡽصܳڎࡣͼݷ߂۪́ۨߜِ";
            else if (Array.IndexOf(_Arr_ColumnName, "Ԝࡽصܳڎࡣ࡯߈۪ۨ͡ߜِ") > -1)
                cboName.Text = "Ԝࡽصܳڎࡣ࡯߈۪ۨ͡ߜِ";
            else
                cboName.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "և࡭߻ͫۮڊԉࡼ߇ͦ") > -1)
                cboLName.Text = "և࡭߻ͫۮڊԉࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "և࡭߻ͫۮڊԉͼݷ߂۪́ۨߜِ") > -1)
                cboLName.Text = "և࡭߻ͫۮڊԉͼݷ߂۪́ۨߜِ";
            else if (Array.IndexOf(_Arr_ColumnName, "և࡭߻ͫۮڊԉ࡯߈۪ۨ͡ߜِ") > -1)
                cboLName.Text = "և࡭߻ͫۮڊԉ࡯߈۪ۨ͡ߜِ";
            else
                cboLName.Text = string.Empty;

            // Same first-hit order: the long first candidate beats the shorter ones even when a
            // shorter one also appears earlier in the file's columns.
            if (Array.IndexOf(_Arr_ColumnName, "ֈࡳσܵۏĄ܆ք࠰ۯݧߍࡗۊࡻ߅ͧߌ؍") > -1)
                cboEmployeeID.Text = "ֈࡳσܵۏĄ܆ք࠰ۯݧߍࡗۊࡻ߅ͧߌ؍";
            else if (Array.IndexOf(_Arr_ColumnName, "ֈࡳځܳڌࡵ߈ۻک") > -1)
                cboEmployeeID.Text = "ֈࡳځܳڌࡵ߈ۻک";
            else if (Array.IndexOf(_Arr_ColumnName, "ֈࡳځܳڌࡵ߈ۻکߞԫڹ") > -1)
                cboEmployeeID.Text = "ֈࡳځܳڌࡵ߈ۻکߞԫڹ";
            else
                cboEmployeeID.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "ֈࡳ߇ͦ࡯߈۪ۨ͡ߜِ") > -1)
                cboID.Text = "ֈࡳ߇ͦ࡯߈۪ۨ͡ߜِ";
            else if (Array.IndexOf(_Arr_ColumnName, "օࡻؾܚ۹ࡥيڤ۪ۨߜِ") > -1)
                cboID.Text = "օࡻؾܚ۹ࡥيڤ۪ۨߜِ";
            else if (Array.IndexOf(_Arr_ColumnName, "օࡻؾܚ۹ࡥݰ݉۬ߋߛͦۉ۪ܲۨߜِ") > -1)
                cboID.Text = "օࡻؾܚ۹ࡥݰ݉۬ߋߛͦۉ۪ܲۨߜِ";
            else
                cboID.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "օࡻؾܟ۸࠯͋ԫ۴ݧߍࡗۊࡻ߅ͧߌ؍") > -1)
                cboGender.Text = "օࡻؾܟ۸࠯͋ԫ۴ݧߍࡗۊࡻ߅ͧߌ؍";
            else if (Array.IndexOf(_Arr_ColumnName, "օࡻؾܟ۸࠯͋ԫ۴") > -1)
                cboGender.Text = "օࡻؾܟ۸࠯͋ԫ۴";
            else
                cboGender.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֚ࡽذܷڇࡧے݆߇ͦ") > -1)
                cboDOB.Text = "֚ࡽذܷڇࡧے݆߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "֚ࡽذܷڇࡧےڷۋ") > -1)
                cboDOB.Text = "֚ࡽذܷڇࡧےڷۋ";
            else if (Array.IndexOf(_Arr_ColumnName, "֚ࡽذܷڇࡧےӯݷޜࡼߜޓ") > -1)
                cboDOB.Text = "֚ࡽذܷڇࡧےӯݷޜࡼߜޓ";
            else
                cboDOB.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֊ࡷطܹڔ࠲ߔ") > -1)
                cboEmail.Text = "֊ࡷطܹڔ࠲ߔ";
            else if (Array.IndexOf(_Arr_ColumnName, "֊ࡷطܹڔ࠲ߔܿԊࡼ߇ͦ") > -1)
                cboEmail.Text = "֊ࡷطܹڔ࠲ߔܿԊࡼ߇ͦ";
            else
                cboEmail.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֗ࡥطܢڞ࠰ߑͽڷۋࡼ߇ͦ") > -1)
                cboDepartment.Text = "֗ࡥطܢڞ࠰ߑͽڷۋࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "֗ࡥطܢڞ࠰ߑͽڷۋͼݷ߂۪́ۨߜِ") > -1)
                cboDepartment.Text = "֗ࡥطܢڞ࠰ߑͽڷۋͼݷ߂۪́ۨߜِ";
            else
                cboDepartment.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֘ࡶ؈ܽࡼ߇ͦ") > -1)
                cboPhone.Text = "֘ࡶ؈ܽࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "֘ࡶ؈ܽࡼ߇ͦۥۿ۪ۨߜِ") > -1)
                cboPhone.Text = "֘ࡶ؈ܽࡼ߇ͦۥۿ۪ۨߜِ";
            else
                cboPhone.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "ְࡽ؅ܧڔ࠲߃ۯݧߍࡗۊࡻ߅ͧߌ؍") > -1)
                cboAddress.Text = "ְࡽ؅ܧڔ࠲߃ۯݧߍࡗۊࡻ߅ͧߌ؍";
            else if (Array.IndexOf(_Arr_ColumnName, "ְࡽ؅ܧڔ࠲߃ͽڷۋࡼ߇ͦ") > -1)
                cboAddress.Text = "ְࡽ؅ܧڔ࠲߃ͽڷۋࡼ߇ͦ";
            else
                cboAddress.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "ִࡥطܢڞ࠰ߑͽڷۋࡼ߇ͦ") > -1)
                cboDesignation.Text = "ִࡥطܢڞ࠰ߑͽڷۋࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "ִࡥطܢڞ࠰ߑͽڷۋࡼ߇ͦܗݴ߇͵ߚؑ") > -1)
                cboDesignation.Text = "ִࡥطܢڞ࠰ߑͽڷۋࡼ߇ͦܗݴ߇͵ߚؑ";
            else
                cboDesignation.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֛ࡳسܿڧࡲ߃͵ԋތߛࡼ߇ͦ") > -1)
                cboPrivilege.Text = "֛ࡳسܿڧࡲ߃͵ԋތߛࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "֛ࡳسܿڧࡲ߃͵ԋތߛࡼ߇ͦݧߍࡗۊࡻ߅ͧߌ؍") > -1)
                cboPrivilege.Text = "֛ࡳسܿڧࡲ߃͵ԋތߛࡼ߇ͦݧߍࡗۊࡻ߅ͧߌ؍";
            else
                cboPrivilege.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֙ࡹزܳڎࠤ߅͹ԣࡼ߇ͦ") > -1)
                cboPassword.Text = "֙ࡹزܳڎࠤ߅͹ԣࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "֙ࡹزܳڎࠤ߅͹ԣࡻ߅ͧߌ؍") > -1)
                cboPassword.Text = "֙ࡹزܳڎࠤ߅͹ԣࡻ߅ͧߌ؍";
            else
                cboPassword.Text = string.Empty;

            // The position of a header in the file never matters, only the order of the candidates
            // in this chain.
            if (Array.IndexOf(_Arr_ColumnName, "Ԕࡻءܖېࡼ߇ͦ") > -1)
                cboCardNo.Text = "Ԕࡻءܖېࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "Ԕࡻءܖېࡼ߇ͦ͡ԣࡼ߇ͦ") > -1)
                cboCardNo.Text = "Ԕࡻءܖېࡼ߇ͦ͡ԣࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "Ԕࡻءܖېࡼ߇ͦͻܧ۴۬ࡲ") > -1)
                cboCardNo.Text = "Ԕࡻءܖېࡼ߇ͦͻܧ۴۬ࡲ";
            else
                cboCardNo.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "ְࡽ؉ܼچࡳ߀ͽ͋ڍۨۨءڸڎࡻ߅͈ܷ") > -1)
                cboIssueDate.Text = "ְࡽ؉ܼچࡳ߀ͽ͋ڍۨۨءڸڎࡻ߅͈ܷ";
            else if (Array.IndexOf(_Arr_ColumnName, "ְࡽ؉ܼچࡳ߀ͽ͋ڍ۪۬۟ۨߜِ") > -1)
                cboIssueDate.Text = "ְࡽ؉ܼچࡳ߀ͽ͋ڍ۪۬۟ۨߜِ";
            else if (Array.IndexOf(_Arr_ColumnName, "ְࡽ؉ܼچࡳ߀ͽ͋ڍ۬۟ࡦޛ۴ۦۺ") > -1)
                cboIssueDate.Text = "ְࡽ؉ܼچࡳ߀ͽ͋ڍ۬۟ࡦޛ۴ۦۺ";
            else
                cboIssueDate.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֯ࡡؘܷڌࡶ߆ʁ͹ۨ۵ݜߛ֘ࡻ߅͈ܷ") > -1)
                cboExpiryDate.Text = "֯ࡡؘܷڌࡶ߆ʁ͹ۨ۵ݜߛ֘ࡻ߅͈ܷ";
            else if (Array.IndexOf(_Arr_ColumnName, "֯ࡡؘܷڌࡶ߆ʁ͹ۨ۵ݜߛ֘ࡣࡪࡼ߇ͦ") > -1)
                cboExpiryDate.Text = "֯ࡡؘܷڌࡶ߆ʁ͹ۨ۵ݜߛ֘ࡣࡪࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "֯ࡡؘܷڌࡶ߆ʁ͹ۨ۵ݜߛ֘ࡣܻڬڹ") > -1)
                cboExpiryDate.Text = "֯ࡡؘܷڌࡶ߆ʁ͹ۨ۵ݜߛ֘ࡣܻڬڹ";
            else
                cboExpiryDate.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "ִࡥؓܦڎࡣ߁ͦ۝ߚ֡ׄ࠰߅͸ԥګۀܮشتܾܦ۫") > -1)
                cboSuspendedDate.Text = "ִࡥؓܦڎࡣ߁ͦ۝ߚ֡ׄ࠰߅͸ԥګۀܮشتܾܦ۫";
            else if (Array.IndexOf(_Arr_ColumnName, "ִࡥؓܦڎࡣ߁ͦ۝ߚ֡ׄࡥߜ۰۬۟ۨۨءڸڎࡻ߅͈ܷ") > -1)
                cboSuspendedDate.Text = "ִࡥؓܦڎࡣ߁ͦ۝ߚ֡ׄࡥߜ۰۬۟ۨۨءڸڎࡻ߅͈ܷ";
            else
                cboSuspendedDate.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֡ࡻ؏ܥڌ࠰ߓͥډࡰߙȬ") > -1)
                cboEnabled.Text = "֡ࡻ؏ܥڌ࠰ߓͥډࡰߙȬ";
            else if (Array.IndexOf(_Arr_ColumnName, "֡ࡻ؏ܥڌ࠰ߓͥډ") > -1)
                cboEnabled.Text = "֡ࡻ؏ܥڌ࠰ߓͥډ";
            else
                cboEnabled.Text = string.Empty;

            // Three candidates are checked in sequence. Adding a variant means inserting it at the
            // priority it should have relative to these.
            if (Array.IndexOf(_Arr_ColumnName, "קݵݾۏ۟۬͘ع܋") > -1)
                cboAccessLevel.Text = "קݵݾۏ۟۬͘ع܋";
            else if (Array.IndexOf(_Arr_ColumnName, "רڙۃݱڮٹ͈۟ࡤܻ۰ݐ޾ٍܢ۫") > -1)
                cboAccessLevel.Text = "רڙۃݱڮٹ͈۟ࡤܻ۰ݐ޾ٍܢ۫";
            else if (Array.IndexOf(_Arr_ColumnName, "קݾۏ۟۬͘ع܋") > -1)
                cboAccessLevel.Text = "קݾۏ۟۬͘ع܋";
            else
                cboAccessLevel.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "ֈࡳػܖۇԍڪࡥע༁ܿ۵ޚݐ޾ٍܢ۫") > -1)
                cboGroupRoster.Text = "ֈࡳػܖۇԍڪࡥע༁ܿ۵ޚݐ޾ٍܢ۫";
            else if (Array.IndexOf(_Arr_ColumnName, "ֈࡳػܖۇԍڪࡥע༁ܿ۵ޚݭۘ۱֛ࡳػܖ") > -1)
                cboGroupRoster.Text = "ֈࡳػܖۇԍڪࡥע༁ܿ۵ޚݭۘ۱֛ࡳػܖ";
            else if (Array.IndexOf(_Arr_ColumnName, "ֈࡳػܖۇԍڪࡥע༁ܿ۵") > -1)
                cboGroupRoster.Text = "ֈࡳػܖۇԍڪࡥע༁ܿ۵";
            else
                cboGroupRoster.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֕ࡥذތ߹݇૶ݑԈޗۆڭ֚ܣप۪ۨߜِ") > -1)
                cboPayType.Text = "֕ࡥذތ߹݇૶ݑԈޗۆڭ֚ܣप۪ۨߜِ";
            else if (Array.IndexOf(_Arr_ColumnName, "֕ࡥذत۪ۨߜِ") > -1)
                cboPayType.Text = "֕ࡥذत۪ۨߜِ";
            else
                cboPayType.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֛ࡳش૷߄࡭݆ٙޗۆڭ֚ܣप۪ۨߜِ") > -1)
                cboPayRate.Text = "֛ࡳش૷߄࡭݆ٙޗۆڭ֚ܣप۪ۨߜِ";
            else if (Array.IndexOf(_Arr_ColumnName, "֛ࡳشत۪ۨߜِ") > -1)
                cboPayRate.Text = "֛ࡳشत۪ۨߜِ";
            else if (Array.IndexOf(_Arr_ColumnName, "֛ࡳشतߑ֑ࡼ߼۪ͦۨߜِ") > -1)
                cboPayRate.Text = "֛ࡳشतߑ֑ࡼ߼۪ͦۨߜِ";
            else
                cboPayRate.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֕ࡥذܛۤࡼߜܒشۑ") > -1)
                cboPayClass.Text = "֕ࡥذܛۤࡼߜܒشۑ";
            else if (Array.IndexOf(_Arr_ColumnName, "֕ࡥذܛۤࡼߜͿԉںږߌޓ") > -1)
                cboPayClass.Text = "֕ࡥذܛۤࡼߜͿԉںږߌޓ";
            else
                cboPayClass.Text = string.Empty;

            // Remark has a single candidate, so the chain is reduced to one conditional expression
            // with the same empty fallback.
            cboRemark.Text = Array.IndexOf(_Arr_ColumnName, "֞ࡧؾܹܐࡼזࡹں") > -1 ? "֞ࡧؾܹܐࡼזࡹں" : string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֟ࡻؾܭڎࡻ߅͹ߕ֘ࡡ؊ܽࡼ߇ͦ") > -1)
                cboUserVerifyType.Text = "֟ࡻؾܭڎࡻ߅͹ߕ֘ࡡ؊ܽࡼ߇ͦ";
            else if (Array.IndexOf(_Arr_ColumnName, "֟ࡻؾܭڎࡻ߅͹ߕ֘ࡡ؊ܽࡼ߇ͦػڭڿۧݔ۲") > -1)
                cboUserVerifyType.Text = "֟ࡻؾܭڎࡻ߅͹ߕ֘ࡡ؊ܽࡼ߇ͦػڭڿۧݔ۲";
            else
                cboUserVerifyType.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֗ࡷػܻ۪࠿͆ࡼ߇ͦߑ֊ࡱػ") > -1)
                cboNationality.Text = "֗ࡷػܻ۪࠿͆ࡼ߇ͦߑ֊ࡱػ";
            else if (Array.IndexOf(_Arr_ColumnName, "֗ࡷػܻ۪࠿͆ࡼ߇ͦ") > -1)
                cboNationality.Text = "֗ࡷػܻ۪࠿͆ࡼ߇ͦ";
            else
                cboNationality.Text = string.Empty;

            // Marital status tries four candidates, still stopping at the first one found.
            if (Array.IndexOf(_Arr_ColumnName, "֎ࡽػڰۜࠣ߅͸ԥګۀࡼ߇ͦߚ֘ࡻ߅͈ܷۨۨءڸڎࡻۉ") > -1)
                cboMaritalStatus.Text = "֎ࡽػڰۜࠣ߅͸ԥګۀࡼ߇ͦߚ֘ࡻ߅͈ܷۨۨءڸڎࡻۉ";
            else if (Array.IndexOf(_Arr_ColumnName, "֎ࡽػڰۜࠣ߅͸ԥګۀࡼ߇ͦߚ֘ࡻ߅͈ܷۨۨءڸڎࡻ߅͹") > -1)
                cboMaritalStatus.Text = "֎ࡽػڰۜࠣ߅͸ԥګۀࡼ߇ͦߚ֘ࡻ߅͈ܷۨۨءڸڎࡻ߅͹";
            else if (Array.IndexOf(_Arr_ColumnName, "֎ࡽػڰۜࠣ߅͸ԥګۀࡼ߇ͦࡦ֘ࡻ߅͈ܷۨۨءڸڎࡻ߅͹") > -1)
                cboMaritalStatus.Text = "֎ࡽػڰۜࠣ߅͸ԥګۀࡼ߇ͦࡦ֘ࡻ߅͈ܷۨۨءڸڎࡻ߅͹";
            else if (Array.IndexOf(_Arr_ColumnName, "֎ࡽػڰۜࠣ߅͸ԥګۀࡼ߇ͦࡦֱֶࡹػ") > -1)
                cboMaritalStatus.Text = "֎ࡽػڰۜࠣ߅͸ԥګۀࡼ߇ͦࡦֱֶࡹػ";
            else
                cboMaritalStatus.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡁֱ֊Ľܢۜࡁ") > -1)
                cboReligion.Text = "ֆࡼؿܢۜࡁֱ֊Ľܢۜࡁ";
            else if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡁߑ֊Ľܢۜࡁ") > -1)
                cboReligion.Text = "ֆࡼؿܢۜࡁߑ֊Ľܢۜࡁ";
            else
                cboReligion.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֕ࡣٜ࡭࡭") > -1)
                cboRace.Text = "֕ࡣٜ࡭࡭";
            else if (Array.IndexOf(_Arr_ColumnName, "֕ࡣٜ࡭࡭ࡣࢅ") > -1)
                cboRace.Text = "֕ࡣٜ࡭࡭ࡣࢅ";
            else
                cboRace.Text = string.Empty;

            // The emergency fields try up to five candidates each, in the order listed.
            if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞࡰߙȬ") > -1)
                cboEmergencyName.Text = "ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞࡰߙȬ";
            else if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞࡰߙ͢") > -1)
                cboEmergencyName.Text = "ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞࡰߙ͢";
            else if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞࡰߙ֕ࡥٜࡻ") > -1)
                cboEmergencyName.Text = "ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞࡰߙ֕ࡥٜࡻ";
            else if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞࡰߙ࡯߈۪ۨ͡ߜِ") > -1)
                cboEmergencyName.Text = "ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞࡰߙ࡯߈۪ۨ͡ߜِ";
            else if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞࡰߙػܖی޶") > -1)
                cboEmergencyName.Text = "ֆࡼؿܢۜࡥԛԅԜ܊۽ߜԞࡰߙػܖی޶";
            else
                cboEmergencyName.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "֓ࡷ؉ܹۋࡰߙȬ") > -1)
                cboEmergencyContact.Text = "֓ࡷ؉ܹۋࡰߙȬ";
            else if (Array.IndexOf(_Arr_ColumnName, "֓ࡷ؉ܹۋࡰߙࢆکࡰߙ֞ࡧؾ܊") > -1)
                cboEmergencyContact.Text = "֓ࡷ؉ܹۋࡰߙࢆکࡰߙ֞ࡧؾ܊";
            else if (Array.IndexOf(_Arr_ColumnName, "֓ࡷ؉ܹۋࡰߙࢆکࡰߙࡽکࡰߙͭ") > -1)
                cboEmergencyContact.Text = "֓ࡷ؉ܹۋࡰߙࢆکࡰߙࡽکࡰߙͭ";
            else if (Array.IndexOf(_Arr_ColumnName, "֓ࡷ؉ܹۋࡰߙࢆکࡰߙ֋") > -1)
                cboEmergencyContact.Text = "֓ࡷ؉ܹۋࡰߙࢆکࡰߙ֋";
            else if (Array.IndexOf(_Arr_ColumnName, "֓ࡷ؉ܹۋࡰߙࢆکࡰߙ֋Ŀܹۋ") > -1)
                cboEmergencyContact.Text = "֓ࡷ؉ܹۋࡰߙࢆکࡰߙ֋Ŀܹۋ";
            else
                cboEmergencyContact.Text = string.Empty;

            if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡁܣ۵ԝ߆͜ࡰߙȬ") > -1)
                cboEmergencyRelation.Text = "ֆࡼؿܢۜࡁܣ۵ԝ߆͜ࡰߙȬ";
            else if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡁܣ۵ԝ߆͜ࡰߙط֞ࡧؾ܊") > -1)
                cboEmergencyRelation.Text = "ֆࡼؿܢۜࡁܣ۵ԝ߆͜ࡰߙط֞ࡧؾ܊";
            else if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡁܣ۵ԝ߆͜ࡰߙط֪ֆࡼؿܢۜࡰߙͭ") > -1)
                cboEmergencyRelation.Text = "ֆࡼؿܢۜࡁܣ۵ԝ߆͜ࡰߙط֪ֆࡼؿܢۜࡰߙͭ";
            else if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡁܣ۵ԝ߆͜ࡰߙط֗ࡷػܻ۪࠿͆ࡰߙ֋") > -1)
                cboEmergencyRelation.Text = "ֆࡼؿܢۜࡁܣ۵ԝ߆͜ࡰߙط֗ࡷػܻ۪࠿͆ࡰߙ֋";
            else if (Array.IndexOf(_Arr_ColumnName, "ֆࡼؿܢۜࡁܣ۵ԝ߆͜ࡰߙط֗ࡷػܻ۪࠿͆ࡰߙ֋Ŀܹۋ") > -1)
                cboEmergencyRelation.Text = "ֆࡼؿܢۜࡁܣ۵ԝ߆͜ࡰߙط֗ࡷػܻ۪࠿͆ࡰߙ֋Ŀܹۋ";
            else
                cboEmergencyRelation.Text = string.Empty;
        }

        /// <summary>
        /// Re-enables every mapping combo, clears their texts and dispatches to a reader chosen by
        /// the file extension. A blank or whitespace-only file name returns before any of this
        /// happens.
        /// </summary>
        private void ReadFile()
        {
            if (string.IsNullOrEmpty(this.txtFileName.Text.Trim()))
                return;

            cboUsername.IsEnabled = cboUserID.IsEnabled = cboLName.IsEnabled = cboName.IsEnabled = cboID.IsEnabled = cboEmployeeID.IsEnabled =
            cboDOB.IsEnabled = cboGender.IsEnabled = cboDepartment.IsEnabled = cboEmail.IsEnabled = cboAddress.IsEnabled = cboPhone.IsEnabled =
            cboDesignation.IsEnabled = cboPrivilege.IsEnabled = cboPassword.IsEnabled = cboCardNo.IsEnabled = cboEnabled.IsEnabled =
            cboIssueDate.IsEnabled = cboExpiryDate.IsEnabled = cboSuspendedDate.IsEnabled =
            cboAccessLevel.IsEnabled = cboGroupRoster.IsEnabled = cboPayType.IsEnabled = cboPayRate.IsEnabled = cboRemark.IsEnabled = cboPayClass.IsEnabled = cboUserVerifyType.IsEnabled
            = cboMaritalStatus.IsEnabled = cboReligion.IsEnabled = cboRace.IsEnabled = cboNationality.IsEnabled = cboEmergencyName.IsEnabled
            = cboEmergencyContact.IsEnabled = cboEmergencyRelation.IsEnabled = true;
            // Department is then overridden after the blanket enable. It stays enabled only when
            // SystemSettings.UserRoleDepartment equals this one-character literal, and is disabled
            // otherwise.
            cboDepartment.IsEnabled = IngressLib.SystemSettings.UserRoleDepartment == "−" ? true : false;

            // Clearing comes before reading, so a reader that throws leaves the combos blank
            // rather than holding preselections from the previous file.
            ClearName_from_Combobox();

            // Path.GetExtension keeps the leading dot and the original case, and the switch
            // compares exactly. An extension that matches none of the four literals does nothing,
            // leaving the combos enabled but cleared.
            string ext = System.IO.Path.GetExtension(this.txtFileName.Text.Trim());
            switch (ext)
            {
                case "ח݂ۙԼڍݒޗۆڭ":
                    ReadTxtFile();
                    break;
                // Two of the cases lead to ReadXlsFile, which reads through OleDb; the other two
                // use the line-based readers.
                case "Ľশ":
                    ReadXlsFile();
                    break;
                case "͍۫ڥۨ":
                    ReadCsvFile();
                    break;
                case "Ľশ݊":
                    ReadXlsFile();
                    break;
            }
        }

        /// <summary>
        /// Empties the text of the mapping combos without touching their ItemsSource, so the
        /// previous header list stays bound until a reader rebinds it.
        /// </summary>
        private void ClearName_from_Combobox()
        {
            cboUserID.Text = cboUsername.Text = string.Empty;
            cboName.Text = cboLName.Text = string.Empty;
            cboEmployeeID.Text = cboID.Text = string.Empty;
            cboGender.Text = cboDOB.Text = string.Empty;
            cboEmail.Text = cboDepartment.Text = string.Empty;
            cboPhone.Text = cboAddress.Text = string.Empty;

            cboDesignation.Text = cboPrivilege.Text = string.Empty;
            cboPassword.Text = cboCardNo.Text = string.Empty;
            cboIssueDate.Text = cboExpiryDate.Text = string.Empty;
            cboSuspendedDate.Text = cboEnabled.Text = string.Empty;
            cboAccessLevel.Text = cboGroupRoster.Text = string.Empty;
            cboPayType.Text = cboPayRate.Text = string.Empty;
            cboPayClass.Text = cboRemark.Text = string.Empty;
            cboUserVerifyType.Text = string.Empty;

            cboNationality.Text = cboMaritalStatus.Text = string.Empty;
            cboPayType.Text = cboPayRate.Text = string.Empty;
            cboEmergencyName.Text = cboEmergencyContact.Text = cboEmergencyRelation.Text = string.Empty;
        }

        /// <summary>
        /// Reads only the first line of the file as the header row. Commas and semicolons both
        /// become tabs, apostrophes become underscores, and the line is split on tabs. For example,
        /// a;b,c becomes a, b and c.
        /// </summary>
        public void ReadTxtFile()
        {
            try
            {
                _ColumnCollection = new List<ColumnName>();
                _ColumnCollection.Add(new ColumnName() { Header = "" });
                string[] _Arr_ColumnName;
                using (System.IO.TextReader rdrTxt = new System.IO.StreamReader(this.txtFileName.Text.Trim()))
                {
                    //read the first line from text file
                    string firstLine = rdrTxt.ReadLine();

                    // One literal is removed first and another before the split. Because every
                    // separator is mapped to a tab, tab-, comma- and semicolon-separated headers,
                    // even mixed in one line, give the same pieces.
                    firstLine = firstLine.Replace("׉", "").Replace(',', '\t').Replace(';', '\t').Replace('\'', '_');

                    //based on comma or semicolon split the string and store it in a array
                    _Arr_ColumnName = firstLine.Replace("֏", "").Split('\t');
                    // Empty pieces are skipped, so the blank entry at index 0 stays the only empty
                    // choice. For example, a trailing separator in a,b, yields a, b and an empty
                    // piece, and only a and b are added.
                    for (int i = 0; i < _Arr_ColumnName.Length; i++)
                    {
                        if (_Arr_ColumnName[i] != "")
                            _ColumnCollection.Add(new ColumnName() { Header = _Arr_ColumnName[i] });
                    }
                }

                // Binding happens after the reader is disposed and only if the whole header parse
                // succeeded; an exception jumps straight to the catch.
                Fillin_Column_Name_into_Combobox(_ColumnCollection, _Arr_ColumnName);

                // The localized confirmation appears only after the combos are bound.
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("۹जںߎڮಛۮܧьۻࡽݧޜۉࠠۻࡡޛۉͤ޲ܡޮܼ"), IngressLib.SystemSettings.SoftwareName,
                             MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // Failures are logged through WriteErrorLog with the full exception text and then
                // reported in a warning box. The combos keep the empty texts set by ReadFile.
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ࡻ߄ͧߢԎ۱ݔ޾", "݃ߐԌࡻ߅Ջ֋ࡣޛۻࡡޛۉԋ۲ࠠ߅Ջݜ߬", ex.ToString());
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("֎ࡽضܜۏࡰ۳ݼݻ޺ݧޜۉࠠۻࡡޛۉͤݼݻνܢ۸ݬߤټ֬ࡽضܜ۝ࡻ޳ܳޫۇߐ֖ض߆ͪëޛۉ࡯ࡣؑ۵۞ݒ۬ߕږࠫڍࡼࡈࡺ"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Reads the chosen sheet through OleDb and takes the resulting DataTable's column names as
        /// headers. Rows are loaded as well, but only the column names are used.
        /// </summary>
        public void ReadXlsFile()
        {
            List<string> colHeaders = new List<string>();
            string connectionString = string.Empty;
            try
            {
                _ColumnCollection = new List<ColumnName>();
                _ColumnCollection.Add(new ColumnName() { Header = "" });
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(this.txtFileName.Text.Trim());
                // The connection string comes from clsCommon.Excel_ConnectionString with true as
                // its second argument. This is the same call the file-name handler uses when
                // listing sheets, so both open the file the same way.
                connectionString = AppLib.lib.clsCommon.Excel_ConnectionString(this.txtFileName.Text.Trim(), true);
                using (OleDbConnection con = new OleDbConnection(connectionString))
                {
                    // A fixed default sheet literal applies when cboSheetName is blank; otherwise
                    // the trimmed combo text is used.
                    string sheetName = "͟ـݯے۱ش";
                    if (!string.IsNullOrEmpty(this.cboSheetName.Text.Trim()))
                        sheetName = this.cboSheetName.Text.Trim();
                    // Square brackets are stripped before the name is concatenated between the
                    // fixed parts of the command text.
                    sheetName = sheetName.Replace("[", string.Empty).Replace("]", string.Empty);

                    using (OleDbDataAdapter oda = new OleDbDataAdapter("ږ߀ږ̷࡮ͲҚǀҼ" + sheetName + "֯ࡿԽͪ٪ډまΟޚݐ޾ٍܢ۫ࡷ", con))
                    {
                        using (DataTable dt = new DataTable())
                        {
                            // FillSchema with SchemaType.Source builds the columns from the
                            // provider's schema, and Fill then loads the data. The loop below
                            // looks only at dt.Columns.
                            oda.FillSchema(dt, SchemaType.Source);
                            oda.Fill(dt);

                            // it is used to view only the Column headers
                            for (int colHdrIndex = 0; colHdrIndex < dt.Columns.Count; colHdrIndex++)
                            {
                                // Each name goes into both the bound collection and colHeaders,
                                // which stay in step apart from the collection's leading blank
                                // entry. For example, columns A and B give a collection of blank,
                                // A, B and an array of A, B.
                                _ColumnCollection.Add(new ColumnName() { Header = dt.Columns[colHdrIndex].ColumnName.ToString() });
                                colHeaders.Add(dt.Columns[colHdrIndex].ColumnName.ToString());
                            }
                        }
                    }
                }

                // The array is used only for matching candidate names, not for binding.
                string[] _Arr_ColumnName = colHeaders.ToArray();
                Fillin_Column_Name_into_Combobox(_ColumnCollection, _Arr_ColumnName);

                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("ޗۇࡣֿۯࠤڡଦۣࠂߑଦޝۇࠂߜݭࢂۣڷٻɵˍࡥڪཉ۹जںߎڮಛۮٜ޶ݰ۶޽̨ͯࡤ"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // Errors are logged with the exception text and shown in a warning box. Combos
                // cleared by the caller stay empty, and the previous ItemsSource stays bound.
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "מޟھǜڱߐ׃ާх޹ࡇݯߋɞ˛ଫཝły̪Л޸吟棎ߨ࠸ߎڮ", "ٻ޶ߍ֯޼ҫࡇݯߑݙېέྡྷࡥҚǀҼ݊ǞͿԌࡻ߅Ջ֋ࡣޛۻࡡޛۉԋ۲࠰ڑҺޟû", ex.ToString());
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("֎ࡽضܜۏࡰ۳ݼݻ޺ݧޜۉࠠۻࡡޛۉͤݼݻνܢ۸ݬߤټ֬ࡽضܜ۝ࡻ޳ܳޫۇߐ֖ض߆ͪëޗۇࡣͨ߂ܜ۪۲ڡ୳֑ࡿޫܓࢻ߬ࡦܼۅެࠣڕ"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Reads the first line as CSV headers. Unlike the text reader, it splits on a single
        /// delimiter and adds every piece to the collection, with no trimming.
        /// </summary>
        public void ReadCsvFile()
        {
            List<string> colHeaders = new List<string>();
            try
            {
                _ColumnCollection = new List<ColumnName>();
                _ColumnCollection.Add(new ColumnName() { Header = "" });
                using (System.IO.StreamReader reader = new System.IO.StreamReader(this.txtFileName.Text.Trim()))
                {
                    string hearders = "";
                    string[] ColNames = null;

                    // The split uses ';' only when rbnSemicolon.IsChecked is exactly true; false
                    // or null falls back to ','.
                    hearders = reader.ReadLine();
                    //based on comma or semicolon split the sting and store it in a array
                    ColNames = this.rbnSemicolon.IsChecked == true ? hearders.Split(';') : hearders.Split(',');
                    // Every piece is added, including empty ones. For example, a,,b gives blank,
                    // a, blank, b in the collection and a, blank, b in colHeaders.
                    for (int j = 0; j < ColNames.Length; j++)
                    {
                        _ColumnCollection.Add(new ColumnName() { Header = ColNames[j] });
                        colHeaders.Add(ColNames[j]);
                    }
                }

                string[] _Arr_ColumnName = colHeaders.ToArray();
                // Matching runs on the pieces exactly as split, so a header carrying spaces or
                // quote characters must appear that way in a candidate list to be preselected.
                Fillin_Column_Name_into_Combobox(_ColumnCollection, _Arr_ColumnName);

                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("י۳֚݇כ֑ࡾُ֮Ԡޱڪ͡ߕږ۴֍リ࡫ޛԊݻݬݡࠨ͕ТӬݠࡱǹʟࠨٙྤڔننࠬԋڪଚ݀ݡ֓ࡦ"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // The failure is logged with the exception text, and then a warning box is shown.
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "۲ࡻ۳֥ޡ֜ࡰ֘śݧܗܩࡢޛࡢٙྤڔんڸޟڌ܀ׯࡰࡹনڎޞৃ߇ٻ޶ߍ֯ںԝޞࡇݯߑݙېέྡྷࡥҚ͡ߕږ۴֍ޚ۰߸ّ࠹ȡכ֑ࡾשΤӵຝڈڂݷ", "מޟھǜڱߐ׃ާхڭ܍֩ےΈࡱࡇݯߑݙېέྡྷࡥҚ͡ߕږ۴֍ޙܴޗݾޛ߸תӬٺࡱǹʟࠨڻ߼ڱЌڦ֣ʔݛޞࡇݯߑݙېέྡྷࡥҚœݾޛ߸ݱݰ֯ࡷӽû", ex.ToString());
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("֕ࡩڗ۳,࢐ьۻࡽݵݾ֦ߗܐײԮ୮ҼڡNܹو˕ضНےٙ֎ࡽݵݾڀىߗܐײԮ୮ҼڡNܹو˕ܗ۵ۼୖܢ۸"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Opens winSample as a modal dialog. Any exception from creating or showing it is caught
        /// and ignored.
        /// </summary>
        private void btnViewSample_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winSample _winSample = new winSample();
                _winSample.ShowDialog();
            }
            catch
            { }
        }

        /// <summary>
        /// Lets the user choose a file, records its extension through SaveFavouriteExportExtension,
        /// then stores the path and reads the headers. Any exception in this flow is caught and
        /// ignored.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Title = "֕ࡣܹٙڔࡼ672۳֦ఝۇ߾ۣࡤګܲڱٍܢ۫࡭ڪ";
                dlg.DefaultExt = "ы۳ݒ۳؉ٻڔЃ֕࡯";
                // The filter string comes from Function.GetExtensionFilterOrder. The title and
                // default extension are fixed literals.
                dlg.Filter = AppLib.Data.Function.GetExtensionFilterOrder();
                bool? result = dlg.ShowDialog();

                if (result == true)
                {
                    // eType starts as XLSX and is passed by ref. DefaultExportFormat changes only
                    // when SaveFavouriteExportExtension returns true; a false return leaves the
                    // setting as it was.
                    ExportFormat eType = ExportFormat.XLSX;
                    if (AppLib.Data.Function.SaveFavouriteExportExtension(System.IO.Path.GetExtension(dlg.FileName), ref eType))
                    {
                        IngressLib.SystemSettings.DefaultExportFormat = eType;
                    }
                    // The path is stored before ReadFile runs, because ReadFile and every reader
                    // take the file name from txtFileName.
                    this.txtFileName.Text = dlg.FileName;
                    ReadFile();
                }
            }
            catch
            { }

        }

        /// <summary>
        /// Runs while the file-name value is changing. It first hides the sheet and delimiter
        /// options and resets the row heights, then re-shows options and resizes rows according to
        /// the new value's extension. For sheet-based files it also opens the file over OleDb to
        /// fill the sheet list.
        /// </summary>
        private void txtFileName_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            // The name is taken from e.NewValue, and a null value is treated as an empty name.
            string strFileName = e.NewValue == null ? string.Empty : e.NewValue.ToString();
            string strconnString = string.Empty;
            cboSheetName.Visibility = tblSheet.Visibility = Visibility.Hidden;
            rbnSemicolon.Visibility = rbnColon.Visibility = Visibility.Hidden;
            chkDoubleQuo.Visibility = Visibility.Hidden;
            this.rdfFileSelection.Height = new GridLength(55);
            this.rdfOption.Height = new GridLength(5);
            // Every rdf row except rdf13 is reset to 33. This lets the zero height the constructor
            // gives rdf13 in the UserManagement build survive file changes.
            this.rdf1.Height = this.rdf2.Height = this.rdf3.Height = this.rdf4.Height = this.rdf5.Height = this.rdf6.Height = this.rdf7.Height = this.rdf8.Height = this.rdf9.Height = this.rdf10.Height =
            this.rdf11.Height = this.rdf12.Height = this.rdf14.Height = this.rdf15.Height = this.rdf16.Height = this.rdf17.Height = new GridLength(33);
            try
            {
                // The sheet list is replaced before the extension check, so any non-sheet file
                // leaves it empty.
                _TableCollection = new List<TableName>();
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(strFileName.Trim());
                // FileInfo.Extension includes the leading dot and is compared exactly. The first
                // two literals take the sheet path; the third only shows the delimiter options;
                // anything else keeps the hidden default layout.
                if (fileInfo.Extension == "Ǟݒܹ" || fileInfo.Extension == "ǞݒܹϪͭ")
                {
                    cboSheetName.Visibility = tblSheet.Visibility = Visibility.Visible;
                    tblSheet.Text = AppLib.lib.clsFuncs.PopulateMultilangual("והࡦګڥ۳ࡶ۬ͷʙܦרڌظ݆༩ͧߌ˂");

                    this.rdfFileSelection.Height = new GridLength(90);
                    this.rdfOption.Height = new GridLength(30);
                    // The sheet layout uses 30-unit rows for rdf1 to rdf12 and rdf14, while rdf15
                    // to rdf17 keep the 33 set above.
                    this.rdf1.Height = this.rdf2.Height = this.rdf3.Height = this.rdf4.Height = this.rdf5.Height = this.rdf6.Height = this.rdf7.Height = this.rdf8.Height = this.rdf9.Height = this.rdf10.Height =
                    this.rdf11.Height = this.rdf12.Height = this.rdf14.Height = new GridLength(30);

                    strconnString = AppLib.lib.clsCommon.Excel_ConnectionString(strFileName.Trim(), true);
                    using (OleDbConnection conn = new OleDbConnection(strconnString))
                    {
                        // The connection is opened only to read the table schema. Each schema row
                        // contributes one entry, read through a fixed column key.
                        conn.Open();
                        // Get the list of tables 
                        using (DataTable t = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null))
                        {
                            foreach (DataRow dr in t.Rows)
                            {
                                string tablename = dr["ڻߚדڌߚ֒ғ۪ߙڎހџ"].ToString();
                                // TrimEnd('$') removes every trailing dollar sign, so a listed
                                // name such as Sheet1$ appears as Sheet1.
                                _TableCollection.Add(new TableName() { Name = tablename.TrimEnd('$') });
                            }
                        }
                    }

                    cboSheetName.ItemsSource = _TableCollection;
                    cboSheetName.DisplayMember = "͎ܜݮۥݥ";
                    // The first listed sheet becomes the default selection. With no schema rows
                    // the text is emptied, and ReadXlsFile then falls back to its default sheet
                    // literal.
                    cboSheetName.Text = _TableCollection.Count > 0 ? _TableCollection[0].Name : string.Empty;
                    cboSheetName.IsEnabled = true;
                }
                else if (fileInfo.Extension == "Ǟ͍۫ڥۨ")
                {
                    // Only the delimiter options and caption are shown here; the file is not
                    // opened until a reader runs.
                    tblSheet.Visibility = Visibility.Visible;
                    rbnColon.Visibility = rbnSemicolon.Visibility = Visibility.Visible;
                    tblSheet.Text = AppLib.lib.clsFuncs.PopulateMultilangual("קהࡻܛݮۥࡤ߂ܪڞ༩ͧߌ˂");
                    this.rdfFileSelection.Height = new GridLength(90);
                    this.rdfOption.Height = new GridLength(30);
                    this.rdf1.Height = this.rdf2.Height = this.rdf3.Height = this.rdf4.Height = this.rdf5.Height = this.rdf6.Height = this.rdf7.Height = this.rdf8.Height = this.rdf9.Height = this.rdf10.Height =
                    this.rdf11.Height = this.rdf12.Height = this.rdf14.Height = new GridLength(33);
                }
            }
            catch (Exception ee)
            {
                // Errors while listing sheets are only logged, with no message box. Layout changes
                // made before the failure remain in place.
                AppLib.lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ࡷ߂͸۷ͪऔۮݰٔ֔ࡻ҆ޗۮԌ۱د޸ߗݩ޸˛ռϖࡁ", "͢ܢޗۆڭڂࡷػܻ۪࠿͆ࡰͺҚǀҼҚߜˊܴ۵էԽݧߍ֜ࡻԸ۵ݐ޾ٍܢ۫էԲނͺӫޓݐ۸֥ڲ۴࡯ࡣ߆ԏ߄", ee.ToString());
            }
        }

        /// <summary>
        /// Rereads the sheet headers when another sheet is selected. It does so only once a file
        /// name is set and after the first selection change has been skipped.
        /// </summary>
        private void cboSheetName_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtFileName.Text.Trim()))
                return;

            // The first change after construction is consumed here without reading, so it never
            // reaches ReadXlsFile.
            if (_SheetNoChangedFrist)
            {
                _SheetNoChangedFrist = false;
                return;
            }

            try
            {
                // Clearing comes before the reread so that a failed read leaves blank combos.
                // Exceptions from either call are caught and ignored here.
                ClearName_from_Combobox();
                ReadXlsFile();
            }
            catch { }
        }

        /// <summary>
        /// Rereads the header with the delimiter now selected, clearing the mapping texts first. It
        /// does nothing while no file name is set, and exceptions are caught and ignored.
        /// </summary>
        private void rbnSemicolonColon_Checked(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtFileName.Text.Trim()))
                return;

            try
            {
                ClearName_from_Combobox();
                ReadCsvFile();
            }
            catch { }
        }
    }
}
