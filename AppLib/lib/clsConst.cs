/*
 * Gathers the programs' shared literals in one place, so a caller writes a constant's name and
 * every use gets the same text. Several members are declared from another constant, so aliases
 * such as TreeNodeType_Door and Rtree_Door, or ZONE_TYPE.AP and Zone_Type_ID.Antipassback, can
 * never drift apart. Equal literals declared separately, like the many "0" strings, can drift.
 * Only the Application_* fields and pathIngressFsmApp are evaluated at run time; everything else
 * is fixed at compile time. Nested static classes and enums group values by use: tree node tags,
 * zone types, setting keys, client log actions and table names.
 */
namespace AppLib.lib
{
    /// <summary>
    /// The named and numbered constants that the programs use. A constant holds what its callers
    /// need it to be (a settings code, a column, a format, a separator, a digit); the others hold
    /// their own name. The Application_* names are set by each program at start.
    /// </summary>
    public static partial class clsConst
    {
        /// <summary>
        /// A const value is copied into every assembly compiled against it. A changed value
        /// therefore reaches another project only after that project is rebuilt, while the static
        /// fields below are read at run time.
        /// </summary>
        public const string APP_NAME_PACIFIC = "APP_NAME_PACIFIC";
        public const string AccessControl_AntiPassbackState = "AccessControl_AntiPassbackState";
        public const string AccessControl_DoorContactTime = "AccessControl_DoorContactTime";
        public const string AccessControl_DoorExitDelayTime = "AccessControl_DoorExitDelayTime";
        public const string AccessControl_DoorPulseTime = "AccessControl_DoorPulseTime";
        public const string AccessControl_InterlockingState = "AccessControl_InterlockingState";
        public const string AccessDataValidationKey = "AccessDataValidationKey";
        public const string Access_TimeZone_BackDoor = "Access_TimeZone_BackDoor";
        public const string Activity_Click = "Activity_Click";
        public const string Activity_Unable_To_Ping_Device = "Activity_Unable_To_Ping_Device";
        public const string Application_BackupPath = "Application_BackupPath";
        /// <summary>
        /// Static fields rather than constants, so a program can assign them after it starts and
        /// every later reader in the process sees the new value. Each reads as string.Empty until
        /// then, and nothing in this class assigns them.
        /// </summary>
        public static string Application_DBName = string.Empty;
        public static string Application_FullVersion = string.Empty;
        /// <summary>
        /// Unlike its static neighbours, Application_Logo is a constant holding its own name, so it
        /// can't be reassigned.
        /// </summary>
        public const string Application_Logo = "Application_Logo";
        public static string Application_Name = string.Empty;
        public static string Application_NameServer = string.Empty;
        public static string Application_Version = string.Empty;
        public static string Application_Version_Display = string.Empty;
        public const string ArchiveFileRestoreLogPath = "ArchiveFileRestoreLogPath";
        public const string AuditTrail_Edit = "AuditTrail_Edit";
        public const string AuditTrail_EpiCamera_Setting = "AuditTrail_EpiCamera_Setting";
        public const string AuditTrail_ModifyRecord = "AuditTrail_ModifyRecord";
        public const string Button_Add = "Button_Add";
        public const string Button_Delete2 = "Button_Delete2";
        public const string Button_Play = "Button_Play";
        public const string C_ETCOM_TYPE_CHANGE_USER = "C_ETCOM_TYPE_CHANGE_USER";
        public const string C_INSERT = "C_INSERT";
        /// <summary>
        /// A fixed carriage return plus line feed, independent of Environment.NewLine; "a" +
        /// C_LINE_ENTER + "b" gives two lines on any platform.
        /// </summary>
        public const string C_LINE_ENTER = "\r\n";
        /// <summary>
        /// Semicolon then space: string.Join(C_SEMICOLON_SPACE, "A", "B") yields "A; B".
        /// </summary>
        public const string C_SEMICOLON_SPACE = "; ";
        public const string CamerType_Epicamera = "CamerType_Epicamera";
        public const string CardNosLogPath = "CardNosLogPath";
        public const string ClientLogFunc_Update = "ClientLogFunc_Update";
        public const string ClientLog_Event_Add = "ClientLog_Event_Add";
        public const string ClientLog_Signature = "ClientLog_Signature";
        public const string ClientLog_SourceModule_ServerMgt = "ClientLog_SourceModule_ServerMgt";
        public const string Client_DeviceType_IStand = "Client_DeviceType_IStand";
        public const string Client_Err = "Client_Err";
        public const string CmdReturnTextSeparator = "CmdReturnTextSeparator";
        /// <summary>
        /// These four are column names as the values show: ColNameClientSoundID reads "ID" and
        /// ColNameSoundNo reads "No", so the constant names don't match the columns word for word.
        /// </summary>
        public const string ColNameClientSoundID = "ID";
        public const string ColNameFlag = "Flag";
        public const string ColNameSoundMediaName = "MediaName";
        public const string ColNameSoundNo = "No";
        /// <summary>
        /// SQL_INDEX_ZONEDEVICE_DEVICENAME is declared from this constant, so changing the
        /// "DeviceName" text here changes the zone device lookups too.
        /// </summary>
        public const string Column_Name = "DeviceName";
        /// <summary>
        /// These hold the same codes as Ingress_Module_Device, Ingress_Module_SystemManage and
        /// Ingress_Module_User. Each pair is two separate literals, so editing one leaves its twin
        /// unchanged.
        /// </summary>
        public const string Const_Module_Name_Device = "pDevice";
        public const string Const_Module_Name_SystemSettings = "pSystemSetting";
        public const string Const_Module_Name_SystemUser = "pUser";
        public const string Controller_BackDoorAlwaysOpenTimeZone = "Controller_BackDoorAlwaysOpenTimeZone";
        /// <summary>
        /// A culture name in the form CultureInfo accepts; text formatted with it follows US
        /// conventions, such as a decimal point and AM/PM designators, whatever the machine's
        /// culture.
        /// </summary>
        public const string CultureCode_USA = "en-US";
        public const string DATABASE_LOG_82 = "DATABASE_LOG_82";
        public const string DSLWindows_EpiCamera_Key_Values = "DSLWindows_EpiCamera_Key_Values";
        public const string DSLWindows_EpiCamera_Password_Value = "DSLWindows_EpiCamera_Password_Value";
        public const string DSLWindows_EpiCamera_Username_Value = "DSLWindows_EpiCamera_Username_Value";
        public const string DS_2_3_X = "DS_2_3_X";
        public const string DS_3_X = "DS_3_X";
        public const string DS_4_X = "DS_4_X";
        public const string DS_5_X = "DS_5_X";
        public const string DefaultTimeZone = "DefaultTimeZone";
        public const string DefaultTimeZoneNoAccess = "DefaultTimeZoneNoAccess";
        public const string DeviceImageMark_Circle = "DeviceImageMark_Circle";
        public const string DeviceImageMark_Cross = "DeviceImageMark_Cross";
        public const string DeviceImageMark_Door = "DeviceImageMark_Door";
        public const string DeviceImageMark_RoundCross = "DeviceImageMark_RoundCross";
        // pnlDevice's Power and Access Control tabs save each field in the device column LoadDefaultDeviceDetails
        // loads it from (DeviceInformation.Column, by place in arrPower and arrAccessControl); TableName is the row's table.
        public const string DeviceSetting_AntipassbackMasterState_FieldName = "Reader_Power";
        /// <summary>
        /// Each name is the setting and each value the column it is stored in; for example, the
        /// PowerOnTime setting goes to Outage_Alarm_Delay_Seconds. Trace a setting through the
        /// table by value, not by name.
        /// </summary>
        public const string DeviceSetting_Antipassback_FieldName = "Verification_Timeout";
        public const string DeviceSetting_H2IAdminCardNo_FieldName = "Buzzer_Volume";
        public const string DeviceSetting_IdleAction_FieldName = "UPS";
        public const string DeviceSetting_IdleTime_FieldName = "Low_Battery_Alarm";
        /// <summary>
        /// The *_KeyID constants hold their own names, not column names, unlike the *_FieldName
        /// constants beside them.
        /// </summary>
        public const string DeviceSetting_IdleTime_KeyID = "DeviceSetting_IdleTime_KeyID";
        public const string DeviceSetting_PowerOffTime_FieldName = "Low_Battery_Alarm_Threshold";
        public const string DeviceSetting_PowerOffTime_KeyID = "DeviceSetting_PowerOffTime_KeyID";
        public const string DeviceSetting_PowerOnTime_FieldName = "Outage_Alarm_Delay_Seconds";
        public const string DeviceSetting_PowerOnTime_KeyID = "DeviceSetting_PowerOnTime_KeyID";
        public const string DeviceSetting_SaveAttendance_FieldName = "Verification_Method";
        public const string DeviceSetting_SaveFailLog_FieldName = "LED_Power";
        public const string DeviceSetting_TableName_FieldName = "TableName";
        public const string DeviceType_Zone = "DeviceType_Zone";
        public const string Device_BackDoorAlwaysOpenTimeZoneSpanTime = "Device_BackDoorAlwaysOpenTimeZoneSpanTime";
        public const string Device_Synchronize_FailedToUploadComponentInformation = "Device_Synchronize_FailedToUploadComponentInformation";
        public const string Device_Synchronize_FailedToUploadControllerInformation = "Device_Synchronize_FailedToUploadControllerInformation";
        public const string Device_Synchronize_IPDevice = "Device_Synchronize_IPDevice";
        public const string Device_Table = "Device_Table";
        public const string Door1 = "Door1";
        public const string Door1_2 = "Door1_2";
        public const string Door1_4 = "Door1_4";
        /// <summary>
        /// WPF pack URIs of images in the application assembly's Images folder, in HaveCam/NoCam
        /// pairs per colour plus the Link images. They are resolved only when loaded, so renaming
        /// the assembly or moving an image fails at run time, not at compile time.
        /// </summary>
        public const string DoorBlackHaveCam = "pack://application:,,,/Ingress;component/Images/DoorBlackHaveCam.png";
        public const string DoorBlackNoCam = "pack://application:,,,/Ingress;component/Images/DoorBlackNoCam.png";
        public const string DoorBlueHaveCam = "pack://application:,,,/Ingress;component/Images/DoorBlueHaveCam.png";
        public const string DoorBlueLink = "pack://application:,,,/Ingress;component/Images/DoorBlueLink.png";
        public const string DoorBlueNoCam = "pack://application:,,,/Ingress;component/Images/DoorBlueNoCam.png";
        public const string DoorGreenHaveCam = "pack://application:,,,/Ingress;component/Images/DoorGreenHaveCam.png";
        public const string DoorGreenNoCam = "pack://application:,,,/Ingress;component/Images/DoorGreenNoCam.png";
        public const string DoorGreyHaveCam = "pack://application:,,,/Ingress;component/Images/DoorGreyHaveCam.png";
        public const string DoorGreyNoCam = "pack://application:,,,/Ingress;component/Images/DoorGreyNoCam.png";
        public const string DoorOrangeHaveCam = "pack://application:,,,/Ingress;component/Images/DoorOrangeHaveCam.png";
        public const string DoorOrangeNoCam = "pack://application:,,,/Ingress;component/Images/DoorOrangeNoCam.png";
        public const string DoorRedHaveCam = "pack://application:,,,/Ingress;component/Images/DoorRedHaveCam.png";
        public const string DoorRedNoCam = "pack://application:,,,/Ingress;component/Images/DoorRedNoCam.png";
        public const string DoorYellowLink = "pack://application:,,,/Ingress;component/Images/DoorYellowLink.png";
        public const string Door_Table = "Door_Table";
        public const string ENCRYPTION_STANDARD_68 = "ENCRYPTION_STANDARD_68";
        public const string EN_Campaign_Insert = "EN_Campaign_Insert";
        public const string EN_Log_Insert = "EN_Log_Insert";
        public const string Epi_Camera_Interval = "Epi_Camera_Interval";
        public const string Epi_Camera_Password = "Epi_Camera_Password";
        public const string Epi_Camera_Username = "Epi_Camera_Username";
        public const string ErrorLog_MessageCategory_Error = "ErrorLog_MessageCategory_Error";
        public const string ErrorLog_Other = "ErrorLog_Other";
        public const string ErrorLog_Others = "ErrorLog_Others";
        public const string Error_LoadDefaultUIProperties_GeneralError = "Error_LoadDefaultUIProperties_GeneralError";
        public const string Error_MainWindow_LoadUI = "Error_MainWindow_LoadUI";
        public const string Error_UpdateTitleBarTimeTimer_GeneralError = "Error_UpdateTitleBarTimeTimer_GeneralError";
        public const string Error_UserChart = "Error_UserChart";
        public const string EventName_Delete = "EventName_Delete";
        public const string EventName_Load = "EventName_Load";
        public const string EventViewerPath = "EventViewerPath";
        public const string ExitButton_Table = "ExitButton_Table";
        /// <summary>
        /// Spelled as bool.ToString() writes them, with a capital first letter, so an ordinal
        /// comparison of a bool's text against False or True matches; bool.Parse also accepts both.
        /// </summary>
        public const string False = "False";
        /// <summary>
        /// The string "0", the same text as sPasswordExpiryDaysDefaultValue but declared apart, so
        /// either can be changed without the other.
        /// </summary>
        public const string FrequencyChangePassword_NoExpiry = "0";
        /// <summary>
        /// Letter flags, the same text as YesNo_Y and YesNo_N. Other flags use digits ("1" in Yes
        /// and YesNo_Yes, "0" in No), so check which pair a column stores before comparing.
        /// </summary>
        public const string GeneralStatus_N = "N";
        public const string GeneralStatus_Y = "Y";
        public const string HolidayColumn_Day = "HolidayColumn_Day";
        public const string HolidayColumn_Loop = "HolidayColumn_Loop";
        public const string HolidayColumn_Month = "HolidayColumn_Month";
        public const string HolidayColumn_TimeZone = "HolidayColumn_TimeZone";
        public const string HolidayColumn_Type = "HolidayColumn_Type";
        public const string HolidayColumn_Year = "HolidayColumn_Year";
        public const string IDReader_Table = "IDReader_Table";
        public const string Ingress_CompanyName = "Company";
        public const string Ingress_Db = "Ingress_Db";
        public const string Ingress_Module_AccessLevels = "pAccess";
        public const string Ingress_Module_Attendance = "pTime";
        public const string Ingress_Module_Device = "pDevice";
        public const string Ingress_Module_Door = "pDoor";
        public const string Ingress_Module_Monitoring = "pReal";
        public const string Ingress_Module_PresentationLayer = "Ingress_Module_PresentationLayer";
        public const string Ingress_Module_Report = "pReport";
        public const string Ingress_Module_SystemManage = "pSystemSetting";
        public const string Ingress_Module_User = "pUser";
        public const string Ingress_message = "Ingress_message";
        /// <summary>
        /// The only int among these flags and IDs; compare it with an int ID, not with the "0"
        /// strings such as IntZeroStr.
        /// </summary>
        public const int Inital_LastLoginID = 0;
        /// <summary>
        /// One of many separate "0" literals, alongside StrZero, No, STRING_VALUE_99,
        /// STRING_VALUE_109, TIMETABLE_DEFAULT_ID and SingleDayType_Workday. They compare equal as
        /// strings, but none is declared from another.
        /// </summary>
        public const string IntZeroStr = "0";
        public const string InterComBlueLink = "pack://application:,,,/Ingress;component/Images/InterComBlueLink.png";
        public const string IntercomYellowLink = "pack://application:,,,/Ingress;component/Images/IntercomYellowLink.png";
        public const string Key_Database_Prefix = "Key_Database_Prefix";
        public const string Key_Database_Suffix = "Key_Database_Suffix";
        /// <summary>
        /// LASTMONTH, LASTWEEK, NEXTMONTH, THISMONTH, THISWEEK, THISYEAR, TODAY and YESTERDAY have
        /// upper-case names but mixed-case values such as "LastMonth". A comparison without a
        /// comparer is ordinal, so "lastmonth" would not match.
        /// </summary>
        public const string LASTMONTH = "LastMonth";
        public const string LASTWEEK = "LastWeek";
        public const string Label_Name = "Label_Name";
        public const string Label_No = "Label_No";
        public const string Label_WavFileSize = "Label_WavFileSize";
        public const string Level_Event = "Level_Event";
        public const string Level_Setup = "Level_Setup";
        public const string Licence_Action_Delete = "Licence_Action_Delete";
        public const string Licence_Action_Update = "Licence_Action_Update";
        public const string LicenseProperties = "LicenseProperties";
        public const string LogAffectedTableName_Door = "LogAffectedTableName_Door";
        public const string LogMsg_UpdateData = "LogMsg_UpdateData";
        public const string MESSAGEBOX_LOADERROR = "MESSAGEBOX_LOADERROR";
        public const string MESSAGEBOX_TRYAGAIN = "MESSAGEBOX_TRYAGAIN";
        public const string MULTILANGUAL_BASIC_15 = "MULTILANGUAL_BASIC_15";
        public const string MULTILANGUAL_BASIC_16 = "MULTILANGUAL_BASIC_16";
        public const string MULTILANGUAL_BASIC_18 = "MULTILANGUAL_BASIC_18";
        public const string MULTILANGUAL_BASIC_19 = "MULTILANGUAL_BASIC_19";
        public const string MULTILANGUAL_BASIC_20 = "MULTILANGUAL_BASIC_20";
        public const string MULTILANGUAL_BASIC_21 = "MULTILANGUAL_BASIC_21";
        public const string MULTILANGUAL_BASIC_22 = "MULTILANGUAL_BASIC_22";
        public const string MULTILANGUAL_BASIC_23 = "MULTILANGUAL_BASIC_23";
        public const string MULTILANGUAL_BASIC_24 = "MULTILANGUAL_BASIC_24";
        public const string MULTILANGUAL_BASIC_25 = "MULTILANGUAL_BASIC_25";
        public const string MULTILANGUAL_BASIC_26 = "MULTILANGUAL_BASIC_26";
        public const string MULTILANGUAL_BASIC_33 = "MULTILANGUAL_BASIC_33";
        public const string MULTILANGUAL_BASIC_34 = "MULTILANGUAL_BASIC_34";
        public const string MULTILANGUAL_BASIC_43 = "MULTILANGUAL_BASIC_43";
        public const string MULTILANGUAL_BASIC_53 = "MULTILANGUAL_BASIC_53";
        public const string MULTILANGUAL_BASIC_56 = "MULTILANGUAL_BASIC_56";
        public const string MULTILANGUAL_BASIC_57 = "MULTILANGUAL_BASIC_57";
        public const string MULTILANGUAL_BASIC_67 = "MULTILANGUAL_BASIC_67";
        public const string MULTILANGUAL_BASIC_68 = "MULTILANGUAL_BASIC_68";
        public const string MULTILANGUAL_BASIC_69 = "MULTILANGUAL_BASIC_69";
        public const string MULTILANGUAL_BASIC_70 = "MULTILANGUAL_BASIC_70";
        public const string MULTILANGUAL_BASIC_71 = "MULTILANGUAL_BASIC_71";
        public const string MULTILANGUAL_BASIC_72 = "MULTILANGUAL_BASIC_72";
        public const string MULTILANGUAL_BASIC_73 = "MULTILANGUAL_BASIC_73";
        public const string MULTILANGUAL_BASIC_74 = "MULTILANGUAL_BASIC_74";
        public const string MULTILANGUAL_BASIC_75 = "MULTILANGUAL_BASIC_75";
        public const string MULTILANGUAL_BASIC_76 = "MULTILANGUAL_BASIC_76";
        public const string MULTILANGUAL_BASIC_77 = "MULTILANGUAL_BASIC_77";
        public const string MULTILANGUAL_BASIC_78 = "MULTILANGUAL_BASIC_78";
        public const string MULTILANGUAL_BASIC_79 = "MULTILANGUAL_BASIC_79";
        public const string MULTILANGUAL_BASIC_80 = "MULTILANGUAL_BASIC_80";
        public const string MULTILANGUAL_BASIC_81 = "MULTILANGUAL_BASIC_81";
        public const string MULTILANGUAL_BASIC_82 = "MULTILANGUAL_BASIC_82";
        public const string MULTILANGUAL_BASIC_83 = "MULTILANGUAL_BASIC_83";
        public const string MULTILANGUAL_ERROR_52 = "MULTILANGUAL_ERROR_52";
        public const string MULTILANGUAL_ERROR_53 = "MULTILANGUAL_ERROR_53";
        public const string MULTILANGUAL_FACE_RECOG_13 = "MULTILANGUAL_FACE_RECOG_13";
        public const string MULTILANGUAL_LOG_2 = "MULTILANGUAL_LOG_2";
        public const string MULTILANGUAL_LOG_3 = "MULTILANGUAL_LOG_3";
        public const string MULTILANGUAL_LOGIN_107 = "MULTILANGUAL_LOGIN_107";
        public const string MULTILANGUAL_LOG_WARNING_33 = "MULTILANGUAL_LOG_WARNING_33";
        public const string MULTILANGUAL_LOG_WARNING_35 = "MULTILANGUAL_LOG_WARNING_35";
        public const string MULTILANGUAL_PROMPT_14 = "MULTILANGUAL_PROMPT_14";
        public const string MULTILANGUAL_STANDARD_91 = "MULTILANGUAL_STANDARD_91";
        public const string MULTILANGUAL_STANDARD_113 = "MULTILANGUAL_STANDARD_113";
        public const string MULTILANGUAL_TIMETABLE_7 = "MULTILANGUAL_TIMETABLE_7";
        public const string MULTILANGUAL_TIMETABLE_16 = "MULTILANGUAL_TIMETABLE_16";
        public const string MULTILANGUAL_WARNING_4 = "MULTILANGUAL_WARNING_4";
        public const string MULTILANGUAL_WARNING_5 = "MULTILANGUAL_WARNING_5";
        public const string Message_ApplyChangesFail = "Message_ApplyChangesFail";
        public const string Message_FileNotFound = "Message_FileNotFound";
        public const string Message_InvalidAudioFile = "Message_InvalidAudioFile";
        public const string Message_MaximumSoundExceeded = "Message_MaximumSoundExceeded";
        public const string Method_AddSound = "Method_AddSound";
        public const string Method_DeleteSound = "Method_DeleteSound";
        public const string Method_Header_Click = "Method_Header_Click";
        public const string Method_PlaySound = "Method_PlaySound";
        public const string Method_SetViewFlag = "Method_SetViewFlag";
        public const string Method_SetViewFlagboxes_ByCheckBoxHeader = "Method_SetViewFlagboxes_ByCheckBoxHeader";
        public const string Method_SetViewHeaderChecked = "Method_SetViewHeaderChecked";
        public const string Method_SharedGrid_MouseDown = "Method_SharedGrid_MouseDown";
        public const string Method_StoreSound = "Method_StoreSound";
        public const string Method_UpperModule_Event = "Method_UpperModule_Event";
        public const string Method_btnCancel_Click = "Method_btnCancel_Click";
        public const string Method_btnSave_Click = "Method_btnSave_Click";
        /// <summary>
        /// Go by the values: each Module_* matches an Ingress_Module_* code under a different word.
        /// Module_Access equals Ingress_Module_Device, Module_User equals
        /// Ingress_Module_AccessLevels, Module_Master equals Ingress_Module_User, Module_Monitoring
        /// equals Ingress_Module_Door, and Module_Event equals Ingress_Module_Monitoring.
        /// </summary>
        public const string Module_Access = "pDevice";
        public const string Module_Attendance = "pTime";
        public const string Module_Event = "pReal";
        public const string Module_Master = "pUser";
        public const string Module_Monitoring = "pDoor";
        public const string Module_Report = "pReport";
        public const string Module_Setting = "pSystemSetting";
        public const string Module_User = "pAccess";
        public const string Module_Version = "Module_Version";
        public const string Msg_Blank_Studio_Use = "Msg_Blank_Studio_Use";
        /// <summary>
        /// Separator texts, each declared on its own. Msg_Column_Dot equals SpecialChar_Dot and
        /// SpecialChar_Blank_2E, Msg_Column_Hyphen_Blank equals SpecialChar_Sapce_Hyphen, and
        /// Msg_Column_Space equals Space.
        /// </summary>
        public const string Msg_Column_Dot = ".";
        public const string Msg_Column_Hyphen_Blank = " - ";
        public const string Msg_Column_Space = " ";
        public const string Msg_Confirm_Exit = "Msg_Confirm_Exit";
        public const string Msg_Login_Info = "Msg_Login_Info";
        public const string Msg_Login_Info_V3 = "Msg_Login_Info_V3";
        public const string Msg_Main_FailToLoad = "Msg_Main_FailToLoad";
        public const string Msg_Main_Server = "Msg_Main_Server";
        public const string Msg_NoEventProceed = "Msg_NoEventProceed";
        public const string Msg_ShutDown_Main = "Msg_ShutDown_Main";
        public const string MySQLBackupLogPath = "MySQLBackupLogPath";
        public const string NEXTMONTH = "NextMonth";
        // pnlDoor's save of a door's check boxes, as its load reads them ("1" checked).
        public const string No = "0";
        public const string NoCommError = "NoCommError";
        public const string NullTimeZone = "NullTimeZone";
        /// <summary>
        /// The text "5", equal to STRING_VALUE_104, STRING_VALUE_114 and SingleDayType_FalseLog but
        /// declared separately.
        /// </summary>
        public const string NumFive = "5";
        public const string NumMax = "NumMax";
        public const string OnOffAbsentTreeviewItem_AccessN = "OnOffAbsentTreeviewItem_AccessN";
        public const string OnOffAbsentTreeviewItem_Verification_TypeN = "OnOffAbsentTreeviewItem_Verification_TypeN";
        public const string OriginIngressus = "OriginIngressus";
        public const string PINsLogPath = "PINsLogPath";
        public const string ReceivedToReboot = "ReceivedToReboot";
        public const string ResourceKey_Added = "ResourceKey_Added";
        public const string ResourceKey_Deleted = "ResourceKey_Deleted";
        public const string ResourceKey_Door = "ResourceKey_Door";
        public const string ResourceKey_Location = "ResourceKey_Location";
        public const string ResourceKey_Sizes = "ResourceKey_Sizes";
        public const string ResourceKey_Updated = "ResourceKey_Updated";
        public const string ResourceKey_VisualMapImage = "ResourceKey_VisualMapImage";
        public const string ResourceURL_AddDevice = "ResourceURL_AddDevice";
        // The kinds of the door tree's nodes (Tag[3]), as DoorManagement's handlers compare them; devices and cameras,
        // which only these constants name, as MainWindow.TreeNodeBar's door ribbon cases ("33", "34").
        public const string Rtree_CCTV = "34";
        public const string Rtree_Door = "door";
        public const string Rtree_DoorGroup = "6";
        public const string Rtree_DoorTimezone = "doorTimezone";
        public const string Rtree_DoorTimezone_2 = "doorHolidayTimezone";
        public const string Rtree_Server = "Rtree_Server";
        public const string Rtree_SlaveUnit = "33";
        /// <summary>
        /// Setting codes by number. Several hold the same key as a SystemSettingKey member:
        /// SETTINGS_CODE_2 and DateFormat, SETTINGS_CODE_4 and HourDateFormat, SETTINGS_CODE_67 and
        /// IsEnableTroubleshootLog, SETTINGS_CODE_80 and CalendarType. Either name of a pair reads
        /// the same setting.
        /// </summary>
        public const string SETTINGS_CODE_1 = "AppLastUpdatedTime";
        public const string SETTINGS_CODE_2 = "DateFormat";
        public const string SETTINGS_CODE_4 = "DateTimeFormat";
        public const string SETTINGS_CODE_5 = "TimeFormat";
        public const string SETTINGS_CODE_7 = "FirstDayOfWeek";
        public const string SETTINGS_CODE_10 = "PayrollCycle";
        public const string SETTINGS_CODE_11 = "PayrollDate";
        public const string SETTINGS_CODE_46 = "ShowWorkCode";
        public const string SETTINGS_CODE_67 = "WriteDebugLog";
        public const string SETTINGS_CODE_80 = "CalendarType";
        /// <summary>
        /// SQL_COLUMN_37 and SQL_COLUMN_139 both hold "UserID", and SQL_COLUMN_94 holds "Name", the
        /// same texts as TableField.UserInfo.UserID and UserName.
        /// </summary>
        public const string SQL_COLUMN_26 = "Photo";
        public const string SQL_COLUMN_37 = "UserID";
        public const string SQL_COLUMN_94 = "Name";
        public const string SQL_COLUMN_130 = "Template";
        public const string SQL_COLUMN_139 = "UserID";
        public const string SQL_COLUMN_236 = "SQL_COLUMN_236";
        public const string SQL_COLUMN_237 = "SQL_COLUMN_237";
        // DeviceManagement's zone tree: its DataTable.Select filters and columns on GetAllZone (ordered by name) and GetAllZoneDevice.
        public const string SQL_INDEX_ZONEDEVICE_DEVICENAME = Column_Name;
        /// <summary>
        /// Unlike the column names around them, these two multi-card group entries hold their own
        /// names.
        /// </summary>
        public const string SQL_INDEX_ZONEMULTICARDGROUP_ID = "SQL_INDEX_ZONEMULTICARDGROUP_ID";
        public const string SQL_INDEX_ZONEMULTICARDGROUP_NAME = "SQL_INDEX_ZONEMULTICARDGROUP_NAME";
        public const string SQL_INDEX_ZONE_ID = "ZoneID";
        public const string SQL_INDEX_ZONE_ZONENAME = "ZoneName";
        /// <summary>
        /// A DataTable.Select filter prefix that needs the ID appended.
        /// SQL_QUERY_ZONEDEVICE_BYZONEID + 7 gives "ZoneID = 7", which compares the column with the
        /// number unquoted.
        /// </summary>
        public const string SQL_QUERY_ZONEDEVICE_BYZONEID = "ZoneID = ";
        /// <summary>
        /// The "DeviceID" column of a zone device row, read next to the DeviceName column named by
        /// SQL_INDEX_ZONEDEVICE_DEVICENAME.
        /// </summary>
        public const string SQL_QUERY_ZONEDEVICE_DEVICEID = "DeviceID";
        public const string SQL_QUERY_ZONE_BYZONEORDERBYZONENAME = "";
        public const string SQL_QUERY_ZONE_BYZONEUSAGETYPEID = "ZoneTypeID = ";
        /// <summary>
        /// Four more names for the same "ZoneTypeID = " prefix, so all five filters match the same
        /// rows. Appending Zone_Type_ID.Interlocking gives "ZoneTypeID = 3".
        /// </summary>
        public const string SQL_QUERY_ZONE_BYZONEUSAGETYPEID1 = SQL_QUERY_ZONE_BYZONEUSAGETYPEID;
        public const string SQL_QUERY_ZONE_BYZONEUSAGETYPEID2 = SQL_QUERY_ZONE_BYZONEUSAGETYPEID;
        public const string SQL_QUERY_ZONE_BYZONEUSAGETYPEID3 = SQL_QUERY_ZONE_BYZONEUSAGETYPEID;
        public const string SQL_QUERY_ZONE_BYZONEUSAGETYPEID4 = SQL_QUERY_ZONE_BYZONEUSAGETYPEID;
        public const string SQL_TraceScheduleStart = "SQL_TraceScheduleStart";
        /// <summary>
        /// STRING_VALUE_7 is the word "Yes" and STRING_VALUE_10 is "1", while most other
        /// STRING_VALUE_n members hold their own names.
        /// </summary>
        public const string STRING_VALUE_7 = "Yes";
        public const string STRING_VALUE_10 = "1";
        public const string STRING_VALUE_56 = "STRING_VALUE_56";
        public const string STRING_VALUE_57 = "STRING_VALUE_57";
        public const string STRING_VALUE_59 = "STRING_VALUE_59";
        public const string STRING_VALUE_60 = "STRING_VALUE_60";
        public const string STRING_VALUE_62 = "STRING_VALUE_62";
        public const string STRING_VALUE_63 = "STRING_VALUE_63";
        public const string STRING_VALUE_65 = "STRING_VALUE_65";
        public const string STRING_VALUE_66 = "STRING_VALUE_66";
        public const string STRING_VALUE_67 = "STRING_VALUE_67";
        public const string STRING_VALUE_68 = "STRING_VALUE_68";
        public const string STRING_VALUE_69 = "STRING_VALUE_69";
        public const string STRING_VALUE_70 = "STRING_VALUE_70";
        public const string STRING_VALUE_71 = "STRING_VALUE_71";
        public const string STRING_VALUE_72 = "STRING_VALUE_72";
        public const string STRING_VALUE_73 = "STRING_VALUE_73";
        public const string STRING_VALUE_74 = "STRING_VALUE_74";
        public const string STRING_VALUE_75 = "STRING_VALUE_75";
        public const string STRING_VALUE_76 = "STRING_VALUE_76";
        public const string STRING_VALUE_77 = "STRING_VALUE_77";
        public const string STRING_VALUE_78 = "STRING_VALUE_78";
        public const string STRING_VALUE_79 = "STRING_VALUE_79";
        public const string STRING_VALUE_80 = "STRING_VALUE_80";
        public const string STRING_VALUE_81 = "STRING_VALUE_81";
        public const string STRING_VALUE_82 = "STRING_VALUE_82";
        public const string STRING_VALUE_83 = "STRING_VALUE_83";
        public const string STRING_VALUE_84 = "STRING_VALUE_84";
        public const string STRING_VALUE_85 = "STRING_VALUE_85";
        public const string STRING_VALUE_86 = "STRING_VALUE_86";
        public const string STRING_VALUE_87 = "STRING_VALUE_87";
        public const string STRING_VALUE_88 = "STRING_VALUE_88";
        public const string STRING_VALUE_89 = "STRING_VALUE_89";
        public const string STRING_VALUE_90 = "STRING_VALUE_90";
        public const string STRING_VALUE_91 = "STRING_VALUE_91";
        public const string STRING_VALUE_92 = "STRING_VALUE_92";
        public const string STRING_VALUE_93 = "STRING_VALUE_93";
        public const string STRING_VALUE_96 = "STRING_VALUE_96";
        public const string STRING_VALUE_97 = "STRING_VALUE_97";
        public const string STRING_VALUE_98 = "STRING_VALUE_98";
        /// <summary>
        /// Two runs with identical digits: digit d is at STRING_VALUE_(99+d) and again at
        /// STRING_VALUE_(109+d). STRING_VALUE_104 and STRING_VALUE_114 both hold "5", and changing
        /// one leaves the other as it was.
        /// </summary>
        public const string STRING_VALUE_99 = "0";
        public const string STRING_VALUE_100 = "1";
        public const string STRING_VALUE_101 = "2";
        public const string STRING_VALUE_102 = "3";
        public const string STRING_VALUE_103 = "4";
        public const string STRING_VALUE_104 = "5";
        public const string STRING_VALUE_105 = "6";
        public const string STRING_VALUE_106 = "7";
        public const string STRING_VALUE_107 = "8";
        public const string STRING_VALUE_108 = "9";
        public const string STRING_VALUE_109 = "0";
        public const string STRING_VALUE_110 = "1";
        public const string STRING_VALUE_111 = "2";
        public const string STRING_VALUE_112 = "3";
        public const string STRING_VALUE_113 = "4";
        public const string STRING_VALUE_114 = "5";
        public const string STRING_VALUE_115 = "6";
        public const string STRING_VALUE_116 = "7";
        public const string STRING_VALUE_117 = "8";
        public const string STRING_VALUE_118 = "9";
        public const string STRING_VALUE_119 = "STRING_VALUE_119";
        public const string STRING_VALUE_120 = "STRING_VALUE_120";
        /// <summary>
        /// A slash with a space on each side; joining "A" and "B" with it gives "A / B".
        /// </summary>
        public const string STRING_VALUE_121 = " / ";
        public const string STRING_VALUE_122 = "STRING_VALUE_122";
        public const string SYSTEM_USER_1 = "SYSTEM_USER_1";
        public const string ServerPath = "ServerPath";
        /// <summary>
        /// The kinds of a single day as digit strings, from Workday "0" through Restday "1", Offday
        /// "2", Holiday "3" and Leave "4" to FalseLog "5". They are strings, so an int code must be
        /// converted to text before comparing against them.
        /// </summary>
        public const string SingleDayType_FalseLog = "5";
        public const string SingleDayType_Holiday = "3";
        public const string SingleDayType_Leave = "4";
        public const string SingleDayType_Offday = "2";
        public const string SingleDayType_Restday = "1";
        public const string SingleDayType_Workday = "0";
        public const string SoftwareType = "SoftwareType";
        public const string Space = " ";
        /// <summary>
        /// One apostrophe, the character that opens and closes a quoted literal in SQL and in
        /// DataTable filter expressions.
        /// </summary>
        public const string SpecialChar_Blank_27 = "'";
        public const string SpecialChar_Blank_2E = ".";
        /// <summary>
        /// Colon then space, so "Name" + SpecialChar_Colon_Sapce + "A" gives "Name: A".
        /// </summary>
        public const string SpecialChar_Colon_Sapce = ": ";
        public const string SpecialChar_Dot = ".";
        /// <summary>
        /// Unicode directional marks: a left-to-right mark followed by a space, and below it a
        /// right-to-left mark alone. Put into text, they set how neighbouring neutral characters
        /// are ordered in mixed-direction display without showing anything visible.
        /// </summary>
        public const string SpecialChar_Left_Right_Blank = "\u200e ";
        public const string SpecialChar_Right_To_Left_Marker = "\u200f";
        public const string SpecialChar_Sapce_Hyphen = " - ";
        /// <summary>
        /// A single tab character, for indenting a line of text by one tab stop.
        /// </summary>
        public const string SpecialChar_TabIndent = "\t";
        public const string Status_Successful2 = "Status_Successful2";
        public const string StrZero = "0";
        public const string StringSplit = "StringSplit";
        public const string SyncCommand_UpdateDevice = "SyncCommand_UpdateDevice";
        public const string SyncCommand_UpdateDeviceSetting_Idle = "SyncCommand_UpdateDeviceSetting_Idle";
        public const string SyncCommand_UpdateDeviceSetting_Input = "SyncCommand_UpdateDeviceSetting_Input";
        public const string SyncCommand_UpdateDeviceSetting_Operation = "SyncCommand_UpdateDeviceSetting_Operation";
        public const string SyncCommand_UpdateDeviceSetting_Others = "SyncCommand_UpdateDeviceSetting_Others";
        public const string SystemLog_ClassAndMethod = "SystemLog_ClassAndMethod";
        public const string SystemLog_UpdateUserData = "SystemLog_UpdateUserData";
        public const string SystemLog_classmethod = "SystemLog_classmethod";
        public const string System_Node = "System_Node";
        public const string THISMONTH = "ThisMonth";
        public const string THISWEEK = "ThisWeek";
        public const string THISYEAR = "ThisYear";
        public const string TIMETABLE_DEFAULT_ID = "0";
        public const string TNTask_tbl = "TNTask_tbl";
        public const string TODAY = "Today";
        public const string TREE_NODE_DEFAULT_ZONE = "TREE_NODE_DEFAULT_ZONE";
        // The zone tree's type branches (Tag[3]), as DeviceManagement.LoadTree builds them for zone types 1-5 (zonetype).
        public const string TREE_NODE_DEFAULT_ZONE_ANTIPASSBACK = "126392";
        public const string TREE_NODE_DEFAULT_ZONE_FIREAIARM = "132022";
        public const string TREE_NODE_DEFAULT_ZONE_FIRSTCARDUNLOCK = "130484";
        public const string TREE_NODE_DEFAULT_ZONE_INTERLOCKING = "129310";
        public const string TREE_NODE_DEFAULT_ZONE_MULTICARD = "128226";
        // The device tree's first node's type (Tag[3]), as DeviceManagement.LoadTree tags its root: ShowSelectionNode restores it as the first node.
        public const string TREE_NODE_TYPE_CONFIG = "4502";
        public const string TREE_NODE_TYPE_DEFAULT_ZONE = "TREE_NODE_TYPE_DEFAULT_ZONE";
        public const string TREE_NODE_TYPE_DEVICEZONE = "TREE_NODE_TYPE_DEVICEZONE";
        // A zone device node's and a multi-card combination node's type (Tag[3]): as wZoneAddDevice tags the
        // device nodes it adds and as RemoveMulticardCombinationGroup (DeviceManagement.AuditTrail) reads it.
        public const string TREE_NODE_TYPE_DEVICEZONEDEVICE = "-";
        public const string TREE_NODE_TYPE_MULTICARD_COMBINATION = "SPR";
        public const string TREE_NODE_TYPE_MULTICARD_COMBINATION_COMBINATIONZONE = "TREE_NODE_TYPE_MULTICARD_COMBINATION_COMBINATIONZONE";
        // A multi-card user group node's type (Tag[3]), as AddMulticardUserGroup (DeviceManagement.ZoneGroups) tags a new group.
        public const string TREE_NODE_TYPE_MULTICARD_USERGROUP = "MultiCardZoneUserGroup";
        public const string TREE_NODE_TYPE_MULTICARD_USERGROUP_GROUPUSER = "TREE_NODE_TYPE_MULTICARD_USERGROUP_GROUPUSER";
        public const string TREE_NODE_TYPE_ZONE = "zone";
        public const string TableDoorCamera_Description = "description";
        public const string TransactionLogPath = "TransactionLogPath";
        /// <summary>
        /// Aliases of the Rtree_* codes, so a node tagged under one name always matches the other;
        /// TreeNodeType_Device is "33" and TreeNodeType_Door is "door". TreeNodeType_Root holds its
        /// own name instead.
        /// </summary>
        public const string TreeNodeType_Device = Rtree_SlaveUnit;
        public const string TreeNodeType_Door = Rtree_Door;
        public const string TreeNodeType_DoorGroup = Rtree_DoorGroup;
        public const string TreeNodeType_Holidays = Rtree_DoorTimezone_2;
        public const string TreeNodeType_Root = "TreeNodeType_Root";
        public const string TreeNodeType_Timezone = Rtree_DoorTimezone;
        public const string TreeView_AccessIcon = "TreeView_AccessIcon";
        public const string TreeView_ActionTypeIcon = "TreeView_ActionTypeIcon";
        public const string TreeView_All = "TreeView_All";
        public const string True = "True";
        /// <summary>
        /// Patterns for DateTime.ToString. For 13:05:09, "HH:mm:ss" gives "13:05:09" and "hh:mm:ss"
        /// gives "01:05:09", and "tt" adds the culture's designator, such as "PM" under en-US.
        /// VALIDATION_MESSAGE_3 and VALIDATION_MESSAGE_4 are the same pattern.
        /// </summary>
        public const string VALIDATION_MESSAGE_2 = "yyyy-MM-dd HH:mm:ss";
        public const string VALIDATION_MESSAGE_3 = "HH:mm:ss";
        public const string VALIDATION_MESSAGE_4 = "HH:mm:ss";
        public const string VALIDATION_MESSAGE_5 = "hh:mm:ss";
        public const string VALIDATION_MESSAGE_6 = "tt";
        public const string Value_NoData = "Value_NoData";
        public const string VerType_Empty = "VerType_Empty";
        public const string WebServiceLogPath = "WebServiceLogPath";
        public const string WebServiceStatusPath = "WebServiceStatusPath";
        public const string WebsiteLogPath = "WebsiteLogPath";
        public const string WelberixLogPath = "WelberixLogPath";
        public const string WiegandPath = "WiegandPath";
        public const string YESTERDAY = "Yesterday";
        /// <summary>
        /// Yes and YesNo_Yes are both "1", while YesNo_Y is the letter "Y"; the digit and letter
        /// forms never compare equal.
        /// </summary>
        public const string Yes = "1";
        public const string YesNo_N = "N";
        public const string YesNo_Y = "Y";
        public const string YesNo_Yes = "1";
        public const string ZONETYPE_DEFAULT_ANTIPASSBACK_NAME = "ZONETYPE_DEFAULT_ANTIPASSBACK_NAME";
        public const string ZONETYPE_DEFAULT_FIREALARM_NAME = "ZONETYPE_DEFAULT_FIREALARM_NAME";
        public const string ZONETYPE_DEFAULT_FIRSTCARDUNLOCK_NAME = "ZONETYPE_DEFAULT_FIRSTCARDUNLOCK_NAME";
        public const string ZONETYPE_DEFAULT_INTERLOCKING_NAME = "ZONETYPE_DEFAULT_INTERLOCKING_NAME";
        public const string ZONETYPE_DEFAULT_MULTICARD_NAME = "ZONETYPE_DEFAULT_MULTICARD_NAME";
        /// <summary>
        /// A single comma; string.Join(b4NextDevice, 3, 7) would give "3,7".
        /// </summary>
        public const string b4NextDevice = ",";
        public const string const_GlobalSetting_Estream_BaseUrl = "const_GlobalSetting_Estream_BaseUrl";
        public const string const_GlobalSetting_Estream_OrgId = "const_GlobalSetting_Estream_OrgId";
        public const string const_GlobalSetting_HLS_BaseUrl = "const_GlobalSetting_HLS_BaseUrl";
        public const string folder_sound = "folder_sound";
        public const string sPasswordExpiryDaysDefaultValue = "0";
        /// <summary>
        /// strColor_ID holds "Color", and strDescription holds "Description" with a capital letter.
        /// TableDoorCamera_Description holds lower-case "description", so the two differ under an
        /// ordinal comparison.
        /// </summary>
        public const string strColor_ID = "Color";
        public const string strDescription = "Description";
        public const string strEndMessageUser = "strEndMessageUser";
        /// <summary>
        /// strStartUser and strEndUser hold "VMSStartUser" and "VMSEndUser", while
        /// strStartMessageUser and strEndMessageUser hold their own names; strVMS_Language and
        /// strVisitor_Photo also carry VMS values.
        /// </summary>
        public const string strEndUser = "VMSEndUser";
        public const string strStartMessageUser = "strStartMessageUser";
        public const string strStartUser = "VMSStartUser";
        public const string strSystemCompany_MachineLogo = "strSystemCompany_MachineLogo";
        public const string strVMS_Language = "VMSLanguageCode";
        public const string strVisitor_Photo = "VMSVisitorPhoto";
        public const string strWorkingDay = "WorkingDay";
        public const string systemsetting_Storage_ID = "systemsetting_Storage_ID";
        /// <summary>The scanner program that the main window starts with the scanned data.</summary>
        public static string pathIngressFsmApp()
        {
            // Path.Combine joins the folder and file name, adding a separator when needed. The
            // path is recomputed from SystemSettings.StartupPath on each call, and this method
            // doesn't check that the file exists.
            return System.IO.Path.Combine(IngressLib.SystemSettings.StartupPath, "IngressFsmApp.exe");
        }

        /// <summary>
        /// Each member holds its own name; System and SystemSetting share text with
        /// ModuleName.SystemSetting, not with a module code such as "pSystemSetting".
        /// </summary>
        public static class AuditMessage
        {
            public const string AddNew = "AddNew";
            public const string FailUpdate = "FailUpdate";
            public const string Modify = "Modify";
            public const string System = "System";
            public const string SystemSetting = "SystemSetting";
        }

        /// <summary>
        /// With one member, BurglarAlarm_Action.delete is 0, which is also
        /// default(BurglarAlarm_Action), so an unassigned field of this type reads as delete.
        /// </summary>
        public enum BurglarAlarm_Action
        {
            delete
        }

        public static class ClientLogRecordIDs
        {
            public const string Awmdms_InsertClientLog = "Awmdms_InsertClientLog";
        }

        /// <summary>
        /// Values follow declaration order: Create 0, Delete 1, Edit 2, Update 3. Inserting or
        /// reordering members shifts later numbers, and any stored int would then map to a
        /// different action.
        /// </summary>
        public enum ClientLog_Action
        {
            Create,
            Delete,
            Edit,
            Update
        }

        /// <summary>
        /// ActionConfirmation is 0, Antipassback 1, Interlocking 2 and OutTime 3; ToString gives
        /// these exact spellings.
        /// </summary>
        public enum ClientLog_ChildType_Change
        {
            ActionConfirmation,
            Antipassback,
            Interlocking,
            OutTime
        }

        /// <summary>
        /// The three descriptions are numbered 0 to 2 in the order shown, and their ToString text
        /// keeps the underscores, for example "Delete_Attendance_Log".
        /// </summary>
        public enum ClientLog_Description
        {
            Delete_Attendance_Log,
            Delete_Attendance_Photo,
            Download_Attendance_Log
        }

        /// <summary>
        /// Add is 0 and Delete 1, so default(ClientLog_EventType) is Add.
        /// </summary>
        public enum ClientLog_EventType
        {
            Add,
            Delete
        }

        /// <summary>
        /// Completed is declared first, so it is 0 and is the default value; an unset
        /// ClientLog_Status reads as Completed, not Start.
        /// </summary>
        public enum ClientLog_Status
        {
            Completed,
            Start
        }

        /// <summary>
        /// BurglarAlarmSetting 0, FireAlarmSetting 1, ZoneSetup 2, numbered by order.
        /// </summary>
        public enum ClientLog_SubAction
        {
            BurglarAlarmSetting,
            FireAlarmSetting,
            ZoneSetup
        }

        /// <summary>
        /// Members match table names in the exact case shown. DEVICE, Device, device and devices
        /// are four distinct members because C# names are case-sensitive, and each one's ToString
        /// returns its own spelling.
        /// </summary>
        public enum ClientLog_TableName
        {
            ACCOUNT,
            ACTION_ATTENDANCE,
            ACTION_DEVICE,
            APPLIB_SETTINGS,
            AR_ADMSDevice,
            ATTENDANCE_PHOTO,
            AT_SystemSetting,
            Access_TimeZone,
            Antipassback,
            Attn_IngressDownload,
            AuditTrail,
            CLIENT_LOG,
            CLIENT_LOGIN,
            ClientCommand,
            ClientConfig,
            ClientDtl,
            ClientLog,
            ClientSystemSettings,
            Client_Config,
            Controller,
            CustomFieldsManagement,
            DEVICE,
            DEVICE_SETTING,
            DOORGROUP,
            Database_BackUP,
            Db_ADMS_IClock,
            Device,
            DeviceGroup,
            DeviceHoliday,
            DeviceMapping,
            DeviceSetting,
            DisplayName,
            Door,
            DoorGroup,
            ExportScheduler_Email,
            FireAlarm,
            FirstCardUnlock,
            G_ProgramAccessMonitoringCentre,
            Ingress_Devices,
            Interlocking,
            Log_Sync,
            MasterData,
            MultiCardUserGroupDevice,
            Peripheral,
            Person,
            PowerBI,
            ReaderManagement,
            Report,
            Reports,
            RghtGroupUnlock,
            Schedule,
            SendAlarmPush_Tag,
            Setting,
            Settings,
            StatisticReport,
            StructZoneFirstCardUnlock,
            System,
            SystemClockingTypes,
            SystemGeneralSettings,
            SystemParameters,
            SystemSetting,
            System_NotifPriorityEmail,
            Systemsetting,
            TNTask,
            TableAccessLevel,
            Terminal,
            TurnstileLift,
            UPLOAD_USER_AUTH,
            USER_SCHEDULER,
            USER_SCHEDULER_DELETE,
            USER_SCHEDULER_OPTION,
            Unit,
            VisualsMap,
            Zone,
            ck_device,
            dbo_UpdateLog,
            device,
            device_index,
            devices,
            ingresssystemsettings,
            rpt_ClientLog,
            system_company_info,
            system_user,
            tabAcsDoor,
            tbExportScheduler,
            tblClientActivityLog,
            tblControllerAction,
            tblIngressusDevice,
            tblSYSUSRroleMapping,
            tblUserScheduler,
            tbl_PermanentDoorOpenTimezoneSettings,
            tbl_System_Users_Roles,
            tbl_server_cloud_DB
        }

        /// <summary>
        /// Implicit values in alphabetical order, so DoorNo is 3 and VerifyMode 20. Duress11 and
        /// Duress1N, and DuressPassword and DuressPwd, are distinct members with different numbers.
        /// </summary>
        public enum Client_Door
        {
            AlarmDelay,
            CloseAndReverseAlarm,
            DisableAlarm,
            DoorNo,
            DoorPassageTZ,
            DoorPsgHolidayTZ,
            DoorSensor,
            DoorStatusDelay,
            Duress11,
            Duress1N,
            DuressAlarmDelay,
            DuressPassword,
            DuressPwd,
            EmergencyDoor,
            EmergencyPassword,
            ErrorTimesAlarm,
            IIDEntryDevice,
            IIDFullAccess,
            LockOpenDuration,
            PunchInterval,
            VerifyMode
        }

        /// <summary>
        /// Numbered 0 to 5 in the order shown, from WorkingZone_Antipassback to
        /// WorkingZone_PartitionArea.
        /// </summary>
        public enum Client_DtlID
        {
            WorkingZone_Antipassback,
            WorkingZone_Elevator,
            WorkingZone_FireAlarm,
            WorkingZone_Interlocking,
            WorkingZone_MantrapDoor,
            WorkingZone_PartitionArea
        }

        /// <summary>
        /// Not alphabetical: KeyLock is 0, ADMS 1, AdapterType_AW 2, AdapterType_AWDMS 3,
        /// AdapterType_Ingressus 4 and AdapterType_StandAlone 5. Adding a member anywhere but the
        /// end renumbers the ones after it.
        /// </summary>
        public enum CommunicationMode
        {
            KeyLock,
            ADMS,
            AdapterType_AW,
            AdapterType_AWDMS,
            AdapterType_Ingressus,
            AdapterType_StandAlone
        }

        /// <summary>
        /// Both connection types hold their own names, so a stored value compares equal to the
        /// constant's name.
        /// </summary>
        public static class ConnType
        {
            public const string REALTIME_NETWORK = "REALTIME_NETWORK";
            public const string TNAIP_NETWORK = "TNAIP_NETWORK";
        }

        /// <summary>
        /// TreeNodeTextBlock holds "txtBlockName1" and TreeNodeTextBox holds "textBlockEdit", so
        /// search the markup by value, not by the constant's name.
        /// </summary>
        public static class ControlName
        {
            public const string TreeNodeTextBlock = "txtBlockName1";
            public const string TreeNodeTextBox = "textBlockEdit";
        }

        public static class DEVICE_TYPE
        {
            public const string DoorController = "DoorController";
        }

        /// <summary>
        /// DeviceModel.HR and DeviceVersion.HR are both 0 but belong to different enum types;
        /// neither converts to the other without a cast.
        /// </summary>
        public enum DeviceModel
        {
            HR
        }

        public static class DeviceSDKType
        {
            public const string IClock390 = "IClock390";
        }

        public enum DeviceVendor
        {
            ZKTeco
        }

        /// <summary>
        /// HR is 0, HR2 1 and Sense 2, so default(DeviceVersion) is HR.
        /// </summary>
        public enum DeviceVersion
        {
            HR,
            HR2,
            Sense
        }

        public enum Device_Type
        {
            Web
        }

        public enum DueceType
        {
            Door
        }

        public static class ErrorTypes
        {
            public const string Catch = "Catch";
        }

        /// <summary>
        /// Device_ID and Device_Type hold their own names; Device_Type shares its spelling with the
        /// Device_Type enum above, but the string and the enum are unrelated.
        /// </summary>
        public static class FA_BA_Device_Field
        {
            public const string Device_ID = "Device_ID";
            public const string Device_Type = "Device_Type";
        }

        public static class Function_Name
        {
            public const string DELETE_ZONE = "DELETE_ZONE";
        }

        public static class Generl
        {
            public const string MSG_FAILTO_INSERT = "MSG_FAILTO_INSERT";
        }

        public static class LogFunctions
        {
            public const string DoorPanel = "DoorPanel";
        }

        /// <summary>
        /// Keys spelled with a leading underscore, such as "_ipaddress" and "_videostorage";
        /// lookups must include the underscore.
        /// </summary>
        public static class MilestoneInfo
        {
            public const string _ipaddress = "_ipaddress";
            public const string _password = "_password";
            public const string _serverport = "_serverport";
            public const string _username = "_username";
            public const string _videostorage = "_videostorage";
        }

        /// <summary>
        /// The text "SystemSetting", the same as AuditMessage.SystemSetting but not the module code
        /// in Module_Setting.
        /// </summary>
        public static class ModuleName
        {
            public const string SystemSetting = "SystemSetting";
        }

        /// <summary>
        /// OPEN_DOOR is 0, CLOSE_DOOR 1 and STOP_ALARM 2; default(MonitoringDoorRemoteAction) is
        /// OPEN_DOOR.
        /// </summary>
        public enum MonitoringDoorRemoteAction
        {
            OPEN_DOOR,
            CLOSE_DOOR,
            STOP_ALARM
        }

        /// <summary>
        /// Message keys that each hold their own name, so a key and its constant always read the
        /// same; the ss_ prefix is part of the text.
        /// </summary>
        public static class MultiLang
        {
            public const string Not_Connect_MileStone = "Not_Connect_MileStone";
            public const string System_Setting_Warning1 = "System_Setting_Warning1";
            public const string Test_Connect_Fail = "Test_Connect_Fail";
            public const string Test_Connect_OK = "Test_Connect_OK";
            public const string Unable_Save_Milestone = "Unable_Save_Milestone";
            public const string ss_Cancel = "ss_Cancel";
            public const string ss_Edit = "ss_Edit";
            public const string ss_Milestone = "ss_Milestone";
            public const string ss_Password = "ss_Password";
            public const string ss_Port = "ss_Port";
            public const string ss_Save = "ss_Save";
            public const string ss_Server = "ss_Server";
            public const string ss_ShowPassword = "ss_ShowPassword";
            public const string ss_Storage = "ss_Storage";
            public const string ss_Test = "ss_Test";
            public const string ss_Username = "ss_Username";
        }

        /// <summary>
        /// Delete and View hold their own names, compared as exact text.
        /// </summary>
        public static class PanelMode
        {
            public const string Delete = "Delete";
            public const string View = "View";
        }

        /// <summary>
        /// SoundPriority.UNASSIGN, Status.Normal, Device_Type.Web, DueceType.Door and
        /// UserIDFormat.Alphanumeric are each the only member and so equal 0, their enum's default.
        /// </summary>
        public enum SoundPriority
        {
            UNASSIGN
        }

        public enum Status
        {
            Normal
        }

        /// <summary>
        /// Keys as the values spell them, several differing from their names: ClientBufferTime is
        /// "ClientLogOffTime", HourMiniMapCount "MiniMapCount", IsEnableCheckUpdate "CheckUpdate",
        /// PasswordExpiryDays "PasswordExpiryDay", and IsDisplayCountTreeView starts with a
        /// lower-case i.
        /// </summary>
        public static class SystemSettingKey
        {
            public const string CalendarType = "CalendarType";
            public const string ClientBufferTime = "ClientLogOffTime";
            public const string CsvFormat = "CSVFormat";
            public const string CurrencySymbol = "CurrencySymbol";
            public const string DateFormat = "DateFormat";
            public const string FirstDayOfWeek = "FirstDayOfWeek";
            public const string HourDateFormat = "DateTimeFormat";
            public const string HourFormat = "HourFormat";
            public const string HourMiniMapCount = "MiniMapCount";
            public const string IsDisplayCountTreeView = "isDisplayCountTreeView";
            public const string IsEnableAuthentication = "IsEnableAuthentication";
            public const string IsEnableCheckUpdate = "CheckUpdate";
            public const string IsEnableTroubleshootLog = "WriteDebugLog";
            public const string IsShowWorkCode = "ShowWorkCode";
            public const string PasswordExpiryDays = "PasswordExpiryDay";
            public const string TemperatureThreshold = "TemperatureThreshold";
            public const string TimeFormat = "TimeFormat";
        }


        /// <summary>
        /// ACCESS is 0 and ATTENDANCE 1, so default(SystemType) is ACCESS.
        /// </summary>
        public enum SystemType
        {
            ACCESS,
            ATTENDANCE
        }

        // The places in the zone tree's node tags (id, name, group, node type, zone type) that DeviceManagement.AuditTrail reads.
        public enum TV_Field
        {
            /// <summary>
            /// Explicit numbers are the Tag places, so (int)TV_Field.ZoneType is 4 and reads
            /// Tag[4]. Places 0 and 2 have no member, so Enum.IsDefined(typeof(TV_Field), 2) is
            /// false.
            /// </summary>
            Name = 1,
            Type = 3,
            ZoneType = 4
        }

        // The places in the device tree's node tags (id, name, parent, node type) that its rename reads.
        public enum TreeView_Tag
        {
            /// <summary>
            /// Implicit numbers follow this order: Idx 0, TreeVal2 1, TreeVal1 2, TreeType 3.
            /// TreeVal2 comes before TreeVal1, and swapping or inserting members would read the
            /// wrong tag place.
            /// </summary>
            Idx,
            TreeVal2,
            TreeVal1,
            TreeType
        }

        public enum UserIDFormat
        {
            Alphanumeric
        }

        // The zone types as the zone tree's nodes carry them (Tag[4], the zonetype ID) and by ID.
        public static class ZONE_TYPE
        {
            /// <summary>
            /// Declared from Zone_Type_ID, so AP is "1", FireAlarm "5", FirstCardUnlock "4" and
            /// Interlocking "3". MulticardCombination holds its own name rather than a digit.
            /// </summary>
            public const string AP = Zone_Type_ID.Antipassback;
            public const string FireAlarm = Zone_Type_ID.FireAlarm;
            public const string FirstCardUnlock = Zone_Type_ID.FirstCardUnlock;
            public const string Interlocking = Zone_Type_ID.Interlocking;
            public const string MulticardCombination = "MulticardCombination";
        }

        /// <summary>
        /// Not in numeric order; no member here holds "2". These digits are what
        /// SQL_QUERY_ZONE_BYZONEUSAGETYPEID filters are completed with.
        /// </summary>
        public static class Zone_Type_ID
        {
            public const string Antipassback = "1";
            public const string FireAlarm = "5";
            public const string FirstCardUnlock = "4";
            public const string Interlocking = "3";
        }

        /// <summary>
        /// Each class name holds its own text, so a stored class name compares equal to the
        /// constant's name.
        /// </summary>
        public static class ddlClassname
        {
            public const string DoorGrant = "DoorGrant";
            public const string FirstCardDoorGrant = "FirstCardDoorGrant";
            public const string MulticardDoorCombination = "MulticardDoorCombination";
            public const string MulticardDoorGrant = "MulticardDoorGrant";
            public const string MulticardDoorUserGroup = "MulticardDoorUserGroup";
            public const string PersonalVerifyGrant = "PersonalVerifyGrant";
        }

        public static class Node
        {
            public static class TreeType
            {
                /// <summary>
                /// d, u and zo hold their own letters, but z holds "Device", so a tag compared with
                /// TreeType.z must read "Device", not "z".
                /// </summary>
                public const string d = "d";
                // The device tree's group and device node types (Ingress.clsMapping's All and Device).
                public const string g = "123314";
                public const string u = "u";
                public const string z = "Device";
                public const string zo = "zo";
            }
        }

    }
}
