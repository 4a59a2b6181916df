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

        // The export file types that the save dialogs offer, as "Name (*.ext)" and its pattern.
        private static readonly string[][] ExportFilters =
        {
            new[] { "Excel Workbook (*.xlsx)", "*.xlsx" }, new[] { "Excel 97-2003 (*.xls)", "*.xls" }, new[] { "PDF (*.pdf)", "*.pdf" },
            new[] { "CSV (*.csv)", "*.csv" }, new[] { "Text (*.txt)", "*.txt" }, new[] { "HTML (*.html)", "*.html" },
            new[] { "Rich Text (*.rtf)", "*.rtf" }, new[] { "MHT (*.mht)", "*.mht" }
        };

        /// <summary>The save dialog filter of the export file types, the default export format's type first.</summary>
        public static string GetExtensionFilterOrder()
        {
            string preferred = "*." + IngressLib.SystemSettings.DefaultExportFormat.ToString().ToLowerInvariant();
            return string.Join("|", ExportFilters.OrderBy(f => f[1] == preferred ? 0 : 1).Select(f => f[0] + "|" + f[1]));
        }

        /// <summary>The image format of an export by its name (Png, Jpeg, Bmp, Gif, Tiff, Emf, Wmf); Png for other names.</summary>
        public static ImageFormat GetImageFormat(string name)
        {
            switch ((name ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "jpeg":
                case "jpg": return ImageFormat.Jpeg;
                case "bmp": return ImageFormat.Bmp;
                case "gif": return ImageFormat.Gif;
                case "tiff":
                case "tif": return ImageFormat.Tiff;
                case "emf": return ImageFormat.Emf;
                case "wmf": return ImageFormat.Wmf;
                default: return ImageFormat.Png;
            }
        }
    }
}
