/*
 * Runs the device-choosing step of a setup wizard window: it labels its buttons with localized
 * text and leaves device scanning and adding to the embedded pnlWDevice1 panel. Done and Continue
 * follow the same decision tree over that panel's state. They do nothing while a scan runs, close
 * at once if a device has already been added, and otherwise branch on IsNewDeviceSearched to add a
 * device, ask the user, or close. Continue also opens the schedule window on the paths that go
 * forward, and the Closing handler refuses any close attempted during a scan.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using AppLib.lib;
using AppLib.IngressLib;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Markup;

namespace Ingress
{
	public partial class wSetupWizardDevice : DXWindow
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public wSetupWizardDevice()
		{
			this.InitializeComponent();
			WindowHelper.ApplyWindowSettings(this);
			// Labels are set after InitializeComponent, since the buttons it writes to must
			// already exist.
			this.PopulateMultilangual();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void PopulateMultilangual()
		{
			base.Title = clsFuncs.PopulateMultilangual("ChoosDev");
			this.btnContinue.Content = clsFuncs.PopulateMultilangual("Continue");
			this.btnDone.Content = clsFuncs.PopulateMultilangual("Done");
			this.btnResetDevice.Content = clsFuncs.PopulateMultilangual("ResetDevic");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnResetDevice_Click(object sender, RoutedEventArgs e)
		{
			// Reset is ignored while a scan is running, so the grid is not cleared under an active
			// scan.
			if (this.pnlWDevice1.bIsScanning)
			{
				return;
			}
			this.pnlWDevice1.ResetGridContent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnDone_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// During a scan the click does nothing at all; the Closing handler would cancel a
				// close anyway.
				if (!this.pnlWDevice1.bIsScanning)
				{
					if (this.pnlWDevice1.HasAddDevice)
					{
						base.Close();
					}
					else
					{
						// The panel's result picks the path: 1 adds the found device and then
						// closes, 2 asks before closing, 0 checks ScanOnce and the saved devices,
						// and any other value closes without asking.
						int num = this.pnlWDevice1.IsNewDeviceSearched();
						if (num == 1)
						{
							this.pnlWDevice1.AddDevice();
							base.Close();
						}
						else if (num == 2)
						{
							if (MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("ClickNoToCloseWithout"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
							{
								base.Close();
							}
						}
						else if (num == 0)
						{
							// With a result of 0, the user is asked only when no scan has run and
							// clsFuncs reports no device; in every other case the window closes
							// directly.
							if (!this.pnlWDevice1.ScanOnce)
							{
								if (!clsFuncs.HasAtLeastOneDevice())
								{
									if (MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("ClickNoToCloseWithout0"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
									{
										base.Close();
									}
								}
								else
								{
									base.Close();
								}
							}
							else
							{
								base.Close();
							}
						}
						else
						{
							base.Close();
						}
					}
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void wSetupWizardDevice_Closing(object sender, CancelEventArgs e)
		{
			// Setting Cancel keeps the window open, so a close from any source, including the
			// title bar, is refused with a warning until the scan ends.
			if (pnlWDevice1.bIsScanning)
			{
				e.Cancel = true;
				MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("CannotExitNow"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnContinue_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The schedule window is built before the scan check so its panels can be set up
				// first; on paths that do not go forward it is never shown.
				wSetupWizardSchedule wSetupWizardSchedule = new wSetupWizardSchedule();
				// All three schedule panels get the same change: Continue becomes visible and Add
				// gets a right margin of 125.
				wSetupWizardSchedule.pnlWSchedule1.btnContinue.Visibility = Visibility.Visible;
				wSetupWizardSchedule.pnlWSchedule1.btnAdd.Margin = new Thickness(0.0, 0.0, 125.0, 0.0);
				wSetupWizardSchedule.pnlWScheDaily1.btnContinue.Visibility = Visibility.Visible;
				wSetupWizardSchedule.pnlWScheDaily1.btnAdd.Margin = new Thickness(0.0, 0.0, 125.0, 0.0);
				wSetupWizardSchedule.pnlWScheFlexi1.btnContinue.Visibility = Visibility.Visible;
				wSetupWizardSchedule.pnlWScheFlexi1.btnAdd.Margin = new Thickness(0.0, 0.0, 125.0, 0.0);
				if (!this.pnlWDevice1.bIsScanning)
				{
					if (this.pnlWDevice1.HasAddDevice)
					{
						wSetupWizardSchedule.Show();
						// Topmost is set after Show, so the new window stays above the others once
						// this one closes.
						wSetupWizardSchedule.Topmost = true;
						base.Close();
					}
					else
					{
						int num = this.pnlWDevice1.IsNewDeviceSearched();
						if (num == 1)
						{
							this.pnlWDevice1.AddDevice();
							wSetupWizardSchedule.Show();
							wSetupWizardSchedule.Topmost = true;
							base.Close();
						}
						else if (num == 2)
						{
							// Unlike the forward paths, a Yes here closes the wizard without
							// opening the schedule window.
							if (MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("ClickNoToCloseWithout1"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
							{
								base.Close();
							}
						}
						else if (num == 0)
						{
							if (!this.pnlWDevice1.ScanOnce)
							{
								if (!clsFuncs.HasAtLeastOneDevice())
								{
									if (MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("ClickNoToCloseWithout"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
									{
										base.Close();
									}
								}
								else
								{
									wSetupWizardSchedule.Show();
									wSetupWizardSchedule.Topmost = true;
									base.Close();
								}
							}
							else
							{
								wSetupWizardSchedule.Show();
								wSetupWizardSchedule.Topmost = true;
								base.Close();
							}
						}
						else
						{
							base.Close();
						}
					}
				}
			}
			catch
			{
			}
		}
	}
}
