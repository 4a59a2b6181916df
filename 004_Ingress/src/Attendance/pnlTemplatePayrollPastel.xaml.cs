/*
 * Shows one stored export template by its ID and lets the user edit it. ShowPanel reads the ID
 * from the Tag of winTemplate.mySelectedItem, and ShowPanelByDoubleClick takes the ID directly;
 * both then call LoadData. LoadData rebuilds the labels if the system language has changed, then
 * reads the template's header row and a second row of settings. It writes each value into its
 * control and into the matching _old field. EnabledController switches all editable controls at
 * once, and btnPath_Click picks the path through a save dialog; both handlers log errors instead
 * of throwing them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data;
using System.Data;
using Microsoft.Win32;
using DevExpress.Xpf.Editors;
using AppLib.model;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlTemplatePayrollPastel.xaml
    /// </summary>
    public partial class pnlTemplatePayrollPastel : UserControl
    {
        /// <summary>
        /// Language code the labels were last built for. It starts empty, so the first LoadData
        /// call rebuilds the labels whenever SystemSettings.LanguageCode is not empty.
        /// </summary>
        private string sLanguageCode;

        #region fields
        /// <summary>
        /// Template being shown. Both ShowPanel methods set it before LoadData runs, and both
        /// queries receive it as a string.
        /// </summary>
        public int lstrTemplateID;

        /// <summary>
        /// Built by LoadData from two header-row columns joined with text taken from StringTable.
        /// </summary>
        public string sTargetID;

        /// <summary>
        /// This and the other _old fields keep the values as loaded. Each one is assigned in the
        /// same statement as its control, so it matches the screen right after a load.
        /// </summary>
        public string sName_old;

        public string sPath_old;

        public string sID_old;

        public string sHourFormat_old;

        public string sWd_old;

        public string sWdo_old;

        public string sWddo_old;

        public string sHd_old;

        public string sHdo_old;

        public string sHddo_old;

        public string sRd_old;

        public string sRdo_old;

        public string sRddo_old;

        public string sOd_old;

        public string sOdo_old;

        public string sOddo_old;

        /// <summary>
        /// Mirrors the last argument passed to EnabledController.
        /// </summary>
        private bool bEditable;

        private bool bChanged;

        #endregion

        #region Constructor
        /// <summary>
        /// Every string field starts as empty rather than null, so a panel that has never loaded
        /// holds no null text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public pnlTemplatePayrollPastel()
        {
            this.sLanguageCode = string.Empty;
            this.bEditable = false;
            this.bChanged = false;
            this.lstrTemplateID = 0;
            this.sTargetID = string.Empty;
            this.sName_old = string.Empty;
            this.sPath_old = string.Empty;
            this.sID_old = string.Empty;
            this.sHourFormat_old = string.Empty;
            this.sWd_old = string.Empty;
            this.sWdo_old = string.Empty;
            this.sWddo_old = string.Empty;
            this.sHd_old = string.Empty;
            this.sHdo_old = string.Empty;
            this.sHddo_old = string.Empty;
            this.sRd_old = string.Empty;
            this.sRdo_old = string.Empty;
            this.sRddo_old = string.Empty;
            this.sOd_old = string.Empty;
            this.sOdo_old = string.Empty;
            this.sOddo_old = string.Empty;

            // Creates the named controls, which must exist before any method below runs.
            InitializeComponent();
        }
        #endregion

        #region Methods
        /// <summary>
        /// The selected item's Tag must be an object array whose first element holds the ID. A null
        /// item or a different Tag type throws here, outside LoadData's try block, so the exception
        /// reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowPanel()
        {
            this.lstrTemplateID = clsCommon.ToInt(((object[])winTemplate.mySelectedItem.Tag)[0]);
            this.LoadData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowPanelByDoubleClick(int idTemplate)
        {
            this.lstrTemplateID = idTemplate;
            this.LoadData();
        }

        /// <summary>
        /// Fills the form for lstrTemplateID. If a query returns no row, the locals keep their
        /// defaults, which are still written out, so values from a previously shown template are
        /// cleared instead of left on screen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadData()
        {
            string sPath = string.Empty;
            // sID and sHourFormat default to StringTable text rather than empty, so the two combos
            // still get a converted value when no settings row exists.
            string sID = StringTable.Get(1238112);
            string sHourFormat = StringTable.Get(1238118);
            string sWd = string.Empty;
            string sWdo = string.Empty;
            string sWddo = string.Empty;
            string sHd = string.Empty;
            string sHdo = string.Empty;
            string sHddo = string.Empty;
            string sRd = string.Empty;
            string sRdo = string.Empty;
            string sRddo = string.Empty;
            string sOd = string.Empty;
            string sOdo = string.Empty;
            string sOddo = string.Empty;

            try
            {
                // Refresh multilingual
                if (this.sLanguageCode != SystemSettings.LanguageCode)
                {
                    this.RefreshLanguage();
                    this.sLanguageCode = SystemSettings.LanguageCode;
                }

                using (DataTable dataTable = clsSQL.ExportAttn_Template_Get(this.lstrTemplateID.ToString(), StringTable.Get(1238124)))
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        // The name goes to both the text box and sName_old in one chained
                        // assignment.
                        this.txtName.Text = this.sName_old = dataTable.Rows[0][StringTable.Get(1238186)].ToString();
                        // The last-update column is parsed to a date and formatted together with a
                        // second column from the same row.
                        this.txtLastUpdate.Text = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dataTable.Rows[0][StringTable.Get(1238214)].ToString()), dataTable.Rows[0][StringTable.Get(1238238)].ToString(), true, true);
                        this.sTargetID = dataTable.Rows[0][StringTable.Get(1238262)].ToString() + StringTable.Get(1238286) + dataTable.Rows[0][StringTable.Get(1238298)].ToString() + StringTable.Get(1238326);
                    }
                }

                // The settings row holds the path, ID option, hour format and twelve text values.
                // Only the first row is read.
                using (DataTable dataTable = PastelPayroll.GetByTemplateId(this.lstrTemplateID.ToString()))
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        sPath = dataTable.Rows[0][StringTable.Get(1238332)].ToString();
                        sID = dataTable.Rows[0][StringTable.Get(1238344)].ToString();
                        sHourFormat = dataTable.Rows[0][StringTable.Get(1238362)].ToString();
                        sWd = dataTable.Rows[0][StringTable.Get(1238388)].ToString();
                        sWdo = dataTable.Rows[0][StringTable.Get(1238416)].ToString();
                        sWddo = dataTable.Rows[0][StringTable.Get(1238444)].ToString();
                        sHd = dataTable.Rows[0][StringTable.Get(1238474)].ToString();
                        sHdo = dataTable.Rows[0][StringTable.Get(1238502)].ToString();
                        sHddo = dataTable.Rows[0][StringTable.Get(1238530)].ToString();
                        sRd = dataTable.Rows[0][StringTable.Get(1238560)].ToString();
                        sRdo = dataTable.Rows[0][StringTable.Get(1238588)].ToString();
                        sRddo = dataTable.Rows[0][StringTable.Get(1238616)].ToString();
                        sOd = dataTable.Rows[0][StringTable.Get(1238646)].ToString();
                        sOdo = dataTable.Rows[0][StringTable.Get(1238674)].ToString();
                        sOddo = dataTable.Rows[0][StringTable.Get(1238702)].ToString();
                    }
                }

                // Runs whether or not either query found a row, overwriting every text box.
                this.txtPath.Text = this.sPath_old = sPath;

                this.txtWD.Text = this.sWd_old = sWd;
                this.txtWDO.Text = this.sWdo_old = sWdo;
                this.txtWDDO.Text = this.sWddo_old = sWddo;

                this.txtHD.Text = this.sHd_old = sHd;
                this.txtHDO.Text = this.sHdo_old = sHdo;
                this.txtHDDO.Text = this.sHddo_old = sHddo;

                this.txtRD.Text = this.sRd_old = sRd;
                this.txtRDO.Text = this.sRdo_old = sRdo;
                this.txtRDDO.Text = this.sRddo_old = sRddo;

                this.txtOD.Text = this.sOd_old = sOd;
                this.txtODO.Text = this.sOdo_old = sOdo;
                this.txtODDO.Text = this.sOddo_old = sOddo;

                // sID_old keeps the raw column text, while the combo gets the integer from
                // clsCommon.ToInt.
                this.sID_old = sID;
                this.cboID.EditValue = clsCommon.ToInt(sID);

                this.sHourFormat_old = sHourFormat;
                this.cboHourFormat.EditValue = clsCommon.ToInt(sHourFormat);
            }
            catch (Exception ex)
            {
                // Log the error
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, StringTable.Get(1238732), StringTable.Get(1238812), ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds every label and both combo lists in the current language. The four day labels
        /// come from MainWindow's static strings instead of PopulateMultilangual.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshLanguage()
        {
            this.groupBox.Header = clsFuncs.PopulateMultilangual(StringTable.Get(1238876));

            this.tblName.Text = clsFuncs.PopulateMultilangual(StringTable.Get(1238912));
            this.tblLastUpdate.Text = clsFuncs.PopulateMultilangual(StringTable.Get(1238924));

            this.tblPath.Text = clsFuncs.PopulateMultilangual(StringTable.Get(1238948));
            this.btnPath.Content = clsFuncs.PopulateMultilangual(StringTable.Get(1238974));
            this.tblID.Text = clsFuncs.PopulateMultilangual(StringTable.Get(1238990));
            this.tblHourFormat.Text = clsFuncs.PopulateMultilangual(StringTable.Get(1238998));
            this.tblWDay.Text = MainWindow.gContentWorkday;
            this.tblHDay.Text = MainWindow.gContentHoliday;
            this.tblRDay.Text = MainWindow.gContentRestday;
            this.tblODay.Text = MainWindow.gContentOffday;
            this.tblWork.Text = clsFuncs.PopulateMultilangual(StringTable.Get(1239024));
            this.tblOvertime.Text = clsFuncs.PopulateMultilangual(StringTable.Get(1239036));
            this.tblDiffOvertime.Text = clsFuncs.PopulateMultilangual(StringTable.Get(1239056));

            // Both combos offer exactly two items, with values 0 and 1, matching what LoadData
            // assigns to EditValue through clsCommon.ToInt.
            this.cboID.ItemsSource = new List<Combo>()
            {
                new Combo { sDisplay = clsFuncs.PopulateMultilangual(StringTable.Get(1239072)), iValue = 0 },
                new Combo { sDisplay = clsFuncs.PopulateMultilangual(StringTable.Get(1239090)), iValue = 1 }
            };
            this.cboID.DisplayMember = StringTable.Get(1239114);
            this.cboID.ValueMember = StringTable.Get(1239134);

            // These display strings are used as they are, without PopulateMultilangual.
            this.cboHourFormat.ItemsSource = new List<Combo>()
            {
                new Combo { sDisplay = StringTable.Get(1239150), iValue = 0 },
                new Combo { sDisplay = StringTable.Get(1239164), iValue = 1 }
            };
            this.cboHourFormat.DisplayMember = StringTable.Get(1239178);
            this.cboHourFormat.ValueMember = StringTable.Get(1239198);
        }

        /// <summary>
        /// Enables or disables every editable control together and records the state in bEditable.
        /// txtLastUpdate is not touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EnabledController(bool isEnabled)
        {
            this.txtName.IsEnabled = isEnabled;
            this.btnPath.IsEnabled = isEnabled;
            this.txtPath.IsEnabled = isEnabled;
            this.cboID.IsEnabled = isEnabled;
            this.cboHourFormat.IsEnabled = isEnabled;

            this.bEditable = isEnabled;

            this.txtWD.IsEnabled = isEnabled;
            this.txtWDO.IsEnabled = isEnabled;
            this.txtWDDO.IsEnabled = isEnabled;

            this.txtHD.IsEnabled = isEnabled;
            this.txtHDO.IsEnabled = isEnabled;
            this.txtHDDO.IsEnabled = isEnabled;

            this.txtRD.IsEnabled = isEnabled;
            this.txtRDO.IsEnabled = isEnabled;
            this.txtRDDO.IsEnabled = isEnabled;

            this.txtOD.IsEnabled = isEnabled;
            this.txtODO.IsEnabled = isEnabled;
            this.txtODDO.IsEnabled = isEnabled;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Picks an output file path. Only the text box and its tooltip change; nothing is written
        /// to disk here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnPath_Click(object sender, RoutedEventArgs e)
        {
            string sFilter = string.Empty;

            try
            {
                // The filter starts empty and receives one entry from StringTable.
                sFilter += StringTable.Get(1239214);

                SaveFileDialog dlgSave = new SaveFileDialog();
                dlgSave.Title = clsFuncs.PopulateMultilangual(StringTable.Get(1239260));
                dlgSave.Filter = sFilter;
                dlgSave.RestoreDirectory = true;
                // OverwritePrompt is off, so choosing an existing file raises no confirmation.
                // RestoreDirectory puts the working directory back after the dialog closes.
                dlgSave.OverwritePrompt = false;

                // ShowDialog returns a nullable bool, so a cancel (false) or a null result leaves
                // the current path unchanged.
                if (dlgSave.ShowDialog() == true)
                {
                    this.txtPath.Text = dlgSave.FileName;
                    // The tooltip repeats the full path, which may be longer than the text box can
                    // show.
                    this.txtPath.ToolTip = dlgSave.FileName;
                }
            }
            catch (Exception ex)
            {
                // Log the error
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, StringTable.Get(1239276), StringTable.Get(1239366), ex.ToString());
            }
        }
        #endregion
    }
}
