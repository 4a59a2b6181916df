namespace Ingress
{
    /// <summary>
    /// The names that terminal activation (wOnlineActivateDevice) reads and sends: the columns of
    /// the terminal's details (the device table's), the kinds of controller and the fingerprint
    /// readers' models.
    /// </summary>
    internal partial class clsGlobal
    {
        public const string COL_SERIALNO = "SerialNo";
        public const string COL_ACTIVATION_KEY = "ActivationKey";
        public const string COL_LICENSE_KEY = "LicenseKey";
        public const string COL_MODEL = "Model";
        public const string COL_FIRMWARE = "Firmware";
        public const string COL_ACCESSDEVICE = "COL_ACCESSDEVICE";

        public const string ControllerFlag_Intercom = "Intercom";
        public const string ControllerFlag_AccessController = "AccessController";

        public const string MODEL_Secugen_Fingerprint_FDU04 = "MODEL_Secugen_Fingerprint_FDU04";
        public const string MODEL_Secugen_Fingerprint_HF_FDU04 = "MODEL_Secugen_Fingerprint_HF_FDU04";
    }
}
