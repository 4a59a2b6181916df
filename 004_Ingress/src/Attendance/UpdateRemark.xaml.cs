/*
 * Dialog for entering a work code and remark text, used for both add and edit modes. The
 * constructor copies its arguments into the two text boxes, stores the mode in status and sets a
 * localized title only for "Add" or "Edit". relanguage then sets every label and button caption
 * from clsFuncs.PopulateMultilangual keys. Cancel closes the window. Each text box's change
 * handler writes the box's current length, followed by a fixed suffix, into its own count label.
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
	/// Interaction logic for UpdateRemark.xaml
	/// </summary>
	public partial class UpdateRemark : DevExpress.Xpf.Core.DXWindow
	{
		/// <summary>
		/// Holds the mode given to the constructor; any value other than "Add" or "Edit" keeps the
		/// default title.
		/// </summary>
		public string status = "";

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UpdateRemark(string workcode, string remark, string state)
		{
			this.InitializeComponent();
			this.txtWorkCode.Text = workcode;
			this.txtRemark.Text = remark;
			this.status = state;
			string a = state;
			if (a == "Add")
			{
				this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("AddRemarkTitle");
			}
			else if (a == "Edit")
			{
				this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("EditRemarkTitle");
			}
			this.relanguage();
			this.txtWorkCode.Focus();
			// When a work code is supplied it is selected whole, so typing replaces it; an empty
			// code leaves the caret in an empty box.
			if (workcode != string.Empty)
				this.txtWorkCode.SelectAll();
			// Enter activates OK.
			this.btnOK.IsDefault = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void relanguage()
		{
			this.lblWorkCode.Content = AppLib.lib.clsFuncs.PopulateMultilangual("5011");
			this.lblRemark.Content = AppLib.lib.clsFuncs.PopulateMultilangual("4372");
			this.lblMax.Content = AppLib.lib.clsFuncs.PopulateMultilangual("4634");
			// Fills the Countx placeholder with 10, so a caption reading "max Countx" shows "max
			// 10".
			this.lblMaxDigit.Content = AppLib.lib.clsFuncs.PopulateMultilangual("6608").Replace("Countx", "10");
			this.btnOK.Content = AppLib.lib.clsFuncs.PopulateMultilangual("4352");
			this.btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("4308");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			base.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void txtWorkCode_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			// The length is joined to the suffix with no separator; for example, five characters
			// gives "53402".
			this.lblWorkCount.Content = this.txtWorkCode.Text.Length.ToString() + "3402";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void txtRemark_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			this.lblRemarkCount.Content = this.txtRemark.Text.Length.ToString() + "9254";
		}
	}
}
