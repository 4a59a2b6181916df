using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using AppLib.Data.model;
using Microsoft.Win32;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The system ODBC data sources of this machine (name, driver, user and server or file
        /// from their registry entries); empty where there are none.
        /// </summary>
        public static List<objODBCdataSource> GetSystemDriverList()
        {
            List<objODBCdataSource> list = new List<objODBCdataSource>();
            try
            {
                using (RegistryKey sources = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources"))
                {
                    if (sources == null) return list;
                    foreach (string name in sources.GetValueNames())
                    {
                        using (RegistryKey dsn = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\" + name))
                        {
                            list.Add(new objODBCdataSource
                            {
                                DSNname = name,
                                Driver = Convert.ToString(sources.GetValue(name)),
                                Username = Convert.ToString(dsn?.GetValue("UID") ?? string.Empty),
                                Server = Convert.ToString(dsn?.GetValue("Server") ?? dsn?.GetValue("DBQ") ?? string.Empty)
                            });
                        }
                    }
                }
            }
            catch (Exception) { }
            return list;
        }

        /// <summary>True when a MySQL or MariaDB server is installed as a service on this machine.</summary>
        public static bool IsMySQLInstalled()
        {
            try
            {
                return System.ServiceProcess.ServiceController.GetServices()
                    .Any(s => s.ServiceName.StartsWith("MySQL", StringComparison.OrdinalIgnoreCase) || s.ServiceName.StartsWith("MariaDB", StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>An image as Base64 JPEG text of the given quality (0-100).</summary>
        public static string ReturnSaveJpeg(Image image, long quality)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, JpegCodec(), JpegQuality(quality));
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>Saves an image as a JPEG file of the given quality (0-100).</summary>
        public static void SaveJpg(Image image, string fileName, long quality)
        {
            image.Save(fileName, JpegCodec(), JpegQuality(quality));
        }

        private static ImageCodecInfo JpegCodec()
        {
            return ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
        }

        private static EncoderParameters JpegQuality(long quality)
        {
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, Math.Max(0L, Math.Min(100L, quality)));
            return parameters;
        }

        /// <summary>True for the rows at which a long loop shows its progress: about every hundredth, and the last.</summary>
        public static bool CalculateNeedToDisplay(int current, int total)
        {
            int step = Math.Max(1, total / 100);
            return current >= total || current % step == 0;
        }
    }
}
