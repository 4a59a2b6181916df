using System;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using System.Threading;
using System.Windows.Threading;
using AppLib.lib;
using AppLib.core;
using Ingress;
using DevExpress.Xpf;
using Ingress.Monitoring;
using zkemkeeper;
using AppLib.helper;

namespace Ingress.Hardware
{
    internal partial class ZKDevice
    {
        private zkemkeeper.CZKEMClass zkem;
        private bool isConnected = false;		// if the device is connected to the server
        private bool isReconnecting = false;	// if reconnecting, prevent repeatedly invoke
        private bool isSyncingUsers = false;	// if users are being synchronized
        private bool isCheckingDoorState = false;	// if checking door state, prevent repeatedly invoke

        private bool isCheckingConnection = false;	// if checking device connected, prevent repeatedly invoke
        private bool isConnectionCheckRunning = false;	// if thread for checking device connected is running

        private bool closeConnection = false;	// close connection
        private bool isZK6500 = false;	// ZK6500 device
        private bool portForwarding = false;	// reconnect device directly, no need check availability first. For port forwarding enabled
        private bool supportsDoorState = false;	// if device support real door state
        private bool supportsDoorName = false;	// if door name is supported
        private bool supportsTransactionUpload = false;	// if transactions upload is supported
        private bool supportsUserDownload = false;	// if users download is supported
        private bool checkOnline = false;	// check device availability before connecting

        private string ipAddress = string.Empty;	// IP address
        private string serialNumber = string.Empty;	// serial number
        private string serialPort = string.Empty;	// serial port
        private string deviceName = string.Empty;	// device name

        private string model = string.Empty;	// device model
        private string commPassword = string.Empty;	// communication password
        private string tftMachine = string.Empty;	// if device is TFT machine
        private int deviceID = 0;	// device ID
        private int port = 4370;	// the port for communication
        private int comPort = 0;	// COM port
        private int readDataTimeout = 5000;	// try to read data timeout interval
        private int communicationMode = 0;	// communication mode, 0-TCP; 1-serial port
        private int machineNumber = 1;	// device number. if created by SOAP API, the number is 0, otherwise the number is 1
        private int baudRate = 0;	// devie's baudrate
        private int lastDoorState = 0;	// last door state

        private winMonitor monitorForm = null;	// parent form reference
        private bool recentAction = false;	// record recent action for updating status in grid
        private bool blockLog = false;	// if return relative time after verifying
        private bool doorOpened = false;	// if door open, have a sign which can overcome microsecond feedback
        private bool overlyTimer = false;	// timer handing door closed
        private DateTime lastOpenedTime;		// timer handing door closed

        private System.Timers.Timer doorStateTimer = null;	// timer for checking if door status has changed
        private System.Timers.Timer connectionTimer = null;	// timer for checking if device's serial number has changed

        private string doorID;	// door
        private string doorName;	// door
        private string daylightSavingTime;
        private DataRow deviceRow;

        public ZKDevice()
        {
            // important, initialization
            zkem = null;
            isConnected = false;	// device is not connected by default
            isReconnecting = false;	
            isSyncingUsers = false;	
            isCheckingDoorState = false;	

            isCheckingConnection = false;	
            isConnectionCheckRunning = false;	

            closeConnection = false;
            isZK6500 = false;	// ZK6500 device
            portForwarding = false;	// reconnect device directly, no need check availability first
            supportsDoorState = false;	// if device support real door state
            supportsDoorName = false;	// if door name is supported
            supportsTransactionUpload = false;	// if transactions upload is supported
            supportsUserDownload = false;	// if users download is supported
            checkOnline = false;	// check device availability before connecting

            ipAddress = string.Empty;
            serialNumber = string.Empty;
            serialPort = string.Empty;
            deviceName = string.Empty;

            model = string.Empty;
            commPassword = string.Empty;
            tftMachine = string.Empty;
            deviceID = 0;
            port = 4370;	// ZK default port number
            comPort = 0;
            readDataTimeout = 5000;	// try 5 seconds by default
            communicationMode = 0;
            // GetErrorCardData does not accept 0 here, so the machine number defaults to 1.
            machineNumber = 1;	// GetErrorCardData cannot use 0 as a parameter, devices's port number is 1 by default, this only supplies for Push Protocol.
            baudRate = 0;
            lastDoorState = 0;	// unknown by default

            monitorForm = null;	// initialize form
            recentAction = false;
            blockLog = false;
            doorOpened = false;
            overlyTimer = false;
            lastOpenedTime = new DateTime();

            doorStateTimer = null;
            connectionTimer = null;

            // This second block overrides the defaults set above, so a default-constructed
            // instance ends with port 0 and machine number 0. No SDK object is created, so zkem
            // stays null.
            ipAddress = string.Empty;
            serialNumber = string.Empty;
            serialPort = string.Empty;
            baudRate = 0;
            deviceID = 0;
            port = 0;
            comPort = 0;
            communicationMode = 0;
            machineNumber = 0;
            commPassword = string.Empty;
            isConnected = false;
            deviceName = string.Empty;
        }

        public ZKDevice(int nDeviceID, string strSerialNumber, string strIpAddress, int nPort, string strSerialPort, int nBaudRate, int nDeviceNumber, int nCOM, int nCommunicationMode, string strCommPassword, string strDeviceName, string strModel)
        {
            // important, initialization
            zkem = null;
            isConnected = false;	// device is not connected by default
            isReconnecting = false;	
            isSyncingUsers = false;	
            isCheckingDoorState = false;	

            isCheckingConnection = false;	
            isConnectionCheckRunning = false;	

            closeConnection = false;
            isZK6500 = false;	// ZK6500 device
            portForwarding = false;	// reconnect device directly, no need check availability first
            supportsDoorState = false;	// if device support real door state
            supportsDoorName = false;	// if door name is supported
            supportsTransactionUpload = false;	// if transactions upload is supported
            supportsUserDownload = false;	// if users download is supported
            checkOnline = false;	// check device availability before connecting

            ipAddress = string.Empty;
            serialNumber = string.Empty;
            serialPort = string.Empty;
            deviceName = string.Empty;

            model = string.Empty;
            commPassword = string.Empty;
            tftMachine = string.Empty;
            deviceID = 0;
            port = 4370; // ZK default port number
            comPort = 0;
            readDataTimeout = 5000;	// try 5 seconds by default
            communicationMode = 0;
            machineNumber = 1;	// GetErrorCardData cannot use 0 as a parameter, devices's port number is 1 by default, this only supplies for Push Protocol.
            baudRate = 0;
            lastDoorState = 0;	// unknown by default

            monitorForm = null;	// initialize form
            recentAction = false;
            blockLog = false;
            doorOpened = false;
            overlyTimer = false;
            lastOpenedTime = new DateTime();

            doorStateTimer = null;
            connectionTimer = null;

            // initialize device information
            ipAddress = strIpAddress;
            serialNumber = strSerialNumber;
            serialPort = strSerialPort;
            baudRate = nBaudRate;

            deviceID = nDeviceID;
            port = nPort;
            comPort = nCOM;
            communicationMode = nCommunicationMode;
            machineNumber = nDeviceNumber;

            commPassword = strCommPassword;
            deviceName = strDeviceName;
            model = strModel;

            // Only this constructor creates the SDK object that every device call uses.
            zkem = new zkemkeeper.CZKEMClass();
        }

        /// <summary>
        /// Takes an object parameter so it can be used as a thread start delegate. The parameter is
        /// ignored.
        /// </summary>
        public void ConnectThread(object obj)
        {
            this.ConnectDevice();
        }

        private void OnDoor(int nReason)
        {
            // ZK6500 terminals skip all door event handling here.
            if (isZK6500) return;

            recentAction = true;	// record recent action for updating status in grid
            // A button press marks the door as open for the grid and the countdown. Only
            // DoorOpenedNormal also updates lastDoorState, so the poller still sees a change after
            // a button press.
            if (nReason == (int)ConstDefine.ENUM_EventLogReason.DoorButtonOpen || nReason == (int)ConstDefine.ENUM_EventLogReason.DoorOpenedNormal)
            {
                // opened
                doorOpened = true;	// open door by device
                if (nReason == (int)ConstDefine.ENUM_EventLogReason.DoorOpenedNormal)
                {
                    lastDoorState = (int)ConstDefine.ENUM_DoorState.OPENED;
                }

                monitorForm.UpdateDeviceStatus(DeviceID, false, true, (int)ConstDefine.ENUM_DeviceStatus.SenseDoor);
                monitorForm.InsertDoorEventLog(GetDeviceRow(), DoorID, DoorName, GetDaylightSavingTime(), nReason, true);
            }
            else if (nReason == (int)ConstDefine.ENUM_EventLogReason.DoorClosed)
            {
                // closed
                if (monitorForm.GetDeviceStatusByID(deviceID) != (int)ConstDefine.ENUM_DeviceStatus.SenseDoor)	// not use timer, not alarming
                {
                    monitorForm.UpdateDeviceStatus(DeviceID, false, true, (int)ConstDefine.ENUM_DeviceStatus.Normal);
                }

                lastDoorState = (int)ConstDefine.ENUM_DoorState.CLOSED;
                recentAction = false;
                doorOpened = false;	
                monitorForm.InsertDoorEventLog(GetDeviceRow(), DoorID, DoorName, GetDaylightSavingTime(), nReason, false);
            }
            else
            {
                monitorForm.InsertDoorEventLog(GetDeviceRow(), DoorID, DoorName, GetDaylightSavingTime(), nReason, false);
            }
        }

        /// <summary>
        /// An alarm always sets the grid status to SenseDoor. DoorClosed and the door poller will
        /// not replace that status.
        /// </summary>
        private void OnAlarm(int nReason, int nEnrollNumber, int nVerified)
        {
            monitorForm.UpdateDeviceStatus(DeviceID, false, true, (int)ConstDefine.ENUM_DeviceStatus.SenseDoor);
            monitorForm.InsertDoorEventLog(GetDeviceRow(), DoorID, DoorName, GetDaylightSavingTime(), nReason, true);
        }

        /// <summary>
        /// Handles a verification reported by the terminal. It writes audit and transaction records
        /// and shows them on the monitoring grid.
        /// </summary>
        private void OnAttTransactionEx(string strUserID, int nIsInvalid, int nAttState, int nVerifyMethod, int nYear, int nMonth, int nDay, int nHour, int nMinute, int nSecond, int nWorkCode)
        {
            recentAction = true;	// record recent action for updating status in grid

            string strTimestamp = globalString.AsRQ;
            // Only a known user starts the unlock countdown checked by the door timer. A user ID
            // of "0" keeps the default marker and starts no countdown.
            if (strUserID != "0")	// not unknown user, need emit sound, not stranger
            {
                overlyTimer = true;
                lastOpenedTime = DateTime.Now;

                // A result of -8 combined with state 7 picks a different marker string from -8
                // alone. All other known-user results share a third marker.
                if (nIsInvalid == -8) // time zone
                {
                    strTimestamp = (nAttState == 7) ? globalString.MPC : globalString.HSC;
                }
                else
                {
                    strTimestamp = globalString.APe;
                }
            }

            // The date is built with dashes and no zero padding, for example "2024-3-5-9-7-0".
            // This same string goes into the checksum, the card lookup and the logs.
            string strDateTime = nYear.ToString() + "-" + nMonth.ToString() + "-" + nDay.ToString() + "-" + nHour.ToString() + "-" + nMinute.ToString() + "-" + nSecond.ToString();
            string strInfo = String.Empty;
            
            // Records with a zero month or day are dropped completely: nothing is written to the
            // audit data, the transaction log or the grid.
            if (nMonth != 0 && nDay != 0)	// only process door transaction is acceptable
            {
                AppLib.lib.clsSQL.AuditData_Create(serialNumber, strUserID, nVerifyMethod.ToString(), strDateTime, nAttState.ToString(), nWorkCode.ToString(), strTimestamp, AppLib.core.AttendanceAlgorithm.AuditData_GetCheckSum(clsCommon.ToDateTime(strDateTime), strUserID, serialNumber, globalString.AdB), globalString.AiD);

                // get card number           
                string strCardNo = GetCardNumber(strUserID, strDateTime);
                // A card listed as lost or stolen is still recorded. It is logged with a fixed
                // marker and shown in the grid as NotRegistered.
                if (AppLib.lib.clsFuncs.IsLostStolenCardNumber(strCardNo))	// LostCard/StolenCard, then also insert transaction
                {
                    AppLib.lib.clsFuncs.InsertDeviceTransactionLog(serialNumber, strUserID, nVerifyMethod, strDateTime, nAttState, nWorkCode, globalString.MSd, strCardNo, (int)ConstDefine.ENUM_TA_TYPE.CHECK_UNDEFINED);
                    monitorForm.InsertTransactionLog(GetDeviceRow(), DoorID, DoorName, GetDaylightSavingTime(), (int)ConstDefine.ENUM_EventLogReason.NotRegistered, clsCommon.ToDateTime(strDateTime), strUserID, clsFuncs.GetUserNameByUserID(strUserID), nVerifyMethod.ToString(), strCardNo);
                }
                else
                {
                    AppLib.lib.clsFuncs.InsertDeviceTransactionLog(serialNumber, strUserID, nVerifyMethod, strDateTime, nAttState, nWorkCode, strTimestamp, strCardNo, (int)ConstDefine.ENUM_TA_TYPE.CHECK_UNDEFINED);
                    // Here the marker string is parsed as a number and passed as the event reason
                    // for the grid.
                    monitorForm.InsertTransactionLog(GetDeviceRow(), DoorID, DoorName, GetDaylightSavingTime(), clsCommon.ToInt(strTimestamp), clsCommon.ToDateTime(strDateTime), strUserID, clsFuncs.GetUserNameByUserID(strUserID), nVerifyMethod.ToString(), strCardNo);
                }
            }

            strTimestamp = null;
            strDateTime = null;
        }

        /// <summary>
        /// Returns the card number used for a transaction, or an empty string if none is found.
        /// </summary>
        protected string GetCardNumber(string strUserID, string strTimestamp)
        {
            string strCardNumber = string.Empty;
            // A registered user's card number comes from the database. The device's error card
            // list is read only for a stranger.
            if (strUserID != globalString.Stranger)
            {
                return clsFuncs.GetUserCardNumByUserID(strUserID);
            }

            try
            {
                if (isZK6500)	// ZK6500, not include 6500BTS; not support ZKFinger; ZKFace 3.1
                {
                    if (zkem.ReadAllErrorCardData(machineNumber))
                    {
                        int nCardNumber = 0;
                        string strDateTime6500 = string.Empty;
                        while (zkem.GetErrorCardData(machineNumber, ref nCardNumber, ref strDateTime6500))
                        {
                            if (clsCommon.ToDateTime(strDateTime6500) == clsCommon.ToDateTime(strTimestamp))
                            {
                                if (strCardNumber == string.Empty)
                                {
                                    strCardNumber = nCardNumber.ToString();
                                    // On this model the loop stops at the first entry with a
                                    // matching time. Nothing else is logged and the device list is
                                    // not cleared.
                                    break; // different with the latest records, no need upload
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (zkem.ReadAllErrorCardData(machineNumber))
                    {
                        int nCardNumber = 0;
                        string strDateTime = string.Empty;
                        while (zkem.GetErrorCardData(machineNumber, ref nCardNumber, ref strDateTime))
                        {
                            // The SDK returns the card number as a signed int. Reinterpreting it
                            // as unsigned keeps high card numbers from showing as negative, so -1
                            // becomes 4294967295.
                            uint nCardNumber2 = (uint)nCardNumber;
                            // An error card entry belongs to this transaction only if its time
                            // equals the transaction time. Only the first match is kept. Later
                            // matches and all other entries go to the server error card log so
                            // they are not lost.
                            if (clsCommon.ToDateTime(strDateTime) == clsCommon.ToDateTime(strTimestamp))
                            {
                                if (strCardNumber == string.Empty)
                                {
                                    strCardNumber = nCardNumber2.ToString();
                                }
                                else
                                {
                                    clsFuncs.InsertServerErrorCardLog(serialNumber, nCardNumber2.ToString(), strDateTime);
                                }
                            }
                            else
                            {
                                clsFuncs.InsertServerErrorCardLog(serialNumber, nCardNumber2.ToString(), strDateTime);
                            }

                        }
                    }

                    // Error cards are cleared from the device only in this branch, after they have
                    // been read out. This keeps the same entries from being logged again on the
                    // next stranger event.
                    zkem.ClearErrorCard(machineNumber);	// after upload log to database, then delete error card record in device
                }
            }
            catch
            {
            }

            return strCardNumber;
        }

        /// <summary>
        /// The checks run from cheapest to most expensive. Port forwarding or checkOnline being off
        /// skips every check. A serial line always counts as available.
        /// </summary>
        private bool IsDeviceAvailable()
        { // order by possibility

            if (portForwarding)
            {
                return true;	// bypass ping and telnet for port forwarding enabled
            }

            if (!checkOnline)
                return true;

            bool blnReturn = false;

            if (communicationMode == 0) // TCP/IP
            {
                // 1) ping test
                if (clsFuncs.IsDeviceConnected_ping(ipAddress))
                {
                    blnReturn = true;

                    // 2) telnet test
                    TcpClient tmpClient = null;
                    try
                    {
                        // The connection is opened and closed straight away. Only whether the port
                        // accepts a connection is tested.
                        tmpClient = new TcpClient(ipAddress, port);
                        tmpClient.Close();
                    }
                    catch
                    {
                        blnReturn = false;
                    }

                    // If the configured port refuses, models that are not TFT are tried once more
                    // on 4368. TFT models get no second try.
                    if (!blnReturn)
                    {
                        // for some devices, fingerprint port is the communication port, but request port is 4368
                        if (!clsFuncs.IsTFTMachine(deviceID))
                        {
                            try
                            {
                                tmpClient = new TcpClient(ipAddress, 4368);
                                tmpClient.Close();
                                blnReturn = true;
                            }
                            catch
                            {
                                blnReturn = false;
                            }
                        }
                        else
                        {
                            // TF1 terminal connect port 4370 only
                        }
                    }

                    tmpClient = null;
                }
                else
                {
                    // A failed ping returns false without trying any TCP port.
                    return false;
                }
            }
            else    // 1 - serial port
            {
                return true;	
            }

            return blnReturn;
        }

        protected void StartDoorStateTimer()
        {
            // The door poller runs only when the model allows polling and the device has a door
            // sensor option. If either is missing, doorStateTimer stays null.
            if (supportsDoorState && supportsTransactionUpload)	// support download transaction and real door state
            {
                doorStateTimer = new System.Timers.Timer();
                doorStateTimer.AutoReset = true;
                doorStateTimer.Interval = 1000;    // 1 seconds
                // Removing the handler before adding it means this handler is attached at most
                // once.
                doorStateTimer.Elapsed -= new System.Timers.ElapsedEventHandler(DoorStateTimer_Elapsed);
                doorStateTimer.Elapsed += new System.Timers.ElapsedEventHandler(DoorStateTimer_Elapsed);
                doorStateTimer.Enabled = true;
            }
        }

        protected void DoorStateTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            // Polling only happens after something recent, such as a door event or a verification.
            // Every path that sees the door closed resets recentAction, so an idle door is never
            // queried.
            if (recentAction == false)
                return;

            try
            {
                if (isConnected)	// device is connected
                {
                    // The timer fires every second on a pool thread, and the SDK calls below can
                    // run longer than that. This flag makes a tick skip the query while an earlier
                    // one is still working.
                    if (isCheckingDoorState == false) // the code here may take time, first disconnect timer notification
                    {
                        isCheckingDoorState = true;

                        int nState = 0;
                        int nReason = 0;
                        if (IsDeviceReachable())
                        {
                            // use real sensing signal as status
                            if (zkem.GetDoorState(machineNumber, ref nState))
                            {
                                // An event is logged only when the state differs from the last one
                                // seen. A door that stays open therefore produces one event, not
                                // one per second.
                                if (nState != lastDoorState)
                                {
                                    // open door by device
                                    if (monitorForm.GetDeviceStatusByID(deviceID) != (int)ConstDefine.ENUM_DeviceStatus.SenseDoor) // not use timer
                                    {
                                        string strInfo = string.Empty;
                                        if (nState == (int)ConstDefine.ENUM_DoorState.OPENED)
                                        {
                                            doorOpened = true;	// open door by device
                                            monitorForm.UpdateDeviceStatus(DeviceID, false, true, (int)ConstDefine.ENUM_DeviceStatus.OpenDoor); // show  status in grid
                                            nReason = (int)ConstDefine.ENUM_EventLogReason.DoorOpenedIllegally;
                                        }
                                        else
                                        {
                                            doorOpened = false;	// if open door by device remote
                                            overlyTimer = false;
                                            blockLog = false;
                                            recentAction = false;
                                            monitorForm.UpdateDeviceStatus(DeviceID, false, true, (int)ConstDefine.ENUM_DeviceStatus.Normal); // show  status in grid
                                            nReason = (int)ConstDefine.ENUM_EventLogReason.DoorClosed;
                                        }

                                        monitorForm.InsertDoorEventLog(GetDeviceRow(), DoorID, DoorName, GetDaylightSavingTime(), nReason, false);
                                    }
                                    else
                                    {
                                        if (nState == (int)ConstDefine.ENUM_DoorState.OPENED)
                                        {
                                            doorOpened = true;	// open door by device
                                            nReason = (int)ConstDefine.ENUM_EventLogReason.DoorOpenedIllegally;
                                        }
                                        else
                                        {
                                            doorOpened = false;	// if open door by device remote
                                            overlyTimer = false;
                                            blockLog = false;
                                            recentAction = false;
                                            nReason = (int)ConstDefine.ENUM_EventLogReason.DoorClosed;
                                        }

                                        monitorForm.InsertDoorEventLog(GetDeviceRow(), DoorID, DoorName, GetDaylightSavingTime(), nReason, false);
                                    }

                                    lastDoorState = nState;
                                }
                            }
                            else	// reading the door state failed
                            {
                                // A failed read marks the device disconnected. From then on
                                // IsDeviceReachable returns false and polling stops doing work
                                // until the connection is set up again.
                                isConnected = false;
                            }
                        }

                        isCheckingDoorState = false;
                    }

                    // This is the expiry path for a verification that never led to an opening. A
                    // known user sets overlyTimer and lastOpenedTime. If the door is still not
                    // reported open once the unlock time has passed, the flags are cleared and a
                    // VerificationOnly event is logged. For example, with 5 unlock seconds and a
                    // verification at 10:00:00, the first tick at or after 10:00:05 logs it.
                    if (overlyTimer && !doorOpened && DateTime.Now.Subtract(lastOpenedTime).TotalSeconds >= GetUnlockSeconds())
                    {
                        overlyTimer = false;
                        blockLog = false;
                        recentAction = false;
                        monitorForm.InsertDoorEventLog(GetDeviceRow(), DoorID, DoorName, GetDaylightSavingTime(), (int)ConstDefine.ENUM_EventLogReason.VerificationOnly, false);	// closed
                    }
                    else
                    {
                        // A real opening cancels the verification countdown, so the
                        // VerificationOnly entry is not logged as well.
                        if (doorOpened)	// open door by device remote
                        {
                            overlyTimer = false;
                            blockLog = false;
                        }
                    }
                }
            }
            catch
            {
                // The flag is reset here so that an exception does not leave every later tick
                // skipping the query.
                isCheckingDoorState = false;
            }
        }

        /// <summary>
        /// Returns the seconds a verification keeps the door unlocked. blockLog forces the SPECIAL
        /// value. An unreachable device or an exception falls back to NORMAL.
        /// </summary>
        protected int GetUnlockSeconds()
        {
            if (blockLog)
            {
                return (int)ConstDefine.ENUM_UNLOCK_TIMER.SPECIAL;
            }
            else
            {
                string strReturn = string.Empty;
                try
                {
                    if (IsDeviceReachable())
                    {
                        if (zkem.GetSysOption(machineNumber, ((int)ConstDefine.EMS_CODE.ERR_ALGVER).ToString(), out strReturn))
                        {
                            if (zkem.IsTFTMachine(machineNumber))	// unlock seconds is TFT
                            {
                                return clsCommon.ToInt(strReturn);
                            }
                            else if (tftMachine == globalString.TBu)
                            {
                                return clsCommon.ToInt(strReturn);
                            }
                            else
                            {
                                // Models that are not TFT report this option in a unit 30 times
                                // smaller than seconds, so a reading of 150 gives 5 seconds.
                                // Integer division truncates, so 40 gives 1 and anything under 30
                                // gives 0.
                                return (clsCommon.ToInt(strReturn) / 30);
                            }
                        }
                        else
                        {
                            // A failed option read is treated as a lost connection, as it is in
                            // the door poller.
                            isConnected = false;
                            return (int)ConstDefine.ENUM_UNLOCK_TIMER.NORMAL;
                        }
                    }
                    else
                    {
                        return (int)ConstDefine.ENUM_UNLOCK_TIMER.NORMAL;
                    }
                }
                catch
                {
                    return (int)ConstDefine.ENUM_UNLOCK_TIMER.NORMAL;
                }
            }
        }

        /// <summary>
        /// Reachability is checked only for a device already marked connected. TCP devices must
        /// also answer a ping. Port forwarding and serial lines skip the ping.
        /// </summary>
        protected bool IsDeviceReachable()
        {
            if (!isConnected)
                return false;

            if (portForwarding)
                return true;	// bypass ping and telnet for port forwarding enabled

            if (communicationMode == 0) // TCP
            {
                if (clsFuncs.IsDeviceConnected_ping(ipAddress))
                {
                    return true;
                }
                else
                    return false;
            }

            return true;	// serial port, not ping it
        }

        /// <summary>
        /// Each SDK read has its own try block, so one failing option does not stop the others from
        /// being read.
        /// </summary>
        protected void InitializeDoorInfo()	// initialize door related information
        {
            try
            {
                zkem.GetSysOption(deviceID, ((int)ConstDefine.EMS_CODE.ERR_TLERVER).ToString(), out tftMachine);  // if TFT machine
            }
            catch
            {
            }

            // A model name that contains this marker turns off transaction upload. As a result,
            // StartDoorStateTimer never starts the door poller for that model.
            if (model.ToUpper().Contains(globalString.ZIF))	// not support real sensing door status, not support ...
            {
                // not check door status
                supportsTransactionUpload = false;
            }
            else
            {
                // check door status by interval
                supportsTransactionUpload = true;
            }

            string strReturn = string.Empty;
            try
            {
                zkem.GetSysOption(machineNumber, ((int)ConstDefine.EMS_CODE.ERR_AKFOROPEN).ToString(), out strReturn);
            }
            catch
            {
            }

            // A positive option value means the device has a door sensor. An empty or failed read
            // leaves door state support off.
            if (clsCommon.ToInt(strReturn) > 0)	// support sensor detection, so door sensor may exist
            {
                supportsDoorState = true;
            }
            else
            {
                supportsDoorState = false;
            }

            strReturn = string.Empty;
            try
            {
                zkem.GetSysOption(machineNumber, ((int)ConstDefine.EMS_CODE.ERR_BADDATA).ToString(), out strReturn);	// support door name property or not
            }
            catch
            {
            }

            // The door name counts as supported if either the first option or, failing that, the
            // card format option returns its expected marker.
            if (strReturn == globalString.AyB)
            {
                supportsDoorName = true;	// load door name
            }
            else // not support door name property
            {
                string strCardFormat = string.Empty;
                try
                {
                    zkem.GetSysOption(machineNumber, ((int)ConstDefine.EMS_CODE.ERR_MFK).ToString(), out strCardFormat);
                }
                catch
                {
                }

                if (strCardFormat == globalString.ADU)
                {
                    supportsDoorName = true;	// load door name
                }
                else
                {
                    supportsDoorName = false;
                }
            }
        }

        // effect: pricipally prevent the control state is difference from device's real state
        protected void StartConnectionTimer()
        {
            try
            {
                isConnectionCheckRunning = true;
                connectionTimer = new System.Timers.Timer();
                connectionTimer.AutoReset = true;
                connectionTimer.Interval = 30 * 1000;  // ms, 30 seconds
                connectionTimer.Elapsed -= new System.Timers.ElapsedEventHandler(ConnectionTimer_Elapsed);
                connectionTimer.Elapsed += new System.Timers.ElapsedEventHandler(ConnectionTimer_Elapsed);
                connectionTimer.Enabled = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every 30 seconds a serial number read is used as a liveness check. The value itself is
        /// not used, and only a failed read changes the state.
        /// </summary>
        protected void ConnectionTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            try
            {
                // The check is skipped while the device is disconnected, once Disconnect has
                // cleared isConnectionCheckRunning, or while an earlier check is still running.
                if (isConnected && isConnectionCheckRunning && isCheckingConnection == false)	// if timer is enabled
                {
                    isCheckingConnection = true;

                    string strSerialNumberDevice = string.Empty;	// get device's serial number
                    if (zkem.GetSerialNumber(machineNumber, out strSerialNumberDevice))
                    {
                    }
                    else
                    {
                        isConnected = false;
                        // The grid status becomes Unknown as soon as the link is seen as lost.
                        monitorForm.UpdateDeviceStatus(DeviceID, false, false, (int)ConstDefine.ENUM_DeviceStatus.Unknown);
                    }

                    isCheckingConnection = false;
                }
            }
            catch
            {
            }
        }

        public bool OpenDoor()
        {
            // The door is unlocked with 1000 passed as the unlock time.
            return zkem.ACUnlock(machineNumber, 1000);
        }

        public bool CloseDoor()
        {
            return zkem.ACUnlock(machineNumber, 2);	// For some devices, unlock time can not be set to 0. So, it is necessary to lock the door at once using unlock time 2 seconds
        }

        public bool Disconnect(bool blnLibByApplication)
        {
            // Both guard flags are set first, so any timer tick already running skips its SDK work
            // while the device is being closed.
            isCheckingDoorState = true;
            isCheckingConnection = true;
            recentAction = false;

            isConnectionCheckRunning = false;	// close this variable before disconnect device to prevent function calling
            try
            {
                if (this.doorStateTimer != null)
                {
                    this.doorStateTimer.Enabled = false;
                }

                if (connectionTimer != null)
                {
                    connectionTimer.Enabled = false;
                }

                // The SDK-side close runs only for a device marked connected.
                if (isConnected)
                {
                    this.DisconnectTerminal(blnLibByApplication);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // This runs whether or not the close succeeded. Only a COM-port device drops its
                // SDK object and is marked disconnected here. A TCP device keeps both.
                if (comPort != 0)	// COM not 0
                {
                    zkem = null;
                    isConnected = false;
                }
            }
        }

        public bool TurnOffAlarm()
        {
            try
            {
                if (isConnected)
                {
                    // Both alarm-off calls are made. An exception in either one returns false.
                    zkem.TurnOffAlarm(machineNumber);
                    zkem.TurnAlarmOff(machineNumber);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void ReleaseDevice()
        {
            zkem = null;
        }

        public string DeviceName
        {
            get { return deviceName; }
        }

        public string SerialNo
        {
            get { return serialNumber; }
        }

        public string IpAddress
        {
            get { return ipAddress; }
        }

        public string SerialPort
        {
            get { return serialPort; }
        }

        public int DeviceID
        {
            get { return deviceID; }
        }

        public int GetReadDataTimeout()
        {
            return readDataTimeout;
        }

        public void SetReadDataTimeout(int nReadDataTimeout)
        {
            readDataTimeout = nReadDataTimeout;
        }

        public int Port
        {
            get { return port; }
        }

        public int CommunicationMode
        {
            get { return communicationMode; }
        }

        public int GetMachineNumber()
        {
            return machineNumber;
        }

        public int Baudrate
        {
            get { return baudRate; }
        }

        public string Commkey
        {
            get { return commPassword; }
        }

        /// <summary>
        /// Reports whether the door was last seen open, either from a terminal event or from the
        /// poller.
        /// </summary>
        public bool GetDoorOpened()	// for query
        {
            return doorOpened;
        }

        public bool GetOverlyTimer()	// for query
        {
            return overlyTimer;
        }

        /// <summary>
        /// Lets other code start or cancel the unlock countdown that the door poller checks.
        /// </summary>
        public void SetOverlyTimer(bool blnOverlyTimer)	// for device operation
        {
            overlyTimer = blnOverlyTimer;
        }

        /// <summary>
        /// While set, GetUnlockSeconds returns SPECIAL without asking the device.
        /// </summary>
        public void SetBlockLog(bool blnBlockLog)
        {
            blockLog = blnBlockLog;
        }

        public bool PortForwarding
        {
            get { return this.portForwarding; }
            set { this.portForwarding = value; }
        }

        public DateTime GetLastOpenedTime()
        {
            return lastOpenedTime;
        }

        public void SetLastOpenedTime(DateTime dtLastOpenedTime)
        {
            lastOpenedTime = dtLastOpenedTime;
        }

        public bool GetRecentAction()
        {
            return recentAction;
        }

        /// <summary>
        /// Setting this to true makes the door poller query the device on its next tick.
        /// </summary>
        public void SetRecentAction(bool blnRecentAction)
        {
            recentAction = blnRecentAction;
        }

        public bool GetCloseConnection()
        {
            return closeConnection;
        }

        public bool GetCheckOnline()
        {
            return checkOnline;
        }

        public void SetCheckOnline(bool blnCheckOnline)
        {
            checkOnline = blnCheckOnline;
        }

        public string Model
        {
            get { return model; }
            set { model = value; }	// device model
        }

        public bool Connected
        {
            get { return isConnected; }
        }

        public winMonitor GetMonitorForm()
        {
            return this.monitorForm;
        }

        public void SetMonitorForm(winMonitor frmInstance)
        {
            this.monitorForm = frmInstance;
        }

        public string DoorID
        {
            get { return this.doorID; }
            set { this.doorID = value; }
        }

        public string DoorName
        {
            get { return this.doorName; }
            set { this.doorName = value; }
        }

        public string GetDaylightSavingTime() => this.daylightSavingTime;

        public void SetDaylightSavingTime(string strDaylightSavingTime) => this.daylightSavingTime = strDaylightSavingTime;

        public DataRow GetDeviceRow() => this.deviceRow;

        public void SetDeviceRow(DataRow rDeviceRow) => this.deviceRow = rDeviceRow;

    }
}
