using System.Windows.Controls;

namespace Ingress.Wizard
{
    /// <summary>The setup wizard's daily schedule step (tab 3 of wSetupWizardSchedule); the window names none of its members.</summary>
    public class pnlWScheDaily : UserControl
    {
    }
}
