namespace Ingress
{
    /// <summary>
    /// Values the SMS upload compares device rows with, each named by itself.
    /// </summary>
    public static class clsDefaultValue
    {
        public const string RFID_Terminal_SerialNo = "RFID_Terminal_SerialNo";
        public const string Common_Is_Active_Value = "Common_Is_Active_Value";
    }
}
