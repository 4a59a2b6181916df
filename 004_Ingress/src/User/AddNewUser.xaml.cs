/*
 * Builds the add-user form: fills its combo boxes from lookup lists, translates its labels and
 * rearranges fields depending on the software type and the ShowPayClass setting. The constructor
 * runs the steps in a fixed order: department mode, then LoadForm, then LoadLanguage, then the
 * suggested user ID. The department to start from is read from element 0 of the Tag array of
 * MainWindow.selectedNode. The no-child department combo writes the chosen ID back into that same
 * shared slot. The static GetLastUserID scans USERINFO_1 to USERINFO_9 for the first gap in the
 * table holding the highest ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for AddNewUser.xaml
    /// </summary>
    public partial class AddNewUser : UserControl
    {
        /// <summary>
        /// Decides which department editor is shown: the text box and tree-dialog button when true,
        /// the flat combo when false. The constructor overwrites this default before LoadForm reads
        /// it.
        /// </summary>
        private bool IsDepartmentHaveSubChild = true;
        /// <summary>
        /// Filled by LoadDepartments and used as the item source of cboDeptNoChild, so
        /// LoadDepartments must run before BindDepartmentNoChild.
        /// </summary>
        private List<AppLib.model.Department> List_Department = new List<AppLib.model.Department>();

        public AddNewUser()
        {
            this.InitializeComponent();

            // Must be set before LoadForm, which uses it to pick the department editor and to
            // decide whether the flat department combo gets bound.
            this.IsDepartmentHaveSubChild = AppLib.Data.Function.IsDepartmentHaveSubChild();

            // LoadForm runs before LoadLanguage, but LoadVerifyTypes translates its own captions,
            // so the verify-type items do not depend on LoadLanguage.
            this.LoadForm();
            this.LoadLanguage();

            // The ID suggested by CalculateUserID is placed in the box, then focused and fully
            // selected, so typing replaces it in one go.
            this.txtUserID.Text = AppLib.Data.Function.CalculateUserID();

            this.txtUserID.Focus();
            this.txtUserID.SelectAll();
        }

        /// <summary>
        /// Every binding and layout step sits in one try block, so an exception at any step skips
        /// all later steps and leaves the remaining combos unbound; the error is only written to
        /// the log.
        /// </summary>
        private void LoadForm()
        {
            try
            {
                // A selected node ID of "0" goes straight to ReturnPathofDepartment only when the
                // role department setting is "All"; otherwise the path starts from the first
                // department in the user's roles. Any other node ID is used as it stands.
                if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "0")
                    this.txtDepartment.Text =  (AppLib.IngressLib.SystemSettings.UserRoleDepartment == "All" 
                                                      ? AppLib.lib.clsFuncs.ReturnPathofDepartment(((object[])MainWindow.selectedNode.Tag)[0].ToString()) 
                                                      : AppLib.lib.clsFuncs.ReturnPathofDepartment(AppLib.lib.clsFuncs.Get_UserRoles_FirstDepartment()));
                else
                    this.txtDepartment.Text = AppLib.lib.clsFuncs.ReturnPathofDepartment(((object[])MainWindow.selectedNode.Tag)[0].ToString());

                // Loads the department list before the branch below, because BindDepartmentNoChild
                // binds that list.
                this.LoadDepartments();

                // The text box and the combo show the same department in two ways;
                // cboDeptNoChild_SelectedIndexChanged keeps txtDepartment's text in step while the
                // combo is the visible editor.
                if (this.IsDepartmentHaveSubChild)
                {
                    this.txtDepartment.Visibility = Visibility.Visible;
                    this.btnDepartment.Visibility = Visibility.Visible;
                    this.cboDeptNoChild.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.txtDepartment.Visibility = Visibility.Collapsed;
                    this.btnDepartment.Visibility = Visibility.Collapsed;
                    this.cboDeptNoChild.Visibility = Visibility.Visible;

                    // The node ID string goes through clsCommon.ToInt so it can be matched against
                    // the combo's DeptID value member.
                    this.BindDepartmentNoChild(AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()));
                }

                this.LoadVerifyTypes();
                this.LoadSelections();

                // Most combos below get SelectedIndex 0 so the first list item is the default;
                // gender gets no SelectedIndex and starts with whatever the control shows when
                // nothing is selected.
                this.cboPrivilege.ItemsSource = AppLib.lib.clsFuncs.List_GetPrivilege();
                this.cboPrivilege.DisplayMember = "PrivilegeName";
                this.cboPrivilege.ValueMember = "PrivilegeID";
                this.cboPrivilege.SelectedIndex = 0;

                this.cboGender.ItemsSource = AppLib.Data.Function.List_GetGender();
                this.cboGender.DisplayMember = "GenderName";
                this.cboGender.ValueMember = "GenderID";

                this.cboAccessLevel.ItemsSource = AppLib.Data.Function.List_GetAllAccess();
                this.cboAccessLevel.DisplayMember = "NAME";
                this.cboAccessLevel.ValueMember = "Acc_Timezone_ID";
                this.cboAccessLevel.SelectedIndex = 0;

                this.cboDutyGroup.ItemsSource = AppLib.lib.clsFuncs.List_GetAllRoster();
                this.cboDutyGroup.DisplayMember = "GroupName";
                this.cboDutyGroup.ValueMember = "GroupID";
                this.cboDutyGroup.SelectedIndex = 0;

                this.cboPayClass.ItemsSource = AppLib.lib.clsFuncs.List_GetAllPayClass();
                this.cboPayClass.DisplayMember = "PayClassName";
                this.cboPayClass.ValueMember = "PayClassID";
                this.cboPayClass.SelectedIndex = 0;

                this.cboPayType.ItemsSource = AppLib.lib.clsFuncs.List_GetPayType();
                this.cboPayType.DisplayMember = "PayTypeName";
                this.cboPayType.ValueMember = "PayTypeID";
                this.cboPayType.SelectedIndex = 0;

                this.cboMaritalStatus.ItemsSource = AppLib.lib.clsFuncs.List_GetMaritalStatus();
                this.cboMaritalStatus.DisplayMember = "NAME";
                this.cboMaritalStatus.ValueMember = "ID";
                this.cboMaritalStatus.SelectedIndex = 0;

                this.cboReligion.ItemsSource = AppLib.lib.clsFuncs.List_GetReligion();
                this.cboReligion.DisplayMember = "NAME";
                this.cboReligion.ValueMember = "ID";
                this.cboReligion.SelectedIndex = 0;

                // Issued date starts at today's date; DOB and expiry have IgnoreBlank set to true.
                this.datIssued.DisplayDate(DateTime.Now);
                this.datDOB.IgnoreBlank = true;
                this.datExpired.IgnoreBlank = true;

                EditorHelper.SetUserIDInput(this.txtUserID);
                EditorHelper.SetUsernameInput(this.txtUsername);

                // The pay rate mask allows three decimal places when IsPayRate3DecimalPlaces is
                // set, and two otherwise.
                this.txtPayRate.Mask = AppLib.IngressLib.SystemSettings.IsPayRate3DecimalPlaces ? "###,###,###,###.###" : "###,###,###,###.##";

                // The hostel edition hides Access Level and moves controls between grids to fill
                // the gaps; every other edition only toggles visibility and widths in the else
                // branch.
                if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Hostel)
                {
                    this.lblAccessLevel.Visibility = Visibility.Hidden;
                    this.cboAccessLevel.Visibility = Visibility.Hidden;

                    // In the hostel edition, "0" moves Pay Class into the freed access-level slot;
                    // any other value hides Pay Class and regroups duty roster, privilege, verify
                    // type and pay type.
                    if (AppLib.IngressLib.SystemSettings.ShowPayClass == "0")
                    {
                        // In WPF an element can have only one logical parent, so each control is
                        // removed from its old grid before being added to the new one; adding it
                        // while still attached throws.
                        this.gridRemarkAndPayClass.Children.Remove(this.lblPayClass);
                        this.gridRemarkAndPayClass.Children.Remove(this.cboPayClass);

                        this.lblPayClass.Visibility = Visibility.Visible;
                        this.cboPayClass.Visibility = Visibility.Visible;

                        // Pay Class takes columns 0 and 1 of the access/duty row, where the hidden
                        // Access Level was.
                        this.lblPayClass.Margin = new Thickness(10, 0, 5, 0);
                        this.cboPayClass.Margin = new Thickness(5, 0, 15, 0);

                        this.gridAccessGroupAndDutyRoster.Children.Add(this.lblPayClass);
                        this.gridAccessGroupAndDutyRoster.Children.Add(this.cboPayClass);

                        Grid.SetColumn(this.lblPayClass, 0);
                        Grid.SetColumn(this.cboPayClass, 1);

                        // With Pay Class moved out, its two columns in the remark row drop to zero
                        // stars, and the remark takes the full 5-star width.
                        this.Remark2.Width = new GridLength(5, GridUnitType.Star);
                        this.PayClass1.Width = new GridLength(0, GridUnitType.Star);
                        this.PayClass2.Width = new GridLength(0, GridUnitType.Star);

                        this.txtRemark.Margin = new Thickness(5, 0, 10, 0);
                    }
                    else
                    {
                        // Duty roster moves to columns 0 and 1 of its row; the roster asterisk
                        // shares column 0 with its label.
                        this.lblGroupRoster.Margin = new Thickness(10, 0, 5, 0);
                        this.cboDutyGroup.Margin = new Thickness(5, 0, 15, 0);

                        Grid.SetColumn(this.lblGroupRoster, 0);
                        Grid.SetColumn(this.lblAsteriskRoster, 0);
                        Grid.SetColumn(this.cboDutyGroup, 1);

                        // Privilege leaves the privilege/pay rate row and becomes columns 2 and 3
                        // of the access/duty row.
                        this.gridPrivilegeAndPayRate.Children.Remove(this.lblPrivilege);
                        this.gridPrivilegeAndPayRate.Children.Remove(this.cboPrivilege);

                        this.lblPrivilege.Margin = new Thickness(5, 0, 5, 0);
                        this.cboPrivilege.Margin = new Thickness(5, 0, 10, 0);

                        this.gridAccessGroupAndDutyRoster.Children.Add(this.lblPrivilege);
                        this.gridAccessGroupAndDutyRoster.Children.Add(this.cboPrivilege);

                        Grid.SetColumn(this.lblPrivilege, 2);
                        Grid.SetColumn(this.cboPrivilege, 3);

                        // Pay Class is taken off the remark row and hidden, which frees columns 2
                        // and 3 of that row for Pay Type below.
                        this.gridRemarkAndPayClass.Children.Remove(this.lblPayClass);
                        this.gridRemarkAndPayClass.Children.Remove(this.cboPayClass);

                        this.lblPayClass.Visibility = Visibility.Hidden;
                        this.cboPayClass.Visibility = Visibility.Hidden;

                        // The verify type/pay type row is collapsed to zero height, so both of its
                        // controls are moved into other rows.
                        this.grdVerifyTypeAndPayType.Height = new GridLength(0);

                        this.gridVerifyTypeAndPayType.Children.Remove(this.lblVerifyType);
                        this.gridVerifyTypeAndPayType.Children.Remove(this.cboVerifyType);

                        this.lblVerifyType.Margin = new Thickness(10, 0, 5, 0);
                        this.cboVerifyType.Margin = new Thickness(5, 0, 15, 0);

                        // Verify Type fills columns 0 and 1 of the privilege/pay rate row, which
                        // Privilege left empty.
                        this.gridPrivilegeAndPayRate.Children.Add(this.lblVerifyType);
                        this.gridPrivilegeAndPayRate.Children.Add(this.cboVerifyType);

                        Grid.SetColumn(this.lblVerifyType, 0);
                        Grid.SetColumn(this.cboVerifyType, 1);

                        this.gridVerifyTypeAndPayType.Children.Remove(this.lblPayType);
                        this.gridVerifyTypeAndPayType.Children.Remove(this.cboPayType);

                        this.lblPayType.Margin = new Thickness(5, 0, 5, 0);
                        this.cboPayType.Margin = new Thickness(5, 0, 10, 0);

                        // Pay Type fills columns 2 and 3 of the remark row, so the widths below go
                        // back to the 2:1:2 split used when a fourth field sits beside the remark.
                        this.gridRemarkAndPayClass.Children.Add(this.lblPayType);
                        this.gridRemarkAndPayClass.Children.Add(this.cboPayType);

                        Grid.SetColumn(this.lblPayType, 2);
                        Grid.SetColumn(this.cboPayType, 3);

                        this.Remark2.Width = new GridLength(2, GridUnitType.Star);
                        this.PayClass1.Width = new GridLength(1, GridUnitType.Star);
                        this.PayClass2.Width = new GridLength(2, GridUnitType.Star);

                        this.txtRemark.Margin = new Thickness(5, 0, 15, 0);
                    }
                }
                else
                {
                    // Outside the hostel edition the controls stay where they are. Only visibility
                    // and column widths change with ShowPayClass. Any value other than "1" hides
                    // Pay Class.
                    if (AppLib.IngressLib.SystemSettings.ShowPayClass == "1")
                    {
                        this.cboPayClass.Visibility = Visibility.Visible;
                        this.lblPayClass.Visibility = Visibility.Visible;

                        this.Remark2.Width = new GridLength(2, GridUnitType.Star);
                        this.PayClass1.Width = new GridLength(1, GridUnitType.Star);
                        this.PayClass2.Width = new GridLength(2, GridUnitType.Star);

                        this.txtRemark.Margin = new Thickness(5, 0, 15, 0);
                    }
                    else
                    {
                        this.cboPayClass.Visibility = Visibility.Collapsed;
                        this.lblPayClass.Visibility = Visibility.Collapsed;

                        this.Remark2.Width = new GridLength(5, GridUnitType.Star);
                        this.PayClass1.Width = new GridLength(0, GridUnitType.Star);
                        this.PayClass2.Width = new GridLength(0, GridUnitType.Star);

                        this.txtRemark.Margin = new Thickness(5, 0, 10, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "CustomControl.xaml.cs - Form_Load()", "Form Load error.", ex.ToString());
            }
        }

        /// <summary>
        /// Each caption is passed through PopulateMultilangual with its English text as the key;
        /// the label controls must already exist, so this runs after InitializeComponent.
        /// </summary>
        private void LoadLanguage()
        {
            this.lblUserID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("User ID");
            this.lblID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ID.");
            this.lblUsername.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Username");
            this.lblEmployeeID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Employee ID");
            this.lblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Name");
            this.lblLName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Last Name");
            this.lblGender.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Gender");
            this.lblDOB.Text = AppLib.lib.clsFuncs.PopulateMultilangual("DOB");
            this.lblEmail.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Email");
            this.lblDepartment.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Department");
            this.lblPhone.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Mobile No");
            this.lblDesignation.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Designation");
            this.lblAddress.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Address");
            this.lblIssuedDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Issued Date");
            this.lblExpiredDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Expired Date");
            this.lblAccessLevel.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Access Level");
            this.lblGroupRoster.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Group Roster");
            this.lblPassword.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Password");
            this.lblCardNo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Card No.");
            this.lblPrivilege.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Privilege");
            this.lblRemark.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Remark");
            this.lblPayClass.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Pay Class");
            this.lblPayRate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Pay Rate");
            this.lblPayType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Pay Type");
            this.lblVerifyType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Verify Type");
            this.lblNationality.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Nationality");
            this.lblMaritalStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Marital Status");
            this.lblReligion.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Religion");
            this.lblRace.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Race");
        }

        /// <summary>
        /// Loads the department list into the field without binding it to any control.
        /// </summary>
        private void LoadDepartments()
        {
            this.List_Department = AppLib.Data.Function.List_GetDepartment();
        }

        /// <summary>
        /// Binds the loaded department list and selects the given department by DeptID; if no item
        /// has that ID, the combo shows no matching entry.
        /// </summary>
        private void BindDepartmentNoChild(int deptid)
        {
            this.cboDeptNoChild.ItemsSource = this.List_Department;
            this.cboDeptNoChild.DisplayMember = "DeptName";
            this.cboDeptNoChild.ValueMember = "DeptID";
            this.cboDeptNoChild.EditValue = deptid;
        }

        /// <summary>
        /// Builds the verify-type choices in code: each item stores a numeric string as its value
        /// and joins translated words with " / " for its display text.
        /// </summary>
        private void LoadVerifyTypes()
        {
            List<AppLib.model.VerifyType> ListVerifyType = new List<AppLib.model.VerifyType>();

            // Only non-hostel editions get the "255" item, and it is added first, so SelectedIndex
            // 0 defaults to it there; in the hostel edition the default becomes "1".
            if (AppLib.IngressLib.SystemSettings.SoftwareType != AppLib.TypeOfSoftware.Hostel)
            {
                ListVerifyType.Add(new AppLib.model.VerifyType()
                {
                    valueVerifyType = "255",
                    displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Plan")
                });
            }

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "1",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Card") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Pin") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Biometric")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "0",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Biometric")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "2",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Card")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "3",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Pin")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "4",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Pin")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "5",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Biometric") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Card")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "6",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Pin") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Biometric")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "7",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Pin") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Card") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Face")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "8",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Pin")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "9",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Card")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "10",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Biometric")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "11",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Pin")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "12",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Pin") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Biometric")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "13",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Biometric") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Card")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "14",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Pin") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Biometric")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "15",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Finger")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "16",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Finger") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Pin")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "17",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Finger")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "18",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Finger")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "19",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Face") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Finger") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Card")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "30",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Finger") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Pin") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Card")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "31",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Finger") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Card")
            });

            ListVerifyType.Add(new AppLib.model.VerifyType()
            {
                valueVerifyType = "32",
                displayVerifyType = AppLib.lib.clsFuncs.PopulateMultilangual("Finger") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Pin") + " / " + AppLib.lib.clsFuncs.PopulateMultilangual("Card")
            });

            // The ValueMember is the string valueVerifyType, so the combo's edit value is one of
            // these numeric strings, not an int.
            this.cboVerifyType.ItemsSource = ListVerifyType;
            this.cboVerifyType.DisplayMember = "displayVerifyType";
            this.cboVerifyType.ValueMember = "valueVerifyType";
            this.cboVerifyType.SelectedIndex = 0;
        }

        /// <summary>
        /// Designation, nationality and race are free lists of strings fetched by category name;
        /// each starts with a null value so nothing is preselected.
        /// </summary>
        private void LoadSelections()
        {
            List<string> Items = AppLib.Data.Function.GetAllSelection("Designation");

            this.cboDesignation.ItemsSource = Items;
            this.cboDesignation.EditValue = null;

            // Done after EditValue is cleared, for each of the three combos.
            this.SetNullValueButtonBinding(this.cboDesignation);

            List<string> Items2 = AppLib.Data.Function.GetAllSelection("Nationality");

            this.cboNationality.ItemsSource = Items2;
            this.cboNationality.EditValue = null;

            this.SetNullValueButtonBinding(this.cboNationality);

            List<string> Items3 = AppLib.Data.Function.GetAllSelection("Race");

            this.cboRace.ItemsSource = Items3;
            this.cboRace.EditValue = null;

            this.SetNullValueButtonBinding(this.cboRace);
        }

        /// <summary>
        /// Binds the null-value button placement of a combo to a binding made by
        /// EditorHelper.CreateIsEnabledBinding from the combo's IsEnabled value at the time of the
        /// call.
        /// </summary>
        private void SetNullValueButtonBinding(DevExpress.Xpf.Editors.ComboBoxEdit cbo)
        {
            Binding isEnabled = EditorHelper.CreateIsEnabledBinding(cbo.IsEnabled);

            cbo.SetBinding(DevExpress.Xpf.Editors.ButtonEdit.NullValueButtonPlacementProperty, isEnabled);
        }

        /// <summary>
        /// Looks for a free user ID inside the USERINFO table that holds the highest ID. Every
        /// exception, and every case with no gap, gives 0, so callers cannot tell "no gap" from a
        /// failed query.
        /// </summary>
        public static int GetLastUserID()
        {
            int maxUserID = 0;

            int maxT = 0;
            int tMax = 0;

            string SQL = string.Empty;

            try
            {
                // Queries USERINFO_1 to USERINFO_9 in turn; the schema prefix dbo. is added only
                // for SQL Server.
                for (int t = 1; t <= 9; t++)
                {
                    SQL = AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MSSQLServer
                                           ? "SELECT MAX(UserID) FROM dbo.USERINFO_" + t.ToString()
                                           : "SELECT MAX(UserID) FROM USERINFO_" + t.ToString();

                    // A null or non-numeric MAX result is turned into an int by clsCommon.ToInt
                    // before comparison.
                    int tempMaxUserID = AppLib.lib.clsCommon.ToInt(AppLib.lib.clsCommon.SQLGetSingleRecord(SQL));

                    // Strictly greater, so when two tables share the top ID the one with the lower
                    // number is kept. If no table reports a value above 0, maxT stays 0 and the
                    // next query names USERINFO_0.
                    if (tempMaxUserID > maxUserID)
                    {
                        maxUserID = tempMaxUserID;

                        maxT = t;
                    }
                }

                SQL = AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MSSQLServer
                                       ? "SELECT UserID FROM dbo.USERINFO_" + maxT.ToString() + " ORDER BY UserID"
                                       : "SELECT UserID FROM USERINFO_" + maxT.ToString() + " ORDER BY UserID";

                // Rows are ordered by UserID ascending, which the gap scan below depends on.
                using (DataTable myDataTable = AppLib.lib.clsCommon.SQLDataTable(SQL))
                {
                    // Reading Rows[0] on an empty result throws, and the outer catch turns that
                    // into 0.
                    tMax = AppLib.lib.clsCommon.ToInt(myDataTable.Rows[0]["UserID"]);

                    // Walks the sorted IDs while each is one more than the last. For IDs 1, 2, 3,
                    // 5: tMax goes 1, 2, 3, then 3 + 1 is not 5, so 4 is returned.
                    for (int i = 1; i < myDataTable.Rows.Count; i++)
                    {
                        if (tMax + 1 == AppLib.lib.clsCommon.ToInt(myDataTable.Rows[i]["UserID"]))
                        {
                            tMax = tMax + 1;
                            continue;
                        }

                        return tMax + 1;
                    }
                }

                // Reached when the IDs run without a gap, or when there is only one row; in both
                // cases the result is 0, not the next ID after the maximum.
                return 0;
            }
            catch { }

            return 0;
        }

        /// <summary>
        /// Opens the department tree dialog from the same starting department LoadForm shows,
        /// worked out the same way from the selected node and the user's roles.
        /// </summary>
        private void btnDepartment_Click(object sender, RoutedEventArgs e)
        {
            // Returns before the dialog opens when IsServerConfigurationChange reports true.
            if (MainWindow.IsServerConfigurationChange())
                return;

            string deptid = string.Empty;

            try
            {
                if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "0")
                    deptid = (AppLib.IngressLib.SystemSettings.UserRoleDepartment == "All" ? ((object[])MainWindow.selectedNode.Tag)[0].ToString() : AppLib.lib.clsFuncs.Get_UserRoles_FirstDepartment());
                else
                    deptid = ((object[])MainWindow.selectedNode.Tag)[0].ToString();

                UserTreeView tv = new UserTreeView();
                // txtDepartment is passed to the tree view, which is how the department chosen in
                // the dialog reaches this form.
                tv.GetTreeView("AddNewUser", this.txtDepartment, "Department", deptid, string.Empty);
                tv.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AddNewUser.xaml.cs - btnDepartment_Click", "Error occur while selecting department.", ex.ToString());
            }
        }

        /// <summary>
        /// Opens the unassigned-card dialog modally and hands it txtCardNo as the target field.
        /// </summary>
        private void btnCardNum_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                winCardError UnassignedCardWindow = new winCardError(this.txtCardNo);
                UnassignedCardWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AddNewUser.xaml.cs - btnCardNum_Click()", "Error occur while getting card number.", ex.ToString());
            }
        }

        /// <summary>
        /// Enforces the FileSize limit from General Setting on the profile picture as soon as it is
        /// changed.
        /// </summary>
        private void imgProfile_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.ImageEdit image = this.imgProfile;

                // Any value that is not a byte array, including a cleared (null) value, skips the
                // size check.
                byte[] img = image.EditValue as byte[];

                if (img != null)
                {
                    // FileSize is compared against whole kilobytes using integer division. With a
                    // limit of 200, 204,900 bytes gives 200 and passes, while 205,824 bytes gives
                    // 201 and is rejected.
                    if (AppLib.IngressLib.SystemSettings.FileSize < (img.Length / 1024))
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("File size exceed maximum file size set in General Setting.").Replace("{!maxFileSize}", AppLib.IngressLib.SystemSettings.FileSize.ToString()), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

                        // Clearing removes the rejected image, so an oversized picture is never
                        // kept on the form.
                        this.imgProfile.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AddNewUser.xaml.cs - imgProfile_EditValueChanged", "Error occur while editing image profile.", ex.ToString());
            }
        }

        /// <summary>
        /// Keeps txtDepartment's text in step with the combo. It also writes the chosen DeptID as
        /// an int into element 0 of the shared selectedNode Tag. Later reads of that slot, as in
        /// btnDepartment_Click or a new form's LoadForm, then see this department; ToString turns
        /// the int back into the ID string they compare.
        /// </summary>
        private void cboDeptNoChild_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.txtDepartment.Text = this.cboDeptNoChild.GetDisplayValue(this.cboDeptNoChild.SelectedIndex).ToString();

            ((object[])MainWindow.selectedNode.Tag)[0] = AppLib.lib.clsCommon.ToInt(this.cboDeptNoChild.EditValue);
        }
    }
}
