using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Ingress.Monitoring
{
    /// <summary>
    /// The fields of pnlMonitor that its pieces use and that no piece declares.
    /// </summary>
    public partial class pnlMonitor
    {
        // In-memory tables: the log grid, the door, event and user filters, the door list, the
        // real-time and health monitors.
        private DataTable wLO19S9KZ8o = new DataTable();
        private DataTable cAK19qqtNtp = new DataTable();
        private DataTable di519ub29p5 = new DataTable();
        private DataTable niJ195CP8hK = new DataTable();
        private DataTable ibx19I4iEa5 = new DataTable();
        private DataTable Vi119MRxVd0 = new DataTable();
        private DataTable SkC19rgm59A = new DataTable();
        private DataTable XQV19lte5vj = VerifiedUserSlots();
        private DataTable Wql19AkPoL0 = new DataTable();
        private DataTable Ga11KkAFKG7 = new DataTable();
        private DataTable N7C19OLm9DU = new DataTable();

        // "All selected" flags of the filter dialogs and check boxes, and one-time flags.
        private bool AM71KjrHhgL;
        private bool F6y19gJc3gZ = true;
        private bool JSC19vkmkoM = true;
        private bool N9x19dZuBuq = true;
        private bool P8i19XRiK8L = true;
        private bool S1q1KHnobIF = true;
        private bool YUI19zoePNe = true;
        private bool c2B1K0ToyA0 = true;
        private bool cDK1KF2F1Wm;
        private bool gTq19svh8T2;
        private bool mQW1K1fdRFo = true;
        private bool t1m19yrdNss = true;
        private bool uXl1Kf6dlCy = true;

        // Filter conditions and translated captions.
        private string DpJ1KNJEFaV = string.Empty;
        private string Etj1KV3rN1L = string.Empty;
        private string Fo81KcNyeGs = string.Empty;
        private string IWP1K4yJ1YV = string.Empty;
        private string JfY1Kp4PMvQ = string.Empty;
        private string U8G1KGPFqcE = string.Empty;
        private string YDk1KbxiVX9 = string.Empty;
        private string e4a1KJjSfnc = string.Empty;
        private string eLP1K63xVtu = string.Empty;
        private string fHW1KQ3gG2p = string.Empty;
        private string guY1KYpse62 = string.Empty;
        private string jTt1KBZp029 = string.Empty;
        private string oTY1KUa7o3J = string.Empty;
        private string vm71KRJ8t5i = string.Empty;

        // Event types chosen in the event filter dialog (code, name).
        private Dictionary<string, string> zPX1Km5UQdc = new Dictionary<string, string>();
        private Dictionary<string, string> V6W1KawkuUy = new Dictionary<string, string>();

        private List<objLastVeriedUserInfo> iTJ1Kik8gQY = new List<objLastVeriedUserInfo>();

        // The health-check timer and the highest health log ID already shown.
        private System.Timers.Timer Kux1KnKuUHM;
        private long jHy1KwPm19F;

        // Locks of the shared tables.
        private readonly object cIh1KZpkKFT = new object();
        private readonly object fc31K2fBuFW = new object();
        private readonly object qGk1K7T2MhU = new object();
        internal readonly object wDi1KCUfADp = new object();

        /// <summary>The verified-user table's four slots per row, the columns LoadVerifiedUser fills (UserID1 to UserID4, ...).</summary>
        private static DataTable VerifiedUserSlots()
        {
            DataTable table = new DataTable();
            for (int slot = 1; slot <= 4; slot++)
            {
                foreach (string name in new[] { "UserID", "UserName", "UserDepartment", "UserVerifiedDate", "UserAccessControl", "BlackList" })
                    table.Columns.Add(name + slot, typeof(string));
                table.Columns.Add("UserImage" + slot, typeof(BitmapImage));
            }
            return table;
        }

        // The door context menus: plain and camera, by door state (PopulateContextMenu).
        private ContextMenu ocm198Bbtwb = new ContextMenu();
        private ContextMenu RHv199MDkDZ = new ContextMenu();
        private ContextMenu rGk19KdH9OV = new ContextMenu();
        private ContextMenu aAN19L0X3IY = new ContextMenu();
        private ContextMenu YD319tSTO7a = new ContextMenu();
        private ContextMenu kAb19Ef9fZm = new ContextMenu();
    }
}
