using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace Ingress.Monitoring
{
    public partial class pnlMonitor : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// There is one context menu per door slot, numbered 0 to 5. Adding a slot means adding
        /// another field here.
        /// </summary>
        private ContextMenu contextMenuDoor0;
        private ContextMenu contextMenuDoor1;
        private ContextMenu contextMenuDoor2;
        private ContextMenu contextMenuDoor3;
        private ContextMenu contextMenuDoor4;
        private ContextMenu contextMenuDoor5;
        public Grid gCurrentSelectedDoor;
        /// <summary>
        /// These are paired with dic_FilterSqlConditions and dic_FilterSqlConditionsRealTime below.
        /// The log tab and the real-time tab keep separate filter state, so changing a filter on
        /// one tab leaves the other as it was.
        /// </summary>
        private DataTable dtCheckBox;
        private DataTable dtCheckBoxRealTime;
        private DataTable dtCheckBoxHealthRealTime;
        /// <summary>
        /// The start and end flags are kept apart for access records and health records. Pausing
        /// one feed does not change the state of the other.
        /// </summary>
        private bool isRecordStart;
        private bool isRecordEnd;
        private bool isHealthRecordStart;
        private bool isHealthRecordEnd;
        private DataTable dtDevice;
        private DataTable dtDeviceQuery;
        private DataTable dtEvent;
        private DataTable dtEventQuery;
        private DataTable dtSelectedDoor;
        private DataTable dtUser;
        private DataTable dtUserQuery;
        private string User;
        /// <summary>
        /// There is one flag per indicator direction. Each one is tracked on its own, so several
        /// indicators can blink at the same time.
        /// </summary>
        private bool isBlinking;
        private bool isBlinkingEntrance;
        private bool isBlinkingEntranceLeft;
        private bool isBlinkingEntranceRight;
        private bool isBlinkingExit;
        private bool isBlinkingExitLeft;
        private bool isBlinkingExitRight;
        private bool isBlinkingLeft;
        private bool isBlinkingRight;
        /// <summary>
        /// This is keyed by filter name. Adding an entry under a key that already exists fails,
        /// while assigning through the indexer replaces the old value.
        /// </summary>
        private Dictionary<string, string> dic_FilterSqlConditions;
        private Dictionary<string, string> dic_FilterSqlConditionsRealTime;
        private string str_Selected_Date;
        private string StrSqlDate;
        private string strSqlDeviceID;
        private string sqlDeviceIDist;
        private string sqlDeviceIDListRealTime;
        private string StrSqlEvent;
        private string strSqlInOutGroup;
        private string sqlImg0;
        private string sqlImg0RealTime;
        private string strSqlHealthDoor;
        private string strSqlHealthCriteria;
        private string strSqlLogCriteria;
        private string strSqlLogJoin;
        private string strSqlLogSelect;
        private string strSqlLogUserRecord;
        private string StrSqlUser;
        private DataTable dtEventPicture;
        private List<objLastVeriedUserInfo> lastVerifiedUsers;
        /// <summary>
        /// Dedicated lock objects are private and readonly, so no outside code can lock on them and
        /// the lock identity cannot be swapped while a thread holds it. Each guards a different
        /// refresh path, so the user record, health record and access log refreshes do not block
        /// one another.
        /// </summary>
        private readonly object _refreshLogUserRecord = new object();
        private readonly object _refreshLogHealthRecord = new object();
        private readonly object _refreshAccessLog = new object();
        /// <summary>
        /// Kept separate from the refresh locks above, so monitor event handling does not wait on a
        /// log refresh.
        /// </summary>
        private readonly object _monitorEventLocker = new object();
        /// <summary>
        /// A compile-time constant, so its value is baked into every place that reads it. Changing
        /// it means rebuilding everything that uses it.
        /// </summary>
        private const int activeMonitorsCount = 8;
        private System.Timers.Timer tmEventSynchronizationTimer;
        private bool isMonitorEventSaved;
        /// <summary>
        /// Static, so one value is shared by every panel instance in the process rather than kept
        /// per panel. Any code that reads and advances it from more than one panel or thread has to
        /// account for that sharing.
        /// </summary>
        private static long lastSavedPictureName;

        /// <summary>
        /// These fields refer to the named elements of the markup for this partial class. Renaming
        /// one here without renaming its element in the markup breaks the binding between them.
        /// </summary>
        internal ScrollViewer scrollViewer;
        internal TabControl tabUC;
        internal TabItem tabDoorZone;
        internal Button btnOpenDoor;
        internal Button btnCloseDoor;
        internal Button btnReleaseAlarm;
        internal Button btnResetAllAlarm;
        internal Button btnShowLiveView;
        internal Grid gList;
        internal Canvas pnlDoor;
        internal GroupBox grpLastVerifiedUser;
        internal TextBlock txtLastVerified_UserID;
        internal TextBlock txtLastVerified_Name;
        internal TextBlock txtLastVerified_Department;
        internal TextBlock txtLastVerified_DoorName;
        internal TextBlock txtLastVerified_DateTime;
        internal DevExpress.Xpf.Editors.ImageEdit imgUser;
        internal Grid gbFilter;
        internal CheckBox checkAll;
        internal TextBlock tblCheckAll;
        internal CheckBox checkFail;
        internal TextBlock tblCheckFail;
        internal CheckBox checkNormal;
        internal TextBlock tblCheckNormal;
        internal CheckBox checkAlarm;
        internal TextBlock tblCheckAlarm;
        internal Button btnSelDoor;
        internal DevExpress.Xpf.Editors.TextEdit txtDeviceID_2;
        internal Label lblDeviceID_2;
        internal GridControl grdListMonitor;
        internal GridColumn ListMonitorDate;
        internal GridColumn ListMonitorDeviceID;
        internal GridColumn ListMonitorDoor;
        internal GridColumn ListMonitorInOut;
        internal GridColumn ListMonitorEvent;
        internal GridColumn ListMonitorUserID;
        internal GridColumn ListMonitorUser;
        internal GridColumn ListMonitorCardNum;
        internal GridColumn ListMonitorDoorID;
        internal GridColumn ListMonitorAcDate;
        internal GridColumn ListImgCCTV;
        internal GridColumn ListEventType;
        internal GridColumn ListAcCamera;
        internal TableView ListTableView;
        internal TabItem TabMonitoring;
        internal Grid gRealTimeList;
        internal Label lblStatus;
        internal Button btnStart;
        internal Button btnPause;
        internal Button btnMonitorClear;
        internal TextBlock txtStatus;
        internal Grid gbFilterRealTime;
        internal CheckBox checkAllRealTime;
        internal TextBlock tblCheckAllRealTime;
        internal CheckBox checkFailRealTime;
        internal TextBlock tblCheckFailRealTime;
        internal CheckBox checkNormalRealTime;
        internal TextBlock tblCheckNormalRealTime;
        internal CheckBox checkAlarmRealTime;
        internal TextBlock tblCheckAlarmRealTime;
        internal Button btnSelDoorRealTime;
        internal DevExpress.Xpf.Editors.TextEdit txtDeviceID_2RealTime;
        internal Label lblDeviceID_2RealTime;
        internal GridControl grdMonitor;
        internal GridColumn MonitorDate;
        internal GridColumn MonitorDeviceID;
        internal GridColumn MonitorDoor;
        internal GridColumn MonitorInOut;
        internal GridColumn MonitorEvent;
        internal GridColumn MonitorUserID;
        internal GridColumn MonitorUser;
        internal GridColumn MonitorCardNum;
        internal GridColumn MonitorDoorID;
        internal GridColumn MonitorAcDate;
        internal GridColumn MonitorImgCCTV;
        internal GridColumn MonitorEventType;
        internal GridColumn MonitorAcCamera;
        internal TableView tableView3;
        internal TabItem tabHealthScreeningMonitoring;
        internal Grid gHealthRealTimeList;
        internal Label lblHealthStatus;
        internal Button btnHealthStart;
        internal Button btnHealthPause;
        internal Button btnHealthMonitorClear;
        internal TextBlock txtHealthStatus;
        internal Grid gbHealthFilterRealTime;
        internal CheckBox chkHealthAll;
        internal TextBlock tblHealthAll;
        internal CheckBox chkHealthNormal;
        internal TextBlock tblHealthNormal;
        internal CheckBox chkHealthException;
        internal TextBlock tblHealthException;
        internal CheckBox chkHealthMask;
        internal TextBlock tblHealthMask;
        internal Button btnHealthSelDoor;
        internal DevExpress.Xpf.Editors.TextEdit txtHealthDoor;
        internal Label lblHealthDoor;
        internal GridControl grdHealthMonitor;
        internal GridColumn HealthMonitorDate;
        internal GridColumn HealthMonitorDeviceID;
        internal GridColumn HealthMonitorDoor;
        internal GridColumn HealthMonitorUserID;
        internal GridColumn HealthMonitorUser;
        internal GridColumn HealthMonitorTemperature;
        internal GridColumn HealthMonitorMask;
        internal GridColumn grcHealthPhoto;
        internal GridColumn HealthMonitorAcMask;
        internal GridColumn HealthMonitorDoorID;
        internal GridColumn HealthMonitorAcDate;
        internal TableView tableView5;
        internal TabItem tabVerifiedUser;
        internal GridControl gridVerifiedUser;
        internal GridColumn grcOne;
        internal GridColumn grcTwo;
        internal GridColumn grcThree;
        internal GridColumn grcFour;
        internal TableView tableViewVerifiedUser;
        internal TabItem tabLog;
        internal Label lblPeriod;
        internal Label tblStartDate;
        internal Label tblEndDate;
        internal DevExpress.Xpf.Editors.ComboBoxEdit cboDate;
        internal FarsiDateControl txtDateFrom;
        internal FarsiDateControl txtDateTo;
        internal Label lblEvent;
        internal Label lblUser;
        internal Label lblDeviceID;
        internal TextBlock lblBRASARIXRecords;
        internal DevExpress.Xpf.Editors.TextEdit txtEvent;
        internal Button btnEvent;
        internal DevExpress.Xpf.Editors.TextEdit txtUser;
        internal Button btnUser;
        internal DevExpress.Xpf.Editors.TextEdit txtDeviceID;
        internal Button btnDevice;
        internal CheckBox chkBRASARIXRecords;
        internal Button btnGetLog;
        internal GridControl grdLog;
        internal GridColumn LogNum;
        internal GridColumn LogDate;
        internal GridColumn LogDeviceID;
        internal GridColumn LogDoor;
        internal GridColumn LogInOut;
        internal GridColumn LogEvent;
        internal GridColumn LogUserID;
        internal GridColumn LogUser;
        internal GridColumn LogCardNum;
        internal GridColumn LogDoorID;
        internal GridColumn LogAcDate;
        internal GridColumn LogAcCamera;
        internal GridColumn LogImgCCTV;
        internal TableView tableView1;
    }
}
