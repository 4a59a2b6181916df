/*
 * Removes the selected users' access from the devices behind the chosen doors, running on a
 * BackgroundWorker so the window stays responsive. It loads the device, user, template, time set,
 * time zone and holiday tables once, then makes two passes over the device rows. The first pass
 * handles devices grouped under one shared value, and the second handles the remaining eligible
 * rows one by one. If `_BoolList[0]` is set or the concurrency setting is 1 or less, each device
 * is handled in turn on the worker thread. Otherwise each device becomes a Task, and a
 * SemaphoreSlim sized from that setting is passed to every worker call; the handler then waits
 * until `_task` is empty before moving on. Progress and failures are recorded in the shared fields
 * `iPercentCount` and `iFailed`.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using AppLib.lib;
using AppLib.model;
using AppLib.IngressLib;

namespace Ingress.Access
{
    public partial class winRemoveAccessUser
    {
        /// <summary>
        /// Only wires up the DoWork handler; nothing runs until the caller starts the worker, and
        /// the progress and failure fields it mutates are expected to be reset by that caller.
        /// </summary>
        private void AttachRemoveUserWork(BackgroundWorker worker)
        {
	        // Runs on a thread-pool thread, so every control access inside must go through the
	        // Dispatcher or the progress helper.
	        worker.DoWork += delegate
	        {
		        // Order matters: the first two queries fill `sDeviceList` and `sUserList` by ref,
		        // and the device, fingerprint and face queries that follow read those lists.
		        // Reordering them would query with stale or empty lists. All nine tables are
		        // disposed when the handler leaves this block, which is why the parallel branch
		        // drains every task before it exits.
		        using (DataTable dTableAccess_Device = AppLib.lib.clsSQL.Access_GetAccess_Device(SystemSettings.SystemUserID, this.sDoorList, ref this.sDeviceList))
		        using (DataTable dTableAccess_User = AppLib.lib.clsSQL.Access_GetAccess_User(SystemSettings.SystemUserID, this.sUserListSelected, ref this.sUserList))
		        using (DataTable dataTable = AppLib.lib.clsSQL.Device_Get(this.sDeviceList))
		        using (DataTable dTableFP9 = AppLib.lib.clsSQL.User_GetFPTemplate_UserList(this.sUserList, false))
		        using (DataTable dTableFP10 = AppLib.lib.clsSQL.User_GetFPTemplate_UserList(this.sUserList, true))
		        using (DataTable dTableFace = AppLib.lib.clsSQL.User_GetFaceTemplate_UserList(this.sUserList))
		        using (DataTable dTableTS = AppLib.lib.clsSQL.Access_GetTimeSet())
		        using (DataTable dTableTZ = AppLib.lib.clsSQL.Access_GetTimeZone())
		        using (DataTable dTableHoliday = AppLib.lib.clsFuncs.Holiday_GetGlobalization())
		        {
			        // The progress bar belongs to the UI thread, so its maximum is set through a
			        // synchronous Dispatcher call before any device work reports progress. With
			        // four device rows, the maximum is 4.0.
			        base.Dispatcher.Invoke(delegate
			        {
				        this.barProgressDevice.Maximum = (double)dTableAccess_Device.Rows.Count;
			        });

			        // Sequential path: taken when the first option flag is set or the concurrency
			        // setting allows at most one connection. For example, a setting of 1 takes
			        // this branch, while a setting of 3 falls through to the semaphore branch.
			        if (this._BoolList[0] || !(AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK > 1))
			        {
				        // Picks the device rows matching a fixed filter. These rows are processed
				        // as groups, keyed by one column.
				        DataRow[] dRowsController = dTableAccess_Device.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052460));
				        if (dRowsController.Length != 0)
				        {
					        // Reduces the matching rows to the distinct values of one column, so
					        // each group is sent once rather than once per row. If three rows
					        // share a value, that value appears here only once.
					        DataTable dTableController = dRowsController.CopyToDataTable().DefaultView.ToTable(true, new string[]
					        {
						        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052506)
					        });
					        foreach (DataRow dataRow in dTableController.Rows)
					        {
						        // Gathers every device row for the current group value. The whole
						        // array is passed on later, but the access settings are read from
						        // its first row only.
						        DataRow[] dRowsController_Selected = dTableAccess_Device.Select(string.Concat(new string[]
						        {
							        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052526),
							        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052554)].ToString(),
							        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052574)
						        }));
						        // Looks up the device record for this group in the table loaded
						        // from `sDeviceList`. `GetDeviceInfo` turns the matching rows into
						        // the connection details used below.
						        DataRow[] array = dataTable.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052580) + ((dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052608)] != null) ? dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052608)].ToString() : null) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052628));
						        DeviceInfo objDevice = clsFuncs.GetDeviceInfo(array);
						        // When two columns of the group's first row hold particular
						        // values, nothing is sent: the device is reported with a status
						        // message and counted as one failure.
						        if (dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052634)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052660) && dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052666)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052690))
						        {
							        this.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052696)), true);
							        this.iFailed++;
						        }
						        else
						        {
							        AccessDetails objAccess = new AccessDetails();
							        // Selects the time zone rows for this row's time set. They are
							        // used only if the time zone index must be derived from the
							        // time set.
							        DataRow[] array2 = dTableTZ.Select(string.Concat(new string[]
							        {
								        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052736),
								        dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052766)].ToString(),
								        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052788)
							        }));
							        objAccess.TimeSet = dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052794)].ToString();
							        // The zone string comes from the time set's zone index when a
							        // column holds a particular value or time zones are disabled
							        // system-wide. Otherwise it is taken straight from the row. In
							        // both cases a fixed suffix is appended.
							        if (dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052816)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052840) || !AppLib.IngressLib.SystemSettings.IsEnableTimezone)
							        {
								        objAccess.TimeZone = string.Concat(new string[]
								        {
									        AppLib.lib.clsFuncs.Access_GetTZIndex_ByTimeSetID(array2),
									        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052846)
								        });
							        }
							        else
							        {
								        objAccess.TimeZone = dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052854)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052878);
							        }
							        // `clsCommon.ToInt` converts the raw cell values to integers
							        // for the holiday and verification settings.
							        objAccess.HolidayFlag = clsCommon.ToInt(dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052894)]);
							        objAccess.VerifyType = clsCommon.ToInt(dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052912)]);
							        // Sends the whole group's rows along with the shared tables.
							        // `iFailed` is passed by ref so that failures inside the call
							        // add to the same counter. This pass does not advance the
							        // progress bar.
							        this.Update_RemoveToDevice(objDevice, dRowsController_Selected, objAccess, dTableAccess_User, dTableFP9, dTableFP10, dTableFace, dTableTS, dTableTZ, dTableHoliday, this._BoolList, ref this.iFailed);
						        }
					        }
				        }

				        // Second pass over every device row. Only rows whose column equals a
				        // particular value are processed here, and each is handled as a single
				        // device.
				        foreach (DataRow dataRow2 in dTableAccess_Device.Rows)
				        {
					        // The empty branch leaves non-matching rows untouched. They neither
					        // run nor advance the progress bar.
					        if (dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052936)].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052972))
					        {
					        }
					        else
					        {
						        // Reads the device's settings from the first row whose key matches
						        // this access row.
						        DataRow[] array3 = dataTable.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052978) + ((dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053006)] != null) ? dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053006)].ToString() : null) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053026));
						        // A device whose record has a particular column value is skipped
						        // with `continue`, before any progress is counted.
						        if (array3[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053032)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053070))
						        {
							        continue;
						        }
						        DeviceInfo objDevice = clsFuncs.GetDeviceInfo(array3);
						        // Same status-and-failure check as in the group pass, but applied
						        // to this single row.
						        if (dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053078)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053104) && dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053110)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053134))
						        {
							        this.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053140)), true);
							        this.iFailed++;
						        }
						        else
						        {
							        AccessDetails objAccess = new AccessDetails();
							        DataRow[] array4 = dTableTZ.Select(string.Concat(new string[]
							        {
								        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053180),
								        dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053210)].ToString(),
								        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053232)
							        }));
							        objAccess.TimeSet = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053238)].ToString();
							        if (dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053260)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053284) || !AppLib.IngressLib.SystemSettings.IsEnableTimezone)
							        {
								        objAccess.TimeZone = string.Concat(new string[]
								        {
									        AppLib.lib.clsFuncs.Access_GetTZIndex_ByTimeSetID(array4),
									        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053290)
								        });
							        }
							        else
							        {
								        objAccess.TimeZone = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053298)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053322);
							        }
							        objAccess.HolidayFlag = clsCommon.ToInt(dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053338)]);
							        objAccess.VerifyType = clsCommon.ToInt(dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053356)]);
							        // Unlike the group pass, this call takes no row array; the
							        // device and access settings already describe the single row.
							        this.UpdateAccessDeviceUser(objDevice, objAccess, dTableAccess_User, dTableFP9, dTableFP10, dTableFace, dTableTS, dTableTZ, dTableHoliday, this._BoolList, ref this.iFailed);
						        }
						        // Progress advances once per handled row, including rows that were
						        // only reported as failed. Starting from 0, two handled rows leave
						        // `iPercentCount` at 2.
						        int iPercentCount = this.iPercentCount;
						        this.iPercentCount = iPercentCount + 1;
						        this.UpdateProgressBar(updatePbDelegate, this.iPercentCount);
					        }
				        }
			        }
			        else
			        {
				        // The semaphore's slot count equals the concurrency setting. The same
				        // instance is captured by every device task in both passes below.
				        SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK);
				        try
				        {
					        // The parallel path repeats the sequential selection and grouping, but
					        // starts a Task per device instead of calling the work method inline.
					        DataRow[] dRowsController = dTableAccess_Device.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053380));
					        if (dRowsController.Length != 0)
					        {
						        DataTable dTableController = dRowsController.CopyToDataTable().DefaultView.ToTable(true, new string[]
						        {
							        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053426)
						        });
						        foreach (DataRow dataRow in dTableController.Rows)
						        {
							        DataRow[] dRowsController_Selected = dTableAccess_Device.Select(string.Concat(new string[]
							        {
								        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053446),
								        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053474)].ToString(),
								        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053494)
							        }));
							        DataRow[] array = dataTable.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053500) + ((dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053528)] != null) ? dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053528)].ToString() : null) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053548));
							        DeviceInfo objDevice = clsFuncs.GetDeviceInfo(array);
							        // `objDevice` and `objAccess` are declared inside the loop
							        // body, so each started task captures its own copies rather
							        // than the last iteration's values.
							        if (dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053554)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053580) && dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053586)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053610))
							        {
								        Task item = Task.Factory.StartNew(delegate()
								        {
									        this.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2052696)), true);
									        // Status-only tasks can finish at the same time, so
									        // the failure counter is raised atomically instead of
									        // with `++`.
									        Interlocked.Increment(ref this.iFailed);
								        });
								        this._task.Add(item);
							        }
							        else
							        {
								        // The access settings are built on the worker thread
								        // before the task starts, so the task only reads finished
								        // values.
								        AccessDetails objAccess = new AccessDetails();
								        DataRow[] array2 = dTableTZ.Select(string.Concat(new string[]
								        {
									        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053616),
									        dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053646)].ToString(),
									        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053668)
								        }));
								        objAccess.TimeSet = dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053674)].ToString();
								        if (dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053696)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053720) || !AppLib.IngressLib.SystemSettings.IsEnableTimezone)
								        {
									        objAccess.TimeZone = string.Concat(new string[]
									        {
										        AppLib.lib.clsFuncs.Access_GetTZIndex_ByTimeSetID(array2),
										        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053726)
									        });
								        }
								        else
								        {
									        objAccess.TimeZone = dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053734)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053758);
								        }
								        objAccess.HolidayFlag = clsCommon.ToInt(dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053774)]);
								        objAccess.VerifyType = clsCommon.ToInt(dRowsController_Selected[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053792)]);
								        Task item2 = Task.Factory.StartNew(delegate()
								        {
									        // Each task receives the semaphore, the device, the
									        // access settings and the shared tables. The tables
									        // are read by all tasks at once and must not be
									        // disposed while any task runs.
									        process_Access_Device_for_RemoveUser(concurrencySemaphore, objDevice, objAccess, dTableAccess_User, dTableFP9, dTableFP10, dTableFace, dTableTS, dTableTZ, dTableHoliday, _BoolList, iFailed);
								        });
								        this._task.Add(item2);
							        }
						        }

						        // Polls until every group task has finished. Each pass removes at
						        // most one completed task and advances progress by one, so three
						        // tasks yield three steps as the count drops 3, 2, 1, 0.
						        while (true)
						        {
							        foreach (Task task in this._task)
							        {
								        if (task.IsCompleted)
								        {
									        // The `break` right after `Remove` stops the
									        // enumeration over the list that was just changed. The
									        // next pass of the outer loop starts a fresh
									        // enumeration.
									        this._task.Remove(task);
									        int iPercentCount = this.iPercentCount;
									        this.iPercentCount = iPercentCount + 1;
									        this.UpdateProgressBar(updatePbDelegate, this.iPercentCount);
									        break;
								        }
							        }
							        // The loop exits only once the list is empty, so the
							        // single-device pass does not start until every group task has
							        // completed.
							        if (this._task.Count == 0)
							        {
								        break;
							        }
						        }
					        }

					        // The single-device pass uses the same selection and skip rules as the
					        // sequential pass, but queues a Task for each row.
					        foreach (DataRow dataRow2 in dTableAccess_Device.Rows)
					        {
						        if (dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053816)].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053852))
						        {
						        }
						        else
						        {
							        DataRow[] array3 = dataTable.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053858) + ((dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053886)] != null) ? dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053886)].ToString() : null) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053906));
							        // Skipped devices queue no task, so they never count toward
							        // progress in this branch.
							        if (array3[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053912)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053950))
							        {
								        continue;
							        }
							        DeviceInfo objDevice = clsFuncs.GetDeviceInfo(array3);
							        if (dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053958)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053984) && dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053990)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054014))
							        {
								        // This status task reuses the failure message of the
								        // sequential single-device pass, keeping the user-facing
								        // text the same in both modes.
								        Task item3 = Task.Factory.StartNew(delegate()
								        {
									        this.ShowCurrentUpdateStatus(objDevice.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2053140)), true);
									        Interlocked.Increment(ref this.iFailed);
								        });
								        this._task.Add(item3);
							        }
							        else
							        {
								        AccessDetails objAccess = new AccessDetails();
								        DataRow[] array4 = dTableTZ.Select(string.Concat(new string[]
								        {
									        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054020),
									        dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054050)].ToString(),
									        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054072)
								        }));
								        objAccess.TimeSet = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054078)].ToString();
								        if (dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054100)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054124) || !AppLib.IngressLib.SystemSettings.IsEnableTimezone)
								        {
									        objAccess.TimeZone = string.Concat(new string[]
									        {
										        AppLib.lib.clsFuncs.Access_GetTZIndex_ByTimeSetID(array4),
										        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054130)
									        });
								        }
								        else
								        {
									        objAccess.TimeZone = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054138)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054162);
								        }
								        objAccess.HolidayFlag = clsCommon.ToInt(dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054178)]);
								        objAccess.VerifyType = clsCommon.ToInt(dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2054196)]);
								        // Each eligible single device runs through the same worker
								        // method as the group devices, bounded by the same
								        // semaphore instance.
								        Task item4 = Task.Factory.StartNew(delegate()
								        {
									        process_Access_Device_for_RemoveUser(concurrencySemaphore, objDevice, objAccess, dTableAccess_User, dTableFP9, dTableFP10, dTableFace, dTableTS, dTableTZ, dTableHoliday, _BoolList, iFailed);
								        });
								        this._task.Add(item4);
							        }
						        }
					        }

					        // Second drain: progress advances once per finished single-device
					        // task. On the normal path, control reaches the `finally` and the end
					        // of the table `using` block only after all queued work is done.
					        while (true)
					        {
						        foreach (Task task in this._task)
						        {
							        if (task.IsCompleted)
							        {
								        this._task.Remove(task);
								        int iPercentCount = this.iPercentCount;
								        this.iPercentCount = iPercentCount + 1;
								        this.UpdateProgressBar(updatePbDelegate, this.iPercentCount);
								        break;
							        }
						        }
						        if (this._task.Count == 0)
						        {
							        break;
						        }
					        }
				        }
				        finally
				        {
					        // The semaphore is disposed only after both drain loops have emptied
					        // `_task`, so on the normal path no task can still be using it.
					        if (concurrencySemaphore != null)
					        {
						        concurrencySemaphore.Dispose();
					        }
				        }
			        }
		        }
	        };
        }
    }
}
