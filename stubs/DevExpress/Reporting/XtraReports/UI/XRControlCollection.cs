// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XRControlCollection, the child controls of a control.
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.UI
{
    public class XRControlCollection : Collection<XRControl>
    {
    }
}
