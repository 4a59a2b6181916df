// Stand-in for the application server, which commands the terminals and controllers: it starts
// from its config file (IngressServer.exe.config) and serves until it is stopped.
using System;
using System.Configuration;
using System.Threading;
using AppLib;
using AppLib.lib;

namespace IngressServer
{
    public static class Program
    {
        public static void Main()
        {
            DatabaseType database;
            Enum.TryParse(ConfigurationManager.AppSettings["DatabaseType"], out database);
            Server server = new Server(ConfigurationManager.AppSettings["Address"], clsCommon.ToInt(ConfigurationManager.AppSettings["Port"]),
                ConfigurationManager.AppSettings["ConnectionString"] ?? string.Empty, database);
            server.Start();
            Console.WriteLine("Application server stand-in listening on " + server.Address + ":" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
