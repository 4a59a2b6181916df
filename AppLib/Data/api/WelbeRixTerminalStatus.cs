namespace AppLib.Data.api
{
    /// <summary>One terminal of the cloud's answer: its serial number, and why it was refused.</summary>
    public class WelbeRixTerminalStatus
    {
        public string SerialNo { get; set; }
        public string ErrorMessage { get; set; }
    }
}
