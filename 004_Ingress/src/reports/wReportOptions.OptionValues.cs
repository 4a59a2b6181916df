/*
 * This partial window class reads the report options form and turns its control state into the
 * strings and integers that describe a report. It can also turn stored option strings back into
 * option objects, write audit entries, and open the DevExpress export-options dialog. Most
 * selection getters return an empty string for an "all" choice. Otherwise they return a list built
 * from a table or dictionary, with the literal "A_L_L" used in some cases. Tardiness,
 * attendance-summary and health-screening choices are stored as comma-joined "0"/"1" flags, one
 * per check box in collection order. GetTardinessOption and GetHealthScreeningOption parse those
 * strings back and fill in defaults for anything missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native.ExportOptionsControllers;
using DevExpress.Xpf.Printing.Native.Lines;
using System.Data;
using AppLib.lib;
using Ingress.lib;
using DevExpress.Xpf.Editors;
using static DevExpress.Utils.ArrayHelper;
using AppLib.Data.model;
using Newtonsoft.Json;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for wReportOptions.xaml
    /// </summary>
    public partial class wReportOptions : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// The audit trail
        /// </summary>
        /// <param name="sID"></param>
        /// <param name="reportName"></param>
        /// <param name="audit"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        protected void InsertAuditLog(string sID, string reportName, string audit, string from, string to)
        {
            // An audit entry is written only when the value changed; if from and to are equal,
            // nothing is logged.
            if (from != to)
            {
                string sClientIP = "";
                // With a scheduler id, the client label carries that id and the old value is kept.
                // Without one, the old value is blanked, so the entry records only the new value
                // under the plain "LocalHost" label.
                if (sSchedulerID != "")
                {
                    sClientIP = "LocalHost (" + sSchedulerID + ")";
                }
                else
                {
                    from = "";
                    sClientIP = "LocalHost";
                }
                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Report.ToString(), "Report Option", sID, reportName, audit, from, to, sClientIP);
            }
        }

        /// <summary>
        /// This overload also records a child name and uses the same change check and scheduler
        /// labelling as the one above. It writes through WriteAuditTrail_WithChildNoHyphen with an
        /// empty string in the argument after child.
        /// </summary>
        protected void InsertAuditLog(string sID, string reportName, string child, string audit, string from, string to)
        {
            if (from != to)
            {
                string sClientIP = "";
                if (sSchedulerID != "")
                {
                    sClientIP = "LocalHost (" + sSchedulerID + ")";
                }
                else
                {
                    from = ""; 
                    sClientIP = "LocalHost";
                }
                clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.Report.ToString(), "Report Option", sID, reportName, child, "", audit, from, to, sClientIP);
            }
        }

        protected Nullable<bool> Export(object parameter, DevExpress.Xpf.Printing.PrintingSystem ps)
        {
            // A non-null parameter is parsed by its string as an ExportFormat member name, and
            // Enum.Parse throws if that name is unknown. A null parameter falls back to the print
            // preview's default export format on the given printing system.
            ExportFormat format = (parameter != null) ?
                (ExportFormat)Enum.Parse(typeof(ExportFormat), parameter.ToString()) :
                DevExpress.Xpf.Printing.Native.ExportFormatConverter.ToExportFormat(ps.ExportOptions.PrintPreview.DefaultExportFormat);

            ExportOptionsBase opts = GetExportOptions(format, ps);
            // The controller chosen for the options object builds the editable lines for that
            // format, limited to the modes from GetExportModes.
            ExportOptionsControllerBase controller = ExportOptionsControllerBase.GetControllerByOptions(opts);
            // The controller returns lines as a general array, so each one is cast to LineBase
            // before it goes to LinesWindow.SetLines.
            LineBase[] lines = Array.ConvertAll(
                controller.GetExportLines(opts, new LineFactory(), GetExportModes(), new System.Collections.Generic.List<ExportOptionKind>()),
                x => (LineBase)x);
            // If the format has no editable lines, no dialog opens and null is returned; otherwise
            // the result of ShowDialog is passed back.
            if (lines.Length > 0)
            {
                var lw = new LinesWindow();
                lw.WindowStyle = WindowStyle.ToolWindow;
                lw.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                lw.ShowInTaskbar = true;
                // The title takes its format name from the cboExportFormat selection through
                // GetExportFormat, followed by the translated "Export Options" text.
                lw.Title = GetExportFormat() + " - " + clsFuncs.PopulateMultilangual("Export Options");

                if (this != null)
                {
                    // The dialog copies the main window's flow direction, so a right-to-left
                    // layout carries over.
                    lw.FlowDirection = Application.Current.MainWindow.FlowDirection;
                }

                lw.SetLines(lines);
                UiHelper.UpdateElementLanguage(lw);

                return lw.ShowDialog();
            }
            else
                return null;
        }

        internal DevExpress.XtraPrinting.Native.AvailableExportModes GetExportModes()
        {
            // Each of the six DevExpress export-mode enums is listed through
            // GetAvailableExportModes. The statically imported ArrayHelper.ConvertAll casts each
            // result to a typed array for the AvailableExportModes constructor.
            return new DevExpress.XtraPrinting.Native.AvailableExportModes(ConvertAll(GetAvailableExportModes(typeof(RtfExportMode)), ctx => (RtfExportMode)ctx),
                ConvertAll(GetAvailableExportModes(typeof(DocxExportMode)), ctx => (DocxExportMode)ctx),
                ConvertAll(GetAvailableExportModes(typeof(HtmlExportMode)), ctx => (HtmlExportMode)ctx),
                ConvertAll(GetAvailableExportModes(typeof(ImageExportMode)), ctx => (ImageExportMode)ctx),
                ConvertAll(GetAvailableExportModes(typeof(XlsExportMode)), ctx => (XlsExportMode)ctx),
                ConvertAll(GetAvailableExportModes(typeof(XlsxExportMode)), ctx => (XlsxExportMode)ctx));
        }

        protected string GetRunTime()
        {
            // The runtime text is trimmed and then normalised through ProcessDateTimeFormat with
            // its flag set to true.
            return clsFuncs.ProcessDateTimeFormat(txtRuntime.Text.Trim(), true);
        }

        protected string GetStartRun()
        {
            // An empty display text means no start date was picked, so an empty string is
            // returned; otherwise the date is formatted through clsCommon.ToDate.
            if (txtStartRun.DisplayDateTime == "") 
                return "";
            else
                return clsCommon.ToDate(txtStartRun.DateTime);          
        }

        protected string GetUser()
        {
            try
            {
                // When all users are chosen, user and department encode the choice the opposite
                // way. Without user selection, user gives "" and department gives "A_L_L"; with
                // user selection, user gives "A_L_L" and department gives "".
                if (IsAllUser)
                {
                    if (IsUserSelection == false)
                    {
                        return "";
                    }
                    else
                        return "A_L_L";
                }
                else
                {
                    string sUser = string.Empty;
                    foreach (DataRow dr in dtUser.Rows)
                    {
                        // Each row's value in the current-language column is wrapped in pipes and
                        // followed by a comma. For rows Ann and Bob this builds "|Ann|,|Bob|,",
                        // and RemoveLastChar drops the final comma.
                        sUser += "|" + dr[clsFuncs.GetMultiLanguageDataColumn()].ToString() + "|,";
                    }

                    return clsCommon.RemoveLastChar(sUser, 1);
                }
            }
            catch
            {
                // Any exception while reading the user rows yields an empty string, the same value
                // as one of the all-user cases.
                return "";
            }
        }

        protected string GetDepartment()
        {
            try
            {
                // This mirrors GetUser: the all-user branch returns "A_L_L" or "" in the opposite
                // way, and the other branch joins dtUserDept rows in the same pipe-and-comma form.
                if (IsAllUser)
                {
                    if (IsUserSelection == false)
                    {
                        return "A_L_L";
                    }
                    return "";
                }
                else
                {
                    string sDept = string.Empty;
                    foreach (DataRow dr in dtUserDept.Rows)
                    {
                        sDept += "|" + dr[clsFuncs.GetMultiLanguageDataColumn()].ToString() + "|,";
                    }

                    return clsCommon.RemoveLastChar(sDept, 1);
                }
            }
            catch
            {
                return "";
            }
        }

        protected string GetDoor()
        {
            // An empty string stands for all doors; otherwise clsCommon.GetQueryString builds the
            // list from dtDoor.
            if (IsAllDoor == true)
                return "";
            else
                return clsCommon.GetQueryString(dtDoor);
        }

        protected string GetEvent_Controller()
        {
            // Choosing all controller events returns "". Choosing specific ones but ending with an
            // empty list from dicivtDevice returns "A_L_L", so the two cases give different
            // values.
            if (IsAllEvent_Ingressus == true)
                return "";
            else
            {
                var valList = clsCommon.GetQueryString(dicivtDevice);
                if (valList == "")
                {
                    return "A_L_L";
                }
                else
                    return valList;
            }
        }

        protected string GetEvent_Stand()
        {
            if (IsAllEvent_StandAlone == true)
                return "";
            else
            {
                // This uses the same rule as GetEvent_Controller, but for stand-alone devices held
                // in dicisaDevice.
                var valList = clsCommon.GetQueryString(dicisaDevice);
                if (valList == "")
                {
                    return "A_L_L";
                }
                else
                    return valList;
            }
        }

        protected string GetDevice()
        {
            // The device filter is the trimmed sIVTDevice_SN string as it stands, not a list built
            // by GetQueryString.
            if (IsAllDevice == true)
                return "";
            else
                return sIVTDevice_SN.Trim();
        }

        protected string GetZone()
        {
            // Zone, roster, leave type and schedule all follow one pattern: a true "all" flag
            // gives "", otherwise GetQueryString runs over the matching table or dictionary.
            if (bAllZone == true)
                return "";
            else
                return clsCommon.GetQueryString(dictZoneType);
        }

        protected string GetRoster()
        {
            if (bAllRoster)
                return "";
            else
                return clsCommon.GetQueryString(dtRoster);
        }

        protected string GetLeaveType()
        {
            if (bAllLeaveType)
                return "";
            else
                return clsCommon.GetQueryString(dictLeaveType);
        }

        protected string GetSchedule()
        {
            if (bAllSchedule)
                return "";
            else
                return clsCommon.GetQueryString(dtSchedule);
        }

        protected int GetCheckBoxValue(CheckEdit chk)
        {
            // Only an explicit true gives 1, so an unchecked or indeterminate (null) box gives 0.
            if (chk.IsChecked == true)
                return 1;
            else
                return 0;
        }

        protected int GetCheckBoxValue_OriginalClocking(CheckEdit chk)
        {
            var val = 0;

            // The original-clocking box is encoded as 2 rather than 1 when checked, and 0
            // otherwise.
            if (chk.IsChecked == true)
                val = 2;

            return val;
        }

        protected int GetOrderBy()
        {
            // Sort field and direction are stored as raw combo indexes, so their meaning depends
            // on the order of the combo items.
            return cboOrderBy.SelectedIndex;
        }

        protected int GetDirection()
        {
            return cboDirection.SelectedIndex;
        }

        protected string GetTardiness()
        {
            int rptid = 0;
            // The report id is the cboReportName edit value minus one, and a null edit value goes
            // through ToInt as an empty string. Tardiness options are built only when rptid is 19,
            // that is, when the edit value is 20.
            rptid = clsCommon.ToInt((cboReportName.EditValue ?? string.Empty).ToString()) - 1;
            string tardinessOption = string.Empty;

            if(rptid == 19)
            { 
                foreach (CheckEdit chk in tardinessOptionCheckEdits)
                {
                    // Each check box adds one flag in collection order. With seven boxes and only
                    // the first checked, the result is "1,0,0,0,0,0,0" once the trailing comma is
                    // removed.
                    tardinessOption += GetCheckBoxValue(chk)+ ",";
                }

                return clsCommon.RemoveLastChar(tardinessOption, 1);          
            }
            else
            {
                return "";
            }    
        }

        protected bool GetTardinessOption(string opt_tardiness, int startindex)
        {
            // An empty string means every option is on. startindex is a character offset, so in a
            // comma-joined string such as "1,0,1" the flags sit at 0, 2 and 4.
            if (opt_tardiness == "")
                return true;
            else            
                return opt_tardiness.Substring(startindex, 1) == "1" ? true : false;
            
        }

        protected string GetTardinessWithFilter()
        {
            int rptid = 0;
            rptid = clsCommon.ToInt((cboReportName.EditValue ?? string.Empty).ToString()) - 1;
            string tardinessOption = string.Empty;

            if (rptid == 19)
            {
                foreach (CheckEdit chk in tardinessOptionCheckEdits)
                {
                    tardinessOption += GetCheckBoxValue(chk) + ",";
                }

                // Appends the radio value (1 means All), then a comma, then the operator's edit
                // value and the total separated by a space. Unlike GetTardiness, no trailing
                // character is trimmed here.
                tardinessOption += (GetTardinessRadioButtonValue().ToString() + "," + cboOperator.EditValue.ToString() + " " + txtTotal.Text.ToString());

                // With the radio on All, an operator edit value of ">" and a total of 5, the
                // result ends with "1,> 5" after the seven flags, giving nine comma-separated
                // parts.
                return tardinessOption;
            }
            else
            {
                return "";
            }
        }

        protected string[] GetTardinessOptionBySplit(string opt_tardiness)
        {
            // A null or whitespace input gives an empty array, which GetTardinessOption treats as
            // all defaults.
            if (string.IsNullOrWhiteSpace(opt_tardiness))
                return new string[0];
            else
                return  opt_tardiness.Split(',');            
        }

        protected TardinessOptions GetTardinessOption(string[] sArrTardinessOptions)
        {
           
            // The defaults are every category on, the All radio, operator index 0 and total "1";
            // these are returned for an empty array.
            TardinessOptions tardinessopt = new TardinessOptions()
            {
                Absent = true,
                LateIn = true,
                EarlyOut = true,
                ExtendedBreak = true,
                Overtime = true,
                MissPunch = true,
                OnLeave = true,
                RadioButtonAll = true,
                ComboBoxOperatorIndex = 0,
                Total = "1"
            };

            if (sArrTardinessOptions.Length == 0)
                return tardinessopt;

            // The fixed positions are 0 Absent, 1 EarlyOut, 2 ExtendedBreak, 3 LateIn, 4
            // MissPunch, 5 OnLeave and 6 Overtime, and any value other than "0" counts as true. A
            // non-empty array must have at least seven entries.
            tardinessopt.Absent = sArrTardinessOptions[0] == "0" ? false : true;
            tardinessopt.EarlyOut = sArrTardinessOptions[1] == "0" ? false : true;
            tardinessopt.ExtendedBreak = sArrTardinessOptions[2] == "0" ? false : true;
            tardinessopt.LateIn = sArrTardinessOptions[3] == "0" ? false : true;
            tardinessopt.MissPunch = sArrTardinessOptions[4] == "0" ? false : true;
            tardinessopt.OnLeave = sArrTardinessOptions[5] == "0" ? false : true;
            tardinessopt.Overtime = sArrTardinessOptions[6] == "0" ? false : true;

            // The seven-flag form from GetTardiness stops here and leaves the radio, operator and
            // total at their defaults.
            if (sArrTardinessOptions.Length <= 7)
                return tardinessopt;

            int cboOperatorindex = 0;
            // Part 8 holds "operator total" split on a space: ">" maps to 0, "<" to 1, "=" to 2,
            // and anything else stays 0. For "> 5" this gives index 0 with Total "5", and the
            // second token must be present.
            string[] sTotal = sArrTardinessOptions[8].Split(' ');
            if (sTotal[0] == ">")
                cboOperatorindex = 0;
            else if (sTotal[0] == "<")
                cboOperatorindex = 1;
            else if (sTotal[0] == "=")
                cboOperatorindex = 2;

            // Part 7 is the radio flag; "0" means selected items and any other value means All.
            tardinessopt.RadioButtonAll = sArrTardinessOptions[7] == "0" ? false : true;
            tardinessopt.ComboBoxOperatorIndex =cboOperatorindex ;
            tardinessopt.Total = sTotal[1].ToString();

            return tardinessopt;
        }

        protected int GetTardinessRadioButtonValue()
        {
            if (rbAll.IsChecked == true)
                return 1;
            else
                return 0;
        }

        protected string GetHealthScreeningWithFilter()
        {
            // The string starts with the radio value, then one flag per health check box, with the
            // trailing comma removed. With the radio on selected and boxes checked and unchecked,
            // it reads "1,1,0".
            string healthscreeningfilter = GetHealthRadioButtonValue().ToString()+",";
            foreach (CheckEdit chk in healthOptionCheckEdits)
            {
                healthscreeningfilter += GetCheckBoxValue(chk) + ",";
            }

            healthscreeningfilter = healthscreeningfilter.Remove(healthscreeningfilter.Length - 1, 1);

            return healthscreeningfilter;
        }
        protected string[] GetHealthScreeningOptionBySplit(string opt_health_screening)
        {
            if (string.IsNullOrEmpty(opt_health_screening))
            {
                // For empty input the first element is "", which is not "1", so parsing gives
                // RadioButtonAll true with both flags false.
                return new string[] { "", "0", "0" };              
            }
            else
            {
                return opt_health_screening.Split(',');
            }
        }

        protected HealthScreeningOption GetHealthScreeningOption(string[] sArrHealthScreeningOption)
        {
            HealthScreeningOption healthscreeningOption = new HealthScreeningOption()
            {
                RadioButtonAll = true,
                OverTemperatureThreshold = false,
                WithoutMask =false
            };

            // An array with fewer than three parts keeps all the defaults.
            if (sArrHealthScreeningOption.Length < 3)
                return healthscreeningOption;

            // The meaning is inverted here: "1" at part 0 means not All. This matches
            // GetHealthRadioButtonValue, which returns 1 when rbAllH is unchecked.
            healthscreeningOption.RadioButtonAll = sArrHealthScreeningOption[0] == "1" ? false : true;
            healthscreeningOption.OverTemperatureThreshold = sArrHealthScreeningOption[1] == "0" ? false : true;
            healthscreeningOption.WithoutMask = sArrHealthScreeningOption[2] == "0" ? false : true;

            return healthscreeningOption;
        }
        protected int GetHealthRadioButtonValue()
        {
            if (rbAllH.IsChecked == false)  //True: All, Fals: Selected
                return 1;
            else
                return 0;
        }

        protected string GetAttSummaryOption()
        {
            int rptid = 0;
            // Unlike the tardiness getters, the id is not reduced by one, and the summary flags
            // are built only when the edit value is 23.
            rptid = clsCommon.ToInt((cboReportName.EditValue ?? string.Empty).ToString());
            string attSummaryOption = string.Empty;

            if (rptid == 23)
            {
                foreach (CheckEdit chk in attSummaryCheckEdits)
                {
                    attSummaryOption += GetCheckBoxValue(chk) + ",";
                }

                return clsCommon.RemoveLastChar(attSummaryOption, 1);
            }
            else
            {
                return "";
            }
        }

        protected bool GetAttSummaryOption(string opt_att_summary, int startindex)
        {
            // This uses the same rules as the tardiness overload: empty means true, and startindex
            // is a character offset into the comma-joined flags.
            if (opt_att_summary == "")
                return true;
            else
                return opt_att_summary.Substring(startindex, 1) == "1" ? true : false;

        }

        protected string GetExportFormat()
        {
            // The combo index maps to a format label that is also used in the export dialog title.
            // An index outside 0 to 8, such as -1 for no selection, gives "".
            switch(cboExportFormat.SelectedIndex)
            {
                case 0:
                    return "PDF";
                case 1:
                    return "XLS";
                case 2:
                    return "XLSX";
                case 3:
                    return "HTM";
                case 4:
                    return "mht";
                case 5:
                    return "RTF";
                case 6:
                    return "DOCX";
                case 7:
                    return "BMP";
                case 8:
                    return "TIFF";
                default:
                    return "";
            }
        }

        protected string GetExportLanguage()
        {
            // The language name is looked up by the language combo's position through
            // LanguageHelper.
            return LanguageHelper.GetLanguageName(cboLanguage.SelectedIndex);
        }

        protected string GetYesNoDesc(int index)
        {
            // A stored 1 gives the localised Yes and 0 gives No; any other value gives an empty
            // string.
            if (index == 1)
            {
                return clsLanguage.YesNo_Yes;
            }
            else if (index == 0)
            {
                return clsLanguage.YesNo_No;
            }
            else
                return "";
        }

        protected string GetYesNoDesc(CheckEdit chk)
        {
            // Only an explicit true gives Yes, so a null (indeterminate) box is described as No.
            if (chk.IsChecked == true)
            {
                return clsLanguage.YesNo_Yes;
            }
            else
            {
                return clsLanguage.YesNo_No;
            }
        }
    }
}
