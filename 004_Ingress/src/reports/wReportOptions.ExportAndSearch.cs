/*
 * Click handlers for a partial report-options window. The export handler copies the saved export
 * settings into DevExpress export options for the chosen file format, runs the export, and on
 * success reads the options back into the saved settings; if the export does not succeed, the
 * saved settings are replaced with a new objExportOptions. The email handler and the event,
 * device, user, department and door search handlers each open a modal popup seeded with the
 * current selection. Only when the popup returns true do they store the new selection in window
 * fields and refresh the matching text box's text and tooltip through the
 * Function.Report_tbDisplayFormat_Text and Report_tbDisplayFormat_List formatters.
 */
using AppLib.Data;
using AppLib.Data.model;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Printing.Native;
using DevExpress.XtraPrinting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for wReportOptions.xaml
    /// </summary>
    public partial class wReportOptions
    {
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // The new TableView is wrapped in a PrintableControlLink here so that its
            // PrintingSystem can be used: that system's ExportOptions are filled below and the
            // same PrintingSystem is passed to Export.
            TableView view = new TableView();
            PrintableControlLink link = new PrintableControlLink(view);

            //Export to excel function
            //////////////////////////////////////////////
            string FileExt = GetExportFormat();
            // The extension string from GetExportFormat is turned into an index, and that index is
            // compared against ExportToType values cast to int to pick the branch below.
            int ExportFormat = GetExportFormatIndex(FileExt);

            // Each branch reads from oExport, and after a successful export the results are
            // written back into oExport, not into _oExportOptions directly.
            objExportOptions oExport = _oExportOptions;
            // Only the branch that matches ExportFormat is filled; the other formats' option
            // groups keep whatever defaults the PrintingSystem already had.
            DevExpress.XtraPrinting.ExportOptions exportOptions = link.PrintingSystem.ExportOptions;

            // Enum.Parse accepts either a member name or a numeric string. The write-back below
            // stores numbers, so a saved ExportMode of "1" parses to the XlsExportMode member
            // whose value is 1. A null, empty or unmatched string makes Enum.Parse throw before
            // anything is exported.
            if (ExportFormat == (int)ExportToType.Xls)
            {
                //xls
                exportOptions.Xls.ExportMode = (XlsExportMode)System.Enum.Parse(typeof(XlsExportMode), oExport.ExportMode);
                exportOptions.Xls.PageRange = oExport.PageRange;
                exportOptions.Xls.SheetName = oExport.SheetName;
                exportOptions.Xls.TextExportMode = (TextExportMode)System.Enum.Parse(typeof(TextExportMode), oExport.TextExportMode);
                exportOptions.Xls.ShowGridLines = oExport.ShowGridline;
                exportOptions.Xls.ExportHyperlinks = oExport.ExportHyperlinks;
                exportOptions.Xls.RawDataMode = oExport.RawDataMode;
            }
            else if (ExportFormat == (int)ExportToType.Xlsx)
            {
                //xlsx
                exportOptions.Xlsx.ExportMode = (XlsxExportMode)System.Enum.Parse(typeof(XlsxExportMode), oExport.ExportMode);
                exportOptions.Xlsx.PageRange = oExport.PageRange;
                exportOptions.Xlsx.SheetName = oExport.SheetName;
                exportOptions.Xlsx.TextExportMode = (TextExportMode)System.Enum.Parse(typeof(TextExportMode), oExport.TextExportMode);
                exportOptions.Xlsx.ShowGridLines = oExport.ShowGridline;
                exportOptions.Xlsx.ExportHyperlinks = oExport.ExportHyperlinks;
                exportOptions.Xlsx.RawDataMode = oExport.RawDataMode;
            }
            else if (ExportFormat == (int)ExportToType.PDF)
            {
                // Besides Xls and Xlsx, this PDF branch fills PageRange, and so do the MHT, RTF
                // and Image branches; the CSV and Text branches do not use it.
                exportOptions.Pdf.PageRange = oExport.PageRange;
                exportOptions.Pdf.NeverEmbeddedFonts = oExport.DontEmbedFonts;
                exportOptions.Pdf.ConvertImagesToJpeg = oExport.ConvertImageToJpeg;
                exportOptions.Pdf.ImageQuality = (PdfJpegImageQuality)System.Enum.Parse(typeof(PdfJpegImageQuality), oExport.ImageQuality);
                exportOptions.Pdf.PdfACompatibility = oExport.PDFA2B ? PdfACompatibility.PdfA2b : PdfACompatibility.None;
                // PDF/A-2b is requested first and then dropped to None whenever Validate reports
                // any problem with the current PDF option combination, so the remaining settings
                // can still be used for the export.
                if (exportOptions.Pdf.Validate().Count > 0) exportOptions.Pdf.PdfACompatibility = PdfACompatibility.None;
                exportOptions.Pdf.PasswordSecurityOptions.OpenPassword = oExport.PasswordSecurity;
                exportOptions.Pdf.DocumentOptions.Application = oExport.Application;
                exportOptions.Pdf.DocumentOptions.Author = oExport.Author;
                exportOptions.Pdf.DocumentOptions.Keywords = oExport.Keywords;
                exportOptions.Pdf.DocumentOptions.Subject = oExport.Subject;
                exportOptions.Pdf.DocumentOptions.Title = oExport.Title;
            }
            else if (ExportFormat == (int)ExportToType.MHT)
            {
                exportOptions.Mht.ExportMode = (HtmlExportMode)System.Enum.Parse(typeof(HtmlExportMode), oExport.ExportMode);
                exportOptions.Mht.PageRange = oExport.PageRange;
                // The border colour is kept as an ARGB integer string, which the write-back
                // produces with ToArgb. For example, "-16777216" is 0xFF000000, which gives opaque
                // black.
                exportOptions.Mht.PageBorderColor = Color.FromArgb(clsCommon.ToInt(oExport.PageBorderColor));
                exportOptions.Mht.PageBorderWidth = clsCommon.ToInt(oExport.PageBorderWidth);
                exportOptions.Mht.Title = oExport.Title;
                exportOptions.Mht.CharacterSet = oExport.CharacterSet;
                exportOptions.Mht.RemoveSecondarySymbols = oExport.RemoveCarriageReturn;
                exportOptions.Mht.TableLayout = oExport.TableLayout;
                exportOptions.Mht.ExportWatermarks = oExport.ExportWatermark;
            }
            else if (ExportFormat == (int)ExportToType.RTF)
            {
                exportOptions.Rtf.ExportMode = (RtfExportMode)System.Enum.Parse(typeof(RtfExportMode), oExport.ExportMode);
                exportOptions.Rtf.PageRange = oExport.PageRange;
                exportOptions.Rtf.ExportWatermarks = oExport.ExportWatermark;
            }
            else if (ExportFormat == (int)ExportToType.CSV)
            {
                exportOptions.Csv.TextExportMode = (TextExportMode)System.Enum.Parse(typeof(TextExportMode), oExport.TextExportMode);
                // Encoding is kept as a code page number string, and the write-back stores
                // CodePage.ToString(). For example, "65001" gives UTF-8. A number that is not a
                // known code page makes GetEncoding throw.
                exportOptions.Csv.Encoding = System.Text.Encoding.GetEncoding(clsCommon.ToInt(oExport.Encoding));
                exportOptions.Csv.Separator = oExport.TextSeparator;
                exportOptions.Csv.QuoteStringsWithSeparators = oExport.QouteStringsWithSeparators;
            }
            else if (ExportFormat == (int)ExportToType.Text)
            {
                exportOptions.Text.TextExportMode = (TextExportMode)System.Enum.Parse(typeof(TextExportMode), oExport.TextExportMode);
                exportOptions.Text.Encoding = System.Text.Encoding.GetEncoding(clsCommon.ToInt(oExport.Encoding));
                exportOptions.Text.Separator = oExport.TextSeparator;
                exportOptions.Text.QuoteStringsWithSeparators = oExport.QouteStringsWithSeparators;
            }
            else if (ExportFormat == (int)ExportToType.Image)
            {
                exportOptions.Image.ExportMode = (ImageExportMode)System.Enum.Parse(typeof(ImageExportMode), oExport.ExportMode);
                // The image format string goes through Function.GetImageFormat; the write-back
                // stores Format.ToString() from the options.
                exportOptions.Image.Format = Function.GetImageFormat(oExport.ImageFormat);
                exportOptions.Image.Resolution = clsCommon.ToInt(oExport.Resolution);
                exportOptions.Image.PageRange = oExport.PageRange;
                exportOptions.Image.PageBorderColor = Color.FromArgb(clsCommon.ToInt(oExport.PageBorderColor));
                exportOptions.Image.PageBorderWidth = clsCommon.ToInt(oExport.PageBorderWidth);
            }

            // Export receives the format index and the PrintingSystem whose options were just
            // filled. Only a result equal to true leads to the write-back below.
            var isExport = Export(ExportFormat, link.PrintingSystem);
            if (isExport == true)
            {
                //pass back options to local variable to remember
                DevExpress.XtraPrinting.ExportOptions exportOption = link.PrintingSystem.ExportOptions;

                // Each enum is saved as its numeric value turned into a string. These are the
                // numeric strings that the Enum.Parse calls above read on the next export.
                if (ExportFormat == (int)ExportToType.Xls)
                {
                    int sExportMode = (int)exportOption.Xls.ExportMode;
                    string sPageRange = exportOption.Xls.PageRange.ToString();
                    string sSheetName = exportOption.Xls.SheetName.ToString();
                    int sTextExportMode = (int)exportOption.Xls.TextExportMode;

                    oExport.ExportMode = sExportMode.ToString();
                    oExport.PageRange = sPageRange;
                    oExport.SheetName = sSheetName;
                    oExport.TextExportMode = sTextExportMode.ToString();
                    oExport.ShowGridline = exportOption.Xls.ShowGridLines;
                    oExport.ExportHyperlinks = exportOption.Xls.ExportHyperlinks;
                    oExport.RawDataMode = exportOption.Xls.RawDataMode;
                }
                else if (ExportFormat == (int)ExportToType.Xlsx)
                {
                    int sExportMode = (int)exportOption.Xlsx.ExportMode;
                    string sPageRange = exportOption.Xlsx.PageRange.ToString();
                    string sSheetName = exportOption.Xlsx.SheetName.ToString();
                    int sTextExportMode = (int)exportOption.Xlsx.TextExportMode;

                    oExport.ExportMode = sExportMode.ToString();
                    oExport.PageRange = sPageRange;
                    oExport.SheetName = sSheetName;
                    oExport.TextExportMode = sTextExportMode.ToString();
                    oExport.ShowGridline = exportOption.Xlsx.ShowGridLines;
                    oExport.ExportHyperlinks = exportOption.Xlsx.ExportHyperlinks;
                    oExport.RawDataMode = exportOption.Xlsx.RawDataMode;
                }
                else if (ExportFormat == (int)ExportToType.PDF)
                {
                    int sImageEncoding = (int)exportOption.Pdf.ImageQuality;

                    oExport.PageRange = exportOption.Pdf.PageRange;
                    oExport.DontEmbedFonts = exportOption.Pdf.NeverEmbeddedFonts;
                    oExport.ConvertImageToJpeg = exportOption.Pdf.ConvertImagesToJpeg;
                    oExport.ImageQuality = sImageEncoding.ToString();
                    oExport.PDFA2B = (exportOption.Pdf.PdfACompatibility == PdfACompatibility.PdfA2b);
                    oExport.PasswordSecurity = exportOption.Pdf.PasswordSecurityOptions.OpenPassword;
                    oExport.Application = exportOption.Pdf.DocumentOptions.Application;
                    oExport.Author = exportOption.Pdf.DocumentOptions.Author;
                    oExport.Keywords = exportOption.Pdf.DocumentOptions.Keywords;
                    oExport.Subject = exportOption.Pdf.DocumentOptions.Subject;
                    oExport.Title = exportOption.Pdf.DocumentOptions.Title;
                }
                else if (ExportFormat == (int)ExportToType.MHT)
                {
                    int sExportMode = (int)exportOption.Mht.ExportMode;

                    oExport.ExportMode = sExportMode.ToString();
                    oExport.PageRange = exportOption.Mht.PageRange;
                    oExport.PageBorderColor = exportOption.Mht.PageBorderColor.ToArgb().ToString();
                    oExport.PageBorderWidth = exportOption.Mht.PageBorderWidth.ToString();
                    oExport.Title = exportOption.Mht.Title;
                    oExport.CharacterSet = exportOption.Mht.CharacterSet;
                    oExport.RemoveCarriageReturn = exportOption.Mht.RemoveSecondarySymbols;
                    oExport.TableLayout = exportOption.Mht.TableLayout;
                    oExport.ExportWatermark = exportOption.Mht.ExportWatermarks;
                }
                else if (ExportFormat == (int)ExportToType.RTF)
                {
                    int sExportMode = (int)exportOption.Rtf.ExportMode;

                    oExport.ExportMode = sExportMode.ToString();
                    oExport.PageRange = exportOption.Rtf.PageRange;
                    oExport.ExportWatermark = exportOption.Rtf.ExportWatermarks;
                }
                else if (ExportFormat == (int)ExportToType.CSV)
                {
                    int sTextExportMode = (int)exportOption.Csv.TextExportMode;

                    oExport.Encoding = exportOption.Csv.Encoding.CodePage.ToString();
                    oExport.TextExportMode = sTextExportMode.ToString();
                    oExport.TextSeparator = exportOption.Csv.Separator;
                    oExport.QouteStringsWithSeparators = exportOption.Csv.QuoteStringsWithSeparators;
                }
                else if (ExportFormat == (int)ExportToType.Text)
                {
                    int sTextExportMode = (int)exportOption.Text.TextExportMode;

                    oExport.Encoding = exportOption.Text.Encoding.CodePage.ToString();
                    oExport.TextExportMode = sTextExportMode.ToString();
                    oExport.TextSeparator = exportOption.Text.Separator;
                    oExport.QouteStringsWithSeparators = exportOption.Text.QuoteStringsWithSeparators;
                }
                else if (ExportFormat == (int)ExportToType.Image)
                {
                    int sExportMode = (int)exportOption.Image.ExportMode;

                    oExport.ImageFormat = exportOption.Image.Format.ToString();
                    oExport.Resolution = exportOption.Image.Resolution.ToString();
                    oExport.ExportMode = sExportMode.ToString();
                    oExport.PageRange = exportOption.Image.PageRange;
                    oExport.PageBorderColor = exportOption.Image.PageBorderColor.ToArgb().ToString();
                    oExport.PageBorderWidth = exportOption.Image.PageBorderWidth.ToString();
                }
            }
            else
            {
                // When the export does not return true, the saved options are replaced by a fresh
                // objExportOptions, so the next export starts from its defaults rather than the
                // settings used this time.
                _oExportOptions = new objExportOptions(); //reset datatable to insert new values
            }
        }

        private void btnSendEmail_Click(object sender, RoutedEventArgs e)
        {
            // The email dialog is seeded with the current subject, message and both recipient
            // lists.
            wReportOptions_Email oEmail = new wReportOptions_Email(sEmailSubject, sEmailMessage, _listEmail,_listEmail_CC);
            var isEmailConfig = oEmail.ShowDialog();

            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as cancel, and cancelling keeps all four stored values.
            if (isEmailConfig == true)
            {
                sEmailSubject = oEmail.Subject;
                sEmailMessage = oEmail.Message;
                _listEmail = oEmail.ListEmail; 
                _listEmail_CC = oEmail.ListEmail_CC;
            }
        }

        private void btnEventSearch_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives both device dictionaries and both all-events flags, so it
            // reopens with the previous event selection.
            popup.wEventType oEventType = new popup.wEventType(dicivtDevice, dicisaDevice, IsAllEvent_Ingressus, IsAllEvent_StandAlone, true, 0);
            var isWEventType = oEventType.ShowDialog();
            if (isWEventType == true)
            {
                IsAllEvent_StandAlone = oEventType.AllEvent_Stand;
                IsAllEvent_Ingressus = oEventType.AllEvent_Ingressus;
                dicivtDevice = oEventType.ListIngressus;
                dicisaDevice = oEventType.ListStandAlone;

                // Both display strings are reset before rebuilding, so if the lists produce
                // nothing, the text box is left empty rather than showing stale text.
                sEventType = string.Empty;
                sEventType_hint = string.Empty;

                // The all-events text is used only when both the Ingressus and the stand-alone
                // flags are set, and that case has no tooltip.
                if (IsAllEvent_Ingressus && IsAllEvent_StandAlone)
                {
                    sEventType = sEventType_All;
                    sEventType_hint = null;
                }
                else
                {
                    // The values of both dictionaries are appended, Ingressus first, each followed
                    // by "/". For example, values "A" and "B" become "A/B/", and the check below
                    // trims it to "A/B".
                    StringBuilder sb = new StringBuilder();

                    foreach (KeyValuePair<string, string> iSResult in dicivtDevice)
                    {
                        sb.Append(iSResult.Value + "/");
                    }
                    foreach (KeyValuePair<string, string> iSResult in dicisaDevice)
                    {
                        sb.Append(iSResult.Value + "/");
                    }
                    if (sb.Length > 0)
                    {
                        //remove the separator at the last data
                        sb.Remove((sb.Length - 1), 1);
                    }
                    sEventTypeIndex = sb.ToString();

                    // sEventTypeIndex keeps the joined string, and the list split from it on
                    // commas is what the two display formatters receive.
                    _lstEventType = sEventTypeIndex.Split(new[] { ',' }).ToList();

                    if (_lstEventType.Count > 0)
                    {
                        sEventType = Function.Report_tbDisplayFormat_Text(_lstEventType);
                        sEventType_hint = Function.Report_tbDisplayFormat_List(_lstEventType);
                    }
                }
                // The text and tooltip are refreshed only in the confirmed path, so cancelling
                // leaves the text box unchanged.
                txtEvent.Text = sEventType;
                txtEvent.ToolTip = sEventType_hint;
            }
        }

        private void btnDevice_Click(object sender, RoutedEventArgs e)
        {
            // A null or blank report combo value becomes "-1" before it is converted to an int, so
            // IsReportAttendanceRelated always receives a number, and -1 means no report is
            // chosen.
            string _cboData = ((cboReportName.EditValue ?? string.Empty).ToString());
            string _cboData_Temp = string.IsNullOrWhiteSpace(_cboData) ? "-1" : _cboData;
            int _intCboIndex = clsCommon.ToInt(_cboData_Temp);

            bool _isReportAttendanceRelated = Function.IsReportAttendanceRelated(_intCboIndex);

            // The device popup is seeded with the current serial numbers and all-device flag, and
            // the attendance check result is passed to it.
            popup.wDevice oDevice = new popup.wDevice(sIVTDevice_SN, IsAllDevice, true, _isReportAttendanceRelated, false, false, false);
            var isWDevice = oDevice.ShowDialog();
            if (isWDevice == true)
            {
                IsAllDevice = oDevice.AllSelected;
                sIVTDevice_SN = oDevice.DevSerialNo;
                // Both the Ingressus and the stand-alone device name fields receive the same name
                // string from the dialog.
                sIVTDevice = sISADevice = oDevice.DevName;

                sDevice = string.Empty;
                sDevice_hint = string.Empty;

                // When all devices are selected, the dialog's name string is shown as it is,
                // without any tooltip.
                if (IsAllDevice)
                {
                    sDevice = sIVTDevice;
                    sDevice_hint = null;
                }
                else
                {
                    // Otherwise the comma-separated names are split into a list, and the
                    // formatters build the short text and the tooltip from that list.
                    _lstivtDevice = sIVTDevice.Split(new[] { ',' }).ToList();

                    if (_lstivtDevice.Count > 0)
                    {
                        sDevice = Function.Report_tbDisplayFormat_Text(_lstivtDevice);
                        sDevice_hint = Function.Report_tbDisplayFormat_List(_lstivtDevice);
                    }
                    else
                    {
                        // This fallback returns the window to the all-devices state: it sets "-1"
                        // for both device fields and shows the device header text.
                        IsAllDevice = true;
                        sIVTDevice_SN = "-1";
                        sISADevice = "-1";

                        sDevice = clsFuncs.PopulateMultilangual("Report_Device_HeaderText");
                        sDevice_hint = null;
                    }
                }
                txtDevice.Text = sDevice;
                txtDevice.ToolTip = sDevice_hint;
            }
        }
    
        private void btnUserSearch_Click(object sender, RoutedEventArgs e)
        {
            // The user popup is seeded with the current user table, the trimmed text box content
            // and the all-users flag.
            popup.wUser oUser = new popup.wUser(dtUser, this.txtUser.Text.Trim(), IsAllUser, true, false, false);
            var iswUser = oUser.ShowDialog();
            if (iswUser == true)
            {
                IsAllUser = oUser.AllSelected;
                dtUser = oUser.UserInfo;

                // Four display strings are cleared first: sUserIDList and sUserListName come from
                // the user names, and sFullName and sFullName_hint come from the full names.
                sUserIDList = string.Empty;
                sUserListName = string.Empty;

                sFullName = string.Empty;
                sFullName_hint = string.Empty;

                // When all users are selected, every display string comes from multilingual
                // resource keys instead of the dialog's lists.
                if (IsAllUser)
                {
                    sUserIDList = clsFuncs.PopulateMultilangual("Report_All_HeaderText");
                    sUserListName = null;

                    sFullName = clsFuncs.PopulateMultilangual("Report_AllUsers_HeaderText");
                    sFullName_hint = null;
                }
                else
                {
                    // An empty user-name list is treated as selecting everyone: the flag goes back
                    // to true, the stored user table is emptied if it exists, and the user header
                    // text is used.
                    _lstUserName = oUser.UserName;
                    if (_lstUserName.Count > 0)
                    {
                        sUserIDList = Function.Report_tbDisplayFormat_Text(_lstUserName);
                        sUserListName = Function.Report_tbDisplayFormat_List(_lstUserName);
                    }
                    else
                    {
                        IsAllUser = true;
                        if (dtUser != null)
                        {
                            dtUser.Clear();
                        }

                        sUserIDList = clsFuncs.PopulateMultilangual("Report_User_HeaderText");
                        sUserListName = null;
                    }

                    // Only the full-name list drives what txtUser shows. If it is empty, txtUser
                    // gets an empty string, even when the user-name fallback above ran.
                    _lstFullName = oUser.FullName;
                    if (_lstFullName.Count > 0)
                    {
                        sFullName = Function.Report_tbDisplayFormat_Text(_lstFullName);
                        sFullName_hint = Function.Report_tbDisplayFormat_List(_lstFullName);
                    }
                }
                txtUser.Text = sFullName;
                txtUser.ToolTip = sFullName_hint;
            }
        }
    
        private void btnUserDeptSearch_Click(object sender, RoutedEventArgs e)
        {
            // The popup receives a copy of either the department table or the user table,
            // depending on the current mode. DataTable.Copy duplicates the rows, so edits inside
            // the popup do not reach the stored table unless the dialog is confirmed.
            DataTable dtSearchUserDept = new DataTable();
            dtSearchUserDept = !IsUserSelection ? dtUserDept.Copy() : dtUser.Copy();

            popup.wUserDept oUserDept = new popup.wUserDept(dtSearchUserDept, this.txtUser.Text.Trim(), IsUserSelection, IsAllUser, true, false);
            var iswUserDept = oUserDept.ShowDialog();
            if (iswUserDept == true)
            {
                // The dialog can switch the mode, so the mode and all-selected flag are read back
                // before deciding which table to keep.
                IsUserSelection = oUserDept.UserSelection;
                IsAllUser = oUserDept.IsSelected;

                // In department mode the user table is cleared and the department table is stored,
                // and in user mode the reverse happens. This way only one of dtUser and dtUserDept
                // holds a selection after a confirmed dialog.
                if (!IsUserSelection)
                {
                    dtUser.Clear();
                    dtSearchUserDept = dtUserDept = oUserDept.DeptInfo; //get selection of dept datatable
                    sUserDeptList = oUserDept.DeptName; //list of user dept name
                }
                else
                {
                    dtSearchUserDept = dtUser = oUserDept.UserInfo; //get selection of user datatable
                    dtUserDept.Clear();
                    sUserDeptList = oUserDept.FullName;
                }

                // When everything is selected, the dialog's list string is shown as it is, without
                // any tooltip.
                if (IsAllUser)
                {
                    sUserDeptName = sUserDeptList;
                    sUserDeptName_hint = null;
                }
                else
                {
                    _lstUserDepts = sUserDeptList.Split(new[] { ',' }).ToList();
                    if (_lstUserDepts.Count > 0)
                    {
                        sUserDeptName = Function.Report_tbDisplayFormat_Text(_lstUserDepts);
                        sUserDeptName_hint = Function.Report_tbDisplayFormat_List(_lstUserDepts);

                        // The tooltip is prefixed with either the department or the user header,
                        // followed by a full-width colon and a line break, so that it states which
                        // kind of entries it lists.
                        sUserDeptName_hint = !IsUserSelection ? clsFuncs.PopulateMultilangual("Report_Dept_HeaderText") + "：" + Environment.NewLine + sUserDeptName_hint
                                                      : clsFuncs.PopulateMultilangual("Report_User_HeaderText") + "：" + Environment.NewLine + sUserDeptName_hint;
                    }
                }

                txtUserDept.Text = sUserDeptName;
                txtUserDept.ToolTip = sUserDeptName_hint;
            }
        }

        private void btnDoorSearch_Click(object sender, RoutedEventArgs e)
        {
            // The door popup is seeded with the current door table, the trimmed text and the
            // all-doors flag.
            popup.wDoor oDoor = new popup.wDoor(dtDoor, this.txtDoor.Text.Trim(), IsAllDoor, true, 0);
            var isWDoor = oDoor.ShowDialog();
            if (isWDoor == true)
            {
                IsAllDoor = oDoor.AllSelected;
                dtDoor = oDoor.DoorInfo;
                sDoorName = oDoor.DoorName;

                sDoorText = string.Empty;
                sDoorName_hint = string.Empty;

                // When all doors are selected, the dialog's door name string is shown as it is,
                // without any tooltip.
                if (IsAllDoor)
                {
                    sDoorText = sDoorName;
                    sDoorName_hint = null;
                }
                else
                { 
                    // Otherwise the comma-separated door names are split for the formatters.
                    _lstDoors = sDoorName.Split(new[] { ',' }).ToList();
                    if (_lstDoors.Count > 0)
                    {
                        sDoorText = Function.Report_tbDisplayFormat_Text(_lstDoors);
                        sDoorName_hint = Function.Report_tbDisplayFormat_List(_lstDoors);
                    }
                    else
                    {
                        // This fallback returns to the all-doors state: it empties the stored door
                        // table if one exists and shows the door header text.
                        IsAllDoor = true;
                        if (dtDoor != null)
                        {
                            dtDoor.Clear();
                        }

                        sDoorText = clsFuncs.PopulateMultilangual("Report_Door_HeaderText");
                        sDoorName_hint = null;
                    }
                }
                txtDoor.Text = sDoorText;
                txtDoor.ToolTip = sDoorName_hint;
            }
        }
    }
}
