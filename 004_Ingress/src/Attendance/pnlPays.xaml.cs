/*
 * Builds the pay-class editing panel entirely in code, with no markup. InitializeComponent creates
 * each named control, attaches its event handlers and lays the controls into grids through AddRow,
 * where the order of the calls sets each control's row. The finished tree is a scroll viewer
 * holding a general group box, a seven-tab control and an edit bar, and it replaces the control's
 * Content. Several input boxes share one handler, so changing a handler changes the behaviour of
 * every box wired to it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Windows.Threading;
using System.Web.Script.Serialization;
using VideoOS.Platform.Client;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Bars;

namespace Ingress.Attendance
{
    public partial class pnlPayClass : UserControl
    {
        #region Declaration

        private delegate void UpdateUI(DependencyProperty dp, Object value);

        #endregion

        #region Layout

        /// <summary>
        /// InitializeComponent assigns each of these fields, and each control's Name matches its
        /// field name. The plain layout containers for the tabs are locals and have no field.
        /// </summary>
        internal System.Windows.Controls.ScrollViewer scrollViewer;
        internal System.Windows.Controls.Grid grid1;
        internal System.Windows.Controls.GroupBox groupBox1;
        internal System.Windows.Controls.Label lblAsterixID;
        internal System.Windows.Controls.TextBlock tblScheduleID;
        internal System.Windows.Controls.Label lblAsterixID1;
        internal System.Windows.Controls.TextBlock tblName;
        internal System.Windows.Controls.TextBlock tblDesc;
        internal DevExpress.Xpf.Editors.TextEdit txtScheduleID;
        internal DevExpress.Xpf.Editors.TextEdit txtName;
        internal DevExpress.Xpf.Editors.TextEdit txtDesc;
        internal System.Windows.Controls.Grid grid2;
        internal DevExpress.Xpf.Core.DXTabControl dXTabControl1;
        /// <summary>
        /// dXTabItem1 and dXTabItem2 get no Content in InitializeComponent, unlike tabs three to
        /// seven.
        /// </summary>
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem1;
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem2;
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem3;
        internal System.Windows.Controls.TextBlock tblInOut;
        internal System.Windows.Controls.TextBlock tblInOutDesc;
        internal System.Windows.Controls.TextBlock tblMaxWorkHours;
        internal System.Windows.Controls.TextBlock tblSeparationHours;
        internal System.Windows.Controls.TextBlock tblSeparationHoursDesc;
        internal System.Windows.Controls.TextBlock tblLastOut;
        internal System.Windows.Controls.TextBlock tblLastOutDesc;
        internal System.Windows.Controls.TextBlock tblDoublePunch;
        internal DevExpress.Xpf.Editors.CheckEdit chkInOut;
        internal DevExpress.Xpf.Editors.TextEdit txtMaxWorkHours;
        /// <summary>
        /// Its LostFocus is wired to txtMaxWorkHours_LostFocus, so this box and txtMaxWorkHours
        /// share one handler.
        /// </summary>
        internal DevExpress.Xpf.Editors.TextEdit txtSeparationHours;
        internal DevExpress.Xpf.Editors.TextEdit txtLastOut;
        /// <summary>
        /// LostFocus goes to txtRoundWork_LostFocus, the handler also used by the three rounding
        /// boxes and txtMinOT.
        /// </summary>
        internal DevExpress.Xpf.Editors.TextEdit txtDoublePunch;
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem4;
        internal System.Windows.Controls.TextBlock tblRoundWork;
        internal System.Windows.Controls.TextBlock tblRoundOvertime;
        internal System.Windows.Controls.TextBlock tblRoundShort;
        internal System.Windows.Controls.TextBlock tblFirstRound;
        internal System.Windows.Controls.TextBlock tblLastRound;
        internal DevExpress.Xpf.Editors.TextEdit txtRoundWork;
        internal System.Windows.Controls.TextBlock tblRounding1;
        internal DevExpress.Xpf.Editors.ComboBoxEdit cboRoundWork;
        internal DevExpress.Xpf.Editors.TextEdit txtRoundOvertime;
        internal System.Windows.Controls.TextBlock tblRounding2;
        internal DevExpress.Xpf.Editors.ComboBoxEdit cboRoundOvertime;
        internal DevExpress.Xpf.Editors.TextEdit txtRoundShort;
        internal System.Windows.Controls.TextBlock tblRounding3;
        internal DevExpress.Xpf.Editors.ComboBoxEdit cboRoundShort;
        /// <summary>
        /// The six first and last rounding range boxes have no LostFocus handler. They share
        /// txtLastOut_PreviewKeyDown with txtLastOut, which also has its own LostFocus.
        /// </summary>
        internal DevExpress.Xpf.Editors.TextEdit txtFirstRoundFrom;
        internal DevExpress.Xpf.Editors.TextEdit txtFirstRoundTo;
        internal System.Windows.Controls.TextBlock tblRoundTo1;
        internal DevExpress.Xpf.Editors.TextEdit txtFirstRound;
        internal DevExpress.Xpf.Editors.TextEdit txtLastRoundFrom;
        internal DevExpress.Xpf.Editors.TextEdit txtLastRoundTo;
        internal System.Windows.Controls.TextBlock tblRoundTo2;
        internal DevExpress.Xpf.Editors.TextEdit txtLastRound;
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem5;
        internal System.Windows.Controls.TextBlock tblIgnoreBreak;
        internal System.Windows.Controls.TextBlock tblIgnoreBreakDesc;
        internal System.Windows.Controls.TextBlock tblAutoDeduction;
        internal System.Windows.Controls.TextBlock tblDeductBreakFromOT;
        internal System.Windows.Controls.TextBlock tblOvertimeExceed;
        internal System.Windows.Controls.TextBlock tblDeductBreakFromWork;
        internal System.Windows.Controls.TextBlock tblTotalWorkExceed;
        internal System.Windows.Controls.TextBlock tblAutoAddition;
        internal System.Windows.Controls.TextBlock tblAutoAddTime;
        internal System.Windows.Controls.TextBlock tblWorkSurpassed;
        internal DevExpress.Xpf.Editors.CheckEdit chkIgnoreBreak;
        internal DevExpress.Xpf.Editors.CheckEdit chkAutoDeduction;
        internal DevExpress.Xpf.Editors.CheckEdit chkAutoAddition;
        /// <summary>
        /// txtDeductBreakFromOT_LostFocus serves nine boxes: the six deduction and addition boxes
        /// plus txtWorkExceeds, txtDifferentialOvertime and txtMaxOT.
        /// </summary>
        internal DevExpress.Xpf.Editors.TextEdit txtDeductBreakFromOT;
        internal DevExpress.Xpf.Editors.TextEdit txtOvertimeExceed;
        internal DevExpress.Xpf.Editors.TextEdit txtDeductBreakFromWork;
        internal DevExpress.Xpf.Editors.TextEdit txtTotalWorkExceed;
        internal DevExpress.Xpf.Editors.TextEdit txtAutoAddTime;
        internal DevExpress.Xpf.Editors.TextEdit txtWorkSurpassed;
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem6;
        /// <summary>
        /// Each overtime setting gets its own grid, so its columns size on their own rather than
        /// lining up with the other settings.
        /// </summary>
        internal System.Windows.Controls.Grid grid_settings0;
        internal System.Windows.Controls.TextBlock tblWorkExceeds;
        internal DevExpress.Xpf.Editors.TextEdit txtWorkExceeds;
        internal System.Windows.Controls.Grid grid_settings1;
        internal System.Windows.Controls.TextBlock tblDifferentialOvertime;
        internal DevExpress.Xpf.Editors.TextEdit txtDifferentialOvertime;
        internal System.Windows.Controls.Grid grid_settings2;
        internal System.Windows.Controls.TextBlock tblMinMinute;
        internal DevExpress.Xpf.Editors.TextEdit txtMinOT;
        internal System.Windows.Controls.Grid grid_settings3;
        internal System.Windows.Controls.TextBlock tblMaxHour;
        internal DevExpress.Xpf.Editors.TextEdit txtMaxOT;
        internal System.Windows.Controls.GroupBox grpDouble;
        internal System.Windows.Controls.Grid grid_settings7;
        internal System.Windows.Controls.TextBlock tblDoubleTime;
        /// <summary>
        /// The three double-time checkboxes share the chkDoubleTime_Checked and
        /// chkDoubleTime_Unchecked handlers. The three ignore checkboxes have no handlers.
        /// </summary>
        internal DevExpress.Xpf.Editors.CheckEdit chkDoubleTime;
        internal System.Windows.Controls.TextBlock tblDoubleIgnore_R;
        internal DevExpress.Xpf.Editors.CheckEdit chkDoubleIgnore;
        internal System.Windows.Controls.Grid grid_settings8;
        internal System.Windows.Controls.TextBlock tblDoubleTime_O;
        internal DevExpress.Xpf.Editors.CheckEdit chkDoubleTime_O;
        internal System.Windows.Controls.TextBlock tblDoubleIgnore_O;
        internal DevExpress.Xpf.Editors.CheckEdit chkDoubleIgnore_O;
        internal System.Windows.Controls.Grid grid_settings9;
        internal System.Windows.Controls.TextBlock tblDoubleTime_H;
        internal DevExpress.Xpf.Editors.CheckEdit chkDoubleTime_H;
        internal System.Windows.Controls.TextBlock tblDoubleIgnore_H;
        internal DevExpress.Xpf.Editors.CheckEdit chkDoubleIgnore_H;
        internal DevExpress.Xpf.Core.DXTabItem dXTabItem7;
        /// <summary>
        /// Columns are added in field order, so Select is column 0. Display text and sorting go
        /// through the gridControl2_CustomDisplayText and gridControl2_CustomColumnSort handlers.
        /// </summary>
        internal DevExpress.Xpf.Grid.GridControl gridControl2;
        /// <summary>
        /// Its cells come from a FrameworkElementFactory CheckBox template whose Click routes to
        /// CheckBox_Click.
        /// </summary>
        internal DevExpress.Xpf.Grid.GridColumn Select;
        internal DevExpress.Xpf.Grid.GridColumn grcNo1;
        internal DevExpress.Xpf.Grid.GridColumn grcUserID;
        internal DevExpress.Xpf.Grid.GridColumn grcEmployeeID;
        internal DevExpress.Xpf.Grid.GridColumn grcUsername;
        internal DevExpress.Xpf.Grid.GridColumn grcName;
        internal DevExpress.Xpf.Grid.GridColumn grcLastName;
        internal DevExpress.Xpf.Grid.GridColumn grcDepartment;
        internal DevExpress.Xpf.Grid.GridColumn grcUserGroup;
        internal DevExpress.Xpf.Grid.GridColumn grcPayClassID;
        internal DevExpress.Xpf.Grid.GridColumn grcFlag;
        internal DevExpress.Xpf.Grid.TableView tableView2;
        internal System.Windows.Controls.Button btnAdd1;
        internal System.Windows.Controls.Button btnDelete1;
        /// <summary>
        /// The progress bar sits in the same editGrid row as the Edit, Cancel and Apply buttons, in
        /// columns 0 to 3.
        /// </summary>
        internal DevExpress.Xpf.Editors.ProgressBarEdit barProgress;
        internal System.Windows.Controls.Button btnEdit;
        internal System.Windows.Controls.Button btnCancel;
        internal System.Windows.Controls.Button btnApply;

        /// <summary>
        /// Builds the tree bottom-up: each control is created and wired, then added with AddRow to
        /// a section grid or panel. The sections become tab or group box content, and grid1 stacks
        /// the group box, tab host and edit bar. Assigning Content last replaces whatever the
        /// control held before. Moving an AddRow call changes that control's row.
        /// </summary>
        private void InitializeComponent()
        {
            // General
            lblAsterixID = new System.Windows.Controls.Label { Name = "lblAsterixID" };
            tblScheduleID = new System.Windows.Controls.TextBlock { Name = "tblScheduleID" };
            lblAsterixID1 = new System.Windows.Controls.Label { Name = "lblAsterixID1" };
            tblName = new System.Windows.Controls.TextBlock { Name = "tblName" };
            tblDesc = new System.Windows.Controls.TextBlock { Name = "tblDesc" };
            txtScheduleID = new DevExpress.Xpf.Editors.TextEdit { Name = "txtScheduleID" };
            txtName = new DevExpress.Xpf.Editors.TextEdit { Name = "txtName" };
            txtDesc = new DevExpress.Xpf.Editors.TextEdit { Name = "txtDesc" };

            System.Windows.Controls.Grid generalGrid = new System.Windows.Controls.Grid();
            AddRow(generalGrid, lblAsterixID, tblScheduleID, txtScheduleID);
            AddRow(generalGrid, lblAsterixID1, tblName, txtName);
            AddRow(generalGrid, null, tblDesc, txtDesc);

            groupBox1 = new System.Windows.Controls.GroupBox { Name = "groupBox1", Content = generalGrid };

            // Scan time interval
            tblInOut = new System.Windows.Controls.TextBlock { Name = "tblInOut" };
            tblInOutDesc = new System.Windows.Controls.TextBlock { Name = "tblInOutDesc" };
            tblMaxWorkHours = new System.Windows.Controls.TextBlock { Name = "tblMaxWorkHours" };
            tblSeparationHours = new System.Windows.Controls.TextBlock { Name = "tblSeparationHours" };
            tblSeparationHoursDesc = new System.Windows.Controls.TextBlock { Name = "tblSeparationHoursDesc" };
            tblLastOut = new System.Windows.Controls.TextBlock { Name = "tblLastOut" };
            tblLastOutDesc = new System.Windows.Controls.TextBlock { Name = "tblLastOutDesc" };
            tblDoublePunch = new System.Windows.Controls.TextBlock { Name = "tblDoublePunch" };
            chkInOut = new DevExpress.Xpf.Editors.CheckEdit { Name = "chkInOut" };
            txtMaxWorkHours = new DevExpress.Xpf.Editors.TextEdit { Name = "txtMaxWorkHours" };
            ((UIElement)txtMaxWorkHours).LostFocus += new RoutedEventHandler(txtMaxWorkHours_LostFocus);
            txtSeparationHours = new DevExpress.Xpf.Editors.TextEdit { Name = "txtSeparationHours" };
            ((UIElement)txtSeparationHours).LostFocus += new RoutedEventHandler(txtMaxWorkHours_LostFocus);
            txtLastOut = new DevExpress.Xpf.Editors.TextEdit { Name = "txtLastOut" };
            ((UIElement)txtLastOut).LostFocus += new RoutedEventHandler(txtLastOut_LostFocus);
            ((UIElement)txtLastOut).PreviewKeyDown += new KeyEventHandler(txtLastOut_PreviewKeyDown);
            txtDoublePunch = new DevExpress.Xpf.Editors.TextEdit { Name = "txtDoublePunch" };
            ((UIElement)txtDoublePunch).LostFocus += new RoutedEventHandler(txtRoundWork_LostFocus);

            System.Windows.Controls.Grid scanGrid = new System.Windows.Controls.Grid();
            AddRow(scanGrid, tblInOut, chkInOut, tblInOutDesc);
            AddRow(scanGrid, tblMaxWorkHours, txtMaxWorkHours);
            AddRow(scanGrid, tblSeparationHours, txtSeparationHours, tblSeparationHoursDesc);
            AddRow(scanGrid, tblLastOut, txtLastOut, tblLastOutDesc);
            AddRow(scanGrid, tblDoublePunch, txtDoublePunch);

            // Round work time
            tblRoundWork = new System.Windows.Controls.TextBlock { Name = "tblRoundWork" };
            tblRoundOvertime = new System.Windows.Controls.TextBlock { Name = "tblRoundOvertime" };
            tblRoundShort = new System.Windows.Controls.TextBlock { Name = "tblRoundShort" };
            tblFirstRound = new System.Windows.Controls.TextBlock { Name = "tblFirstRound" };
            tblLastRound = new System.Windows.Controls.TextBlock { Name = "tblLastRound" };
            txtRoundWork = new DevExpress.Xpf.Editors.TextEdit { Name = "txtRoundWork" };
            ((UIElement)txtRoundWork).LostFocus += new RoutedEventHandler(txtRoundWork_LostFocus);
            tblRounding1 = new System.Windows.Controls.TextBlock { Name = "tblRounding1" };
            cboRoundWork = new DevExpress.Xpf.Editors.ComboBoxEdit { Name = "cboRoundWork" };
            txtRoundOvertime = new DevExpress.Xpf.Editors.TextEdit { Name = "txtRoundOvertime" };
            ((UIElement)txtRoundOvertime).LostFocus += new RoutedEventHandler(txtRoundWork_LostFocus);
            tblRounding2 = new System.Windows.Controls.TextBlock { Name = "tblRounding2" };
            cboRoundOvertime = new DevExpress.Xpf.Editors.ComboBoxEdit { Name = "cboRoundOvertime" };
            txtRoundShort = new DevExpress.Xpf.Editors.TextEdit { Name = "txtRoundShort" };
            ((UIElement)txtRoundShort).LostFocus += new RoutedEventHandler(txtRoundWork_LostFocus);
            tblRounding3 = new System.Windows.Controls.TextBlock { Name = "tblRounding3" };
            cboRoundShort = new DevExpress.Xpf.Editors.ComboBoxEdit { Name = "cboRoundShort" };
            txtFirstRoundFrom = new DevExpress.Xpf.Editors.TextEdit { Name = "txtFirstRoundFrom" };
            ((UIElement)txtFirstRoundFrom).PreviewKeyDown += new KeyEventHandler(txtLastOut_PreviewKeyDown);
            txtFirstRoundTo = new DevExpress.Xpf.Editors.TextEdit { Name = "txtFirstRoundTo" };
            ((UIElement)txtFirstRoundTo).PreviewKeyDown += new KeyEventHandler(txtLastOut_PreviewKeyDown);
            tblRoundTo1 = new System.Windows.Controls.TextBlock { Name = "tblRoundTo1" };
            txtFirstRound = new DevExpress.Xpf.Editors.TextEdit { Name = "txtFirstRound" };
            ((UIElement)txtFirstRound).PreviewKeyDown += new KeyEventHandler(txtLastOut_PreviewKeyDown);
            txtLastRoundFrom = new DevExpress.Xpf.Editors.TextEdit { Name = "txtLastRoundFrom" };
            ((UIElement)txtLastRoundFrom).PreviewKeyDown += new KeyEventHandler(txtLastOut_PreviewKeyDown);
            txtLastRoundTo = new DevExpress.Xpf.Editors.TextEdit { Name = "txtLastRoundTo" };
            ((UIElement)txtLastRoundTo).PreviewKeyDown += new KeyEventHandler(txtLastOut_PreviewKeyDown);
            tblRoundTo2 = new System.Windows.Controls.TextBlock { Name = "tblRoundTo2" };
            txtLastRound = new DevExpress.Xpf.Editors.TextEdit { Name = "txtLastRound" };
            ((UIElement)txtLastRound).PreviewKeyDown += new KeyEventHandler(txtLastOut_PreviewKeyDown);

            System.Windows.Controls.Grid roundGrid = new System.Windows.Controls.Grid();
            AddRow(roundGrid, tblRoundWork, txtRoundWork, tblRounding1, cboRoundWork);
            AddRow(roundGrid, tblRoundOvertime, txtRoundOvertime, tblRounding2, cboRoundOvertime);
            AddRow(roundGrid, tblRoundShort, txtRoundShort, tblRounding3, cboRoundShort);
            AddRow(roundGrid, tblFirstRound, txtFirstRoundFrom, txtFirstRoundTo, tblRoundTo1, txtFirstRound);
            AddRow(roundGrid, tblLastRound, txtLastRoundFrom, txtLastRoundTo, tblRoundTo2, txtLastRound);

            // Deduction
            tblIgnoreBreak = new System.Windows.Controls.TextBlock { Name = "tblIgnoreBreak" };
            tblIgnoreBreakDesc = new System.Windows.Controls.TextBlock { Name = "tblIgnoreBreakDesc" };
            tblAutoDeduction = new System.Windows.Controls.TextBlock { Name = "tblAutoDeduction" };
            tblDeductBreakFromOT = new System.Windows.Controls.TextBlock { Name = "tblDeductBreakFromOT" };
            tblOvertimeExceed = new System.Windows.Controls.TextBlock { Name = "tblOvertimeExceed" };
            tblDeductBreakFromWork = new System.Windows.Controls.TextBlock { Name = "tblDeductBreakFromWork" };
            tblTotalWorkExceed = new System.Windows.Controls.TextBlock { Name = "tblTotalWorkExceed" };
            tblAutoAddition = new System.Windows.Controls.TextBlock { Name = "tblAutoAddition" };
            tblAutoAddTime = new System.Windows.Controls.TextBlock { Name = "tblAutoAddTime" };
            tblWorkSurpassed = new System.Windows.Controls.TextBlock { Name = "tblWorkSurpassed" };
            chkIgnoreBreak = new DevExpress.Xpf.Editors.CheckEdit { Name = "chkIgnoreBreak" };
            chkAutoDeduction = new DevExpress.Xpf.Editors.CheckEdit { Name = "chkAutoDeduction" };
            chkAutoDeduction.Checked += new RoutedEventHandler(chkAutoDeduction_Checked);
            chkAutoDeduction.Unchecked += new RoutedEventHandler(chkAutoDeduction_Unchecked);
            chkAutoAddition = new DevExpress.Xpf.Editors.CheckEdit { Name = "chkAutoAddition" };
            chkAutoAddition.Checked += new RoutedEventHandler(chkAutoAddition_Checked);
            chkAutoAddition.Unchecked += new RoutedEventHandler(chkAutoAddition_Unchecked);
            txtDeductBreakFromOT = new DevExpress.Xpf.Editors.TextEdit { Name = "txtDeductBreakFromOT" };
            ((UIElement)txtDeductBreakFromOT).LostFocus += new RoutedEventHandler(txtDeductBreakFromOT_LostFocus);
            txtOvertimeExceed = new DevExpress.Xpf.Editors.TextEdit { Name = "txtOvertimeExceed" };
            ((UIElement)txtOvertimeExceed).LostFocus += new RoutedEventHandler(txtDeductBreakFromOT_LostFocus);
            txtDeductBreakFromWork = new DevExpress.Xpf.Editors.TextEdit { Name = "txtDeductBreakFromWork" };
            ((UIElement)txtDeductBreakFromWork).LostFocus += new RoutedEventHandler(txtDeductBreakFromOT_LostFocus);
            txtTotalWorkExceed = new DevExpress.Xpf.Editors.TextEdit { Name = "txtTotalWorkExceed" };
            ((UIElement)txtTotalWorkExceed).LostFocus += new RoutedEventHandler(txtDeductBreakFromOT_LostFocus);
            txtAutoAddTime = new DevExpress.Xpf.Editors.TextEdit { Name = "txtAutoAddTime" };
            ((UIElement)txtAutoAddTime).LostFocus += new RoutedEventHandler(txtDeductBreakFromOT_LostFocus);
            txtWorkSurpassed = new DevExpress.Xpf.Editors.TextEdit { Name = "txtWorkSurpassed" };
            ((UIElement)txtWorkSurpassed).LostFocus += new RoutedEventHandler(txtDeductBreakFromOT_LostFocus);

            System.Windows.Controls.Grid deductionGrid = new System.Windows.Controls.Grid();
            AddRow(deductionGrid, tblIgnoreBreak, chkIgnoreBreak, tblIgnoreBreakDesc);
            AddRow(deductionGrid, tblAutoDeduction, chkAutoDeduction);
            AddRow(deductionGrid, tblDeductBreakFromOT, txtDeductBreakFromOT);
            AddRow(deductionGrid, tblOvertimeExceed, txtOvertimeExceed);
            AddRow(deductionGrid, tblDeductBreakFromWork, txtDeductBreakFromWork);
            AddRow(deductionGrid, tblTotalWorkExceed, txtTotalWorkExceed);
            AddRow(deductionGrid, tblAutoAddition, chkAutoAddition);
            AddRow(deductionGrid, tblAutoAddTime, txtAutoAddTime);
            AddRow(deductionGrid, tblWorkSurpassed, txtWorkSurpassed);

            // Overtime
            tblWorkExceeds = new System.Windows.Controls.TextBlock { Name = "tblWorkExceeds" };
            txtWorkExceeds = new DevExpress.Xpf.Editors.TextEdit { Name = "txtWorkExceeds" };
            ((UIElement)txtWorkExceeds).LostFocus += new RoutedEventHandler(txtDeductBreakFromOT_LostFocus);
            grid_settings0 = new System.Windows.Controls.Grid { Name = "grid_settings0" };
            AddRow(grid_settings0, tblWorkExceeds, txtWorkExceeds);

            tblDifferentialOvertime = new System.Windows.Controls.TextBlock { Name = "tblDifferentialOvertime" };
            txtDifferentialOvertime = new DevExpress.Xpf.Editors.TextEdit { Name = "txtDifferentialOvertime" };
            ((UIElement)txtDifferentialOvertime).LostFocus += new RoutedEventHandler(txtDeductBreakFromOT_LostFocus);
            grid_settings1 = new System.Windows.Controls.Grid { Name = "grid_settings1" };
            AddRow(grid_settings1, tblDifferentialOvertime, txtDifferentialOvertime);

            tblMinMinute = new System.Windows.Controls.TextBlock { Name = "tblMinMinute" };
            txtMinOT = new DevExpress.Xpf.Editors.TextEdit { Name = "txtMinOT" };
            ((UIElement)txtMinOT).LostFocus += new RoutedEventHandler(txtRoundWork_LostFocus);
            grid_settings2 = new System.Windows.Controls.Grid { Name = "grid_settings2" };
            AddRow(grid_settings2, tblMinMinute, txtMinOT);

            tblMaxHour = new System.Windows.Controls.TextBlock { Name = "tblMaxHour" };
            txtMaxOT = new DevExpress.Xpf.Editors.TextEdit { Name = "txtMaxOT" };
            ((UIElement)txtMaxOT).LostFocus += new RoutedEventHandler(txtDeductBreakFromOT_LostFocus);
            grid_settings3 = new System.Windows.Controls.Grid { Name = "grid_settings3" };
            AddRow(grid_settings3, tblMaxHour, txtMaxOT);

            // Double
            tblDoubleTime = new System.Windows.Controls.TextBlock { Name = "tblDoubleTime" };
            chkDoubleTime = new DevExpress.Xpf.Editors.CheckEdit { Name = "chkDoubleTime" };
            chkDoubleTime.Checked += new RoutedEventHandler(chkDoubleTime_Checked);
            chkDoubleTime.Unchecked += new RoutedEventHandler(chkDoubleTime_Unchecked);
            tblDoubleIgnore_R = new System.Windows.Controls.TextBlock { Name = "tblDoubleIgnore_R" };
            chkDoubleIgnore = new DevExpress.Xpf.Editors.CheckEdit { Name = "chkDoubleIgnore" };
            grid_settings7 = new System.Windows.Controls.Grid { Name = "grid_settings7" };
            AddRow(grid_settings7, tblDoubleTime, chkDoubleTime, tblDoubleIgnore_R, chkDoubleIgnore);

            tblDoubleTime_O = new System.Windows.Controls.TextBlock { Name = "tblDoubleTime_O" };
            chkDoubleTime_O = new DevExpress.Xpf.Editors.CheckEdit { Name = "chkDoubleTime_O" };
            chkDoubleTime_O.Checked += new RoutedEventHandler(chkDoubleTime_Checked);
            chkDoubleTime_O.Unchecked += new RoutedEventHandler(chkDoubleTime_Unchecked);
            tblDoubleIgnore_O = new System.Windows.Controls.TextBlock { Name = "tblDoubleIgnore_O" };
            chkDoubleIgnore_O = new DevExpress.Xpf.Editors.CheckEdit { Name = "chkDoubleIgnore_O" };
            grid_settings8 = new System.Windows.Controls.Grid { Name = "grid_settings8" };
            AddRow(grid_settings8, tblDoubleTime_O, chkDoubleTime_O, tblDoubleIgnore_O, chkDoubleIgnore_O);

            tblDoubleTime_H = new System.Windows.Controls.TextBlock { Name = "tblDoubleTime_H" };
            chkDoubleTime_H = new DevExpress.Xpf.Editors.CheckEdit { Name = "chkDoubleTime_H" };
            chkDoubleTime_H.Checked += new RoutedEventHandler(chkDoubleTime_Checked);
            chkDoubleTime_H.Unchecked += new RoutedEventHandler(chkDoubleTime_Unchecked);
            tblDoubleIgnore_H = new System.Windows.Controls.TextBlock { Name = "tblDoubleIgnore_H" };
            chkDoubleIgnore_H = new DevExpress.Xpf.Editors.CheckEdit { Name = "chkDoubleIgnore_H" };
            grid_settings9 = new System.Windows.Controls.Grid { Name = "grid_settings9" };
            AddRow(grid_settings9, tblDoubleTime_H, chkDoubleTime_H, tblDoubleIgnore_H, chkDoubleIgnore_H);

            System.Windows.Controls.StackPanel doublePanel = new System.Windows.Controls.StackPanel();
            doublePanel.Children.Add(grid_settings7);
            doublePanel.Children.Add(grid_settings8);
            doublePanel.Children.Add(grid_settings9);
            grpDouble = new System.Windows.Controls.GroupBox { Name = "grpDouble", Content = doublePanel };

            System.Windows.Controls.StackPanel overtimePanel = new System.Windows.Controls.StackPanel();
            overtimePanel.Children.Add(grid_settings0);
            overtimePanel.Children.Add(grid_settings1);
            overtimePanel.Children.Add(grid_settings2);
            overtimePanel.Children.Add(grid_settings3);
            overtimePanel.Children.Add(grpDouble);

            // Users
            FrameworkElementFactory selectFactory = new FrameworkElementFactory(typeof(System.Windows.Controls.CheckBox));
            selectFactory.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler(CheckBox_Click));

            Select = new DevExpress.Xpf.Grid.GridColumn { Name = "Select", CellTemplate = new DataTemplate { VisualTree = selectFactory } };
            grcNo1 = new DevExpress.Xpf.Grid.GridColumn { Name = "grcNo1" };
            grcUserID = new DevExpress.Xpf.Grid.GridColumn { Name = "grcUserID" };
            grcEmployeeID = new DevExpress.Xpf.Grid.GridColumn { Name = "grcEmployeeID" };
            grcUsername = new DevExpress.Xpf.Grid.GridColumn { Name = "grcUsername" };
            grcName = new DevExpress.Xpf.Grid.GridColumn { Name = "grcName" };
            grcLastName = new DevExpress.Xpf.Grid.GridColumn { Name = "grcLastName" };
            grcDepartment = new DevExpress.Xpf.Grid.GridColumn { Name = "grcDepartment" };
            grcUserGroup = new DevExpress.Xpf.Grid.GridColumn { Name = "grcUserGroup" };
            grcPayClassID = new DevExpress.Xpf.Grid.GridColumn { Name = "grcPayClassID" };
            grcFlag = new DevExpress.Xpf.Grid.GridColumn { Name = "grcFlag" };
            tableView2 = new DevExpress.Xpf.Grid.TableView { Name = "tableView2" };

            gridControl2 = new DevExpress.Xpf.Grid.GridControl { Name = "gridControl2" };
            gridControl2.CustomColumnDisplayText += new DevExpress.Xpf.Grid.CustomColumnDisplayTextEventHandler(gridControl2_CustomDisplayText);
            gridControl2.CustomColumnSort += new DevExpress.Xpf.Grid.CustomColumnSortEventHandler(gridControl2_CustomColumnSort);
            gridControl2.Columns.Add(Select);
            gridControl2.Columns.Add(grcNo1);
            gridControl2.Columns.Add(grcUserID);
            gridControl2.Columns.Add(grcEmployeeID);
            gridControl2.Columns.Add(grcUsername);
            gridControl2.Columns.Add(grcName);
            gridControl2.Columns.Add(grcLastName);
            gridControl2.Columns.Add(grcDepartment);
            gridControl2.Columns.Add(grcUserGroup);
            gridControl2.Columns.Add(grcPayClassID);
            gridControl2.Columns.Add(grcFlag);
            gridControl2.View = tableView2;

            btnAdd1 = new System.Windows.Controls.Button { Name = "btnAdd1" };
            btnAdd1.Click += new RoutedEventHandler(btnAdd1_Click);
            btnDelete1 = new System.Windows.Controls.Button { Name = "btnDelete1" };
            btnDelete1.Click += new RoutedEventHandler(btnDelete1_Click);

            System.Windows.Controls.StackPanel userButtons = new System.Windows.Controls.StackPanel { Orientation = Orientation.Horizontal };
            userButtons.Children.Add(btnAdd1);
            userButtons.Children.Add(btnDelete1);

            System.Windows.Controls.Grid userGrid = new System.Windows.Controls.Grid();
            AddRow(userGrid, gridControl2);
            AddRow(userGrid, userButtons);

            // Tabs
            dXTabItem1 = new DevExpress.Xpf.Core.DXTabItem { Name = "dXTabItem1" };
            dXTabItem2 = new DevExpress.Xpf.Core.DXTabItem { Name = "dXTabItem2" };
            dXTabItem3 = new DevExpress.Xpf.Core.DXTabItem { Name = "dXTabItem3", Content = scanGrid };
            dXTabItem4 = new DevExpress.Xpf.Core.DXTabItem { Name = "dXTabItem4", Content = roundGrid };
            dXTabItem5 = new DevExpress.Xpf.Core.DXTabItem { Name = "dXTabItem5", Content = deductionGrid };
            dXTabItem6 = new DevExpress.Xpf.Core.DXTabItem { Name = "dXTabItem6", Content = overtimePanel };
            dXTabItem7 = new DevExpress.Xpf.Core.DXTabItem { Name = "dXTabItem7", Content = userGrid };

            dXTabControl1 = new DevExpress.Xpf.Core.DXTabControl { Name = "dXTabControl1" };
            dXTabControl1.Items.Add(dXTabItem1);
            dXTabControl1.Items.Add(dXTabItem2);
            dXTabControl1.Items.Add(dXTabItem3);
            dXTabControl1.Items.Add(dXTabItem4);
            dXTabControl1.Items.Add(dXTabItem5);
            dXTabControl1.Items.Add(dXTabItem6);
            dXTabControl1.Items.Add(dXTabItem7);
            dXTabControl1.SelectionChanged += new DevExpress.Xpf.Core.TabControlSelectionChangedEventHandler(ReportsSelectionChanged);

            grid2 = new System.Windows.Controls.Grid { Name = "grid2" };
            grid2.Children.Add(dXTabControl1);

            // Edit panel
            barProgress = new DevExpress.Xpf.Editors.ProgressBarEdit { Name = "barProgress" };
            btnEdit = new System.Windows.Controls.Button { Name = "btnEdit" };
            btnEdit.Click += new RoutedEventHandler(btnEdit_Click);
            btnCancel = new System.Windows.Controls.Button { Name = "btnCancel" };
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            btnApply = new System.Windows.Controls.Button { Name = "btnApply" };
            btnApply.Click += new RoutedEventHandler(btnApply_Click);

            System.Windows.Controls.Grid editGrid = new System.Windows.Controls.Grid();
            AddRow(editGrid, barProgress, btnEdit, btnCancel, btnApply);

            grid1 = new System.Windows.Controls.Grid { Name = "grid1" };
            AddRow(grid1, groupBox1);
            AddRow(grid1, grid2);
            AddRow(grid1, editGrid);

            scrollViewer = new System.Windows.Controls.ScrollViewer { Name = "scrollViewer", Content = grid1 };
            Content = scrollViewer;
        }

        /// <summary>
        /// Appends one auto-height row to the grid and puts cell i in column i. Columns are added
        /// on demand, so a grid ends up as wide as its widest row.
        /// </summary>
        private static void AddRow(System.Windows.Controls.Grid grid, params UIElement[] cells)
        {
            // The new row's index is the row count before adding, so rows stay in call order. For
            // example, the third call on generalGrid puts the description row at index 2.
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Columns only grow and never shrink. In roundGrid the first row's four cells create
            // four columns, and the fourth row's five cells add a fifth.
            while (grid.ColumnDefinitions.Count < cells.Length)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }
            for (int i = 0; i < cells.Length; i++)
            {
                // A null cell still uses up its column index, so later cells keep their position.
                // The description row passes null first, which puts tblDesc in column 1 under
                // tblName.
                if (cells[i] == null) continue;
                // Row and column must be set as attached properties on the child. Adding a child
                // without them would put it in row 0, column 0.
                System.Windows.Controls.Grid.SetRow(cells[i], row);
                System.Windows.Controls.Grid.SetColumn(cells[i], i);
                grid.Children.Add(cells[i]);
            }
        }

        #endregion
    }
}
