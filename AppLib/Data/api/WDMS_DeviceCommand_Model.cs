/*
 * The body WDMSapi.Add_DeviceCommand posts to api/device/command, pairing cmd with sn.
 */
namespace AppLib.Data.api
{
    public class WDMS_DeviceCommand_Model
    {
        public string cmd { get; set; }
        public string sn { get; set; }
    }
}
