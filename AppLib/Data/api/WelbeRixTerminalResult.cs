namespace AppLib.Data.api
{
    /// <summary>The cloud's answer to a terminal request.</summary>
    public class WelbeRixTerminalResult
    {
        public WelbeRixTerminalOutcome result { get; set; } = new WelbeRixTerminalOutcome();
    }
}
