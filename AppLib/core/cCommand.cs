namespace AppLib.core
{
    /// <summary>The commands that a client sends the application server.</summary>
    public static class cCommand
    {
        /// <summary>Asks for the VMS activation status (followed by the request).</summary>
        public const string Client_Request_VMS_Activation_Status = "Client_Request_VMS_Activation_Status";

        /// <summary>Asks for the health screening activation info (followed by the request).</summary>
        public const string sCMD_GETHEALTHACTIVATIONINFO = "sCMD_GETHEALTHACTIVATIONINFO";
    }
}
