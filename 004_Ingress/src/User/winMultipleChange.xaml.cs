/*
 * Sets up a DevExpress window for updating many users at once. The constructor builds an in-memory
 * user table, reads whether departments have sub-levels and resets a shared cancel flag. It then
 * localises captions, fills the field combos and hands the department table to the tree-building
 * calls. LoadCombo binds each lookup list, moves grid rows to suit the software type and the pay
 * class setting, and then applies user privileges to two combos. Any exception inside LoadCombo is
 * logged rather than thrown, so the window can open only partly filled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using AppLib;
using AppLib.lib;
using AppLib.model;
using AppLib.Data;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
	/// <summary>
	/// Interaction logic for winMultipleChange.xaml
	/// </summary>
	public partial class winMultipleChange : DXWindow
	{
		#region Properties
		string _SearchCriteria = string.Empty;
		/// <summary>
		/// Holds the nine columns added in the constructor, with the boolean Select column first
		/// and DepartmentName and UsergroupName last.
		/// </summary>
		public DataTable dTableGlobal;
		public DataTable dtTemplate;
		/// <summary>
		/// Static, so one value is shared by every instance of this window.
		/// </summary>
		public static int gUsergroupID;
		/// <summary>
		/// Filled only when ShowPayClass is "1"; otherwise it stays an empty list.
		/// </summary>
		List<Combo> listPayClass = new List<Combo>();
		/// <summary>
		/// Kept in a field as well as bound to cboPayType, so the loaded pay types stay reachable
		/// after LoadCombo returns.
		/// </summary>
		List<PayType> _listPayType = new List<PayType>();
		/// <summary>
		/// Starts as true but is overwritten in the constructor before LoadCombo reads it.
		/// </summary>
		bool _bSubDepartment = true;
		bool _isCancelShow = false;
		List<Department> listDepartment= new List<Department>();
		#endregion
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public winMultipleChange()
		{
			InitializeComponent();
			// Bindings in the XAML resolve against the shared main window object rather than this
			// window.
			this.DataContext = MainWindow.objMainWindow;
			dTableGlobal = new DataTable();

			dTableGlobal.Columns.Add("Select", typeof(bool));
			dTableGlobal.Columns.Add("No", typeof(int));
			dTableGlobal.Columns.Add("UserID", typeof(string));
			dTableGlobal.Columns.Add("FirstName", typeof(string));
			dTableGlobal.Columns.Add("LastName", typeof(string));
			dTableGlobal.Columns.Add("EmpPkey", typeof(int));
			dTableGlobal.Columns.Add("DepartmentPkey", typeof(int));
			dTableGlobal.Columns.Add("DepartmentName", typeof(string));
			dTableGlobal.Columns.Add("UsergroupName", typeof(string));

			// Must run before LoadCombo, which reads this flag to choose between the department
			// text box with its button and the flat department combo.
			_bSubDepartment = AppLib.Data.Function.IsDepartmentHaveSubChild();
			// Resets the shared static flag each time this window is constructed.
			MainWindow.bBatchUpdateUserCancel = false;
			LoadMultilang();
			LoadCombo();

			// The using block disposes the department table after both calls have used it.
			using (DataTable dtDepartment = clsSQL.Department_Get())
			{
				DisableDepartment(dtDepartment);
				GenerateTreeView(dtDepartment);
			}
		}

		/// <summary>
		/// Passes each caption to PopulateMultilangual as its English text, and the result replaces
		/// the control's text.
		/// </summary>
		void LoadMultilang()
		{
			this.Title = clsFuncs.PopulateMultilangual("Batch Update Users");
			grcNo.Header = clsFuncs.PopulateMultilangual("No");
			grcUserID.Header = clsFuncs.PopulateMultilangual("ID");
			grcName.Header = clsFuncs.PopulateMultilangual("First Name");
			grcLastName.Header = clsFuncs.PopulateMultilangual("Last Name");

			tblDepartment.Text = clsFuncs.PopulateMultilangual("Department");
			tblIssueDate.Text = clsFuncs.PopulateMultilangual("Join Date");
			tblExpiryDate.Text = clsFuncs.PopulateMultilangual("Termination Date");
			tblSuspended.Text = clsFuncs.PopulateMultilangual("Suspended");
			tblAccessGroup.Text = clsFuncs.PopulateMultilangual("Access Group");
			tblGroupRoster.Text = clsFuncs.PopulateMultilangual("Group Roster");
			tblVerifyType.Text = clsFuncs.PopulateMultilangual("Verification Type");
			tblDesignation.Text = clsFuncs.PopulateMultilangual("Designation");
			tblPrivilege.Text = clsFuncs.PopulateMultilangual("Level");
			tblGender.Text = clsFuncs.PopulateMultilangual("Gender");
			tblPayType.Text = clsFuncs.PopulateMultilangual("Pay Type");
			tblPayRate.Text = clsFuncs.PopulateMultilangual("Pay Rate");
			tblPayClass.Text = clsFuncs.PopulateMultilangual("Pay Class");
			tblPhoto.Text = clsFuncs.PopulateMultilangual("Photo");
			tblNationality.Text = clsFuncs.PopulateMultilangual("Nationality");
			tblMaritalStatus.Text = clsFuncs.PopulateMultilangual("Marital Status");
			tblEducation.Text = clsFuncs.PopulateMultilangual("Education");
			tblFieldofStudy.Text = clsFuncs.PopulateMultilangual("Field of Study");
			tblReligion.Text = clsFuncs.PopulateMultilangual("Religion");
			tblRace.Text = clsFuncs.PopulateMultilangual("Race");
			rdbTrue.Content = clsFuncs.PopulateMultilangual("True");
			rdbFalse.Content = clsFuncs.PopulateMultilangual("False");
			btnApply.Content = clsFuncs.PopulateMultilangual("Apply Settings");
			btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
			tblSearch.Text = clsFuncs.PopulateMultilangual("Search");
		}
		/// <summary>
		/// Load combo boxes
		/// </summary>
		void LoadCombo()
		{
			// Everything runs in one try, so a failure stops at that step and skips the later
			// bindings, the layout moves and the privilege checks.
			try
			{
				cboGroupRoster.ItemsSource = clsFuncs.List_GetAllRoster();
				cboGroupRoster.DisplayMember = "RosterName";
				// Display and value are both RosterName, so the selected value is the roster name,
				// not a key.
				cboGroupRoster.ValueMember = "RosterName";
				// The first roster is preselected; gender and pay type get no SelectedIndex, so
				// they start with no selection.
				cboGroupRoster.SelectedIndex = 0;

				cboAccessGroup.ItemsSource = AppLib.Data.Function.List_GetAllAccess();
				cboAccessGroup.DisplayMember = "AccessName";
				cboAccessGroup.ValueMember = "AccessName";
				cboAccessGroup.SelectedIndex = 0;

				// Both date pickers open showing today's date.
				datIssueDate.DisplayDate(DateTime.Now);
				datExpiryDate.DisplayDate(DateTime.Now);

				cboPrivilege.ItemsSource = clsFuncs.List_GetPrivilege();
				cboPrivilege.DisplayMember = "UsergroupName";
				cboPrivilege.ValueMember = "UsergroupName";
				cboPrivilege.SelectedIndex = 0;

				cboGender.ItemsSource = AppLib.Data.Function.List_GetGenderBatch();
				cboGender.DisplayMember = "Name";
				// Gender shows Name but yields Value as its selected value.
				cboGender.ValueMember = "Value";

				_listPayType = clsFuncs.List_GetPayType();
				cboPayType.ItemsSource = _listPayType;
				cboPayType.DisplayMember = "Name";
				// Pay type shows Name and yields Pkey.
				cboPayType.ValueMember = "Pkey";

				GenerateComboBox();
				GenerateComboBoxAutoComplete();

				if (_bSubDepartment)//default
				{
					txtDepartment.Visibility = Visibility.Visible;
					btnDepartment.Visibility = Visibility.Visible;
					cboDeptNoChild.Visibility = Visibility.Collapsed;
				}
				else//only 1 level department
				{
					txtDepartment.Visibility = Visibility.Collapsed;
					btnDepartment.Visibility = Visibility.Collapsed;
					cboDeptNoChild.Visibility = Visibility.Visible;
				}

				// For ePass, the access group controls are hidden and the rows below move up.
				// Group roster moves to row 4 and verify type to row 5, and the personal fields
				// fill rows 6 to 8. The bottom row is fixed at 315 and the third personal row is
				// given zero star height.
				if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ePass)
				{
					chkAccessGroup.Visibility = Visibility.Hidden;
					tblAccessGroup.Visibility = Visibility.Hidden;
					cboAccessGroup.Visibility = Visibility.Hidden;
					Grid.SetRow(chkGroupRoster, 4);
					Grid.SetRow(tblGroupRoster, 4);
					Grid.SetRow(cboGroupRoster, 4);
					Grid.SetRow(chkVerifyType, 5);
					Grid.SetRow(tblVerifyType, 5);
					Grid.SetRow(cboVerifyType, 5);
					Grid.SetRow(chkNationality, 6);
					Grid.SetRow(cboNationality, 6);
					Grid.SetRow(chkMaritalStatus, 6);
					Grid.SetRow(cboMaritalStatus, 6);
					Grid.SetRow(chkEducation, 7);
					Grid.SetRow(cboEducation, 7);
					Grid.SetRow(chkFieldofStudy, 7);
					Grid.SetRow(cboFieldofStudy, 7);
					Grid.SetRow(chkReligion, 8);
					Grid.SetRow(cboReligion, 8);
					Grid.SetRow(chkRace, 8);
					Grid.SetRow(cboRace, 8);
					rdfBottom.Height = new GridLength(315);
					rdfPersonal3.Height = new GridLength(0, GridUnitType.Star);
				}

                // Pay class is shown only when the system setting is exactly "1"; any other value,
                // including an empty one, takes the hidden branch.
                if (IngressLib.SystemSettings.ShowPayClass == "1")
                {
                    // On ePass, pay class also moves to column 0, row 6, and the verify type row
                    // is set to 35 star.
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.ePass)
                    {
                        rdfVerifyType.Height = new GridLength(35, GridUnitType.Star);
                        Grid.SetColumn(chkPayClass, 0);
                        Grid.SetColumn(tblPayClass, 0);
                        Grid.SetColumn(cboPayClass, 0);
                        Grid.SetRow(chkPayClass, 6);
                        Grid.SetRow(tblPayClass, 6);
                        Grid.SetRow(cboPayClass, 6);
                    }
                    chkPayClass.Visibility = Visibility.Visible;
                    tblPayClass.Visibility = Visibility.Visible;
                    cboPayClass.Visibility = Visibility.Visible;

                    // The pay class list is loaded only in this branch.
                    listPayClass = clsFuncs.List_GetAllPayClass();
                    cboPayClass.ItemsSource = listPayClass;
                    cboPayClass.DisplayMember = "PayClassName";
                    cboPayClass.ValueMember = "PayClass";
                }
                else // "N"
                {
                    // Hidden rather than Collapsed, so the controls keep their grid space. Photo
                    // moves up to row 5, and marital status, field of study and race move to rows
                    // 6, 7 and 8.
                    chkPayClass.Visibility = Visibility.Hidden;
                    tblPayClass.Visibility = Visibility.Hidden;
                    cboPayClass.Visibility = Visibility.Hidden;
                    Grid.SetRow(chkPhoto, 5);
                    Grid.SetRow(tblPhoto, 5);
                    Grid.SetRow(btnPhoto, 5);
                    Grid.SetRow(txtPhotoPath, 5);
                    Grid.SetRow(chkMaritalStatus, 6);
                    Grid.SetRow(cboMaritalStatus, 6);
                    Grid.SetRow(chkFieldofStudy, 7);
                    Grid.SetRow(cboFieldofStudy, 7);
                    Grid.SetRow(chkRace, 8);
                    Grid.SetRow(cboRace, 8);
                }

				//Control based on the privileges
				cboAccessGroup.IsEnabled = IngressLib.UserPrivilege.User.EditAccessGroup;
				// Both combos are filled either way; the privilege flags only decide whether the
				// user can change them.
				cboPayType.IsEnabled = IngressLib.UserPrivilege.User.PayRateAndType;	
				//End
			}
			catch(Exception ex)
			{
				// Logs the module name, file name, method name and full exception text.
				clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "winMultipleChange.cs", "LoadCombo", ex.ToString());
			}
		}       
		#endregion
	}
}
