/*
 * Declares the instance state of a WPF user control: six door context menus, data tables, flags,
 * SQL text fragments, filter dictionaries, lock objects, a timer and one static counter. Only the
 * four lock objects and the constant get values in this declaration; every other field starts as
 * null, false or zero until other code assigns it.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace Ingress.Monitoring
{
    public partial class pnlMonitor : System.Windows.Controls.UserControl
    {
        private ContextMenu contextMenuDoor0;
        private ContextMenu contextMenuDoor1;
        private ContextMenu contextMenuDoor2;
        private ContextMenu contextMenuDoor3;
        private ContextMenu contextMenuDoor4;
        private ContextMenu contextMenuDoor5;
        /// <summary>
        /// The only public field, so code outside the class can read or replace it directly.
        /// </summary>
        public Grid gCurrentSelectedDoor;
        private DataTable dtCheckBox;
        private DataTable dtCheckBoxRealTime;
        private DataTable dtCheckBoxHealthRealTime;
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
        /// Null until assigned, so reading from it before it is created throws
        /// NullReferenceException.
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
        /// Each lock object is a separate instance, so holding one never blocks code that locks a
        /// different one.
        /// </summary>
        private readonly object _refreshLogUserRecord = new object();
        private readonly object _refreshLogHealthRecord = new object();
        private readonly object _refreshAccessLog = new object();
        private readonly object _monitorEventLocker = new object();
        /// <summary>
        /// A const is fixed at compile time and copied into each place that uses it.
        /// </summary>
        private const int activeMonitorsCount = 8;
        /// <summary>
        /// A System.Timers.Timer raises its Elapsed event on a thread-pool thread, not on the WPF
        /// UI thread.
        /// </summary>
        private System.Timers.Timer tmEventSynchronizationTimer;
        private bool isMonitorEventSaved;
        /// <summary>
        /// Static, so every pnlMonitor instance in the process shares this one value, which starts
        /// at zero.
        /// </summary>
        private static long lastSavedPictureName;
    }
}
