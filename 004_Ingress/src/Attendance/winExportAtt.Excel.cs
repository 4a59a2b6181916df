/*
 * Writes an attendance report table into a new Excel workbook through COM interop, then either
 * saves it to a path and shuts Excel down or leaves Excel visible for the user. The window's start
 * and end date pickers supply the date-range line, and SystemSettings picks the calendar and date
 * format for the headers. Columns split into leading fixed columns and later per-day columns.
 * Headers take two rows, and each data row grows downward to fit the longest list in its per-day
 * cells, with its fixed cells merged over that height.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using AppLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    ///     Interaction logic for winExportAtt.xaml
    /// </summary>
    public partial class winExportAtt : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// An empty excelFilePath means nothing is saved and Excel is shown with the unsaved
        /// workbook. isSaveAsToOldExcelVersion only chooses which file format is passed to SaveAs.
        /// </summary>
        private void ExportToExcelByLines(DataTable dtData, string excelFilePath, bool isSaveAsToOldExcelVersion)
        {
            // Excel is created late-bound from a class id taken from MultilingualString. A failure
            // thrown here happens before the try and reaches the caller instead of the error log.
            Microsoft.Office.Interop.Excel.Application oExcel = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid(MultilingualString.PersianExcelProgramID)));
            Microsoft.Office.Interop.Excel.Workbook workbook = null;
            try
            {
                if (null == oExcel)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("اجرای فایل اکسل با مشکل مواجهه شده است و لیست به اکسل منتقل نشد - با ماژول فروش و پشتیبانی در ارتباط باشید"), SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk);
                    return;
                }
                // Missing.Value fills the optional COM parameters so Excel applies its own
                // defaults.
                object missing = System.Reflection.Missing.Value;
                workbook = oExcel.Workbooks.Add(missing);
                // Interop collections are 1-based, so index 1 is the first sheet of the new
                // workbook.
                var workSheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];

                workSheet.Cells[1, 1] = clsFuncs.PopulateMultilangual("گزارش آمار حضور و غیاب");
                workSheet.Cells[1, 1].Font.Bold = true;
                workSheet.Cells[1, 1].Font.Size = 15;

                // Persian and Hijri ranges are written as invariant yyyy/MM/dd text and converted
                // by Function.ToDateFormatByCalendarType. Other calendars use the application's
                // display format directly.
                if (SystemSettings.Calendar == CalendarType.Persian || SystemSettings.Calendar == CalendarType.Hijri)
                    workSheet.Cells[3, 1] = clsFuncs.PopulateMultilangual("از تاریخ") + " : " +
                                                     Function.ToDateFormatByCalendarType(datStart.DateTime.ToString("yyyy/MM/dd")) +
                                                     " " + clsFuncs.PopulateMultilangual("تا تاریخ") + " : " +
                                                     Function.ToDateFormatByCalendarType(datEnd.DateTime.ToString("yyyy/MM/dd"));
                else
                    workSheet.Cells[3, 1] = clsFuncs.PopulateMultilangual("از تاریخ") + " : " + datStart.DateTime.ToString(clsFuncs.GetToStringDateFormat()) +
                                                     " " + clsFuncs.PopulateMultilangual("تا تاریخ") + " : " + datEnd.DateTime.ToString(clsFuncs.GetToStringDateFormat());

                workSheet.Cells[3, 1].Font.Size = 14;

                // Every cell below is written as a string, so background error checking is turned
                // off to keep Excel from flagging numbers stored as text.
                oExcel.ErrorCheckingOptions.BackgroundChecking = false;

                int countSchedule = 0;
                bool isExportSchedule = false;
                string dateColumnType = string.Empty;
                // The verbatim strings contain a real line break, so a Gregorian date column shows
                // the short day name over month/day or day/month, following the configured order.
                if (SystemSettings.DateFormat == "m/d/yyyy" || SystemSettings.DateFormat == "M/d/yyyy")
                    dateColumnType = @"ddd
M/d";
                else
                    dateColumnType = @"ddd
d/M";

                // Columns up to and including the first one whose name contains "Result" get their
                // display name in row 5. ParameterName columns are counted so their headers can be
                // merged later. Every column after that is treated as a date column.
                for (int iter = 0; iter < dtData.Columns.Count; iter++)
                {
                    if (!isExportSchedule)
                    {
                        workSheet.Cells[5, iter + 1] = Function.GetColumnName(dtData.Columns[iter].ColumnName);
                        if (dtData.Columns[iter].ColumnName.Contains("ParameterName"))
                            countSchedule++;
                        if (dtData.Columns[iter].ColumnName.Contains("Result"))
                            isExportSchedule = true;
                    }
                    else
                    {
                        // A date column's name must parse as a date. Row 5 gets its weekday and
                        // row 6 gets the short date.
                        DateTime dateValue = clsCommon.ToDateTime(dtData.Columns[iter].ColumnName);
                        workSheet.Cells[5, iter + 1] = clsFuncs.DateTime_GetDayOfWeek(dateValue);
                        // Row 6 is set to text format so Excel keeps the short date as typed and
                        // does not reinterpret it.
                        workSheet.Cells[6, iter + 1].NumberFormat = "@";
                        if (SystemSettings.Calendar == CalendarType.Persian || SystemSettings.Calendar == CalendarType.Hijri)
                        {
                            string dateFormat = Function.ToDateFormatByCalendarType(dateValue.ToString("yyyy/MM/dd"));
                            // The converted date is split on '-' into three sections. The
                            // configured format chooses which two are shown. For any other format
                            // setting, the row-6 cell stays empty.
                            string[] sections = dateFormat.Split('-');
                            switch (SystemSettings.DateFormat)
                            {
                                case "d-m-yyyy":
                                case "dd-mm-yyyy":
                                    workSheet.Cells[6, iter + 1] = sections[0] + "-" + sections[1];
                                    break;
                                case "m-d-yyyy":
                                    workSheet.Cells[6, iter + 1] = sections[1] + "/" + sections[2];
                                    break;
                            }
                        }
                        else
                        {
                            workSheet.Cells[6, iter + 1] = dateValue.ToString(dateColumnType);
                        }
                    }
                }

                // The first three fixed headers each span rows 5 and 6. With countSchedule = 2,
                // columns D–E become one merged header block and column F spans rows 5–6 on its
                // own.
                workSheet.Range[workSheet.Cells[5, 1], workSheet.Cells[6, 1]].Merge();
                workSheet.Range[workSheet.Cells[5, 2], workSheet.Cells[6, 2]].Merge();
                workSheet.Range[workSheet.Cells[5, 3], workSheet.Cells[6, 3]].Merge();
                workSheet.Range[workSheet.Cells[5, 4], workSheet.Cells[6, 4 + (countSchedule - 1)]].Merge();
                workSheet.Range[workSheet.Cells[5, 4 + countSchedule], workSheet.Cells[6, 4 + countSchedule]].Merge();
                // Only the outer edges of the two-row header block get borders. Inner cell lines
                // are left unset.
                Microsoft.Office.Interop.Excel.Borders border = workSheet.get_Range(workSheet.Cells[5, 1], workSheet.Cells[6, dtData.Columns.Count]).Borders;
                border[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeLeft].LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
                border[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeTop].LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
                border[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeBottom].LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
                border[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeRight].LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;

                workSheet.Range[workSheet.Cells[5, 1], workSheet.Cells[6, dtData.Columns.Count]].HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                workSheet.Range[workSheet.Cells[5, 1], workSheet.Cells[6, dtData.Columns.Count]].VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;
                
                workSheet.Cells[1, 1].HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;
                workSheet.Cells[3, 1].HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;

                // Export Rows
                int rowNumber = 7;
                int maxScheduleCount = 0;
                int scheduleCount = 0;
                isExportSchedule = false;
                for (int iter = 0; iter < dtData.Rows.Count; iter++)
                {
                    // Each row starts after the height of the row before it. maxScheduleCount is 0
                    // on the first pass, so the first row stays at 7.
                    rowNumber += maxScheduleCount;
                    scheduleCount = 0;
                    maxScheduleCount = 1;
                    isExportSchedule = false;
                    // Cells up to and including the first ParameterName column are written as
                    // plain text and counted in scheduleCount. Each later cell must hold a
                    // List<string>, which is written downward one item per row.
                    for (int columnIter = 0; columnIter < dtData.Columns.Count; columnIter++)
                    {
                        if (!isExportSchedule)
                        {
                            workSheet.Cells[rowNumber, columnIter + 1] = dtData.Rows[iter][columnIter].ToString();
                            scheduleCount++;
                            if (dtData.Columns[columnIter].ColumnName.Contains("ParameterName"))
                                isExportSchedule = true;
                        }
                        else
                        {
                            List<string> lstScheduleValues = dtData.Rows[iter][columnIter] as List<string>;
                            for (int schedueleIter = 0; schedueleIter < lstScheduleValues.Count; schedueleIter++)
                            {
                                workSheet.Cells[rowNumber + schedueleIter, columnIter + 1] = lstScheduleValues[schedueleIter];
                            }
                            // maxScheduleCount starts at 1, so a row with only short or empty
                            // lists still takes one sheet row.
                            if (lstScheduleValues.Count > maxScheduleCount)
                                maxScheduleCount = lstScheduleValues.Count;
                        }
                    }
                    // Example: scheduleCount = 4 and a longest list of 3 at row 7 give merges
                    // A7:A9 through D7:D9, and the next data row starts at row 10.
                    if (maxScheduleCount > 1)
                        for (int iter2 = 1; iter2 <= scheduleCount; iter2++)
                        {
                            workSheet.Range[workSheet.Cells[rowNumber, iter2], workSheet.Cells[rowNumber - 1 + maxScheduleCount, iter2]].Merge();
                        }
                }
                // The autofit range ends at the last written row. With no data rows it stops at
                // row 6, covering only the headers.
                workSheet.Range[workSheet.Cells[5, 1], workSheet.Cells[rowNumber - 1 + maxScheduleCount, dtData.Columns.Count]].Columns.AutoFit();

                // Export to Excel file
                if (!string.IsNullOrEmpty(excelFilePath))
                {
                    try
                    {
                        // When true, no file format is passed and Excel uses its default. When
                        // false, xlExcel8, the 97–2003 workbook format, is passed.
                        if (isSaveAsToOldExcelVersion)
                            workbook.SaveAs(excelFilePath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        else
                            workbook.SaveAs(excelFilePath, Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel8, missing, missing, missing, missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, missing, missing, missing, missing, missing);
                        workbook.Close(true, missing, missing);
                        oExcel.Quit();

                        // Releasing the sheet, workbook and application references after Quit lets
                        // the Excel process end once the export is done.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(workSheet);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(workbook);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oExcel);
                    }
                    catch (Exception saveErr)
                    {
                        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "frmMain", "ExportToExcelByLines", saveErr.ToString());
                        MainWindow.ShowMessageBox(saveErr.Message, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                        // Excel is shown so the unsaved sheet is not left in a hidden process.
                        oExcel.Visible = true;
                    }
                }
                else
                {
                    oExcel.Visible = true;
                }
            }
            catch (Exception Err)
            {
                // Failures in building the sheet are only logged. The user gets no message, and
                // any Excel instance already started is neither shown nor released here.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "frmMain", "ExportToExcelByLines", Err.ToString());
            }
        }
    }
}
