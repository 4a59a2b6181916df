using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.core
{
    /// <summary>
    /// Backup and restore of a MySQL (MariaDB) database through its own command-line tools:
    /// mysqldump writes the backup "&lt;name&gt;.sql", the mysql client runs a backup file back in.
    /// The server, database, user and port come from SystemSettings.ConnectionString.
    /// </summary>
    public class DatabaseCmd
    {
        /// <summary>Cleared to stop the running tool.</summary>
        public bool Progress { get; set; } = true;

        /// <summary>
        /// Dumps the database to folder\fileName.sql. The push-device (ADMS) tables live in the
        /// same database, so the dump holds them whether isBackupAwdms is set or not.
        /// </summary>
        public void BackupDatabase(BackgroundWorker worker, string folder, string fileName, bool isBackupAwdms, List<KeyValuePair<string, string>> selectedTables)
        {
            Directory.CreateDirectory(folder);
            string[] db = DatabaseManagement.MYSQL_SplitConnectionStringDetails(SystemSettings.ConnectionString);
            Run(worker, "mysqldump", ConnectionArguments(db) + " --single-transaction --routines --result-file=" + Quote(Path.Combine(folder, fileName + ".sql")) + " " + Quote(db[1]), db[3], null);
        }

        /// <summary>Runs the statements of a backup file into the database.</summary>
        public void RestoreDatabase(BackgroundWorker worker, string file, bool isMainFile)
        {
            string[] db = DatabaseManagement.MYSQL_SplitConnectionStringDetails(SystemSettings.ConnectionString);
            Run(worker, "mysql", ConnectionArguments(db) + " " + Quote(db[1]), db[3], file);
        }

        /// <summary>
        /// Dumps the database to folder\fileName.sql and sends the file to the cloud service of
        /// the login row (its URL, else its host), signed in with the row's user and password.
        /// </summary>
        public async Task UploadDatabasePowerBI(BackgroundWorker worker, string folder, string fileName, DataRow login)
        {
            BackupDatabase(worker, folder, fileName, false, null);
            string file = Path.Combine(folder, fileName + ".sql");
            if (!Progress || !File.Exists(file)) return;

            string url = login["URL"].ToString();
            if (string.IsNullOrEmpty(url)) url = "https://" + login["Domain_Hostname"];
            using (HttpClient client = new HttpClient())
            using (MultipartFormDataContent content = new MultipartFormDataContent())
            using (FileStream stream = File.OpenRead(file))
            {
                string user = login["username"].ToString() + ":" + login["password"].ToString();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(user)));
                content.Add(new StreamContent(stream), "file", Path.GetFileName(file));
                using (HttpResponseMessage response = await client.PostAsync(url, content).ConfigureAwait(false))
                    response.EnsureSuccessStatusCode();
            }
        }

        /// <summary>The full path of a MySQL tool (mysqldump, mysql) on the PATH or in a MySQL or MariaDB install folder; null when none is found.</summary>
        public static string FindTool(string name)
        {
            string exe = Environment.OSVersion.Platform == PlatformID.Win32NT ? name + ".exe" : name;
            IEnumerable<string> folders = (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator);
            foreach (string programs in new[] { Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) })
            {
                foreach (string vendor in new[] { "MySQL", "MariaDB" })
                {
                    string root = string.IsNullOrEmpty(programs) ? string.Empty : Path.Combine(programs, vendor);
                    if (Directory.Exists(root))
                        folders = folders.Concat(Directory.GetDirectories(root).Select(d => Path.Combine(d, "bin")));
                }
            }
            return folders.Where(f => f.Length > 0).Select(f => Path.Combine(f.Trim('"'), exe)).FirstOrDefault(File.Exists);
        }

        private static string ConnectionArguments(string[] db)
        {
            string args = "--host=" + Quote(db[0]) + " --user=" + Quote(db[2]);
            if (db[4].Length > 0) args += " --port=" + db[4];
            return args;
        }

        private static string Quote(string value)
        {
            return "\"" + value.Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Runs a tool with the password in MYSQL_PWD (not on its command line), feeding it the
        /// input file if one is given, and kills it when Progress is cleared or the worker is
        /// cancelled. A tool that ends with an error throws, with what it wrote to its error
        /// output.
        /// </summary>
        private void Run(BackgroundWorker worker, string tool, string arguments, string password, string inputFile)
        {
            string path = FindTool(tool) ?? throw new FileNotFoundException(tool + " was not found.", tool);
            ProcessStartInfo start = new ProcessStartInfo(path, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardInput = inputFile != null,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MYSQL_PWD"] = password;
            using (Process process = Process.Start(start))
            {
                Task<string> errors = process.StandardError.ReadToEndAsync();
                Task input = Task.CompletedTask;
                if (inputFile != null)
                {
                    input = Task.Run(() =>
                    {
                        using (StreamReader reader = new StreamReader(inputFile))
                        {
                            try { reader.BaseStream.CopyTo(process.StandardInput.BaseStream); }
                            catch (IOException) { }
                            finally { try { process.StandardInput.Close(); } catch (IOException) { } }
                        }
                    });
                }
                while (!process.WaitForExit(200))
                {
                    if (!Progress || (worker != null && worker.CancellationPending))
                    {
                        try { process.Kill(); } catch (InvalidOperationException) { }
                        process.WaitForExit();
                        return;
                    }
                }
                input.Wait();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(tool + " failed: " + errors.Result);
            }
        }
    }
}
