/*
 * Starts the application server on a free local port with the MySQL settings and checks the
 * program's start-up against it. The first test has the start-up helpers find the server through
 * the address and port stored in the database, receive the database settings from it and pass the
 * login policy. The other tests queue device commands in clientcmd, send their IDs over a
 * logged-in connection and expect the commands to be marked failed (-1). The static SystemSettings
 * are shared, so the class joins the xUnit "SystemSettings" collection, whose tests never run in
 * parallel with each other. Each test removes its rows and stops the server in a finally block.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.Utilities;
using IngressServer;
using Xunit;

namespace Suite.Tests.Ingress
{
    /// <summary>
    /// The main program's start and a device request against the application server stand-in
    /// (stubs/IngressServer) on a free port of this machine.
    /// </summary>
    [Collection("SystemSettings")]
    public class ApplicationServerTests
    {
        /// <summary>
        /// The server gets this same string, and the first test expects it to come back unchanged
        /// from the server's answer.
        /// </summary>
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        private static Server StartServer()
        {
            // The static settings send this process's own database calls to the same database the
            // server uses, so the rows the server writes and the rows the tests read are the same.
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            // Port 0 lets the system choose a free port, and the tests then connect through
            // server.Port.
            Server server = new Server("127.0.0.1", 0, Connection, DatabaseType.MySQL);
            server.Start();
            return server;
        }

        private static void StopServer(Server server)
        {
            server.Stop();
            // Deletes the address and port rows that the first test reads back, so a later run
            // does not find a stale port.
            clsCommon.SQLUpdateCommand("DELETE FROM systemsettings WHERE Code IN ('ServerIPAddress', 'ServerPort')");
        }

        [Fact]
        public void TheStartReachesTheServerItsDatabaseAndTheLogin()
        {
            Server server = StartServer();
            string configFile = Helper.GetConfigFilePath();
            // A null value records that no config file existed, so the finally block deletes the
            // file instead of rewriting it.
            string savedConfig = File.Exists(configFile) ? File.ReadAllText(configFile) : null;
            try
            {
                // Expects a two-element array: the address, then the port as text.
                Assert.Equal(new[] { "127.0.0.1", server.Port.ToString() }, SystemSettings.GetIPAddress_ServerPortFromDataBase());
                Assert.True(Helper.IsServerEstablished("127.0.0.1", server.Port));

                // Clears both settings so that the next assertions can only pass if
                // RequestDatabaseConfig filled them from the server's reply.
                SystemSettings.ConnectionString = "";
                SystemSettings.Database = DatabaseType.None;
                Helper.RequestDatabaseConfig("127.0.0.1", server.Port.ToString());
                Assert.Equal(Connection, SystemSettings.ConnectionString);
                Assert.Equal(DatabaseType.MySQL, SystemSettings.Database);

                // Points the config file at the running server before the login-policy check,
                // which is expected to return 1 for "1".
                File.WriteAllText(configFile, "Server=127.0.0.1" + Environment.NewLine + "Port=" + server.Port + Environment.NewLine);
                Assert.Equal(1, Helper.CheckLoginPolicy("1"));
            }
            finally
            {
                if (savedConfig == null) File.Delete(configFile); else File.WriteAllText(configFile, savedConfig);
                SystemSettings.Database = DatabaseType.MySQL;
                SystemSettings.ConnectionString = Connection;
                StopServer(server);
            }
        }

        [Fact]
        public void AQueuedDeviceCommandFailsOnceTheServerIsSentItsID()
        {
            Server server = StartServer();
            // Device 987654 is used only by this test and its rows are deleted in the finally
            // block; the call returns the queued command's ID as a string.
            string id = Client.Client_RebootDevice(987654);
            try
            {
                // A newly queued command has status 1 and does not count as completed.
                Assert.Equal(1, clsSQL.ClientCmd_GetStatus(id));
                Assert.False(AppLib.lib.clsFuncs.CheckClientCommandIsCompleted(clsCommon.ToInt(id)));

                // As Main.xaml.cs logs in and MainWindow.SendCommandToServer sends on that connection.
                using (TcpClient client = new TcpClient("127.0.0.1", server.Port))
                {
                    NetworkStream stream = client.GetStream();
                    byte[] login = Encoding.ASCII.GetBytes(Client.Client_Login());
                    stream.Write(login, 0, login.Length);
                    byte[] buffer = new byte[16];
                    // The whole login answer "11" is expected to arrive in a single read of at
                    // most 16 bytes.
                    Assert.Equal("11", Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                    byte[] command = Encoding.ASCII.GetBytes(id + "\r\n");
                    stream.Write(command, 0, command.Length);
                    // Polls at most 50 times, 100 ms apart (about 5 s), and stops as soon as the
                    // status leaves 1, while the connection is still open.
                    for (int i = 0; i < 50 && clsSQL.ClientCmd_GetStatus(id) == 1; i++) Thread.Sleep(100);
                }

                Assert.Equal(-1, clsSQL.ClientCmd_GetStatus(id));
                // A command that failed with -1 still counts as completed.
                Assert.True(AppLib.lib.clsFuncs.CheckClientCommandIsCompleted(clsCommon.ToInt(id)));
            }
            finally
            {
                StopServer(server);
                clsCommon.SQLUpdateCommand("DELETE FROM clientcmd WHERE DeviceID = 987654");
            }
        }

        [Fact]
        public void TheControllerSyncsDeleteAllCommandsReachTheServerEachByItsID()
        {
            Server server = StartServer();
            // wSyncDeviceSettings.UpdateDevice_Controller_Command: each command ID and its separator, the last trimmed as UpdateDevice_Controller does
            string users = Client.Client_DelAllUserInfo(987653, ""), levels = Client.Client_DelAllAccessLevel(987653, "");
            string command = clsCommon.RemoveLastChar(users + clsConst.b4NextDevice + levels + clsConst.b4NextDevice, 1);
            try
            {
                using (TcpClient client = new TcpClient("127.0.0.1", server.Port))
                {
                    NetworkStream stream = client.GetStream();
                    byte[] login = Encoding.ASCII.GetBytes(Client.Client_Login());
                    stream.Write(login, 0, login.Length);
                    // Reads and discards the login answer so that the command is sent only after
                    // the login has been handled.
                    stream.Read(new byte[16], 0, 16);
                    byte[] bytes = Encoding.ASCII.GetBytes(command + "\r\n");
                    stream.Write(bytes, 0, bytes.Length);
                    // Waits only on the second ID, then checks that both commands were marked
                    // failed.
                    for (int i = 0; i < 50 && clsSQL.ClientCmd_GetStatus(levels) == 1; i++) Thread.Sleep(100);
                }
                Assert.Equal(-1, clsSQL.ClientCmd_GetStatus(users));
                Assert.Equal(-1, clsSQL.ClientCmd_GetStatus(levels));
            }
            finally
            {
                StopServer(server);
                clsCommon.SQLUpdateCommand("DELETE FROM clientcmd WHERE DeviceID = 987653");
            }
        }
    }
}
