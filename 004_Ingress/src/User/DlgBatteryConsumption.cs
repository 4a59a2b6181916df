using System.Windows;

namespace Ingress.User
{
    /// <summary>The dialog that shows the step a run over the terminals has reached.</summary>
    public class DlgBatteryConsumption : Window
    {
    }
}
