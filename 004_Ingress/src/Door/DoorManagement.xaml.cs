/*
 * Holds the state of a WPF user control and loads its layout. The child panel references start as
 * null, the context menus are static and shared, and the text, flag, drag and edit fields start at
 * fixed defaults. The constructor does nothing but build the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using AppLib;
using Ingress;
using AppLib.Data;
using System.Data;
using System.Xml.Serialization;
using System.Drawing;
using Ingressus;
using System.Windows.Threading;
using VideoOS.Platform.UI;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using System.Timers;
using System.Data.SqlClient;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for DoorManagement.xaml
    /// </summary>
    public partial class DoorManagement : System.Windows.Controls.UserControl
    {
        #region Private Member
        /// <summary>
        /// None of these panel references is created when the control is built, so any code that
        /// uses one must create it or check for null first.
        /// </summary>
        private Ingress.Door.pnlDoorGroup doorGroupPanel = null;
        private Ingress.Door.pnlDoor pnlDoor = null;
        private Ingress.Device.pnlDevice pDevice = null;
        private Ingress.Door.pnlTimezoneGroup timezoneGroupPanel = null;
        private Ingress.Door.pnlTimezone timezonePanel = null;
        private Ingress.Door.pnlTimezoneHoliday timezoneHolidayPanel = null;
        private Ingress.Door.pnlCamera cameraPanel = null;

        /// <summary>
        /// These menus are static, so one set is shared by every DoorManagement instance, and all
        /// of them stay null until assigned.
        /// </summary>
        public static System.Windows.Controls.ContextMenu cmsInitialNode,
                                  cmsDoorGroup,
                                  cmsDoor,
                                  cmsFullDoor,
                                  cmsControllerDoor,
                                  cmsDevice,
                                  cmsKeylock,
                                  cmsCCTV,
                                  cmsControllerDevice,
                                  cmsDeviceSlave,
                                  cmsTimezoneGroup,
                                  cmsTimezone,
                                  cmsHolidayTimezone;
        /// <summary>
        /// The table is created empty along with the control, so it is non-null before any columns
        /// or rows exist.
        /// </summary>
        private System.Data.DataTable dataTable = new System.Data.DataTable();
        private string currentText = "";
        /// <summary>
        /// The flags start false and the value strings start empty rather than null, so reading
        /// them before they are set is safe from null errors.
        /// </summary>
        private bool firstFlag = false;
        private bool secondFlag = false;
        private bool thirdFlag = false;
        private string firstValue = string.Empty;
        private string secondValue = string.Empty;
        private string thirdValue = string.Empty;
        private string fourthValue = string.Empty;
        private string fifthValue = string.Empty;
        private string sixthValue = string.Empty;
        /// <summary>
        /// Point is a struct, so the drag start is (0,0) until it is set.
        /// </summary>
        private System.Windows.Point dragStartPoint;
        private bool isDragging = false;
        private bool isInEditMode = false;
        /// <summary>
        /// The language the menus and texts were last built in, the flags that make the group
        /// panels be built again, and the default names of new nodes.
        /// </summary>
        private string previousLanguageCode;
        private bool rebuildDoorGroupPanel, rebuildTimezoneGroupPanel;
        private string Jfb1mpZyvUT, nI51mQvWds9, s0s1mVZOveo, Cik1mUSDkYG, Mrd1mRpv0mM;
        private bool canDragNode = false;
        #endregion

        public DoorManagement()
        {
            // This must run before any element named in the XAML is used, because those fields are
            // null until it assigns them.
            InitializeComponent();
        }
    }
}
