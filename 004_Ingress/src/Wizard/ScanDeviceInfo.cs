namespace Ingress.Wizard
{
    /// <summary>A terminal found by the wizard's network scan (a row of its device grid): the search's row, with the model.</summary>
    public class ScanDeviceInfo : Ingress.Device.SearchDeviceInfo
    {
        public string Model { get; set; }
    }
}
