/*
 * Reads user records and biometric data from files on a removable drive, and keeps a check-box
 * selection column in a DevExpress grid in step with the grid's header check box and row
 * selection. Each reader builds its file path from either the typed path box or the drive combo,
 * chosen by comparing the group box header with a localized label that cboDirDrive_TextChanged
 * sets. It then parses the file into a DataTable or list, and on any exception it logs and returns
 * whatever rows it had already collected. On the grid side, the key handlers record the last
 * pressed key in pressedKey, which the mouse-down handler reads. SetViewFlag recounts the checked
 * rows and rebuilds the header check box, whose click handler sets or clears every row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

using AppLib.Data;
using AppLib.Data.lib;
using AppLib.model;
using AppLib.lib;
using AppLib.IngressLib;

using static Ingress.App;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ReadFromUSB.xaml
    /// </summary>
    public partial class ReadFromUSB : UserControl
    {
        #region Propotypes
        /// <summary>
        /// Returns a two-column table of face templates from the machine's .facefp file. The user
        /// file must load through SSR_ReadUserFile before the face file is read. Any nonzero return
        /// code stops the chain without a log entry and leaves the table empty. The bio_index
        /// value, not a separate enrolment number, fills the user ID column.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetUDiskUserFace(class_ZKUSB_Management zkusb, string MachineNumber)
        {
            DataTable tblEnrollFace = new DataTable();

            tblEnrollFace.Columns.Add(clsGeneral.Def.cTEMPLATES_col_UserID, typeof(string));
            tblEnrollFace.Columns.Add(clsGeneral.Def.cTEMPLATES_col_template, typeof(string));

            DataRow nr;

            int bio_index = 0;
            string template = string.Empty;
            string fileName = string.Empty;

            try
            {
                // A header equal to the localized browse label selects the drive combo's value,
                // with the machine number appended directly and no separator added. Any other
                // header uses the typed path plus a backslash; for example, path D:\data and
                // machine 3 give D:\data\3.facefp.
                if (groupBox1.Header.ToString() != clsFuncs.PopulateMultilangual(clsFuncs.Multilanguage.enumML.USB_BROWSE))
                    fileName = txtUSBPath.Text.Trim() + @"\" + MachineNumber + @".facefp";
                else
                    fileName = cboDriveName.EditValue.ToString().Trim() + MachineNumber + @".facefp";

                // A missing file is not an error here: the empty two-column table is returned and
                // nothing is logged.
                if (File.Exists(fileName))
                {
                    int nRet = 0;
                    nRet = zkusb.SSR_ReadUserFile(MachineNumber);

                    if (nRet == 0)
                    {
                        nRet = zkusb.ReadFaceFile(fileName);
                        if (nRet == 0)
                        {
                            // Records are pulled one at a time until GetFaceFileData returns
                            // nonzero. bio_index and template are overwritten by each call and
                            // copied into the new row before the next one.
                            while (zkusb.GetFaceFileData(ref bio_index, ref template) == 0)
                            {
                                nr = tblEnrollFace.NewRow();

                                nr[clsGeneral.Def.cTEMPLATES_col_UserID] = bio_index.ToString();
                                nr[clsGeneral.Def.cTEMPLATES_col_template] = template;

                                tblEnrollFace.Rows.Add(nr);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure part-way through still returns the rows added before the exception.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsZKUSB/GetUDiskUserFace", "Cannot Get Face", ex.ToString());
            }

            return tblEnrollFace;
        }

        /// <summary>
        /// Reads the machine's .fp file into a list of ObjBioTemplate, using the same path rule and
        /// call order as the face reader: the user file first, then the template file. The ref
        /// locals are reused for every record, and each record is copied into a new object. The
        /// major and minor version numbers are stored as strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ObjBioTemplate> GetUDiskUserFP(class_ZKUSB_Management zkusb, string MachineNumber)
        {
            List<ObjBioTemplate> lstTemplate = new List<ObjBioTemplate>();

            int bio_index = 0;
            string bio_template = string.Empty;
            string fileName = string.Empty;

            string dwEnrollNumber = "";
            int bio_type = 0;
            int minverison = 0;
            int majorversion = 0;
            int bio_format = 0;
            int bio_no = 0;
            int valid = 0;
            int duress = 0;

            try
            {
                if (groupBox1.Header.ToString() != clsFuncs.PopulateMultilangual(clsFuncs.Multilanguage.enumML.USB_BROWSE))
                    fileName = txtUSBPath.Text.Trim() + @"\" + MachineNumber + @".fp";
                else
                    fileName = cboDriveName.EditValue.ToString().Trim() + MachineNumber + ".fp";

                if (File.Exists(fileName))
                {
                    int nRet = 0;
                    nRet = zkusb.SSR_ReadUserFile(MachineNumber);

                    if (nRet == 0)
                    {
                        nRet = zkusb.ReadBiotemplateFile(fileName);
                        if (nRet == 0)
                        {
                            // The loop ends at the first nonzero return. With no records, an empty
                            // list is returned.
                            while (zkusb.GetBiotemplateFileData(ref dwEnrollNumber, ref bio_index, ref bio_template, ref bio_type, ref majorversion, ref minverison, ref bio_format, ref bio_no, ref valid, ref duress) == 0)
                            {
                                lstTemplate.Add(new ObjBioTemplate()
                                {
                                    userId = dwEnrollNumber,

                                    bio_index = bio_index,
                                    template = bio_template,
                                    bio_type = bio_type,
                                    majorver = majorversion.ToString(),
                                    minorver = minverison.ToString(),
                                    bio_format = bio_format,
                                    bio_no = bio_no,
                                    valid = valid,
                                    duress = duress
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, the list holds every record read before the failure.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsZKUSB/GetUDiskUserFP", "Cannot Get Template", ex.ToString());
            }

            return lstTemplate;
        }

        /// <summary>
        /// _isForImport true reads USERINFO.BIN and false reads USERINFO_BACKUP.BIN, from the same
        /// folder the path rule selects. The file is parsed into a table by
        /// UDiskStructVisibleLight, and only the user ID, name and privilege columns are copied, as
        /// strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetUDiskUserData(bool _isForImport)
        {
            DataTable tblEnrollData = new DataTable();

            tblEnrollData.Columns.Add(clsGeneral.Def.cUSERINFO_col_UserID, typeof(string));
            tblEnrollData.Columns.Add(clsGeneral.Def.cUSERINFO_col_Name, typeof(string));
            tblEnrollData.Columns.Add(clsGeneral.Def.cUSERINFO_col_privilege, typeof(string));

            DataRow nr;
            string fileName = string.Empty;

            try
            {
                if (groupBox1.Header.ToString() != clsFuncs.PopulateMultilangual(clsFuncs.Multilanguage.enumML.USB_BROWSE))
                {
                    fileName = (_isForImport) ? txtUSBPath.Text.Trim() + @"\USERINFO.BIN" : txtUSBPath.Text.Trim() + @"\USERINFO_BACKUP.BIN";
                }
                else
                {
                    fileName = (_isForImport) ? cboDriveName.EditValue.ToString().Trim() + @"USERINFO.BIN" : cboDriveName.EditValue.ToString().Trim() + @"USERINFO_BACKUP.BIN";
                }
                if (File.Exists(fileName))
                {
                    UDiskStructVisibleLight PrtclDataParse = new UDiskStructVisibleLight();

                    // The parsed table is disposed as soon as its rows are copied. The returned
                    // table holds only plain strings and keeps no link to it.
                    using (DataTable tblPorlocalData = PrtclDataParse.BufferToProtocolData(fileName))
                    {
                        for (int iCurRow = 0; iCurRow < tblPorlocalData.Rows.Count; iCurRow++)
                        {
                            nr = tblEnrollData.NewRow();
                            // A DBNull cell becomes an empty string through ToString. A column the
                            // parser did not produce throws, and the exception is logged by the
                            // catch below.
                            nr[clsGeneral.Def.cUSERINFO_col_UserID] = tblPorlocalData.Rows[iCurRow][clsGeneral.Def.cUSERINFO_col_UserID].ToString();
                            nr[clsGeneral.Def.cUSERINFO_col_Name] = tblPorlocalData.Rows[iCurRow][clsGeneral.Def.cUSERINFO_col_Name].ToString();
                            nr[clsGeneral.Def.cUSERINFO_col_privilege] = tblPorlocalData.Rows[iCurRow][clsGeneral.Def.cUSERINFO_col_privilege].ToString();
                            tblEnrollData.Rows.Add(nr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsZKUSB/GetUDiskUserData", "Cannot Get User Data", ex.ToString());
            }

            return tblEnrollData;
        }

        /// <summary>
        /// Turns every file directly inside _FolderPath into one row: the file name without its
        /// extension becomes the user ID, and the image bytes, Base64-encoded, become the template.
        /// For example, 1001.jpg gives the ID 1001. Subfolders are not searched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable GetUDiskBIOPhoto(string _FolderPath)
        {
            DataTable tblBIOPhoto = new DataTable();

            tblBIOPhoto.Columns.Add(clsGeneral.Def.cTEMPLATES_col_UserID, typeof(string));
            tblBIOPhoto.Columns.Add(clsGeneral.Def.cTEMPLATES_col_template, typeof(string));

            try
            {
                DataRow nr;

                // A missing folder makes GetFiles throw, which is logged, and the empty table is
                // returned.
                string[] files = Directory.GetFiles(_FolderPath);

                foreach (string itemm in files)
                {
                    if (System.IO.File.Exists(itemm))
                    {

                        // Disposing the image releases its hold on the file once the bytes are
                        // copied.
                        using (System.Drawing.Image img = System.Drawing.Image.FromFile(itemm))
                        using (var m = new MemoryStream())
                        {
                            // Saving in the image's own RawFormat keeps the file's encoding rather
                            // than converting it. Any file that is not a readable image throws in
                            // FromFile, which ends the whole loop through the outer catch.
                            img.Save(m, img.RawFormat);
                            byte[] imageBytes = m.ToArray();

                            nr = tblBIOPhoto.NewRow();
                            nr[clsGeneral.Def.cTEMPLATES_col_UserID] = Path.GetFileNameWithoutExtension(itemm);
                            nr[clsGeneral.Def.cTEMPLATES_col_template] = Convert.ToBase64String(imageBytes);
                            tblBIOPhoto.Rows.Add(nr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsZKUSB/GetUDiskBIOPhoto", "Cannot Get BIO Photo", ex.ToString());
            }

            return tblBIOPhoto;
        }

        /// <summary>
        /// Needs both template.dat and template.tmp; if either is missing, an empty list is
        /// returned. The .dat rows supply user ID, flags, type, versions and index. The template
        /// text comes from the first .tmp row with the same user ID. .dat rows with no match in
        /// .tmp are dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ObjBioTemplate> GetUDiskOTPRYTemplate()
        {
            List<ObjBioTemplate> lstTemplateOTPRY = new List<ObjBioTemplate>();

            string fileName = string.Empty;
            string strTmpFileName = string.Empty;

            try
            {
                if (groupBox1.Header.ToString() != clsFuncs.PopulateMultilangual(clsFuncs.Multilanguage.enumML.USB_BROWSE))
                {
                    fileName = txtUSBPath.Text.Trim() + "\\" + "template.dat";
                    strTmpFileName = txtUSBPath.Text.Trim() + "\\" + "template.tmp";
                }
                else
                {
                    fileName = cboDriveName.EditValue.ToString().Trim() + "template.dat";
                    strTmpFileName = cboDriveName.EditValue.ToString().Trim() + "template.tmp";
                }

                if (File.Exists(fileName) && File.Exists(strTmpFileName))
                {
                    UDiskStructVisibleLight PrtclDataParse = new UDiskStructVisibleLight();

                    using (DataTable tblUDiskTemplate = PrtclDataParse.BufferToProtocolData(fileName))
                    {
                        using (DataTable tblUDiskTemplateTmp = PrtclDataParse.BufferToProtocolData(strTmpFileName))
                        {
                            for (int iCurRow = 0; iCurRow < tblUDiskTemplate.Rows.Count; iCurRow++)
                            {
                                // The user ID is spliced into the filter as a quoted text literal,
                                // with embedded quotes doubled, so IDs holding letters still match.
                                DataRow[] dr = tblUDiskTemplateTmp.Select(string.Format("{0} = '{1}'", clsGeneral.Def.cTEMPLATES_col_UserID, tblUDiskTemplate.Rows[iCurRow][clsGeneral.Def.cTEMPLATES_col_UserID].ToString().Replace("'", "''")));
                                // When several .tmp rows share an ID, only dr[0] is used.
                                if (dr.Length > 0)
                                {
                                    // valid keeps the whole flag value, while duress takes bit
                                    // 0x02 of it. For example, valid 3 gives 3 & 2 = 2, so duress
                                    // is 1; valid 1 gives 0.
                                    lstTemplateOTPRY.Add(new ObjBioTemplate()
                                    {
                                        userId = tblUDiskTemplate.Rows[iCurRow][clsGeneral.Def.cTEMPLATES_col_UserID].ToString(),
                                        valid = clsCommon.ToInt(tblUDiskTemplate.Rows[iCurRow][clsGeneral.Def.cTEMPLATES_col_Valid]),
                                        duress = (clsCommon.ToInt(tblUDiskTemplate.Rows[iCurRow][clsGeneral.Def.cTEMPLATES_col_Valid]) & 0x02) != 0 ? 1 : 0,
                                        bio_type = clsCommon.ToInt(tblUDiskTemplate.Rows[iCurRow][clsGeneral.Def.cTEMPLATES_col_TemplateType]),
                                        majorver = tblUDiskTemplate.Rows[iCurRow]["majorver"].ToString(),
                                        minorver = tblUDiskTemplate.Rows[iCurRow]["minover"].ToString(),
                                        bio_index = clsCommon.ToInt(tblUDiskTemplate.Rows[iCurRow][clsGeneral.Def.cTEMPLATES_col_Fingerid]),
                                        bio_format = clsCommon.ToInt(tblUDiskTemplate.Rows[iCurRow]["Format"]),
                                        bio_no = clsCommon.ToInt(tblUDiskTemplate.Rows[iCurRow][clsGeneral.Def.cTEMPLATES_col_Fingerid]),
                                        del_tag = 0,
                                        template = dr[0][clsGeneral.Def.cTEMPLATES_col_Template].ToString()
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsZKUSB/GetUDiskOTPRYTemplate", "Cannot Get User Data", ex.ToString());
            }

            return lstTemplateOTPRY;
        }
        /// <summary>
        /// Loads the department list into lstDepartment, which PopulateDepartmentGrid binds later,
        /// so this must run first. With one department or none, the department combo and its
        /// replace check box are disabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PopulateDepartment()
        {
            lstDepartment = AppLib.Data.Function.List_GetDepartment();

            if (!(lstDepartment.Count > 1))
            {
                cboDeptNoChild.IsEnabled = false;
                chkReplaceDept.IsEnabled = false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PopulateDepartmentGrid(int iDefaultDeptChildID)
        {
            // EditValue is matched against the dept_no value member, so iDefaultDeptChildID must
            // be a department number in lstDepartment for a name to show.
            cboDeptNoChild.ItemsSource = lstDepartment;

            cboDeptNoChild.DisplayMember = clsGeneral.Def.cDEPARTMENT_col_dept_name;
            cboDeptNoChild.ValueMember = clsGeneral.Def.cDEPARTMENT_col_dept_no;

            cboDeptNoChild.EditValue = iDefaultDeptChildID;
        }
        /// <summary>
        /// Counts the checked data rows among the visible rows and sets the header check box from
        /// that count. Checked cells are written back as true and committed, so any pending edit is
        /// pushed to the data. Group rows are skipped in the count, but VisibleRowCount still
        /// includes them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetViewFlag(GridControl grdControl)
        {
            int selRow = 0;

            try
            {
                for (int i = 0; i <= grdControl.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdControl.GetRowHandleByVisibleIndex(i);

                    if (!grdControl.IsGroupRowHandle(rowHandle))
                    {
                        bool check = clsCommon.ToBoolean(grdControl.GetCellValue(rowHandle, clsGeneral.Def.cSELECTED));

                        if (check)
                        {
                            selRow++;
                            grdControl.SetCellValue(rowHandle, clsGeneral.Def.cSELECTED, true);
                            grdControl.View.CommitEditing();
                        }
                    }
                }

                // The header is checked only when every visible row was counted and there is at
                // least one. For example, 5 of 5 checked gives true, 4 of 5 gives false, and an
                // empty grid gives false.
                if (selRow == grdControl.VisibleRowCount && selRow > 0)
                    SetViewHeaderChecked(grdControl, true);
                else
                    SetViewHeaderChecked(grdControl, false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsGenFunc/SetViewFlag", "Cannot Set View Flag", ex.ToString());
            }
        }
        /// <summary>
        /// The header state is not toggled in place: the first column's header template is rebuilt
        /// by clsGrid with the new state and rewired to CheckEdit_MouseLeftButtonUp. This assumes
        /// the selection column is column 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetViewHeaderChecked(GridControl grdControl, bool status)
        {
            try
            {
                grdControl.Columns[0].HeaderTemplate = 
                    AppLib.helper.clsGrid.SetHeaderTemplate(status, new MouseButtonEventHandler(CheckEdit_MouseLeftButtonUp));

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsGenFunc/SetViewHeaderChecked", "Cannot Set View Header", ex.ToString());
            }
        }

        /// <summary>
        /// True only when the trimmed text of the drive combo names an existing directory. Empty
        /// text gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool IsUDiskPathValid()
        {
            if (Directory.Exists(cboDriveName.Text.Trim()))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Enables or disables the listed input controls together. btnUSBPath and txtUSBPath are
        /// not part of this set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void EnabledController(bool isEnabled)
        {
            cboDriveName.IsEnabled = isEnabled;
            btn.IsEnabled = isEnabled;
            USBTreeView.IsEnabled = isEnabled;
            gridControl1.IsEnabled = isEnabled;
            datIssueDate.IsEnabled = isEnabled;
            chkReplaceIssue.IsEnabled = isEnabled;
            cboGroupDutyRoster.IsEnabled = isEnabled;
            chkReplaceGroup.IsEnabled = isEnabled;
        }

        /// <summary>
        /// A row count of 0 makes the drive combo and its button active and sets the drive header.
        /// A count of 1 activates the browse button and sets the browse header, which the reader
        /// methods compare against. Any other count changes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cboDirDrive_TextChanged(int iRowCount)
        {
            if (iRowCount == 0)
            {
                cboDriveName.IsTabStop = cboDriveName.IsHitTestVisible = true;
                btn.IsEnabled = btn.IsTabStop = true;
                btnUSBPath.IsEnabled = btnUSBPath.IsTabStop = false;
                groupBox1.Header = clsFuncs.PopulateMultilangual(clsFuncs.Multilanguage.enumML.USB_DRIVE);
            }
            else if (iRowCount == 1)
            {
                cboDriveName.IsTabStop = cboDriveName.IsHitTestVisible = false;
                btn.IsEnabled = btn.IsTabStop = false;
                btnUSBPath.IsEnabled = btnUSBPath.IsTabStop = true;
                groupBox1.Header = clsFuncs.PopulateMultilangual(clsFuncs.Multilanguage.enumML.USB_BROWSE);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// A header check box reading true clears every row's cSELECTED value and the grid
        /// selection. Anything else, including a null IsChecked, sets them all. Edits are then
        /// committed and focus returns to the grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckEdit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit chkEdit = sender as CheckEdit;

                if (chkEdit.IsChecked == true)
                {
                    SetGridViewChecked(gridControl1, false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SetGridViewChecked(gridControl1, true);
                    gridControl1.SelectAll();
                }

                gridControl1.View.CommitEditing();

                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsGenFunc/CheckEdit_MouseLeftButtonUp", "Cannot Check Edit Mouse Event", ex.ToString());
            }
        }

        /// <summary>
        /// BeginDataUpdate batches the per-row writes. EndDataUpdate sits in finally so the grid
        /// leaves update mode even when a write throws. Group rows are skipped because they have no
        /// cSELECTED cell.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetGridViewChecked(GridControl grdControl, bool pChecked)
        {
            grdControl.BeginDataUpdate();

            try
            {
                for (int i = 0; i <= grdControl.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdControl.GetRowHandleByVisibleIndex(i);

                    if (!grdControl.IsGroupRowHandle(rowHandle))
                    {
                        grdControl.SetCellValue(rowHandle, clsGeneral.Def.cSELECTED, pChecked);                        
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsGenFunc/SetGridViewChecked", "Cannot Set Grid View Checked", ex.ToString());
            }
            finally
            {
                grdControl.EndDataUpdate();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The "#" column shows the row handle plus one, so handle 0 displays as 1.
            if (e.Column.FieldName == "#")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Orders EnrollNumber by length first, then by Comparer.Default for equal lengths, so
            // digit-only IDs sort numerically. For example, "9" comes before "10" (length 1 before
            // 2), "10" comes before "12", and "007" comes after "10" because it is longer.
            if (e.Column.FieldName == "EnrollNumber")
            {
                e.Handled = true;

                string text1 = e.Value1.ToString();
                string text2 = e.Value2.ToString();

                if (text1.Length > text2.Length)
                {
                    e.Result = 1;
                }
                else if (text1.Length == text2.Length)
                {
                    e.Result = Comparer.Default.Compare(text1, text2);
                }
                else
                {
                    e.Result = -1;
                }
            }
        }

        /// <summary>
        /// Reads pressedKey, which the key handlers set. Return or Space toggles the focused row's
        /// check. A or LeftCtrl clears every check and then checks the rows in SelectedItems as
        /// they stand when this handler runs. With no key held, only the header state is refreshed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                gridControl1.BeginDataUpdate();

                if (pressedKey != "")
                {
                    int r = gridControl1.View.FocusedRowHandle;
                    int count = 0;
                    bool check = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue(clsGeneral.Def.cSELECTED));

                    if (pressedKey == "Return" || pressedKey == "Space")
                    {
                        gridControl1.SetFocusedRowCellValue(clsGeneral.Def.cSELECTED, !check);
                    }
                    else if (pressedKey == "A" || pressedKey == "LeftCtrl")
                    {
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rowHandle))
                            {
                                gridControl1.SetCellValue(rowHandle, clsGeneral.Def.cSELECTED, false);
                            }
                        }

                        // Items are cast to DataRowView, which holds only while the grid is bound
                        // to a DataTable or DataView. A failed cast is logged by the catch below.
                        foreach (DataRowView item in gridControl1.SelectedItems)
                        {
                            item[clsGeneral.Def.cSELECTED] = true;
                            count++;
                        }
                    }
                }

                SetViewFlag(gridControl1);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "clsGenFunc/gridControl1_PreviewMouseLeftButtonDown", "Cannot left button mouse down", ex.ToString());
            }
            finally
            {
                // Pairs with BeginDataUpdate above and runs even after an exception; the commit
                // then pushes the changed check values into the data.
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl1_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing any key clears the stored key, even while another key is still held down.
            pressedKey = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Stores the key's enum name, such as "Space" or "LeftCtrl", which is what the
            // mouse-down handler compares against.
            pressedKey = e.Key.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkSelect_Click(object sender, RoutedEventArgs e)
        {
            // A row check box click refreshes the header check box so it matches the new count of
            // checked rows.
            SetViewFlag(gridControl1);
        }
        #endregion
    }
}
