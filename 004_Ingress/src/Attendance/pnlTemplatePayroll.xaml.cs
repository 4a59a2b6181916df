/*
 * Shows and edits one payroll export template in a panel. ShowPanel or ShowPanelByDoubleClick sets
 * the template id and calls Process_GetData. Process_GetData reads the template's name and payroll
 * settings through clsSQL, splits their delimited strings into combo indexes, check boxes, radio
 * buttons and two grids, and keeps the loaded values in the public old* fields. Output goes either
 * to a text-file folder or to a folder holding UBSA.dbf, whose companies Call_GetCompany loads.
 * EnabledController switches the controls between view and edit state, and rdb_Checked and
 * OutputPath follow whichever of rdTextFile and rdUBS is checked.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Grid;
using AppLib.IngressLib;
using System.Collections.Generic;
using System.Windows;
using Ingress.Resources;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlTemplatePayroll.xaml
    /// </summary>
    public partial class pnlTemplatePayroll : UserControl
    {
        /// <summary>
        /// isFirst is raised around InitializeComponent so rdb_Checked returns at once for Checked
        /// events raised while the XAML builds the controls. It is lowered afterwards so later
        /// clicks are handled.
        /// </summary>
        public pnlTemplatePayroll()
        {
            isFirst = true;
            InitializeComponent();
            isFirst = false;
        }
        /// <summary>
        /// Items for the daytype column of gridControl1, built in InitialDayTypeOT: a blank entry,
        /// then UID and EMPID, each with its localized label in fDayType and its code in sDayType.
        /// </summary>
        List<DayType> dtDayType;
        /// <summary>
        /// One list of a blank entry and "1" to "7", shared by all eight work and overtime combos,
        /// so a combo's SelectedIndex equals the digit it shows and index 0 is the blank.
        /// </summary>
        List<DayType> dtDayTypeOT;
        /// <summary>
        /// Companies read from UBSA.dbf by Call_GetCompany; a new list replaces the old one on each
        /// call, so companies from a previous folder do not linger.
        /// </summary>
        List<DayType> dtDayTypeUBS;

        public DataTable dtUser;

        private bool IsSavecomplete = true;
        /// <summary>
        /// Current edit state. It is flipped by EnabledController() and read by rdb_Checked to
        /// decide whether the path buttons and company combo become clickable.
        /// </summary>
        private bool IsEnabled = false;
        /// <summary>
        /// Language code last applied to the captions and combo lists. Process_GetData rebuilds
        /// them only when SystemSettings.LanguageCode differs from this value.
        /// </summary>
        private string strCurrLanguage = string.Empty;

        /// <summary>
        /// Template whose settings are shown. ShowPanel or ShowPanelByDoubleClick sets it before
        /// Process_GetData uses it in every query.
        /// </summary>
        public int lstrTemplateID = 0;
        /// <summary>
        /// Text-file target joined in Process_GetData from the template's directory and filename
        /// plus ".txt", e.g. "D:\Out" and "pay" give "D:\Out\pay.txt".
        /// </summary>
        public string sTargetID = string.Empty;

        /// <summary>
        /// The old* fields keep each setting as read from the database, before any edit on screen.
        /// </summary>
        public string oldname = string.Empty;
        public string oldpath = string.Empty;
        public string oldcompany = string.Empty;
        public string oldselectedfields = string.Empty;
        public string oldempno = string.Empty;
        public string oldoptions = string.Empty;
        public string oldwot = string.Empty;
        public string sUid_old = string.Empty;
        public string sEmployeeID_old = string.Empty;

        /// <summary>
        /// Leave string exactly as read, before Process_GetData strips pairs whose leave id no
        /// longer exists; the two are compared to decide whether to write back.
        /// </summary>
        public string sLeaveType_old = string.Empty;
        public string sShortHour_old = string.Empty;
        public string sLateInEarlyOut_old = string.Empty;
        public string sExportPayrollTo_old = string.Empty;

        public DateTime olddtstart;
        public DateTime olddtend;


        bool isFirst = false;
        /// <summary>
        /// The Tag of the selected item in winTemplate is an object array whose first element is
        /// the template id. The txtWorkHour mask is chosen from SystemSettings.HourFormat before
        /// loading.
        /// </summary>
        public void ShowPanel()
        {
            lstrTemplateID = clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
            if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal) txtWorkHour.Mask = "\\[0-9]{0,2}\\:[0-9]{2}"; else txtWorkHour.Mask = "\\[0-9]{0,2}\\.[0-9]{2}";
            Process_GetData();
        }

        /// <summary>
        /// Takes the id straight from the caller and, unlike ShowPanel, leaves the txtWorkHour mask
        /// as it was.
        /// </summary>
        public void ShowPanelByDoubleClick(int idTemplate)
        {
            lstrTemplateID = idTemplate;
            Process_GetData();
        }

        /// <summary>
        /// Fills every control for lstrTemplateID in a fixed order: captions and lists when the
        /// language changed, then the name row, then the payroll row, then the grids. Failures
        /// anywhere are logged, and controls filled before the failure keep their values.
        /// </summary>
        private void Process_GetData()
        {
            // Rows for gridControl1: a running number from 1, the day code and its day type, taken
            // from the export_ot string.
            System.Data.DataTable dtgrid = new System.Data.DataTable();
            dtgrid.Columns.Add("id", typeof(int));
            dtgrid.Columns.Add("daycode", typeof(string));
            dtgrid.Columns.Add("daytype", typeof(int));

            DataRow dr;

            // Rows for grdLeave: leave id, leave name and the Modifier the saved string assigns to
            // it.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("LeaveType", typeof(string));
            dt.Columns.Add("Modifier", typeof(string));
            DataRow dro;
            DateTime dtstart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DateTime dtend = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddDays(-1);


            string gta = string.Empty;
            string gtb = string.Empty;
            string gtc = string.Empty;
            string gtd = string.Empty;
            string gta1 = string.Empty;
            string gtb1 = string.Empty;
            string meal = "false";
            string shift = "false";
            string userid = string.Empty;
            string employeeid = string.Empty;

            string exportpayroll = string.Empty;
            string late = string.Empty;
            string half = string.Empty;
            string options = string.Empty;

            try
            {
                // Order matters here: Call_Multilingual writes placeholder text into txtPathUBS
                // and txtPathTXT, and the load below then overwrites both.
                if (strCurrLanguage != SystemSettings.LanguageCode)
                {

                    Call_Multilingual();
                    InitialDayTypeOT();

                    strCurrLanguage = SystemSettings.LanguageCode;
                }

                // Name, last update and target file come from the NAME query. With no row, these
                // controls keep the previous template's values.
                using (System.Data.DataTable dtt = clsSQL.ExportAttn_Template_Get(lstrTemplateID.ToString(), "NAME"))
                {
                    if (dtt != null)
                    {
                        if (dtt.Rows.Count > 0)
                        {
                            oldname = dtt.Rows[0]["attn_template_name"].ToString();
                            txtName.Text = oldname;

                            txtLastUpdate.Text = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dtt.Rows[0]["last_update_date"].ToString()), dtt.Rows[0]["last_update_id"].ToString(), true, true);

                            sTargetID = dtt.Rows[0]["directory"].ToString() + @"\" + dtt.Rows[0]["filename"].ToString() + ".txt";
                        }
                    }
                }

                // Only the first payroll row is read. With no row, every local keeps its default:
                // empty strings, and "false" for meal and shift, which leaves those boxes
                // unticked.
                using (System.Data.DataTable dtd = clsSQL.ExportAttn_Payroll_Get(lstrTemplateID.ToString()))
                {
                    if (dtd.Rows.Count > 0)
                    {
                        gta = dtd.Rows[0]["path"].ToString();
                        gtb = dtd.Rows[0]["company"].ToString();
                        gtc = dtd.Rows[0]["selected_fields"].ToString();
                        gta1 = dtd.Rows[0]["sum"].ToString();
                        meal = dtd.Rows[0]["meal"].ToString();
                        shift = dtd.Rows[0]["part_shift"].ToString();
                        gtd = dtd.Rows[0]["export_ot"].ToString();
                        userid = dtd.Rows[0]["USERID"].ToString();
                        employeeid = dtd.Rows[0]["EMPLOYEEID"].ToString();
                        gtb1 = dtd.Rows[0]["export_leave"].ToString();
                        half = dtd.Rows[0]["half_pm"].ToString();
                        late = dtd.Rows[0]["late_early"].ToString();
                        exportpayroll = dtd.Rows[0]["EXPORTPAYROLLTO"].ToString();
                        options = dtd.Rows[0]["options"].ToString();
                    }
                }
                oldpath = gta;

                // Text-file mode is chosen when options is "UBSA", or when options, company and
                // path are all empty, as with no payroll row. An empty path is then shown as
                // "Default".
                if (options.Equals("UBSA") || (string.IsNullOrEmpty(options) && string.IsNullOrEmpty(gtb) && string.IsNullOrEmpty(gta)))
                {

                    if (string.IsNullOrEmpty(gta))
                        gta = "Default";
                    txtPathTXT.Text = gta;
                    txtPathUBS.Text = "";
                    rdTextFile.IsChecked = true;
                    oldcompany = "";
                    cboCompany.EditValue = "";
                }
                else
                {
                    // Otherwise UBS mode: the saved path is the folder that holds UBSA.dbf.
                    txtPathUBS.Text = gta;
                    txtPathTXT.Text = "";
                    rdUBS.IsChecked = true;
                    if (!string.IsNullOrEmpty(gta))
                    {
                        // Call_GetCompany reads txtPathUBS, so the path must be assigned first. It
                        // preselects the first company, and the saved company code then overrides
                        // that choice.
                        Call_GetCompany();
                        oldcompany = gtb;
                        cboCompany.EditValue =gtb;
                    }
                    else
                    {
                        oldcompany = "";
                        cboCompany.EditValue = "";
                    }

                }
                oldselectedfields = gtc;
                // selected_fields holds eight comma-separated indexes in the order workday,
                // holiday, restday and offday, each as work then overtime. E.g. "1,2,0,0,3,3,0,0"
                // puts cboWWork on "1", cboWOT on "2" and cboHWork on the blank.
                string[] dr1 = gtc.Split(',');
                cboWWork.SelectedIndex = clsCommon.ToInt(dr1[0]);
                cboWOT.SelectedIndex = clsCommon.ToInt(dr1[1]);
                cboHWork.SelectedIndex = clsCommon.ToInt(dr1[2]);
                cboHOT.SelectedIndex = clsCommon.ToInt(dr1[3]);
                cboRWork.SelectedIndex = clsCommon.ToInt(dr1[4]);
                cboROT.SelectedIndex = clsCommon.ToInt(dr1[5]);
                cboOWork.SelectedIndex = clsCommon.ToInt(dr1[6]);
                cboOOT.SelectedIndex = clsCommon.ToInt(dr1[7]);
                
                sUid_old = userid;
                // Saved codes are matched literally: "UID" ticks rdbUserID and "EMPID" ticks
                // rdbEmploymentID. Any other value leaves both unticked until the default below.
                rdbUserID.IsChecked = userid == "UID" ? true : false;
                sEmployeeID_old = employeeid;
                rdbEmploymentID.IsChecked = employeeid == "EMPID" ? true : false;

                sShortHour_old = half;
                chkShortHour.IsChecked = half == "1" ? true : false;
                sLateInEarlyOut_old = late;
                chkLateInEarlyOut.IsChecked = late == "1" ? true : false; ;
                sExportPayrollTo_old = exportpayroll;
                // EXPORTPAYROLLTO "UBSB" selects rdb1 and "UBSA" selects rdb2.
                rdb1.IsChecked = exportpayroll == "UBSB" ? true : false;
                rdb2.IsChecked = exportpayroll == "UBSA" ? true : false;
                // When the saved values match neither choice, rdb2 and rdbUserID become the
                // defaults shown.
                if (rdb1.IsChecked == false && rdb2.IsChecked == false) rdb2.IsChecked = true;
                if (rdbUserID.IsChecked == false && rdbEmploymentID.IsChecked == false) rdbUserID.IsChecked = true;

                chkMealAllowance.IsChecked = meal == "1" ? true : false;
                chkShiftAllowance.IsChecked = shift == "1" ? true : false;
                // Snapshot joined in a fixed order: sum, meal, shift, half, late, export target
                // and options, e.g. "8.00|1|0|0|1|UBSA|UBSA". It uses the sum as stored, before
                // the decimal conversion below.
                oldoptions = gta1 + "|" + meal + "|" + shift + "|" + half + "|" + late + "|" + exportpayroll + "|" + options;
                // With the decimal hour format, the stored sum passes through ConvertHMToHH before
                // it is displayed.
                if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal) gta1 = clsFuncs.ConvertHMToHH(gta1);
                txtWorkHour.Text = gta1;
                // export_ot holds '|'-separated "daycode,daytype" entries. E.g. "A,1|B,2" yields
                // rows (1,"A",1) and (2,"B",2).
                string[] dt1 = gtd.Split('|');
                int lngct = 1;
                foreach (string sitem in dt1)
                {
                    string[] dow = sitem.Split(',');
                    dr = dtgrid.NewRow();
                    dr[0] = lngct;
                    dr[1] = dow[0];
                    dr[2] = clsCommon.ToInt(dow[1]);
                    dtgrid.Rows.Add(dr);
                    lngct++;
                }
                gridControl1.ItemsSource = dtgrid;
                (gridControl1.Columns["daytype"].EditSettings as DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings).ItemsSource = dtDayType;

                int status = 0;
                int lngCol = 0;
                int lngLen = 0;

                // The leave grid gets a first row with Id 0 and the "Multilingual34" text, then
                // one row per leave type in the order LeaveType_Get returns them. Modifier starts
                // empty on every row.
                System.Data.DataTable dtLeaveType = clsSQL.LeaveType_Get();
                try
                {
                    dro = dt.NewRow();
                    dro[0] = 0;
                    dro[1] = "Multilingual34";
                    dt.Rows.Add(dro);

                    if (dtLeaveType != null)
                    {
                        if (dtLeaveType.Rows.Count > 0)
                        {
                            int row_count = dtLeaveType.Rows.Count;
                            for (int i = 0; i < row_count; i++)
                            {
                                dro = dt.NewRow();
                                dro[0] = dtLeaveType.Rows[i]["ID"].ToString();
                                dro[1] = dtLeaveType.Rows[i]["Name"].ToString();

                                dt.Rows.Add(dro);
                            }
                        }
                    }
                }
                finally
                {
                    // The source table is disposed once its rows are copied into dt.
                    dtLeaveType?.Dispose();
                }

                grdLeave.ItemsSource = dt;

                char[] delimiterChars = { '|' };
                char[] spliter = { ',' };

                sLeaveType_old = gtb1;
                // export_leave holds '|'-separated "leaveId,modifier" pairs.
                string[] arrdtLeaveType = gtb1.Split(delimiterChars);

                // A second copy of the leave types, used only to check whether a saved id still
                // exists.
                System.Data.DataTable dtgrid2 = clsSQL.LeaveType_Get();

                // status is a cursor into grdLeave that only moves forward, and every lookup reads
                // row status rather than i. For each saved pair, rows are passed over until one
                // has the same Id. That row's Modifier is set and the cursor moves past it. E.g.
                // grid Ids 0,3,5 and "3,X|5,Y": row 0 is passed over, row 1 gets X, row 2 gets Y.
                foreach (string sChild in arrdtLeaveType)
                {
                    string[] arrdtchild = sChild.Split(spliter);
                    for (int i = status; i < this.grdLeave.VisibleRowCount; i++)
                    {

                        if (arrdtchild != null)
                        {
                            if (this.grdLeave.GetCellValue(status, "Id").ToString() == arrdtchild[0].ToString())
                            {
                                grdLeave.SetCellValue(status, "Modifier", arrdtchild[1].ToString());
                                arrdtchild = null;

                                status = status + 1;
                                break;
                            }
                            else
                            {
                                if (arrdtchild[0].ToString() != "")
                                {
                                    DataRow[] foundRows;
                                    foundRows = dtgrid2.Select("id=" + arrdtchild[0].ToString() + "");

                                    // An id missing from the leave types is cut out of gtb1,
                                    // together with the '|' before it, and the cursor stays where
                                    // it is.
                                    if (foundRows.Length == 0)
                                    {
                                        if (gtb1.Contains(sChild))
                                        {
                                            // Padding with '|' makes the match whole-entry. E.g.
                                            // gtb1 "1,A|9,B" with 9 unknown: "|1,A|9,B|" finds
                                            // "|9,B|" at 4, and Remove(3, 4) drops "|9,B", leaving
                                            // "1,A".
                                            lngCol = ("|" + gtb1 + "|").IndexOf("|" + sChild + "|", 0, StringComparison.Ordinal);
                                            lngLen = sChild.Length;
                                            gtb1 = gtb1.Remove(lngCol - 1, lngLen + 1);

                                            arrdtchild = null;

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        status = status + 1;
                    }
                }
                // Only a stripped string is written back, so the stored template no longer lists
                // leave types that were deleted.
                if (sLeaveType_old != gtb1)
                {
                    AppLib.Data.UbsPayroll.ExportAttn_UBSPayroll_UpdateSingleRecord(lstrTemplateID.ToString(), "LEAVETYPE", gtb1);
                }

                // Redraws grdLeave so the Modifier values set through SetCellValue appear.
                grdLeave.RefreshData();
            }
            catch (Exception err)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlTemplatePayroll:Process_GetData", "1025", err.ToString());
            }
        }
        /// <summary>
        /// Sets captions from PopulateMultilangual keys. The four day-type labels come from
        /// MainWindow's shared texts, tblHR2 to tblHR4 share one key, and tblHR5 and tblHR6 share
        /// another.
        /// </summary>
        private void Call_Multilingual()
        {
            this.groupBox.Header = AppLib.lib.clsFuncs.PopulateMultilangual("l0165");


            this.dXTabItem1.Header = AppLib.lib.clsFuncs.PopulateMultilangual("l0167").Convert_Double_Undersore();
            this.dXTabItem2.Header = AppLib.lib.clsFuncs.PopulateMultilangual("l0357").Convert_Double_Undersore();
            this.dXTabItem3.Header = AppLib.lib.clsFuncs.PopulateMultilangual("l0361").Convert_Double_Undersore();

            
            this.lblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("l0162");
            this.lblLastUpdate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("l0169") ;
            this.txtPathUBS.Text = AppLib.lib.clsFuncs.PopulateMultilangual("l0301");
            // Placeholder text for the text-file path, prefixed with "C:\".
            this.txtPathTXT.Text = "C:\\" + AppLib.lib.clsFuncs.PopulateMultilangual("l0174");
            this.btnPathUBS.Content = AppLib.lib.clsFuncs.PopulateMultilangual("l0175");
            this.btnPathTXT.Content = AppLib.lib.clsFuncs.PopulateMultilangual("l0175");
            this.tblCompany.Text = AppLib.lib.clsFuncs.PopulateMultilangual("l0315");
            this.rdUBS.Content = "Export to " + AppLib.lib.clsFuncs.PopulateMultilangual("l0191")  ;
            this.rdTextFile.Content = AppLib.lib.clsFuncs.PopulateMultilangual("l0172")  ;
            this.tblWDay.Text = MainWindow.gContentWorkday;
            this.tblHDay.Text = MainWindow.gContentHoliday;
            this.tblRDay.Text = MainWindow.gContentRestday;
            this.tblODay.Text = MainWindow.gContentOffday;

            this.tblWork.Text = AppLib.lib.clsFuncs.PopulateMultilangual("l0176") ;
            this.tblOvertime.Text = AppLib.lib.clsFuncs.PopulateMultilangual("l0177");
            this.tblDW.Text = "& " + AppLib.lib.clsFuncs.PopulateMultilangual("l0178");
            this.tblHR1.Text = "& " + AppLib.lib.clsFuncs.PopulateMultilangual("l0179");
            this.tblHR2.Text = "& " + AppLib.lib.clsFuncs.PopulateMultilangual("l0180").Replace("__", "_"); ;
            this.tblHR3.Text = "& " + AppLib.lib.clsFuncs.PopulateMultilangual("l0180").Replace("__", "_");
            this.tblHR4.Text = "& " + AppLib.lib.clsFuncs.PopulateMultilangual("l0180").Replace("__", "_");
            this.tblHR5.Text = "& " + AppLib.lib.clsFuncs.PopulateMultilangual("l0181");
            this.tblHR6.Text = "& " + AppLib.lib.clsFuncs.PopulateMultilangual("l0181");

            this.tblID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("l0182");
            this.tblUserID.Text = AppLib.lib.clsFuncs.PopulateMultilangual("l0183");
            this.tblEmploymentID.Text= AppLib.lib.clsFuncs.PopulateMultilangual("l0184");

            this.tblWorkHour.Text= AppLib.lib.clsFuncs.PopulateMultilangual("l0185");
            this.tblShiftAllowance.Text= AppLib.lib.clsFuncs.PopulateMultilangual("l0252");
            this.tblMealAllowance.Text= AppLib.lib.clsFuncs.PopulateMultilangual("l0255");
            this.tblShortHour.Text= AppLib.lib.clsFuncs.PopulateMultilangual("l0273");
            this.tblLateInEarlyOut.Text= AppLib.lib.clsFuncs.PopulateMultilangual("l0280");

            this.grcID.Header = AppLib.lib.clsFuncs.PopulateMultilangual("l0236");
            this.grcType.Header= AppLib.lib.clsFuncs.PopulateMultilangual("l0186");
            this.grcHour.Header = AppLib.lib.clsFuncs.PopulateMultilangual("l0185") + "  ";
            this.grcLeave.Header= AppLib.lib.clsFuncs.PopulateMultilangual("l0236");
            this.grcEarning.Header= AppLib.lib.clsFuncs.PopulateMultilangual("l0187") ;

            this.tblExportType.Text= AppLib.lib.clsFuncs.PopulateMultilangual("l0335");
            this.rdb1.Content= AppLib.lib.clsFuncs.PopulateMultilangual("l0336");
            this.rdb2.Content= AppLib.lib.clsFuncs.PopulateMultilangual("l0337");

        }

        /// <summary>
        /// Builds both item lists and binds the shared digit list to the eight work and overtime
        /// combos, with sDayType shown and fDayType as value. Process_GetData calls this only after
        /// a language change, so the lists are rebuilt with the new labels.
        /// </summary>
        private void InitialDayTypeOT()
        {
            try
            {
                dtDayTypeOT = new List<DayType>();
                dtDayTypeOT.Add(new DayType() { fDayType = "", sDayType = "" });
                dtDayTypeOT.Add(new DayType() { fDayType = "1", sDayType = "1" });
                dtDayTypeOT.Add(new DayType() { fDayType = "2", sDayType = "2" });
                dtDayTypeOT.Add(new DayType() { fDayType = "3", sDayType = "3" });
                dtDayTypeOT.Add(new DayType() { fDayType = "4", sDayType = "4" });
                dtDayTypeOT.Add(new DayType() { fDayType = "5", sDayType = "5" });
                dtDayTypeOT.Add(new DayType() { fDayType = "6", sDayType = "6" });
                dtDayTypeOT.Add(new DayType() { fDayType = "7", sDayType = "7" });

                cboWOT.ItemsSource = dtDayTypeOT;
                cboWOT.DisplayMember = "sDayType";
                cboWOT.ValueMember = "fDayType";

                cboHOT.ItemsSource = dtDayTypeOT;
                cboHOT.DisplayMember = "sDayType";
                cboHOT.ValueMember = "fDayType";

                cboROT.ItemsSource = dtDayTypeOT;
                cboROT.DisplayMember = "sDayType";
                cboROT.ValueMember = "fDayType";

                cboOOT.ItemsSource = dtDayTypeOT;
                cboOOT.DisplayMember = "sDayType";
                cboOOT.ValueMember = "fDayType";

                cboWWork.ItemsSource = dtDayTypeOT;
                cboWWork.DisplayMember = "sDayType";
                cboWWork.ValueMember = "fDayType";

                cboHWork.ItemsSource = dtDayTypeOT;
                cboHWork.DisplayMember = "sDayType";
                cboHWork.ValueMember = "fDayType";

                cboRWork.ItemsSource = dtDayTypeOT;
                cboRWork.DisplayMember = "sDayType";
                cboRWork.ValueMember = "fDayType";

                cboOWork.ItemsSource = dtDayTypeOT;
                cboOWork.DisplayMember = "sDayType";
                cboOWork.ValueMember = "fDayType";


                dtDayType = new List<DayType>();
                dtDayType.Add(new DayType() { fDayType = "", sDayType = "" });
                // The localized label is the value and the code is the display text, so the grid
                // column shows "UID" or "EMPID".
                dtDayType.Add(new DayType() { fDayType = AppLib.lib.clsFuncs.PopulateMultilangual("l0183"), sDayType = "UID" });
                dtDayType.Add(new DayType() { fDayType = AppLib.lib.clsFuncs.PopulateMultilangual("l0184"), sDayType = "EMPID" });
            }
            catch (Exception err)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UIENGINE.pnlTemplatePayroll.cs :InitialDayTypeOT", "1026", err.ToString());
            }
        }
        /// <summary>
        /// Companies come from the UBSA.dbf table in the chosen database folder, each INTERFACE value
        /// paired with its DESCRIP text; the first company is preselected when any exist.
        /// </summary>
        private void Call_GetCompany()
        {
            try
            {
                // The table path joins the trimmed txtPathUBS text with "\UBSA.dbf". A null or
                // empty table leaves the combo with an empty list and nothing preselected.
                string access = "UBSA.dbf";
                string gtf = txtPathUBS.Text.Trim();

                dtDayTypeUBS = new List<DayType>();
                using (System.Data.DataTable dt = AppLib.lib.clsCommon.DBFDataTable(gtf + @"\" + access))
                {
                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // INTERFACE is the value stored as the company and DESCRIP is the
                                // text shown.
                                dtDayTypeUBS.Add(new DayType() { fDayType = dr["INTERFACE"].ToString(), sDayType = dr["DESCRIP"].ToString() });
                            }
                        }
                    }
                }

                cboCompany.ItemsSource = dtDayTypeUBS;
                cboCompany.DisplayMember = "sDayType";
                cboCompany.ValueMember = "fDayType";
                if (dtDayTypeUBS.Count > 0) cboCompany.SelectedIndex = 0;
            }
            catch (Exception err)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTemplatePayroll:Call_GetCompany", "1027", err.ToString());
            }
        }

        /// <summary>
        /// Toggles between view and edit state and mirrors the new state in
        /// SystemSettings.IsEditState.
        /// </summary>
        public void EnabledController()
        {
            if (IsEnabled)
            {
                EnabledController(false);
                IsEnabled = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                IsEnabled = true;
                SystemSettings.IsEditState = true;
            }

        }
        /// <summary>
        /// Sets every editable control to isEnabled. The path buttons and company combo are enabled
        /// only for the output mode currently checked, so view state disables all of them.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            this.txtName.IsEnabled = isEnabled;
            this.rdTextFile.IsEnabled = isEnabled;
            this.rdUBS.IsEnabled = isEnabled;
            this.btnPathTXT.IsEnabled = rdTextFile.IsChecked == true && isEnabled;
            this.btnPathUBS.IsEnabled = rdUBS.IsChecked == true && isEnabled;
            this.cboCompany.IsEnabled = rdUBS.IsChecked == true && isEnabled;


            IsEnabled = isEnabled;

            cboWWork.IsEnabled = isEnabled;
            cboWOT.IsEnabled = isEnabled;
            cboHWork.IsEnabled = isEnabled;
            cboHOT.IsEnabled = isEnabled;
            cboRWork.IsEnabled = isEnabled;
            cboROT.IsEnabled = isEnabled;
            cboOWork.IsEnabled = isEnabled;
            cboOOT.IsEnabled = isEnabled;
            rdbUserID.IsEnabled = isEnabled;
            rdbEmploymentID.IsEnabled = isEnabled;

            txtWorkHour.IsEnabled = isEnabled;
            chkShiftAllowance.IsEnabled = isEnabled;
            chkMealAllowance.IsEnabled = isEnabled;
            chkShortHour.IsEnabled = isEnabled;
            chkLateInEarlyOut.IsEnabled = isEnabled;

            // The type, hour and earning grid columns become editable only in edit state.
            grcType.AllowEditing = isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            grcHour.AllowEditing = isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            grcEarning.AllowEditing = isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

            rdb1.IsEnabled = isEnabled;
            rdb2.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Lets the user pick the output folder for whichever mode is checked. A cancelled dialog
        /// changes nothing.
        /// </summary>
        private void Add_DefaultOutput_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string strFolder = string.Empty;
            try
            {
                FolderSelectDialog objFolderDialog = new FolderSelectDialog();
                // C:\File is created on every click before the dialog opens, and the dialog starts
                // at C:\.
                Directory.CreateDirectory("C:\\File");
                objFolderDialog.InitialDirectory = @"C:\";
                if (objFolderDialog.ShowDialog(IntPtr.Zero))
                {
                    strFolder = objFolderDialog.FileName;

                    if (rdTextFile.IsChecked.Value)
                    {
                        // Text mode stores the folder with a trailing backslash, both as text and
                        // as tooltip.
                        txtPathTXT.Text = strFolder + @"\";
                        txtPathTXT.ToolTip = strFolder + @"\";
                    }
                    else
                    {
                        // A UBS folder must contain UBSA.dbf. Otherwise a message is shown, the
                        // path is cleared and the company list is left as it was.
                        if (!File.Exists(strFolder + @"\UBSA.dbf"))
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("l0296"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            txtPathUBS.Text = "";
                            return;
                        }

                        txtPathUBS.Text = strFolder;
                        Call_GetCompany();
                    }
                }

            }
            catch (Exception err)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "pnlTemplatePayroll:Add_DefaultOutput_Click", "1028", err.ToString());
            }
        }

        /// <summary>
        /// Whenever this runs with the box ticked, it clears the tick again.
        /// </summary>
        private void chkLateInEarlyOut_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (chkLateInEarlyOut.IsChecked == true) chkLateInEarlyOut.IsChecked = false;
        }

        /// <summary>
        /// Same pattern as chkLateInEarlyOut_Checked: a tick is cleared as soon as this runs.
        /// </summary>
        private void chkShortHour_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (chkShortHour.IsChecked == true) chkShortHour.IsChecked = false;
        }

        /// <summary>
        /// Shared Checked handler that enables the path button and company combo for the chosen
        /// mode, and only while IsEnabled is set. Any radio button other than rdTextFile is treated
        /// as the UBS choice.
        /// </summary>
        private void rdb_Checked(object sender, System.Windows.RoutedEventArgs e)
        {

            RadioButton rdb = e.Source as RadioButton;
            // Events raised during InitializeComponent stop here, before any control that has not
            // been created yet is touched.
            if (isFirst) return;

            if (rdb.Name.Equals("rdTextFile"))
            {
                if (IsEnabled)
                {
                    btnPathUBS.IsEnabled = false;
                    this.cboCompany.IsEnabled = false;
                    btnPathTXT.IsEnabled = true;
                }
                else
                {
                    btnPathUBS.IsEnabled = false;
                    this.cboCompany.IsEnabled = false;
                    btnPathTXT.IsEnabled = false;
                }
            }
            else
            {
                if (IsEnabled)
                {
                    btnPathUBS.IsEnabled = true;
                    this.cboCompany.IsEnabled = true;
                    btnPathTXT.IsEnabled = false;
                }
                else
                {
                    btnPathUBS.IsEnabled = false;
                    this.cboCompany.IsEnabled = false;
                    btnPathTXT.IsEnabled = false;
                }
            }

        }

        /// <summary>
        /// Returns the trimmed path of the checked mode: the text-file folder when rdTextFile is
        /// checked, otherwise the UBS folder.
        /// </summary>
        public string OutputPath
        {
            get
            {
                if (this.rdTextFile.IsChecked.Value)
                {
                    return this.txtPathTXT.Text.Trim();
                }
                else
                {
                    return this.txtPathUBS.Text.Trim();
                }
            }
        }
    }
}
