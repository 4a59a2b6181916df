namespace Ingress.Attendance
{
    /// <summary>The device type IDs that the download window tells apart (the device row's type).</summary>
    public enum DeviceType
    {
        Kiosk,
        IPPhoneT26_FR_Card,
        IPPhoneT55P_FR_Card,
        IPPhoneT57_FR_Card,
        Mobile
    }
}
