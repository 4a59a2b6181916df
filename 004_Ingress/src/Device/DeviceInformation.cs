namespace Ingress.lib
{
    /// <summary>
    /// The columns of a device's stored information (clsFuncs.GetConnectDeviceBasicInfo and the
    /// device settings) that pnlDevice reads: each constant is the column's name.
    /// </summary>
    public static class DeviceInformation
    {
        public static class Column
        {
            public const string Auto_Learning_Begin_Time = "Auto_Learning_Begin_Time";
            public const string Auto_Learning_Capture_Quantity = "Auto_Learning_Capture_Quantity";
            public const string Auto_Learning_Threshold = "Auto_Learning_Threshold";
            public const string Auto_Learning_Time_Period = "Auto_Learning_Time_Period";
            public const string Aux1AlarmDurationMinute = "Aux1AlarmDurationMinute";
            public const string Aux2AlarmDurationMinute = "Aux2AlarmDurationMinute";
            public const string AuxInputCount = "AuxInputCount";
            public const string Buzzer_Volume = "Buzzer_Volume";
            public const string Capture_FP_Level = "Capture_FP_Level";
            public const string ControllerFlag = "ControllerFlag";
            public const string DNS_Address = "DNS_Address";
            public const string DeviceGroupID = "DeviceGroupID";
            public const string DeviceName = "DeviceName";
            public const string DeviceType = "DeviceType";
            public const string Enabled_Face = "Enabled_Face";
            public const string Enabled_Fingerprint = "Enabled_Fingerprint";
            public const string Face_Compare_Level = "Face_Compare_Level";
            public const string Fingerprint_Compare_Level = "Fingerprint_Compare_Level";
            public const string Fingerprint_Image_Display = "Fingerprint_Image_Display";
            public const string Fingerprint_Sensor = "Fingerprint_Sensor";
            public const string Firmware = "Firmware";
            public const string Gateway_Address = "Gateway_Address";
            public const string IP_Address = "IP_Address";
            public const string IsClockOnly = "IsClockOnly";
            public const string IsDHCP = "IsDHCP";
            public const string LED_Power = "LED_Power";
            public const string Last_Checktime = "Last_Checktime";
            public const string LockCount = "LockCount";
            public const string Low_Battery_Alarm = "Low_Battery_Alarm";
            public const string Low_Battery_Alarm_Threshold = "Low_Battery_Alarm_Threshold";
            public const string MAC_Address = "MAC_Address";
            public const string Outage_Alarm_Delay_Seconds = "Outage_Alarm_Delay_Seconds";
            public const string RS232_Baudrate = "RS232_Baudrate";
            public const string RS232_Device_Type = "RS232_Device_Type";
            public const string RS485_Baudrate = "RS485_Baudrate";
            public const string RS485_Device_ID = "RS485_Device_ID";
            public const string RS485_Device_Type = "RS485_Device_Type";
            public const string ReaderCount = "ReaderCount";
            public const string ReaderInFormat = "ReaderInFormat";
            public const string ReaderInType = "ReaderInType";
            public const string ReaderOutFormat = "ReaderOutFormat";
            public const string ReaderOutType = "ReaderOutType";
            public const string Reader_Power = "Reader_Power";
            public const string SensorCount = "SensorCount";
            public const string SensorType = "SensorType";
            public const string SerialNo = "SerialNo";
            public const string ServerIP = "ServerIP";
            public const string ServerPort = "ServerPort";
            public const string Subnet_Mask = "Subnet_Mask";
            public const string TCPIP_Device_IP = "TCPIP_Device_IP";
            public const string TCPIP_Device_Port = "TCPIP_Device_Port";
            public const string TCPIP_Device_Timeout = "TCPIP_Device_Timeout";
            public const string UPS = "UPS";
            public const string Verification_Method = "Verification_Method";
            public const string Verification_Mode = "Verification_Mode";
            public const string Verification_Timeout = "Verification_Timeout";
            public const string Wiegand_Bits = "Wiegand_Bits";
            public const string Wiegand_Format_Number = "Wiegand_Format_Number";
            public const string Wiegand_Format_Type = "Wiegand_Format_Type";
            public const string Wiegand_Option_CompanyCode = "Wiegand_Option_CompanyCode";
            public const string Wiegand_Option_Control = "Wiegand_Option_Control";
            public const string Wiegand_Option_ConvertType = "Wiegand_Option_ConvertType";
            public const string Wiegand_Option_Facility_Code = "Wiegand_Option_Facility_Code";
            public const string Wiegand_PIN_Type = "Wiegand_PIN_Type";
            public const string Wiegand_Pulse_Width = "Wiegand_Pulse_Width";
            public const string Wiegand_Systemcard_IDType = "Wiegand_Systemcard_IDType";
        }
    }
}
