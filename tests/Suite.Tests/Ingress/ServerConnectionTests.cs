/*
 * Tests Helper's connection check and its database-settings request against a TcpListener on
 * loopback. The listener accepts one client, reads one request, sends a fixed answer and then
 * waits until the client closes. Every listener is bound to port 0 and stopped in a finally block.
 * The test that changes the static settings saves them first and restores them afterwards.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using AppLib.IngressLib;
using Ingress.Utilities;
using Xunit;

namespace Suite.Tests.Ingress
{
    /// <summary>
    /// The start's talk with the application server (Utilities.Helper): a stand-in server on this
    /// machine reads one request and gives one answer.
    /// </summary>
    [Collection("SystemSettings")]
    public class ServerConnectionTests
    {
        /// <summary>
        /// Runs on a pool thread because AcceptTcpClient blocks until Helper connects. The task
        /// returns the text of the first read, at most 1024 bytes.
        /// </summary>
        private static Task<string> Serve(TcpListener listener, string answer)
        {
            return Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    byte[] buffer = new byte[1024];
                    string request = Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                    byte[] reply = Encoding.ASCII.GetBytes(answer);
                    stream.Write(reply, 0, reply.Length);
                    stream.Flush();
                    stream.Read(buffer, 0, buffer.Length); // until the program closes the connection
                    return request;
                }
            });
        }

        private static bool Established(string answer)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                Task<string> server = Serve(listener, answer);
                // Helper connects from this thread while Serve answers on the other.
                bool result = Helper.IsServerEstablished("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                // Result blocks until Serve returns, which happens only after Helper has closed
                // the connection. The non-empty request shows that Helper sent something.
                Assert.False(string.IsNullOrEmpty(server.Result));
                return result;
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void The_server_is_established_only_when_it_answers_0()
        {
            // An answer of "0" counts as established and "1" does not.
            Assert.True(Established("0"));
            Assert.False(Established("1"));
        }

        [Fact]
        public void No_server_answering_means_not_established()
        {
            // Takes a port that was free a moment ago and closes it, so the connection is refused;
            // the check must return false rather than throw.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Assert.False(Helper.IsServerEstablished("127.0.0.1", port));
        }

        [Fact]
        public void A_server_without_a_database_gives_the_connection_string_13()
        {
            // The settings are static and shared, so they are saved here and restored in the
            // finally block.
            string connectionString = SystemSettings.ConnectionString;
            AppLib.DatabaseType database = SystemSettings.Database;
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                Task<string> server = Serve(listener, "13");
                Helper.RequestDatabaseConfig("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
                // Waits for Serve to finish so that the exchange is complete before the settings
                // are checked.
                server.Wait();

                // The answer is stored verbatim as the connection string, and the database type
                // becomes None.
                Assert.Equal("13", SystemSettings.ConnectionString);
                Assert.Equal(AppLib.DatabaseType.None, SystemSettings.Database);
            }
            finally
            {
                listener.Stop();
                SystemSettings.ConnectionString = connectionString;
                SystemSettings.Database = database;
            }
        }
    }
}
