namespace Ingress.Hardware
{
    /// <summary>
    /// The codes the terminal's door, status and option calls use as ZKDevice reads them: the
    /// reasons of its door events, the door states, the states the monitor's grid shows, the
    /// clocking kinds, the unlock timers and the options it reads.
    /// </summary>
    internal static class ConstDefine
    {
        public enum ENUM_EventLogReason
        {
            DoorButtonOpen,
            DoorOpenedNormal,
            DoorClosed,
            DoorOpenedIllegally,
            NotRegistered,
            VerificationOnly
        }

        public enum ENUM_DoorState
        {
            CLOSED,
            OPENED
        }

        public enum ENUM_DeviceStatus
        {
            Unknown,
            Normal,
            SenseDoor,
            OpenDoor
        }

        public enum ENUM_TA_TYPE
        {
            CHECK_UNDEFINED
        }

        public enum ENUM_UNLOCK_TIMER
        {
            NORMAL,
            SPECIAL
        }

        public enum EMS_CODE
        {
            ERR_ALGVER,
            ERR_TLERVER,
            ERR_AKFOROPEN,
            ERR_BADDATA,
            ERR_MFK
        }
    }
}
