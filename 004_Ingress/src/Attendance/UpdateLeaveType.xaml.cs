/*
 * Dialog for entering a leave type's name and description, used for both adding and editing. The
 * constructor copies its arguments into the two text boxes, keeps the mode in status and picks a
 * localized title for "Add" or "Edit". It then sets every label and button caption through
 * clsFuncs.PopulateMultilangual. Cancel closes the window, and typing in the name box refreshes a
 * length label.
 */
using AppLib.lib;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;

namespace Ingress.Attendance
{
	/// <summary>
	/// Interaction logic for UpdateLeaveType.xaml
	/// </summary>
	public partial class UpdateLeaveType : DevExpress.Xpf.Core.DXWindow
	{
		/// <summary>
		/// Holds the mode given to the constructor; a value other than "Add" or "Edit" leaves the
		/// title unchanged.
		/// </summary>
		public string status = "";

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UpdateLeaveType(string name, string desc, string state)
		{
			this.InitializeComponent();
			this.txtName.Text = name;
			this.txtDesc.Text = desc;
			this.status = state;
			string a = state;
			if (a == "Add")
			{
				this.Title = clsFuncs.PopulateMultilangual("AddLeaveTypeTitle");
			}
			else if (a == "Edit")
			{
				this.Title = clsFuncs.PopulateMultilangual("EditLeaveTypeTitle");
			}
			this.relanguage();
			this.txtName.Focus();
			// Selecting a supplied name lets typing replace it at once; an empty name skips this.
			if (name != string.Empty)
				this.txtName.SelectAll();
			// Enter activates OK.
			this.btnOK.IsDefault = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void relanguage()
		{
			this.lblName.Content = clsFuncs.PopulateMultilangual("LeaveTypeNameLabel");
			this.lblDesc.Content = clsFuncs.PopulateMultilangual("LeaveTypeDescLabel");
			// Fills the Countx placeholder in the localized text with MaxCount.
			this.lblMax.Content = clsFuncs.PopulateMultilangual("LeaveTypeMaxLabel").Replace("Countx", "MaxCount");
			this.btnOK.Content = clsFuncs.PopulateMultilangual("4352");
			this.btnCancel.Content = clsFuncs.PopulateMultilangual("4308");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			base.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void txtName_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			this.lblCount.Content = this.txtName.Text.Length.ToString() + "/Count";
		}
	}
}
