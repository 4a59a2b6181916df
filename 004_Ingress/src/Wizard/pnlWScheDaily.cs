using System.Windows;
using System.Windows.Controls;

namespace Ingress.Wizard
{
    /// <summary>The setup wizard's daily schedule step (tab 3 of wSetupWizardSchedule); the device step shows its two buttons.</summary>
    public class pnlWScheDaily : UserControl
    {
        public Button btnAdd = new Button { Content = "Add" };
        public Button btnContinue = new Button { Content = "Continue", Visibility = Visibility.Collapsed };

        public pnlWScheDaily()
        {
            Content = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { btnAdd, btnContinue } };
        }
    }
}
