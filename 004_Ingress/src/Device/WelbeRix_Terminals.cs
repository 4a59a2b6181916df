using System.Collections.Generic;

namespace Ingress.Device
{
    /// <summary>The terminals sent to the cloud in one request.</summary>
    public class WelbeRix_Terminals
    {
        public List<TerminalModel> terminals { get; set; }
    }
}
