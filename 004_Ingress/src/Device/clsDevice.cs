namespace Ingress
{
    /// <summary>
    /// The device columns the terminal upload screens read: the device table's column where one
    /// holds the value, else the name itself.
    /// </summary>
    public static partial class clsDevice
    {
        public const string Field_IsActive = "Field_IsActive";
        public const string Field_DeviceModuleID = "Field_DeviceModuleID";
        public const string Field_SerialNo = "SerialNo";
        public const string Field_Name = "DeviceName";
        public const string Field_Id = "DeviceID";
        public const string Field_Address = "IPAddress";
        public const string Field_AddressDNS = "Field_AddressDNS";
        public const string Field_Port = "Port";
        public const string Field_DeviceCOMPort = "Field_DeviceCOMPort";
        public const string Field_Speed = "Field_Speed";
        public const string Field_MachineNumber = "MachineNo";
        public const string Field_ActivationKey = "Field_ActivationKey";
        public const string Field_ConnectionTypeId = "Field_ConnectionTypeId";
    }
}
