namespace AppLib.model
{
    /// <summary>What the synchronisation of a device reads of it: its doors, whether it is enabled and connected, its activation.</summary>
    public partial class DeviceInfo
    {
        public int DoorCount { get; set; }
        public int EnabledFlag { get; set; }
        public int StatusFlag { get; set; }
        public string ActivationKey { get; set; }
        public string AcInfo { get; set; }
    }
}
