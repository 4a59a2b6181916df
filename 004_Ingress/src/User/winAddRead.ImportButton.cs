/*
 * Builds the import preview for the user window. The mapping boxes on mainPageRead are read in a
 * fixed order, and each one with text adds a grid column to populateUserGrid and marks the
 * matching entry of the uStag field. AddMandatoryFields and AddUserFromTxt then receive a fresh
 * DataTable and that uStag. The file is opened by a reader chosen from its extension, and its rows
 * go into the table through AddUserFromTxt. The table is then bound to the grid. Two flags come
 * back by ref and decide whether a duplicate-user message or a disabled-by-default message follows
 * the load.
 */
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
        /// loaded into the grid. Any exception is logged and its message shown; a failure leaves the
        /// grid as far as it got.
        /// </summary>
        private void BtnImport_Click()
        {
            // uStag is replaced on every click, so selections and headers from an earlier import
            // never carry into this one. AddMandatoryFields and AddUserFromTxt both read this same
            // instance.
            uStag = new UserImportList();
            // dt always starts with these four columns: UserID (int), Check (bool), No and Address
            // (string). Address is in dt even when cboAddress is empty; only its grid column
            // depends on the box.
            DataTable dt = new DataTable();
            dt.Columns.Add(clsInfo.UserID, typeof (int));
            dt.Columns.Add(clsInfo.Check, typeof (bool));
            dt.Columns.Add(clsInfo.No, typeof (string));
            dt.Columns.Add(clsInfo.Address, typeof (string));
            // dtNewUser stays this empty, column-less table when the file extension matches none
            // of the switch cases, and it is passed to AddUserFromTxt in that state.
            DataTable dtNewUser = new DataTable();
            // flag is set only through AddUserFromTxt and triggers the duplicate message.
            // isEnabled is passed only to OpenTextFile, so for .csv, .dat and .mdb files it stays
            // true and no disabled message appears.
            bool flag = false, isEnabled = true;
            // The three fixed grid columns get their headers localised on every click by passing
            // the clsInfo key to PopulateMultilangual.
            populateUserGrid.grcNo.Header = clsFuncs.PopulateMultilangual(clsInfo.No);
            populateUserGrid.grcUserID.Header = clsFuncs.PopulateMultilangual(clsInfo.UserID);
            populateUserGrid.grcUsername.Header = clsFuncs.PopulateMultilangual(clsInfo.Username);
            try
            {
                // Every mapping block follows this test: the text is trimmed before comparing with
                // string.Empty, so a box holding only spaces counts as unmapped. The blocks run
                // top to bottom, so grid columns are appended in this order whatever order the
                // file uses.
                if (mainPageRead.cboName.Text.Trim() != string.Empty)
                {
                    // FieldName and Name are the clsInfo key, so once dt becomes ItemsSource the
                    // column shows the dt column of that name. The visible Header is the localised
                    // label of the same key.
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Name, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Name), Name = clsInfo.Name
                    });
                    // isSelected tells later steps that this field was mapped. Header keeps the
                    // trimmed box text, the file header the user picked, not the localised grid
                    // label.
                    uStag.isName.isSelected   = true;
                    uStag.isName.Header       = mainPageRead.cboName.Text.Trim();
                }
                if (mainPageRead.cboLName.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.LastName, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.LastName), Name = clsInfo.LastName
                    });
                    uStag.isLastName.isSelected   = true;
                    uStag.isLastName.Header       = mainPageRead.cboLName.Text.Trim();
                }
                // Same pattern as the name fields: a column bound to clsInfo.EmployeeID, and the
                // selection is recorded in uStag.isEmployeeID.
                if (mainPageRead.cboEmployeeID.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.EmployeeID, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.EmployeeID), Name = clsInfo.EmployeeID
                    });
                    uStag.isEmployeeID.isSelected    = true;
                    uStag.isEmployeeID.Header        = mainPageRead.cboEmployeeID.Text.Trim();
                }
                // The box is cboID, but the grid column uses clsInfo.NRIC and the selection goes
                // to uStag.isID, so the three names differ for one field.
                if (mainPageRead.cboID.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.NRIC, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.NRIC), Name = clsInfo.NRIC
                    });
                    uStag.isID.isSelected   = true;
                    uStag.isID.Header       = mainPageRead.cboID.Text.Trim();
                }
                if (mainPageRead.cboGender.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Gender, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Gender), Name = clsInfo.Gender
                    });
                    uStag.isGender.isSelected   = true;
                    uStag.isGender.Header       = mainPageRead.cboGender.Text.Trim();
                }
                // DOB uses the literal "DOB" for FieldName and Name, while the header still comes
                // from clsInfo.DOB. The grid binds by that literal.
                if (mainPageRead.cboDOB.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = "DOB", Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.DOB), Name = "DOB"
                    });
                    uStag.isDOB.isSelected    = true;
                    uStag.isDOB.Header        = mainPageRead.cboDOB.Text.Trim();
                }
                if (mainPageRead.cboEmail.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Email, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Email), Name = clsInfo.Email
                    });
                    uStag.isEmail.isSelected   = true;
                    uStag.isEmail.Header       = mainPageRead.cboEmail.Text.Trim();
                }
                // Department, Phone and Address follow the same pattern. For Address the grid
                // column binds to the Address column that dt already has from the start.
                if (mainPageRead.cboDepartment.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Department, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Department), Name = clsInfo.Department
                    });
                    uStag.isDepartment.isSelected       = true;
                    uStag.isDepartment.Header           = mainPageRead.cboDepartment.Text.Trim();
                }
                if (mainPageRead.cboPhone.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.PhoneNo, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.PhoneNo), Name = clsInfo.PhoneNo
                    });
                    uStag.isPhone.isSelected       = true;
                    uStag.isPhone.Header           = mainPageRead.cboPhone.Text.Trim();
                }
                if (mainPageRead.cboAddress.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Address, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Address), Name = clsInfo.Address
                    });
                    uStag.isAddress.isSelected   = true;
                    uStag.isAddress.Header       = mainPageRead.cboAddress.Text.Trim();
                }
                if (mainPageRead.cboDesignation.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Designation,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Designation),
                        Name      = clsInfo.Designation
                    });
                    uStag.isDesignation.isSelected    = true;
                    uStag.isDesignation.Header        = mainPageRead.cboDesignation.Text.Trim();
                }
                // Privilege, Password and CardNo are mapped exactly like the other text fields.
                // The box text is kept in uStag as the header to look up in the file.
                if (mainPageRead.cboPrivilege.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Privilege,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Privilege),
                        Name      = clsInfo.Privilege
                    });
                    uStag.isPrivilege.isSelected    = true;
                    uStag.isPrivilege.Header        = mainPageRead.cboPrivilege.Text.Trim();
                }
                if (mainPageRead.cboPassword.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Password,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Password),
                        Name      = clsInfo.Password
                    });
                    uStag.isPassword.isSelected   = true;
                    uStag.isPassword.Header       = mainPageRead.cboPassword.Text.Trim();
                }
                if (mainPageRead.cboCardNo.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.CardNo,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.CardNo),
                        Name      = clsInfo.CardNo
                    });
                    uStag.isCardNo.isSelected   = true;
                    uStag.isCardNo.Header       = mainPageRead.cboCardNo.Text.Trim();
                }
                // The date fields are issue and expiry here and suspended below. Each adds a
                // column keyed by its clsInfo name.
                if (mainPageRead.cboIssueDate.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.IssueDate,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.IssueDate),
                        Name      = clsInfo.IssueDate
                    });
                    uStag.isIssueDate.isSelected    = true;
                    uStag.isIssueDate.Header        = mainPageRead.cboIssueDate.Text.Trim();
                }
                if (mainPageRead.cboExpiryDate.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.ExpiryDate,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.ExpiryDate),
                        Name      = clsInfo.ExpiryDate
                    });
                    uStag.isExpiryDate.isSelected = true;
                    uStag.isExpiryDate.Header = mainPageRead.cboExpiryDate.Text.Trim();
                }
                // The box is named cboSuspendedDate, but the column key is clsInfo.Suspended and
                // the selection goes to uStag.isSuspended.
                if (mainPageRead.cboSuspendedDate.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Suspended,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Suspended),
                        Name      = clsInfo.Suspended
                    });
                    uStag.isSuspended.isSelected    = true;
                    uStag.isSuspended.Header        = mainPageRead.cboSuspendedDate.Text.Trim();
                }
                // uStag.isEnabled records the mapping of the Enabled column. It is separate from
                // the local isEnabled, which only OpenTextFile can change and which drives the
                // message at the end.
                if (mainPageRead.cboEnabled.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Enabled, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Enabled), Name = clsInfo.Enabled
                    });
                    uStag.isEnabled.isSelected   = true;
                    uStag.isEnabled.Header       = mainPageRead.cboEnabled.Text.Trim();
                }
                if (mainPageRead.cboAccessLevel.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.AccessLevel,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.AccessLevel),
                        Name      = clsInfo.AccessLevel
                    });
                    uStag.isAccessLevel.isSelected    = true;
                    uStag.isAccessLevel.Header        = mainPageRead.cboAccessLevel.Text.Trim();
                }
                if (mainPageRead.cboGroupRoster.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.GroupRoster,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.GroupRoster),
                        Name      = clsInfo.GroupRoster
                    });
                    uStag.isGroupRoster.isSelected    = true;
                    uStag.isGroupRoster.Header        = mainPageRead.cboGroupRoster.Text.Trim();
                }
                // PayType, PayRate and PayClass bind by string literals for FieldName and Name,
                // with localised headers from clsInfo. Any dt column must use the same literal for
                // the grid to show values.
                if (mainPageRead.cboPayType.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = "PayType", Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.PayType), Name = "PayType"
                    });
                    uStag.isPayType.isSelected    = true;
                    uStag.isPayType.Header        = mainPageRead.cboPayType.Text.Trim();
                }
                if (mainPageRead.cboPayRate.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = "PayRate", Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.PayRate), Name = "PayRate"
                    });
                    uStag.isPayRate.isSelected    = true;
                    uStag.isPayRate.Header        = mainPageRead.cboPayRate.Text.Trim();
                }
                if (mainPageRead.cboPayClass.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = "PayClass", Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.PayClass), Name = "PayClass"
                    });
                    uStag.isPayClass.isSelected    = true;
                    uStag.isPayClass.Header        = mainPageRead.cboPayClass.Text.Trim();
                }
                if (mainPageRead.cboRemark.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Remark, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Remark), Name = clsInfo.Remark
                    });
                    uStag.isRemark.isSelected   = true;
                    uStag.isRemark.Header       = mainPageRead.cboRemark.Text.Trim();
                }
                // UserVerifyType also binds by a literal field name rather than a clsInfo
                // constant.
                if (mainPageRead.cboUserVerifyType.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = "UserVerifyType",
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.UserVerifyType),
                        Name      = "UserVerifyType"
                    });
                    uStag.isUserVerifyType.isSelected   = true;
                    uStag.isUserVerifyType.Header       = mainPageRead.cboUserVerifyType.Text.Trim();
                }
                // The personal-detail fields (nationality, marital status, religion, race) each
                // add a column keyed by their clsInfo name.
                if (mainPageRead.cboNationality.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Nationality,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Nationality),
                        Name      = clsInfo.Nationality
                    });
                    uStag.isNationality.isSelected    = true;
                    uStag.isNationality.Header        = mainPageRead.cboNationality.Text.Trim();
                }
                if (mainPageRead.cboMaritalStatus.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.MaritalStatus,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.MaritalStatus),
                        Name      = clsInfo.MaritalStatus
                    });
                    uStag.isMaritalStatus.isSelected  = true;
                    uStag.isMaritalStatus.Header      = mainPageRead.cboMaritalStatus.Text.Trim();
                }
                if (mainPageRead.cboReligion.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Religion,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Religion),
                        Name      = clsInfo.Religion
                    });
                    uStag.isReligion.isSelected   = true;
                    uStag.isReligion.Header       = mainPageRead.cboReligion.Text.Trim();
                }
                if (mainPageRead.cboRace.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.Race, Header = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.Race), Name = clsInfo.Race
                    });
                    uStag.isRace.isSelected   = true;
                    uStag.isRace.Header       = mainPageRead.cboRace.Text.Trim();
                }
                // The three emergency-contact fields close the mapping sequence. After them uStag
                // holds every selection for this click.
                if (mainPageRead.cboEmergencyName.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.EmergencyName,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.EmergencyName),
                        Name      = clsInfo.EmergencyName
                    });
                    uStag.isEmergencyName.isSelected  = true;
                    uStag.isEmergencyName.Header      = mainPageRead.cboEmergencyName.Text.Trim();
                }
                if (mainPageRead.cboEmergencyContact.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.EmergencyContact,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.EmergencyContact),
                        Name      = clsInfo.EmergencyContact
                    });
                    uStag.isEmergencyContact.isSelected   = true;
                    uStag.isEmergencyContact.Header       = mainPageRead.cboEmergencyContact.Text.Trim();
                }
                if (mainPageRead.cboEmergencyRelation.Text.Trim() != string.Empty)
                {
                    populateUserGrid.gridControl1.Columns.Add(new GridColumn
                    {
                        FieldName = clsInfo.EmergencyRelation,
                        Header    = AppLib.lib.clsFuncs.PopulateMultilangual(clsInfo.EmergencyRelation),
                        Name      = clsInfo.EmergencyRelation
                    });
                    uStag.isEmergencyRelation.isSelected  = true;
                    uStag.isEmergencyRelation.Header      = mainPageRead.cboEmergencyRelation.Text.Trim();
                }
                // Runs after every mapping box has been read, so it sees the complete selection in
                // uStag when it adds columns to dt.
                AddMandatoryFields(dt, uStag);
                // This is read after AddMandatoryFields, so it counts the four fixed columns plus
                // whatever that call added. It is used only for .txt files: if dt then has 7
                // columns, OpenTextFile receives 5.
                int    dtColsCount = dt.Columns.Count;
                // Path.GetExtension returns the extension with its leading dot, and the switch
                // compares it case-sensitively. A name ending in ".CSV" therefore matches no case
                // and leaves dtNewUser empty.
                var    ext = System.IO.Path.GetExtension(mainPageRead.txtFileName.Text.Trim());
                switch (ext)
                {
                    case ".txt":
                        // Only the text reader gets a column count and the isEnabled flag by ref.
                        // The isEnabled value it leaves decides the second message below.
                        dtNewUser = OpenTextFile(mainPageRead.txtFileName.Text.Trim(), dtColsCount - 2, ref isEnabled);
                        break;

                    // .dat and .csv share the CSV reader, which takes only the file name.
                    case ".dat":
                    case ".csv":
                        dtNewUser = OpenCSVFile(mainPageRead.txtFileName.Text.Trim());
                        break;

                    // .mdb files go through OpenMDBFile, also with only the file name.
                    case ".mdb":
                        dtNewUser = OpenMDBFile(mainPageRead.txtFileName.Text.Trim());
                        break;
                }
                // dt, the rows read from the file and uStag come together here, and flag returns
                // by ref to report an existing user. This runs for any extension, including when
                // dtNewUser is still the empty table.
                AddUserFromTxt(dt, dtNewUser, uStag, ref flag);
                // BeginDataUpdate and EndDataUpdate bracket the ItemsSource change, so the grid
                // rebuilds once for the new table. ItemsSource is assigned only here, so an
                // exception before this point leaves the grid on its previous source, with the new
                // columns already added.
                populateUserGrid.gridControl1.BeginDataUpdate();
                populateUserGrid.gridControl1.ItemsSource = dt;
                populateUserGrid.gridControl1.EndDataUpdate();
                // Any pending cell edit in the view is committed before focus moves to the grid.
                populateUserGrid.gridControl1.View.CommitEditing();
                populateUserGrid.gridControl1.Focus();
                populateUserGrid.SetViewHeaderChecked(false);
                // Both messages can appear one after the other, the duplicate notice first. The
                // English text is passed to PopulateMultilangual as the lookup key, so changing
                // the wording changes the key.
                if (flag) MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("This user already exist in the database."),SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                if (!isEnabled) MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Successfully import and default enable is false"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                // The log gets the module name, this method's name through reflection, the extra
                // exception data and the full ex.ToString(). The user sees only ex.Message.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod().Name, AppLib.lib.clsCommon.GetExceptionData(ex), ex.ToString());
                MainWindow.ShowMessageBox(ex.Message, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
