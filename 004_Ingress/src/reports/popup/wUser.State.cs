using System.Data;

namespace Ingress.reports.popup
{
    // Fields of wUser that its pieces use and whose declarations were in a piece that is lost.
    public partial class wUser : DevExpress.Xpf.Core.DXWindow
    {
        private DataTable dtUserSource = new DataTable();
        private DataTable dtShownUsers = new DataTable();
        private DataTable dtUserOrg = new DataTable();
        private bool bAllDesignation = false;
        private bool bAllEmployee = false;
        private bool bAllPersonal = false;
        private bool Ylb1hlr4bUa = false;
        private bool bUseUserSelection = false;
        private string sDesignationIDs = string.Empty;
        private string sTreeItemTemplate = string.Empty;
        private string sEmployeeIDs = string.Empty;
        private string sPersonalIDs = string.Empty;
    }
}
