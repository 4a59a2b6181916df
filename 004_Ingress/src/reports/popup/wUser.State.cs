using System.Data;

namespace Ingress.reports.popup
{
    // Fields of wUser that its pieces use and whose declarations were in a piece that is lost.
    public partial class wUser : DevExpress.Xpf.Core.DXWindow
    {
        private DataTable LQf1hLsQBCs = new DataTable();
        private DataTable rek1h30y432 = new DataTable();
        private DataTable dtUserOrg = new DataTable();
        private bool lQM1h5jRJ0y = false;
        private bool cHM1hqD08jE = false;
        private bool cZv1huVl0Jg = false;
        private bool Ylb1hlr4bUa = false;
        private bool AS71hIOyBkn = false;
        private string OZE1hrM4GOX = string.Empty;
        private string fle1hSqfpd7 = string.Empty;
        private string g5a1h99fYk7 = string.Empty;
        private string rQL1hK1Y7nc = string.Empty;
    }
}
