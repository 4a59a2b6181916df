/*
 * Shows the schedule step of the setup wizard as a three-tab window whose headers are built from
 * localized text and a style taken from resources. Its data context is the shared main window
 * object.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using AppLib.IngressLib;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Markup;
using AppLib.lib;

namespace Ingress
{
	public partial class wSetupWizardSchedule : DXWindow
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public wSetupWizardSchedule()
		{
			this.InitializeComponent();
			WindowHelper.ApplyWindowSettings(this);
			ThemeManager.SetThemeName(this.tabControl1, StringTable.Get(40250));
			// Binding to MainWindow.objMainWindow lets the embedded schedule panels bind against
			// the main window's shared state.
			base.DataContext = MainWindow.objMainWindow;
			this.PopulateMultilangual();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void PopulateMultilangual()
		{
			base.Title = clsFuncs.PopulateMultilangual("SetupWizar2");
			// The as cast gives null if the resource is not a Style, and that null is then passed
			// to all three headers.
			Style style = base.FindResource(StringTable.Get(40304)) as Style;
			this.tabItem1.Header = WindowHelper.CreateTabHeader(clsFuncs.PopulateMultilangual("SingleDayOrTimeS"), 150, 35, 14, style);
			this.tabItem2.Header = WindowHelper.CreateTabHeader(clsFuncs.PopulateMultilangual("FlexiScheduleB"), 150, 35, 14, style);
			this.tabItem3.Header = WindowHelper.CreateTabHeader(clsFuncs.PopulateMultilangual("DailyScheduleB"), 150, 35, 14, style);
		}
	}
}
