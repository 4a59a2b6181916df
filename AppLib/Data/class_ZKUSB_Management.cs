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
        /// The next user of an older user file: its number, name, password, privilege, enabled flag,
        /// card number (as a number, or as hexadecimal text unless <paramref name="isCardNumberInteger"/>)
        /// and its second ID.
        /// </summary>
        public int GetUserFileDataCard(ref int pin, ref string name, ref string password, ref int privilege, ref int enabled, ref string card, ref string pin2, bool isCardNumberInteger)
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
            pin2 = BitConverter.ToUInt32(userData, o + 24).ToString();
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

        /// <summary>The next version-10 fingerprint template, with the user's number as text.</summary>
        public int GetFinger10FileData(ref string pin, ref int fingerIndex, ref string template)
        {
            int number = 0;
            int ret = GetTemplateFileData(ref number, ref fingerIndex, ref template);
            if (ret == 0) pin = number.ToString();
            return ret;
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
    }
}
