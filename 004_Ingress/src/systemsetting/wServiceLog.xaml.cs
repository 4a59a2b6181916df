/*
 * A window that lists service log events for a chosen date span in a grid and lets the user narrow
 * the rows by event type. fillEvents reads raw events from Function.GetServicesEvent_kw and turns
 * each pipe-, comma- or line-delimited description into readable, translated text. It stores the
 * results in the shared dTable. btnSearch_Click works out the date span, either from a preset in
 * cboDate or from the two date pickers, and calls fillEvents again. cboEvent_EditValueChanged then
 * filters copies of dTable by keyword. The isfirst flag stops that filter from running while the
 * combo is being reset during a load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using AppLib;
using AppLib.model;
using AppLib.lib;
using AppLib.Data;
using TreeViewHelpers;
using IngressLib = AppLib.IngressLib;

namespace Ingress.systemsetting
{
    public partial class wServiceLog : DXWindow
    {
        /// <summary>
        /// Holds the full, unfiltered set of formatted rows from the last fillEvents call;
        /// event-type filters always select from this table and never change it.
        /// </summary>
        DataTable dTable;
        /// <summary>
        /// Event-type choices for cboEvent; their positions are the indices that getKW_Service maps
        /// to filter keywords.
        /// </summary>
        List<Combo> lstEventType;
        /// <summary>
        /// True while the window is being built or a load is running, so cboEvent_EditValueChanged
        /// ignores the combo changes made by code rather than by the user.
        /// </summary>
        bool isfirst;

        public wServiceLog()
        {
            dTable = new DataTable();
            lstEventType = new List<Combo>();
            // isfirst is set before InitializeComponent, so any combo change events raised while
            // the controls are built return early.
            isfirst = true;
            this.InitializeComponent();
            Ingress.Helpers.AppHelper.InitializeWindow(this);

            // Bindings in the XAML resolve against the main window object.
            this.DataContext = MainWindow.objMainWindow;
            makeLang();
            // The first load uses the current moment for both ends of the span; what the query
            // does with that span is decided inside Function.GetServicesEvent_kw.
            fillEvents(DateTime.Now, DateTime.Now);

            btnClose.IsCancel = true;

            // Removing the handler before adding it keeps a single subscription, so radioEvents
            // runs once per edit.
            datStart.TextBox.EditValueChanged -= radioEvents;
            datStart.TextBox.EditValueChanged += radioEvents;

            datEnd.TextBox.EditValueChanged -= radioEvents;
            datEnd.TextBox.EditValueChanged += radioEvents;
        }
        /// <summary>
        /// Fills cboDate with its preset spans and builds the event-type list. It also sets
        /// translated text for every label, column header and button through
        /// clsFuncs.PopulateMultilangual.
        /// </summary>
        private void makeLang()
        {
            var date = new List<SelectionDate>();
            ControlInvoker.MakeLangDateCombo(date, cboDate);
            this.grpDate.Header = clsFuncs.PopulateMultilangual("انتخاب بازه");
            datStart.DisplayDate(DateTime.Now); datEnd.DisplayDate(DateTime.Now);

            // Each item gets the next index. In the Security software type, two extra items are
            // inserted and later indices shift, so a non-Security build ends with 8 items (0–7)
            // and a Security build with 11 items (0–10).
            int i = 0;
            this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("همه") });
            this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("راه اندازی سرویس") });
            this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("جستجوی دوربین ها") });
            this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("انتخاب دوربین های فعال") });
            this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("ارسال ایمیل چند دوربین ") });
            // This item exists only in the Security software type, so every item after it has an
            // index one higher there.
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Security)
                this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("ارسال پیامک چند دوربین ") });

            this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("ارسال پیامک تک دوربین ") });
            this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("انتخاب پایگاه داده") });
            this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("انتخاب گزارش") });
            if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Security)
            {
                this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("ارسال پیامک به شماره های سراسری") });
                this.lstEventType.Add(new Combo() { iValue = i++, sDisplay = clsFuncs.PopulateMultilangual("ارسال پیامک به شماره های متصل به دوربین") });
            }


            this.cboEvent.ItemsSource = lstEventType;
            this.cboEvent.DisplayMember = "sDisplay";
            this.cboEvent.ValueMember = "iValue";

            // Index 0 is the first item, which getKW_Service maps to an empty keyword, meaning all
            // rows are shown. isfirst is still true here, so no filter runs.
            this.cboEvent.SelectedIndex = 0;

            tblExpand.Text = clsFuncs.PopulateMultilangual("نمایش یکجای خطاها");
            this.Title = clsFuncs.PopulateMultilangual("لاگ سرویس");
            this.NumberColumn.HeaderTemplate = ControlInvoker.ServiceLogMultilangTitle(clsFuncs.PopulateMultilangual("ردیف"));
            this.grcEventName.HeaderTemplate = ControlInvoker.ServiceLogMultilangTitle(clsFuncs.PopulateMultilangual("نام رویداد"));
            this.grcStartTime.HeaderTemplate = ControlInvoker.ServiceLogMultilangTitle(clsFuncs.PopulateMultilangual("زمان شروع"));
            this.grcEndTime.HeaderTemplate = ControlInvoker.ServiceLogMultilangTitle(clsFuncs.PopulateMultilangual("زمان پایان"));

            tblDateSelection.Text = clsFuncs.PopulateMultilangual("انتخاب تاریخ");
            tblDateRange.Text = clsFuncs.PopulateMultilangual("انتخاب بازه تاریخ");
            btnSearch.Content = clsFuncs.PopulateMultilangual("جستجو");
            tblServiceEvent.Text = clsFuncs.PopulateMultilangual("نام رویداد");
            btnClose.Content = clsFuncs.PopulateMultilangual("بازگشت");
        }

        /// <summary>
        /// Rebuilds dTable from scratch for the given span. It reads each source row and skips rows
        /// whose description is blank. For every other row it formats the event name, start and end
        /// times, and a description whose layout depends on eventname. It then resets the event
        /// filter and binds the whole table to the grid.
        /// </summary>
        private void fillEvents(DateTime startDate, DateTime endDate)
        {
            dTable = new DataTable();
            dTable.Columns.Add("no");
            dTable.Columns.Add("eventname");
            dTable.Columns.Add("starttime");
            dTable.Columns.Add("endtime");
            dTable.Columns.Add("kw_value");
            dTable.Columns.Add("kw_display");
            dTable.Columns.Add("description");

            isfirst = true;
            try
            {
                // The returned table is disposed when the block ends, after all of its rows have
                // been copied into dTable.
                using (var dt = Function.GetServicesEvent_kw(startDate, endDate, -1))
                {
                    string Subject = string.Empty;
                    string eventname = string.Empty;
                    string description = string.Empty;
                    string start = string.Empty;
                    string end = string.Empty;
                    string meta = string.Empty;
                    string meta_other = string.Empty;
                    string strMessage = string.Empty;

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        // A DBNull field gives an empty string through ToString, so every later
                        // check works on strings.
                        Subject = (dr["subject"] ?? string.Empty).ToString();
                        eventname = (dr["eventname"] ?? string.Empty).ToString();
                        description = (dr["description"] ?? string.Empty).ToString();
                        start = (dr["starttime"] ?? string.Empty).ToString();
                        end = (dr["endtime"] ?? string.Empty).ToString();
                        meta = (dr["metadata"] ?? string.Empty).ToString();
                        meta_other = (dr["metadata_other"] ?? string.Empty).ToString();

                        // Rows with a blank description are skipped, so the stored "no" value can
                        // have gaps; the grid shows consecutive numbers through
                        // gridControl1_CustomColumnDisplayText instead.
                        if (string.IsNullOrWhiteSpace(description))
                            continue;

                        StringBuilder sb = new StringBuilder();
                        DataRow dRow = dTable.NewRow();
                        dRow["no"] = i + 1;
                        dRow["eventname"] = clsFuncs.PopulateMultilangual(eventname);
                        dRow["starttime"] = string.IsNullOrEmpty(start) ? "" : clsCommon.ToDateTime(start).ToString(clsFuncs.GetToStringDateTimeFormat());
                        dRow["endtime"] = string.IsNullOrEmpty(end) ? "" : clsCommon.ToDateTime(end).ToString(clsFuncs.GetToStringDateTimeFormat());
                        // The raw subject is kept in kw_value. cboEvent_EditValueChanged compares
                        // it against the keyword from getKW_Service.
                        dRow["kw_value"] = Subject;
                        switch (eventname)
                        {
                            case "ServiceEvent_StartingService":
                                {
                                    // Layout is "heading|name,value;name,value". For example
                                    // "Start|port,80;mode,auto" gives the translated heading line,
                                    // then one line per pair built from the translated "{0} : {1}"
                                    // pattern, such as "port : 80". Each pair needs a comma,
                                    // because itemVal[1] is read directly.
                                    var dSplitss = description.Trim('\r').Split('|');
                                    if (dSplitss.Length > 1)
                                    {
                                        sb.AppendLine(clsFuncs.PopulateMultilangual(dSplitss[0]));
                                        string[] itemLog1 = dSplitss[1].Split(';');
                                        for (int ij = 0; ij < itemLog1.Length; ij++)
                                        {
                                            string[] itemVal = itemLog1[ij].Split(',');
                                            sb.AppendLine(clsFuncs.PopulateMultilangual("{0} : {1}").Replace("{0}", clsFuncs.PopulateMultilangual(itemVal[0])).Replace("{1}", clsFuncs.PopulateMultilangual(itemVal[1])));
                                        }
                                    }
                                    else
                                        sb.Append(clsFuncs.PopulateMultilangual(dSplitss[0]));
                                    break;
                                }
                            // Layout is "heading|addresses". The second part is shown untranslated
                            // after a translated caption and a colon.
                            case "ServiceEvent_OnlinedCams":
                                {
                                    var dSplitss = description.Trim('\r').Split('|');
                                    if (dSplitss.Length > 1)
                                    {
                                        sb.AppendLine(clsFuncs.PopulateMultilangual(dSplitss[0]));
                                        sb.Append(clsFuncs.PopulateMultilangual(Constants.ServiceEvent_CamsIPAddress) + Properties.Resources.Message_Colon + dSplitss[1]);
                                    }
                                    else
                                        sb.Append(clsFuncs.PopulateMultilangual(dSplitss[0]));
                                    break;
                                }
                            // These three events share a "template|value" layout. The translated
                            // template's "{0}" is replaced with the value, for example
                            // "template|5" becomes the template with 5 in place of {0}. With no
                            // pipe, only the translated text is shown.
                            case "ServiceEvent_ProvidedCams":
                            case "ServiceEvent_LockCams":
                            case "ServiceEvent_SendSMS":
                                {
                                    var dSplitss = description.Trim('\r').Split('|');
                                    if (dSplitss.Length > 1)
                                        sb.Append(clsFuncs.PopulateMultilangual(dSplitss[0]).Replace("{0}", dSplitss[1]));
                                    else
                                        sb.Append(clsFuncs.PopulateMultilangual(dSplitss[0]));
                                    break;
                                }
                            // Layout is "message|reportId|result". The translated message has
                            // "DBName" replaced by the translated name that
                            // Function.GetReportNameByReportID returns for the id. A result other
                            // than "True" is shown as error text on a second line. All three parts
                            // must be present, because indexes 1 and 2 are read without a length
                            // check.
                            case "ServiceEvent_SendEmail":
                                {
                                    var dSplitss = description.Split('|');
                                    string dbName = Function.GetReportNameByReportID(clsCommon.ToInt(dSplitss[1]));
                                    dbName = clsFuncs.PopulateMultilangual(dbName);
                                    strMessage = clsFuncs.PopulateMultilangual(dSplitss[0]);
                                    strMessage = strMessage.Replace("DBName", dbName);
                                    if (dSplitss[2] == "True")
                                        sb.Append(strMessage);
                                    else
                                    {
                                        sb.AppendLine(strMessage);
                                        sb.Append(clsFuncs.PopulateMultilangual("Error") + Properties.Resources.Message_Colon + dSplitss[2]);
                                    }
                                        break;
                                }
                            // Same "message|x|result" layout as the email case, but the second
                            // part is not used; only the message and, when it is not "True", the
                            // error text are shown.
                            case "ServiceEvent_AlarmRecord":
                                {
                                    var dSplitss = description.Split('|');
                                    strMessage = clsFuncs.PopulateMultilangual(dSplitss[0]);
                                    if (dSplitss[2] == "True")
                                        sb.Append(strMessage);
                                    else
                                    {
                                        sb.AppendLine(strMessage);
                                        sb.Append(clsFuncs.PopulateMultilangual("Error") + Properties.Resources.Message_Colon + dSplitss[2]);
                                    }
                                        break;
                                }
                            // Layout is "heading" or "heading|change;change". Each change after
                            // the heading goes on its own untranslated line.
                            case "ServiceEvent_DataBaseChanges":
                                {
                                    var dSplitss = description.Split('|');
                                    strMessage = clsFuncs.PopulateMultilangual(dSplitss[0]);
                                    if (dSplitss.Length == 1)
                                    {
                                        sb.Append(strMessage);
                                    }
                                    else
                                    {
                                        sb.AppendLine(strMessage);
                                        string[] dChanges = dSplitss[1].Split(';');
                                        foreach (var item in dChanges)
                                        {
                                            sb.AppendLine(item);
                                        }
                                    }
                                }
                                break;
                            // Each line of the description is "template,a,b". The translated
                            // template gets {0}=a and {1}=b. Lines that do not split into exactly
                            // three parts are dropped.
                            case "ServiceEvent_TriggerEmailSms":
                                {
                                    var dSplitss = description.Split('\n');
                                    for (int iii = 0; iii < dSplitss.Length; iii++)
                                    {
                                        string[] meta_item = dSplitss[iii].Trim('\r').Split(',');
                                        if (meta_item.Length == 3)
                                        {
                                            sb.AppendLine(clsFuncs.PopulateMultilangual(meta_item[0]).Replace("{0}", meta_item[1]).Replace("{1}", meta_item[2]));
                                        }
                                    }
                                    break;
                                }
                            // Fallback for any other event: each line is "label|value",
                            // "label|template,a,b", "template,a" or plain text. The label is kept
                            // as is, followed by a colon and the translated value or filled
                            // template.
                            default:
                                var dSplit = description.Split('\n');
                                for (int i3 = 0; i3 < dSplit.Length; i3++)
                                {
                                    string[] meta_item = dSplit[i3].Trim('\r').Split('|');
                                    if (meta_item.Length > 1)
                                    {
                                        if (meta_item[1].Contains(','))
                                        {
                                            string[] meta_itemVal = meta_item[1].Split(',');
                                            if (meta_itemVal.Length == 3)
                                            {
                                                // When the description ends with a newline, Split
                                                // leaves an empty last element. Index Length-2 is
                                                // then the last real line, which is appended without
                                                // a trailing line break. For "a|x\nb|y\n", the
                                                // pieces are "a|x", "b|y" and "", so "b|y" is
                                                // written without a newline.
                                                if (i3 == dSplit.Length - 2)
                                                    sb.Append(meta_item[0] + Properties.Resources.Message_Colon + clsFuncs.PopulateMultilangual(meta_itemVal[0])
                                                        .Replace("{0}", meta_itemVal[1]).Replace("{1}", meta_itemVal[2]));
                                                else
                                                    sb.AppendLine(meta_item[0] + Properties.Resources.Message_Colon + clsFuncs.PopulateMultilangual(meta_itemVal[0])
                                                        .Replace("{0}", meta_itemVal[1]).Replace("{1}", meta_itemVal[2]));
                                            }
                                        }
                                        else
                                        {

                                            if (i3 == dSplit.Length - 2)
                                                sb.Append(meta_item[0] + Properties.Resources.Message_Colon + clsFuncs.PopulateMultilangual(meta_item[1]));
                                            else
                                                sb.AppendLine(meta_item[0] + Properties.Resources.Message_Colon + clsFuncs.PopulateMultilangual(meta_item[1]));
                                        }
                                    }
                                    else
                                    {
                                        // A line without a pipe but with exactly one comma is a
                                        // translated template with {0} filled from the text after
                                        // the comma. Lines with more commas are dropped.
                                        if (meta_item[0].Contains(','))
                                        {
                                            string[] tmps = meta_item[0].Split(',');
                                            if (tmps.Length == 2)
                                            {
                                                if (i3 == dSplit.Length - 2)
                                                    sb.Append(clsFuncs.PopulateMultilangual(tmps[0])
                                                         .Replace("{0}", tmps[1]));
                                                else
                                                    sb.AppendLine(clsFuncs.PopulateMultilangual(tmps[0])
                                                         .Replace("{0}", tmps[1]));
                                            }
                                        }
                                        else
                                        {
                                            // Plain text with no pipe or comma is translated and
                                            // appended with no line break after it.
                                            sb.Append(clsFuncs.PopulateMultilangual(meta_item[0]));
                                        }
                                    }
                                }

                                break;
                        }
                        // kw_display holds a fixed translated caption, and description holds the
                        // formatted text; both are stored on every row.
                        dRow["description"] = sb.ToString();
                        dRow["kw_display"] = clsFuncs.PopulateMultilangual("مشاهده ...");

                        dTable.Rows.Add(dRow);
                    }
                }
                // The filter resets to the first item while isfirst is still true, so a new load
                // always shows the full dTable rather than the previous filter.
                this.cboEvent.SelectedIndex = 0;
                isfirst = false;
                this.gridControl1.ItemsSource = dTable;
            }
            catch (Exception ex)
            {
                // Any failure while reading or formatting is logged and not shown to the user. The
                // grid keeps whatever ItemsSource it had before.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "{5A02B037-51C2-441E-9707-B5F568F0037F}", clsCommon.ExceptionCaption, ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Works out the span from the preset combo when chkDate is checked, otherwise from the two
        /// date pickers, then reloads. start and end begin as now in case the preset lookup leaves
        /// them unchanged.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            DateTime start = DateTime.Now, end = DateTime.Now;
            try
            {
                if (chkDate.IsChecked == true)
                {
                    // Function.DateTime_Select fills start and end through ref from the selected
                    // preset's value.
                    Function.DateTime_Select(this.cboDate.EditValue.ToString(), ref start, ref end);
                }
                else
                {
                    start = datStart.DateTime;
                    end = datEnd.DateTime;

                    // A custom span whose end is earlier than its start shows a message and
                    // returns before reloading, so the grid keeps its current rows.
                    if (end < start)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("تاریخ انتخاب شده صحیح نمی باشد"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                this.fillEvents(start, end);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "{AE4EDABB-F4BC-495C-BF66-33ECC5EE57A6}", clsCommon.ExceptionCaption, ex.Message);
            }
        }

        /// <summary>
        /// Editing either date picker checks chkDateRange, so a typed date selects the custom range
        /// option.
        /// </summary>
        private void radioEvents(object sender, EditValueChangedEventArgs e)
        {
            this.chkDateRange.IsChecked = true;
        }

        /// <summary>
        /// Changing the preset checks chkDate, so btnSearch_Click reads its span from cboDate.
        /// </summary>
        private void chkDate_DxPreviewMouseDown(object sender, EditValueChangedEventArgs e)
        {
            this.chkDate.IsChecked = true;
        }

        /// <summary>
        /// The row number comes from the row's position in the grid rather than the stored "no"
        /// value. Numbering then stays 1, 2, 3… after skipped rows and after filtering, and row
        /// handle 0 shows as 1.
        /// </summary>
        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "no")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// filter is empty here, so the handler rebinds the grid to the full dTable and returns,
        /// clearing any event-type filter.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            string filter = string.Empty;
            try
            {
                if (filter == string.Empty)
                {
                    this.gridControl1.ItemsSource = dTable;
                    return;
                }

                var dfilter = dTable.Select(filter);
                if (dfilter.Length == 0)
                    this.gridControl1.ItemsSource = null;
                else
                    this.gridControl1.ItemsSource = dfilter.CopyToDataTable();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expands the detail of every visible row that is not a group row. The call passes the
        /// loop index i, not rowHandle. Any grid exception is ignored.
        /// </summary>
        private void chkExpand_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!(gridControl1.IsGroupRowHandle(rowHandle)))
                    {
                        gridControl1.ExpandMasterRow(i, null);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Collapses the detail of every visible row that is not a group row, in the same way as
        /// chkExpand_Checked. Errors are ignored.
        /// </summary>
        private void chkExpand_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!(gridControl1.IsGroupRowHandle(rowHandle)))
                    {
                        gridControl1.CollapseMasterRow(i, null);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Filters the rows shown in the grid by the chosen event type. dTable itself is never
        /// changed, so each new choice filters from the full set.
        /// </summary>
        private void cboEvent_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Changes made by code during construction or a load are ignored, as set by isfirst.
            if (isfirst) return;

            string filter = string.Empty;
            string kw = string.Empty;
            try
            {
                kw = getKW_Service(this.cboEvent.SelectedIndex);
                if (string.IsNullOrWhiteSpace(kw))
                {
                    this.gridControl1.ItemsSource = dTable;
                    return;
                }

                // Single quotes are doubled so that a keyword containing an apostrophe still forms
                // a valid DataTable expression.
                filter = "kw_value = '" + kw.Replace("'", "''") + "'";
                var dfilter = dTable.Select(filter);
                // No match gives an empty grid. Otherwise the matched rows are copied into a new
                // table, because CopyToDataTable throws on an empty row set.
                if (dfilter.Length == 0)
                    this.gridControl1.ItemsSource = null;
                else
                    this.gridControl1.ItemsSource = dfilter.CopyToDataTable();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "{C5A7CF8F-FAEE-4F97-B374-0A9D669C4C77}", clsCommon.ExceptionCaption, ex.Message);
            }
        }

        /// <summary>
        /// Maps a cboEvent index to the keyword that kw_value must equal; an empty result means all
        /// rows are shown. Indices 0 and anything above 8 return empty. From 5 on, the keyword
        /// depends on the software type, because the Security build inserts extra combo items.
        /// </summary>
        private string getKW_Service(int id)
        {
            switch (id)
            {
                case 1:
                    return clsFuncs.PopulateMultilangual(Constants.ServiceEvent_StartingService_kw);
                case 2:
                    return clsFuncs.PopulateMultilangual(Constants.ServiceEvent_OnlinedCams_kw);
                case 3:
                    return clsFuncs.PopulateMultilangual(Constants.ServiceEvent_ProvidedCams_kw);
                case 4:
                    return clsFuncs.PopulateMultilangual(Constants.ServiceEvent_LockCams_kw);
                // Index 5 returns "SEM" in the Security build; in any other build it returns the
                // single-camera SMS keyword.
                case 5:
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Security)
                        return clsFuncs.PopulateMultilangual("SEM");
                    return clsFuncs.PopulateMultilangual(Constants.ServiceEvent_SendSMS_kwOne);
                case 6:
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Security)
                        return clsFuncs.PopulateMultilangual(Constants.ServiceEvent_SendSMS_kwOne);
                    return clsFuncs.PopulateMultilangual(Constants.ServiceEvent_DataBaseChanges_kw);
                case 7:
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Security)
                        return clsFuncs.PopulateMultilangual(Constants.ServiceEvent_DataBaseChanges_kw);
                    return clsFuncs.PopulateMultilangual(Constants.ServiceEvent_AlarmRecord_kw_Traffic);
                case 8:
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Security)
                        return clsFuncs.PopulateMultilangual(Constants.ServiceEvent_AlarmRecord_kw_Traffic);
                    return string.Empty;

                // Index 0 and any index with no case, including 9 and 10 in the Security build,
                // return empty, so the full table is shown.
                default:
                    return string.Empty;
            }
        }
    }
}
