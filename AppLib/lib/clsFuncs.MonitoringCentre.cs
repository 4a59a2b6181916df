using System;
using AppLib.model;

namespace AppLib.lib
{
    /// <summary>
    /// What the monitoring centre window (winMonitor) reads and writes: the state of a door from
    /// its devices' states, whether an event is a granted one, and its door and remote-command
    /// events (table eventlog, sources "door" and "remote").
    /// </summary>
    public static partial class clsFuncs
    {
        /// <summary>
        /// The door state a device state gives (0 unknown, 1 normal, 2 door sensed open too long:
        /// alarm, 3 door opened), as the monitor's icons and buttons name it.
        /// </summary>
        public static string GetDeviceStatusDescriptionByDeviceStatus(int iType, int iDeviceStatus)
        {
            switch (iDeviceStatus)
            {
                case 1: return "Closed";
                case 2: return "AlarmState";
                case 3: return "Open";
                default: return "Unknown";
            }
        }

        /// <summary>True for an event that passed (its type below 100: the alarms, duress and open-too-long start there).</summary>
        public static bool GetEventState(EventLog log)
        {
            string sType = string.IsNullOrEmpty(log.TypeId) ? log.eventType : log.TypeId;
            return clsCommon.ToInt(sType) < 100;
        }

        /// <summary>Stores a door event that a device reported.</summary>
        public static bool InsertDoorEventLog(int iEventType, string sDeviceID, int iControllerFlag)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, deviceid, eventtype, description, flag) VALUES ('door', @time, @device, @type, @desc, @flag)",
                Params("@time", DateTime.Now, "@device", clsCommon.ToInt(sDeviceID), "@type", iEventType.ToString(), "@desc", iEventType.ToString(), "@flag", iControllerFlag.ToString()));
        }

        /// <summary>Stores a remote command (open, close, stop alarm) sent to the door's device.</summary>
        public static bool InsertDoorRemoteEventLog(int iEventType, string sDoorID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO eventlog (source, eventtime, deviceid, eventtype, description) " +
                "SELECT 'remote', @time, COALESCE((SELECT DeviceID FROM door WHERE DoorID = @door), 0), @type, @type",
                Params("@time", DateTime.Now, "@door", clsCommon.ToInt(sDoorID), "@type", iEventType.ToString()));
        }

        /// <summary>Answers a queued command: its content becomes the reply (the health-check server's licence).</summary>
        public static bool UpdateClientCommand(string sCmdID, string sContent)
        {
            return clsCommon.SQLUpdateCommand("UPDATE clientcmd SET Command = @content WHERE CmdID = @id",
                Params("@content", sContent ?? string.Empty, "@id", clsCommon.ToInt(sCmdID)));
        }

        /// <summary>As UpdateClientCommand, with the content encrypted.</summary>
        public static bool UpdateClientCommand_EncryptContent(string sCmdID, string sContent)
        {
            return UpdateClientCommand(sCmdID, AppLib.core.DatabaseManagement.Encrypt(sContent ?? string.Empty));
        }

        /// <summary>
        /// The fields of the health-check server's activation reply, comma-separated: product key,
        /// activation key, hardware ID, activation date, message.
        /// </summary>
        public static string[] GetHealthCheckActivationDetails(string sContent)
        {
            return (sContent ?? string.Empty).Split(',');
        }
    }
}
