using System.Windows.Controls;

namespace Ingress
{
    /// <summary>
    /// The main window's state that the access transfer windows read: the access operator (its Tag
    /// holds ID, name and access role, as Framework.OPERATOR_TYPE orders them; the access
    /// administrator until a login names another) and the access
    /// maintenance item chosen (its Tag's fourth value: AppLib.lib.clsConst.VerType_Empty for the
    /// verification types, else the access controls).
    /// </summary>
    public partial class MainWindow
    {
        internal static MenuItem mOperatorAcc = new MenuItem
        {
            Tag = new object[] { string.Empty, string.Empty, Framework.ROLE_TYPE.ACCESS_ADMIN }
        };

        internal static MenuItem mnuMaintenanceAccess = new MenuItem { Tag = new object[] { 0, string.Empty, string.Empty, string.Empty } };
    }
}
