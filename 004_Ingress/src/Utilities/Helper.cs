/*
 * Keeps the server address and port in a local config file, reads them back, and uses them for
 * short TCP exchanges with that server: a liveness check, a request for the database connection
 * string and type, and a multi-login policy query. Each network method resolves a non-IP host
 * through GetIpAddressByURL, sends one ASCII request built by AppLib.core.Client, reads the reply
 * in 1024-byte chunks with a 30-second read timeout, and maps the text to a result. The readers
 * find values only after SaveServerConfig has written the file; when the file is missing or
 * unreadable, ReadServerConfig returns two empty strings. RequestDatabaseConfig stores its outcome
 * in the shared AppLib.IngressLib.SystemSettings. The remaining methods map status strings to
 * messages and build small horizontal WPF StackPanels from an image, text and an optional
 * checkbox.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Windows;
using System.Runtime.CompilerServices;

namespace Ingress.Utilities
{
    partial class Helper
    {
        /// <summary>
        /// Writes a two-line file: a resource prefix plus the address, then a second prefix plus
        /// the port. Returns true on success and false after logging any exception.
        /// ReadServerConfig keeps the text between the first and second '=' on each line, so an '='
        /// inside a value would cut that value short when it is read back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SaveServerConfig(string ipValue, string sqlPort)
        {
            StreamWriter streamWriter = null;
            try
            {
                // The address line ends in a newline, so the port lands on the second line,
                // matching the order ReadServerConfig fills its array.
                string loginData = Ingressus.Properties.Strings.uCRwc1c3dnF8 + ipValue + Environment.NewLine;
                loginData = loginData + Ingressus.Properties.Strings.qnaVd1a79v87 + sqlPort;

                string filePath = GetConfigFilePath();

                // The old file is removed first, so the new file holds only these two lines.
                if (File.Exists(filePath))
                    File.Delete(filePath);

                // Creates the parent folder when it is missing, so the StreamWriter constructor
                // does not fail on a first save.
                FileInfo fileInfo = new FileInfo(filePath);
                fileInfo.Directory.Create(); // If the directory already exists, this method does nothing.
                streamWriter = new StreamWriter(filePath);
                // WriteLine adds a trailing newline after the port; ReadLine does not return an
                // extra empty line for it, so the reader still sees exactly two lines.
                streamWriter.WriteLine(loginData);
                streamWriter.Close();
                streamWriter.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                // The writer may exist but be unclosed when the exception hits, so it is closed
                // here. If the failure came after the delete, the old file is already gone and
                // false is returned with no config on disk.
                if (streamWriter != null)
                {
                    streamWriter.Close();
                    streamWriter.Dispose();
                }
                AppLib.lib.clsFuncs.WriteErrorDebugFile(Ingressus.Properties.Strings.TKZcw1c3ldj9 + Environment.NewLine + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns [address, port] as text. A missing file gives two empty strings plus a log
        /// entry, and any exception also gives two empty strings. Lines after the second are read
        /// but ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] ReadServerConfig()
        {
            FileStream fileStream = null;
            StreamReader streamReader = null;
            // The array always has length two, so callers can index [0] and [1] without a bounds
            // check. If the file has only one line, [1] stays null rather than empty.
            string[] arr = new string[2];
            try
            {
                string filePath = GetConfigFilePath();

                if (File.Exists(filePath))
                {
                    // FileShare.ReadWrite lets this read go ahead even while another handle has
                    // the file open for writing.
                    fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    streamReader = new StreamReader(fileStream);

                    string line;
                    int i = 0;

                    while ((line = streamReader.ReadLine()) != null)
                    {
                        if (i < 2)
                        {
                            // For a line such as "A=server1", the split gives ["A","server1"] and
                            // index 1 is kept. A line with no '=' makes values[1] throw, and the
                            // catch then blanks both entries.
                            string[] values = line.Split('=');
                            arr[i] = values[1];
                        }
                        // The counter keeps running past two, so extra lines are consumed without
                        // being stored.
                        i++;
                    }
                }
                else
                {
                    arr[0] = "";
                    arr[1] = "";
                    AppLib.lib.clsFuncs.WriteErrorDebugFile(Ingressus.Properties.Strings.NQ80cDy2OsH);
                }

                return arr;
            }
            catch (Exception ex)
            {
                // Both entries are blanked here, so a read that fails halfway never hands back a
                // half-filled pair.
                AppLib.lib.clsFuncs.WriteErrorDebugFile(Ingressus.Properties.Strings.Ep8yc1THB7r + Environment.NewLine + ex.ToString());
                arr[0] = "";
                arr[1] = "";
                return arr;
            }
            finally
            {
                // This runs on every path, including the returns inside try and catch. It closes
                // the reader before the underlying stream.
                if (streamReader != null)
                {
                    streamReader.Close();
                    streamReader.Dispose();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the stored address and port, converts the port with ToInt and delegates the check.
        /// Any exception on the way becomes false instead of reaching the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckServer()
        {
            try
            {
                string[] arr = ReadServerConfig();
                // ReadServerConfig always returns two elements, so this indexing cannot go out of
                // range.
                return IsServerEstablished(arr[0], AppLib.lib.clsCommon.ToInt(arr[1]));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// responsible for checking the server is established or not
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsServerEstablished(string ipValue, int port)
        {
            // The client and stream are declared outside try so that finally can close whatever
            // was opened before a failure.
            TcpClient sqlCompactClient = null;
            NetworkStream sqlStream = null;
            bool result = false;
            try
            {
                string serverIP = "";
                // A value that is not an IP literal is treated as a host name and resolved.
                // IPAddress.Parse then throws on anything it cannot read, and the catch turns that
                // into false.
                if (AppLib.lib.clsCommon.IsIP(ipValue))
                    serverIP = ipValue;
                else
                    serverIP = AppLib.lib.clsCommon.GetIpAddressByURL(ipValue);

                sqlCompactClient = new TcpClient();
                System.Net.IPEndPoint serverEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(serverIP), port);
                sqlCompactClient.Connect(serverEndPoint);

                // Get the streams 
                sqlStream = sqlCompactClient.GetStream();
                if (sqlStream != null)
                {
                    ASCIIEncoding encoder = new ASCIIEncoding();
                    // The request text comes from Client_CheckServerIsEstablish and is sent as
                    // ASCII.
                    byte[] buffer = encoder.GetBytes(AppLib.core.Client.Client_CheckServerIsEstablish());
                    sqlStream.Write(buffer, 0, buffer.Length);
                    sqlStream.Flush();
                    if (sqlStream.CanRead)
                    {
                        // Reads NetworkStream into a byte buffer.
                        byte[] sqlbytes = new byte[1024];
                        StringBuilder myCompleteMessage = new StringBuilder();

                        int sqlnumberOfBytesRead = 0;
                        // Set timeout 
                        do
                        {
                            // If the server stays silent for 30000 ms, Read throws, and the catch
                            // reports the server as not established. The same value is set again
                            // on each pass.
                            sqlStream.ReadTimeout = 30000;                       
                            // Read returns as soon as some bytes arrive, up to 1024 per call, so a
                            // longer reply is gathered over several passes.
                            sqlnumberOfBytesRead = sqlStream.Read(sqlbytes, 0, sqlbytes.Length);

                            // Read can return anything from 0 to numBytesToRead. 
                            // This method blocks until at least one byte is read.
                            myCompleteMessage.AppendFormat("{0}", System.Text.Encoding.ASCII.GetString(sqlbytes, 0, sqlnumberOfBytesRead));
                        }
                        while (sqlStream.DataAvailable);

                        // Only a reply that is exactly "0" counts as established. For example, "0"
                        // gives true, while "00", "0" followed by a newline, or an empty reply
                        // give false.
                        if (string.IsNullOrEmpty(myCompleteMessage.ToString()))
                            result = false;
                        else if (myCompleteMessage.ToString().Equals(0.ToString()))
                            result = true;
                        else
                            result = false;
                    }
                }
            }
            catch (Exception ex1)
            {
                result = false;
                // The exception text is appended directly after the resource message, with no
                // separator.
                AppLib.lib.clsFuncs.WriteErrorDebugFile(Ingressus.Properties.Strings.ypdsc1G1FX+ ex1.ToString());
            }
            finally
            {
                // Runs on success and on failure. Each object is checked for null because the
                // failure may have happened before it was created.
                if (sqlCompactClient != null)
                {
                    sqlCompactClient.Close();
                    sqlCompactClient = null;
                }
                if (sqlStream != null)
                {
                    sqlStream.Close();
                    sqlStream.Dispose();
                    sqlStream = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the stored address and port and passes the raw port text to RequestDatabaseConfig.
        /// Any exception is swallowed silently, leaving SystemSettings as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadDatabaseConfig()
        {
            try
            {
                string[] arr = ReadServerConfig();
                RequestDatabaseConfig(arr[0], arr[1]);
            }
            catch { }
        }

        /// <summary>
        /// responsible for getting the connection string and database type from the server
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RequestDatabaseConfig(string ipValue, string port)
        {
            // Fills SystemSettings.ConnectionString and SystemSettings.Database from the server's
            // reply. The method returns nothing, so callers see the outcome only through those
            // settings.
            TcpClient sqlCompactClient = null;
            NetworkStream sqlStream = null;
            try
            {
                // The parameter itself is overwritten with the resolved address when a host name
                // was given.
                if (!AppLib.lib.clsCommon.IsIP(ipValue))
                    ipValue = AppLib.lib.clsCommon.GetIpAddressByURL(ipValue);

                sqlCompactClient = new TcpClient();
                // Here the port arrives as text and is converted with ToInt, whereas
                // IsServerEstablished takes it already as an int.
                System.Net.IPEndPoint serverEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ipValue), AppLib.lib.clsCommon.ToInt(port));
                sqlCompactClient.Connect(serverEndPoint);

                // Get the streams 
                sqlStream = sqlCompactClient.GetStream();
                if (sqlStream != null)
                {
                    ASCIIEncoding encoder = new ASCIIEncoding();
                    // The request text comes from Client_RequestDBConfig and is sent as ASCII.
                    byte[] buffer = encoder.GetBytes(AppLib.core.Client.Client_RequestDBConfig());
                    sqlStream.Write(buffer, 0, buffer.Length);
                    sqlStream.Flush();
                    if (sqlStream.CanRead)
                    {
                        // Reads NetworkStream into a byte buffer.
                        byte[] sqlbytes = new byte[1024];
                        StringBuilder myCompleteMessage = new StringBuilder();

                        int sqlnumberOfBytesRead = 0;
                        // Set timeout 
                        do
                        {
                            sqlStream.ReadTimeout = 30000;                       
                            // The reply is read until it is either the code 13 or text that
                            // Decrypt turns into something non-empty. A zero-byte read, which
                            // means the peer closed the connection, ends the loop. Example: if the
                            // first chunk holds part of a payload and Decrypt of it is empty with
                            // nothing buffered, Read is called again and may block for up to 30
                            // seconds.
                            sqlnumberOfBytesRead = sqlStream.Read(sqlbytes, 0, sqlbytes.Length);

                            // Read can return anything from 0 to numBytesToRead. 
                            // This method blocks until at least one byte is read.
                            myCompleteMessage.AppendFormat("{0}", System.Text.Encoding.ASCII.GetString(sqlbytes, 0, sqlnumberOfBytesRead));
                        }
                        while (sqlnumberOfBytesRead > 0 && (sqlStream.DataAvailable || (AppLib.lib.clsCommon.ToInt(myCompleteMessage.ToString()) != 13 && AppLib.core.DatabaseManagement.Decrypt(myCompleteMessage.ToString()) == string.Empty)));

                        // A reply equal to 13 stores the text "13" as ConnectionString and sets
                        // Database to None.
                        if (AppLib.lib.clsCommon.ToInt(myCompleteMessage.ToString()) == 13)
                        {
                            AppLib.IngressLib.SystemSettings.ConnectionString = 13.ToString();
                            AppLib.IngressLib.SystemSettings.Database = AppLib.DatabaseType.None;
                        }
                        else
                        {
                            // The decrypted text is split on a resource separator: part 0 is the
                            // connection string and part 1 is a database name token. If there is
                            // only one part, ConnectionString is already assigned when spData[1]
                            // throws, and the catch leaves it in place.
                            string[] spData = AppLib.core.DatabaseManagement.Decrypt(myCompleteMessage.ToString()).Split(new string[] { Ingressus.Properties.Strings.Wntdelw1zhZ }, StringSplitOptions.None);
                            AppLib.IngressLib.SystemSettings.ConnectionString = spData[0];

                            string databaseName = spData[1];
                            // The token is matched against five resource strings. Two of them map
                            // to MSSQLServer.
                            if (databaseName == Ingressus.Properties.Strings.ZuD8bx57DKm)
                                AppLib.IngressLib.SystemSettings.Database = AppLib.DatabaseType.MSSQLServer;
                            else if (databaseName == Ingressus.Properties.Strings.dceeO9nJuddUC)
                                AppLib.IngressLib.SystemSettings.Database = AppLib.DatabaseType.MySQL;
                            else if (databaseName == Ingressus.Properties.Strings.q70z1ypoR4X)
                                AppLib.IngressLib.SystemSettings.Database = AppLib.DatabaseType.PostgreSQL;
                            else if (databaseName == Ingressus.Properties.Strings.N7ArRwzinyGVasaeOiM)
                                AppLib.IngressLib.SystemSettings.Database = AppLib.DatabaseType.Oracle;
                            else if (databaseName == Ingressus.Properties.Strings.KbYTHBh8svP)
                                AppLib.IngressLib.SystemSettings.Database = AppLib.DatabaseType.MSSQLServer;
                            else
                            {
                                // An unrecognised token clears both settings, so no connection
                                // string is left paired with an unknown type.
                                AppLib.IngressLib.SystemSettings.ConnectionString = "";
                                AppLib.IngressLib.SystemSettings.Database = AppLib.DatabaseType.None;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Only a fixed message is logged here; the exception details are not recorded.
                AppLib.lib.clsFuncs.WriteErrorDebugFile(Ingressus.Properties.Strings.Gtrpwc9LJrL);
            }
            finally
            {
                // Closes the connection on every path, whether or not the reply was parsed.
                if (sqlCompactClient != null)
                {
                    sqlCompactClient.Close();
                    sqlCompactClient = null;
                }
                if (sqlStream != null)
                {
                    sqlStream.Close();
                    sqlStream.Dispose();
                    sqlStream = null;
                }
            }
        }

        /// <summary>
        /// responsible for checking the login policy
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns>
        /// 1 = MultiLogin denied
        /// 2 = any other answer
        /// 0 = no answer or error
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CheckLoginPolicy(string sessionId)
        {
            // Unlike IsServerEstablished, this method reads the stored address and port itself
            // instead of taking them as parameters.
            TcpClient sqlCompactClient = null;
            NetworkStream sqlStream = null;
            try
            {
                string[] arr = ReadServerConfig();
                string ipValue = arr[0];
                int port = AppLib.lib.clsCommon.ToInt(arr[1]);
                string serverIP = "";
                // A host name is resolved in the same way as in IsServerEstablished. Any failure
                // to resolve or parse ends in the catch and yields 0.
                if (AppLib.lib.clsCommon.IsIP(ipValue))
                    serverIP = ipValue;
                else
                    serverIP = AppLib.lib.clsCommon.GetIpAddressByURL(ipValue);

                sqlCompactClient = new TcpClient();
                System.Net.IPEndPoint serverEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(serverIP), port);
                sqlCompactClient.Connect(serverEndPoint);

                sqlStream = sqlCompactClient.GetStream();

                if (sqlStream != null)
                {
                    ASCIIEncoding encoder = new ASCIIEncoding();
                    // The session id is built into the request by Client_CheckMultiLogin.
                    byte[] buffer = encoder.GetBytes(AppLib.core.Client.Client_CheckMultiLogin(sessionId));

                    sqlStream.Write(buffer, 0, buffer.Length);
                    sqlStream.Flush();
                    if (sqlStream.CanRead)
                    {
                        // Reads NetworkStream into a byte buffer.
                        byte[] sqlbytes = new byte[1024];
                        StringBuilder myCompleteMessage = new StringBuilder();

                        int sqlnumberOfBytesRead = 0;
                        // Set timeout 
                        do
                        {
                            // The 30-second timeout applies to each Read, so a silent server makes
                            // Read throw and the method returns 0.
                            sqlStream.ReadTimeout = 30000;                       
                            sqlnumberOfBytesRead = sqlStream.Read(sqlbytes, 0, sqlbytes.Length);

                            // Read can return anything from 0 to numBytesToRead. 
                            // This method blocks until at least one byte is read.
                            myCompleteMessage.AppendFormat("{0}", System.Text.Encoding.ASCII.GetString(sqlbytes, 0, sqlnumberOfBytesRead));
                        }
                        while (sqlStream.DataAvailable);

                        // After ToInt, a reply of 11 gives 1 and any other non-error reply gives
                        // 2. For example, "11" gives 1, while "12" or an empty reply give 2. The
                        // finally block still closes the connection after these returns.
                        if (!string.IsNullOrEmpty(myCompleteMessage.ToString()) && AppLib.lib.clsCommon.ToInt(myCompleteMessage.ToString()) == 11)
                            return 1;
                        else
                            return 2;
                    }
                }
            }
            catch (Exception ex1)
            {
                // A logged exception falls through to the final return of 0.
                AppLib.lib.clsFuncs.WriteErrorDebugFile(Ingressus.Properties.Strings.kXDWc1nVQ65+ ex1.ToString());
            }
            finally
            {
                if (sqlCompactClient != null)
                {
                    sqlCompactClient.Close();
                    sqlCompactClient = null;
                }
                if (sqlStream != null)
                {
                    sqlStream.Close();
                    sqlStream.Dispose();
                    sqlStream = null;
                }
            }

            // Reached after an exception, or when the stream is null or cannot be read.
            return 0;
        }

        /// <summary>
        /// Checks only that the file exists, not what it contains. A missing file is logged, and an
        /// exception from GetConfigFilePath or File.Exists is logged and gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ServerConfigExists()
        {
            try
            {
                if (File.Exists(GetConfigFilePath()))
                {
                    return true;
                }
                else
                {
                    AppLib.lib.clsFuncs.WriteErrorDebugFile(Ingressus.Properties.Strings.fogzc1984CB);
                    return false;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorDebugFile(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Resolves the stored address and reports whether it points at this machine. Any exception
        /// gives false, including a lookup failure or GetCurrentPCIPAddress returning fewer than
        /// two entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLocalServer()
        {
            string ipValue = string.Empty;
            int port = 0;
            try
            {
                string[] arr = ReadServerConfig();
                ipValue = arr[0];
                port = AppLib.lib.clsCommon.ToInt(arr[1]);
                if (!AppLib.lib.clsCommon.IsIP(ipValue))
                    ipValue = AppLib.lib.clsCommon.GetIpAddressByURL(ipValue);

                string[] thisIPaddress = AppLib.lib.clsFuncs.GetCurrentPCIPAddress();
                // Four matches are tried in order: the first resource literal, the second literal
                // compared against the upper-cased value, and the first two addresses returned for
                // this PC.
                if (ipValue.Equals(Ingressus.Properties.Strings.VWYUc1PNEP3) || ipValue.ToUpper().Equals(Ingressus.Properties.Strings.cO5tc138oVn) || ipValue.Equals(thisIPaddress[0]) || ipValue.Equals(thisIPaddress[1]))
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Maps six status strings to resource messages with exact, case-sensitive comparison. The
        /// first match wins. Null or any unlisted value gives string.Empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHttpStatusMessage(string httpStatus)
        {
            if (httpStatus == Ingressus.Properties.Strings.Ecddp1zM9Kf)
                return Ingressus.Properties.Strings.p6eXp1tymsQ;
            if (httpStatus == Ingressus.Properties.Strings.BBQwax5veB0)
                return Ingressus.Properties.Strings.oNvip18SO4V;
            if (httpStatus == Ingressus.Properties.Strings.oHWFS1jXl5A)
                return Ingressus.Properties.Strings.UkrtL1VLWKn;
            if (httpStatus == Ingressus.Properties.Strings.AMxQK1vUv7P)
                return Ingressus.Properties.Strings.jSco71bLhgr;
            if (httpStatus == Ingressus.Properties.Strings.z5REL1iuH4l)
                return Ingressus.Properties.Strings.MBMal18qQ0l;
            if (httpStatus == Ingressus.Properties.Strings.IvUbL5BrkW)
                return Ingressus.Properties.Strings.Khtpl11fOYn;
            return string.Empty;
        }

        /// <summary>
        /// will generate stack panel with image and text
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.StackPanel CreateTextPanel(string linkImg, string content)
        {
            // Builds a 25-pixel-high horizontal row with a 15x15 image, a visible TextBlock and a
            // collapsed TextBox, both holding the same text. Each child gets a name from
            // resources.
            System.Windows.Controls.StackPanel sp = new System.Windows.Controls.StackPanel();
            sp.Name = Ingressus.Properties.Strings.tquNj1t8B5c;
            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
            sp.Height = 25;

            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Name = Ingressus.Properties.Strings.COVud2036nn;
            img.Margin = new System.Windows.Thickness(5, 0, 0, 0);
            img.Width = 15;
            img.Height = 15;
            img.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            // new Uri needs an absolute URI. A relative path throws, and because there is no catch
            // here the exception reaches the caller.
            img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(linkImg));

            System.Windows.Controls.TextBox tb1 = new System.Windows.Controls.TextBox();
            tb1.Name = Ingressus.Properties.Strings.iW0kzsJhk9d;
            tb1.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            tb1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tb1.Background = null;
            // Turning off hit testing lets mouse input pass through to the row, so the text cannot
            // be selected or edited.
            tb1.IsHitTestVisible = false;
            tb1.BorderThickness = new System.Windows.Thickness(0);
            tb1.Text = content;
            // Collapsed takes no layout space, so at first only the TextBlock shows. Toggling the
            // two visibilities swaps between them.
            tb1.Visibility = System.Windows.Visibility.Collapsed;
            


            System.Windows.Controls.TextBlock tb = new System.Windows.Controls.TextBlock();
            tb.Name = Ingressus.Properties.Strings.LNSeu2058Di;
            tb.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tb.Background = null;
            tb.IsHitTestVisible = false;
            tb.Text = content;
            tb.Visibility = System.Windows.Visibility.Visible;

            sp.Children.Add(img);
            sp.Children.Add(tb);
            // Children are added in the order image, TextBlock, TextBox, and that order sets their
            // left-to-right placement.
            sp.Children.Add(tb1);

            return sp;
        }

        /// <summary>
        /// will generate stack panel along with checkbox 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.StackPanel CreateCheckedPanel(string linkImg, string content, bool isChecBoxExist, bool isCheckBoxEnabled, bool isChecked)
        {
            // Builds the same image-and-text row as CreateImagePanel, with an optional checkbox in
            // front whose initial checked and enabled states come from the caller.
            System.Windows.Controls.StackPanel sp = new System.Windows.Controls.StackPanel();
            sp.Name = Ingressus.Properties.Strings.ICpfi1rXMXT;
            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
            sp.Height = 25;
    
            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Name = Ingressus.Properties.Strings.Feirz1kLR6b;
            img.Margin = new System.Windows.Thickness(5, 0, 0, 0);
            img.Width = 15;
            img.Height = 15;
            img.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(linkImg));

            System.Windows.Controls.TextBlock tb = new System.Windows.Controls.TextBlock();
            tb.Name = Ingressus.Properties.Strings.ICal1pCuOxY;
            tb.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tb.Background = null;
            tb.IsHitTestVisible = false;
            tb.Text = content;

            // When the flag is set, the checkbox is added before the image, so the order becomes
            // checkbox, image, text. Without it, the row is image then text.
            if (isChecBoxExist)
            {
                System.Windows.Controls.CheckBox chk = new System.Windows.Controls.CheckBox();
                chk.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                chk.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                chk.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                chk.Name = Ingressus.Properties.Strings.JUF6E1WPmYf;
                chk.IsChecked = isChecked;
                chk.IsEnabled = isCheckBoxEnabled;

                sp.Children.Add(chk);
            }

            sp.Children.Add(img);
            sp.Children.Add(tb);

            return sp;
        }

        /// <summary>
        /// Builds a 25-pixel-high row with a 15x15 image followed by a TextBlock. It is the same as
        /// CreateTextPanel but without the hidden TextBox.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.StackPanel CreateImagePanel(string linkImg, string content)
        {
            System.Windows.Controls.StackPanel sp = new System.Windows.Controls.StackPanel();
            sp.Name = Ingressus.Properties.Strings.mlbwu1fDbY7;
            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
            sp.Height = 25;

            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Name = Ingressus.Properties.Strings.pCbRH1AO7jp;
            img.Margin = new System.Windows.Thickness(5, 0, 0, 0);
            img.Width = 15;
            img.Height = 15;
            img.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(linkImg));

            System.Windows.Controls.TextBlock tb = new System.Windows.Controls.TextBlock();
            tb.Name = Ingressus.Properties.Strings.OsIRV1dyFNX;
            tb.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tb.Background = null;
            tb.IsHitTestVisible = false;
            tb.Text = content;
            
            sp.Children.Add(img);
            sp.Children.Add(tb);

            return sp;
        }

        /// <summary>
        /// Same layout as CreateCheckedPanel, except that the optional checkbox always starts
        /// unchecked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.StackPanel CreateCheckBoxPanel(string linkImg, string content, bool isChecBoxExist, bool isCheckBoxEnabled)
        {
            System.Windows.Controls.StackPanel sp = new System.Windows.Controls.StackPanel();
            sp.Name = Ingressus.Properties.Strings.ipVRr1Dcrw7;
            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
            sp.Height = 25;

            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Name = Ingressus.Properties.Strings.ovrEn1e44ng;
            img.Margin = new System.Windows.Thickness(5, 0, 0, 0);
            img.Width = 15;
            img.Height = 15;
            img.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(linkImg));

            System.Windows.Controls.TextBlock tb = new System.Windows.Controls.TextBlock();
            tb.Name = Ingressus.Properties.Strings.ZFYwA1ju0lS;
            tb.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tb.Background = null;
            tb.IsHitTestVisible = false;
            tb.Text = content;

            if (isChecBoxExist)
            {
                System.Windows.Controls.CheckBox chk = new System.Windows.Controls.CheckBox();
                chk.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                chk.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                chk.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                chk.Name = Ingressus.Properties.Strings.ahsCY1NepRM;
                // The initial state is fixed to unchecked; only the enabled state is taken from
                // the caller.
                chk.IsChecked = false;
                chk.IsEnabled = isCheckBoxEnabled;

                sp.Children.Add(chk);
            }

            sp.Children.Add(img);
            sp.Children.Add(tb);

            return sp;
        }

        /// <summary>
        /// Same as CreateCheckBoxPanel, with one more flag that controls whether the checkbox
        /// receives mouse input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.StackPanel CreateHitTestCheckBoxPanel(string linkImg, string content, bool isChecBoxExist, bool isCheckBoxEnabled, bool isCheckBoxHitable)
        {
            System.Windows.Controls.StackPanel sp = new System.Windows.Controls.StackPanel();
            sp.Name = Ingressus.Properties.Strings.zX7H417ksRW;
            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
            sp.Height = 25;
    
            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Name = Ingressus.Properties.Strings.AdCUU1VeLed;
            img.Margin = new System.Windows.Thickness(5, 0, 0, 0);
            img.Width = 15;
            img.Height = 15;
            img.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(linkImg));

            System.Windows.Controls.TextBlock tb = new System.Windows.Controls.TextBlock();
            tb.Name = Ingressus.Properties.Strings.vbISU1YFO0q;
            tb.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tb.Background = null;
            tb.IsHitTestVisible = false;
            tb.Text = content;

            if (isChecBoxExist)
            {
                System.Windows.Controls.CheckBox chk = new System.Windows.Controls.CheckBox();
                chk.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                chk.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                chk.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                chk.Name = Ingressus.Properties.Strings.EeKad1QGHDn;
                chk.IsChecked = false;
                chk.IsEnabled = isCheckBoxEnabled;
                // With hit testing off, the checkbox is still drawn normally but ignores clicks.
                // IsEnabled, by contrast, greys it out.
                chk.IsHitTestVisible = isCheckBoxHitable;

                sp.Children.Add(chk);
            }

            sp.Children.Add(img);
            sp.Children.Add(tb);

            return sp;
        }

        /// <summary>
        /// Same as CreateCheckBoxPanel, but the optional checkbox starts unchecked and calls the
        /// caller's handler on each click.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.StackPanel CreateClickableCheckBoxPanel(string linkImg, string content, bool isChecBoxExist, bool isCheckBoxEnabled, RoutedEventHandler handlerCheckbox)
        {
            System.Windows.Controls.StackPanel sp = new System.Windows.Controls.StackPanel();
            sp.Name = Ingressus.Properties.Strings.jY6U51s1y9q;
            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
            sp.Height = 25;

            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Name = Ingressus.Properties.Strings.oqP9A1hmgEc;
            img.Margin = new System.Windows.Thickness(5, 0, 0, 0);
            img.Width = 15;
            img.Height = 15;
            img.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(linkImg));

            System.Windows.Controls.TextBlock tb = new System.Windows.Controls.TextBlock();
            tb.Name = Ingressus.Properties.Strings.cgWrw13tGj6;
            tb.Margin = new System.Windows.Thickness(5, 0, 5, 0);
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tb.Background = null;
            tb.IsHitTestVisible = false;
            tb.Text = content;               

            if (isChecBoxExist)
            {
                System.Windows.Controls.CheckBox chk = new System.Windows.Controls.CheckBox();               
                chk.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                chk.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                chk.Margin = new System.Windows.Thickness(5, 0, 0, 0);
                chk.Name = Ingressus.Properties.Strings.LkWuc1lfRP0;
                chk.IsChecked = false;
                chk.IsEnabled = isCheckBoxEnabled;
                // The handler is attached through its Invoke method, so it runs on every Click
                // with the checkbox as sender. It is subscribed only when the checkbox is created.
                chk.Click += handlerCheckbox.Invoke;

                sp.Children.Add(chk);
            }

            // The image and text are appended after any checkbox, so the checkbox, when present,
            // sits at the left edge.
            sp.Children.Add(img);
            sp.Children.Add(tb);

            return sp;
        }

    }
}
