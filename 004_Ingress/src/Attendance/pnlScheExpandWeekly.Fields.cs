using System.Collections.Generic;
using System.Data;
using AppLib.model;
using DevExpress.Xpf.Editors;
using Ingress.Model_View_ViewModel;

namespace Ingress.Attendance
{
    /// <summary>
    /// The constructor of pnlScheExpandWeekly and the state its pieces share: the two weekday tables,
    /// the schedule being edited and the templates and schedules the copy-from and template boxes offer.
    /// </summary>
    public partial class pnlScheExpandWeekly
    {
        private string sID = string.Empty;
        private string sWork = string.Empty;
        private string sDesc = string.Empty;
        private string sName = string.Empty;

        /// <summary>
        /// The weekly part of a new schedule: the schedule's ID, its work type, description and
        /// name, which the name and description boxes show.
        /// </summary>
        public pnlScheExpandWeekly(string scheduleId, string work, string desc, string name)
        {
            InitializeComponent();
            sID = scheduleId;
            sWork = work;
            sDesc = desc;
            sName = name;
            txtName.Text = name;
            txtDesc.Text = desc;
            LoadUI();
            SetLocalizedTitles();
        }

        private List<Combo> ListYesNoValue;
        private List<Combo> ListOTtoWork;
        private object ListRoundWork;

        /// <summary>
        /// Fills a Yes/No box from the Yes/No list.
        /// </summary>
        private void ApplyComboBoxYesNo(ComboBoxEdit cbo)
        {
            cbo.ItemsSource = ListYesNoValue;
            cbo.DisplayMember = "sDisplay";
            cbo.ValueMember = "iValue";
        }

        /// <summary>
        /// Fills the box that tells whether overtime done counts as work.
        /// </summary>
        private void ApplyComboBoxUnitOT_DoneToWork(ComboBoxEdit cbo)
        {
            cbo.ItemsSource = ListOTtoWork;
            cbo.DisplayMember = "sDisplay";
            cbo.ValueMember = "iValue";
        }

        private DataTable DT1;
        private DataTable DT2;

        private ObjSche objSche;
        private ObjScheSettings objScheSettings;
        private ObjScheWeekday objScheWeekday;
        private List<ObjSche> _objSche = new List<ObjSche>();
        private List<ObjScheSettings> _objScheSettings = new List<ObjScheSettings>();
        private List<ObjScheWeekday> _objScheWeekday = new List<ObjScheWeekday>();

        private List<ObjSche> _objTemplate = new List<ObjSche>();
        private List<ObjScheSettings> _objSettingsTemplate = new List<ObjScheSettings>();
        private List<ObjScheWeekday> _objWeekdayTemplate = new List<ObjScheWeekday>();

        private List<ScheduleCollection> _listTemplate;
        private List<ScheduleCollection> _listSchedule;

        private string fDayCap = string.Empty;
        private string hDayCap = string.Empty;

        private bool OnScan;
        private bool bReplaced;
        private bool skipAutoMatch;

        /// <summary>The items of the overtime and lunch calculation boxes, of the auto-break column and of the shift columns.</summary>
        private object overtimeCalcItems;
        private object lunchCalcItems;
        private object autoBreakItems;
        private object drpSource;
    }
}
