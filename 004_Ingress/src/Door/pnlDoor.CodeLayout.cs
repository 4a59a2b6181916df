/*
 * Builds the door panel's interface in code: a scrolling dock panel with basic information on top,
 * buttons at the bottom and tabs filling the rest. Line and RowGrid stack controls into rows.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Door
{
    public partial class pnlDoor : UserControl
    {
        #region Layout

        /// <summary>
        /// The tab control is added to the root last so the DockPanel's default last-child fill
        /// gives it the remaining space.
        /// </summary>
        public void InitializeComponent()
        {
            scrollViewer = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            DockPanel root = new DockPanel();
            scrollViewer.Content = root;
            Content = scrollViewer;

            // Basic information
            gbBasicInformation = new GroupBox();
            lblName = new Label();
            lblAsterixID = new Label();
            txtName = new DevExpress.Xpf.Editors.TextEdit();
            lblDescription = new Label();
            txtDescription = new DevExpress.Xpf.Editors.TextEdit();
            StackPanel basicInformation = new StackPanel();
            basicInformation.Children.Add(Line(lblName, lblAsterixID, txtName));
            basicInformation.Children.Add(Line(lblDescription, txtDescription));
            gbBasicInformation.Content = basicInformation;
            DockPanel.SetDock(gbBasicInformation, Dock.Top);

            tabUC = new TabControl();
            tabUC.SelectionChanged += TabUC_SelectionChanged;

            // Details
            tabDetails = new TabItem();
            fRow0 = new RowDefinition();
            fRow1 = new RowDefinition();
            fRow2 = new RowDefinition();
            fRow3 = new RowDefinition();
            fRow4 = new RowDefinition();
            fRow5 = new RowDefinition();
            fRow6 = new RowDefinition();
            fRow7 = new RowDefinition();
            lblDoorPassageTimezone = new TextBlock();
            cboDoorPassageTimezone = new DevExpress.Xpf.Editors.ComboBoxEdit();
            cboDoorPassageTimezone.SelectedIndexChanged += cboDoorPassageTimezone_SelectedIndexChanged;
            lblDoorPassageHolidayTimezone = new TextBlock();
            cboDoorPassageHoliday = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblEntryDevice = new TextBlock();
            cboEntryDevice = new DevExpress.Xpf.Editors.ComboBoxEdit();
            cboEntryDevice.SelectedIndexChanged += cboEntryDevice_SelectedIndexChanged;
            lblLockOpen = new TextBlock();
            txtLockOpenDuration = new DevExpress.Xpf.Editors.SpinEdit();
            label6 = new Label();
            lblPunchInterval = new TextBlock();
            txtPunchInterval = new DevExpress.Xpf.Editors.SpinEdit();
            label7 = new Label();
            lblVerify = new TextBlock();
            cboVerifyMode = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblDuress = new TextBlock();
            txtEmergencyPassword = new DevExpress.Xpf.Editors.TextEdit();
            lblMaxInteger1 = new Label();
            lblEmergency = new TextBlock();
            txtDuressPassword = new DevExpress.Xpf.Editors.TextEdit();
            lblMaxInteger2 = new Label();
            lblDoorSensor = new TextBlock();
            cboDoorSensor = new DevExpress.Xpf.Editors.ComboBoxEdit();
            cboDoorSensor.SelectedIndexChanged += cboDoorSensor_SelectedIndexChanged;
            lblDoorStatusDelay = new TextBlock();
            txtDoorStatusDelay = new DevExpress.Xpf.Editors.SpinEdit();
            label8 = new Label();
            lblCloseAndReverse = new TextBlock();
            chkCloseAndReverse = new CheckBox();
            lblEmergencyExitDoor = new TextBlock();
            chkEmergencyDoor = new CheckBox();
            tblTooltipEmergency = new TextBlock();
            tabDetails.Content = RowGrid(new[] { fRow0, fRow1, fRow2, fRow3, fRow4, fRow5, fRow6, fRow7 },
                Line(lblDoorPassageTimezone, cboDoorPassageTimezone),
                Line(lblDoorPassageHolidayTimezone, cboDoorPassageHoliday),
                Line(lblEntryDevice, cboEntryDevice),
                Line(lblLockOpen, txtLockOpenDuration, label6),
                Line(lblPunchInterval, txtPunchInterval, label7),
                Line(lblVerify, cboVerifyMode),
                Line(lblDuress, txtEmergencyPassword, lblMaxInteger1),
                Line(lblEmergency, txtDuressPassword, lblMaxInteger2),
                Line(lblDoorSensor, cboDoorSensor),
                Line(lblDoorStatusDelay, txtDoorStatusDelay, label8),
                Line(lblCloseAndReverse, chkCloseAndReverse),
                Line(lblEmergencyExitDoor, chkEmergencyDoor, tblTooltipEmergency));

            // Details of stand-alone devices
            tabDetails_Stand = new TabItem();
            f2Row0 = new RowDefinition();
            f2Row13 = new RowDefinition();
            f2Row1 = new RowDefinition();
            f2Row2 = new RowDefinition();
            f2Row3 = new RowDefinition();
            f2Row4 = new RowDefinition();
            f2Row5 = new RowDefinition();
            f2Row6 = new RowDefinition();
            f2Row7 = new RowDefinition();
            lblDoorKeepOpen = new TextBlock();
            cboDoorKeepOpen = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblDoorPassageHolidayTimezone_stand = new TextBlock();
            cboDoorPassageHoliday_stand = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblFullAccessDevice = new TextBlock();
            cboFullAccessDevice = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblEntryDevice_Stand = new TextBlock();
            cboEntryDevice_Stand = new DevExpress.Xpf.Editors.ComboBoxEdit();
            cboEntryDevice_Stand.SelectedIndexChanged += cboEntryDevice_Stand_SelectedIndexChanged;
            lblLockOpen_Stand = new TextBlock();
            txtLockOpenDuration_Stand = new DevExpress.Xpf.Editors.SpinEdit();
            label10 = new Label();
            lblAlarmDelay_Stand = new TextBlock();
            txtAlarmDelay_Stand = new DevExpress.Xpf.Editors.SpinEdit();
            label4_Stand = new Label();
            lblErrorTimesAlarm = new TextBlock();
            cboErrorTimesAlarm = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblDuress11 = new TextBlock();
            cboDuress11 = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblDuress1N = new TextBlock();
            cboDuress1N = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblDuressPwd = new TextBlock();
            cboDuressPwd = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblDuressAlarmDelay = new TextBlock();
            txtDuressAlarmDelay = new DevExpress.Xpf.Editors.SpinEdit();
            label9 = new Label();
            lblDoorSensor_Stand = new TextBlock();
            cboDoorSensor_Stand = new DevExpress.Xpf.Editors.ComboBoxEdit();
            cboDoorSensor_Stand.SelectedIndexChanged += cboDoorSensor_Stand_SelectedIndexChanged;
            lblDoorStatusDelay_Stand = new TextBlock();
            txtDoorStatusDelay_Stand = new DevExpress.Xpf.Editors.SpinEdit();
            label12 = new Label();
            lblEmergencyExitDoor_Stand = new TextBlock();
            chkEmergencyDoor_Stand = new CheckBox();
            tblTooltipEmergencyStand = new TextBlock();
            tabDetails_Stand.Content = RowGrid(new[] { f2Row0, f2Row13, f2Row1, f2Row2, f2Row3, f2Row4, f2Row5, f2Row6, f2Row7 },
                Line(lblDoorKeepOpen, cboDoorKeepOpen),
                Line(lblDoorPassageHolidayTimezone_stand, cboDoorPassageHoliday_stand),
                Line(lblFullAccessDevice, cboFullAccessDevice),
                Line(lblEntryDevice_Stand, cboEntryDevice_Stand),
                Line(lblLockOpen_Stand, txtLockOpenDuration_Stand, label10),
                Line(lblAlarmDelay_Stand, txtAlarmDelay_Stand, label4_Stand),
                Line(lblErrorTimesAlarm, cboErrorTimesAlarm),
                Line(lblDuress11, cboDuress11),
                Line(lblDuress1N, cboDuress1N),
                Line(lblDuressPwd, cboDuressPwd),
                Line(lblDuressAlarmDelay, txtDuressAlarmDelay, label9),
                Line(lblDoorSensor_Stand, cboDoorSensor_Stand),
                Line(lblDoorStatusDelay_Stand, txtDoorStatusDelay_Stand, label12),
                Line(lblEmergencyExitDoor_Stand, chkEmergencyDoor_Stand, tblTooltipEmergencyStand));

            // Details of ADMS devices
            tabDetails_Awdms = new TabItem();
            lblDoorPassageTimezoneAdms = new TextBlock();
            cboDoorPassageTimezoneAdms = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblLockOpenAdms = new TextBlock();
            txtLockOpenDurationAdms = new DevExpress.Xpf.Editors.SpinEdit();
            label11 = new Label();
            lblVerifyAdms = new TextBlock();
            cboVerifyModeAdms = new DevExpress.Xpf.Editors.ComboBoxEdit();
            lblDuressAdms = new TextBlock();
            txtEmergencyPasswordAdms = new DevExpress.Xpf.Editors.TextEdit();
            lblMaxInteger1Adms = new Label();
            lblEmergencyAdms = new TextBlock();
            txtDuressPasswordAdms = new DevExpress.Xpf.Editors.TextEdit();
            lblMaxInteger2Adms = new Label();
            lblDoorSensorAdms = new TextBlock();
            cboDoorSensorAdms = new DevExpress.Xpf.Editors.ComboBoxEdit();
            cboDoorSensorAdms.SelectedIndexChanged += cboDoorSensor_SelectedIndexChanged;
            lblDoorStatusDelayAdms = new TextBlock();
            txtDoorStatusDelayAdms = new DevExpress.Xpf.Editors.SpinEdit();
            label13 = new Label();
            lblEmergencyExitDoorAdms = new TextBlock();
            chkEmergencyDoorAdms = new CheckBox();
            tblTooltipEmergencyAdms = new TextBlock();
            lblDisableAlarmAdms = new TextBlock();
            chkDisableAlarmAdms = new CheckBox();
            tabDetails_Awdms.Content = RowGrid(new RowDefinition[0],
                Line(lblDoorPassageTimezoneAdms, cboDoorPassageTimezoneAdms),
                Line(lblLockOpenAdms, txtLockOpenDurationAdms, label11),
                Line(lblVerifyAdms, cboVerifyModeAdms),
                Line(lblDuressAdms, txtEmergencyPasswordAdms, lblMaxInteger1Adms),
                Line(lblEmergencyAdms, txtDuressPasswordAdms, lblMaxInteger2Adms),
                Line(lblDoorSensorAdms, cboDoorSensorAdms),
                Line(lblDoorStatusDelayAdms, txtDoorStatusDelayAdms, label13),
                Line(lblEmergencyExitDoorAdms, chkEmergencyDoorAdms, tblTooltipEmergencyAdms),
                Line(lblDisableAlarmAdms, chkDisableAlarmAdms));

            // Access groups
            tabAccess = new TabItem();
            grdAccessGroup = new DevExpress.Xpf.Grid.GridControl();
            AccesGpNo = new DevExpress.Xpf.Grid.GridColumn();
            AccessGroup = new DevExpress.Xpf.Grid.GridColumn();
            TimeZone = new DevExpress.Xpf.Grid.GridColumn();
            tableView2 = new DevExpress.Xpf.Grid.TableView();
            grdAccessGroup.Columns.Add(AccesGpNo);
            grdAccessGroup.Columns.Add(AccessGroup);
            grdAccessGroup.Columns.Add(TimeZone);
            grdAccessGroup.View = tableView2;
            tabAccess.Content = grdAccessGroup;

            // Events
            tabEvent = new TabItem();
            lblPeriod = new TextBlock();
            cboDate = new DevExpress.Xpf.Editors.ComboBoxEdit();
            cboDate.EditValueChanged += DueDate_EditValueChanged;
            label2 = new Label();
            txtDateFrom = new FarsiDateControl();
            txtDateFromTime = new DevExpress.Xpf.Editors.TextEdit();
            txtDateTo = new FarsiDateControl();
            txtDateToTime = new DevExpress.Xpf.Editors.TextEdit();
            btnGetLog = new Button();
            btnGetLog.Click += btnGetLog_Click;
            grdEvent = new DevExpress.Xpf.Grid.GridControl();
            grdEvent.CustomColumnSort += Event_CustomColumnSort;
            EventNo = new DevExpress.Xpf.Grid.GridColumn();
            DateTime = new DevExpress.Xpf.Grid.GridColumn();
            DeviceID = new DevExpress.Xpf.Grid.GridColumn();
            UserID = new DevExpress.Xpf.Grid.GridColumn();
            Status = new DevExpress.Xpf.Grid.GridColumn();
            tableView1 = new DevExpress.Xpf.Grid.TableView();
            grdEvent.Columns.Add(EventNo);
            grdEvent.Columns.Add(DateTime);
            grdEvent.Columns.Add(DeviceID);
            grdEvent.Columns.Add(UserID);
            grdEvent.Columns.Add(Status);
            grdEvent.View = tableView1;
            DockPanel eventPanel = new DockPanel();
            StackPanel eventFilter = Line(lblPeriod, cboDate, label2, txtDateFrom, txtDateFromTime, txtDateTo, txtDateToTime, btnGetLog);
            DockPanel.SetDock(eventFilter, Dock.Top);
            eventPanel.Children.Add(eventFilter);
            eventPanel.Children.Add(grdEvent);
            tabEvent.Content = eventPanel;

            tabUC.Items.Add(tabDetails);
            tabUC.Items.Add(tabDetails_Stand);
            tabUC.Items.Add(tabDetails_Awdms);
            tabUC.Items.Add(tabAccess);
            tabUC.Items.Add(tabEvent);

            // Buttons
            btnResetAccessLevel = new Button();
            btnResetAccessLevel.Click += btnResetAccessLevel_Click;
            btnApply = new Button();
            btnApply.Click += btnApply_Click;
            btnEdit = new Button();
            btnEdit.Click += btnEdit_Click;
            btnCancel = new Button();
            btnCancel.Click += btnCancel_Click;
            StackPanel buttons = Line(btnResetAccessLevel, btnApply, btnEdit, btnCancel);
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            DockPanel.SetDock(buttons, Dock.Bottom);

            root.Children.Add(gbBasicInformation);
            root.Children.Add(buttons);
            root.Children.Add(tabUC);
        }

        private static StackPanel Line(params UIElement[] elements)
        {
            StackPanel line = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (UIElement element in elements)
                line.Children.Add(element);
            return line;
        }

        private static Grid RowGrid(RowDefinition[] rows, params UIElement[] lines)
        {
            Grid grid = new Grid();
            foreach (RowDefinition row in rows)
                grid.RowDefinitions.Add(row);
            // Passed rows cover the first lines and any further line gets an auto-height row;
            // Details passes 8 rows for 12 lines, so 4 are added.
            while (grid.RowDefinitions.Count < lines.Length)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int i = 0; i < lines.Length; i++)
            {
                Grid.SetRow(lines[i], i);
                grid.Children.Add(lines[i]);
            }
            return grid;
        }
        #endregion
    }
}
