/*
 * A WPF user control for door settings that fills its tab headers, labels, buttons and grid column
 * headers with text from clsFuncs.PopulateMultilangual and clsLanguage, builds tooltip grids, and
 * sets up a date combo box. The control's XAML must be loaded by the constructor before
 * PopulateMultilangual runs, because that method writes to named controls. PopulateMultilangual
 * also caches two strings in fields that keep their empty initial values until it, or other code,
 * assigns them. PopulateComboBox hands cboDate to a shared helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;



using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using AppLib;
using AppLib.Data;
using AppLib.lib;
using AppLib.Data.model;
using System.Timers;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using System.Xml.Serialization;



namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlDoor.xaml
    /// </summary>
    public partial class pnlDoor : UserControl
    {
        /// <summary>
        /// Both tables are created with the control, so they are empty but never null before other
        /// code fills them.
        /// </summary>
        DataTable dtCbo = new DataTable();
        DataTable dt = new DataTable();

        int workingRow_Selected = -1;
        bool HandleFirstRowSelection = false,
             isGridDisable = false;

        string __EntryId = "";
        string __NetworkDisplayID = "";
        string __DoorSensorNone = string.Empty;
        bool blnControllerDoor, blnAdmsDoor;
        int intTabIndex, hiddenTabUCSelectedIndex;
        string previousLanguageCode, dataType;
        // The audit trail's column names of a door's name and description, and the full-access marker, each named by itself.
        const string LogColumnName_Door_Name = "LogColumnName_Door_Name", LogColumnName_Door_Description = "LogColumnName_Door_Description", FullAccess = "FullAccess";
        DataTable dtInitial, dt_Door;

        public pnlDoor()
        {
            // Loads the controls declared in XAML. Every named control used below, such as
            // gbBasicInformation or grdEvent, is null until this has run.
            InitializeComponent();
        }


        protected void PopulateMultilangual()
        {
            gbBasicInformation.Header = clsFuncs.PopulateMultilangual("8185");

            // The first text is fetched with the current LanguageCode passed in explicitly, and
            // the second with the one-argument form. TextHelper.ComposeHeader then combines the
            // two with the value 100. The same pattern repeats for each tab header below.
            tabDetails.Header = TextHelper.ComposeHeader(clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, "8544"), 100, clsFuncs.PopulateMultilangual("8562"));
            tabEvent.Header = TextHelper.ComposeHeader(clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, "8592"), 100, clsFuncs.PopulateMultilangual("8606"));
            tabAccess.Header = TextHelper.ComposeHeader(clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, "8632"), 100, clsFuncs.PopulateMultilangual("8658"));

            tabDetails_Stand.Header = TextHelper.ComposeHeader(clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, "8696"), 100, clsFuncs.PopulateMultilangual("8714"));
            tabDetails_Awdms.Header = TextHelper.ComposeHeader(clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, "8744"), 100, clsFuncs.PopulateMultilangual("8762"));

            btnApply.Content = clsLanguage.Label_Apply;
            btnEdit.Content = clsLanguage.Label_Edit;
            btnCancel.Content = clsLanguage.Label_Cancel;
            btnResetAccessLevel.Content = clsFuncs.PopulateMultilangual("8792");



            lblDescription.Content = clsLanguage.Label_Description;
            lblName.Content = clsLanguage.Label_Name;
            // A chained assignment gives the standard label and its Adms counterpart the same text
            // with one lookup. Later lines use the same pattern for up to three labels.
            lblDoorPassageTimezone.Text = lblDoorPassageTimezoneAdms.Text = clsFuncs.PopulateMultilangual("8828");
            lblDoorKeepOpen.Text = clsFuncs.PopulateMultilangual("8866");
            lblDoorPassageHolidayTimezone.Text = clsFuncs.PopulateMultilangual("8904");
            lblDoorPassageHolidayTimezone_stand.Text = clsFuncs.PopulateMultilangual("8970");
            lblPunchInterval.Text = clsFuncs.PopulateMultilangual("9036");
            lblVerify.Text = lblVerifyAdms.Text = clsFuncs.PopulateMultilangual("9068");
            lblDuress.Text = lblDuressAdms.Text = clsFuncs.PopulateMultilangual("9094");
            lblEmergency.Text = lblEmergencyAdms.Text = clsFuncs.PopulateMultilangual("9128");
            lblCloseAndReverse.Text = clsFuncs.PopulateMultilangual("9168");
            lblAlarmDelay_Stand.Text = clsFuncs.PopulateMultilangual("9214");
            lblErrorTimesAlarm.Text = clsFuncs.PopulateMultilangual("9240");
            lblDuress11.Text = clsFuncs.PopulateMultilangual("9276");
            lblDuress1N.Text = clsFuncs.PopulateMultilangual("9308");
            lblDuressPwd.Text = clsFuncs.PopulateMultilangual("9340");
            lblDuressAlarmDelay.Text = clsFuncs.PopulateMultilangual("9374");
            lblFullAccessDevice.Text = clsFuncs.PopulateMultilangual("9412");
            lblEmergencyExitDoor.Text = lblEmergencyExitDoor_Stand.Text = lblEmergencyExitDoorAdms.Text = clsFuncs.PopulateMultilangual("9450");
            lblLockOpen_Stand.Text = lblLockOpen.Text = lblLockOpenAdms.Text = clsFuncs.PopulateMultilangual("9482");
            lblDoorSensor_Stand.Text = lblDoorSensor.Text = lblDoorSensorAdms.Text = clsFuncs.PopulateMultilangual("9520");
            lblDoorStatusDelay_Stand.Text = lblDoorStatusDelay.Text = lblDoorStatusDelayAdms.Text = clsFuncs.PopulateMultilangual("9554");
            lblEntryDevice_Stand.Text = lblEntryDevice.Text = clsFuncs.PopulateMultilangual("9590");
            lblMaxInteger2.Content = lblMaxInteger1.Content = lblMaxInteger1Adms.Content = clsFuncs.PopulateMultilangual("9618");
            // Every '8' character in the fetched text becomes '6'. For example, text reading "1-8"
            // is shown as "1-6".
            lblMaxInteger2Adms.Content = clsFuncs.PopulateMultilangual("9646").Replace('8', '6');


            //Tab Event
            lblPeriod.Text = clsFuncs.PopulateMultilangual("9674");//period
            btnGetLog.Content = clsFuncs.PopulateMultilangual("9690");//get log

            //grid Access gp
            grdAccessGroup.Columns[0].Header = clsLanguage.GridControl_No;
            // Columns are addressed by position. The grid must declare at least three columns, or
            // the indexer throws.
            grdAccessGroup.Columns[1].Header = clsFuncs.PopulateMultilangual("9756");//AccessGroup
            grdAccessGroup.Columns[2].Header = clsFuncs.PopulateMultilangual("9802");//Timezone

            //grid Event
            grdEvent.Columns[0].Header = clsLanguage.GridControl_No;
            // grdEvent must declare at least five columns for indexes 0 to 4 to exist.
            grdEvent.Columns[1].Header = clsFuncs.PopulateMultilangual("9860");
            grdEvent.Columns[2].Header = clsFuncs.PopulateMultilangual("9900");
            grdEvent.Columns[3].Header = clsFuncs.PopulateMultilangual("9936");
            grdEvent.Columns[4].Header = clsFuncs.PopulateMultilangual("9970");

            // The two cached strings are set here, so any code that reads them before this method
            // runs sees empty strings.
            __NetworkDisplayID = clsFuncs.PopulateMultilangual("9986");
            __DoorSensorNone = clsLanguage.DoorSensor_None;


            string str1 = clsFuncs.PopulateMultilangual("10022");//warning information
            // Each label shows the fetched warning text followed directly by the literal digits in
            // quotes. For example, if str1 is "Note: ", the label reads "Note: 10040".
            label10.Content = str1 + "10040";
            label4_Stand.Content = str1 + "10058";
            label9.Content = str1 + "10076";
            label11.Content = str1 + "10096";
            label12.Content = str1 + "10116";
            label6.Content = str1 + "10136";
            label7.Content = str1 + "10156";
            label8.Content = str1 + "10176";
            label13.Content = str1 + "10196";





            string WarningInformation = clsFuncs.PopulateMultilangual("10216");
            // The tooltip grid gets one row from GetRowDefination and a fixed width of 300.
            // BindToolTip then places the text in row 0, the only row that exists.
            System.Windows.Controls.Grid grid1 = new System.Windows.Controls.Grid();
            grid1.RowDefinitions.Add(GetRowDefination());
            grid1.Width = 300;
            BindToolTip(WarningInformation, 0, grid1);

            string WarningInformation1 = clsFuncs.PopulateMultilangual("10290");
            System.Windows.Controls.Grid grid2 = new System.Windows.Controls.Grid();
            grid2.RowDefinitions.Add(GetRowDefination());
            grid2.Width = 300;
            BindToolTip(WarningInformation1, 0, grid2);

            // One grid2 instance is assigned as the tooltip of both the emergency and the stand
            // emergency text blocks. Neither gets a copy of its own.
            tblTooltipEmergency.ToolTip = grid2;
            tblTooltipEmergencyStand.ToolTip = grid2;

            lblDisableAlarmAdms.Text = clsFuncs.PopulateMultilangual("10332");
        }


        #region Populate Combo...  +   protected void PopulateComboBox()
        /// <summary>
        /// The list passed in starts empty, and any items in it come from
        /// Function.ComboBoxEdit_Selection_Date together with cboDate.
        /// </summary>
        protected void PopulateComboBox()
        {
            List<SelectionDateClass> Seldate = new List<SelectionDateClass>();

            Function.ComboBoxEdit_Selection_Date(Seldate, cboDate);
        }
        #endregion
    }
}
