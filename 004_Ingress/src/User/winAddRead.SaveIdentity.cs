/*
 * Builds the column layout of an identity import table for the winAddRead window. For each field
 * ticked in a UserImportList, it appends one string-typed column to the given DataTable. Unticked
 * fields add nothing, so the table's width and column order follow the selection and the fixed
 * order of the checks. No rows or values are written.
 */
using System.Windows;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Ingress.Device;
using System.Windows.Resources;
using DevExpress.Xpf.Editors;
using MsAccess = System.Data.OleDb;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winAddRead.xaml
    /// </summary>
    public partial class winAddRead : DXWindow
    {

		/// <summary>
		/// dtIdent is changed in place and must not already hold any of these column names, since
		/// DataColumnCollection.Add throws DuplicateNameException on a repeat. Calling this twice
		/// on the same table with any field selected fails at the first repeat. With nothing
		/// selected, the table is left unchanged.
		/// </summary>
		private void saveIdentity(DataTable dtIdent, UserImportList selectedFields)
		{
			if (selectedFields.isName.isSelected) dtIdent.Columns.Add("Name", typeof(string));
			if (selectedFields.isLastName.isSelected) dtIdent.Columns.Add("LastName", typeof(string));
			// Column names need not match the selector: employee ID becomes PIN. Further down,
			// designation, privilege, suspension, remark, access level and roster map to Titlee,
			// SuperAuthorize, IDBlock, OtherInfo, RoleName and ShiftGroup.
			if (selectedFields.isEmployeeID.isSelected) dtIdent.Columns.Add("PIN", typeof(string));
			if (selectedFields.isID.isSelected) dtIdent.Columns.Add("ID", typeof(string));
			if (selectedFields.isGender.isSelected) dtIdent.Columns.Add("Gender", typeof(string));
			// Dates, flags and pay figures are all typed as string here, so any conversion is left
			// to whatever reads these columns.
			if (selectedFields.isDOB.isSelected) dtIdent.Columns.Add("BirthDate", typeof(string));
			if (selectedFields.isEmail.isSelected) dtIdent.Columns.Add("Email", typeof(string));
			if (selectedFields.isDepartment.isSelected) dtIdent.Columns.Add("DepartmentID", typeof(string));


			if (selectedFields.isPhone.isSelected) dtIdent.Columns.Add("Phone", typeof(string));
			if (selectedFields.isAddress.isSelected) dtIdent.Columns.Add("Address", typeof(string));
			if (selectedFields.isDesignation.isSelected) dtIdent.Columns.Add("Titlee", typeof(string));
			if (selectedFields.isPrivilege.isSelected) dtIdent.Columns.Add("SuperAuthorize", typeof(string));
			if (selectedFields.isPassword.isSelected) dtIdent.Columns.Add("Password", typeof(string));
			if (selectedFields.isCardNo.isSelected) dtIdent.Columns.Add("CardNo", typeof(string));
			if (selectedFields.isIssueDate.isSelected) dtIdent.Columns.Add("IssueDate", typeof(string));
			if (selectedFields.isExpiryDate.isSelected) dtIdent.Columns.Add("ExpiryDate", typeof(string));
			if (selectedFields.isSuspended.isSelected) dtIdent.Columns.Add("IDBlock", typeof(string));
			if (selectedFields.isEnabled.isSelected) dtIdent.Columns.Add("Enabled", typeof(string));

			if (selectedFields.isAccessLevel.isSelected) dtIdent.Columns.Add("RoleName", typeof(string));
			if (selectedFields.isGroupRoster.isSelected) dtIdent.Columns.Add("ShiftGroup", typeof(string));




			// Column order is the order of these checks, not the order in which the user ticked
			// fields.
			if (selectedFields.isPayType.isSelected) dtIdent.Columns.Add("PayType", typeof(string));
			if (selectedFields.isPayRate.isSelected) dtIdent.Columns.Add("PayRate", typeof(string));
			if (selectedFields.isPayClass.isSelected) dtIdent.Columns.Add("PayClass", typeof(string));

			if (selectedFields.isRemark.isSelected) dtIdent.Columns.Add("OtherInfo", typeof(string));
			if (selectedFields.isUserVerifyType.isSelected) dtIdent.Columns.Add("UserVerifyType", typeof(string));
			if (selectedFields.isNationality.isSelected) dtIdent.Columns.Add("Nationality", typeof(string));
			if (selectedFields.isMaritalStatus.isSelected) dtIdent.Columns.Add("MaritalStatus", typeof(string));
			if (selectedFields.isReligion.isSelected) dtIdent.Columns.Add("Religion", typeof(string));
			if (selectedFields.isRace.isSelected) dtIdent.Columns.Add("Race", typeof(string));

			// Example: selecting only Name, Email and EmergencyName yields exactly three columns,
			// in that order: Name, Email, EmergencyName.
			if (selectedFields.isEmergencyName.isSelected) dtIdent.Columns.Add("EmergencyName", typeof(string));
			if (selectedFields.isEmergencyContact.isSelected) dtIdent.Columns.Add("EmergencyContact", typeof(string));
			if (selectedFields.isEmergencyRelation.isSelected) dtIdent.Columns.Add("EmergencyRelation", typeof(string));
		}
	}
}
