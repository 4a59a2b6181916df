using System.Data;
using DevExpress.Xpf.Core;

namespace Ingress.User
{
    // Fields of winAddRead that its pieces use and whose declarations were in a piece that is lost.
    public partial class winAddRead : DXWindow
    {
        int GyVobugRT9 = 0;
        int DCioRF4MV8 = 0;
        int OFEoQ773qr = 0;
        int _totalInsert = 0;
        int _totalUpdate = 0;
        bool wGmoVBIdDH = false;
        bool _isReturn = false;
        string _isSameEmpId = string.Empty;
        string _isSameEmail = string.Empty;
        DataTable YxloUs0sFY = new DataTable();
        DataTable dtError = new DataTable();
        DataTable dtSucc = new DataTable();
    }
}
