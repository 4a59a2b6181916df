/*
 * Runs the first steps of a wizard that copies employee records from a TCMS SQL Server database
 * into the target system. Step 1 reads the active employees and their job data into one DataSet,
 * binds the general table to grdDetail, and fills department and section descriptions for every
 * row. Step 2 runs eight checklist calls in a fixed order. If all of them pass, it sends each
 * ticked user's general record and then job record to the migration import, and marks failed rows
 * by selecting them in the grid. The grid handlers toggle every row's Select flag from one column,
 * block arrow keys, and show coded columns as labels. The back buttons and the closing guard move
 * between the tabs and ask before the window closes.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Web.Script.Serialization;
using DevExpress.Data;
using AppLib;
using VideoOS.Platform.SDK;

namespace Ingress
{
    public partial class wTCMSMigrationWizard : DXWindow
    {
        /// <summary>
        /// Makes text safe to place inside a single-quoted literal. Null becomes an empty string,
        /// and each quote is doubled, so O'Neil becomes O''Neil. It is used both for SQL sent to
        /// TCMS and for DataTable.Select filter strings, which use the same quoting rule.
        /// </summary>
        private static string QuoteValue(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        #region STEP 1

        /// <summary>
        /// Step 1. Loads the TCMS personnel, binds them to grdDetail, resolves department and
        /// section names for each row, and unlocks the user tab. When a read fails, it shows the
        /// error and stays on the intro tab.
        /// </summary>
        private void btnNext_Intro_Click(object sender, RoutedEventArgs e)
        {
            // Holds both dtPersonnelGeneral and dtPersonnelJob. Step 2 reaches the job table
            // through the grid's DataTable.DataSet, so the two tables must stay in this one
            // DataSet.
            DataSet DSPersonnel_TCMS = new DataSet();
            #region General
            //get list employee from TCMS 
            string SQLGeneral = @"
                SELECT 
                     FileIDRef AS UserID
                    ,ISNULL(FileIDNoRef,'')+ ' ' + ISNULL(FileFirstName,'') + ' ' +  
                    ISNULL(FileMiddleName,'')+ ' ' + ISNULL(FileLastName,'') AS Name
                    ,ISNULL(FilePhone1,'') AS OfficePhoneNo 
                    ,ISNULL(FileEmail,'') AS OfficeEmail
                    ,CASE WHEN FileResidenceAddr1 IS NULL THEN '' ELSE FileResidenceAddr1 END + 
                     CASE WHEN FileResidenceAddr2 IS NULL THEN '' ELSE ' ' + FileResidenceAddr2 END + 
                     CASE WHEN FileResidenceAddr3 IS NULL THEN '' ELSE ' ' + FileResidenceAddr3 END + ' ' + 
                     CASE WHEN FileResidenceCity IS NULL THEN '' ELSE FileResidenceCity END + ' ' + 
                     CASE WHEN FileResidenceState IS NULL THEN '' ELSE FileResidenceState END AS Address
                    ,FilePhone2 AS HomePhoneNo
                    ,FileICNo AS ICNo
                    ,FilePassport AS NIH
                    ,FileNationalityCode AS Nationality
                    ,FileOccupation AS Position
                    ,'' AS Zone
                    ,FileDateOfJoin AS JoinDate
                    ,NULL AS ExpiredDate
                    ,FileDepartment, FileSection AS Unit
                    ,FileCompany
                    ,FileCompanyLocation
                    ,FileShiftCode
	                ,CASE WHEN FileResidenceUnitNo IS NULL THEN '' ELSE FileResidenceUnitNo END + 
                     CASE WHEN FileResidenceBlock IS NULL THEN '' ELSE ', ' + FileResidenceBlock END + 
                     CASE WHEN FileResidenceScheme IS NULL THEN '' ELSE ' ' + FileResidenceScheme END AS VeliAddress,
                     ISNULL(FileAssignTimezone,'"+Logic.CS.ktID+@"') AS AssignTimezone
                    ,FileCompanyLocation AS CompanyCode
                    ,CASE WHEN EmployeeGender = 'M' THEN 0 WHEN EmployeeGender = 'F' THEN 1 ELSE 2 END AS Gender
                    ,FileCompany AS Superior
                    ,EmployeeDateOfBirth AS DateOfBirth
	                ,CASE WHEN FileResidenceUnitNo IS NULL THEN '' ELSE FileResidenceUnitNo END + 
                     CASE WHEN FileResidenceBlock IS NULL THEN '' ELSE ', ' + FileResidenceBlock END + 
                     CASE WHEN FileResidenceScheme IS NULL THEN '' ELSE ' ' + FileResidenceScheme END AS PresentAddress
                    ,CASE WHEN Filegrade = 'Executive' THEN 4
                         WHEN Filegrade = 'Top Management' THEN 3
                         WHEN Filegrade = 'Non Executive' THEN 2
                         ELSE 1
                     END Category
                    ,FileResidenceCountry AS Country 
	                ,FileResidencePostcode AS PostCode
	                ,FileCostCenter AS CostCenter
                    ,NULL AS TaxCode
                    ,NULL AS SOCSO_Tax_No 
                    ,NULL AS EPF_No_One
                    ,CASE WHEN EmployeeReligion = 'Islam' THEN 4
				          WHEN EmployeeReligion = 'Hindu' THEN 3
				          WHEN EmployeeReligion = 'Buddhism' THEN  0
				          WHEN EmployeeReligion = 'Child Confucianism' THEN  2
				          WHEN EmployeeReligion = 'Christian' THEN  1
				          WHEN EmployeeReligion IN ('Taoism','Taosim') THEN 5
				          ELSE 0
                     END AS Religion
                    ,Case When maritalstatus = 'M' THEN 1 ELSE 0 END AS MaritalStatus
                    ,CASE WHEN EmployeeRace = 'Malay' THEN 0
				          WHEN EmployeeRace = 'Indian' THEN 2
				          WHEN EmployeeRace = 'Chinese' THEN 1
				          ELSE 3
                     END AS Race
                    ,'' AS Department_Code, '' AS Section_Code, NULL AS EmploymentDate
                    ,FileGrade                    
                FROM Fbbmst WITH (NOLOCK) 
                WHERE Status <> '" + Logic.CS.ktID_TCMS_Employee_Status_Inactive + @"'
                    AND FileIDRef NOT IN (99990,99999,99998) --test 
                ORDER BY FileIDRef";
            // The query returns only rows whose Status differs from the inactive code, leaves out
            // the three listed test IDs, and sorts by FileIDRef. Name joins four parts with single
            // spaces. ISNULL turns missing parts into empty text, so spaces can repeat.
            // AssignTimezone falls back to Logic.CS.ktID. Gender, Race, Religion, MaritalStatus
            // and Category are coded as integers here and turned back into labels by
            // grdDetail_CustomColumnDisplayText. For example, 'F' becomes 1 and shows as FEMALE
            // (P). Unmatched religions also become 0, the same code as Buddhism.
            AppLib.DMSCore.Data.BlockReadSQL(Logic.CS.TCMSDb, SQLGeneral, "dtPersonnelGeneral", ref DSPersonnel_TCMS, 5000);
            #endregion

            #region JobEntitlement
            //get list employee from TCMS      
            string SQLJob = @"SELECT FileIDRef AS UserID
                    ,VFilePosition AS Position
                    ,FileGrade AS Career_Level
                    ,Null AS Staff_Type
                    ,FileCompany AS Superior
                    ,FileCompanyLocation AS Company
                    , FileDateOfJoin AS Hired_Date
                from V_FBBMST_SWP";

            // Job rows come from a separate view and are matched to users by UserID in step 2.
            // They are not joined here.
            AppLib.DMSCore.Data.BlockReadSQL(Logic.CS.TCMSDb, SQLJob, "dtPersonnelJob", ref DSPersonnel_TCMS, 5000);
            #endregion

            // ErrMsg is checked once, after both reads, so a failure in either query stops the
            // step here.
            if (AppLib.DMSCore.Data.ErrMsg == string.Empty)
            {
                // The import progress bar is scaled to the number of general rows loaded.
                prgImportUser.Maximum = DSPersonnel_TCMS.Tables["dtPersonnelGeneral"].Rows.Count;
                tabItem2.IsEnabled = true;
                tabItem2.Focus();
                grdDetail.Focus();
                btnNext_Intro.IsEnabled = false;
                btnNext_User.IsEnabled = true;

                // The combined department/section view is read once, and each row is matched
                // against it in memory. Separate queries run only for rows that do not match.
                DataTable dtDepartment_Section = AppLib.DMSCore.Data.ReadSQL(Logic.CS.TCMSDb, "SELECT DepartmentCode, DepartmentDescription, SectionCode, SectionDescription FROM V_DEPARTMENT_SECTION WITH (NOLOCK)");

                // The table is bound first, and then Zone_Description is added to it. The loop
                // below writes through the grid by visible row index, so it depends on this
                // binding.
                grdDetail.ItemsSource = DSPersonnel_TCMS.Tables["dtPersonnelGeneral"];
                DSPersonnel_TCMS.Tables["dtPersonnelGeneral"].Columns.Add("Zone_Description", typeof(string));

                for (int i = 0; i < DSPersonnel_TCMS.Tables["dtPersonnelGeneral"].Rows.Count; i++)
                {
                    // Each row's Zone_Description starts as an empty string rather than a null
                    // value.
                    grdDetail.SetCellValue(i, "Zone_Description", "");

                    // The filter needs both the department code (FileDepartment) and the section
                    // code (Unit) to match. The codes are quoted so that a quote inside a code
                    // does not break the filter expression.
                    DataRow[] drDept_Section = dtDepartment_Section.Select("DepartmentCode='" + QuoteValue(grdDetail.GetCellDisplayText(i, "FileDepartment")) + "' AND SectionCode='" + QuoteValue(grdDetail.GetCellDisplayText(i, "Unit")) + "'");

                    // On a match, both codes are copied into the *_Code columns and the
                    // descriptions come from the first matching row.
                    if (drDept_Section.Length > 0)
                    {
                        grdDetail.SetCellValue(i, "Department_Code", grdDetail.GetCellDisplayText(i, "FileDepartment"));
                        grdDetail.SetCellValue(i, "Department", drDept_Section[0]["DepartmentDescription"].ToString());
                        grdDetail.SetCellValue(i, "Section_Code", grdDetail.GetCellDisplayText(i, "Unit"));
                        grdDetail.SetCellValue(i, "Section", drDept_Section[0]["SectionDescription"].ToString());
                    }
                    else
                    {
                        // The codes are copied even when no match is found, so the *_Code columns
                        // are filled for every row.
                        grdDetail.SetCellValue(i, "Department_Code", grdDetail.GetCellDisplayText(i, "FileDepartment"));
                        grdDetail.SetCellValue(i, "Section_Code", grdDetail.GetCellDisplayText(i, "Unit"));

                        // When the pair does not match, the department and the section are looked
                        // up on their own. This costs two queries for each unmatched row, and the
                        // results are read into the same DataSet under the table names
                        // DepartmentDescription and SectionDescription.
                        AppLib.DMSCore.Data.BlockReadSQL(Logic.CS.TCMSDb, "SELECT DepartmentDescription FROM V_DEPARTMENT WITH (NOLOCK) WHERE DepartmentCode = '" + QuoteValue(grdDetail.GetCellDisplayText(i, "FileDepartment")) + "'", "DepartmentDescription", ref DSPersonnel_TCMS, 5000);
                        AppLib.DMSCore.Data.BlockReadSQL(Logic.CS.TCMSDb, "SELECT SectionDescription FROM V_SECTION WITH (NOLOCK) WHERE SectionCode = '" + QuoteValue(grdDetail.GetCellDisplayText(i, "Unit")) + "'", "SectionDescription", ref DSPersonnel_TCMS, 5000);

                        // An empty lookup leaves the description blank instead of failing, so a
                        // code unknown to TCMS still shows in the grid.
                        if (DSPersonnel_TCMS.Tables["DepartmentDescription"].Rows.Count > 0)
                        {
                            grdDetail.SetCellValue(i, "Department", DSPersonnel_TCMS.Tables["DepartmentDescription"].Rows[0]["DepartmentDescription"].ToString());
                        }
                        else
                        {
                            grdDetail.SetCellValue(i, "Department", "");
                        }

                        if (DSPersonnel_TCMS.Tables["SectionDescription"].Rows.Count > 0)
                        {
                            grdDetail.SetCellValue(i, "Section", DSPersonnel_TCMS.Tables["SectionDescription"].Rows[0]["SectionDescription"].ToString());
                        }
                        else
                        {
                            grdDetail.SetCellValue(i, "Section", "");
                        }
                    }
                }
            }
            else
            {
                // On failure, the tabs and buttons stay unchanged and the user can retry from the
                // intro tab.
                MessageHelper.Show(80577, AppLib.DMSCore.Data.ErrMsg, 80614);
            }
        }
        #endregion

        #region STEP 2
        /// <summary>
        /// Step 2. Moves to the import tab and disables Next and Back there, so the migration
        /// cannot be started twice while it runs. It then validates and imports the ticked users.
        /// </summary>
        private void btnNext_User_Click(object sender, RoutedEventArgs e)
        {
            tabItem3.IsEnabled = true;
            tabItem3.Focus();
            btnNext_User.IsEnabled = false;
            btnBack_User.IsEnabled = false;

            // Set by the first checklist that fails. It stops the user import while still leaving
            // the exception handler in place.
            bool error = false;
            string UserID;
            int count = 0;
            List<string> VALUES = new List<string>();
            // One collection shared by every import call below, so anything the import adds to it
            // builds up across users.
            ObservableCollection<UserResidentData> lstResident = new ObservableCollection<UserResidentData>();

            #region Check List Sementara
            // The maximum of 8 matches the eight checklist calls. Each imported user also advances
            // count, so the value can pass 8 before it is set to Maximum at the end.
            prgMigrate.Maximum = 8;
            prgMigrate.Minimum = 0;
            try
            {
                // The checklists run strictly in this order. Each one runs only if the previous
                // call returned DMS0000. The first failure shows its own message, sets error, and
                // skips every later checklist and the whole import.
                EngineResult eng = DMSFunction.Migration.CheckListIngres();
                count++;
                prgMigrate.EditValue = count;
                if (eng.ErrorCode == "DMS0000")
                {
                    eng = DMSFunction.Migration.CheckListEmelec();
                    count++;
                    prgMigrate.EditValue = count;
                    if (eng.ErrorCode == "DMS0000")
                    {
                        eng = DMSFunction.Migration.CheckListUnit();
                        count++;
                        prgMigrate.EditValue = count;
                        if (eng.ErrorCode == "DMS0000")
                        {
                            eng = DMSFunction.Migration.CheckListPosition();
                            count++;
                            prgMigrate.EditValue = count;
                            if (eng.ErrorCode == "DMS0000")
                            {
                                eng = DMSFunction.Migration.CheckListShift();
                                count++;
                                prgMigrate.EditValue = count;
                                if (eng.ErrorCode == "DMS0000")
                                {
                                    eng = DMSFunction.Migration.CheckListUsers();
                                    count++;
                                    prgMigrate.EditValue = count;
                                    if (eng.ErrorCode == "DMS0000")
                                    {

                                        eng = DMSFunction.Migration.CheckListResident();
                                        count++;
                                        prgMigrate.EditValue = count;
                                        if (eng.ErrorCode == "DMS0000")
                                        {
                                            // This is the last checklist. On success nothing more
                                            // happens here, and the code goes on to the import
                                            // below with error still false.
                                            eng = DMSFunction.Migration.CheckListResident_Pass24Store();
                                            count++;
                                            prgMigrate.EditValue = count;
                                            if (eng.ErrorCode == "DMS0000")
                                            {
                                            }
                                            else
                                            {
                                                error = true;
                                                MessageHelper.Show(80635, eng.ErrorMessage, 80650);
                                            }
                                        }
                                        else
                                        {
                                            error = true;
                                            MessageHelper.Show(80629, eng.ErrorMessage, 80650);
                                        }
                                    }
                                    else
                                    {
                                        error = true;
                                        MessageHelper.Show(80622, eng.ErrorMessage, 80650);
                                    }
                                }
                                else
                                {
                                    error = true;
                                    MessageHelper.Show(80614, eng.ErrorMessage, 80650);
                                }
                            }
                            else
                            {
                                error = true;
                                MessageHelper.Show(80613, eng.ErrorMessage, 80650);
                            }
                        }
                        else
                        {
                            error = true;
                            MessageHelper.Show(80612, eng.ErrorMessage, 80650);
                        }
                    }
                    else
                    {
                        error = true;
                        MessageHelper.Show(80611, eng.ErrorMessage, 80650);
                    }
                }
                else
                {
                    error = true;
                    MessageHelper.Show(80610, eng.ErrorMessage, 80650);
                }

                #endregion

                // The import runs only when all eight checklists passed.
                if (!error)
                {
                    // Walks the underlying DataTable rather than the grid, so the Select flag is
                    // read from the data. For each ticked row, it then looks for the grid row
                    // handle with the same UserID among the visible rows. A ticked row hidden by a
                    // grid filter is never matched and so is not imported.
                    foreach (DataRow row1 in ((DataTable)grdDetail.ItemsSource).Rows)
                    {
                        if (Convert.ToBoolean(row1["Select"]))
                        {
                            for (int i = 0; i < grdDetail.VisibleRowCount; i++)
                            {
                                if (Convert.ToString(row1["UserID"]) == Convert.ToString(grdDetail.GetCellValue(i, "UserID")))
                                {
                                    // The display text of UserID is kept to find this user's row
                                    // in dtPersonnelJob below.
                                    UserID = grdDetail.GetCellDisplayText(i, "UserID");

                                    AppLib.DMSCore.Data.UserGeneralData UserGeneral = new AppLib.DMSCore.Data.UserGeneralData();

                                    #region User General
                                    // The list carries no field names, only values, so the order
                                    // of these Add calls is the only thing that tells which value
                                    // is which.
                                    List<string> LST_USER = new List<string>();
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "UserID"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Name"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Address"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Section"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Configured_User_Name"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Configured_Password"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Description"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Email"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "OfficePhoneNo"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "HomePhoneNo"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "ICNo"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "NIH"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Nationality"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Position"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Zone"));
                                    // The Replace User checkbox is sent with every user as the
                                    // 16th value, turned into text by Logic.CS.bool2str.
                                    LST_USER.Add(Logic.CS.bool2str(chkReplaceUser.IsChecked.Value));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Unit"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "JoinDate"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "ExpiredDate"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Added"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "VeliAddress"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "AssignTimezone"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "CompanyCode"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Gender"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Superior"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "DateOfBirth"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "PresentAddress"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Race"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Religion"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "MaritalStatus"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Country"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "PostCode"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "CostCenter"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "TaxCode"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "SOCSO_Tax_No"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "EPF_No_One"));
                                    LST_USER.Add(grdDetail.GetCellDisplayText(i, "Category"));

                                    VALUES = LST_USER;

                                    // Packs the ordered values under the "General" section name
                                    // for the import call that follows.
                                    string BuildJSON = Logic.CS.xJSON("General", VALUES.ToArray());
                                    #endregion

                                    // Import User General
                                    EngineResult Result = DMSFunction.Migration.ImportMetastorm(AppLib.DMSCore.Data.SystemLastAccessUser, BuildJSON, lstResident);

                                    // Advances the progress bar once per user whose general record
                                    // was sent, whatever the result.
                                    count++;
                                    prgMigrate.EditValue = count;

                                    // The job record is sent only after the general record
                                    // succeeds.
                                    if (Result.ErrorCode == "DMS0000")
                                    {
                                        #region User Job
                                        // Looks up the user's job row by UserID in the sibling
                                        // table of the same DataSet, quoting the ID for the
                                        // filter.
                                        DataRow[] drJob = ((DataTable)grdDetail.ItemsSource).DataSet.Tables["dtPersonnelJob"].Select("UserID = '" + QuoteValue(UserID) + "'");
                                        // Always holds seven values, the user ID and then six job
                                        // fields. When no job row exists, each of the six is an
                                        // empty string. For example, a user missing from the view
                                        // sends the ID followed by six blanks.
                                        List<string> LST_JOB = new List<string>();
                                        LST_JOB.Add(grdDetail.GetCellDisplayText(i, "UserID"));
                                        foreach (string sJobColumn in new string[] { "Position", "Career_Level", "Staff_Type", "Superior", "Company", "Hired_Date" })
                                            LST_JOB.Add(drJob.Length > 0 ? drJob[0][sJobColumn].ToString() : "");

                                        VALUES = LST_JOB;

                                        BuildJSON = Logic.CS.xJSON("Job", VALUES.ToArray());

                                        // This call passes the decrypted last-access user as its
                                        // first argument, while the general import above passes
                                        // SystemLastAccessUser from AppLib.DMSCore.Data directly.
                                        Result = DMSFunction.Migration.ImportMetastorm(Crypto.DecryptV2(SystemLastAccessUser, DMSFunction.Security.xKey, DMSFunction.Security.xVektor), BuildJSON, lstResident);
                                        // When the job import fails the row is marked as selected
                                        // in the grid, and the remaining users are still imported.
                                        if (Result.ErrorCode != "DMS0000")
                                            grdDetail.SelectedItems.Add(grdDetail.GetRow(i));
                                        #endregion

                                    }
                                    else
                                    {
                                        // When the general import fails, the row is marked by
                                        // selection and its job record is never sent.
                                        grdDetail.SelectedItems.Add(grdDetail.GetRow(i));
                                    }

                                }
                            }
                        }
                    }

                    // Completes the progress bar after all users are processed, whatever count
                    // reached.
                    prgMigrate.EditValue = prgMigrate.Maximum;
                    HideLoading();

                    // After the migration, every column except Select1 is made editable.
                    foreach (GridColumn grc in grdDetail.Columns)
                    {
                        if (grc.FieldName == "Select1")
                        {
                            grc.ReadOnly = true;
                        }
                        else
                        {
                            grc.ReadOnly = false;
                        }
                    }

                    // Selection is used only as the failure marker, so an empty selection means
                    // every ticked user was imported without error.
                    if (grdDetail.SelectedItems.Count == 0)
                    {
                        MessageHelper.Show(80577, "Personnel(s) sync success", 80616);

                    }
                    else
                    {

                        // Multiple-row selection mode lets all the marked failures be shown at
                        // once.
                        grdDetail.SelectionMode = MultiSelectMode.MultipleRow;
                        MessageHelper.Show(80636, "Personnel(s) sync success with error(s).", 80651);

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop, so the users after it are skipped. Imports already
                // completed are not undone here.
                HideLoading();
                MessageHelper.Show(80577, ex.Message, 80614);
            }
        }

        private void chkReplaceTerminal_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Clicking anywhere in the Select column sets the flag on all visible rows at once. If
        /// every visible row is already ticked, all are cleared. Otherwise all are ticked. For
        /// example, with 3 of 5 ticked, one click ticks all 5, and a second click clears all 5.
        /// </summary>
        private void grdDetail_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GridControl View = sender as GridControl;
            if ((e.OriginalSource) == null)
            {
                return;
            }
            // Finds which column sits under the clicked element. The grid's view must be a
            // TableView for this cast to work.
            GridColumn hitColumn = ((TableView)View.View).CalcHitInfo((DependencyObject)e.OriginalSource).Column as GridColumn;
            // A click outside any column gives null, which fails the Select check below, so the
            // handler returns.
            string st = hitColumn == null ? null : hitColumn.FieldName;
            if (st != "Select")
            {
                return;
            }
            int count = 0;
            for (int i = 0; i < View.VisibleRowCount; i++)
            {
                if (Convert.ToBoolean(View.GetCellValue(i, "Select")))
                {
                    count++;
                }
            }
            // Rows are counted only among visible rows, so rows hidden by a filter keep their flag
            // and are not counted.
            if ((count == View.VisibleRowCount))
            {
                for (int i = 0; i < View.VisibleRowCount; i++)
                {
                    View.SetCellValue(i, "Select", false);
                }
                return;
            }
            for (int i = 0; i < View.VisibleRowCount; i++)
            {
                View.SetCellValue(i, "Select", true);
            }
        }
        /// <summary>
        /// Marks the arrow keys as handled so the grid does not act on them.
        /// </summary>
        private void grdDetail_KeyDown(object sender, KeyEventArgs e)
        {
            if (((e.Key == Key.Left) || (e.Key == Key.Right) || (e.Key == Key.Up) || (e.Key == Key.Down)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Turns the integer codes produced by the step-1 query into labels, using the same
        /// numbering as its CASE expressions. Each coded cell must hold integer text, because
        /// Convert.ToInt32 throws on empty or non-numeric display text.
        /// </summary>
        private void grdDetail_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "Gender")
            {
                if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Gender")) == 0)
                {
                    e.DisplayText = "MALE (L)";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Gender")) == 1)
                {
                    e.DisplayText = "FEMALE (P)";
                }
                else
                {
                    e.DisplayText = "OTHERS";
                }
            }
            // The query gives Malay 0, Chinese 1 and Indian 2. Every other race gets 3, which
            // shows as NON MALAYSIA.
            if (e.Column.FieldName == "Race")
            {
                if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Race")) == 0)
                {
                    e.DisplayText = "MELAYU";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Race")) == 1)
                {
                    e.DisplayText = "CHINESE";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Race")) == 2)
                {
                    e.DisplayText = "INDIAN";
                }
                else
                {
                    e.DisplayText = "NON MALAYSIA";
                }
            }
            // The numbering follows the query's Religion CASE. Because unmatched religions are
            // also coded 0, they display as BUDDHISM.
            if (e.Column.FieldName == "Religion")
            {
                if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Religion")) == 0)
                {
                    e.DisplayText = "BUDDHISM";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Religion")) == 1)
                {
                    e.DisplayText = "CHRISTIAN";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Religion")) == 2)
                {
                    e.DisplayText = "CONFUCIANISM";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Religion")) == 3)
                {
                    e.DisplayText = "HINDUISM";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Religion")) == 4)
                {
                    e.DisplayText = "ISLAM";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Religion")) == 5)
                {
                    e.DisplayText = "TAOISM";
                }
                else
                {
                    e.DisplayText = "OTHERS";
                }
            }
            // The query writes 1 only for 'M' and 0 for everything else, so rows loaded in step 1
            // show only SINGLE or MARRIED.
            if (e.Column.FieldName == "MaritalStatus")
            {
                if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "MaritalStatus")) == 0)
                {
                    e.DisplayText = "SINGLE";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "MaritalStatus")) == 1)
                {
                    e.DisplayText = "MARRIED";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "MaritalStatus")) == 2)
                {
                    e.DisplayText = "WITHDRAWED";
                }
                else
                {
                    e.DisplayText = "LIVE IN";
                }
            }
            // The query codes grades as 4, 3 and 2 for the three named grades and 1 for any other
            // grade. The value 1 falls to OTHERS.
            if (e.Column.FieldName == "Category")
            {
                if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Category")) == 4)
                {
                    e.DisplayText = "EXECUTIVE STAFF";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Category")) == 3)
                {
                    e.DisplayText = "TOP MANAGEMENT";
                }
                else if (Convert.ToInt32(grdDetail.GetCellDisplayText(e.RowHandle, "Category")) == 2)
                {
                    e.DisplayText = "NON EXECUTIVE STAFF";
                }
                else
                {
                    e.DisplayText = "OTHERS";
                }
            }
        }
        /// <summary>
        /// Sends each of the five coded columns to its own helper in UnboundColumnSortingHelper,
        /// passing the event arguments along. Columns not listed here get no custom handling from
        /// this method.
        /// </summary>
        private void grdDetail_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            // Handle Custom Column Sorting Event
            if (e.Column.FieldName == "Race")
            {
                UnboundColumnSortingHelper.RaceSorting(e);
            }
            if (e.Column.FieldName == "MaritalStatus")
            {
                UnboundColumnSortingHelper.MaritalStatusSorting(e);
            }
            if (e.Column.FieldName == "Religion")
            {
                UnboundColumnSortingHelper.ReligionSorting(e);
            }
            if (e.Column.FieldName == "Gender")
            {
                UnboundColumnSortingHelper.GenderSorting(e);
            }
            if (e.Column.FieldName == "Category")
            {
                UnboundColumnSortingHelper.CategorySorting(e);
            }
        }
        private void rbDepartment2Section_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Goes back from the user tab to the intro tab and turns Next on there, so step 1 can be
        /// run again.
        /// </summary>
        private void btnBack_User_Click(object sender, RoutedEventArgs e)
        {
            tabItem1.IsEnabled = true;
            tabItem1.Focus();
            btnNext_Intro.IsEnabled = true;
            tabItem2.IsEnabled = false;
            btnBack_User.IsEnabled = true;
        }
        #endregion

        #region STEP 3  
        /// <summary>
        /// Goes back from the import tab to the user tab, turning step 2's Next back on and
        /// enabling Close.
        /// </summary>
        private void btnBack_Import_Click(object sender, RoutedEventArgs e)
        {
            tabItem2.IsEnabled = true;
            tabItem2.Focus();
            btnNext_User.IsEnabled = true;
            tabItem3.IsEnabled = false;
            btnBack_Import.IsEnabled = false;
            btnClose.IsEnabled = true;
        }

        #endregion

        /// <summary>
        /// Asks for confirmation before closing unless the import tab has focus. Answering No
        /// cancels the close and keeps the window open.
        /// </summary>
        private void window_Closing(object sender, CancelEventArgs e)
        {
            if (tabItem3.IsFocused == false)
            {
                if (MessageHelper.Show(80577, Logic.Language.Language.ConfirmExit, 80650, System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
