/*
 * Uploads access rules to controllers and devices from a background worker thread and reports
 * progress to the window. The worker walks a chain of nested scope objects to reach the shared
 * data tables, the window and the transfer counters. For each controller, and for each device row
 * that passes a filter, it turns the matching access rows into an `AccessDetails` list and hands
 * that list to an upload method on the window. That work runs either one item at a time or as one
 * task per item. In the task mode, each task gets a shared semaphore through `ConcurrencyScope`,
 * and the worker polls until every task has finished. `transferScope.iCount` advances once per
 * processed item and drives the progress bar, while failures accumulate in
 * `transferScope.iFailed`, which is passed by ref.
 */
namespace Ingress.Access
{
    using AppLib;
    using AppLib.lib;
    using AppLib.model;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Docking;
    using DevExpress.Xpf.Grid;
    using Ingressus;
    using Microsoft.Win32;
    using Microsoft.Win32.SafeHandles;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

	public partial class winTransferAccess : DXWindow
	{
		private sealed partial class UpdateAccessScope
		{
			/// <summary>
			/// Runs as a `BackgroundWorker` `DoWork` handler, so it runs off the UI thread. Every
			/// window control access goes through the dispatcher or `UpdateProgress`.
			/// </summary>
			internal void bwUpdateAccess_DoWork(object s, DoWorkEventArgs args)
			{
				// Each scope holds a reference to the scope that encloses it, so following the
				// chain from `gkw` outward reaches every table this method needs and the window at
				// the top.
				var timeSetScope = gkw.timeSetScope;
				var faceScope = timeSetScope.faceScope;
				var fp9Scope = faceScope.fp9Scope;
				var fp10Scope = fp9Scope.fp10Scope;
				var deviceScope = fp10Scope.deviceScope;
				var userScope = deviceScope.userScope;
				var accessDeviceScope = userScope.accessDeviceScope;
				var transferScope = accessDeviceScope.transferScope;
				var window = transferScope.window;

				// `Dispatcher.Invoke` is needed because WPF controls can only be touched on their
				// owning thread. It blocks until the maximum is set. For example, 5 device rows
				// with `_BoolList[2]` true give a maximum of 6.
				window.Dispatcher.Invoke(new Action(() =>
				{
					window.barProgress.Maximum = deviceScope.dTableDevice.Rows.Count + (transferScope._BoolList[2] ? 1 : 0);
				}));

				// This is the sequential path. It is taken when `_BoolList[0]` is set or when the
				// configured concurrency is 1 or less. Otherwise the task-based branch below runs.
				if (transferScope._BoolList[0] || AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK <= 1)
				{
					// The length check matters because `CopyToDataTable` throws on an empty row
					// set. With no rows, the controller phase is skipped, but the device phase
					// below still runs.
					DataRow[] controllerRows = accessDeviceScope.dTableAccess_Device.Select(StringTable.Get(2056428));
					if (controllerRows.Length != 0)
					{
						// `ToTable(true, column)` keeps the distinct values of one column, giving
						// one row per controller. For example, access rows with values A, A, B
						// yield two rows.
						DataTable controllers = controllerRows.CopyToDataTable().DefaultView.ToTable(true, StringTable.Get(2056474));
						foreach (DataRow controller in controllers.Rows)
						{
							// This gathers every access row for the current controller. The filter
							// is built by concatenation as prefix + value + suffix.
							DataRow[] dRowsController_Selected = accessDeviceScope.dTableAccess_Device.Select(string.Concat(StringTable.Get(2056494), controller[StringTable.Get(2056522)].ToString(), StringTable.Get(2056542)));
							DataRow[] deviceRows = deviceScope.dTableDevice.Select(string.Concat(StringTable.Get(2056548), controller[StringTable.Get(2056576)]?.ToString(), StringTable.Get(2056596)));
							// The controller's device info comes from the device rows that match
							// the same controller value.
							DeviceInfo objDevice = clsFuncs.GetDeviceInfo(deviceRows);
							List<AccessDetails> accessList = new List<AccessDetails>();

							foreach (DataRow row in dRowsController_Selected)
							{
								// These time-zone rows are only used by the fallback branch of
								// `TimeZone`, which derives an index from them.
								DataRow[] timeZoneRows = gkw.dTableTZ.Select(string.Concat(StringTable.Get(2056602), row[StringTable.Get(2056632)].ToString(), StringTable.Get(2056654)));
								// `AccessName` is looked up in the selected-access table. If no
								// row matches, the name is an empty string.
								DataRow[] selectedRows = transferScope.dTableAccess_Selected.Select(string.Concat(StringTable.Get(2056660), row[StringTable.Get(2056676)]?.ToString(), StringTable.Get(2056696)));
								// `TimeZone` takes the row's own column value plus a suffix only
								// when that value differs from a fixed string and time zones are
								// enabled in settings. Otherwise it uses the index computed from
								// the time-zone rows.
								accessList.Add(new AccessDetails
								{
									AccessID = clsCommon.ToInt(row[StringTable.Get(2056702)]),
									UserGroup = clsCommon.ToInt(row[StringTable.Get(2056722)]),
									AccessName = selectedRows.Length != 0 ? selectedRows[0][StringTable.Get(2056744)].ToString() : string.Empty,
									TimeSet = row[StringTable.Get(2056756)].ToString(),
									TimeZone = row[StringTable.Get(2056778)].ToString() != StringTable.Get(2056802) && AppLib.IngressLib.SystemSettings.IsEnableTimezone
										? string.Concat(row[StringTable.Get(2056808)].ToString(), StringTable.Get(2056832))
										: string.Concat(clsFuncs.Access_GetTZIndex_ByTimeSetID(timeZoneRows), StringTable.Get(2056848)),
									HolidayFlag = clsCommon.ToInt(row[StringTable.Get(2056856)]),
									VerifyType = clsCommon.ToInt(row[StringTable.Get(2056874)])
								});
							}

							// A controller with no access rows gets no upload call, but the
							// counter below still advances, so progress moves for it too.
							if (accessList.Count > 0)
							{
								// The controller upload also receives the raw access rows,
								// alongside the built list and all the user, fingerprint, face,
								// time-set, time-zone and holiday tables.
								window.UploadControllerAccess(objDevice, dRowsController_Selected, accessList, userScope.dTableAccess_User, fp9Scope.dTableFP9, fp10Scope.dTableFP10, faceScope.dTableFace, timeSetScope.dTableTS, gkw.dTableTZ, dTableHoliday, transferScope._BoolList, ref transferScope.iFailed);
							}

							transferScope.iCount++;
							window.UpdateProgress(transferScope.updatePbDelegate, transferScope.iCount);
						}
					}

					// This is the second phase. It runs after every controller has been handled
					// and walks each row of the device table.
					foreach (DataRow device in deviceScope.dTableDevice.Rows)
					{
						// Rows that fail either column test are skipped without incrementing
						// `iCount`, so they do not advance the progress bar.
						if (device[StringTable.Get(2056898)].ToString() != StringTable.Get(2056930) || device[StringTable.Get(2056936)].ToString() == StringTable.Get(2056974))
						{
							continue;
						}

						// This overload builds device info from a single row, unlike the
						// controller case, which uses a row array.
						DeviceInfo objDevice = clsFuncs.GetDeviceInfo(device);
						DataRow[] accessRows = accessDeviceScope.dTableAccess_Device.Select(string.Concat(StringTable.Get(2056982), device[StringTable.Get(2057010)]?.ToString(), StringTable.Get(2057030)));
						List<AccessDetails> accessList = new List<AccessDetails>();

						foreach (DataRow row in accessRows)
						{
							DataRow[] timeZoneRows = gkw.dTableTZ.Select(string.Concat(StringTable.Get(2057036), row[StringTable.Get(2057066)].ToString(), StringTable.Get(2057088)));
							DataRow[] selectedRows = transferScope.dTableAccess_Selected.Select(string.Concat(StringTable.Get(2057094), row[StringTable.Get(2057110)]?.ToString(), StringTable.Get(2057130)));
							accessList.Add(new AccessDetails
							{
								AccessID = clsCommon.ToInt(row[StringTable.Get(2057136)]),
								UserGroup = clsCommon.ToInt(row[StringTable.Get(2057156)]),
								AccessName = selectedRows.Length != 0 ? selectedRows[0][StringTable.Get(2057178)].ToString() : string.Empty,
								TimeSet = row[StringTable.Get(2057190)].ToString(),
								TimeZone = row[StringTable.Get(2057212)].ToString() != StringTable.Get(2057236) && AppLib.IngressLib.SystemSettings.IsEnableTimezone
									? string.Concat(row[StringTable.Get(2057242)].ToString(), StringTable.Get(2057266))
									: string.Concat(clsFuncs.Access_GetTZIndex_ByTimeSetID(timeZoneRows), StringTable.Get(2057282)),
								HolidayFlag = clsCommon.ToInt(row[StringTable.Get(2057290)]),
								VerifyType = clsCommon.ToInt(row[StringTable.Get(2057308)])
							});
						}

						if (accessList.Count > 0)
						{
							// Unlike the controller upload, the device upload takes only the built
							// list, without the raw access rows.
							window.UploadDeviceAccess(objDevice, accessList, userScope.dTableAccess_User, fp9Scope.dTableFP9, fp10Scope.dTableFP10, faceScope.dTableFace, timeSetScope.dTableTS, gkw.dTableTZ, dTableHoliday, transferScope._BoolList, ref transferScope.iFailed);
						}

						transferScope.iCount++;
						window.UpdateProgress(transferScope.updatePbDelegate, transferScope.iCount);
					}
				}
				else
				{
					// One `ConcurrencyScope` instance is shared by every task started below. It
					// links them to this scope and to the semaphore.
					ConcurrencyScope concurrency = new ConcurrencyScope();
					concurrency.updateScope = this;
					// The semaphore's initial count equals the concurrency setting, which is at
					// least 2 on this branch. For example, a setting of 4 gives a count of 4.
					concurrency.concurrencySemaphore = new SemaphoreSlim(AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK);
					try
					{
						DataRow[] controllerRows = accessDeviceScope.dTableAccess_Device.Select(StringTable.Get(2057332));
						if (controllerRows.Length != 0)
						{
							DataTable controllers = controllerRows.CopyToDataTable().DefaultView.ToTable(true, StringTable.Get(2057378));
							foreach (DataRow controller in controllers.Rows)
							{
								// Each controller gets its own `ControllerTask` with its own
								// access list, so no list is shared between tasks.
								ControllerTask controllerTask = new ControllerTask();
								controllerTask.concurrencyScope = concurrency;
								controllerTask.dRowsController_Selected = accessDeviceScope.dTableAccess_Device.Select(string.Concat(StringTable.Get(2057398), controller[StringTable.Get(2057426)].ToString(), StringTable.Get(2057446)));
								DataRow[] deviceRows = deviceScope.dTableDevice.Select(string.Concat(StringTable.Get(2057452), controller[StringTable.Get(2057480)]?.ToString(), StringTable.Get(2057500)));
								controllerTask.objDevice = clsFuncs.GetDeviceInfo(deviceRows);
								controllerTask._objAccess = new List<AccessDetails>();

								foreach (DataRow row in controllerTask.dRowsController_Selected)
								{
									DataRow[] timeZoneRows = gkw.dTableTZ.Select(string.Concat(StringTable.Get(2057506), row[StringTable.Get(2057536)].ToString(), StringTable.Get(2057558)));
									DataRow[] selectedRows = transferScope.dTableAccess_Selected.Select(string.Concat(StringTable.Get(2057564), row[StringTable.Get(2057580)]?.ToString(), StringTable.Get(2057600)));
									controllerTask._objAccess.Add(new AccessDetails
									{
										AccessID = clsCommon.ToInt(row[StringTable.Get(2057606)]),
										UserGroup = clsCommon.ToInt(row[StringTable.Get(2057626)]),
										AccessName = selectedRows.Length != 0 ? selectedRows[0][StringTable.Get(2057648)].ToString() : string.Empty,
										TimeSet = row[StringTable.Get(2057660)].ToString(),
										TimeZone = row[StringTable.Get(2057682)].ToString() != StringTable.Get(2057706) && AppLib.IngressLib.SystemSettings.IsEnableTimezone
											? string.Concat(row[StringTable.Get(2057712)].ToString(), StringTable.Get(2057736))
											: string.Concat(clsFuncs.Access_GetTZIndex_ByTimeSetID(timeZoneRows), StringTable.Get(2057752)),
										HolidayFlag = clsCommon.ToInt(row[StringTable.Get(2057760)]),
										VerifyType = clsCommon.ToInt(row[StringTable.Get(2057778)])
									});
								}

								// `StartNew` queues `Run` on the thread pool. The task is tracked
								// in `transferScope._task` so the loop below can count
								// completions.
								transferScope._task.Add(Task.Factory.StartNew(new Action(controllerTask.Run)));
							}

							// This loop waits for every controller task before any device task
							// starts. Each finished task is removed and counted once. The `break`
							// restarts the scan because removing from a list during `foreach`
							// would invalidate the enumerator.
							while (transferScope._task.Count > 0)
							{
								foreach (Task task in transferScope._task)
								{
									if (task.IsCompleted)
									{
										transferScope._task.Remove(task);
										transferScope.iCount++;
										window.UpdateProgress(transferScope.updatePbDelegate, transferScope.iCount);
										break;
									}
								}
							}
						}

						// The device filter and list-building logic matches the sequential path.
						// The difference is that each device's upload runs inside its own
						// `DeviceTask`.
						foreach (DataRow device in deviceScope.dTableDevice.Rows)
						{
							if (device[StringTable.Get(2057802)].ToString() != StringTable.Get(2057834) || device[StringTable.Get(2057840)].ToString() == StringTable.Get(2057878))
							{
								continue;
							}

							DeviceTask deviceTask = new DeviceTask();
							deviceTask.concurrencyScope = concurrency;
							deviceTask.objDevice = clsFuncs.GetDeviceInfo(device);
							DataRow[] accessRows = accessDeviceScope.dTableAccess_Device.Select(string.Concat(StringTable.Get(2057886), device[StringTable.Get(2057914)]?.ToString(), StringTable.Get(2057934)));
							deviceTask._objAccess = new List<AccessDetails>();

							foreach (DataRow row in accessRows)
							{
								DataRow[] timeZoneRows = gkw.dTableTZ.Select(string.Concat(StringTable.Get(2057940), row[StringTable.Get(2057970)].ToString(), StringTable.Get(2057992)));
								DataRow[] selectedRows = transferScope.dTableAccess_Selected.Select(string.Concat(StringTable.Get(2057998), row[StringTable.Get(2058014)]?.ToString(), StringTable.Get(2058034)));
								deviceTask._objAccess.Add(new AccessDetails
								{
									AccessID = clsCommon.ToInt(row[StringTable.Get(2058040)]),
									UserGroup = clsCommon.ToInt(row[StringTable.Get(2058060)]),
									AccessName = selectedRows.Length != 0 ? selectedRows[0][StringTable.Get(2058082)].ToString() : string.Empty,
									TimeSet = row[StringTable.Get(2058094)].ToString(),
									TimeZone = row[StringTable.Get(2058116)].ToString() != StringTable.Get(2058140) && AppLib.IngressLib.SystemSettings.IsEnableTimezone
										? string.Concat(row[StringTable.Get(2058146)].ToString(), StringTable.Get(2058170))
										: string.Concat(clsFuncs.Access_GetTZIndex_ByTimeSetID(timeZoneRows), StringTable.Get(2058186)),
									HolidayFlag = clsCommon.ToInt(row[StringTable.Get(2058194)]),
									VerifyType = clsCommon.ToInt(row[StringTable.Get(2058212)])
								});
							}

							transferScope._task.Add(Task.Factory.StartNew(new Action(deviceTask.Run)));
						}

						// This drains the same task list, now holding only device tasks, and
						// increments `iCount` once per completed task.
						while (transferScope._task.Count > 0)
						{
							foreach (Task task in transferScope._task)
							{
								if (task.IsCompleted)
								{
									transferScope._task.Remove(task);
									transferScope.iCount++;
									window.UpdateProgress(transferScope.updatePbDelegate, transferScope.iCount);
									break;
								}
							}
						}
					}
					finally
					{
						// The `finally` block disposes the semaphore even if building or polling
						// throws. On the normal path this happens only after both wait loops have
						// emptied the task list.
						if (concurrency.concurrencySemaphore != null)
						{
							concurrency.concurrencySemaphore.Dispose();
						}
					}
				}
			}
		}
	}
}
