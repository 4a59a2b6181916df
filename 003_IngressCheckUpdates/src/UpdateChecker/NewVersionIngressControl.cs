/*
 * Holds the static configuration and helper routines for an update checker. ConfigurePaths picks
 * the install folder from the running assembly's name and, in one branch, rewrites URLs and names
 * held as static fields in Settings. The path and version-info helpers read InstallFolder, so
 * ConfigurePaths must run before them. The remaining helpers write timestamped log files, look for
 * a running process by name, decrypt Base64 strings with a fixed passphrase, and compare dotted
 * version strings part by part.
 */
using System;
using System.Linq;
using System.ServiceProcess;

namespace UpdateChecker
{
    /// <summary>
    /// Stateless static helpers; every member reads or writes the shared Settings fields or the
    /// fixed decryption inputs below.
    /// </summary>
    sealed class UpdateHelper
    {
        internal readonly static String DecryptionPassphrase = "CDE44A18-3EDA-4AF2-BD5C-2507D0DAEA73";
        /// <summary>
        /// The salt is the ASCII digits of the passphrase length, so for a 36-character passphrase
        /// it is the two bytes of "36".
        /// </summary>
        internal readonly static byte[] DecryptionSalt = System.Text.Encoding.ASCII.GetBytes(DecryptionPassphrase.Length.ToString());


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SaveLogFile(string message)
        {//SaveLogFile
            try
            {
                // The "hh" pattern is a 12-hour clock with no AM/PM marker, so times twelve hours
                // apart produce the same name.
                String timeStamp = DateTime.Now.ToString("dd-MM-yy hh-mm-ss");
                // Logs go to an UPDATE_LOGS folder under the executable's startup directory, one
                // file per call.
                String file = System.Windows.Forms.Application.StartupPath + "\\UPDATE_LOGS\\" + timeStamp + ".txt";
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);
                // Creating an existing directory does nothing, so this is needed only on the first
                // log.
                fileInfo.Directory.Create();
                // This StreamWriter constructor overwrites an existing file, so a second message
                // with the same timestamp replaces the first.
                using (System.IO.StreamWriter logFile = new System.IO.StreamWriter(file))
                {
                    logFile.WriteLine(message);
                    logFile.Close();
                }
            }
            catch
            {
            }
        }//end SaveLogFile 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDataFilePath()
        {//GetDataFilePath
            // Ends with a separator so callers can append a file name directly; InstallFolder must
            // already be set by ConfigurePaths.
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\" + AppSettings.Settings.InstallFolder + "\\";
        }//end GetDataFilePath 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetBackupFilePath()
        {//GetBackupFilePath
            // Unlike GetDataFilePath, this appends "3" to the folder name and adds no trailing
            // separator.
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\" + AppSettings.Settings.InstallFolder + "3";
        }//end GetBackupFilePath 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ConfigurePaths()
        {//ConfigurePaths
            try
            {
                // An assembly name containing "4" gets the plain folder and keeps every URL and
                // name unchanged.
                if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Name.Contains("4"))
                {
                    AppSettings.Settings.InstallFolder = "INGRESS";
                    return;
                }
                // From here on, each Replace throws if its setting is null, and the empty catch
                // then skips all later assignments.
                AppSettings.Settings.InstallFolder = "INGRESS4";

                // Each URL has every "AnalyticsShell" replaced by a backslash followed by
                // "Analytics Shell".
                AppSettings.Settings.PrimaryUrl = ExpandAnalyticsShellMarker(AppSettings.Settings.PrimaryUrl);
                AppSettings.Settings.SecondaryUrl = ExpandAnalyticsShellMarker(AppSettings.Settings.SecondaryUrl);
                AppSettings.Settings.TertiaryUrl = ExpandAnalyticsShellMarker(AppSettings.Settings.TertiaryUrl);
                AppSettings.Settings.FallbackUrl = ExpandAnalyticsShellMarker(AppSettings.Settings.FallbackUrl);

                // Strips every "PROD" and uppercases, so "xPRODy" becomes "XY"; the display and
                // file names below are stripped but keep their case.
                AppSettings.Settings.ServerName = RemoveProdMarker(AppSettings.Settings.ServerName).ToUpper();
                AppSettings.Settings.AccountName = RemoveProdMarker(AppSettings.Settings.AccountName).ToUpper();
                AppSettings.Settings.AppDisplayName = RemoveProdMarker(AppSettings.Settings.AppDisplayName);
                AppSettings.Settings.ManifestFileName = RemoveProdMarker(AppSettings.Settings.ManifestFileName);
                AppSettings.Settings.ConfigFileName = RemoveProdMarker(AppSettings.Settings.ConfigFileName);
                AppSettings.Settings.LauncherFileName = RemoveProdMarker(AppSettings.Settings.LauncherFileName);
                AppSettings.Settings.SetupFileName = RemoveProdMarker(AppSettings.Settings.SetupFileName);
            }
            catch
            {
            }
        }//end ConfigurePaths 


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected static string RemoveProdMarker(string value)
        {//RemoveProdMarker
            // Removes every occurrence, not only a prefix, and matches case-sensitively.
            return value.Replace("PROD", "");
        }//end RemoveProdMarker 


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected static string ExpandAnalyticsShellMarker(string value)
        {//ExpandAnalyticsShellMarker
            return value.Replace("AnalyticsShell", "\\Analytics Shell");
        }//end ExpandAnalyticsShellMarker 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetVersionInfo()
        {//GetVersionInfo
            // Combines a fixed label, InstallFolder and the executing assembly's four-part
            // version.
            return "Advanced Installer, " + AppSettings.Settings.InstallFolder + " Update, version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }//end GetVersionInfo 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsProcessRunning(string processName)
        {//IsProcessRunning
            foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcesses())
            {
                // ProcessName carries no ".exe" extension, so the caller must pass the bare name;
                // the match ignores case.
                if (process.ProcessName.Equals(processName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }//end IsProcessRunning 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string DecryptString(string cipherText)
        {//DecryptString
            using (System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged())
            {
                // Input must be valid Base64, otherwise FormatException reaches the caller, since
                // no handler is present.
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                using (System.Security.Cryptography.PasswordDeriveBytes keyDerivation = new System.Security.Cryptography.PasswordDeriveBytes(DecryptionPassphrase, DecryptionSalt))
                {
                    // Key and IV come from one derivation stream, so the 32 key bytes must be
                    // taken before the 16 IV bytes; swapping the calls changes both.
                    using (System.Security.Cryptography.ICryptoTransform decryptor = rijndael.CreateDecryptor(keyDerivation.GetBytes(32), keyDerivation.GetBytes(16)))
                    {
                        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(cipherBytes))
                        {
                            using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
                            {
                                // Plaintext is never longer than the padded ciphertext, so a
                                // buffer of the cipher length fits it.
                                byte[] plainBytes = new byte[cipherBytes.Length];
                                int bytesRead = cryptoStream.Read(plainBytes, 0, plainBytes.Length);
                                // Decodes as UTF-16, so only text encrypted from UTF-16 bytes
                                // comes back intact.
                                return System.Text.Encoding.Unicode.GetString(plainBytes, 0, bytesRead);
                            }
                        }
                    }
                }
            }
        }//end DecryptString 


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsVersionOlder(string currentVersion, string latestVersion)
        {//IsVersionOlder               vertion check
            try
            {
                // Trim drops a leading or trailing 'v' before splitting, so "v1.2" yields parts
                // "1" and "2".
                String[] currentParts = currentVersion.Trim(new char[] { 'v' }).Split('.');
                String[] latestParts = latestVersion.Trim(new char[] { 'v' }).Split('.');
                for (int i = 0; i < Math.Min(4, Math.Max(currentParts.Length, latestParts.Length)); i++)
                {
                    int currentNumber = i < currentParts.Length ? ParseIntOrZero(currentParts[i]) : 0;
                    int latestNumber = i < latestParts.Length ? ParseIntOrZero(latestParts[i]) : 0;
                    if (currentNumber != latestNumber)
                        return currentNumber < latestNumber;
                }



                // Equal versions, including differences only after the fourth part, mean "not
                // older".
                return false;
            }
            catch
            {
                // Any exception, such as a null argument, is treated as the current version being
                // older.
                return true;  
            }

        }//end IsVersionOlder 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected static int VersionToNumber(string[] parts)
        {//VersionToNumber
            int result = 0;
            if (parts.Length >= 1)
            {
                result += ParseIntOrZero(parts[0]) * 1000000;
            }
            if (parts.Length >= 2)
            {
                result += ParseIntOrZero(parts[1]) * 10000;
            }
            if (parts.Length >= 3)
            {
                result += ParseIntOrZero(parts[2]) * 100;
            }
            if (parts.Length >= 4)
            {
                result += ParseIntOrZero(parts[3]);
            }
            return result;
        }//end VersionToNumber 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int ParseIntOrZero(string text)
        {//ParseIntOrZero
            try
            {
                int value = 0;
                // TryParse sets value to 0 on failure, so null, empty or non-numeric text yields
                // 0.
                int.TryParse(text, out value); 
                return value;
            }
            catch
            {
                return 0;
            }
        }//end ParseIntOrZero 

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateHelper" /> class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UpdateHelper()
        {//UpdateHelper
        }//end UpdateHelper 
    }
}

namespace AppSettings
{
    /// <summary>
    /// Static fields shared by every caller; ConfigurePaths reads and rewrites several of them in
    /// place.
    /// </summary>
    sealed class Settings
    {
        /// <summary>
        /// Read by GetDataFilePath, GetBackupFilePath and GetVersionInfo.
        /// </summary>
        public static String InstallFolder;
        /// <summary>
        /// Stored URLs may contain an "AnalyticsShell" marker that ConfigurePaths expands.
        /// </summary>
        public static String PrimaryUrl;
        public static String SecondaryUrl;
        public static String TertiaryUrl, FallbackUrl;
        public static String ExtraSettingA;
        public static String ExtraSettingB, ExtraSettingC;
        /// <summary>
        /// Account and server names are uppercased by ConfigurePaths after their "PROD" markers are
        /// removed.
        /// </summary>
        public static String AccountName;
        public static String ServerName;
        public static String ExtraSettingD;
        public static String ExtraSettingE;
        public static String ExtraSettingF;
        public static String AppDisplayName;
        public static String ExtraSettingG;
        public static String ExtraSettingH;
        public static String ExtraSettingI;
        /// <summary>
        /// File names have "PROD" removed by ConfigurePaths but keep their case.
        /// </summary>
        public static String ManifestFileName;
        public static String ExtraSettingJ;
        public static String ConfigFileName;
        public static String LauncherFileName;
        public static String ExtraSettingK;
        public static String ExtraSettingL, ExtraSettingM;
        public static String ExtraSettingN;
        public static String ExtraSettingO;
        public static String ExtraSettingP;
        public static String ExtraSettingQ, ExtraSettingR;
        public static String ExtraSettingS, ExtraSettingT, SetupFileName;

        /// <summary>
        /// Never needed for the static fields; the constructor holds no logic.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Settings()
        {
        }
    }
}
