namespace AppLib.core
{
    /// <summary>
    /// The requests that the clients send the application server over TCP: the command name,
    /// then its arguments, separated by commas.
    /// </summary>
    public static class Client
    {
        private static string Request(string command, params object[] args)
        {
            return args.Length == 0 ? command : command + "," + string.Join(",", args);
        }

        /// <summary>Asks the server for the database connection (encrypted reply, or 13 when it has none).</summary>
        public static string Client_RequestDBConfig()
        {
            return Request("REQUESTDBCONFIG");
        }

        /// <summary>Asks the server for its current date and time.</summary>
        public static string Client_GetServerDateTime()
        {
            return Request("GETSERVERDATETIME");
        }
    }
}
