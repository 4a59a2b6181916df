/*
 * Ribbon click handlers on the main window turn user commands for access control, attendance,
 * payroll, exports and system settings into calls on the management objects or into modal dialogs.
 * Most ribbon handlers first return when IsServerConfigurationChange or IsInEditState reports
 * true. They then run inside a try/catch that writes any exception to the error log through
 * clsFuncs.WriteErrorLog instead of showing it. The tree selection is shared state:
 * selectedNode.Tag is read as an object array and selectedNodeID as the item id. The Show helpers
 * use these to choose between a window covering all items and a window for one item. Every dialog
 * opens with ShowDialog, so each handler blocks until that window closes.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using Ingress.Access;
using Ingress.Attendance;
using winExportPayroll = Elranor.Attendance.winExportPayroll;

namespace Ingress
{
	public partial class MainWindow : DXRibbonWindow
	{
		/// <summary>
		/// Removes the selected access entry after a Yes/No confirmation that names the selected
		/// item. An open rename is cancelled before the question is asked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnRemoveAccess_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Either check returning true ends the click silently, with no message and no log
			// entry. The same guard opens most handlers below.
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				// Runs before the prompt, so a pending rename is dropped even when the user then
				// answers No.
				objAccessManagement.CancelEditName();
				// The prompt text is localized first, then one placeholder is replaced with a
				// prefix plus element [1] of selectedNode.Tag. The cast assumes Tag holds an object
				// array of at least two entries; any other shape throws and lands in the catch
				// below.
				if (ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(271968)).Replace(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272016), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272024) + ((object[])selectedNode.Tag)[1].ToString()) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272030), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					// Reached only on Yes. No, or closing the box, leaves the data untouched.
					objAccessManagement.RemoveAccess();
				}
			}
			catch (Exception exception)
			{
				// The full exception text, including the stack trace, goes to the log. The user
				// sees nothing.
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272036), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272130), exception.ToString());
			}
		}

		/// <summary>
		/// Adds a time zone through objAccessManagement. Unlike its neighbours, it does not call
		/// CancelEditName first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnAddTimeZone_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				objAccessManagement.AddNewTimeZone();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272186), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272282), exception.ToString());
			}
		}

		/// <summary>
		/// Delegates to ShowRemoveAccessUser. Exceptions raised there, such as a failed Tag cast or
		/// a failing data query, are logged by this catch.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnRemoveAccessUser_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				objAccessManagement.CancelEditName();
				ShowRemoveAccessUser();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272350), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272448), exception.ToString());
			}
		}

		/// <summary>
		/// Cancels any rename, then lets ShowTransferTimeSet choose the window from the selected
		/// node.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnTransferTimeSet_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				objAccessManagement.CancelEditName();
				ShowTransferTimeSet();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272526), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272616), exception.ToString());
			}
		}

		/// <summary>
		/// Same pattern as the time-set transfer, with ShowTransferHoliday choosing the window.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnTransferHoliday_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				objAccessManagement.CancelEditName();
				ShowTransferHoliday();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272688), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272778), exception.ToString());
			}
		}

		/// <summary>
		/// Same pattern again, with ShowVerifyTransferStatus choosing between the access-transfer
		/// window and the verification window.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnVerifyTransfer_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				objAccessManagement.CancelEditName();
				ShowVerifyTransferStatus();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272848), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(272936), exception.ToString());
			}
		}

		/// <summary>
		/// Starts an external process from a fixed string. It has no state guard, so it works even
		/// during an edit. Its catch takes every exception and shows a warning built from the
		/// application name instead of writing a log entry.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnOpenExternal_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				Process.Start(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273014));
			}
			catch
			{
				ShowMessageBox(clsConst.Application_Name + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273158), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		/// <summary>
		/// Opens the warning-sync dialog modally after cancelling any rename.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnWarningSync_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				objAccessManagement.CancelEditName();
				winWarningSync winWarningSync = new winWarningSync();
				winWarningSync.ShowDialog();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273228), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273314), exception.ToString());
			}
		}

		/// <summary>
		/// Opens the access search dialog modally. Its catch logs only ex.Message, so unlike most
		/// handlers here no stack trace is recorded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnSearchAccess_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				objAccessManagement.CancelEditName();
				winSearchAccess winSearchAccess = new winSearchAccess();
				winSearchAccess.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273390), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273474), ex.Message);
			}
		}

		/// <summary>
		/// Element [0] of selectedNode.Tag selects the mode. When it matches the tested value, the
		/// general transfer-access window opens. Otherwise a per-item removal window opens for
		/// element [1] and selectedNodeID.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowRemoveAccessUser()
		{
			// A Tag that is not an object array, or that has too few entries, throws here. The
			// calling click handler catches and logs that exception.
			if (((object[])selectedNode.Tag)[0].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273552))
			{
				// The maintenance flag is set to false before the window is constructed.
				// ShowVerifyTransferStatus opens the same window with the flag set to true.
				SetMaintenanceAccess(false);
				winTransferAccess winTransferAccess = new winTransferAccess();
				winTransferAccess.ShowDialog();
				return;
			}
			// The id is passed as a string to the door query and as its raw value to the user
			// query. Both tables are disposed when the using blocks end.
			using (DataTable doorTable = clsSQL.Access_GetDoorDisplay(selectedNodeID.ToString()))
			{
				using (DataTable userTable = clsFuncs.Access_GetUserDisplay(selectedNodeID))
				{
					// Doors are checked before users. When both tables are empty, only the door
					// message appears. Example: 0 doors and 5 users stops here; 3 doors and 0
					// users stops at the next check.
					if (doorTable.Rows.Count == 0)
					{
						ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273558)), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
						return;
					}
					if (userTable.Rows.Count == 0)
					{
						ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273596)), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
						return;
					}
					// Both tables are handed to the window while still inside the using blocks.
					// ShowDialog blocks, so they stay alive for the window's whole modal lifetime
					// and are disposed only after it closes.
					winRemoveAccessUser winRemoveAccessUser = new winRemoveAccessUser(((object[])selectedNode.Tag)[1].ToString(), selectedNodeID, 0, doorTable, userTable);
					winRemoveAccessUser.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Element [0] of the Tag chooses between the transfer window for all time sets and the
		/// single-item window for element [1] and selectedNodeID.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowTransferTimeSet()
		{
			if (((object[])selectedNode.Tag)[0].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273640))
			{
				winTransferTimeSet winTransferTimeSet = new winTransferTimeSet();
				winTransferTimeSet.ShowDialog();
				return;
			}
			winTransferSingleTimeSet winTransferSingleTimeSet = new winTransferSingleTimeSet(((object[])selectedNode.Tag)[1].ToString(), selectedNodeID);
			winTransferSingleTimeSet.ShowDialog();
		}

		/// <summary>
		/// Uses the same Tag test as ShowTransferTimeSet, but with its own key. A match opens the
		/// holiday transfer window.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowTransferHoliday()
		{
			if (((object[])selectedNode.Tag)[0].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273646))
			{
				winTransferHoliday winTransferHoliday = new winTransferHoliday();
				winTransferHoliday.ShowDialog();
				return;
			}
			// The single-item branch opens winTransferSingleTimeSet, the same window and arguments
			// used by ShowTransferTimeSet.
			winTransferSingleTimeSet winTransferSingleTimeSet = new winTransferSingleTimeSet(((object[])selectedNode.Tag)[1].ToString(), selectedNodeID);
			winTransferSingleTimeSet.ShowDialog();
		}

		/// <summary>
		/// A match on element [0] sets the maintenance flag to true and opens the access-transfer
		/// window. Otherwise the verification window opens for element [1] and selectedNodeID.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowVerifyTransferStatus()
		{
			if (((object[])selectedNode.Tag)[0].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273652))
			{
				SetMaintenanceAccess(true);
				winTransferAccess winTransferAccess = new winTransferAccess();
				winTransferAccess.ShowDialog();
				return;
			}
			// A new, empty DataTable is passed as the third argument. This method does not dispose
			// it.
			winVerifyTransferStatus winVerifyTransferStatus = new winVerifyTransferStatus(((object[])selectedNode.Tag)[1].ToString(), selectedNodeID, new DataTable());
			winVerifyTransferStatus.ShowDialog();
		}

		/// <summary>
		/// Opens the general export dialog modally behind the standard guard.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnExport_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				winExport winExport = new winExport();
				winExport.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273658), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273766), ex.ToString());
			}
		}

		/// <summary>
		/// Picks the payroll window by comparing SystemSettings.CountryName with fixed strings in
		/// order, and the first match wins. Two keys open winPayrollUS and four open
		/// winExportPayroll. A value matching none of the keys opens nothing and shows no message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnPayroll_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				// The stopwatch starts before the country comparison. Only the third branch stops
				// it and reports the time.
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				string countryName = SystemSettings.CountryName;
				if (countryName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273842))
				{
					winPayrollUS winPayrollUS = new winPayrollUS();
					winPayrollUS.ShowDialog();
				}
				else if (countryName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273872))
				{
					winPayrollUS winPayrollUS = new winPayrollUS();
					winPayrollUS.ShowDialog();
				}
				else if (countryName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273888))
				{
					winExportPayroll winExportPayroll = new winExportPayroll();
					winExportPayroll.ShowDialog();
					stopwatch.Stop();
					TimeSpan elapsed = stopwatch.Elapsed;
					// The four values are hours, minutes, seconds and hundredths of a second. For
					// example, 1,234 ms elapsed gives 1 second and 234 / 10 = 23 hundredths.
					// Because ShowDialog blocks, the time includes how long the dialog stayed
					// open.
					string value = string.Format(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274020), elapsed.Hours, elapsed.Minutes, elapsed.Seconds, elapsed.Milliseconds / 10);
					// The timing goes only to the console, not to the error log.
					Console.WriteLine(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274078) + value);
				}
				else if (countryName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273908))
				{
					winExportPayroll winExportPayroll = new winExportPayroll();
					winExportPayroll.ShowDialog();
				}
				else if (countryName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273930))
				{
					winExportPayroll winExportPayroll = new winExportPayroll();
					winExportPayroll.ShowDialog();
				}
				else if (countryName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273952))
				{
					winPayrollDE winPayrollDE = new winPayrollDE();
					winPayrollDE.ShowDialog();
				}
				else if (countryName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273970))
				{
					winExportPayroll winExportPayroll = new winExportPayroll();
					winExportPayroll.ShowDialog();
				}
				else if (countryName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(273992))
				{
					winPayrollSA winPayrollSA = new winPayrollSA();
					winPayrollSA.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274098), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274200), ex.ToString());
			}
		}

		/// <summary>
		/// Opens the template window with 0 as its constructor argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnTemplate_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				winTemplate winTemplate = new winTemplate(0);
				winTemplate.ShowDialog();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274270), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274388), exception.ToString());
			}
		}

		/// <summary>
		/// Opens the USB attendance download dialog. Its OK button is wired to
		/// DownloadAttUSB_OK_Click before ShowDialog, because ShowDialog blocks and a subscription
		/// added after it would come too late. Each click creates a new window, so the handler is
		/// attached once per window.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnDownloadAttUSB_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				winDownloadAttUSB winDownloadAttUSB = new winDownloadAttUSB();
				winDownloadAttUSB.btnOK.Click += DownloadAttUSB_OK_Click;
				winDownloadAttUSB.ShowDialog();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274474), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274570), exception.ToString());
			}
		}

		/// <summary>
		/// Runs when the download dialog's OK button is clicked, while that dialog is still open.
		/// It has no state guard and calls StoreAttendanceDetailsCallPanel with 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DownloadAttUSB_OK_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				objAttendanceManagement.StoreAttendanceDetailsCallPanel(0);
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274656), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274726), exception.ToString());
			}
		}

		/// <summary>
		/// Opens the purge dialog and attaches PurgeAtt_OK_Click to its OK button before the
		/// blocking ShowDialog.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnPurgeAtt_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				winPurgeAtt winPurgeAtt = new winPurgeAtt();
				winPurgeAtt.btnOK.Click += PurgeAtt_OK_Click;
				winPurgeAtt.ShowDialog();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274832), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(274936), exception.ToString());
			}
		}

		/// <summary>
		/// Opens the attendance export dialog modally.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnExportAtt_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				winExportAtt winExportAtt = new winExportAtt();
				winExportAtt.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275010), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275116), ex.ToString());
			}
		}

		/// <summary>
		/// Adds attendance through objAttendanceManagement without cancelling a rename first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnAddAttendance_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				objAttendanceManagement.AddAttendance();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275192), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275290), exception.ToString());
			}
		}

		/// <summary>
		/// Mirrors btnRemoveAccess for attendance. It cancels any attendance rename, asks a Yes/No
		/// question naming element [1] of the Tag, and calls RemoveAttendance only on Yes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnRemoveAttendance_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				objAttendanceManagement.CancelEditName();
				if (ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275358)).Replace(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275406), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275414) + ((object[])selectedNode.Tag)[1].ToString()) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275420), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					objAttendanceManagement.RemoveAttendance();
				}
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275426), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275530), exception.ToString());
			}
		}

		/// <summary>
		/// Despite its name, this handler does not purge anything. It builds a new audit list
		/// panel, shows it, and places it in Tool1, replacing whatever Tool1 held. The state guard
		/// also applies to this OK click.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PurgeAtt_OK_Click(object sender, RoutedEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				pnlDataAuditList pnlDataAuditList = new pnlDataAuditList();
				// ShowPanel runs before the panel is assigned to Tool1.Content, so the panel is
				// filled before it appears.
				pnlDataAuditList.ShowPanel();
				Tool1.Content = pnlDataAuditList;
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275596), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275656), exception.ToString());
			}
		}

		/// <summary>
		/// Opens the roster batch dialog modally.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnRosterBatch_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				winRosterBatch winRosterBatch = new winRosterBatch();
				winRosterBatch.ShowDialog();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275718), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275828), exception.ToString());
			}
		}

		/// <summary>
		/// Opens the user duty batch dialog modally.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnUserDutyBatch_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (IsServerConfigurationChange() || IsInEditState())
			{
				return;
			}
			try
			{
				winUserDutyBatch winUserDutyBatch = new winUserDutyBatch();
				winUserDutyBatch.ShowDialog();
			}
			catch (Exception exception)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(275908), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(276020), exception.ToString());
			}
		}

		/// <summary>
		/// The number picks which settings panel objSystemManagement shows. The System panel handlers skip
		/// the guard and the try/catch, so an exception here reaches the WPF dispatcher.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnSystemPanel9_ItemClick(object sender, ItemClickEventArgs e)
		{
			objSystemManagement.ShowPanelDetails(9);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnSystemPanel2_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Same unguarded pattern, selecting panel 2.
			objSystemManagement.ShowPanelDetails(2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnSystemPanel12_ItemClick(object sender, ItemClickEventArgs e)
		{
			objSystemManagement.ShowPanelDetails(12);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnSystemPanel11_ItemClick(object sender, ItemClickEventArgs e)
		{
			objSystemManagement.ShowPanelDetails(11);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnSystemPanel21_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Only the number passed selects the panel, so the order of these handlers does not
			// follow the panel numbers.
			objSystemManagement.ShowPanelDetails(21);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnSystemPanel4_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Selects panel 4, also with no guard and no try/catch.
			objSystemManagement.ShowPanelDetails(4);
		}
	}
}
