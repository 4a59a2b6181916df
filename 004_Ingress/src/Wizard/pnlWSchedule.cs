using System.Windows.Controls;

namespace Ingress.Wizard
{
    /// <summary>The setup wizard's single-day schedule step (tab 1 of wSetupWizardSchedule); the window names none of its members.</summary>
    public class pnlWSchedule : UserControl
    {
    }
}
