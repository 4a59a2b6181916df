/*
 * Holds WPF pack URIs for PNG images built into the application assembly, as compile-time string
 * constants grouped by folder: user, access, door, attendance, device, reports, map, system, zone
 * and iaccess. Nothing here loads or checks an image; callers pass a constant on to whatever
 * decodes it, so a path that names no resource is not caught in this class. Many members share one
 * path. Because the members are const, each value is copied into every place that uses it when
 * that code is compiled.
 */
namespace AccessIcons
{
	/// <summary>
	/// Internal, so only code in this assembly can name these constants. It has no instance
	/// members, and callers reach every value through the type name.
	/// </summary>
	internal class ImageUris
	{
		public const string UserIcon = "pack://application:,,,/Images/user/user.png";

		/// <summary>
		/// Same file as UserIcon. Every Alt, Second, Third, Fourth and Fifth member in this class
		/// points at the same file as its base name. Editing one member of such a set changes only
		/// the places that use that exact member, and the set then stops sharing an image.
		/// </summary>
		public const string UserIconAlt = "pack://application:,,,/Images/user/user.png";

		public const string UserGroupDepartmentIcon = "pack://application:,,,/Images/user/user-group-department.png";

		/// <summary>
		/// The access group image has one extra name, AccessGroupIconAlt, with the same path.
		/// </summary>
		public const string AccessGroupIcon = "pack://application:,,,/Images/access/access-grp.png";

		public const string AccessGroupIconAlt = "pack://application:,,,/Images/access/access-grp.png";

		/// <summary>
		/// The Images/access folder has its own timezone.png, and a different timezone.png sits
		/// under Images/door for DoorTimezoneIcon. The two files share a name but are separate
		/// resources, so replacing one leaves the other unchanged.
		/// </summary>
		public const string AccessTimezoneIcon = "pack://application:,,,/Images/access/timezone.png";

		public const string AccessTimezoneIconAlt = "pack://application:,,,/Images/access/timezone.png";

		/// <summary>
		/// holiday.png in the access folder backs three names: this one, AccessHolidayIconAlt and
		/// AccessHolidayIconSecond.
		/// </summary>
		public const string AccessHolidayIcon = "pack://application:,,,/Images/access/holiday.png";

		public const string AccessVerifyTypeSmallIcon = "pack://application:,,,/Images/access/verify-type-small.png";

		public const string AccessVerifyTypeSmallIconAlt = "pack://application:,,,/Images/access/verify-type-small.png";

		public const string DoorIcon = "pack://application:,,,/Images/door/door.png";

		public const string DoorKeylockIcon = "pack://application:,,,/Images/door/door-keylock.png";

		public const string DoorControllerIcon = "pack://application:,,,/Images/door/door-controller.png";

		public const string DoorNewGroupIcon = "pack://application:,,,/Images/door/new-grp.png";

		/// <summary>
		/// holiday-timezone.png also exists twice, here under access and again under door for
		/// DoorHolidayTimezoneIcon, as two distinct files.
		/// </summary>
		public const string AccessHolidayTimezoneIcon = "pack://application:,,,/Images/access/holiday-timezone.png";

		/// <summary>
		/// The attendance entries from here on all live under Images/attendance. Only the clocking
		/// schedule and payclass images have a duplicate name.
		/// </summary>
		public const string AttendanceClockingScheduleIcon = "pack://application:,,,/Images/attendance/clocking-schedule.png";

		public const string AttendanceClockingScheduleIconAlt = "pack://application:,,,/Images/attendance/clocking-schedule.png";

		public const string AccessHolidayIconAlt = "pack://application:,,,/Images/access/holiday.png";

		public const string AccessHolidayIconSecond = "pack://application:,,,/Images/access/holiday.png";

		public const string AttendanceDutyRosterGroupIcon = "pack://application:,,,/Images/attendance/grp-duty-roster.png";

		public const string AttendanceLeaveTypeIcon = "pack://application:,,,/Images/attendance/leave-type.png";

		public const string AttendanceSheetIcon = "pack://application:,,,/Images/attendance/att-sheet.png";

		/// <summary>
		/// device.png is the most widely shared path in the class, backing five names: DeviceIcon,
		/// Alt, Third, Fourth and Fifth.
		/// </summary>
		public const string DeviceIcon = "pack://application:,,,/Images/device/device.png";

		public const string DeviceIconAlt = "pack://application:,,,/Images/device/device.png";

		/// <summary>
		/// The device-folder controller.png is a different file from door-controller.png under
		/// Images/door, even though both names end in ControllerIcon.
		/// </summary>
		public const string DeviceControllerIcon = "pack://application:,,,/Images/device/controller.png";

		public const string AttendanceRemarkIcon = "pack://application:,,,/Images/attendance/remark.png";

		public const string AttendanceDataAuditListIcon = "pack://application:,,,/Images/attendance/data-audit-list.png";

		public const string AttendanceHolidayListIcon = "pack://application:,,,/Images/attendance/holiday-list.png";

		public const string AttendancePayclassIcon = "pack://application:,,,/Images/attendance/payclass.png";

		public const string AttendancePayclassIconAlt = "pack://application:,,,/Images/attendance/payclass.png";

		/// <summary>
		/// userpayclass.png is a separate file from payclass.png, not a duplicate of it.
		/// </summary>
		public const string AttendanceUserPayclassIcon = "pack://application:,,,/Images/attendance/userpayclass.png";

		public const string UserRedIcon = "pack://application:,,,/Images/user/user-red.png";

		/// <summary>
		/// The reports entries sit in Images/reports, and the file name here is spelled
		/// "report-schedular".
		/// </summary>
		public const string ReportScheduleIcon = "pack://application:,,,/Images/reports/report-schedular.png";

		public const string DeviceGroupIcon = "pack://application:,,,/Images/device/device-group.png";

		public const string ReportAttendanceAnalysisIcon = "pack://application:,,,/Images/reports/attendance-analysis.png";

		/// <summary>
		/// UserOnIcon and UserOffIcon, like DeviceEnableIcon and DeviceDisableIcon below, come as
		/// pairs of separate files.
		/// </summary>
		public const string UserOnIcon = "pack://application:,,,/Images/user/on.png";

		public const string UserOffIcon = "pack://application:,,,/Images/user/off.png";

		public const string DeviceEnableIcon = "pack://application:,,,/Images/device/enable.png";

		public const string DeviceDisableIcon = "pack://application:,,,/Images/device/disable.png";

		public const string DeviceIconThird = "pack://application:,,,/Images/device/device.png";

		public const string DeviceIconFourth = "pack://application:,,,/Images/device/device.png";

		public const string DeviceControllerIconAlt = "pack://application:,,,/Images/device/controller.png";

		public const string DeviceKeylockIcon = "pack://application:,,,/Images/device/keylock.png";

		/// <summary>
		/// The file name does not follow the member name, so when tracing which image this is,
		/// search by path rather than by member name.
		/// </summary>
		public const string DeviceBrasaRixIcon = "pack://application:,,,/Images/device/ofis-ta.png";

		public const string DeviceSmsManagementIcon = "pack://application:,,,/Images/device/sms-management.png";

		public const string DeviceMultimediaManagementIcon = "pack://application:,,,/Images/device/multimedia-management.png";

		public const string DoorIconAlt = "pack://application:,,,/Images/door/door.png";

		public const string DoorNewGroupIconAlt = "pack://application:,,,/Images/door/new-grp.png";

		public const string DoorIconSecond = "pack://application:,,,/Images/door/door.png";

		public const string DeviceIconFifth = "pack://application:,,,/Images/device/device.png";

		/// <summary>
		/// camera.png and slave-reader.png appear only under the door folder, with no duplicate
		/// names.
		/// </summary>
		public const string DoorCameraIcon = "pack://application:,,,/Images/door/camera.png";

		public const string DeviceControllerIconSecond = "pack://application:,,,/Images/device/controller.png";

		public const string DoorKeylockIconAlt = "pack://application:,,,/Images/door/door-keylock.png";

		public const string DoorSlaveReaderIcon = "pack://application:,,,/Images/door/slave-reader.png";

		public const string DoorControllerIconAlt = "pack://application:,,,/Images/door/door-controller.png";

		public const string DoorTimezoneIcon = "pack://application:,,,/Images/door/timezone.png";

		public const string DoorTimezoneIconAlt = "pack://application:,,,/Images/door/timezone.png";

		public const string DoorHolidayTimezoneIcon = "pack://application:,,,/Images/door/holiday-timezone.png";

		/// <summary>
		/// visual-map.png is the only file in the map folder and is reachable under two names.
		/// </summary>
		public const string VisualMapIcon = "pack://application:,,,/Images/map/visual-map.png";

		public const string VisualMapIconAlt = "pack://application:,,,/Images/map/visual-map.png";

		/// <summary>
		/// The system entries share Images/system. The setting, event alarm, milestone and visitor
		/// role images each have an Alt twin.
		/// </summary>
		public const string SystemSettingIcon = "pack://application:,,,/Images/system/sys-setting.png";

		public const string SystemUserIcon = "pack://application:,,,/Images/system/sys-user.png";

		public const string SystemUserRoleIcon = "pack://application:,,,/Images/system/sys-user-role.png";

		public const string DatabaseSettingIcon = "pack://application:,,,/Images/system/database-setting.png";

		public const string SystemSettingIconAlt = "pack://application:,,,/Images/system/sys-setting.png";

		/// <summary>
		/// Company.png is the only file name here that starts with a capital letter. Keep its case
		/// as written when moving or renaming the file.
		/// </summary>
		public const string CompanyIcon = "pack://application:,,,/Images/system/Company.png";

		public const string EventAlarmIcon = "pack://application:,,,/Images/system/event-alarm.png";

		public const string EventAlarmIconAlt = "pack://application:,,,/Images/system/event-alarm.png";

		public const string EventSoundIcon = "pack://application:,,,/Images/system/event-sound.png";

		public const string EventEmailIcon = "pack://application:,,,/Images/system/event-email.png";

		/// <summary>
		/// The file name runs words together without hyphens, unlike most of its neighbours.
		/// </summary>
		public const string CustomFieldManagementIcon = "pack://application:,,,/Images/system/customfieldmng.png";

		public const string SystemMilestoneIcon = "pack://application:,,,/Images/system/sys-milestone.png";

		public const string SystemMilestoneIconAlt = "pack://application:,,,/Images/system/sys-milestone.png";

		public const string SystemEpiCameraIcon = "pack://application:,,,/Images/system/sys-epicamera.png";

		public const string SystemVisitorRoleIcon = "pack://application:,,,/Images/system/sys-visitorrole.png";

		public const string SystemVisitorRoleIconAlt = "pack://application:,,,/Images/system/sys-visitorrole.png";

		public const string SystemVisitorVehicleIcon = "pack://application:,,,/Images/system/sys-visitorvehicle.png";

		public const string LicenseInfoIcon = "pack://application:,,,/Images/system/licenseinfo.png";

		/// <summary>
		/// The zone entries live under Images/zone.
		/// </summary>
		public const string ZoneIcon = "pack://application:,,,/Images/zone/zone.png";

		public const string ZoneAntipassbackIcon = "pack://application:,,,/Images/zone/antipassback.png";

		/// <summary>
		/// This file name uses an underscore and an "_icon" suffix, a different pattern from the
		/// other zone files.
		/// </summary>
		public const string ZoneEntranceLimitIcon = "pack://application:,,,/Images/zone/entrancelimit_icon.png";

		public const string ZoneFireAlarmIcon = "pack://application:,,,/Images/zone/fire-alarm.png";

		public const string ZoneMultiCardIcon = "pack://application:,,,/Images/zone/multi-card.png";

		public const string ZoneInterlockingIcon = "pack://application:,,,/Images/zone/interlocking.png";

		public const string DeviceControllerIconThird = "pack://application:,,,/Images/device/controller.png";

		public const string DoorControllerIconSecond = "pack://application:,,,/Images/door/door-controller.png";

		/// <summary>
		/// The multi-card combination and user group images are separate files from multi-card.png.
		/// </summary>
		public const string ZoneMultiCardCombinationIcon = "pack://application:,,,/Images/zone/multi-card-combination.png";

		public const string ZoneMultiCardUserGroupIcon = "pack://application:,,,/Images/zone/multi-card-user-group.png";

		public const string ZoneFirstCardUnlockIcon = "pack://application:,,,/Images/zone/first-card-unlock.png";

		/// <summary>
		/// UserIconThird and UserIconFourth reuse user.png, which makes four names for one file.
		/// </summary>
		public const string UserIconThird = "pack://application:,,,/Images/user/user.png";

		public const string UserGroupDepartmentIconAlt = "pack://application:,,,/Images/user/user-group-department.png";

		public const string UserIconFourth = "pack://application:,,,/Images/user/user.png";

		/// <summary>
		/// From here on, the path is written with a lowercase "images" segment, unlike the "Images"
		/// used above. File names follow a door_ or cctv_ prefix with a state suffix: disabled,
		/// closed, opened, open timeout, no sensor, offline and alarm.
		/// </summary>
		public const string IAccessDoorDisabledIcon = "pack://application:,,,/images/iaccess/door_disabled.png";

		public const string IAccessDoorClosedIcon = "pack://application:,,,/images/iaccess/door_closed.png";

		public const string IAccessDoorOpenedIcon = "pack://application:,,,/images/iaccess/door_opened.png";

		public const string IAccessDoorOpenTimeoutIcon = "pack://application:,,,/images/iaccess/door_open_timeout.png";

		public const string IAccessDoorNoSensorIcon = "pack://application:,,,/images/iaccess/door_nosensor.png";

		public const string IAccessDoorOfflineIcon = "pack://application:,,,/images/iaccess/door_offline.png";

		public const string IAccessDoorAlarmIcon = "pack://application:,,,/images/iaccess/door_alarm.png";

		/// <summary>
		/// The door set ends with an alarm border image, while the cctv set ends with an alarm-hit
		/// image. The other seven state suffixes match one to one between the two sets.
		/// </summary>
		public const string IAccessDoorAlarmBorderIcon = "pack://application:,,,/images/iaccess/door_alarmborder.png";

		public const string IAccessCctvDisabledIcon = "pack://application:,,,/images/iaccess/cctv_disabled.png";

		public const string IAccessCctvClosedIcon = "pack://application:,,,/images/iaccess/cctv_closed.png";

		public const string IAccessCctvOpenedIcon = "pack://application:,,,/images/iaccess/cctv_opened.png";

		public const string IAccessCctvOpenTimeoutIcon = "pack://application:,,,/images/iaccess/cctv_open_timeout.png";

		public const string IAccessCctvNoSensorIcon = "pack://application:,,,/images/iaccess/cctv_nosensor.png";

		public const string IAccessCctvOfflineIcon = "pack://application:,,,/images/iaccess/cctv_offline.png";

		public const string IAccessCctvAlarmIcon = "pack://application:,,,/images/iaccess/cctv_alarm.png";

		/// <summary>
		/// This name mixes a hyphen into an otherwise underscore-separated name. Copy it exactly
		/// when referring to the file.
		/// </summary>
		public const string IAccessCctvAlarmHitIcon = "pack://application:,,,/images/iaccess/cctv_alarm-hit.png";
	}
}
