/*
 * Holds the string keys that wAddDevice uses for its messages and audit entries. Each constant's
 * value is exactly its own name, so referring to a key by its constant gives the same text as
 * writing that name as a literal.
 */
namespace Ingress
{
    /// <summary>
    /// The text keys of wAddDevice's messages and audit entries, each named by itself.
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// To add a key, add a constant whose value repeats its name. Only the value travels to
        /// whatever looks the key up, so the constant name and its value must stay identical.
        /// </summary>
        public const string Loaded = "Loaded";
        public const string Failed = "Failed";
        public const string Unknown_Error = "Unknown_Error";
        public const string System_Connection_Connected_Failed = "System_Connection_Connected_Failed";
        public const string Common_DoAdd = "Common_DoAdd";
        public const string Common_AnywayDoYouWantToContinueThis = "Common_AnywayDoYouWantToContinueThis";
        public const string System_Connection_Connected_Failed_TCPIP_Serial = "System_Connection_Connected_Failed_TCPIP_Serial";
        public const string Audit_Add = "Audit_Add";
        public const string Common_SoftwareName = "Common_SoftwareName";
        public const string System_MakingSure_SoftwareReceiving_Device_NotInsert = "System_MakingSure_SoftwareReceiving_Device_NotInsert";
        public const string Audit_UpdateAwdms = "Audit_UpdateAwdms";
        public const string System_MakingSure_DeviceInserted = "System_MakingSure_DeviceInserted";
        public const string Audit_Add_Att = "Audit_Add_Att";
        public const string System_ModuleName_DeviceManagement = "System_ModuleName_DeviceManagement";
        public const string DeviceManagement_NotFind_KeylockDevice = "DeviceManagement_NotFind_KeylockDevice";
        public const string System_WADD = "System_WADD";
        public const string Error_CommunicationError = "Error_CommunicationError";
    }
}
