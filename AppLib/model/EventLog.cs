/*
 * Holds one event row as stored fields plus alias properties that read and write those same
 * fields, so both naming schemes always agree. Most values are strings, including eventtime, so no
 * date parsing happens here.
 */
using System;

namespace AppLib.model
{
    /// <summary>
    /// An event as the monitoring screens show it. The names the monitoring centre's list reads
    /// (Time, Name, DoorName, ...) are the fields the event is filled under (eventtime, description,
    /// doorname, ...).
    /// </summary>
    public class EventLog
    {
        public string accamera { get; set; }
        public string Area { get; set; }
        public string bit6 { get; set; }
        public string CameraID { get; set; }
        /// <summary>
        /// Shares storage with username: setting CardHolder = "X" makes username "X", and setting
        /// username changes CardHolder.
        /// </summary>
        public string CardHolder { get => username; set => username = value; }
        public string cardnum { get; set; }
        public string CardNumber { get => cardnum; set => cardnum = value; }
        public int controllerflag { get; set; }
        public string description { get; set; }
        public string devicename { get; set; }
        public string DoorIconPath { get; set; }
        /// <summary>
        /// Shares storage with iddoor, so the two always hold the same value.
        /// </summary>
        public string DoorId { get => iddoor; set => iddoor = value; }
        public string doorname { get; set; }
        public string DoorName { get => doorname; set => doorname = value; }
        public string doorno { get; set; }
        public string eventtime { get; set; }
        public string eventType { get; set; }
        public string Flag { get; set; }
        public string ID { get; set; }
        public string iddoor { get; set; }
        public string Index { get; set; }
        public string inoutstate { get; set; }
        public string langCode { get; set; }
        /// <summary>
        /// Reads and writes devicename; setting Location = "Gate" makes devicename "Gate".
        /// </summary>
        public string Location { get => devicename; set => devicename = value; }
        public string Name { get => description; set => description = value; }
        /// <summary>
        /// ori_eventtime has its own storage, so setting Time or eventtime leaves it unchanged.
        /// </summary>
        public string ori_eventtime { get; set; }
        public string PersonDepartment { get; set; }
        public string PersonFullName { get; set; }
        public string PersonIdentifier { get; set; }
        public string PersonImagePath { get; set; }
        public string serialno { get; set; }
        /// <summary>
        /// SerialNo has its own storage, separate from serialno; setting one leaves the other
        /// unchanged.
        /// </summary>
        public string SerialNo { get; set; }
        public string Time { get => eventtime; set => eventtime = value; }
        public string Type { get; set; }
        /// <summary>
        /// Shares storage with eventType, so TypeId and eventType always read the same.
        /// </summary>
        public string TypeId { get => eventType; set => eventType = value; }
        public string userid { get; set; }
        public string username { get; set; }
        public string verifycode { get; set; }
        /// <summary>
        /// VerifyCode is an int kept apart from the string verifycode, and nothing here converts
        /// between them.
        /// </summary>
        public int VerifyCode { get; set; }
    }
}
