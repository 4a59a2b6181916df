// Stand-in for the application server, which commands the terminals and controllers. It answers the
// programs' requests (AppLib.core.Client, ASCII over TCP, NAME[,args]) and, as no terminal or
// controller can be reached, marks each queued device command it is sent as failed.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Ingressus.Properties;

namespace IngressServer
{
    public class Server
    {
        // The requests whose text is followed by the IDs of queued commands.
        private static readonly string[] IdPrefixes = { "GETCOMMANDAPPFROM", cCommand.Client_Request_VMS_Activation_Status, cCommand.sCMD_GETHEALTHACTIVATIONINFO };

        private readonly string connectionString;
        private readonly DatabaseType database;
        private TcpListener listener;

        public string Address { get; }
        public int Port { get; private set; }

        /// <summary>The server on that address and port (0: any free port), handing out that database.</summary>
        public Server(string address, int port, string connectionString, DatabaseType database)
        {
            Address = string.IsNullOrEmpty(address) ? "127.0.0.1" : address;
            Port = port;
            this.connectionString = connectionString;
            this.database = database;
        }

        /// <summary>Listens, and records its address and port in the system settings that the main program connects to.</summary>
        public void Start()
        {
            listener = new TcpListener(IPAddress.Parse(Address), Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            if (connectionString != string.Empty)
            {
                SystemSettings.Database = database;
                SystemSettings.ConnectionString = connectionString;
                clsFuncs.UpdateSystemSettings("ServerIPAddress", Address);
                clsFuncs.UpdateSystemSettings("ServerPort", Port.ToString());
            }
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { } // stopped
        }

        // A connection stays open until the program closes it; each read holds one or more
        // messages (SendCommandToServer ends its messages with CRLF, the other requests do not).
        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    byte[] buffer = new byte[65536];
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        foreach (string message in Encoding.ASCII.GetString(buffer, 0, read).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            string answer = Answer(message.Trim());
                            if (answer == null) continue;
                            byte[] reply = Encoding.ASCII.GetBytes(answer);
                            stream.Write(reply, 0, reply.Length);
                            stream.Flush();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>The reply to one message; null when it takes none.</summary>
        private string Answer(string message)
        {
            string name = message.Split(',')[0];
            switch (name)
            {
                case "CHECKSERVERISESTABLISH":
                    return "0";
                case "REQUESTDBCONFIG":
                    string type = DatabaseName();
                    return connectionString == string.Empty || type == null ? "13" : DatabaseManagement.Encrypt(connectionString + Strings.Wntdelw1zhZ + type);
                case "GETSERVERDATETIME":
                    return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                case "CHECKMULTILOGIN":
                case "LOGIN":
                    return "11";
                case "PROCESSINGRESSUSCOMMAND":
                    // Runs a device's queued commands: no device answers.
                    Fail("DeviceID = @id", message.Substring(name.Length).TrimStart(','));
                    return null;
            }
            foreach (string prefix in IdPrefixes)
                if (message.StartsWith(prefix)) message = message.Substring(prefix.Length);
            if (message != string.Empty && char.IsDigit(message[0]))
            {
                // The IDs of queued commands, between the separators the program joins them with.
                foreach (string id in Regex.Split(message.Replace(clsConst.b4NextDevice, ",").Replace(clsConst.StringSplit, ","), "[^0-9]+"))
                    if (id != string.Empty) Fail("CmdID = @id", id);
            }
            return null; // PINGREPLY, LOGOUT and the commands for doors and devices: nothing to do
        }

        // The name under which Helper.RequestDatabaseConfig recognises the database type.
        private string DatabaseName()
        {
            switch (database)
            {
                case DatabaseType.MySQL: return Strings.dceeO9nJuddUC;
                case DatabaseType.MSSQLServer: return Strings.ZuD8bx57DKm;
                case DatabaseType.PostgreSQL: return Strings.q70z1ypoR4X;
                case DatabaseType.Oracle: return Strings.N7ArRwzinyGVasaeOiM;
                default: return null;
            }
        }

        // Marks the waiting commands (status 1) that the condition picks as failed (-1).
        private void Fail(string condition, string id)
        {
            if (connectionString == string.Empty) return;
            clsCommon.SQLUpdateCommand("UPDATE clientcmd SET Status = -1, ErrorCode = @error WHERE " + condition + " AND Status = 1",
                new Dictionary<string, object> { { "@error", "DEVICE_NOT_CONNECTED" }, { "@id", clsCommon.ToInt(id) } });
        }
    }
}
