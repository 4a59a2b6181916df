/*
 * Code-behind for a user control that only loads its XAML layout and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace Ingress.SplashScreen.Loading
{
    public partial class Block : UserControl
    {
        public Block()
        {
            InitializeComponent();
        }
    }
}
