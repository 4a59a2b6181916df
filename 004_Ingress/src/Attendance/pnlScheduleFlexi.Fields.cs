using System.Collections.Generic;

namespace Ingress.Attendance
{
    /// <summary>
    /// The state the pieces of pnlScheduleFlexi share.
    /// </summary>
    public partial class pnlScheduleFlexi
    {
        public pnlScheduleFlexi()
        {
            InitializeComponent();
            ConnectElements();
        }

        private bool _isloaded;
        /// <summary>Set while the panel is in edit mode; the handlers do nothing outside it.</summary>
        private bool BXaHkiYMTLp;
        /// <summary>The flexible break and flexible OT break as loaded, restored on cancel.</summary>
        private string aYEHknNFZjA = string.Empty;
        private string Vo3HkjnI55E = string.Empty;
        /// <summary>The grid's rows kept aside while the pair type hides their columns.</summary>
        private List<string> iOjHkD9PreO = new List<string>();
        private List<string> lARHkeTdwKl = new List<string>();
        /// <summary>The stored maximum work hours and automatic break, before any format change.</summary>
        private string maxworkhours = string.Empty;
        private string breaktime = string.Empty;
    }
}
