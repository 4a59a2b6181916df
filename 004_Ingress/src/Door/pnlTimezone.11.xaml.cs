using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Ingress;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using AppLib;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlTimezone.xaml
    /// </summary>
    public partial class pnlTimezone : UserControl
    {

      


    }
}
