using System.Windows;

namespace Ingress
{
    // Members that wChartDetails calls and that no piece holds.
    public partial class wChartDetails
    {
        /// <summary>Lays the window out in the direction of the chosen language (right to left for RTL languages).</summary>
        private void Init_MultiLingual()
        {
            Access.WindowLanguage.Apply(this);
        }
    }
}
