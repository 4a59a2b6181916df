/*
 * The list item of GetAccDeviceConnectState, holding the state as the server's text.
 */
namespace AppLib.Data.api
{
    public class AdmsAccDeviceConnectState
    {
        public string connectState { get; set; }
    }
}
