/*
 * Converts the first row of a settings table exported from the older program into UPDATE
 * statements on SystemSetting and SelfDefined, and runs the file-import page of the wizard.
 * UpdateSystemSetting maps checkbox texts and provider codes to stored values and runs three
 * updates, reporting progress 250, 300 and 350 between them. The import button extracts the chosen
 * .tcms archive into sExtractFolder, sets sSourceFolder to the folder holding db.xml, and calls
 * DisplayUser before moving to the next tab. The grid handlers share sLastKey, which key down sets
 * and key up clears. bMigrating stops the closing handler from resetting the tab while a migration
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using AppLib.lib;
using KellermanSoftware.SharpZipWrapper;


namespace Ingress
{
    public partial class wTCMSMigrationWizard : DevExpress.Xpf.Core.DXWindow
    {
        #region System Setting Functions

        /// <summary>
        /// Reads only row 0 of dtSys. An empty table throws at the first Rows[0] access, before any
        /// statement has run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void UpdateSystemSetting(DataTable dtSys)
        {
            // A failure is passed on to MigrateTCMSv2, which shows it. Statements that already ran
            // stay applied, and the later tables are left unchanged.
            try
            {
                string sCompanyName = string.Empty;
                string sCompanyName2 = string.Empty;
                string sSMSGatewayProvider = string.Empty;
                string sSMSLineNumber = string.Empty;
                string sSMSServerURL = string.Empty;
                string sRegister = string.Empty;
                string sSignerFirstName = string.Empty;
                string sSQL = string.Empty;

                // Matching is exact and case-sensitive. Only "false" gives name2; every other
                // value, including "False" and empty, gives name1.
                switch (dtSys.Rows[0]["chkName1"].ToString().Trim())
                {
                    case "true": sCompanyName = "name1"; break;
                    case "false": sCompanyName = "name2"; break;
                    case "True": sCompanyName = "name1"; break;
                    default: sCompanyName = "name1"; break;
                }

                // The result goes both to the local and to the field CCCcxDMYJW. Only "false"
                // gives name1, so "False" falls to the default name2.
                switch (dtSys.Rows[0]["chkName2"].ToString().Trim())
                {
                    case "true": CCCcxDMYJW = sCompanyName2 = "name2"; break;
                    case "false": CCCcxDMYJW = sCompanyName2 = "name1"; break;
                    default: CCCcxDMYJW = sCompanyName2 = "name2"; break;
                }

                // Code "1" selects the second provider and URL pair. Any other value, including
                // empty, selects the first pair.
                switch (dtSys.Rows[0]["SMSGatewayProvider"].ToString().Trim())
                {
                    case "0": sSMSGatewayProvider = "FARAZSMS"; sSMSServerURL = "http://sms1.example"; break;
                    case "1": sSMSGatewayProvider = "MIHANGOSTARAN"; sSMSServerURL = "http://sms2.example"; break;
                    default: sSMSGatewayProvider = "FARAZSMS"; sSMSServerURL = "http://sms1.example"; break;
                }

                // The stored line number is one less than the source value, so "3" writes
                // SMSLineNum = 2. The value is placed in the SQL unquoted, so it must be numeric
                // text.
                sSMSLineNumber = (AppLib.lib.clsCommon.ToInt(dtSys.Rows[0]["SMSLineNumber"].ToString()) - 1).ToString();

                // The mapping is inverted: a checked source box stores "F" and an unchecked one
                // stores "T". Unmatched text stores "F".
                switch (dtSys.Rows[0]["RegChk"].ToString().Trim())
                {
                    case "True": sRegister = "F"; break;
                    case "False": sRegister = "T"; break;
                    case "true": sRegister = "F"; break;
                    case "false": sRegister = "T"; break;
                    default: sRegister = "F"; break;
                }

                string SCardExpiration = "";
                // An empty value or a year of 1899 is treated as "no date" and writes an empty
                // PanelCardDate.
                if (Convert.IsDBNull(dtSys.Rows[0]["ValidityPeriodCard"]) || Convert.ToDateTime(dtSys.Rows[0]["ValidityPeriodCard"]).Year == 1899)
                    SCardExpiration = "";
                else
                    SCardExpiration = Convert.ToDateTime(dtSys.Rows[0]["ValidityPeriodCard"]).ToString("yyyy-MM-dd");

                sSignerFirstName = dtSys.Rows[0]["SignerFirstname"].ToString().Trim();

                // The statement has no WHERE clause, so every row of SystemSetting receives these
                // values.
                sSQL = "";
                sSQL += "UPDATE SystemSetting SET ";
                sSQL += string.Format("SMSGatewayProvider = '{0}', ", sSMSGatewayProvider);
                sSQL += string.Format("CompanyName1 = '{0}', ReportCompanyName = '{1}', ", sCompanyName, sCompanyName);
                sSQL += string.Format("SMSServerURL = '{0}', ", sSMSServerURL);
                sSQL += string.Format("CompanyName2 = '{0}', ", sCompanyName2);
                sSQL += string.Format("SMSLineNum = {0}, ", sSMSLineNumber);
                sSQL += string.Format("PanelCardCheck = '{0}', ", sRegister);
                sSQL += string.Format("PanelCardDate = '{0}', ", SCardExpiration);
                // This is the only user text in this statement, so it is the only one with single
                // quotes doubled. The last assignment has no trailing comma, so the statement ends
                // cleanly.
                sSQL += string.Format("SignerFirstName = N'{0}' ", sSignerFirstName.Replace("'", "''"));

                AppLib.lib.clsCommon.SQLUpdateCommand_Split(sSQL);

                UpdateProgress(250d);

                sSQL = "";
                // Like the statement above, this has no WHERE clause and sets every row of
                // SelfDefined. Label texts are trimmed and have their quotes doubled. card4,
                // card8, card12 and card16 instead store "0" when the source label starts with the
                // given prefix and "1" otherwise.
                sSQL += "UPDATE SelfDefined SET ";
                sSQL += string.Format("card1 = N'{0}', ", dtSys.Rows[0]["MajorLabel"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card2 = N'{0}', ", dtSys.Rows[0]["SubLabel1"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card3 = N'{0}', ", dtSys.Rows[0]["SubLabel2"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card4 = N'{0}', ", dtSys.Rows[0]["chk1Label"].ToString().Trim().StartsWith("قد") ? "0" : "1");
                sSQL += string.Format("card5 = N'{0}', ", dtSys.Rows[0]["chk2Label"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card6 = N'{0}', ", dtSys.Rows[0]["chk3Label"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card7 = N'{0}', ", dtSys.Rows[0]["chk4Label"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card8 = N'{0}', ", dtSys.Rows[0]["chk5Label"].ToString().Trim().StartsWith("قد") ? "0" : "1");
                sSQL += string.Format("card9 = N'{0}', ", dtSys.Rows[0]["Text1Label"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card10 = N'{0}', ", dtSys.Rows[0]["Text2Label"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card11 = N'{0}', ", dtSys.Rows[0]["Text3Label"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card12 = N'{0}', ", dtSys.Rows[0]["chk6Label"].ToString().Trim().StartsWith("قد") ? "0" : "1");
                sSQL += string.Format("card13 = N'{0}', ", dtSys.Rows[0]["ListLabel"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card14 = N'{0}', ", dtSys.Rows[0]["SubLabel3"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card15 = N'{0}', ", dtSys.Rows[0]["Text4Label"].ToString().Trim().Replace("'", "''"));
                sSQL += string.Format("card16 = N'{0}' ", dtSys.Rows[0]["chk7Label"].ToString().Trim().StartsWith("قد") ? "0" : "1");
                AppLib.lib.clsCommon.SQLUpdateCommand_Split(sSQL);

                // Progress values 250, 300 and 350 mark the end of each of the three updates in
                // this method.
                UpdateProgress(300d);

                string sAddress1 = string.Empty;
                string sAddress2 = string.Empty;

                string[] lAddress;
                // Split always yields at least one element, so an empty address gives Address1 =
                // "" and the branches below cover every case. Example: "A\nB\nC" gives Address1
                // "A" and Address2 "B C " with a trailing space; Trim also drops any "\r" left by
                // Windows line endings.
                lAddress = dtSys.Rows[0]["AddressName"].ToString().Trim().Split('\n');

                if (lAddress.Length == 1)
                {
                    sAddress1 = lAddress[0].Trim();
                }
                else if (lAddress.Length >= 2)
                {
                    sAddress1 = lAddress[0].Trim();
                    for (int i = 1; i <= lAddress.Length - 1; i++)
                    {
                        sAddress2 = sAddress2 + lAddress[i].Trim() + " ";
                    }
                }

                // The country name found for the code is written to CeoLastName.
                string sNationCode = GetCountryNameByNationCode(dtSys.Rows[0]["AddressCountry"].ToString().Trim());
                sSQL = "";
                // Each helper returns "" for a blank value, so only non-empty fields enter the SET
                // list. Every fragment ends with ", ".
                sSQL += SystemSetting_UpdateColumnValue("CeoFirstName", dtSys.Rows[0]["EnterpriseNameLastname"].ToString().Trim().Replace("'", "''"));
                sSQL += SystemSetting_UpdateColumnValue("CeoLastName", sNationCode.Replace("'", "''"));
                sSQL += SystemSetting_UpdateAddressValue(sAddress1.Replace("'", "''"), sAddress2.Replace("'", "''"));
                // The municipality text is written to the Address column, apart from Address1 and
                // Address2.
                sSQL += SystemSetting_UpdateColumnValue("Address", dtSys.Rows[0]["AddressMunicipality"].ToString().Trim().Replace("'", "''"));
                sSQL += SystemSetting_UpdateColumnValue("PostalCode", dtSys.Rows[0]["AddressPostalCode"].ToString().Trim().Replace("'", "''"));

                // When every value was blank, no statement runs. Otherwise the trailing ", " is
                // removed before the SET list is wrapped. This statement goes through
                // SQLUpdateCommand, not the _Split variant used above.
                if (sSQL != "")
                {
                    sSQL = sSQL.Remove(sSQL.Length - 2, 2);
                    sSQL = "UPDATE SystemSetting SET " + sSQL + "";
                    AppLib.lib.clsCommon.SQLUpdateCommand(sSQL);
                }

                UpdateProgress(350d);
            }
            catch
            {
                throw;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected string GetCountryNameByNationCode(string sGeoNation)
        {
            try
            {
                // Returns the upper-cased, trimmed FriendlyName of the first location whose
                // GeoNation equals the code. Empty, zero or negative input, or no match, returns
                // "". Non-numeric text makes Convert.ToInt64 throw, and the empty catch then also
                // returns "", as it does when loading the locations fails.
                List<GeographicalLocation> lGeographicalLocations = new List<GeographicalLocation>();
                lGeographicalLocations = GeographicalLocationHelper.GetGeographicalLocations().ToList();
                long ilGeoNation = 0;

                if (!string.IsNullOrEmpty(sGeoNation))
                    ilGeoNation = Convert.ToInt64(sGeoNation);

                if (ilGeoNation > 0)
                {
                    foreach (GeographicalLocation GeoLoc in lGeographicalLocations)
                    {
                        if (GeoLoc.GeoNation == ilGeoNation)
                        {
                            return GeoLoc.FriendlyName.ToUpper().Trim();
                        }
                    }
                }
            }
            catch
            {
            }

            return "";
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected string SystemSetting_UpdateColumnValue(string sColumnName, string sValue)
        {
            // Returns "Col=N'value', " with the value trimmed, or "" for a blank value so the
            // column is skipped. Example: ("PostalCode", " 123 ") gives "PostalCode=N'123', ". The
            // caller must double single quotes first.
            if (sValue.Trim() == "") return "";
            return sColumnName + "=N'" + sValue.Trim() + "', ";
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected string SystemSetting_UpdateAddressValue(string sAddress1, string sAddress2)
        {
            // Both address columns are written only when the first line is non-empty. Address2 may
            // be "" and is not trimmed, so the trailing space from the join is kept.
            if (sAddress1 == "") return "";
            return "Address1=N'" + sAddress1 + "', Address2=N'" + sAddress2 + "', ";
        }

        #endregion

        #region Local Envent

        /// <summary>Select button</summary>
        private void btn_Selectfile(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            // The filter limits the dialog to .tcms files. Cancelling leaves txtBrowse unchanged.
            dlg.Filter = "TCMS files (.tcms)|*.tcms";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtBrowse.Text = dlg.FileName;
            }
        }

        /// <summary>Import button</summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // A blank path warns and returns before the cursor or the progress bar is touched.
            if (txtBrowse.Text.Trim() == "")
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("لطفا فایل نرم افزار تی سی ام اس خود را ابتدا انتخاب نمایید"), MessageBoxImage.Warning);
                return;
            }

            try
            {
                Cursor = Cursors.Wait;
                prgImportUser.Visibility = Visibility.Visible;
                prgImportUser.Minimum = 0;
                // The bar runs from 0 to 4. It is set to 1 after extraction and to 4 at the end,
                // with no step at 2 or 3.
                prgImportUser.Maximum = 4;
                prgImportUser.DisplayFormatString = "0 %";
                prgImportUser.Value = 0;
                DoEvents();
                RemoveBackupFolder();

                ZipHelper zipHelper;
                zipHelper = new ZipHelper();

                //Extract TCMS file content
                if (zipHelper.ExtractFilesFromZip(txtBrowse.Text, sExtractFolder, string.Empty) == false)
                {
                    // On a failed extraction, the cursor is restored here because the return skips
                    // the reset at the end. The progress bar stays visible at 0.
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("فایل نرم افزار تی سی ام اس معتبر نمی باشد"), MessageBoxImage.Error);
                    Cursor = Cursors.Arrow;
                    return;
                }

                prgImportUser.Value = 1;
                DoEvents();
                // All subfolders are searched, and the folder of the first db.xml found becomes
                // sSourceFolder. If none exists, lstFiles[0] throws, and the catch below only logs
                // it.
                string[] lstFiles = System.IO.Directory.GetFiles(sExtractFolder, "db.xml", System.IO.SearchOption.AllDirectories);
                sSourceFolder = Path.GetDirectoryName(lstFiles[0]);

                // The tab changes only when DisplayUser returns true. The bar is set to 4 either
                // way.
                if (DisplayUser())
                {
                    tabControl1.SelectedIndex = 1;
                }
                
                prgImportUser.Value = 4;
                DoEvents();
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged only and no message box is shown. The cursor is still
                // reset below because the code continues after the catch.
                clsFuncs.WriteErrorLog(
                    "btnImport_Click",
                    "تنظیمات سامانه تحت وب",
                    "بارگزاری اولیه تنظیمات",
                    ex.Message);
            }

            Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>Select rows</summary>
        private void grdDetail_CustomUnboundColumnData(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // sLastKey holds the key last pressed (set in PreviewKeyDown and cleared on
                // KeyUp). A mouse click therefore changes selection only while one of these keys
                // is held.
                if (sLastKey != "")
                {
                    // BeginDataUpdate and EndDataUpdate batch the cell changes so that the grid
                    // refreshes once.
                    grdDetail.BeginDataUpdate();

                    int iCounter = grdDetail.View.FocusedRowHandle;
                    int iSelectedRowsCount = 0;
                    bool isChecked = clsCommon.ToBoolean(grdDetail.GetFocusedRowCellValue("selected"));

                    // Space or Insert toggles the selected flag of the focused row only.
                    if (sLastKey == "Space" || sLastKey == "Insert")
                    {
                        grdDetail.SetFocusedRowCellValue("selected", !isChecked);
                    }
                    else if (sLastKey == "Delete" || sLastKey == "Back")
                    {
                        // Delete or Back first clears the flag on every visible non-group row,
                        // then sets it on each row in SelectedItems. The check marks then match
                        // the grid's own selection.
                        for (int i = 0; i < grdDetail.VisibleRowCount; i++)
                        {
                            int rHandle = grdDetail.GetRowHandleByVisibleIndex(i);
                            if (!grdDetail.IsGroupRowHandle(rHandle))
                            {
                                grdDetail.SetCellValue(rHandle, "selected", false);
                            }
                        }

                        foreach (DataRowView row in grdDetail.SelectedItems)
                        {
                            row[("selected")] = true;
                            iSelectedRowsCount++;
                        }
                    }

                    grdDetail.EndDataUpdate();
                    grdDetail.View.CommitEditing();
                    // Runs after CommitEditing, so the header state is computed from the committed
                    // values.
                    ChangeHeaderState();
                }
            }
            catch
            {
            }
        }

        /// <summary>Select rows</summary>
        private void grdDetail_KeyUp(object sender, KeyEventArgs e)
        {
            sLastKey = "";
        }

        /// <summary>Select rows</summary>
        private void grdDetail_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Key.ToString() gives enum names such as "Space", "Insert", "Delete" and "Back",
            // which the click handler compares against.
            sLastKey = e.Key.ToString();
        }

        /// <summary>Arrange row number column</summary>
        private void gdvDetail_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Values are compared by length first, then as strings when lengths are equal. Numeric
            // text therefore sorts numerically: "9" comes before "10", while a plain string
            // compare would put "10" first.
            if (((ColumnBase)e.Column).FieldName == "gdclSelect")
            {
                e.Handled = true;
                var val1 = (e.Value1).ToString();
                var val2 = (e.Value2).ToString();
                if (val1.Length > val2.Length) e.Result = 1;
                else if (val1.Length == val2.Length) e.Result = Comparer.Default.Compare(val1, val2);
                else e.Result = -1;
            }
        }

        /// <summary>Arrange row number column</summary>
        private void gdvDetail_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Shows a 1-based number from the row handle, so handle 0 is displayed as "1".
            if (((ColumnBase)e.Column).FieldName == "gdclRowNoColumn")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>Select all check box</summary>
        private void chbAll_Checked(object sender, RoutedEventArgs e)
        {
            ChangeHeaderState();
        }

        /// <summary>
        /// Returns the wizard to its first page
        /// </summary>
        /// <param name="sender">Any object that send message to this method</param>
        /// <param name="e">Enents for this method</param>
        private void wTSMigrationWizard_Closing(object sender, RoutedEventArgs e)
        {
            // While a migration runs, closing leaves the current tab in place. Otherwise the
            // wizard returns to its first tab.
            if (bMigrating) return;
            tabControl1.SelectedIndex = 0;
        }

        #endregion
    }
}
