/*
 * Holds, as compile-time string constants in the nested Column class, the column name under which
 * each device setting is read or stored. Callers pass these strings as keys. Each constant's name
 * says which setting is meant, but its value is the key actually used, and for many entries the
 * two differ. No two constants share a value.
 */
namespace Ingress.lib
{
    /// <summary>
    /// The columns of a device's stored information (clsFuncs.GetConnectDeviceBasicInfo and the
    /// device settings) that pnlDevice reads: each constant is the column's name; at the places
    /// whose tab stores a setting, the column that its Apply stores (the Wiegand and biometric
    /// names of pnlDevice.WiegandBiometric, the device's address, port, comm key, machine number, auto sync and
    /// port forwarding columns), or its code as the loader reads it (clsFuncs.GetAllDeviceInfo).
    /// </summary>
    public static class DeviceInformation
    {
        /// <summary>
        /// These are public const fields, so their values are copied into calling code at compile
        /// time. Any assembly built against an older value keeps using it until it is rebuilt.
        /// </summary>
        public static class Column
        {
            /// <summary>
            /// Where the value repeats the constant's name, the setting's column has that same
            /// name.
            /// </summary>
            public const string Auto_Learning_Begin_Time = "Auto_Learning_Begin_Time";
            public const string Auto_Learning_Capture_Quantity = "Auto_Learning_Capture_Quantity";
            /// <summary>
            /// Here the value is Multi1_1Enable, so Auto_Learning_Threshold reads and writes that
            /// column. Renaming the constant is harmless, but editing the string moves the setting
            /// to another column.
            /// </summary>
            public const string Auto_Learning_Threshold = "Multi1_1Enable";
            public const string Auto_Learning_Time_Period = "Auto_Learning_Time_Period";
            public const string Aux1AlarmDurationMinute = "Aux1AlarmDurationMinute";
            public const string Aux2AlarmDurationMinute = "Aux2AlarmDurationMinute";
            public const string AuxInputCount = "AuxInputCount";
            public const string Buzzer_Volume = "Buzzer_Volume";
            /// <summary>
            /// This value and those of Enabled_Fingerprint, Fingerprint_Compare_Level and
            /// Fingerprint_Sensor are four distinct Thr columns. Swapping two of the strings swaps
            /// which settings land in them.
            /// </summary>
            public const string Capture_FP_Level = "FaceThr1_N";
            public const string ControllerFlag = "ControllerFlag";
            public const string DNS_Address = "DNS_Address";
            public const string DeviceGroupID = "DeviceGroupID";
            public const string DeviceName = "DeviceName";
            public const string DeviceType = "DeviceType";
            public const string Enabled_Face = "Enabled_Face";
            public const string Enabled_Fingerprint = "FPThr1_1";
            public const string Face_Compare_Level = "Face_Compare_Level";
            public const string Fingerprint_Compare_Level = "FPThr1_N";
            public const string Fingerprint_Image_Display = "Fingerprint_Image_Display";
            public const string Fingerprint_Sensor = "FaceThr1_1";
            public const string Firmware = "Firmware";
            /// <summary>
            /// A caller asking for Gateway_Address or IP_Address gets what the PortForwarding or
            /// PendingCommKey column holds.
            /// </summary>
            public const string Gateway_Address = "PortForwarding";
            public const string IP_Address = "PendingCommKey";
            public const string IsClockOnly = "IsClockOnly";
            public const string IsDHCP = "IsDHCP";
            public const string LED_Power = "LED_Power";
            public const string Last_Checktime = "Last_Checktime";
            public const string LockCount = "LockCount";
            public const string Low_Battery_Alarm = "Low_Battery_Alarm";
            public const string Low_Battery_Alarm_Threshold = "Low_Battery_Alarm_Threshold";
            public const string MAC_Address = "MAC_Address";
            public const string Outage_Alarm_Delay_Seconds = "Outage_Alarm_Delay_Seconds";
            /// <summary>
            /// RS232_Baudrate, RS232_Device_Type and RS485_Device_Type resolve to Port, IPAddress
            /// and CommKey.
            /// </summary>
            public const string RS232_Baudrate = "Port";
            public const string RS232_Device_Type = "IPAddress";
            public const string RS485_Baudrate = "RS485_Baudrate";
            public const string RS485_Device_ID = "RS485_Device_ID";
            public const string RS485_Device_Type = "CommKey";
            public const string ReaderCount = "ReaderCount";
            public const string ReaderInFormat = "ReaderInFormat";
            public const string ReaderInType = "ReaderInType";
            public const string ReaderOutFormat = "ReaderOutFormat";
            public const string ReaderOutType = "ReaderOutType";
            /// <summary>
            /// Reader_Power is kept under AntipassMasterStateCode.
            /// </summary>
            public const string Reader_Power = "AntipassMasterStateCode";
            public const string SensorCount = "SensorCount";
            public const string SensorType = "SensorType";
            public const string SerialNo = "SerialNo";
            public const string ServerIP = "ServerIP";
            /// <summary>
            /// ServerPort resolves to MachineNo and Subnet_Mask to AutoSyncTime.
            /// </summary>
            public const string ServerPort = "MachineNo";
            public const string Subnet_Mask = "AutoSyncTime";
            public const string TCPIP_Device_IP = "TCPIP_Device_IP";
            public const string TCPIP_Device_Port = "TCPIP_Device_Port";
            /// <summary>
            /// Of the TCPIP_ entries, only the timeout has a value unlike its name.
            /// </summary>
            public const string TCPIP_Device_Timeout = "URL";
            public const string UPS = "UPS";
            public const string Verification_Method = "Verification_Method";
            public const string Verification_Mode = "Verification_Mode";
            public const string Verification_Timeout = "Verification_Timeout";
            /// <summary>
            /// From here to the end, each Wiegand entry's value names a different column than its
            /// own name suggests. For example, Wiegand_Bits reads WPulseWidth, so code wanting the
            /// WiegandBits column must use Wiegand_Format_Type.
            /// </summary>
            public const string Wiegand_Bits = "WPulseWidth";
            public const string Wiegand_Format_Number = "InputFormatSpecific";
            public const string Wiegand_Format_Type = "WiegandBits";
            public const string Wiegand_Option_CompanyCode = "OutputWidth";
            public const string Wiegand_Option_Control = "WPulseInterval";
            public const string Wiegand_Option_ConvertType = "OutputType";
            /// <summary>
            /// The Input columns sit behind Facility_Code, Format_Number and Pulse_Width. The
            /// Output columns sit behind CompanyCode, ConvertType, PIN_Type and Systemcard_IDType.
            /// </summary>
            public const string Wiegand_Option_Facility_Code = "InputType";
            public const string Wiegand_PIN_Type = "OutputInterval";
            public const string Wiegand_Pulse_Width = "InputFormatCode";
            public const string Wiegand_Systemcard_IDType = "OutputFormatCode";
        }
    }
}
