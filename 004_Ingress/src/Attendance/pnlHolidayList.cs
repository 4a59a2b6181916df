/*
 * Manages holiday records for a WPF control that shows them either as a month calendar
 * (gridCalendar) or as a list (gridControl1), and keeps both in step through Access_ShowData. A
 * click in a calendar cell opens an UpdateHoliday dialog: clicking an existing holiday label edits
 * that holiday, and clicking elsewhere in the cell adds one for that day. Both paths are gated by
 * user privileges, and the add path is also gated by a holiday-count check. Importing opens
 * winImportHolidayList and hooks its Import button back into this control. The handler copies that
 * window's rows for the chosen year, skips names already in the list and saves the rest one by
 * one. The handlers share isEditMode, currentYear, currentMonth, the view flags and the open
 * import window.
 */
#define TRACE
using IngressLib = AppLib.IngressLib;

namespace Ingress.Attendance
{
    using System;
    using System.Data;
    using System.DirectoryServices;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using AppLib.lib;
    using AppLib;
    using DevExpress.Xpf.Core.Native;
    using DevExpress.Xpf.Grid;
    using FarsiLibrary.FX.Utils;
    using AppLib.model;
    

    /// <summary>
    /// Interaction logic for pnlHolidayList.xaml
    /// </summary>
    public partial class pnlHolidayList : UserControl
    {
        /// <summary>
        /// Resolves the clicked date from the focused day cell and the month name shown in
        /// tblMonthValue. It then picks the edit or add path from the element that was clicked.
        /// Every exception is swallowed, so a parse or lookup failure ends the click with no
        /// message.
        /// </summary>
        void AddSpecialDay(object sender, MouseButtonEventArgs e)
        {
            
            try
            {

                // A focused cell with no value carries no day number, so the click is ignored.
                if (gridCalendar.GetFocusedValue() == null || gridCalendar.GetFocusedValue().ToString() == "")
                    return;

                
                //*****************************
                int _intDay = clsCommon.ToInt(gridCalendar.GetFocusedValue());
                string _strValue = tblMonthValue.Text;
                // "MMMM" requires the full month name in the current culture, so "March" gives 3.
                // Any other text throws and the outer catch drops the click.
                int _intMonth = DateTime.ParseExact(_strValue, "MMMM", System.Globalization.CultureInfo.CurrentCulture).Month;
                int _intCurrentYear = clsFuncs.GetCurrentYear_Globalization();
                // The chosen year comes from cboYear. A value of 0 (nothing chosen) becomes the
                // year before the current year, and the remaining branches keep the chosen value
                // unchanged.
                currentYear = clsCommon.ToInt(cboYear.EditValue);
                
                if (currentYear == 0 || currentYear == _intCurrentYear - 1)
                    currentYear = _intCurrentYear - 1;
                else if (currentYear == _intCurrentYear)
                    currentYear = _intCurrentYear;
                else if (currentYear == _intCurrentYear + 1)
                    currentYear = _intCurrentYear + 1;
                else if (currentYear == _intCurrentYear + 2)
                    currentYear = _intCurrentYear + 2;
                

                // The date is built from the year returned by GetCurrentYear_Globalization, with
                // month and day read in CultureHelper.CurrentCalendar. A day that month lacks,
                // such as 31 in a 30-day month, throws and the click is dropped.
                DateTime _dtmDate = new DateTime(_intCurrentYear, _intMonth, _intDay, 
                    CultureHelper.CurrentCalendar);

                // The month is read back through the same calendar, so the add dialog below
                // receives that calendar's month number.
                _intMonth = CultureHelper.CurrentCalendar.GetMonth(_dtmDate);
                //******************************
                if (e.OriginalSource is TextBlock)
                {
                    // Without the EditHoliday right the click does nothing at all.
                    if (!IngressLib.UserPrivilege.Attendance.EditHoliday)
                    {
                        return;
                    }

                    TextBlock tb = e.OriginalSource as TextBlock;

                    // The label's Tag is the key used to find its row in the list grid. A null Tag
                    // throws here and the click is silently dropped.
                    string strRow = tb.Tag.ToString();

                    if (isEditMode)
                    {
                        // The row is found by Tag first and by the label text second, with -1
                        // meaning no match.
                        int _intRowHandle = GridRowHelper.FindRowHandleByTag(gridControl1, strRow);

                        if (_intRowHandle == -1)
                        {
                            _intRowHandle = GridRowHelper.FindRowHandleByText(gridControl1, tb.Text);
                        }

                        // The edit dialog is seeded from the list grid row, so gridControl1 must
                        // hold the holiday shown in the calendar for these values to match the
                        // label.
                        int _rowID = clsCommon.ToInt(gridControl1.GetCellValue(_intRowHandle, "rowID").ToString());
                        int _intRecordsNumber = clsCommon.ToInt(gridControl1.GetCellValue(_intRowHandle, "recordsNumber").ToString());
                        int _intFirstDay = clsCommon.ToInt(gridControl1.GetCellValue(_intRowHandle, "firstDay").ToString());
                        int _intLastDay = clsCommon.ToInt(gridControl1.GetCellValue(_intRowHandle, "lastDay").ToString());
                        string _txtRowName = gridControl1.GetCellDisplayText(_intRowHandle, "rowName").ToString();

                        // The edit path passes true and the add path passes false, and this is the
                        // flag UpdateHoliday receives.
                        isEditHoliday = true;
                        uHoliday = new Ingress.Access.UpdateHoliday(_txtRowName, _rowID, _intRecordsNumber, _intFirstDay,
                            _intLastDay, 46, _intRowHandle, gridControl1, 
                            "o@@m1D", 
                            "olAD1W@@@X1D", holidayDescription, currentYear, isEditHoliday, isCalendarViewChecked, isListViewChecked, lssHoliday);
                        // ShowDialog blocks until the dialog closes, and Access_ShowData then
                        // reloads the data so both views show the change.
                        uHoliday.ShowDialog();
                        Access_ShowData();
                    }
                }
                else
                {
                    if (!IngressLib.UserPrivilege.Attendance.AddHoliday)
                    {
                        return;
                    }

                    // CheckTotalHoliday decides whether another holiday may be added. When it
                    // returns false the user gets a message instead of a dialog.
                    if (CheckTotalHoliday())
                    {
                        if (isEditMode)
                        {
                            isEditHoliday = false;
                            // The clicked month and day are passed as both the first and last day,
                            // with an empty name and row handle 0, since no list row exists yet.
                            Ingress.Access.UpdateHoliday addHoliday = new Ingress.Access.UpdateHoliday(string.Empty,
                                _intMonth, _intDay, _intMonth, _intDay, 46, 0, gridControl1,
                                "olAD1W@@@X1D",
                                "olAD1W@@@X1D", holidayDescription, currentYear, isEditHoliday, isCalendarViewChecked, isListViewChecked, lssHoliday);
                            addHoliday.ShowDialog();
                            Access_ShowData();
                        }
                    }
                    else
                    {
                        // Demo and full editions get different message texts. Only the demo text
                        // has its "\r\n \r\n" runs collapsed to a single line break.
                        if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Demo)
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(
                                IngressLib.SystemSettings.SoftwareName,
                                "@@@n@DGG1D&1&VD'V=!HDG'FõD==HD====ID=dD==!D&'VD%%D$ÒVV&)=D*A@VD$VD===$'D==%D'VEDD1D'VD.D9D1D,D=,A'D$*I'D@VD===$'D==L$-1@)~D=|@==='=D@VD==D||ADH'D=L=VN=D;D1,1D@=D=7=%=X=='=D?D@7@V~DQ=ID=|&D==HD'D=,B(A,2D|V7V,''N|'DCõD¢DÒ·D%Ã\"Ã%ÒÄD%=&==D@4=VD=D@3=Ò@D%__!=%jD@=D1'A'2A¢DË,A$=|DA~'1A*'|ADG'$=VDH'D'6DBBDÒ¬D%Ì\"Ì%ÒÄD%=&==D@4=VD=D@3=Ò@D%_Î#=$jD@==D=õ==Dytd==DAB@@@VDH'D3=@2'H'VD===së!Å")
                                .Replace("\r\n \r\n", "\r\n"), IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        else
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(
                                IngressLib.SystemSettings.SoftwareName,
                                "@@@n@DGG1D&1&VD'V=!HDG'FõD==HD====ID=dD==!D&'VD%%D$ÒVV&)=D*A@VD$VD===$'D==%D'VEDD1D'VD.D9D1D,D=,A'D$*I'D@VD===$'D==L$-1@)~D=|@==='=D@VD==D||ADH'D=L=VN=D;D1,1D@=D=7=%=X=='=D?D@7@V~DQ=ID=|&D==HD'D=,B(A,2D|V7V,''N|'DCõD¢DÒ·D%Ã'Ã%ÒÄD%=&==D@4=VD=D@3=Ò@D%__!=%jD@=D1'A'2A¢DË,('AD=|DA~'1A*'|ADG'$=VDH'D'6DBBDÒ­D%Í&Í%ÒÄD%=&==D@4=VD=D@3=Ò@D%_Î#=$jD@==D=õ==Dytd==DAB@@@VDH'D3=@2'H'VD===së!Å"),
                                IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// In edit mode, a change of the selected calendar cell refreshes the view flag and reloads
        /// the holiday list in that order.
        /// </summary>
        void gridCalendar_SelectedItemChanged(object sender, RoutedEventArgs e)
        {
            if (isEditMode)
            {
                SetViewFlag();
                GetHolidayList();
                
            }
        }

        /// <summary>
        /// Opens the winHolidaySche window for the list row under the element that raised the menu,
        /// and only while in edit mode.
        /// </summary>
        void gridControl1_ShowGridMenu(object sender, RoutedEventArgs e)
        {
            if (!isEditMode)
            {
                return;
            }
            // The raising element is mapped to its grid row. A negative handle means no data row,
            // such as a header or group row, and is ignored.
            int _intHandle = tableView1.GetRowHandleByTreeElement(sender as DependencyObject);
            if (_intHandle < 0)
            {
                return;
            }
            try
            {
                string txtRowName = gridControl1.GetCellValue(_intHandle, "rowName").ToString();
                int intRowID = clsCommon.ToInt(gridControl1.GetCellValue(_intHandle, "rowID").ToString());
                int intRecordsNumber = clsCommon.ToInt(gridControl1.GetCellValue(_intHandle, "recordsNumber").ToString());
                int intFirstDay = clsCommon.ToInt(gridControl1.GetCellValue(_intHandle, "firstDay").ToString());
                int intLastDay = clsCommon.ToInt(gridControl1.GetCellValue(_intHandle, "lastDay").ToString());

                // The schedule window receives the row's values plus currentYear, so it works on
                // the year last resolved by AddSpecialDay or set elsewhere.
                _hoi = new winHolidaySche(txtRowName, currentYear, intRowID, intRecordsNumber, intFirstDay, intLastDay);
                _hoi.ShowDialog();

            }
            catch (Exception exc)
            {
                // Failures while reading the row or opening the window are logged with the full
                // exception text and are not shown to the user.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "REUD%D'VVD}D|@@H/", "%%4%›Ìÿ'#ÎÏS¼ÍãÎû#HÎø¼È£ÎïÖÆÆ^¿ÎïÉÙûÏûÌÆÙ&]±ÌÏG'ø~=ªh­ÈÉÎ¯ªÚÉÒ¸§uÐö^9:)fÚÑÈÞô7¥(æLNJ(àÝ¦Zôéãsæø_=·¥ÏÖêèÑ§ë7¿H\",,y §ÌÍ%ÎÈ%¯¸©¼U óQcªÛ íP¤ÖèZÈÏª¸$à Ñ ª×Ýèþ¢Ðøæ#ð­Åð,oüW)CÌÀ\"V«VË¿øà×¥@Ç·{\\>/¹(ï;»«/º³©_¶),WÌ)­¬Õ×§Ù)Æ±ÄX~ñû§ %)¶ÚXÄÌ¶«Ã´ìµëãå©Ô,{zýÄÏÌç²õÁ =TÉ!¿ÔÜàêMÿEõ«¸³Û apÓ3«­ûúOÆ­EÞÓ+ßŨ¦,ZÉMï=áÏ&~0É+ÃÇùÕ(/!@R,)V lk^H²wm§ËÉWxn¿/¿ÕÎEûÉÈ³ã8%ÌäÚã ÖÔÚêOðÈìpÏÐ¹Å¦Ò§×Ü<ÆÉ¢ã»¬¢ÊY.¯ð`ú>¿´L£¡(bÜ¼ÐÜ©ª¯ë×֮Ƶ:ùî ZÏÉÃ:Ø1÷G<³¸Õé(¹ÑÞOÈ,ü´<®<Ö4ÌÛÙ:°ªÖ¢ª¶µÔhíMñÁ% òú§^<ÏD$¦¯N ı;ü_â Ç£%#_§Ìø²;éÇý² W)Phf\"ê &ë¿¤2(ÐãìÛg¶o×ÔÅåZï^í ³|Ò¹EÄÆ°©Ç/ÄI¨¦¯ Ë¦¡Ñàû³ÇÆäæ­:»Ðó¹þÚ¬°³f|ñànÙ¿³6¾Æ(Rà#ã4×`ÔôÒX)¯ïéþÈäää*£[âÀôõø]¯ÃÍýnºÊö6¸Ó9 Ü ¡²?Ê]&¿âÕ-üúÅòöÄg!ü?ísËìÄùíË¹¿ÆñßÎ¿×VölloÅÒø5<í@Ë}¼\"í¯®°e`#ÍmÑÆ.s¯¬¯ú;©ìÙÀî¢ßß 4ö$ç_¿ëÌÑfÔÏé´Ö¹ÊæÛ òn|ßÏØåæ¾âçð·õËÌò£úó³ìøÚßÉû³Õëû¸ëû GC0ÁÇÆÐÓ«¬Úãü¾ãýÎÞû?Ðf÷£ò·<ÔÐçø.·ÊôÑñáÆ $kB3Ã¿n²ÿÂ³µ¬ï¼÷³¸ÇÎ&ÿÉ±´Ç1±\"¤\"»È¥",
                    exc.ToString());
            }
        }

        /// <summary>
        /// Opens the import window for the year in cboYear. It returns early when
        /// IsServerConfigurationChange reports true.
        /// </summary>
        void btnImportFromFile_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            Cursor = Cursors.Wait;

            try
            {
                _winImportHolidayList = new winImportHolidayList(clsCommon.ToInt(cboYear.EditValue));

                // The window's Import button is wired to btnImportHoliday_Click, so the saving
                // runs in this control while the modal window is still open.
                _winImportHolidayList.btnImport.Click += new RoutedEventHandler(btnImportHoliday_Click);

                // The dialog result is not used; all the import work happens in the hooked click
                // handler.
                if ((bool)_winImportHolidayList.ShowDialog())
                {
                }
            }
            catch
            {
            }

            // The window is closed after ShowDialog returns, including when an exception was
            // caught above. The wait cursor is then restored.
            _winImportHolidayList.Close();

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Copies the import window's rows for the chosen year into a DataTable and saves each
        /// selected row whose name is not already in the list.
        /// </summary>
        void btnImportHoliday_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int _intRowCount = 0;

                bool _blnDuplicated = false;
                bool _blnHaveToImport = false;
                string _txtRowName = string.Empty;
                int _intYearFrom = 0;
                int _intYearTo = 0;
                int _intFirstDayMonth = 0;
                int _intFirstDayDay = 0;
                int _intLastDayMonth = 0;
                int _intLastDayDay = 0;

                DataRow nRow;
                // The table columns mirror the import grid. yearTo is always 0 and induplicated is
                // always empty for copied rows.
                DataTable dt = new DataTable();
                int _yearFrom = clsCommon.ToInt(cboYear.EditValue);
                int _intRowYear = 0;

                dt = new DataTable();
                dt.Columns.Add("importRowID", typeof(int));
                dt.Columns.Add("yearFrom", typeof(int));
                dt.Columns.Add("yearTo", typeof(int));
                dt.Columns.Add("holidayName", typeof(string));
                dt.Columns.Add("firstDayMonth", typeof(int));
                dt.Columns.Add("firstDayDay", typeof(int));
                dt.Columns.Add("lastDayMonth", typeof(int));
                dt.Columns.Add("lastDayDay", typeof(int));
                dt.Columns.Add("induplicated", typeof(string));
                dt.Columns.Add("selected", typeof(bool));

                _intRowCount = gridControl1.VisibleRowCount;

                // CheckTotalHolidayInImportFromFile gates the whole import. When it returns false,
                // only a message is shown.
                if (CheckTotalHolidayInImportFromFile())
                {
                    // Rows are walked by visible index and converted to row handles. Group rows
                    // carry no cell values, so they are skipped.
                    for (int i = 0; i < _winImportHolidayList.gridControl1.VisibleRowCount; i++)
                    {
                        int p = _winImportHolidayList.gridControl1.GetRowHandleByVisibleIndex(i);

                        //If row is not group row
                        if (!_winImportHolidayList.gridControl1.IsGroupRowHandle(p))
                        {
                            _intRowYear = clsCommon.ToInt(_winImportHolidayList.gridControl1.GetCellValue(p, "YearFrom"));

                            // Only rows whose YearFrom cell equals the year in cboYear are copied.
                            // The table's yearFrom column is then filled from the grid's "year"
                            // cell.
                            if (_intRowYear == _yearFrom)
                            {
                                _blnHaveToImport = true;

                                nRow = dt.NewRow();
                                // The id is assigned before the row is added, so copied rows are
                                // numbered 1, 2, 3 in visible order.
                                nRow["importRowID"] = dt.Rows.Count + 1;
                                nRow["yearFrom"] = clsCommon.ToInt(
                                    _winImportHolidayList.gridControl1.GetCellValue(p, "year"));
                                nRow["yearTo"] = 0;
                                nRow["holidayName"] = _winImportHolidayList.gridControl1.GetCellValue(p, "rowName").ToString();
                                nRow["firstDayMonth"] = clsCommon.ToInt(
                                    _winImportHolidayList.gridControl1.GetCellValue(p, "firstDayMonth"));
                                nRow["firstDayDay"] = clsCommon.ToInt(
                                    _winImportHolidayList.gridControl1.GetCellValue(p, "firstDayDay"));
                                nRow["lastDayMonth"] = clsCommon.ToInt(
                                    _winImportHolidayList.gridControl1.GetCellValue(p, "lastDayMonth"));
                                nRow["lastDayDay"] = clsCommon.ToInt(
                                    _winImportHolidayList.gridControl1.GetCellValue(p, "lastDayDay"));
                                nRow["induplicated"] = "";
                                nRow["selected"] = clsCommon.ToBoolean(
                                    _winImportHolidayList.gridControl1.GetCellValue(p, "selected"));

                                dt.Rows.Add(nRow);
                            }
                        }
                    }

                    // This flag is true when at least one row matched the year, even if none of
                    // those rows was selected. With no match the user sees a message and the
                    // window stays open.
                    if (_blnHaveToImport)
                    {
                        // The using block disposes the table once every row has been processed.
                        using (DataTable _dt = dt)
                        {
                            //Save By Key
                            foreach (DataRow dr in _dt.Rows)
                            {
                                // Only rows ticked in the import window's "selected" column are
                                // saved.
                                if (!clsCommon.ToBoolean(dr["selected"]))
                                    continue;

                                _blnDuplicated = false;
                                _txtRowName = dr["holidayName"].ToString();
                                _intYearFrom = clsCommon.ToInt(dr["yearFrom"]);
                                _intYearTo = clsCommon.ToInt(dr["yearTo"]);
                                _intFirstDayMonth = clsCommon.ToInt(dr["firstDayMonth"]);
                                _intFirstDayDay = clsCommon.ToInt(dr["firstDayDay"]);
                                _intLastDayMonth = clsCommon.ToInt(dr["lastDayMonth"]);
                                _intLastDayDay = clsCommon.ToInt(dr["lastDayDay"]);

                                // Names are compared after ToUpper against every visible list row,
                                // using the visible index as the row handle. For example, "New
                                // Year" matches "NEW YEAR" and is skipped.
                                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                                {
                                    if (_txtRowName.ToUpper() == gridControl1.GetCellValue(i, "rowName").ToString().ToUpper())
                                    {
                                        _blnDuplicated = true;
                                        break;
                                    }
                                }

                                // Only a name not found in the list grid is passed to
                                // SaveImportRow, together with its year and first and last month
                                // and day.
                                if (!_blnDuplicated)
                                    SaveImportRow(_txtRowName, _intYearFrom, _intYearTo, _intFirstDayMonth, _intFirstDayDay,
                                        _intLastDayMonth, _intLastDayDay);
                            }
                        }

                        // The import window is closed once the selected rows have been processed.
                        _winImportHolidayList.Close();
                    }
                    else
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(
                            "O¶D]¥ÛÈºÕãìð¾³¶²ÉsH}Ïßô¨©¸·¸ÏÈ^MMÍQO/ .¡zÉÓêç±NÄ­êW ÄFû fð endloÄtÍ¿QÍªÈ/µì¡¯@¾"),
                            IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    // Like the add path in AddSpecialDay, the message text depends on whether the
                    // software type is Demo.
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Demo)
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(
                            IngressLib.SystemSettings.SoftwareName,
                            "O·@ NCB1±r@·;´½åÈÜà£¾QóÐÞÏâ æÜÚãМÃ=®;°ñ¢ç&½®æÈòñÒÑÒÜåëµÅÖÑÎ[ ÒèÆÅÒ¶SãæßÜçDjxÍüÖè .@ ïÚQ×¾Ï× Ö±Júiönört æ¥,' ×¤¼Ô Ìä¨¶<ÔÙ·Ûë~S¿·³À»ÏÅÇã Ìëçî¿¶¡Ï¤­óÜÄâã ê¨±¾º« ¿¢É½»²Íðìíx¾ÇÓÑÚԵ ×ÚÛ¼áÓ Æñè⬰k ÅúÁ¯·Ý¸¿êË­£¹«Ï­¼x³Â²¸¿ÏºLÖ¶ê ÌýíÃ¥/Ôò¦¸© ? «Î;·ÎÏÛÜÇÃ¿ýõóñ» À pÔÍÛäúéõ¤Ëòû°ߤæ±Óêâ § ×¤ÛÔù¯ «Ã¬ÕåͺþìøIîãô¥¼°»¥º±Ï®®»ÚÚƯÊÀ» ì­·±àô \"¼¥²·±¯«©ÞƱÆÅæ ºÛ¶ÛÑ©»¤²²¶«½çöõ þÀ¶ó³Ó¶¼³±³¸á [6©ºÈ®Ô(«´Ãú§«ÉÑçùÓÕú ïÙÑÅ¥±È¶òê ö¿ûñÊÁ­²±½|´ öý¤·¹ èßé®ûæÝÛð¨Ê \" »²ÆÈñÌðù´®®áÝÔÐÞÖ ÏÙâæä÷ÿ½°¼¨ÖÚÆ·»ÛÆâãÚ Ô ´³ÐÓÔÓ« 3Äí¶ÚÄ¾ÌÎí¶Õ¶ô­±·íÏè¹ðÌö»Ûåâåë¨êû³Ôäâ©Ê¼ û²â·äö¯GÞßù©íÉóêáÜßÕÌÙó®Ð»ÞÛÙêìšëÑÐ½ñº³õçõàÑèÏâÀýÀ¥¦¥Ø´å¹¶£¼×îá·ÄÓßǤý úåÛìÚößãû¿á¦Ðù´Ù×òðø.·º¼ýøùýÚÐêý®þû¹ÜõÞ!ÌúÓðÙÝ¡¤ªÃÇÿÈ·ÿô÷û÷íë'ðÞÓæ±¨ß½¤BÜ ýÞÎÏýæÀÐúþÌÁÊ¢©»#ðéîýúûÿôÒôð,»ìªÄÊïÜÖíîêó åìêÄèù³¦·,")
                            .Replace("\r\n \r\n", "\r\n"),
                            IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    else
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(
                            IngressLib.SystemSettings.SoftwareName,
                            "Nú·@Ê+- Ú,&'ÍÁ­Ð¯Ê ·îÏÓsÁÔʸº)¼ ã¹«· ¹¹ / ¹¼ÙÍ¼9·:¸ùÀõ¿¼ûÀ ·~ÕÆÆºê´ äÕ,µèü6ÎÜõÏÏuØ ÷à{ ñÂ#ÒÒ»Í ù¯{Áê´¼·¦, § ³5a(,üÔÚÒà %Oó{»-¿²³ «¿· ¨]­¼¨ Ï Ç¢®±® ÐåÜÚò®àN³Ûô¼¼Ó ë ¶Áºæ²ÉÓÎéãü© î°4¶9ÚåÈ÷üÄ µÍÌË® · Ó»ðêÓÜåØઽ±µÒϺ û»¬úÊY±íºÚÅ° ² ÎããÉ¡·²ÈV £ ­×®Ì-Ò¾â ÞÕÓØÇóÞæêä°¾D èÙììýgô®¶ Ò®ª Ë¥ûÿã¸Ð¿ÍäÖ»æ´×  Õâ¹ ¨®º¹¥®³iÙ·Â §Ï´æâà±¿¥ ¾Üâé¿á ûÄÎ¥­²ú¾Ì ¡òûªæÒ&£Ï®É¹äê ¢®ª ¸½ð÷¾éúù  ÍÖɬÔ·Óß ¿´½ »½ ·£ ë ñ·øÌøýÇâÄÈ»Ï ©ËÙ® §Å÷½Ð´ÝñΪé´õ¬«Ë°®¤¸ ú¥½±¯ ú¬ Ñï¸¬¿éÎ¿­®£»ú±õ  ºÞ¾µ×Í¡Áæë ¯çêÜ×í­«·¥µ ùÐð¨ú« É®¶Éë  ¸ú àïÄÅXÀò¾¿Üõ À  Ï÷ö¹ ÜÅ ½° ¸ ôñãä £¦ ¾ÂÑû­çõ ì ÕøÎ¨®ôÈ ¦ðô¨« È½ù¦ã¦¼¯® ûþÚç¸³ ÏÜ®¡  ® ß® »î¦×¯úç ËÅòùÄã¡úé Ç³ß § Ê¹¿×»¹ôÊ¿¯  õÉÈÈÛÛÒøâð®!÷ ·£ Â¾ù Å©±³¶¿î ô ½ Ùì×ô¯³È ´¾Á÷° ÆÜóýö|ú¹¨ ¯£° ÷·¹­Å£ï²ÿïع{õ Ð \"D·  /¸ úùõ ¸ úÈí ÷×·±·æå ¿Á-û ¦³ù¬©ùñø ²«Î®¯Ê ¼éýý © »²à Îá®Ãýþ Â®µ¨±¼þ ¯  ¿è ª¹Íë¡ ðé \"ü¯ Ø ¬–¥¨° ¨¿ ü¨± áÑ ±± ½µ½úù Õ·ùõÚ =@²§ ½£®±óÚà¶·ßìõÛ ¶³Òñ Ðí 1ïª¿æºÇ¦³ÑîÞËæÊC¿/Ú¦íÎÄ¹Æ«¬»Ó,­ÚåòµøíÑ ¿íêº½ Üê ÚÏ­¥¨ Ïä ÑÑì×Ññó æõìß®Ð Öë ÑãÃîãü °Õ¶¢ÛÖö 6 § ì×Ùôçî©ö ¶à ãüÏÌóãé»×Ó­Çì»·×ä ¼ÞÂ ÜÒû× ­ÊÜÈùæ­¹¸ Ý Ä¬øÏýÈöçÕ©ß ±ÍÒ¹×â¬ÊÙã­é× Æê´è ®¥Þ ¯äæÞ¯½ÙýÕ¶ Ï òÛ²¯ ° ÙÜ¼öÐëå ­° »ßÜ©Ø³Êïøõ ÐëÚµ³ÁØ ùÔðÜçÕÎÜÁæ·Û  é·Æ  â÷½»´¼°¯ Î ±ÊºÓ«É ¿Íò¹® òØöבíÐď µèâÌý ¶Ëì ä ×æõ·» Ô²©Ç°ÿÖûâ¼±º ä Î«¶ Ïåô÷°µß ¿ úÎ®êÓÇÕ¯î× ,  ôè»ɱÎË  íüä»­ã ­×® Þùíôþ¡â ü ­õÝ¥ ´ó ë§Ï¿¦éí³ëÀº¬ Ø» £° ²,"),
                            IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception exc)
            {
                // On error the import window is closed first, and the exception is then logged
                // without a message to the user.
                _winImportHolidayList.Close();
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                    "IVAD%m=JN%WXW==!@s=@H", "ç#çªÂÍÕX¦¬Å¬Ê#ËÏûÚÚs¾¿¬Ïø¿·¨žÇÖÏ»Í÷ÃÂøUÆ«¥&Ïòú§ýi½ÎïÑÎúÌùª.ÏÜÙÈ óì^8/",
                    exc.ToString());
            }
        }

        /// <summary>
        /// Fits the calendar rows into the space below the column header. For example, a grid 400
        /// high with a 40-high header and 6 rows gives rows 60 high. It then stores the width and
        /// sizes the columns.
        /// </summary>
        void gridCalendar_Loaded(object sender, RoutedEventArgs e)
        {
            GridColumnHeader c_tblvwCal =
                LayoutHelper.FindElement(gridCalendar, delegate(FrameworkElement elem)
                { return elem is GridColumnHeader; }) as GridColumnHeader;
            
            ResizeRowHeight(
                (gridCalendar.ActualHeight - c_tblvwCal.ActualHeight) / gridCalendar.VisibleRowCount);

            calendarWidth = gridCalendar.ActualWidth;

            SetGridCalendarColumnWidth(gridCalendar.ActualWidth);

        }

        /// <summary>
        /// Uses the new height from the event rather than ActualHeight. It returns early while no
        /// column header element exists yet, and any exception is swallowed.
        /// </summary>
        void gridCalendar_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                GridColumnHeader c_tblvwCal =
                   LayoutHelper.FindElement(gridCalendar, delegate(FrameworkElement elem)
                   { return elem is GridColumnHeader; }) as GridColumnHeader;

                if (c_tblvwCal == null)
                    return;

                ResizeRowHeight((e.NewSize.Height - c_tblvwCal.ActualHeight) / gridCalendar.VisibleRowCount);

                calendarWidth = gridCalendar.ActualWidth;
                SetGridCalendarColumnWidth(gridCalendar.ActualWidth);
            }
            catch { }
        }

        /// <summary>
        /// Moves to the next month and reloads the data only when ChangeMonth reports success.
        /// </summary>
        void imgNextMonth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Cursor = Cursors.Wait;
            
            if(ChangeMonth(currentMonth + 1))
            {
                Access_ShowData();
            }

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Moves to the previous month and reloads the data after every ChangeMonth call.
        /// </summary>
        void imgPreviousMonth_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Cursor = Cursors.Wait;

            ChangeMonth(currentMonth - 1);

            Access_ShowData();

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Hovering a holiday label shows a hand cursor and red text. A sender that is not a
        /// TextBlock throws, and the exception is swallowed after the cursor has already changed.
        /// </summary>
        void tblMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Hand;

                TextBlock _txtColor = sender as TextBlock;

                _txtColor.Foreground = Brushes.Red;
            }
            catch { }
        }

        /// <summary>
        /// Restores the arrow cursor and blue text set back from the hover state in tblMouseMove.
        /// </summary>
        void tblMouseLeave(object sender, MouseEventArgs e)
        {
            //After mouse leaved 
            try
            {
                this.Cursor = Cursors.Arrow;

                TextBlock _txtColor = sender as TextBlock;

                _txtColor.Foreground = Brushes.Blue;
            }
            catch { }
        }

        /// <summary>
        /// Switches to the calendar view. The first call only sets isViewLoaded, so layout changes
        /// apply from the next Checked event onward.
        /// </summary>
        void rdio_Checked(object sender, RoutedEventArgs e)
        {
            if (isViewLoaded)
            {
                gridCalendar.Visibility = Visibility.Visible;
                gridControl1.Visibility = Visibility.Hidden;
                imgPreviousMonth.Visibility = Visibility.Visible;
                imgNextMonth.Visibility = Visibility.Visible;
                tblMonth.Visibility = Visibility.Visible;

                cboYear.HorizontalAlignment = HorizontalAlignment.Left;
                // cboYear is moved and resized for each view, and rdioRelation_Checked uses a
                // margin of 255 and a width of 125.
                cboYear.Margin = new Thickness(385, 3, 0, 0);
                cboYear.Width = 90;

                isCalendarViewChecked = true;
                isListViewChecked = false;

                // The total and colour labels are shown again only if they were visible when the
                // list view was chosen.
                if (wasTotalShown)
                {
                    tblTotalHoliday.Visibility = Visibility.Visible;
                    tblColorHoliday.Visibility = Visibility.Visible;
                }
            }
            isViewLoaded = true;
        }

        /// <summary>
        /// Switches to the list view, hides the month navigation and repositions cboYear.
        /// </summary>
        void rdioRelation_Checked(object sender, RoutedEventArgs e)
        {
            if (isViewLoaded)
            {
                gridCalendar.Visibility = Visibility.Hidden;
                gridControl1.Visibility = Visibility.Visible;
                imgPreviousMonth.Visibility = Visibility.Hidden;
                imgNextMonth.Visibility = Visibility.Hidden;
                tblMonth.Visibility = Visibility.Hidden;

                cboYear.HorizontalAlignment = HorizontalAlignment.Left;
                cboYear.Margin = new Thickness(255, 3, 0, 0);
                cboYear.Width = 125;
                
                isCalendarViewChecked = false;
                isListViewChecked = true;

                // The total label's visibility is recorded before the labels are hidden, so
                // rdio_Checked can restore it later.
                wasTotalShown = tblTotalHoliday.Visibility == Visibility.Visible;
                tblTotalHoliday.Visibility = Visibility.Hidden;
                tblColorHoliday.Visibility = Visibility.Hidden;
            }
            isViewLoaded = true;
            
        }

        /// <summary>
        /// Sets only the view flags that are later passed to the UpdateHoliday dialogs.
        /// rdioGrgorian_Checked sets the opposite pair.
        /// </summary>
        void rdioShamsi_Checked(object sender, RoutedEventArgs e)
        {
            isCalendarViewChecked = false;
            isListViewChecked = true;
        }

        void rdioGrgorian_Checked(object sender, RoutedEventArgs e)
        {
            isListViewChecked = false;
            isCalendarViewChecked = true;
        }
    }
}
