/*
 * Pushes one device's stored settings to a connected terminal through the zkemkeeper COM object.
 * Each setting is written by a SetSysOption or SetDeviceInfo call addressed by the device's
 * MachineNo, and most writes are followed by a WriteSyncLogDetails entry on the device's own
 * StreamWritter. The algorithm-version branches are the only code that touches the caller's ref
 * flag, and they only ever set it to true. That lets a caller run this for several steps and then
 * decide once whether the terminal must restart. The method expects zkem to be connected already.
 */
using System.Windows.Controls;

using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Core;
using AppLib.model;
using DevExpress.Xpf.Grid;

namespace Ingress {
    public partial class wSyncDeviceSettings : DXWindow {

        /// <summary>
        /// The caller initialises requiresRestart and this method never resets it, so a true from
        /// earlier work survives. Conditional blocks depend on the device record, on the global
        /// Wiegand switch and on TFTMachine, so the set of options written differs from device to
        /// device.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplySysOptionsToDevice(DeviceInfo device, zkemkeeper.CZKEMClass zkem, ref bool requiresRestart) {
			// The current algorithm version is read from the terminal first. The write is then
			// skipped when the terminal already matches or when the stored Algver equals the
			// excluded value in the condition, which avoids a needless restart request.
			string currentAlgorithm = string.Empty;
			zkem.GetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222072), out currentAlgorithm);
			if (currentAlgorithm != device.Algver && device.Algver != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222100))
			{
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222106), device.Algver);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222134), device.Algver);
				// Only a real change of algorithm version raises the restart flag; the plain
				// option writes below never do.
				requiresRestart = true;
			}
			// Com port, baud rate and machine number are written on every call, whether or not
			// they changed. Each numeric property is turned into text with ToString, because
			// SetSysOption takes string values here.
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222154), device.ComPort.ToString());
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222178), device.ComPort.ToString());
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222204), device.Baudrate.ToString());
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222234), device.Baudrate.ToString());
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222254), device.MachineNo.ToString());
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222274), device.MachineNo.ToString());
			// The comm key is only pushed when Commkey_New differs from the compared value. The
			// log records "****" instead of the key. The key is written to the terminal first, and
			// only then does UpdateDeviceSettingByIDDevice persist two fields, the second with a
			// fixed value, against this DeviceID.
			if (device.Commkey_New != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222294))
			{
				zkem.SetDeviceCommPwd(device.MachineNo, clsCommon.ToInt(device.Commkey_New));
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222302), "****");
				clsFuncs.UpdateDeviceSettingByIDDevice(device.DeviceID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222322), device.Commkey_New);
				clsFuncs.UpdateDeviceSettingByIDDevice(device.DeviceID.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222340), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222364));
			}
			// Gateway and subnet are passed straight from the stored strings, unconverted and
			// always written.
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222372), device.Gateway);
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222402), device.Gateway);
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222420), device.Subnet);
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222438), device.Subnet);
			// The whole Wiegand group depends on the application-wide IsAllowWiegand setting and
			// not on anything in the device record. When it is off, none of these options are
			// touched on the terminal.
			if (AppLib.IngressLib.SystemSettings.IsAllowWiegand)
			{
				// The stored output and input formats are converted by the clsFuncs Zkem_ helpers.
				// Each helper is called twice, once for the write and once for the log line, so
				// the logged value comes from a separate call.
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222454), clsFuncs.Zkem_GetWiegandOutputFormat(device.WiegandOutputFormat));
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222478), clsFuncs.Zkem_GetWiegandOutputFormat(device.WiegandOutputFormat));
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222520), device.WiegandOutputPulseWidth);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222548), device.WiegandOutputPulseWidth);
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222598), device.WiegandOutputPulseInterval);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222632), device.WiegandOutputPulseInterval);
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222688), device.WiegandOutput);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222720), device.WiegandOutput);
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222754), device.WiegandOutput);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222776), device.WiegandOutput);
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222812), clsFuncs.Zkem_GetWiegandInputFormat(device.WiegandInputFormatType, device.WiegandInputFormat));
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222846), clsFuncs.Zkem_GetWiegandInputFormat(device.WiegandInputFormatType, device.WiegandInputFormat));
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222886), device.WiegandInput);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222916), device.WiegandInput);
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222946), device.WiegandInputPulseWidth);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(222984), device.WiegandInputPulseWidth);
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223032), device.WiegandInputPulseInterval);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223076), device.WiegandInputPulseInterval);
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223130), device.WiegandInputBits);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223166), device.WiegandInputBits);
			}
			// Both fingerprint thresholds are the stored match level plus 20, after
			// clsCommon.ToInt. For example, a stored FP1NMatch of "35" sends "55", and an
			// FP11Match of "15" sends "35". The 1:1 value is written before the 1:N value.
			string fp1NThreshold = (clsCommon.ToInt(device.FP1NMatch) + 20).ToString();
			string fp11Threshold = (clsCommon.ToInt(device.FP11Match) + 20).ToString();
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223202), fp11Threshold);
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223226), fp11Threshold);
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223250), fp1NThreshold);
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223274), fp1NThreshold);
			// Only11Verify is passed as stored, with no offset.
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223298), device.Only11Verify);
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223318), device.Only11Verify);
			// IdleAction picks one of two fixed values for SetDeviceInfo index 18. Any IdleAction
			// other than the compared string, including null, takes the else branch.
			if (device.IdleAction == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223360))
			{
				zkem.SetDeviceInfo(device.MachineNo, 18, 87);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223366), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223392));
			}
			else
			{
				zkem.SetDeviceInfo(device.MachineNo, 18, 88);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223402), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223428));
			}
			// IdleTime goes to the terminal as an integer through clsCommon.ToInt, but the log
			// line records the raw string.
			zkem.SetDeviceInfo(device.MachineNo, 4, clsCommon.ToInt(device.IdleTime));
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223442), device.IdleTime);
			if (device.TFTMachine)
			{
				// TFT machines also get IdleTime as a system option, and this write is not logged.
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223464), device.IdleTime);
			}
			// The first value is chosen only when both power-off and power-on times are empty. If
			// either one is set, the other value is written.
			if (string.IsNullOrEmpty(device.PowerOffTime) && string.IsNullOrEmpty(device.PowerOnTime))
			{
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223484), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223516));
			}
			else
			{
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223522), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223554));
			}
			// Each power time goes through two different converters.
			// Function.Zkem_SetStartUpShutDownTime feeds the two system options, and
			// clsFuncs.Zkem_SetPowerOnOffTime feeds SetDeviceInfo indexes 19 and 20. The log lines
			// record only the clsFuncs results.
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223560), Function.Zkem_SetStartUpShutDownTime(device.PowerOffTime).ToString());
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223588), Function.Zkem_SetStartUpShutDownTime(device.PowerOnTime).ToString());
			zkem.SetDeviceInfo(device.MachineNo, 19, clsFuncs.Zkem_SetPowerOnOffTime(device.PowerOffTime));
			zkem.SetDeviceInfo(device.MachineNo, 20, clsFuncs.Zkem_SetPowerOnOffTime(device.PowerOnTime));
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223614), clsFuncs.Zkem_SetPowerOnOffTime(device.PowerOffTime).ToString());
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223646), clsFuncs.Zkem_SetPowerOnOffTime(device.PowerOnTime).ToString());
			// Attendance saving, false-log saving, the failed-verify alarm count, antipassback and
			// master state are forwarded unchanged as stored strings.
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223676), device.SaveAttFlag);
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223700), device.SaveAttFlag);
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223726), device.SaveFalseLog);
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223740), device.SaveFalseLog);
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223768), device.AlarmCount_FailVerify);
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223788), device.AlarmCount_FailVerify);
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223834), device.AntipassbackState);
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223866), device.AntipassbackState);
			zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223904), device.MasterState);
			WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223930), device.MasterState);
			// Face settings are written only when FaceFlag equals the compared string. Devices
			// with any other value, including null, keep their face options untouched.
			if (device.FaceFlag == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223956))
			{
				string currentFaceAlgorithm = string.Empty;
				// This uses the same compare-before-write pattern as the fingerprint algorithm.
				// The face algorithm is written, and restart requested, only when the terminal's
				// value differs and FaceAlgvr is not the excluded value.
				zkem.GetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223962), out currentFaceAlgorithm);
				if (currentFaceAlgorithm != device.FaceAlgvr && device.FaceAlgvr != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223992))
				{
					zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(223998), device.FaceAlgvr);
					WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(224028), device.FaceAlgvr);
					requiresRestart = true;
				}
				// Face thresholds are sent as stored, without the +20 offset applied to the
				// fingerprint thresholds.
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(224052), device.Face11Match);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(224074), device.Face11Match);
				zkem.SetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(224100), device.Face1NMatch);
				WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(224122), device.Face1NMatch);
			}
		}
    }
}
