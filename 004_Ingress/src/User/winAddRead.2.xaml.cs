using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using AppLib.Data;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MessageBox = DevExpress.Xpf.Core.DXMessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winAddRead.xaml
    /// </summary>
    public partial class winAddRead : DXWindow
    {
        /// <summary>
        /// Builds the preview grid for an import: each mapping box with text adds a grid column and
        /// records the chosen file header, then the file is read by extension and its rows are
        /// loaded into the grid. Any exception is swallowed by the empty catch, so a failure leaves
        /// the grid as far as it got with no message.
        /// </summary>
        private void BtnImport_Click()
        {
            // A fresh list on every click, so selections from an earlier run do not carry over;
            // grid columns added earlier are not removed here, though, so a second click adds them
            // again.
            _importUserList = new UserImportList();
            // The grid source starts with these four columns; mapped fields are added to it later
            // by AddMandatoryFields and AddUserFromTxt.
            DataTable dt = new DataTable();
            dt.Columns.Add(clsInfo.UserID, typeof (int));
            dt.Columns.Add(clsInfo.Check, typeof (bool));
            dt.Columns.Add(clsInfo.No, typeof (string));
            dt.Columns.Add(clsInfo.Address, typeof (string));
            DataTable dtNewUser = new DataTable();
            // flag is set by reference when an imported user already exists; isEnabled is set
            // false by the text reader when records come in disabled. Both only choose which
            // messages are shown at the end.
            bool flag = false, isEnabled = true;
            // Grid headers are passed through the translation helper so they follow the current
            // language.
            grdViewFinger.grcNo.Header = clsFuncs.PopulateMultilangual(clsInfo.No);
            grdViewFinger.grcUserID.Header = clsFuncs.PopulateMultilangual(clsInfo.UserID);
            grdViewFinger.grcUsername.Header = clsFuncs.PopulateMultilangual(clsInfo.Username);
            try
            {
                // A box counts as mapped only when its trimmed text is not empty, so a box holding
                // only spaces leaves the field out of both the grid and the import list.
                if (importSetting.cboName.Text.Trim() != string.Empty)
                {
                    // The FieldName must match the DataTable column name used for that field, or
                    // the grid column shows no values.
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Name, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Name), Name = clsInfo.Name
                    });
                    // The trimmed box text is kept as Header, the name of the file column this
                    // field is read from.
                    _importUserList.isName.isSelected   = true;
                    _importUserList.isName.Header       = importSetting.cboName.Text.Trim();
                }
                if (importSetting.cboLName.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.LastName, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.LastName), Name = clsInfo.LastName
                    });
                    _importUserList.isLastName.isSelected   = true;
                    _importUserList.isLastName.Header       = importSetting.cboLName.Text.Trim();
                }
                if (importSetting.cboEmployeeID.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.EmployeeID, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.EmployeeID), Name = clsInfo.EmployeeID
                    });
                    _importUserList.isEmployeeID.isSelected    = true;
                    _importUserList.isEmployeeID.Header        = importSetting.cboEmployeeID.Text.Trim();
                }
                if (importSetting.cboID.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.NRIC, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.NRIC), Name = clsInfo.NRIC
                    });
                    _importUserList.isID.isSelected   = true;
                    _importUserList.isID.Header       = importSetting.cboID.Text.Trim();
                }
                if (importSetting.cboGender.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Gender, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Gender), Name = clsInfo.Gender
                    });
                    _importUserList.isGender.isSelected   = true;
                    _importUserList.isGender.Header       = importSetting.cboGender.Text.Trim();
                }
                if (importSetting.cboDOB.Text.Trim() != string.Empty)
                {
                    // DOB, PayType, PayRate, PayClass and UserVerifyType use literal field names
                    // rather than clsInfo constants; whatever fills the DataTable must use the
                    // same spelling for these columns to bind.
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = "DOB", Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.DOB), Name = "DOB"
                    });
                    _importUserList.isDOB.isSelected    = true;
                    _importUserList.isDOB.Header        = importSetting.cboDOB.Text.Trim();
                }
                if (importSetting.cboEmail.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Email, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Email), Name = clsInfo.Email
                    });
                    _importUserList.isEmail.isSelected   = true;
                    _importUserList.isEmail.Header       = importSetting.cboEmail.Text.Trim();
                }
                if (importSetting.cboDepartment.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Department, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Department), Name = clsInfo.Department
                    });
                    _importUserList.isDepartment.isSelected       = true;
                    _importUserList.isDepartment.Header           = importSetting.cboDepartment.Text.Trim();
                }
                if (importSetting.cboPhone.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.PhoneNo, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.PhoneNo), Name = clsInfo.PhoneNo
                    });
                    _importUserList.isPhone.isSelected       = true;
                    _importUserList.isPhone.Header           = importSetting.cboPhone.Text.Trim();
                }
                if (importSetting.cboAddress.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Address, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Address), Name = clsInfo.Address
                    });
                    _importUserList.isAddress.isSelected   = true;
                    _importUserList.isAddress.Header       = importSetting.cboAddress.Text.Trim();
                }
                if (importSetting.cboDesignation.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Designation,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Designation),
                        Name      = clsInfo.Designation
                    });
                    _importUserList.isDesignation.isSelected    = true;
                    _importUserList.isDesignation.Header        = importSetting.cboDesignation.Text.Trim();
                }
                if (importSetting.cboPrivilege.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Privilege,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Privilege),
                        Name      = clsInfo.Privilege
                    });
                    _importUserList.isPrivilege.isSelected    = true;
                    _importUserList.isPrivilege.Header        = importSetting.cboPrivilege.Text.Trim();
                }
                if (importSetting.cboPassword.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Password,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Password),
                        Name      = clsInfo.Password
                    });
                    _importUserList.isPassword.isSelected   = true;
                    _importUserList.isPassword.Header       = importSetting.cboPassword.Text.Trim();
                }
                if (importSetting.cboCardNo.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.CardNo,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.CardNo),
                        Name      = clsInfo.CardNo
                    });
                    _importUserList.isCardNo.isSelected   = true;
                    _importUserList.isCardNo.Header       = importSetting.cboCardNo.Text.Trim();
                }
                if (importSetting.cboIssueDate.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.IssueDate,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.IssueDate),
                        Name      = clsInfo.IssueDate
                    });
                    _importUserList.isIssueDate.isSelected    = true;
                    _importUserList.isIssueDate.Header        = importSetting.cboIssueDate.Text.Trim();
                }
                if (importSetting.cboExpiryDate.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.ExpiryDate,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.ExpiryDate),
                        Name      = clsInfo.ExpiryDate
                    });
                    _importUserList.isExpiryDate.isSelected = true;
                    _importUserList.isExpiryDate.Header = importSetting.cboExpiryDate.Text.Trim();
                }
                if (importSetting.cboSuspendedDate.Text.Trim() != string.Empty)
                {
                    // The suspended-date box maps to the clsInfo.Suspended field, not a date-named
                    // field.
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Suspended,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Suspended),
                        Name      = clsInfo.Suspended
                    });
                    _importUserList.isSuspended.isSelected    = true;
                    _importUserList.isSuspended.Header        = importSetting.cboSuspendedDate.Text.Trim();
                }
                if (importSetting.cboEnabled.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Enabled, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Enabled), Name = clsInfo.Enabled
                    });
                    _importUserList.isEnabled.isSelected   = true;
                    _importUserList.isEnabled.Header       = importSetting.cboEnabled.Text.Trim();
                }
                if (importSetting.cboAccessLevel.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.AccessLevel,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.AccessLevel),
                        Name      = clsInfo.AccessLevel
                    });
                    _importUserList.isAccessLevel.isSelected    = true;
                    _importUserList.isAccessLevel.Header        = importSetting.cboAccessLevel.Text.Trim();
                }
                if (importSetting.cboGroupRoster.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.GroupRoster,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.GroupRoster),
                        Name      = clsInfo.GroupRoster
                    });
                    _importUserList.isGroupRoster.isSelected    = true;
                    _importUserList.isGroupRoster.Header        = importSetting.cboGroupRoster.Text.Trim();
                }
                if (importSetting.cboPayType.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = "PayType", Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.PayType), Name = "PayType"
                    });
                    _importUserList.isPayType.isSelected    = true;
                    _importUserList.isPayType.Header        = importSetting.cboPayType.Text.Trim();
                }
                if (importSetting.cboPayRate.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = "PayRate", Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.PayRate), Name = "PayRate"
                    });
                    _importUserList.isPayRate.isSelected    = true;
                    _importUserList.isPayRate.Header        = importSetting.cboPayRate.Text.Trim();
                }
                if (importSetting.cboPayClass.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = "PayClass", Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.PayClass), Name = "PayClass"
                    });
                    _importUserList.isPayClass.isSelected    = true;
                    _importUserList.isPayClass.Header        = importSetting.cboPayClass.Text.Trim();
                }
                if (importSetting.cboRemark.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Remark, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Remark), Name = clsInfo.Remark
                    });
                    _importUserList.isRemark.isSelected   = true;
                    _importUserList.isRemark.Header       = importSetting.cboRemark.Text.Trim();
                }
                if (importSetting.cboUserVerifyType.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = "UserVerifyType",
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.UserVerifyType),
                        Name      = "UserVerifyType"
                    });
                    _importUserList.isUserVerifyType.isSelected   = true;
                    _importUserList.isUserVerifyType.Header       = importSetting.cboUserVerifyType.Text.Trim();
                }
                if (importSetting.cboNationality.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Nationality,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Nationality),
                        Name      = clsInfo.Nationality
                    });
                    _importUserList.isNationality.isSelected    = true;
                    _importUserList.isNationality.Header        = importSetting.cboNationality.Text.Trim();
                }
                if (importSetting.cboMaritalStatus.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.MaritalStatus,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.MaritalStatus),
                        Name      = clsInfo.MaritalStatus
                    });
                    _importUserList.isMaritalStatus.isSelected  = true;
                    _importUserList.isMaritalStatus.Header      = importSetting.cboMaritalStatus.Text.Trim();
                }
                if (importSetting.cboReligion.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Religion,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Religion),
                        Name      = clsInfo.Religion
                    });
                    _importUserList.isReligion.isSelected   = true;
                    _importUserList.isReligion.Header       = importSetting.cboReligion.Text.Trim();
                }
                if (importSetting.cboRace.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Race, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Race), Name = clsInfo.Race
                    });
                    _importUserList.isRace.isSelected   = true;
                    _importUserList.isRace.Header       = importSetting.cboRace.Text.Trim();
                }
                if (importSetting.cboEmergencyName.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.EmergencyName,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.EmergencyName),
                        Name      = clsInfo.EmergencyName
                    });
                    _importUserList.isEmergencyName.isSelected  = true;
                    _importUserList.isEmergencyName.Header      = importSetting.cboEmergencyName.Text.Trim();
                }
                if (importSetting.cboEmergencyContact.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.EmergencyContact,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.EmergencyContact),
                        Name      = clsInfo.EmergencyContact
                    });
                    _importUserList.isEmergencyContact.isSelected   = true;
                    _importUserList.isEmergencyContact.Header       = importSetting.cboEmergencyContact.Text.Trim();
                }
                if (importSetting.cboEmergencyRelation.Text.Trim() != string.Empty)
                {
                    grdViewFinger.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.EmergencyRelation,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.EmergencyRelation),
                        Name      = clsInfo.EmergencyRelation
                    });
                    _importUserList.isEmergencyRelation.isSelected  = true;
                    _importUserList.isEmergencyRelation.Header      = importSetting.cboEmergencyRelation.Text.Trim();
                }
                // Runs after every mapping box has been read, so it sees the complete selection in
                // _importUserList when it adds columns to dt.
                AddMandatoryFields(dt, _importUserList);
                // The column count is taken after the mandatory fields are added; the text reader
                // is given this count minus two.
                int    dtColsCount = dt.Columns.Count;
                // The extension is matched case-sensitively, so ".TXT" or ".CSV" matches no case
                // below.
                var    ext = System.IO.Path.GetExtension(importSetting.txtFileName.Text.Trim());
                switch (ext)
                {
                    case ".txt":
                        // Only the text reader takes the expected column count and can clear
                        // isEnabled, so the disabled-import message can appear only for .txt
                        // files.
                        dtNewUser = OpenTextFile(importSetting.txtFileName.Text.Trim(), dtColsCount - 2, ref isEnabled);
                        break;

                    case ".dat":
                    // .dat files are read with the same reader as .csv.
                    case ".csv":
                        dtNewUser = OpenCSVFile(importSetting.txtFileName.Text.Trim());
                        break;

                    case ".mdb":
                        dtNewUser = OpenMDBFile(importSetting.txtFileName.Text.Trim());
                        break;
                }
                // Copies the file rows into dt according to the selected headers and sets flag by
                // reference when a user already exists.
                AddUserFromTxt(dt, dtNewUser, _importUserList, ref flag);
                // The source is swapped between BeginDataUpdate and EndDataUpdate so the grid
                // refreshes once instead of once per change.
                grdViewFinger.gridControl1.BeginDataUpdate();
                grdViewFinger.gridControl1.ItemsSource = dt;
                grdViewFinger.gridControl1.EndDataUpdate();
                // Closes any open cell edit so the grid does not carry an edit into the new rows.
                grdViewFinger.gridControl1.View.CommitEditing();
                grdViewFinger.gridControl1.Focus();
                // The header check box is cleared, so every row starts unticked.
                grdViewFinger.SetViewHeaderChecked(false);
                // The duplicate-user warning is shown after the grid is filled, so the rows stay
                // visible behind it.
                if (flag) MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This user already exist in the database."),SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Shown only when the text reader cleared isEnabled; it can follow the duplicate
                // warning, giving two messages one after the other.
                if (!isEnabled) MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Successfully import and default enable is false"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch
            {
            }
        }
    }
}
