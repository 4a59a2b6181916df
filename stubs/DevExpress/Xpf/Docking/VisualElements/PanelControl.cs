// Stand-in for DevExpress WPF (DevExpress.Xpf.Docking.VisualElements.PanelControl): the control that shows a dock panel.
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking.VisualElements
{
    public class PanelControl : ContentControl
    {
    }
}
