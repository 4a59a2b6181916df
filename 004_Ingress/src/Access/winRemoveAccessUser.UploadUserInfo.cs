/*
 * Pushes the access-control setup for the chosen doors and users to the device in a fixed order:
 * time segments, then time zones, holidays, fingerprint persons, face persons and finally access
 * levels. Each stage runs only when its checkbox is ticked. Each stage is awaited before the next
 * one starts, and the shared waitEvent is reset after each stage. The isUploadNew and
 * isUploadTSHol flags choose between two modes. One sends batched JSON lists of up to uploadAmount
 * records. The other sends items one at a time through the "GetLast"/"FilterByLast" helpers, which
 * work against what the device last reported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using AppLib;
using AppLib.lib;
using System.Windows.Forms;
using System.IO.Ports;
using AppLib.Data;
using System.Windows.Threading;
using DevExpress.Utils;
using AppLib.model;
using Newtonsoft.Json;
using VideoOS.Platform;
using DevExpress.Xpf.Core;
using AppLib.Data.api;

namespace Ingress.Access
{
	/// <summary>
	/// Interaction logic for winRemoveAccessUser.xaml
	/// </summary>
	public partial class winRemoveAccessUser : DXWindow
	{
		/// <summary>
		/// sDoorList and sUserList pass unchanged to every helper and filter. dTableTS is only read
		/// when access levels are built, to resolve the time segment id.
		/// </summary>
		private async Task<int> UploadUserInfo(string sDoorList, string sUserList, System.Data.DataTable dTableTS, bool isUploadNew, bool isUploadTSHol)
		{
			int iFailed = 0;
			DataTable dTableTZ = clsDatabase.DbGetTimeZone(clsCtrl.gSessionId);
			bool bExpired = false;
			List<AdmsPerson> ListUser;
			bool bTempNoExpires = false;
			if (chkUploadTimeSeg.IsChecked == true)
			{
				DataTable dTableTimeSeg = clsDatabase.DbListTimeSegment(Convert.ToInt32(clsCtrl.gSessionId), true);
				List<AdmsAccTimeSeg> ListTimeSegment = new List<AdmsAccTimeSeg>();
				// Without isUploadNew, each time segment row is formatted by AddTimeZone and sent
				// on its own, awaiting each upload before the next row.
				if (isUploadNew == false)
				{
					for (int i = 0; i < dTableTimeSeg.Rows.Count; i++)
					{
						string sTime = AddTimeZone(dTableTimeSeg.Rows[i]);
						bool ss = await UploadNewTimeSegGetLast(sDoorList, sTime);
						// Resetting waitEvent after each await leaves the shared event unsignaled
						// for the following upload.
						waitEvent.Reset();
					}
				}
				else
				{
					// In batch mode a row is added, and the batch is flushed when it reaches
					// uploadAmount or when the last row is reached. For example, with uploadAmount
					// 50 and 120 rows, three uploads of 50, 50 and 20 items are sent. With zero
					// rows nothing is sent.
					for (int i = 0; i < dTableTimeSeg.Rows.Count; i++)
					{
						var item = new AdmsAccTimeSeg()
						{
							id = dTableTimeSeg.Rows[i]["time_seg_id"].ToString(),
							starttime = dTableTimeSeg.Rows[i]["start_time"].ToString() + " " + dTableTimeSeg.Rows[i]["timezone"].ToString(),
							endtime = dTableTimeSeg.Rows[i]["end_time"].ToString() + " " + dTableTimeSeg.Rows[i]["timezone"].ToString(),
							createuser = dTableTimeSeg.Rows[i]["create_user"].ToString(),
							createdate = dTableTimeSeg.Rows[i]["create_date"].ToString(),
							useridlist = dTableTimeSeg.Rows[i]["userid_list"].ToString(),
							checkuserid = dTableTimeSeg.Rows[i]["check_user_id"].ToString(),
							approveuser = dTableTimeSeg.Rows[i]["approve_user"].ToString(),
						};
						ListTimeSegment.Add(item);
						if (ListTimeSegment.Count >= uploadAmount || i == dTableTimeSeg.Rows.Count - 1)
						{
							string catchItem = JsonConvert.SerializeObject(ListTimeSegment);
							bool i1 = await UploadTimeSegmentDoor(sDoorList, catchItem);
							ListTimeSegment.Clear();
						}
					}
				}
				// The table is emptied once all its rows have been serialized or sent.
				dTableTimeSeg.Clear();
				waitEvent.Reset();
			}
			if (chkUploadTimeZone.IsChecked == true)
			{
				// For time zones the choice is between two ways of sending them: UploadTZGetLast
				// when isUploadTSHol is false, and a plain UploadTimeZone otherwise.
				if (isUploadTSHol == false)
				{
					bool i1 = await UploadTZGetLast(sDoorList);
					waitEvent.Reset();
				}
				else
				{
					bool i2 = await UploadTimeZone(sDoorList);
					waitEvent.Reset();
				}
			}
			if (chkUploadHoliday.IsChecked == true)
			{
				DataTable dTableHoliday = clsDatabase.DbHolidayList(clsCtrl.gSessionId, true);
				List<AdmsAccHoliday> ListHoliday = new List<AdmsAccHoliday>();
				if (isUploadTSHol == false)
				{
					// The device's last holiday list is fetched once, before the loop. Each row is
					// then sent with that list, the whole table and its row index, so the helper
					// can compare it against what is already there.
					List<AdmsAccHoliday> ListResult1 = await UploadNewHolidayGetLast(sDoorList);
					for (int i = 0; i < dTableHoliday.Rows.Count; i++)
					{

						string sTime = AddTimeZone(dTableHoliday.Rows[i]);
						bool ss = await UploadNewHolidayFilterByLast(sDoorList, sTime, dTableHoliday, i, ListResult1);
					}
				}
				else
				{
					for (int i = 0; i < dTableHoliday.Rows.Count; i++)
					{
						// This mirrors the time segment batching: same flush rule on uploadAmount
						// or the last row, with holiday ids and start/end dates.
						var item = new AdmsAccHoliday()
						{
							id = dTableHoliday.Rows[i]["holi_id"].ToString(),
							starttime = dTableHoliday.Rows[i]["start_date"].ToString() + " " + dTableHoliday.Rows[i]["timezone"].ToString(),
							endtime = dTableHoliday.Rows[i]["end_date"].ToString() + " " + dTableHoliday.Rows[i]["timezone"].ToString(),
							createuser = dTableHoliday.Rows[i]["create_user"].ToString(),
							createdate = dTableHoliday.Rows[i]["create_date"].ToString(),
						};
						ListHoliday.Add(item);
						if (ListHoliday.Count >= uploadAmount || i == dTableHoliday.Rows.Count - 1)
						{
							string catchItem = JsonConvert.SerializeObject(ListHoliday);
							bool i1 = await UploadHolidayTZ(sDoorList, catchItem);
							ListHoliday.Clear();
						}
					}
				}
				dTableHoliday.Clear();
				waitEvent.Reset();
			}
			if (chkUploadPersonFP.IsChecked == true)
			{
				// All four tables (users, two fingerprint template tables and faces) are loaded so
				// they can be handed to UploadNewPersonFilterByLast, which receives them alongside
				// each batch.
				DataTable dTableAccess_User = clsDatabase.DbUserList(Convert.ToInt32(clsCtrl.gSessionId));
				DataTable dTableFP9 = clsDatabase.DbTemplateList(Convert.ToInt32(clsCtrl.gSessionId), true, true);
				DataTable dTableFP10 = clsDatabase.DbTemplateFP10List(Convert.ToInt32(clsCtrl.gSessionId), true, true);
				DataTable dTableFace = clsDatabase.DbFaceList(Convert.ToInt32(clsCtrl.gSessionId), true);
				System.Data.DataRow[] dRowsUser;
				// Keeps user rows whose mdlConst.fPart column contains the sUserList text anywhere
				// (LIKE with % on both sides), sorted ascending by that column.
				dRowsUser = dTableAccess_User.Select(mdlConst.fPart + " like '%" + sUserList + "%'", mdlConst.fPart + " asc");
				AdmsPerson apItem;
				List<AdmsPerson> AdmsPersonList = new List<AdmsPerson>();
				if (isUploadNew == true)
				{
					// Only entries of _ListPerson whose pin equals the "pin" column of a selected
					// row are taken. Each one is copied field by field into a new AdmsPerson
					// before it is batched.
					foreach (AdmsPerson item in _ListPerson.Where(x => dRowsUser.Any(r => r.Field<string>("pin") == x.pin)))
					{
						apItem = new AdmsPerson
						{
							privilege = item.privilege,
							pin = item.pin,
							personpwd = item.personpwd,
							personname = item.personname,
							cardno = item.cardno,
							accgroup = item.accgroup,
							timezone = item.timezone,
							validstart = item.validstart,
							validend = item.validend,
							verifystyle = item.verifystyle,
							subconveyhandle = item.subconveyhandle,
							PersonHandle = item.PersonHandle,
							apiID = item.apiID
						};
						AdmsPersonList.Add(apItem);
						// Because this loop enumerates a filtered sequence with no index, full
						// batches are flushed inside it and the remainder is flushed by the check
						// after the loop.
						if (AdmsPersonList.Count >= uploadAmount)
						{
							string catchItem = JsonConvert.SerializeObject(AdmsPersonList);
							// The named flags make this the fingerprint pass: isUploadFP true and
							// isUploadFace false.
							bool i1 = await UploadNewPersonFilterByLast(sDoorList, catchItem, isUploadFace: false, isUploadFP: true, dTableAccess_User, dTableFP9, dTableFP10, dTableFace);
							AdmsPersonList.Clear();
						}
					}
					if (AdmsPersonList.Count > 0)
					{
						string catchItem = JsonConvert.SerializeObject(AdmsPersonList);
						bool i1 = await UploadNewPersonFilterByLast(sDoorList, catchItem, isUploadFace: false, isUploadFP: true, dTableAccess_User, dTableFP9, dTableFP10, dTableFace);
						AdmsPersonList.Clear();
					}
				}
				else
				{
					// Outside isUploadNew, each selected row gets a log line and is sent alone.
					// The list is built with one person, serialized and cleared on every
					// iteration. The person is looked up by matching pin to the row's fPart value.
					for (int h = 0; h < dRowsUser.Length; h++)
					{
						LogAppend(pb5Device.EigenVector, clsFuncs.PopulateMultilangual(MultiLanguage.Device_ANE_String156));
						AdmsPerson item = _ListPerson.FirstOrDefault(x => x.pin == dRowsUser[h][mdlConst.fPart].ToString());
						AdmsPersonList.Add(item);
						string catchItem = JsonConvert.SerializeObject(AdmsPersonList);
						bool i1 = await UploadPersonInfoFilterByLast(catchItem);
						AdmsPersonList.Clear();
					}
				}
				dTableAccess_User.Clear();
				dTableFP9.Clear();
				waitEvent.Reset();
			}
			// The face pass repeats the fingerprint pass step for step. Only the flags to
			// UploadNewPersonFilterByLast are swapped (isUploadFace true, isUploadFP false), and a
			// different log message is used.
			if (chkUploadPersonFace.IsChecked == true)
			{
				DataTable dTableAccess_User = clsDatabase.DbUserList(Convert.ToInt32(clsCtrl.gSessionId));
				DataTable dTableFP9 = clsDatabase.DbTemplateList(Convert.ToInt32(clsCtrl.gSessionId), true, true);
				DataTable dTableFP10 = clsDatabase.DbTemplateFP10List(Convert.ToInt32(clsCtrl.gSessionId), true, true);
				DataTable dTableFace = clsDatabase.DbFaceList(Convert.ToInt32(clsCtrl.gSessionId), true);
				System.Data.DataRow[] dRowsUser;
				dRowsUser = dTableAccess_User.Select(mdlConst.fPart + " like '%" + sUserList + "%'", mdlConst.fPart + " asc");
				AdmsPerson apItem;
				List<AdmsPerson> AdmsPersonList = new List<AdmsPerson>();
				if (isUploadNew == true)
				{
					foreach (AdmsPerson item in _ListPerson.Where(x => dRowsUser.Any(r => r.Field<string>("pin") == x.pin)))
					{
						apItem = new AdmsPerson
						{
							privilege = item.privilege,
							pin = item.pin,
							personpwd = item.personpwd,
							personname = item.personname,
							cardno = item.cardno,
							accgroup = item.accgroup,
							timezone = item.timezone,
							validstart = item.validstart,
							validend = item.validend,
							verifystyle = item.verifystyle,
							subconveyhandle = item.subconveyhandle,
							PersonHandle = item.PersonHandle,
							apiID = item.apiID
						};
						AdmsPersonList.Add(apItem);
						if (AdmsPersonList.Count >= uploadAmount)
						{
							string catchItem = JsonConvert.SerializeObject(AdmsPersonList);
							bool i1 = await UploadNewPersonFilterByLast(sDoorList, catchItem, isUploadFace: true, isUploadFP: false, dTableAccess_User, dTableFP9, dTableFP10, dTableFace);
							AdmsPersonList.Clear();
						}
					}
					if (AdmsPersonList.Count > 0)
					{
						string catchItem = JsonConvert.SerializeObject(AdmsPersonList);
						bool i1 = await UploadNewPersonFilterByLast(sDoorList, catchItem, isUploadFace: true, isUploadFP: false, dTableAccess_User, dTableFP9, dTableFP10, dTableFace);
						AdmsPersonList.Clear();
					}
				}
				else
				{
					for (int h = 0; h < dRowsUser.Length; h++)
					{
						LogAppend(pb5Device.EigenVector, clsFuncs.PopulateMultilangual(MultiLanguage.Device_ANE_String159));
						AdmsPerson item = _ListPerson.FirstOrDefault(x => x.pin == dRowsUser[h][mdlConst.fPart].ToString());
						AdmsPersonList.Add(item);
						string catchItem = JsonConvert.SerializeObject(AdmsPersonList);
						bool i1 = await UploadPersonInfoFilterByLast(catchItem);
						AdmsPersonList.Clear();
					}
				}
				dTableAccess_User.Clear();
				dTableFP9.Clear();
				waitEvent.Reset();
			}
			if (chkUploadAccess.IsChecked == true)
			{
				List<AdmsAccLevel> AccessLevelList = new List<AdmsAccLevel>();
				AdmsAccLevelCreate al2;
				if (isUploadNew == false)
				{
					// Without isUploadNew, every selected user goes into one level named after the
					// device, e.g. EigenVector "D1" gives "D1_ALL". Its time segment is resolved
					// by FindTimeSegID from the stored segments and dTableTS.
					AccessLevelList = await _ListAccessGroupLast(sDoorList);
					LogAppend(pb5Device.EigenVector, clsFuncs.PopulateMultilangual(MultiLanguage.Device_ANE_String326));
					DataTable dTableTimeSeg = clsDatabase.DbListTimeSegment(Convert.ToInt32(clsCtrl.gSessionId), true);
					AdmsAccLevelCreate al = new AdmsAccLevelCreate
					{
						level_id = pb5Device.EigenVector + "_ALL",
						time_seg_id = FindTimeSegID(dTableTimeSeg, dTableTS),
						userids = sUserList
					};
					await _CreateAccessGroupFilterByLast(sDoorList, al);
					dTableTimeSeg.Clear();
				}
				else
				{
					// With chkSelectionOnly, the selected persons are first re-sent in batches.
					// Here they are matched on the apiID column rather than on pin.
					if (chkSelectionOnly.IsChecked == true)
					{
						DataTable dTableAccess_User = clsDatabase.DbUserList(Convert.ToInt32(clsCtrl.gSessionId));
						System.Data.DataRow[] dRowsUser = dTableAccess_User.Select(mdlConst.fPart + " like '%" + sUserList + "%'", mdlConst.fPart + " asc");
						AdmsPerson apItem;
						List<AdmsPerson> AdmsPersonList = new List<AdmsPerson>();
						foreach (AdmsPerson item in _ListPerson.Where(x => dRowsUser.Any(r => r.Field<string>(cNet.col_apiID) == x.apiID)))
						{
							apItem = new AdmsPerson
							{
								privilege = item.privilege,
								pin = item.pin,
								personpwd = item.personpwd,
								personname = item.personname,
								cardno = item.cardno,
								accgroup = item.accgroup,
								timezone = item.timezone,
								validstart = item.validstart,
								validend = item.validend,
								verifystyle = item.verifystyle,
								subconveyhandle = item.subconveyhandle,
								PersonHandle = item.PersonHandle,
								apiID = item.apiID
							};
							AdmsPersonList.Add(apItem);
							if (AdmsPersonList.Count >= uploadAmount)
							{
								string catchItem = JsonConvert.SerializeObject(AdmsPersonList);
								bool i1 = await UploadPersonInfoFilterByLast(catchItem);
								AdmsPersonList.Clear();
							}
						}
						if (AdmsPersonList.Count > 0)
						{
							string catchItem = JsonConvert.SerializeObject(AdmsPersonList);
							bool i1 = await UploadPersonInfoFilterByLast(catchItem);
							AdmsPersonList.Clear();
						}
					}
					LogAppend(pb5Device.EigenVector, clsFuncs.PopulateMultilangual(MultiLanguage.Device_ANE_String326));
					DataTable dTableTimeSeg = clsDatabase.DbListTimeSegment(Convert.ToInt32(clsCtrl.gSessionId), true);
					// The device's current level list is read after the person upload and before
					// any levels are deleted or created. The loop below checks against it.
					AccessLevelList = await _ListAccessGroupLast(sDoorList);
					// One level is created per security group, using the group id as level_id and
					// sUserList as the user ids.
					for (int i2 = 0; i2 < _SecurityGroupList.Count; i2++)
					{
						al2 = new AdmsAccLevelCreate
						{
							level_id = _SecurityGroupList[i2].security_group_id,
							userids = sUserList
						};
						// An existing level with the same id is deleted first only when
						// chkRemoveOldTZ is ticked. Otherwise the create call is made over it.
						if (AccessLevelList.Any(x => x.level_id == _SecurityGroupList[i2].security_group_id))
						{
							if (chkRemoveOldTZ.IsChecked.Value == true)
							{
								await _DeleteAccessGroup(sDoorList, _SecurityGroupList[i2].security_group_id);
							}
						}
						// FindTimeSegID gets the same two tables on every pass, so all groups
						// receive the same time segment id.
						al2.time_seg_id = FindTimeSegID(dTableTimeSeg, dTableTS);
						await _CreateAccessGroupFilterByLast(sDoorList, al2);
					}
					dTableTimeSeg.Clear();
				}
			}
			return iFailed;
		}
	}
}
