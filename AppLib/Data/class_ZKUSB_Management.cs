using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AppLib.Data
{
    /// <summary>
    /// Reads the files that a terminal writes to a USB disk: the users (user.dat: 72-byte records
    /// of the SSR terminals, 28-byte records of the older ones), the fingerprint templates
    /// (template.dat, template.fp10), the face templates and the bio templates (biodata.dat).
    /// Each Read*File loads a file (0: read, -1: missing or unreadable); each Get*Data then hands
    /// out its next record (0) until none is left (-1).
    /// </summary>
    public class class_ZKUSB_Management
    {
        private const int SsrUserSize = 72;
        private const int UserSize = 28;

        private byte[] userData = new byte[0];
        private int userSize = UserSize;
        private int userPos;
        private readonly List<TemplateRecord> templates = new List<TemplateRecord>();
        private int templatePos;

        private sealed class TemplateRecord
        {
            public int Pin;
            public int Index;
            public int Valid;
            public byte[] Data;
        }

        private static byte[] Load(string path)
        {
            try { return File.Exists(path) ? File.ReadAllBytes(path) : null; }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }

        private static string Text(byte[] data, int offset, int length)
        {
            string s = Encoding.UTF8.GetString(data, offset, length);
            int nul = s.IndexOf('\0');
            return (nul >= 0 ? s.Substring(0, nul) : s).Trim();
        }

        private int ReadUsers(string path, int recordSize)
        {
            byte[] data = Load(path);
            if (data == null || data.Length == 0 || data.Length % recordSize != 0) return -1;
            userData = data;
            userSize = recordSize;
            userPos = 0;
            return 0;
        }

        /// <summary>Loads a user file of the SSR terminals (72-byte records).</summary>
        public int SSR_ReadUserFile(string path) { return ReadUsers(path, SsrUserSize); }

        /// <summary>Loads a user file of the older terminals (28-byte records).</summary>
        public int ReadUserFile(string path) { return ReadUsers(path, UserSize); }

        /// <summary>
        /// The next user of an SSR user file: its internal number, name, password, privilege,
        /// enabled flag (1: enabled), card number and user ID.
        /// </summary>
        public int SSR_GetUserFileDataCard(ref int pin, ref string name, ref string password, ref int privilege, ref int enabled, ref string card, ref string userID)
        {
            if (userPos + SsrUserSize > userData.Length) return -1;
            int o = userPos;
            pin = BitConverter.ToUInt16(userData, o);
            privilege = (userData[o + 2] >> 1) & 0x07;
            enabled = (userData[o + 2] & 0x01) == 0 ? 1 : 0;
            password = Text(userData, o + 3, 8);
            name = Text(userData, o + 11, 24);
            uint cardNo = BitConverter.ToUInt32(userData, o + 35);
            card = cardNo == 0 ? string.Empty : cardNo.ToString();
            userID = Text(userData, o + 48, 24);
            userPos += SsrUserSize;
            return 0;
        }

        /// <summary>The next user of an SSR user file, with its user ID as the first value.</summary>
        public int SSR_GetUserFileDataCard(ref string userID, ref string name, ref string password, ref int privilege, ref int enabled, ref string card, ref string cardOrID)
        {
            int pin = 0;
            int ret = SSR_GetUserFileDataCard(ref pin, ref name, ref password, ref privilege, ref enabled, ref card, ref cardOrID);
            if (ret == 0) userID = cardOrID;
            return ret;
        }

        /// <summary>
        /// The next user of an older user file: its number, name, password, privilege, enabled flag
        /// and card number (as a number, or as hexadecimal text unless <paramref name="isCardNumberInteger"/>),
        /// the card also as the last value, where the black-and-white disk's reader (test2) takes it.
        /// </summary>
        public int GetUserFileDataCard(ref int pin, ref string name, ref string password, ref int privilege, ref int enabled, ref string card, ref string cardNumber, bool isCardNumberInteger)
        {
            if (userPos + UserSize > userData.Length) return -1;
            int o = userPos;
            pin = BitConverter.ToUInt16(userData, o);
            privilege = (userData[o + 2] >> 1) & 0x07;
            enabled = (userData[o + 2] & 0x01) == 0 ? 1 : 0;
            password = Text(userData, o + 3, 5);
            name = Text(userData, o + 8, 8);
            uint cardNo = BitConverter.ToUInt32(userData, o + 17);
            card = cardNo == 0 ? string.Empty : isCardNumberInteger ? cardNo.ToString() : cardNo.ToString("X");
            cardNumber = card;
            userPos += UserSize;
            return 0;
        }

        /// <summary>
        /// Loads a template file: records of a 2-byte size, the user's number (2 bytes), the
        /// finger/face index (1), a valid flag (1) and the template (size - 6 bytes).
        /// </summary>
        private int ReadTemplates(string path)
        {
            byte[] data = Load(path);
            templates.Clear();
            templatePos = 0;
            if (data == null) return -1;
            int o = 0;
            while (o + 6 <= data.Length)
            {
                int size = BitConverter.ToUInt16(data, o);
                if (size < 6 || o + size > data.Length) break;
                byte[] template = new byte[size - 6];
                Array.Copy(data, o + 6, template, 0, template.Length);
                templates.Add(new TemplateRecord { Pin = BitConverter.ToUInt16(data, o + 2), Index = data[o + 4], Valid = data[o + 5], Data = template });
                o += size;
            }
            return 0;
        }

        private TemplateRecord NextTemplate()
        {
            return templatePos < templates.Count ? templates[templatePos++] : null;
        }

        public int ReadTemplateFile(string path) { return ReadTemplates(path); }

        public int ReadFinger10File(string path) { return ReadTemplates(path); }

        public int ReadFaceFile(string path) { return ReadTemplates(path); }

        public int ReadBiotemplateFile(string path) { return ReadTemplates(path); }

        /// <summary>The next fingerprint template: the user's number, the finger and the template (base64).</summary>
        public int GetTemplateFileData(ref int pin, ref int fingerIndex, ref string template)
        {
            TemplateRecord r = NextTemplate();
            if (r == null) return -1;
            pin = r.Pin;
            fingerIndex = r.Index;
            template = Convert.ToBase64String(r.Data);
            return 0;
        }

        /// <summary>The next version-10 fingerprint template: the user's number, the finger and the template (base64).</summary>
        public int GetFinger10FileData(ref int pin, ref int fingerIndex, ref string template)
        {
            return GetTemplateFileData(ref pin, ref fingerIndex, ref template);
        }

        /// <summary>
        /// The next version-10 fingerprint template, with its user's ID: the ID that the SSR user
        /// file read last gives the user's number, else the number as text.
        /// </summary>
        public int GetFinger10FileData(ref string userID, ref int fingerIndex, ref string template)
        {
            int number = 0;
            int ret = GetTemplateFileData(ref number, ref fingerIndex, ref template);
            if (ret == 0) userID = UserIDOf(number);
            return ret;
        }

        private string UserIDOf(int pin)
        {
            for (int o = 0; userSize == SsrUserSize && o + SsrUserSize <= userData.Length; o += SsrUserSize)
                if (BitConverter.ToUInt16(userData, o) == pin) return Text(userData, o + 48, 24);
            return pin.ToString();
        }

        /// <summary>The next face template: its index and the template (base64).</summary>
        public int GetFaceFileData(ref int faceIndex, ref string template)
        {
            int pin = 0;
            return GetTemplateFileData(ref pin, ref faceIndex, ref template);
        }

        /// <summary>The next bio template: the user's number, its index, the template (base64), and its type, versions, format, number, valid and duress flags.</summary>
        public int GetBiotemplateFileData(ref string pin, ref int index, ref string template, ref int bioType, ref int majorVersion, ref int minorVersion, ref int format, ref int bioNo, ref int valid, ref int duress)
        {
            TemplateRecord r = NextTemplate();
            if (r == null) return -1;
            pin = r.Pin.ToString();
            index = r.Index;
            bioNo = r.Index;
            valid = r.Valid & 0x01;
            duress = (r.Valid & 0x02) != 0 ? 1 : 0;
            template = Convert.ToBase64String(r.Data);
            return 0;
        }

        #region Writing the files for a terminal

        private readonly List<byte[]> userOut = new List<byte[]>();
        private readonly Dictionary<string, int> pinOfUser = new Dictionary<string, int>();
        private readonly List<byte[]> templateOut = new List<byte[]>();
        private readonly List<byte[]> finger10Out = new List<byte[]>();
        private readonly List<byte[]> faceOut = new List<byte[]>();
        private readonly List<byte[]> bioOut = new List<byte[]>();

        /// <summary>The terminal model's reserved user flags, written into each user record.</summary>
        public int Reserved { get; set; }

        /// <summary>The size of one face template block of the terminal model.</summary>
        public int FaceBlockSize { get; set; }

        private static void PutText(byte[] record, int offset, int length, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Array.Copy(bytes, 0, record, offset, Math.Min(bytes.Length, length));
        }

        /// <summary>Adds a user (72-byte SSR record) by its number; its card as decimal or hexadecimal ("FFFFFFFF": none).</summary>
        public int SSR_PutUserFileDataCard(int pin, string userID, string name, int privilege, int enabled, string password, string card, int total)
        {
            byte[] record = new byte[SsrUserSize];
            BitConverter.GetBytes((ushort)pin).CopyTo(record, 0);
            record[2] = (byte)(((privilege & 0x07) << 1) | (enabled == 1 ? 0 : 1) | (Reserved << 4));
            PutText(record, 3, 8, password);
            PutText(record, 11, 24, name);
            uint cardNo;
            if (string.IsNullOrEmpty(card) || card.Equals("FFFFFFFF", StringComparison.OrdinalIgnoreCase)) cardNo = 0;
            else if (!uint.TryParse(card, out cardNo)) uint.TryParse(card, System.Globalization.NumberStyles.HexNumber, null, out cardNo);
            BitConverter.GetBytes(cardNo).CopyTo(record, 35);
            record[39] = 1;
            PutText(record, 48, 24, string.IsNullOrEmpty(userID) ? pin.ToString() : userID);
            userOut.Add(record);
            pinOfUser[string.IsNullOrEmpty(userID) ? pin.ToString() : userID] = pin;
            return 0;
        }

        /// <summary>Adds a user whose ID is text: its number is its place in the file.</summary>
        public int SSR_PutUserFileDataCard(string userID, string pinText, string name, int privilege, int enabled, string password, string card, int total)
        {
            int pin = userOut.Count + 1;
            int ret = SSR_PutUserFileDataCard(pin, userID, name, privilege, enabled, password, card, total);
            pinOfUser[userID ?? string.Empty] = pin;
            return ret;
        }

        private int PinOf(string userID)
        {
            return pinOfUser.TryGetValue(userID ?? string.Empty, out int pin) ? pin : (int.TryParse(userID, out pin) ? pin : 0);
        }

        private static byte[] TemplateRecordOf(int pin, int index, int valid, string base64)
        {
            byte[] data;
            try { data = Convert.FromBase64String(base64 ?? string.Empty); }
            catch (FormatException) { data = Encoding.UTF8.GetBytes(base64 ?? string.Empty); }
            byte[] record = new byte[data.Length + 6];
            BitConverter.GetBytes((ushort)record.Length).CopyTo(record, 0);
            BitConverter.GetBytes((ushort)pin).CopyTo(record, 2);
            record[4] = (byte)index;
            record[5] = (byte)valid;
            data.CopyTo(record, 6);
            return record;
        }

        public int PutTemplateFileData(int pin, int fingerIndex, string template, int total) { templateOut.Add(TemplateRecordOf(pin, fingerIndex, 1, template)); return 0; }

        public int PutTemplateFileData(string userID, int fingerIndex, string template, int total) { return PutTemplateFileData(PinOf(userID), fingerIndex, template, total); }

        public int PutFinger10FileData(int pin, int fingerIndex, string template, int total) { finger10Out.Add(TemplateRecordOf(pin, fingerIndex, 1, template)); return 0; }

        public int PutFinger10FileData(string userID, int fingerIndex, string template, int total) { return PutFinger10FileData(PinOf(userID), fingerIndex, template, total); }

        public int PutFaceFileData(int pin, string template, int total) { faceOut.Add(TemplateRecordOf(pin, faceOut.Count, 1, template)); return 0; }

        /// <summary>Adds a bio template (palm, ...) of a user; its number is the record's index.</summary>
        public int PutBiotemplateFileData(string userID, int bioNo, string data, int bioType, int majorVersion, int minorVersion, int format, int templateFormat, int quality, int size, int total)
        {
            bioOut.Add(TemplateRecordOf(PinOf(userID), bioNo, 1, data));
            return 0;
        }

        private static int Write(string path, List<byte[]> records)
        {
            try
            {
                using (FileStream file = File.Create(path))
                    foreach (byte[] record in records) file.Write(record, 0, record.Length);
                return 0;
            }
            catch (IOException) { return -1; }
            catch (UnauthorizedAccessException) { return -1; }
        }

        /// <summary>Adds a user of the older terminals (28-byte record): number, name, second ID, privilege, enabled flag, password, card.</summary>
        public int PutUserFileDataCard(int pin, string name, string pin2, int privilege, int enabled, string password, string card, int total)
        {
            byte[] record = new byte[UserSize];
            BitConverter.GetBytes((ushort)pin).CopyTo(record, 0);
            record[2] = (byte)(((privilege & 0x07) << 1) | (enabled == 1 ? 0 : 1));
            PutText(record, 3, 5, password);
            PutText(record, 8, 8, name);
            uint cardNo;
            if (string.IsNullOrEmpty(card) || card.Equals("FFFFFFFF", StringComparison.OrdinalIgnoreCase)) cardNo = 0;
            else if (!uint.TryParse(card, out cardNo)) uint.TryParse(card, System.Globalization.NumberStyles.HexNumber, null, out cardNo);
            BitConverter.GetBytes(cardNo).CopyTo(record, 17);
            record[21] = 1;
            uint.TryParse(pin2, out uint second);
            BitConverter.GetBytes(second).CopyTo(record, 24);
            userOut.Add(record);
            pinOfUser[pin.ToString()] = pin;
            return 0;
        }

        public int WriteUserFile(string path) { return Write(path, userOut); }

        public int SSR_WriteUserFile(string path) { return Write(path, userOut); }

        public int WriteTemplateFile(string path) { return Write(path, templateOut); }

        public int WriteFinger10File(string path) { return Write(path, finger10Out); }

        public int WriteFaceFile(string path) { return Write(path, faceOut); }

        public int WriteBiotemplateFile(string path) { return Write(path, bioOut); }

        #endregion
    }
}
