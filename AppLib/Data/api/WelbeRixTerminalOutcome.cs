using System.Collections.Generic;

namespace AppLib.Data.api
{
    /// <summary>The cloud's lists of terminals: those active, those added and those refused.</summary>
    public class WelbeRixTerminalOutcome
    {
        public List<string> ActiveTerminals { get; set; } = new List<string>();
        public List<WelbeRixTerminalStatus> Success { get; set; } = new List<WelbeRixTerminalStatus>();
        public List<WelbeRixTerminalStatus> Failed { get; set; } = new List<WelbeRixTerminalStatus>();
    }
}
