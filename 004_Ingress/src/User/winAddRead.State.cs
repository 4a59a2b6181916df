using System.Data;
using DevExpress.Xpf.Core;

namespace Ingress.User
{
    // Fields of winAddRead that its pieces use and whose declarations were in a piece that is lost.
    public partial class winAddRead : DXWindow
    {
        int intStep = 0;
        int intError = 0;
        int intSuccess = 0;
        int _totalInsert = 0;
        int _totalUpdate = 0;
        bool hasImportWarning = false;
        bool _isReturn = false;
        string _isSameEmpId = string.Empty;
        string _isSameEmail = string.Empty;
        DataTable dtExisting = new DataTable();
        DataTable dtError = new DataTable();
        DataTable dtSucc = new DataTable();
    }
}
