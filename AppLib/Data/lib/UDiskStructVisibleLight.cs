using System.Data;
using System.IO;
using System.Text;

namespace AppLib.Data.lib
{
    /// <summary>
    /// Reads the data files that the visible-light terminals write to a USB disk (USERINFO.BIN,
    /// template files): text records, one a line, of tab-separated name=value fields.
    /// </summary>
    public class UDiskStructVisibleLight
    {
        /// <summary>
        /// The records of a file (or of the text itself when no such file exists) as a table with
        /// one column per field name, in the order the names first appear.
        /// </summary>
        public DataTable BufferToProtocolData(string fileOrText)
        {
            DataTable table = new DataTable();
            string text = !string.IsNullOrEmpty(fileOrText) && File.Exists(fileOrText) ? File.ReadAllText(fileOrText, Encoding.UTF8) : fileOrText ?? string.Empty;
            foreach (string line in text.Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                DataRow row = null;
                foreach (string field in line.Split('\t'))
                {
                    int eq = field.IndexOf('=');
                    if (eq <= 0) continue;
                    string name = field.Substring(0, eq).Trim();
                    // A record tag may stand before the first name ("USER PIN=1").
                    int space = name.LastIndexOf(' ');
                    if (space >= 0) name = name.Substring(space + 1);
                    if (!table.Columns.Contains(name)) table.Columns.Add(name, typeof(string));
                    if (row == null) row = table.NewRow();
                    row[name] = field.Substring(eq + 1).Trim('\0', ' ');
                }
                if (row != null) table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>A number as the visible-light files store it: its bytes, least significant first, without the high zero bytes (at least one byte).</summary>
        public byte[] ConvertNumberToByte(long value)
        {
            byte[] bytes = System.BitConverter.GetBytes(value);
            int length = bytes.Length;
            while (length > 1 && bytes[length - 1] == 0) length--;
            byte[] result = new byte[length];
            System.Array.Copy(bytes, result, length);
            return result;
        }
    }
}
