/*
 * Drives a wizard window that reads employee records from a dBASE table through the Jet OLE DB
 * provider and lists them in a DevExpress grid, where the user picks which ones to migrate.
 * DisplayUser opens a connection on the folder held in Src_Dirtectory and asks ReadDBFFile for the
 * converted rows. It keeps the rows with a positive department number, each starting unchecked,
 * and picks the department/section mapping direction from the data. The Select1 column holds each
 * row's check state. HeaderCheckbox_Click and ChangeTableRowCheckedState set it for every visible
 * row, while ChangeHeaderState and SetViewHeaderChecked keep the header checkbox and bolSelectAll
 * in step with the rows.
 */
using AppLib.lib;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Ingress;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wTCMSMigrationWizard.xaml
    /// </summary>
    public partial class wTCMSMigrationWizard : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// DisplayUser resets this to zero on each load and adds one per row it places in the grid,
        /// so it never counts rows skipped for a non-positive DP_NUM.
        /// </summary>
        int UserCount;
        bool SelectAll = false;
        /// <summary>
        /// Mirrors whether the Select1 header checkbox is shown checked; SetViewHeaderChecked and
        /// HeaderCheckbox_Click are the places that update it.
        /// </summary>
        bool bolSelectAll = false;
        bool blnMappingStatus = false;
        /// <summary>
        /// Full path of MappingTable.mdb in the application's base directory; btnBrowse_Click
        /// derives the dBASE folder from it.
        /// </summary>
        string Src_File_Name = System.AppDomain.CurrentDomain.BaseDirectory + @"MappingTable.mdb";
        /// <summary>
        /// Src_Dirtectory is the folder passed as the OLE DB data source; it stays empty until
        /// btnBrowse_Click fills it.
        /// </summary>
        string Src_Dirtectory = string.Empty, wUser = string.Empty, wDepartment = string.Empty, wSecton = string.Empty, wTerminalElement = string.Empty, wEmpty = string.Empty;

        public wTCMSMigrationWizard()
        {
            InitializeComponent();
            clsFuncs.SetMinSizeWindow(this);
            // The Office2019White theme is applied to the tab control only, not to the whole
            // window.
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this.tabControl1, "Office2019White");
            clsFuncs.HeaderChangeRegion(this.grdDetail);
            clsFuncs.HeaderChangeRegion(this.prgImportUser);
            clsFuncs.HeaderChangeRegion(this.prgMigrate);
            clsFuncs.HeaderChangeRegion(this.rbDepartment2Section);
            clsFuncs.HeaderChangeRegion(this.rbSection2Department);
            clsFuncs.HeaderChangeRegion(this.chkReplaceTerminal);
            clsFuncs.HeaderChangeRegion(this.chkReplaceUser);
            clsFuncs.HeaderChangeRegion(this.chkReplaceSche);
            clsFuncs.HeaderChangeRegion(this.chkReplaceLeave);
            // Binds the window to the main window's instance, so bindings in the markup resolve
            // against the main window object.
            DataContext = MainWindow.objMainWindow;

            // Runs after InitializeComponent, because it writes into controls that the markup
            // creates.
            PopulateMultilangual();
        }

        protected void PopulateMultilangual()
        {
            // One catch covers the whole block, so a lookup that throws leaves that control and
            // every control after it with their markup text.
            try
            {
                this.Title = clsFuncs.PopulateMultilangual("CM#35360");
                this.btnBrowse.Content = clsFuncs.PopulateMultilangual("CM#35602");
                this.btnBack_Import.Content = clsFuncs.PopulateMultilangual("CM#35618");
                // Both Back buttons share a single translated caption.
                this.btnBack_User.Content = this.btnBack_Import.Content;
                this.btnClose.Content = clsFuncs.PopulateMultilangual("CM#35630");
                this.btnNext_Intro.Content = clsFuncs.PopulateMultilangual("CM#35644");
                this.btnNext_User.Content = clsFuncs.PopulateMultilangual("CM#35660");

                // FindResource throws when NavigationStyle cannot be found, which skips the tab
                // headers and all later captions.
                Style navigationStyle = this.FindResource("NavigationStyle") as Style;
                this.tabItem1.Header = clsFuncs.MakeTabItemHeader(clsFuncs.PopulateMultilangual("CM#35718"), 150, 35, 14, navigationStyle);
                this.tabItem2.Header = clsFuncs.MakeTabItemHeader(clsFuncs.PopulateMultilangual("CM#35746"), 150, 35, 14, navigationStyle);
                this.tabItem3.Header = clsFuncs.MakeTabItemHeader(clsFuncs.PopulateMultilangual("CM#35770"), 150, 35, 14, navigationStyle);
                this.txtLastStatus.Text = clsFuncs.PopulateMultilangual("CM#35786");
                this.textBlock6.Text = clsFuncs.PopulateMultilangual("CM#35838");
                this.textBlock10.Text = clsFuncs.PopulateMultilangual("CM#35876");
                this.textBlock7.Text = clsFuncs.PopulateMultilangual("CM#35914");
                this.textBlock5.Text = clsFuncs.PopulateMultilangual("CM#35952");
                this.textBlock4.Text = clsFuncs.PopulateMultilangual("CM#35990");
                this.textBlock8.Text = clsFuncs.PopulateMultilangual("CM#36028");
                this.textBlock9.Text = clsFuncs.PopulateMultilangual("CM#36066");
                this.textBlock1.Text = clsFuncs.PopulateMultilangual("CM#36104");
                this.textBlock2.Text = clsFuncs.PopulateMultilangual("CM#36142");
                this.textBlock3.Text = clsFuncs.PopulateMultilangual("CM#36180");
                this.chkReplaceTerminal.Content = clsFuncs.PopulateMultilangual("CM#36220");
                this.chkReplaceUser.Content = clsFuncs.PopulateMultilangual("CM#36240");
                this.chkReplaceSche.Content = clsFuncs.PopulateMultilangual("CM#36252") + " " + clsFuncs.PopulateMultilangual("CM#36282");
                this.chkReplaceLeave.Content = clsFuncs.PopulateMultilangual("CM#36298") + " " + clsFuncs.PopulateMultilangual("CM#36322") + " " + clsFuncs.PopulateMultilangual("CM#36350");
                this.rbSection2Department.Content = clsFuncs.PopulateMultilangual("CM#36368");
                this.rbDepartment2Section.Content = clsFuncs.PopulateMultilangual("CM#36408");
                this.grcNo.Header = clsFuncs.PopulateMultilangual("CM#36448");
                this.grcUserID.Header = clsFuncs.PopulateMultilangual("CM#36456");
                this.grcName.Header = clsFuncs.PopulateMultilangual("CM#36474");
                this.grcAddress.Header = clsFuncs.PopulateMultilangual("CM#36486");
                this.grcDepartment.Header = clsFuncs.PopulateMultilangual("CM#36504");
                this.grcSection.Header = clsFuncs.PopulateMultilangual("CM#36528");
                this.grcEmail.Header = clsFuncs.PopulateMultilangual("CM#36546");
            }
            catch { }
        }

        /// <summary>
        /// IsHitTestVisible only stops mouse hit testing, so these controls ignore clicks while
        /// still looking enabled.
        /// </summary>
        protected void EnabledControl(Boolean enabled)
        {
            this.chkReplaceTerminal.IsHitTestVisible = enabled;
            this.chkReplaceUser.IsHitTestVisible = enabled;
            this.chkReplaceSche.IsHitTestVisible = enabled;
            this.chkReplaceLeave.IsHitTestVisible = enabled;
            this.rbDepartment2Section.IsHitTestVisible = enabled;
            this.rbSection2Department.IsHitTestVisible = enabled;
            this.btnNext_User.IsHitTestVisible = enabled;
            this.btnBack_User.IsHitTestVisible = enabled;
        }

        /// <summary>
        /// With the dBASE III extended property the data source is a folder, and each .dbf file in
        /// it acts as a table; that is why ReadDBFFile names the file in its FROM clause.
        /// </summary>
        protected OleDbConnection GetOLEDBConnection()
        {
            return new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Src_Dirtectory + ";Persist Security Info=False;Extended Properties=dBASE III;User ID=" + ";Password=;");
        }

        /// <summary>
        /// Re-derives the header checkbox from the rows. It is checked only when every row's
        /// Select1 matches true; an empty table gives 0 == 0 and shows the header as checked.
        /// </summary>
        protected void ChangeHeaderState()
        {
            try
            {
                DataTable dt = grdDetail.ItemsSource as DataTable;
                if (dt != null)
                {
                    // Convert.ToString(true) produces "True", so the filter reads "Select1 =
                    // True".
                    DataRow[] List = dt.Select("Select1 = " + Convert.ToString(true));
                    SetViewHeaderChecked(List.Length == dt.Rows.Count);
                }
                // Commits any cell edit still pending in the grid view, so the edited value
                // reaches the data source.
                grdDetail.View.CommitEditing();
            }
            catch { }
        }

        protected void SetViewHeaderChecked(Boolean status)
        {
            try
            {
                // The header template is rebuilt instead of toggled, and each new template carries
                // the click handler again.
                grdDetail.Columns["Select1"].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, this.HeaderCheckbox_Click);
                bolSelectAll = status;
            }
            catch { }
        }

        /// <summary>
        /// Returns false after showing the exception text when loading fails, and true once the
        /// grid is bound and a mapping direction is chosen.
        /// </summary>
        protected Boolean DisplayUser()
        {
            try
            {
                UserCount = 0;
                bool blnMappingStatus = true;
                SetSourceFile();
                DataTable dt = new DataTable();
                // Columns are added without a type, so they hold strings; Select1 therefore holds
                // the text of the boolean placed in it.
                dt.Columns.Add("Select1");
                dt.Columns.Add("ID");
                dt.Columns.Add("GI_FNME");
                dt.Columns.Add("DP_NUM");
                dt.Columns.Add("GI_SURE");
                dt.Columns.Add("GI_CITY");
                dt.Columns.Add("GI_ZIP");

                using (OleDbConnection Conn = GetOLEDBConnection())
                {
                    using (DataTable dtData = ReadDBFFile("CARMASTF.dbf", Conn))
                    {
                        this.prgImportUser.Value = 2;
                        DoEvents();

                        foreach (DataRow rdrData in dtData.Rows)
                        {
                            // Every converted row is checked here, including rows later skipped
                            // for their department number. One non-blank GI_DEL is enough to
                            // switch the mapping direction below.
                            if (rdrData["GI_DEL"].ToString().Trim() != "")
                            {
                                blnMappingStatus = false;
                            }
                            
                            // Example: a DP_NUM of "0" leaves the row out, while "12" adds it with
                            // Select1 false and GI_EMP as the ID.
                            if ((clsCommon.ToLong(rdrData["DP_NUM"].ToString()) > 0))
                            {
                                dt.Rows.Add(new object[]{
                                                     false,
                                                     rdrData["GI_EMP"].ToString(),
                                                     rdrData["GI_FNME"].ToString(),
                                                     rdrData["DP_NUM"].ToString(),
                                                     rdrData["GI_SURE"].ToString(),              
                                                     rdrData["GI_CITY"].ToString(),
                                                     rdrData["GI_ZIP"].ToString()
                                                    });

                                UserCount += 1;
                            }
                        }
                    }
                }

                // The grid's source is cleared before the new table is assigned, so the grid
                // rebinds even when a source was already set.
                grdDetail.ItemsSource = null;
                grdDetail.ItemsSource = dt;
                SetViewHeaderChecked(false);

                this.prgImportUser.Value = 3;
                DoEvents();
                // With no GI_DEL values, Department-to-Section is forced and the other option is
                // disabled; otherwise Section-to-Department is selected and both options stay
                // available.
                if (blnMappingStatus)
                {
                    rbDepartment2Section.IsChecked = true;
                    rbSection2Department.IsEnabled = false;
                    rbSection2Department.IsChecked = false;
                }
                else
                {
                    rbDepartment2Section.IsChecked = false;
                    rbSection2Department.IsEnabled = true;
                    rbSection2Department.IsChecked = true;
                }

                return true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                return false;
            }
        }

        void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Shows the mapping file path, then strips the file name to leave the application's
            // base directory as the dBASE folder.
            txtBrowse.Text = Src_File_Name;
            Src_Dirtectory = Src_File_Name.Replace("MappingTable.mdb", "");
        }

        private void HeaderCheckbox_Click(Object sender, MouseButtonEventArgs e)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit Header = sender as DevExpress.Xpf.Editors.CheckEdit;

                // The header's state before the click decides the action: a checked header clears
                // all rows, and an unchecked one checks all rows.
                if (Header.IsChecked == true)
                {
                    bolSelectAll = false;
                    ChangeTableRowCheckedState(false);
                    grdDetail.UnselectAll();
                }
                else
                {
                    bolSelectAll = true;
                    ChangeTableRowCheckedState(true);
                    grdDetail.SelectAll();
                }

                // Pending edits are committed and focus is returned to the grid after the rows
                // change.
                grdDetail.View.CommitEditing();
                grdDetail.Focus();
            }
            catch { }
        }

        /// <summary>
        /// Walks the grid's visible rows by visible index, so rows hidden by a filter keep their
        /// value; group rows have no Select1 cell and are skipped.
        /// </summary>
        private void ChangeTableRowCheckedState(Boolean State)
        {
            // BeginDataUpdate holds grid refreshes until EndDataUpdate in the finally block, which
            // runs even when setting a cell throws.
            grdDetail.BeginDataUpdate();
            try
            {
                for (int rowIndex = 0; rowIndex <= grdDetail.VisibleRowCount - 1; rowIndex++)
                {
                    int rh = grdDetail.GetRowHandleByVisibleIndex(rowIndex);
                    if (!grdDetail.IsGroupRowHandle(rh))
                    {
                        grdDetail.SetCellValue(rh, "Select1", Convert.ToBoolean(State));
                    }
                }
            }
            catch
            {

            }
            finally
            {
                grdDetail.EndDataUpdate();
            }
        }

        /// <summary>
        /// Reads fixed GI_/DP_ columns from the named .dbf file, then passes the table to
        /// ConvertCARMASTtoINGRESSUser, whose output DisplayUser reads by column name.
        /// </summary>
        protected DataTable ReadDBFFile(String DBF_FileName, OleDbConnection conn)
        {
            DataTable dataTable = null;
            try
            {
                using (OleDbCommand command = new OleDbCommand("SELECT     GI_EMP, GI_FNME, DP_NUM, GI_SURE, GI_CITY, GI_POBOX, GI_ZIP, GI_TEL1, GI_TEL2, GI_EMAIL, GI_SUBM, GI_DEL, GI_EXP, GI_CARD, GI_BARC FROM         " + DBF_FileName, conn))
                {
                    // The connection is opened only for this read and closed again in both the try
                    // and finally blocks.
                    conn.Open();
                    dataTable = new DataTable();
                    dataTable.Load(command.ExecuteReader());
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("wTCMSMigrationWizard.ReadDBFFile", "DBF_FileName", "conn.State=", ex.Message);
                // When the read fails, the error is logged and an empty table replaces the result,
                // so the conversion still runs and the caller sees no rows instead of an
                // exception.
                dataTable = new DataTable();
            }
            finally
            {
                conn.Close();
            }
            return ConvertCARMASTtoINGRESSUser(dataTable, DBF_FileName);
        }

        #region PInvoke'd stuff

        /// <summary>
        /// Declares the Win32 wide-to-multibyte conversion using the same parameter order as
        /// kernel32; string and byte-array marshalling is set per argument.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        private static extern Int32 WideCharToMultiByte
            (
                UInt32 CodePage, UInt32 dwFlags,
                [MarshalAs(UnmanagedType.LPWStr)] String lpWideCharStr,
                Int32 cchWideChar,
                [MarshalAs(UnmanagedType.LPArray)] Byte[] lpMultiByteStr,
                Int32 cbMultiByte,
                IntPtr lpDefaultChar,
                out Boolean lpUsedDefaultChar
            );

        /// <summary>
        /// Counterpart that converts multibyte text back to UTF-16, taking one of the code page
        /// constants below as CodePage.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        private static extern Int32 MultiByteToWideChar
            (
                UInt32 CodePage,
                UInt32 dwFlags,
                [MarshalAs(UnmanagedType.LPArray)] Byte[] lpMultiByteStr,
                Int32 cbMultiByte,
                [MarshalAs(UnmanagedType.LPWStr)] String lpWideCharStr,
                Int32 cchWideChar
            );

        /// <summary>
        /// Windows code page identifiers for the CodePage argument of the two conversion functions.
        /// </summary>
        private const UInt32
            CP_ACP = 0, // default to ANSI code page
            CP_OEMCP = 1, // default to OEM code page
            CP_SYMBOL = 42, // symbol code page
            CP_UTF7 = 65000, // UTF-7 code page
            CP_UTF8 = 65001, // default to UTF-8 code page
            CP_SJIS = 932, // default to JIS code page
            CP_BIG5 = 950, // default to BIG5 code page
            CP_GB2312 = 936; // default to GB2312 code page

        #endregion

    }
}
