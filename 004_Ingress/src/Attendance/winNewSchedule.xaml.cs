/*
 * A DevExpress window that sets itself up for a schedule by a status string and a numeric ID. The
 * constructor loads the XAML, adds one column to dTableSche, stores the ID and status, labels the
 * title and buttons through clsFuncs.PopulateMultilangual according to the status, and then calls
 * LoadUI with the ID. Almost all other state lives in the long run of fields below. String fields
 * start empty, flags false, counters zero, and several tables and panels start null. Because
 * ApplyLanguage and LoadUI both run inside the constructor, anything a caller assigns to the
 * public fields afterwards is set only after both calls have finished.
 */
using System.Windows;
using System.Data;
using AppLib.lib;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using DevExpress.XtraEditors;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winNewSchedule.xaml
    /// </summary>
    public partial class winNewSchedule : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// These three public names start as empty strings rather than null, so code that reads
        /// them can call string members on them without a null check until something assigns null.
        /// </summary>
        public string sName = string.Empty;
        public string sName2 = string.Empty;
        public string sName3 = string.Empty;

        /// <summary>
        /// This public identifier string also starts empty. Being public, it can be read or
        /// replaced by any code holding the window.
        /// </summary>
        public string sID = string.Empty;

        public string sDesc = string.Empty;

        public string sNameSchedule = string.Empty;

        /// <summary>
        /// These five public strings with the sD_ prefix all start empty. A caller can assign them
        /// only after construction, which is after LoadUI has already run.
        /// </summary>
        public string sD_shiftNo = string.Empty;
        public string sD_Name2 = string.Empty;
        public string sD_Name3 = string.Empty;
        public string sD_sID2 = string.Empty;
        public string sD_sID3 = string.Empty;

        /// <summary>
        /// These public flags are explicitly initialised to false, which is the same value a bool
        /// field would get by default.
        /// </summary>
        public bool isSelectAll = false;
        public bool isDailyOnly = false;

        /// <summary>
        /// These three expand flags start false. Since they are public, a value set by the caller
        /// lands after the constructor's LoadUI call has returned.
        /// </summary>
        public bool isExpandWeekly = false;
        public bool isExpandFlexi = false;
        public bool isExpandDaily = false;

        /// <summary>
        /// These three call flags also start false and follow the same timing rule: the
        /// constructor's LoadUI call has already completed before any caller can assign them.
        /// </summary>
        public bool isCallScheWeekly = false;
        public bool isCallScheDaily = false;
        public bool isCallScheFlexi = false;

        public bool isCompressedSchedule = false;

        /// <summary>
        /// This table is created by its field initialiser, which runs before the constructor body,
        /// so the Columns.Add call in the constructor always has a non-null table to work on.
        /// </summary>
        public DataTable dTableSche = new DataTable();
        /// <summary>
        /// These panel fields have no initialiser, so each holds null until it is assigned. Any
        /// member access on one before that throws a NullReferenceException.
        /// </summary>
        private pnlScheExpandWeekly pnlScheExpWeekly;
        private pnlScheExpandFlexi pnlScheExpFlexi;
        private pnlScheExpandDaily pnlScheExpDaily;

        /// <summary>
        /// The first block of eight grid-name strings has no numeric suffix on its BTimeS, BTimeE,
        /// OTimeS and OTimeE members. The later blocks append 2 to 5 to every member, so a search
        /// by suffix will not find these four.
        /// </summary>
        private string nmSchExpGridSTime1 = string.Empty;
        private string nmSchExpGridETime1 = string.Empty;
        private string nmSchExpGridBTime1 = string.Empty;
        private string nmSchExpGridBTimeS = string.Empty;
        private string nmSchExpGridBTimeE = string.Empty;
        private string nmSchExpGridOTime1 = string.Empty;
        private string nmSchExpGridOTimeS = string.Empty;
        private string nmSchExpGridOTimeE = string.Empty;

        private string nmSchExpGridSTime2 = string.Empty;
        private string nmSchExpGridETime2 = string.Empty;
        private string nmSchExpGridBTime2 = string.Empty;
        private string nmSchExpGridBTimeS2 = string.Empty;
        private string nmSchExpGridBTimeE2 = string.Empty;
        private string nmSchExpGridOTime2 = string.Empty;
        private string nmSchExpGridOTimeS2 = string.Empty;
        private string nmSchExpGridOTimeE2 = string.Empty;

        private string nmSchExpGridSTime3 = string.Empty;
        private string nmSchExpGridETime3 = string.Empty;
        private string nmSchExpGridBTime3 = string.Empty;
        private string nmSchExpGridBTimeS3 = string.Empty;
        private string nmSchExpGridBTimeE3 = string.Empty;
        private string nmSchExpGridOTime3 = string.Empty;
        private string nmSchExpGridOTimeS3 = string.Empty;
        private string nmSchExpGridOTimeE3 = string.Empty;

        private string nmSchExpGridSTime4 = string.Empty;
        private string nmSchExpGridETime4 = string.Empty;
        private string nmSchExpGridBTime4 = string.Empty;
        private string nmSchExpGridBTimeS4 = string.Empty;
        private string nmSchExpGridBTimeE4 = string.Empty;
        private string nmSchExpGridOTime4 = string.Empty;
        private string nmSchExpGridOTimeS4 = string.Empty;
        private string nmSchExpGridOTimeE4 = string.Empty;

        private string nmSchExpGridSTime5 = string.Empty;
        private string nmSchExpGridETime5 = string.Empty;
        private string nmSchExpGridBTime5 = string.Empty;
        private string nmSchExpGridBTimeS5 = string.Empty;
        private string nmSchExpGridBTimeE5 = string.Empty;
        private string nmSchExpGridOTime5 = string.Empty;
        private string nmSchExpGridOTimeS5 = string.Empty;
        private string nmSchExpGridOTimeE5 = string.Empty;

        /// <summary>
        /// These 27 private counters, iCount1 through iCount27, each start at zero.
        /// </summary>
        private int iCount1 = 0;
        private int iCount2 = 0;
        private int iCount3 = 0;
        private int iCount4 = 0;
        private int iCount5 = 0;
        private int iCount6 = 0;
        private int iCount7 = 0;
        private int iCount8 = 0;
        private int iCount9 = 0;
        private int iCount10 = 0;
        private int iCount11 = 0;
        private int iCount12 = 0;
        private int iCount13 = 0;
        private int iCount14 = 0;
        private int iCount15 = 0;
        private int iCount16 = 0;
        private int iCount17 = 0;
        private int iCount18 = 0;
        private int iCount19 = 0;
        private int iCount20 = 0;
        private int iCount21 = 0;
        private int iCount22 = 0;
        private int iCount23 = 0;
        private int iCount24 = 0;
        private int iCount25 = 0;
        private int iCount26 = 0;
        private int iCount27 = 0;

        /// <summary>
        /// With no initialiser, this double field starts at 0.0 by the language default.
        /// </summary>
        private double hoursTotal;

        /// <summary>
        /// Unlike dTableSche, dtCurrent, dtShiftList and dtScheduleList, these two tables are not
        /// created on construction. They stay null until assigned, so a member access on them
        /// before that throws.
        /// </summary>
        private DataTable dtDaysOfMonth;
        private DataTable dtRosterWeeklyPeriod;
        /// <summary>
        /// This run of nm-prefixed strings all start empty. They are separate fields rather than a
        /// collection, so each one has to be read or assigned by its own name.
        /// </summary>
        private string nmSchedTableName = string.Empty;
        private string nmSchedTableName2 = string.Empty;
        private string nmSchedTableName3 = string.Empty;
        private string nmRoutineCode = string.Empty;
        private string nmFlexiCode = string.Empty;
        private string nmNormalCode = string.Empty;
        private string nmScheShiftCode = string.Empty;
        private string nmSchedCode = string.Empty;
        private string nmSTimeColumn = string.Empty;
        private string nmETimeColumn = string.Empty;
        private string nmHPDTimeColumn = string.Empty;
        private string nmOTimeColumn = string.Empty;
        private string nmBTimeColumn = string.Empty;
        private string nmSTimeSColumn = string.Empty;
        private string nmETimeSColumn = string.Empty;
        private string nmHPDTimeSColumn = string.Empty;
        private string nmOTimeSColumn = string.Empty;
        private string nmOTimeEColumn = string.Empty;
        private string nmBTimeSColumn = string.Empty;
        private string nmBTimeEColumn = string.Empty;
        private string nmHPDTimeEColumn = string.Empty;
        private string nmLBreakStart1 = string.Empty;
        private string nmLBreakEnd1 = string.Empty;
        private string nmLBreakDuration1 = string.Empty;
        private string nmLBreakStart2 = string.Empty;
        private string nmLBreakEnd2 = string.Empty;
        private string nmLBreakDuration2 = string.Empty;
        private string nmEBreakStart1 = string.Empty;
        private string nmEBreakEnd1 = string.Empty;
        private string nmEBreakDuration1 = string.Empty;
        private string nmEBreakStart2 = string.Empty;
        private string nmEBreakEnd2 = string.Empty;
        private string nmEBreakDuration2 = string.Empty;
        private string nmStartTimeToCount = string.Empty;
        private string nmShiftType = string.Empty;
        private string nmShiftNo = string.Empty;
        private string nmNextShiftNo = string.Empty;
        private string nmShiftTypeCountDay = string.Empty;
        private string nmShiftTypeCountHour = string.Empty;
        private string nmTravelTime = string.Empty;
        private string nmLBreakBefore = string.Empty;
        private string nmEBreakBefore = string.Empty;
        private string nmLBreakAfter = string.Empty;

        /// <summary>
        /// This detail table also has no initialiser and is null until assigned.
        /// </summary>
        private DataTable dtScheduleDetail;

        /// <summary>
        /// Grid-name blocks 6 and 7 use the same eight-member layout as blocks 1 to 5 declared
        /// above. They sit apart from those blocks, after dtScheduleDetail.
        /// </summary>
        private string nmSchExpGridSTime6 = string.Empty;
        private string nmSchExpGridETime6 = string.Empty;
        private string nmSchExpGridBTime6 = string.Empty;
        private string nmSchExpGridBTimeS6 = string.Empty;
        private string nmSchExpGridBTimeE6 = string.Empty;
        private string nmSchExpGridOTime6 = string.Empty;
        private string nmSchExpGridOTimeS6 = string.Empty;
        private string nmSchExpGridOTimeE6 = string.Empty;

        private string nmSchExpGridSTime7 = string.Empty;
        private string nmSchExpGridETime7 = string.Empty;
        private string nmSchExpGridBTime7 = string.Empty;
        private string nmSchExpGridBTimeS7 = string.Empty;
        private string nmSchExpGridBTimeE7 = string.Empty;
        private string nmSchExpGridOTime7 = string.Empty;
        private string nmSchExpGridOTimeS7 = string.Empty;
        private string nmSchExpGridOTimeE7 = string.Empty;

        /// <summary>
        /// These are the start, end and duration triples for the LBreak names, indexed 1 to 7 with
        /// two triples per group. Block 7 stands alone as a single triple.
        /// </summary>
        private string nmSchExpGridLBreakStart1 = string.Empty;
        private string nmSchExpGridLBreakEnd1 = string.Empty;
        private string nmSchExpGridLBreakDuration1 = string.Empty;
        private string nmSchExpGridLBreakStart2 = string.Empty;
        private string nmSchExpGridLBreakEnd2 = string.Empty;
        private string nmSchExpGridLBreakDuration2 = string.Empty;

        private string nmSchExpGridLBreakStart3 = string.Empty;
        private string nmSchExpGridLBreakEnd3 = string.Empty;
        private string nmSchExpGridLBreakDuration3 = string.Empty;
        private string nmSchExpGridLBreakStart4 = string.Empty;
        private string nmSchExpGridLBreakEnd4 = string.Empty;
        private string nmSchExpGridLBreakDuration4 = string.Empty;

        private string nmSchExpGridLBreakStart5 = string.Empty;
        private string nmSchExpGridLBreakEnd5 = string.Empty;
        private string nmSchExpGridLBreakDuration5 = string.Empty;
        private string nmSchExpGridLBreakStart6 = string.Empty;
        private string nmSchExpGridLBreakEnd6 = string.Empty;
        private string nmSchExpGridLBreakDuration6 = string.Empty;

        private string nmSchExpGridLBreakStart7 = string.Empty;
        private string nmSchExpGridLBreakEnd7 = string.Empty;
        private string nmSchExpGridLBreakDuration7 = string.Empty;

        /// <summary>
        /// The EBreak names mirror the LBreak triples above, with the same numbering from 1 to 7.
        /// </summary>
        private string nmSchExpGridEBreakStart1 = string.Empty;
        private string nmSchExpGridEBreakEnd1 = string.Empty;
        private string nmSchExpGridEBreakDuration1 = string.Empty;
        private string nmSchExpGridEBreakStart2 = string.Empty;
        private string nmSchExpGridEBreakEnd2 = string.Empty;
        private string nmSchExpGridEBreakDuration2 = string.Empty;

        private string nmSchExpGridEBreakStart3 = string.Empty;
        private string nmSchExpGridEBreakEnd3 = string.Empty;
        private string nmSchExpGridEBreakDuration3 = string.Empty;
        private string nmSchExpGridEBreakStart4 = string.Empty;
        private string nmSchExpGridEBreakEnd4 = string.Empty;
        private string nmSchExpGridEBreakDuration4 = string.Empty;

        private string nmSchExpGridEBreakStart5 = string.Empty;
        private string nmSchExpGridEBreakEnd5 = string.Empty;
        private string nmSchExpGridEBreakDuration5 = string.Empty;
        private string nmSchExpGridEBreakStart6 = string.Empty;
        private string nmSchExpGridEBreakEnd6 = string.Empty;
        private string nmSchExpGridEBreakDuration6 = string.Empty;

        private string nmSchExpGridEBreakStart7 = string.Empty;
        private string nmSchExpGridEBreakEnd7 = string.Empty;
        private string nmSchExpGridEBreakDuration7 = string.Empty;

        /// <summary>
        /// Each index from 1 to 7 has the same six names: NETime, LBreakBefore, EBreakBefore,
        /// LBreakAfter, EBreakAfter and TravelTime.
        /// </summary>
        private string nmSchExpGridNETime1 = string.Empty;
        private string nmSchExpGridLBreakBefore1 = string.Empty;
        private string nmSchExpGridEBreakBefore1 = string.Empty;
        private string nmSchExpGridLBreakAfter1 = string.Empty;
        private string nmSchExpGridEBreakAfter1 = string.Empty;
        private string nmSchExpGridTravelTime1 = string.Empty;

        private string nmSchExpGridNETime2 = string.Empty;
        private string nmSchExpGridLBreakBefore2 = string.Empty;
        private string nmSchExpGridEBreakBefore2 = string.Empty;
        private string nmSchExpGridLBreakAfter2 = string.Empty;
        private string nmSchExpGridEBreakAfter2 = string.Empty;
        private string nmSchExpGridTravelTime2 = string.Empty;

        private string nmSchExpGridNETime3 = string.Empty;
        private string nmSchExpGridLBreakBefore3 = string.Empty;
        private string nmSchExpGridEBreakBefore3 = string.Empty;
        private string nmSchExpGridLBreakAfter3 = string.Empty;
        private string nmSchExpGridEBreakAfter3 = string.Empty;
        private string nmSchExpGridTravelTime3 = string.Empty;

        private string nmSchExpGridNETime4 = string.Empty;
        private string nmSchExpGridLBreakBefore4 = string.Empty;
        private string nmSchExpGridEBreakBefore4 = string.Empty;
        private string nmSchExpGridLBreakAfter4 = string.Empty;
        private string nmSchExpGridEBreakAfter4 = string.Empty;
        private string nmSchExpGridTravelTime4 = string.Empty;

        private string nmSchExpGridNETime5 = string.Empty;
        private string nmSchExpGridLBreakBefore5 = string.Empty;
        private string nmSchExpGridEBreakBefore5 = string.Empty;
        private string nmSchExpGridLBreakAfter5 = string.Empty;
        private string nmSchExpGridEBreakAfter5 = string.Empty;
        private string nmSchExpGridTravelTime5 = string.Empty;

        private string nmSchExpGridNETime6 = string.Empty;
        private string nmSchExpGridLBreakBefore6 = string.Empty;
        private string nmSchExpGridEBreakBefore6 = string.Empty;
        private string nmSchExpGridLBreakAfter6 = string.Empty;
        private string nmSchExpGridEBreakAfter6 = string.Empty;
        private string nmSchExpGridTravelTime6 = string.Empty;

        private string nmSchExpGridNETime7 = string.Empty;
        private string nmSchExpGridLBreakBefore7 = string.Empty;
        private string nmSchExpGridEBreakBefore7 = string.Empty;
        private string nmSchExpGridLBreakAfter7 = string.Empty;
        private string nmSchExpGridEBreakAfter7 = string.Empty;
        private string nmSchExpGridTravelTime7 = string.Empty;

        /// <summary>
        /// These are start and end pairs for the flexi grid, indexed by shift from 1 to 7. Their
        /// spelling is Stime and Etime with a lowercase t, unlike the STime and ETime names above.
        /// </summary>
        private string nmFlexiExpGridStimeShift1 = string.Empty;
        private string nmFlexiExpGridEtimeShift1 = string.Empty;
        private string nmFlexiExpGridStimeShift2 = string.Empty;
        private string nmFlexiExpGridEtimeShift2 = string.Empty;
        private string nmFlexiExpGridStimeShift3 = string.Empty;
        private string nmFlexiExpGridEtimeShift3 = string.Empty;
        private string nmFlexiExpGridStimeShift4 = string.Empty;
        private string nmFlexiExpGridEtimeShift4 = string.Empty;
        private string nmFlexiExpGridStimeShift5 = string.Empty;
        private string nmFlexiExpGridEtimeShift5 = string.Empty;
        private string nmFlexiExpGridStimeShift6 = string.Empty;
        private string nmFlexiExpGridEtimeShift6 = string.Empty;
        private string nmFlexiExpGridStimeShift7 = string.Empty;
        private string nmFlexiExpGridEtimeShift7 = string.Empty;

        /// <summary>
        /// Flexi blocks 1 to 5 each hold six names, three BTime and three OTime. Block 6 holds only
        /// the three BTime names and has no OTime members.
        /// </summary>
        private string nmFlexiExpGridBTime1 = string.Empty;
        private string nmFlexiExpGridBTimeS1 = string.Empty;
        private string nmFlexiExpGridBTimeE1 = string.Empty;
        private string nmFlexiExpGridOTime1 = string.Empty;
        private string nmFlexiExpGridOTimeS1 = string.Empty;
        private string nmFlexiExpGridOTimeE1 = string.Empty;

        private string nmFlexiExpGridBTime2 = string.Empty;
        private string nmFlexiExpGridBTimeS2 = string.Empty;
        private string nmFlexiExpGridBTimeE2 = string.Empty;
        private string nmFlexiExpGridOTime2 = string.Empty;
        private string nmFlexiExpGridOTimeS2 = string.Empty;
        private string nmFlexiExpGridOTimeE2 = string.Empty;

        private string nmFlexiExpGridBTime3 = string.Empty;
        private string nmFlexiExpGridBTimeS3 = string.Empty;
        private string nmFlexiExpGridBTimeE3 = string.Empty;
        private string nmFlexiExpGridOTime3 = string.Empty;
        private string nmFlexiExpGridOTimeS3 = string.Empty;
        private string nmFlexiExpGridOTimeE3 = string.Empty;

        private string nmFlexiExpGridBTime4 = string.Empty;
        private string nmFlexiExpGridBTimeS4 = string.Empty;
        private string nmFlexiExpGridBTimeE4 = string.Empty;
        private string nmFlexiExpGridOTime4 = string.Empty;
        private string nmFlexiExpGridOTimeS4 = string.Empty;
        private string nmFlexiExpGridOTimeE4 = string.Empty;

        private string nmFlexiExpGridBTime5 = string.Empty;
        private string nmFlexiExpGridBTimeS5 = string.Empty;
        private string nmFlexiExpGridBTimeE5 = string.Empty;
        private string nmFlexiExpGridOTime5 = string.Empty;
        private string nmFlexiExpGridOTimeS5 = string.Empty;
        private string nmFlexiExpGridOTimeE5 = string.Empty;

        private string nmFlexiExpGridBTime6 = string.Empty;
        private string nmFlexiExpGridBTimeS6 = string.Empty;
        private string nmFlexiExpGridBTimeE6 = string.Empty;

        /// <summary>
        /// These two flags start false, meaning no date has been marked null until something sets
        /// them.
        /// </summary>
        private bool isStartDateNull = false;
        private bool isEndDateNull = false;

        /// <summary>
        /// Both roster panels are null until assigned, in the same way as the schedule panels
        /// declared above.
        /// </summary>
        private pnlRosterExpandWeekly pnlRosterExpWeekly;
        private pnlRosterExpandShift pnlRosterExpShift;

        /// <summary>
        /// These string fields cover the roster, the dates and the JSON text, and all of them start
        /// empty.
        /// </summary>
        private string nmEBreakAfter = string.Empty;
        private string nmStartDate = string.Empty;
        private string jsonExpandFlexi = string.Empty;
        private string jsonExpandDaily = string.Empty;
        private string nmEndDate = string.Empty;
        private string nmRosterCode = string.Empty;
        private string nmRosterName = string.Empty;
        private string nmRosterDesc = string.Empty;
        private string nmRosterType = string.Empty;

        /// <summary>
        /// The day type starts as an empty string.
        /// </summary>
        private string sDayType = string.Empty;

        /// <summary>
        /// dtCurrent is created on construction, so it is never null at first. sCurrentKey starts
        /// empty and iCurrentIndex starts at 0.
        /// </summary>
        private string sCurrentKey = string.Empty;
        private DataTable dtCurrent = new DataTable();
        private int iCurrentIndex = 0;

        private DataTable dtShiftList = new DataTable();
        private DataTable dtScheduleList = new DataTable();
        /// <summary>
        /// Each of these four arrays has exactly 31 slots, indexed 0 to 30. Their elements are
        /// null, not empty strings, because array initialisation does not use the string.Empty
        /// initialisers that the scalar string fields use.
        /// </summary>
        private string[] arrShiftScheduleDay1 = new string[31];
        private string[] arrShiftScheduleDay2 = new string[31];
        private string[] arrShiftScheduleDay3 = new string[31];
        private string[] arrRosterSerial = new string[31];

        /// <summary>
        /// These strings cover hours, OT, BT and LB start, end and duration values, and all start
        /// empty.
        /// </summary>
        private string sHPDRHours = string.Empty;
        private string sOTStart = string.Empty;
        private string sOTEnd = string.Empty;
        private string sBTStart = string.Empty;
        private string sBTEnd = string.Empty;
        private string sLBStart = string.Empty;
        private string sLBEnd = string.Empty;
        private string sLBDuration = string.Empty;

        /// <summary>
        /// These three expand options all start off.
        /// </summary>
        private bool isExpandEarlyAttendOn = false;
        private bool isExpandLeaveTimeOn = false;
        private bool isExpandWorkAddOn = false;

        /// <summary>
        /// iType starts at -1 and stays there unless something assigns it. iD starts at 0 until the
        /// constructor copies iID into it.
        /// </summary>
        public int iType = -1;
        public int iD = 0;
        /// <summary>
        /// sStatus is set once in the constructor, and ApplyLanguage's switch reads it to decide
        /// the title and button labels.
        /// </summary>
        private string sStatus = string.Empty;
        /// <summary>
        /// This panel field has no initialiser and is null until assigned.
        /// </summary>
        private pnlNewSchedule scheduleUCDll;

        /// <summary>
        /// NoInlining stops the JIT from inlining this constructor. The constructor's body fixes
        /// the required order: load the XAML, add the table column, store the ID and status, apply
        /// the labels, and only then load the UI for the ID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public winNewSchedule(string status, int iID)
        {

            // This call must come first because it loads the XAML and connects named elements such
            // as btnOK, btnCancel and btnReset. ApplyLanguage dereferences those buttons, which
            // would still be null without this call.
            InitializeComponent();
            // The column name is the literal "Key;" including the semicolon. Any lookup by name
            // has to match it exactly, and calling Add again with the same name on this table
            // would throw.
            dTableSche.Columns.Add("Key;", typeof(string));

            // Both values are stored before the two calls below because ApplyLanguage reads
            // sStatus. iD ends up equal to the iID that is passed straight to LoadUI.
            iD = iID;
            sStatus = status;
            // The labels are applied before LoadUI, so the window's title and buttons are already
            // set when the UI loading starts.
            ApplyLanguage();
            // LoadUI receives the raw constructor argument, which is the same value just stored in
            // iD.
            LoadUI(iID);
        }

        /// <summary>
        /// The title is chosen by an exact, case-sensitive match on sStatus. A status of "New" sets
        /// only the title, while "Edit" and "Duplicate" also relabel btnReset. Any other value,
        /// including null, matches no case, which leaves the title and Reset button as the XAML
        /// defined them. OK and Cancel are relabelled in every case.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyLanguage()
        {
            switch (sStatus)
            {
                case "New":
                    // base.Title sets the DXWindow's own Title property to the translated text.
                    base.Title = clsFuncs.PopulateMultilangual("New Schedule");
                    break;

                case "Edit":
                    base.Title = clsFuncs.PopulateMultilangual("Edit Schedule");
                    // For Edit, the Reset button gets a translated label. In the New case btnReset
                    // is not touched, so it keeps whatever content the XAML gave it.
                    btnReset.Content = clsFuncs.PopulateMultilangual("Reset");
                    break;

                case "Duplicate":
                    // Duplicate sets the same Reset label as Edit, with only the title text
                    // differing.
                    base.Title = clsFuncs.PopulateMultilangual("Duplicate Schedule");
                    btnReset.Content = clsFuncs.PopulateMultilangual("Reset");
                    break;
            }

            // These two lines sit after the switch, so the OK and Cancel labels are localized
            // whichever status was passed, including an unrecognised one.
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }
    }
}
