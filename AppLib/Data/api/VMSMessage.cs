namespace AppLib.Data.api
{
    /// <summary>The visitor-management cloud's answer: empty Message when it accepted the request.</summary>
    public class VMSMessage
    {
        public string Message { get; set; } = string.Empty;
    }
}
