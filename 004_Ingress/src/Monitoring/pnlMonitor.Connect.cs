using AppLib;
using AppLib.helper;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Carousel;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using FarsiLibrary.Win;
using System.Data.SqlClient;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using VideoOS.Platform;

namespace Ingress.Monitoring
{
    public partial class pnlMonitor : UserControl, System.Windows.Markup.IComponentConnector
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                this.scrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
                return;
            case 2:
                this.tabUC = ((System.Windows.Controls.TabControl)(target));
                return;
            case 3:
                this.tabDoorZone = ((System.Windows.Controls.TabItem)(target));
                return;
            case 4:
                this.btnOpenDoor = ((System.Windows.Controls.Button)(target));
                
                #line 190 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnOpenDoor.Click += new System.Windows.RoutedEventHandler(this.btnOpenDoor_Click);
                
                #line default
                #line hidden
                return;
            case 5:
                this.btnCloseDoor = ((System.Windows.Controls.Button)(target));
                
                #line 191 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnCloseDoor.Click += new System.Windows.RoutedEventHandler(this.btnCloseDoor_Click);
                
                #line default
                #line hidden
                return;
            case 6:
                this.btnReleaseAlarm = ((System.Windows.Controls.Button)(target));
                
                #line 192 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnReleaseAlarm.Click += new System.Windows.RoutedEventHandler(this.btnReleaseAlarm_Click);
                
                #line default
                #line hidden
                return;
            case 7:
                this.btnResetAllAlarm = ((System.Windows.Controls.Button)(target));
                
                #line 193 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnResetAllAlarm.Click += new System.Windows.RoutedEventHandler(this.btnResetAllAlarm_Click);
                
                #line default
                #line hidden
                return;
            case 8:
                this.btnShowLiveView = ((System.Windows.Controls.Button)(target));
                
                #line 194 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnShowLiveView.Click += new System.Windows.RoutedEventHandler(this.btnShowLiveView_Click);
                
                #line default
                #line hidden
                return;
            case 9:
                this.gList = ((System.Windows.Controls.Grid)(target));
                return;
            case 10:
                this.pnlDoor = ((System.Windows.Controls.Canvas)(target));
                return;
            case 11:
                this.grpLastVerifiedUser = ((System.Windows.Controls.GroupBox)(target));
                return;
            case 12:
                this.txtLastVerified_UserID = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 13:
                this.txtLastVerified_Name = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 14:
                this.txtLastVerified_Department = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 15:
                this.txtLastVerified_DoorName = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 16:
                this.txtLastVerified_DateTime = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 17:
                this.imgUser = ((DevExpress.Xpf.Editors.ImageEdit)(target));
                return;
            case 18:
                this.gbFilter = ((System.Windows.Controls.Grid)(target));
                return;
            case 19:
                this.checkAll = ((System.Windows.Controls.CheckBox)(target));
                
                #line 251 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.checkAll.Click += new System.Windows.RoutedEventHandler(this.chkAllCheck_Click);
                
                #line default
                #line hidden
                return;
            case 20:
                this.tblCheckAll = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 21:
                this.checkFail = ((System.Windows.Controls.CheckBox)(target));
                
                #line 253 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.checkFail.Click += new System.Windows.RoutedEventHandler(this.chkFail_Click);
                
                #line default
                #line hidden
                return;
            case 22:
                this.tblCheckFail = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 23:
                this.checkNormal = ((System.Windows.Controls.CheckBox)(target));
                
                #line 255 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.checkNormal.Click += new System.Windows.RoutedEventHandler(this.chkFail_Click);
                
                #line default
                #line hidden
                return;
            case 24:
                this.tblCheckNormal = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 25:
                this.checkAlarm = ((System.Windows.Controls.CheckBox)(target));
                
                #line 257 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.checkAlarm.Click += new System.Windows.RoutedEventHandler(this.chkFail_Click);
                
                #line default
                #line hidden
                return;
            case 26:
                this.tblCheckAlarm = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 27:
                this.btnSelDoor = ((System.Windows.Controls.Button)(target));
                
                #line 259 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnSelDoor.Click += new System.Windows.RoutedEventHandler(this.btnSelDoor_Click);
                
                #line default
                #line hidden
                return;
            case 28:
                this.txtDeviceID_2 = ((DevExpress.Xpf.Editors.TextEdit)(target));
                
                #line 260 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.txtDeviceID_2.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.txtDeviceID_2_EditValueChanged);
                
                #line default
                #line hidden
                return;
            case 29:
                this.lblDeviceID_2 = ((System.Windows.Controls.Label)(target));
                return;
            case 30:
                this.grdListMonitor = ((DevExpress.Xpf.Grid.GridControl)(target));
                
                #line 263 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.grdListMonitor.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.grdListMonitor_MouseDoubleClick);
                
                #line default
                #line hidden
                return;
            case 31:
                this.ListMonitorDate = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 32:
                this.ListMonitorDeviceID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 33:
                this.ListMonitorDoor = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 34:
                this.ListMonitorInOut = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 35:
                this.ListMonitorEvent = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 36:
                this.ListMonitorUserID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 37:
                this.ListMonitorUser = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 38:
                this.ListMonitorCardNum = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 39:
                this.ListMonitorDoorID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 40:
                this.ListMonitorAcDate = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 41:
                this.ListImgCCTV = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 42:
                this.ListEventType = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 43:
                this.ListAcCamera = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 44:
                this.ListTableView = ((DevExpress.Xpf.Grid.TableView)(target));
                return;
            case 45:
                this.TabMonitoring = ((System.Windows.Controls.TabItem)(target));
                return;
            case 46:
                this.gRealTimeList = ((System.Windows.Controls.Grid)(target));
                return;
            case 47:
                this.lblStatus = ((System.Windows.Controls.Label)(target));
                return;
            case 48:
                this.btnStart = ((System.Windows.Controls.Button)(target));
                
                #line 374 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnStart.Click += new System.Windows.RoutedEventHandler(this.btnStart_Click);
                
                #line default
                #line hidden
                return;
            case 49:
                this.btnPause = ((System.Windows.Controls.Button)(target));
                
                #line 375 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnPause.Click += new System.Windows.RoutedEventHandler(this.btnPause_Click);
                
                #line default
                #line hidden
                return;
            case 50:
                this.btnMonitorClear = ((System.Windows.Controls.Button)(target));
                
                #line 376 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnMonitorClear.Click += new System.Windows.RoutedEventHandler(this.btnMonitorClear_Click);
                
                #line default
                #line hidden
                return;
            case 51:
                this.txtStatus = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 52:
                this.gbFilterRealTime = ((System.Windows.Controls.Grid)(target));
                return;
            case 53:
                this.checkAllRealTime = ((System.Windows.Controls.CheckBox)(target));
                
                #line 395 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.checkAllRealTime.Click += new System.Windows.RoutedEventHandler(this.chkRealAllCheck_Click);
                
                #line default
                #line hidden
                return;
            case 54:
                this.tblCheckAllRealTime = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 55:
                this.checkFailRealTime = ((System.Windows.Controls.CheckBox)(target));
                
                #line 397 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.checkFailRealTime.Click += new System.Windows.RoutedEventHandler(this.chkFailRealTime_Click);
                
                #line default
                #line hidden
                return;
            case 56:
                this.tblCheckFailRealTime = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 57:
                this.checkNormalRealTime = ((System.Windows.Controls.CheckBox)(target));
                
                #line 399 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.checkNormalRealTime.Click += new System.Windows.RoutedEventHandler(this.chkFailRealTime_Click);
                
                #line default
                #line hidden
                return;
            case 58:
                this.tblCheckNormalRealTime = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 59:
                this.checkAlarmRealTime = ((System.Windows.Controls.CheckBox)(target));
                
                #line 401 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.checkAlarmRealTime.Click += new System.Windows.RoutedEventHandler(this.chkFailRealTime_Click);
                
                #line default
                #line hidden
                return;
            case 60:
                this.tblCheckAlarmRealTime = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 61:
                this.btnSelDoorRealTime = ((System.Windows.Controls.Button)(target));
                
                #line 403 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnSelDoorRealTime.Click += new System.Windows.RoutedEventHandler(this.btnSelDoorRealTime_Click);
                
                #line default
                #line hidden
                return;
            case 62:
                this.txtDeviceID_2RealTime = ((DevExpress.Xpf.Editors.TextEdit)(target));
                
                #line 404 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.txtDeviceID_2RealTime.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.txtDeviceID_2RealTime_EditValueChanged);
                
                #line default
                #line hidden
                return;
            case 63:
                this.lblDeviceID_2RealTime = ((System.Windows.Controls.Label)(target));
                return;
            case 64:
                this.grdMonitor = ((DevExpress.Xpf.Grid.GridControl)(target));
                
                #line 407 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.grdMonitor.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.grdMonitor_MouseDoubleClick);
                
                #line default
                #line hidden
                return;
            case 65:
                this.MonitorDate = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 66:
                this.MonitorDeviceID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 67:
                this.MonitorDoor = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 68:
                this.MonitorInOut = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 69:
                this.MonitorEvent = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 70:
                this.MonitorUserID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 71:
                this.MonitorUser = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 72:
                this.MonitorCardNum = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 73:
                this.MonitorDoorID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 74:
                this.MonitorAcDate = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 75:
                this.MonitorImgCCTV = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 76:
                this.MonitorEventType = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 77:
                this.MonitorAcCamera = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 78:
                this.tableView3 = ((DevExpress.Xpf.Grid.TableView)(target));
                return;
            case 79:
                this.tabHealthScreeningMonitoring = ((System.Windows.Controls.TabItem)(target));
                return;
            case 80:
                this.gHealthRealTimeList = ((System.Windows.Controls.Grid)(target));
                return;
            case 81:
                this.lblHealthStatus = ((System.Windows.Controls.Label)(target));
                return;
            case 82:
                this.btnHealthStart = ((System.Windows.Controls.Button)(target));
                
                #line 474 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnHealthStart.Click += new System.Windows.RoutedEventHandler(this.btnStart_Click);
                
                #line default
                #line hidden
                return;
            case 83:
                this.btnHealthPause = ((System.Windows.Controls.Button)(target));
                
                #line 475 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnHealthPause.Click += new System.Windows.RoutedEventHandler(this.btnPause_Click);
                
                #line default
                #line hidden
                return;
            case 84:
                this.btnHealthMonitorClear = ((System.Windows.Controls.Button)(target));
                
                #line 476 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnHealthMonitorClear.Click += new System.Windows.RoutedEventHandler(this.btnHealthMonitorClear_Click);
                
                #line default
                #line hidden
                return;
            case 85:
                this.txtHealthStatus = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 86:
                this.gbHealthFilterRealTime = ((System.Windows.Controls.Grid)(target));
                return;
            case 87:
                this.chkHealthAll = ((System.Windows.Controls.CheckBox)(target));
                
                #line 493 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.chkHealthAll.Click += new System.Windows.RoutedEventHandler(this.chkHealthAll_Click);
                
                #line default
                #line hidden
                return;
            case 88:
                this.tblHealthAll = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 89:
                this.chkHealthNormal = ((System.Windows.Controls.CheckBox)(target));
                
                #line 495 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.chkHealthNormal.Click += new System.Windows.RoutedEventHandler(this.chkHealthNormal_Click);
                
                #line default
                #line hidden
                return;
            case 90:
                this.tblHealthNormal = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 91:
                this.chkHealthException = ((System.Windows.Controls.CheckBox)(target));
                
                #line 497 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.chkHealthException.Click += new System.Windows.RoutedEventHandler(this.chkHealthNormal_Click);
                
                #line default
                #line hidden
                return;
            case 92:
                this.tblHealthException = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 93:
                this.chkHealthMask = ((System.Windows.Controls.CheckBox)(target));
                
                #line 499 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.chkHealthMask.Click += new System.Windows.RoutedEventHandler(this.chkHealthNormal_Click);
                
                #line default
                #line hidden
                return;
            case 94:
                this.tblHealthMask = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 95:
                this.btnHealthSelDoor = ((System.Windows.Controls.Button)(target));
                
                #line 501 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnHealthSelDoor.Click += new System.Windows.RoutedEventHandler(this.btnHealthSelDoor_Click);
                
                #line default
                #line hidden
                return;
            case 96:
                this.txtHealthDoor = ((DevExpress.Xpf.Editors.TextEdit)(target));
                
                #line 502 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.txtHealthDoor.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.txtHealthDoor_EditValueChanged);
                
                #line default
                #line hidden
                return;
            case 97:
                this.lblHealthDoor = ((System.Windows.Controls.Label)(target));
                return;
            case 98:
                this.grdHealthMonitor = ((DevExpress.Xpf.Grid.GridControl)(target));
                
                #line 505 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.grdHealthMonitor.CustomUnboundColumnData += new DevExpress.Xpf.Grid.GridColumnDataEventHandler(this.grdHealthMonitor_CustomUnboundColumnData);
                
                #line default
                #line hidden
                
                #line 506 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.grdHealthMonitor.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.grdHealthMonitor_MouseDoubleClick);
                
                #line default
                #line hidden
                return;
            case 99:
                this.HealthMonitorDate = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 100:
                this.HealthMonitorDeviceID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 101:
                this.HealthMonitorDoor = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 102:
                this.HealthMonitorUserID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 103:
                this.HealthMonitorUser = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 104:
                this.HealthMonitorTemperature = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 105:
                this.HealthMonitorMask = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 106:
                this.grcHealthPhoto = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 107:
                this.HealthMonitorAcMask = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 108:
                this.HealthMonitorDoorID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 109:
                this.HealthMonitorAcDate = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 110:
                this.tableView5 = ((DevExpress.Xpf.Grid.TableView)(target));
                return;
            case 111:
                this.tabVerifiedUser = ((System.Windows.Controls.TabItem)(target));
                return;
            case 112:
                this.gridVerifiedUser = ((DevExpress.Xpf.Grid.GridControl)(target));
                return;
            case 113:
                this.grcOne = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 114:
                this.grcTwo = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 115:
                this.grcThree = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 116:
                this.grcFour = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 117:
                this.tableViewVerifiedUser = ((DevExpress.Xpf.Grid.TableView)(target));
                return;
            case 118:
                this.tabLog = ((System.Windows.Controls.TabItem)(target));
                return;
            case 119:
                this.lblPeriod = ((System.Windows.Controls.Label)(target));
                return;
            case 120:
                this.tblStartDate = ((System.Windows.Controls.Label)(target));
                return;
            case 121:
                this.tblEndDate = ((System.Windows.Controls.Label)(target));
                return;
            case 122:
                this.cboDate = ((DevExpress.Xpf.Editors.ComboBoxEdit)(target));
                
                #line 674 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.cboDate.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.cboDate_EditValueChanged);
                
                #line default
                #line hidden
                return;
            case 123:
                this.txtDateFrom = ((FarsiDateControl)(target));
                return;
            case 124:
                this.txtDateTo = ((FarsiDateControl)(target));
                return;
            case 125:
                this.lblEvent = ((System.Windows.Controls.Label)(target));
                return;
            case 126:
                this.lblUser = ((System.Windows.Controls.Label)(target));
                return;
            case 127:
                this.lblDeviceID = ((System.Windows.Controls.Label)(target));
                return;
            case 128:
                this.lblBRASARIXRecords = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 129:
                this.txtEvent = ((DevExpress.Xpf.Editors.TextEdit)(target));
                return;
            case 130:
                this.btnEvent = ((System.Windows.Controls.Button)(target));
                
                #line 698 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnEvent.Click += new System.Windows.RoutedEventHandler(this.btnEvent_Click);
                
                #line default
                #line hidden
                return;
            case 131:
                this.txtUser = ((DevExpress.Xpf.Editors.TextEdit)(target));
                return;
            case 132:
                this.btnUser = ((System.Windows.Controls.Button)(target));
                
                #line 700 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnUser.Click += new System.Windows.RoutedEventHandler(this.btnUser_Click);
                
                #line default
                #line hidden
                return;
            case 133:
                this.txtDeviceID = ((DevExpress.Xpf.Editors.TextEdit)(target));
                return;
            case 134:
                this.btnDevice = ((System.Windows.Controls.Button)(target));
                
                #line 702 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnDevice.Click += new System.Windows.RoutedEventHandler(this.btnDevice_Click);
                
                #line default
                #line hidden
                return;
            case 135:
                this.chkBRASARIXRecords = ((System.Windows.Controls.CheckBox)(target));
                return;
            case 136:
                this.btnGetLog = ((System.Windows.Controls.Button)(target));
                
                #line 704 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.btnGetLog.Click += new System.Windows.RoutedEventHandler(this.btnGetLog_Click);
                
                #line default
                #line hidden
                return;
            case 137:
                this.grdLog = ((DevExpress.Xpf.Grid.GridControl)(target));
                
                #line 706 "..\..\..\Monitoring\pnlMonitor.xaml"
                this.grdLog.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.grdLog_MouseDoubleClick);
                
                #line default
                #line hidden
                return;
            case 138:
                this.LogNum = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 139:
                this.LogDate = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 140:
                this.LogDeviceID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 141:
                this.LogDoor = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 142:
                this.LogInOut = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 143:
                this.LogEvent = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 144:
                this.LogUserID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 145:
                this.LogUser = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 146:
                this.LogCardNum = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 147:
                this.LogDoorID = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 148:
                this.LogAcDate = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 149:
                this.LogAcCamera = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 150:
                this.LogImgCCTV = ((DevExpress.Xpf.Grid.GridColumn)(target));
                return;
            case 151:
                this.tableView1 = ((DevExpress.Xpf.Grid.TableView)(target));
                return;
            }
            this._contentLoaded = true;
        }
    }
}
