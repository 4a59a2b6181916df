using System.Windows;
using System.Windows.Controls;

namespace Ingress.Wizard
{
    /// <summary>The setup wizard's single-day schedule step (tab 1 of wSetupWizardSchedule); the device step shows its two buttons.</summary>
    public class pnlWSchedule : UserControl
    {
        public Button btnAdd = new Button { Content = "Add" };
        public Button btnContinue = new Button { Content = "Continue", Visibility = Visibility.Collapsed };

        public pnlWSchedule()
        {
            Content = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Children = { btnAdd, btnContinue } };
        }
    }
}
