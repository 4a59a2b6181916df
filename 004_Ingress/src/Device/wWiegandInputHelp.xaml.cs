/*
 * Code-behind for a help window. The constructor builds the XAML-defined content, then sets the
 * title from a fixed string passed through PopulateMultilangual.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Ingress.lib;
using VideoOS.Platform.Client;
using VideoOS.Platform.SDK.Platform;

namespace Ingress.Device
{
	/// <summary>
	/// Interaction logic for wWiegandInputHelp.xaml
	/// </summary>
	public partial class wWiegandInputHelp
	{
		public wWiegandInputHelp()
		{
			InitializeComponent();
            Title = AppLib.lib.clsFuncs.PopulateMultilangual("كمك و راهنماي تنظيم خواندگر ها");
			
		}
	}
}
