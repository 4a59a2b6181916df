using DevExpress.Xpf.Core;

namespace Ingress.User
{
    // Fields of winChangeUserID that its pieces use and whose declarations were in a piece that is lost.
    public partial class winChangeUserID : DXWindow
    {
        bool isTimeout = false;
        bool isChangeInProgress = false;
    }
}
