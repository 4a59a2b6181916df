/*
 * Handles the migration wizard's buttons and window closing, and holds helpers that move text
 * between strings and byte arrays according to an encoding setting. The Migrate button checks the
 * detail grid's rows, then runs MigrateTCMSv2 while bMigrating is set; that flag blocks a second
 * run and stops the window from closing. LoadTamirgarTypeEncoding fills sEncodingType from a DBF
 * table. ConvertEncoding reads sEncodingType to pick the source code page for a conversion to
 * UTF-8.
 */
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Ingress
{
    public partial class wTCMSMigrationWizard : DXWindow
    {
        private void btnMigrate_Click(object sender, RoutedEventArgs e)
        {
            // A second click while a run is in progress returns here, so two migrations never
            // overlap.
            if (this.bMigrating)
            {
                return;
            }
            try
            {
                // The as cast gives null when ItemsSource is not a DataTable, and that case is
                // handled just below.
                using (DataTable dataTable = this.grdDetail.ItemsSource as DataTable)
                {
                    if (dataTable == null)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("لطفا مسیر انتقال را تعیین کنید"), MessageBoxImage.Exclamation);
                        return;
                    }
                    if (dataTable.Rows.Count <= 0)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("لیست اجزای مربوط به انتقال خالی میباشد"), MessageBoxImage.Exclamation);
                        return;
                    }
                    // Only ticked rows (Select1) count as selected. The migration
                    // starts only when at least one row is ticked.
                    DataRow[] array = dataTable.Select("Select1 = true");
                    if (array.Length == 0)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("هیچ موردی برای انتقال انتخاب نشده است"), MessageBoxImage.Exclamation);
                        return;
                    }
                }
            }
            catch
            {
            }
            // The flag is set before the controls are disabled and cleared after they are enabled
            // again. MigrateTCMSv2 runs on the UI thread, so the handler waits until it returns.
            this.bMigrating = true;
            this.EnabledControl(false);
            this.MigrateTCMSv2();
            this.EnabledControl(true);
            this.bMigrating = false;
        }

        private void btnLog_Click(object sender, RoutedEventArgs e)
        {
            this.tabControl1.SelectedIndex = 1;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // bMigrating is true only while btnMigrate_Click is inside MigrateTCMSv2, so
                // closing is refused for exactly that span.
                if (this.bMigrating)
                {
                    e.Cancel = true;
                }
                else
                {
                    // The backup folder is removed only when the close goes ahead. Any error is
                    // swallowed, so it never keeps the window open.
                    this.RemoveBackupFolder();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Read-only view of bMigrationSucceeded for callers after the wizard closes.
        /// </summary>
        public bool MigrateSuccess => this.bMigrationSucceeded;

        private void LoadTamirgarTypeEncoding()
        {
            try
            {
                // The default is assigned first, so it stays in place if the connection, the read
                // or the column lookup throws, or if the table has no rows.
                this.sEncodingType = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76662);
                using (OleDbConnection oLEDBConnection = this.GetOLEDBConnection())
                {
                    using (DataTable dataTable = this.ReadDBFFile("ukm69405", oLEDBConnection))
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            // Only the first row is used. Trimming removes surrounding spaces that
                            // would otherwise break the exact string comparisons in
                            // ConvertEncoding.
                            this.sEncodingType = dataTable.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76698)].ToString().Trim();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the string's raw UTF-16 code units, two bytes per char in machine byte order,
        /// with no code page conversion. For example, "AB" gives 41 00 42 00 on a little-endian
        /// machine, and an empty string gives an empty array.
        /// </summary>
        private byte[] StringToBytes(string str)
        {
            byte[] array = new byte[str.Length * 2];
            Buffer.BlockCopy(str.ToCharArray(), 0, array, 0, array.Length);
            return array;
        }

        /// <summary>
        /// Picks a source code page from sEncodingType and converts input to UTF-8 bytes; when no
        /// value matches, it returns the input array itself.
        /// </summary>
        private byte[] ConvertEncoding(byte[] input)
        {
            byte[] array = input;
            Encoding encoding = Encoding.GetEncoding(874);
            Encoding encoding2 = Encoding.GetEncoding(932);
            Encoding encoding3 = Encoding.GetEncoding(936);
            Encoding encoding4 = Encoding.GetEncoding(949);
            Encoding encoding5 = Encoding.GetEncoding(950);
            Encoding encoding6 = Encoding.GetEncoding(1250);
            Encoding encoding7 = Encoding.GetEncoding(1251);
            Encoding encoding8 = Encoding.GetEncoding(1252);
            Encoding encoding9 = Encoding.GetEncoding(1253);
            Encoding encoding10 = Encoding.GetEncoding(1254);
            Encoding encoding11 = Encoding.GetEncoding(1255);
            Encoding encoding12 = Encoding.GetEncoding(1256);
            Encoding encoding13 = Encoding.GetEncoding(1257);
            Encoding encoding14 = Encoding.GetEncoding(1258);
            Encoding uTF = Encoding.UTF8;
            // Each branch converts from the original input, not from an earlier result, so
            // branches never chain and the last matching one decides.
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76718) ||
                this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76736) ||
                this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76750))
            {
                // Encoding.Convert decodes with the first encoding and re-encodes with UTF-8.
                // Bytes 0x00 to 0x7F pass through unchanged, while other characters may take more
                // bytes, so the output can be longer than the input.
                array = Encoding.Convert(encoding12, uTF, input);
            }
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76766))
            {
                array = Encoding.Convert(encoding3, uTF, input);
            }
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76786))
            {
                array = Encoding.Convert(encoding5, uTF, input);
            }
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76806) || this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76822))
            {
                array = Encoding.Convert(encoding8, uTF, input);
            }
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76844) ||
                this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76860) ||
                this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76878) ||
                this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76894))
            {
                array = Encoding.Convert(encoding6, uTF, input);
            }
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76912))
            {
                array = Encoding.Convert(encoding4, uTF, input);
            }
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76928))
            {
                array = Encoding.Convert(encoding13, uTF, input);
            }
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76952))
            {
                array = Encoding.Convert(encoding7, uTF, input);
            }
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76970))
            {
                array = Encoding.Convert(encoding, uTF, input);
            }
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(76996))
            {
                array = Encoding.Convert(encoding10, uTF, input);
            }
            if (this.sEncodingType == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(77014))
            {
                array = Encoding.Convert(encoding14, uTF, input);
            }
            return array;
        }

        /// <summary>
        /// StreamReader decodes as UTF-8 unless a byte order mark says otherwise. It therefore
        /// suits ConvertEncoding's output, but not StringToBytes' BOM-less UTF-16 bytes.
        /// </summary>
        private string BytesToString(byte[] input_bytes)
        {
            MemoryStream input_stream = new MemoryStream(input_bytes);
            System.IO.StreamReader streamReader = new System.IO.StreamReader(input_stream);
            string result = streamReader.ReadToEnd();
            // Closing the reader also closes the stream, so the next Close has no further effect.
            streamReader.Close();
            input_stream.Close();
            return result;
        }
    }
}
