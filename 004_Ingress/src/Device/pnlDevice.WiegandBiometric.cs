/*
 * Saves the Wiegand and biometric tabs of the device panel. Each method reads the current settings
 * from the first row of dtDeviceInfo and compares them, as trimmed strings, with the matching
 * controls. Each setting that differs is written through clsFuncs.UpdateDeviceSettingByIDDevice,
 * keyed by the parent item ID, and the old and new values are then recorded with
 * clsFuncs.WriteAuditTrail. Both methods return false at the first failed write; writes made
 * before it stay in place, and later ones are not attempted. isShowAlert is only ever set to true,
 * never cleared, so a caller can pass one flag through several tabs.
 */
using AppLib.lib;
using Ingress.Device;
using System;
using System.Windows;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for pnlDevice.xaml
    /// </summary>
    public partial class pnlDevice
    {
        /// <summary>
        /// Writes Wiegand settings in a fixed order: output format, output type, input format,
        /// pulse width, pulse interval, bits and input type. Output width and output interval
        /// follow. Returns true if none of the compared writes failed.
        /// </summary>
        protected bool UpdateWiegandTab(ref bool isShowAlert)
        {
            //Update Wiegand TAB
            string strDeviceSN = dtDeviceInfo.Rows[0]["SN"].ToString();
            // The parent item ID, not the serial number, selects the device record to update; the
            // serial number only goes into the audit entry.
            string strItemID = GetParentItemID().ToString();

            // SelectedIndex -1 means nothing is selected; skipping that case keeps "-1" from being
            // written as a format.
            if (cboWiegandOutputFormat.SelectedIndex != -1)
            {
                // The stored value is compared with the selected index as a string. For example,
                // stored "2" and index 2 match, so nothing is written or audited.
                if (!dtDeviceInfo.Rows[0]["OutputFormat"].ToString().Trim().Equals(cboWiegandOutputFormat.SelectedIndex.ToString()))
                {
                    if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "OutputFormat", cboWiegandOutputFormat.SelectedIndex.ToString()))
                    {
                        isShowAlert = true;
                        // The old value comes from dtDeviceInfo, which this method never changes,
                        // so the audit shows the value from before the save; both sides go through
                        // the description helper.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "OutputFormat", strItemID, strDeviceSN, "خروجی محصول", GetWiegandOutputFormatDesc(dtDeviceInfo.Rows[0]["OutputFormat"].ToString().Trim()), GetWiegandOutputFormatDesc(cboWiegandOutputFormat.SelectedIndex.ToString().Trim()), "تنظیمات دستگاه");
                    }
                    else
                        return false;
                }
            }

            // The -1 guard follows the comparison, so a cleared combo box is never written even
            // though "-1" differs from any stored value.
            if (!dtDeviceInfo.Rows[0]["OutputType"].ToString().Trim().Equals(cboWiegandOutput.SelectedIndex.ToString()) && cboWiegandOutput.SelectedIndex != -1)
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "OutputType", cboWiegandOutput.SelectedIndex.ToString()))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "OutputType", strItemID, strDeviceSN, "نوع خروجی", GetWiegandOutputDesc(dtDeviceInfo.Rows[0]["OutputType"].ToString().Trim()), GetWiegandOutputDesc(cboWiegandOutput.SelectedIndex.ToString()), "تنظیمات دستگاه");
                }
                else
                    return false;
            }

            // This branch is taken when the input format selection differs from the stored code;
            // otherwise the else branch only checks the user-specific text.
            if (!dtDeviceInfo.Rows[0]["InputFormat"].ToString().Trim().Equals(cboInputFormat.SelectedIndex.ToString()) && cboInputFormat.SelectedIndex != -1)  //NOT EQUAL
            {
                // The literal "123" is stored as the format code instead of the index. Because &&
                // short-circuits, InputFormatSpecific is not written if the first write fails, and
                // the method returns false.
                if (cboInputFormat.SelectedIndex == 4)  //IF USER SELECT USER SPECIFIC THEN SEND THE VALUE FROM USER SPECIFIC TEXTBOX
                {
                    if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "InputFormat", "123") &&
                        clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "InputFormatSpecific", txtWiegandInputFormat.Text)
                        )
                    {
                        isShowAlert = true;
                        // For the user-specific case, the new side of the audit is the raw textbox
                        // text rather than a description.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "InputFormat", strItemID, strDeviceSN, "فرمت ورودی", GetWiegandOutputFormatDesc(dtDeviceInfo.Rows[0]["InputFormat"].ToString().Trim()), txtWiegandInputFormat.Text.Trim(), "تنظیمات دستگاه");
                    }
                    else
                        return false;
                }
                else
                {
                    // For any other format, InputFormatSpecific is written as an empty string, so
                    // a user-specific text saved earlier does not remain beside a standard format.
                    if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "InputFormat", cboInputFormat.SelectedIndex.ToString()) &&
                        clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "InputFormatSpecific", "")
                        )
                    {
                        isShowAlert = true;
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "InputFormat", strItemID, strDeviceSN, "فرمت ورودی", GetWiegandOutputFormatDesc(dtDeviceInfo.Rows[0]["InputFormat"].ToString().Trim()), GetWiegandOutputFormatDesc(cboInputFormat.SelectedIndex.ToString()), "تنظیمات دستگاه");
                    }
                    else
                        return false;
                }
            }
            else
            {
                // This is reached when the stored format equals the selection or nothing is
                // selected; only index 4 leads to a comparison of the specific text.
                if (cboInputFormat.SelectedIndex == 4)
                {
                    if (!dtDeviceInfo.Rows[0]["InputFormatSpecific"].ToString().Trim().Equals(txtWiegandInputFormat.Text.Trim()))
                    {
                        // Both fields are written again even though only the specific text
                        // differs, so the pair stays consistent.
                        if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "InputFormat", "123") &&
                        clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "InputFormatSpecific", txtWiegandInputFormat.Text)
                        )
                        {
                            isShowAlert = true;
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "InputFormat", strItemID, strDeviceSN, "فرمت ورودی", dtDeviceInfo.Rows[0]["InputFormatSpecific"].ToString().Trim(), txtWiegandInputFormat.Text.Trim(), "تنظیمات دستگاه");
                        }
                        else
                            return false;
                    }
                }
            }

            // Text fields have no "nothing selected" case. The comparison is trimmed but the write
            // is not, so " 26" against a stored "26" writes nothing, while an empty textbox
            // overwrites a non-empty stored value with "".
            if (!dtDeviceInfo.Rows[0]["WPulseWidth"].ToString().Trim().Equals(txtWiegandPulseWidth.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "WPulseWidth", txtWiegandPulseWidth.Text))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "WPulseWidth", strItemID, strDeviceSN, "پهنای پالس خوانده شده", dtDeviceInfo.Rows[0]["WPulseWidth"].ToString().Trim(), txtWiegandPulseWidth.Text.Trim(), "تنظیمات دستگاه");
                }
                else
                    return false;
            }

            if (!dtDeviceInfo.Rows[0]["WPulseInterval"].ToString().Trim().Equals(txtWiegandPulseInterval.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "WPulseInterval", txtWiegandPulseInterval.Text))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "WPulseInterval", strItemID, strDeviceSN, "فاصله ی پالس خوانده شده", dtDeviceInfo.Rows[0]["WPulseInterval"].ToString().Trim(), txtWiegandPulseInterval.Text.Trim(), "تنظیمات دستگاه");
                }
                else
                    return false;
            }

            // The bit count is stored exactly as typed; the shown code does not check that it is
            // numeric.
            if (!dtDeviceInfo.Rows[0]["WiegandBits"].ToString().Trim().Equals(txtWiegandBits.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "WiegandBits", txtWiegandBits.Text))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "WiegandBits", strItemID, strDeviceSN, "بیت های وایگند خروجی", dtDeviceInfo.Rows[0]["WiegandBits"].ToString().Trim(), txtWiegandBits.Text.Trim(), "تنظیمات دستگاه");
                }
                else
                    return false;
            }

            // The input type reuses GetWiegandOutputDesc for its audit descriptions, the same
            // helper used for the output type.
            if (!dtDeviceInfo.Rows[0]["InputType"].ToString().Trim().Equals(cboWiegandInput.SelectedIndex.ToString()) && cboWiegandInput.SelectedIndex != -1)
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "InputType", cboWiegandInput.SelectedIndex.ToString()))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "InputType", strItemID, strDeviceSN, "نوع ورودی", GetWiegandOutputDesc(dtDeviceInfo.Rows[0]["InputType"].ToString().Trim()), GetWiegandOutputDesc(cboWiegandInput.SelectedIndex.ToString()), "تنظیمات دستگاه");
                }
                else
                    return false;
            }
            // These two fields are written on every call, with no comparison and no audit entry. A
            // failed write here does not return false, and a successful one sets isShowAlert even
            // when the value is unchanged.
            if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "OutputWidth", txtOutputWidth.Text))
                isShowAlert = true;
            if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "OutputInterval", txtOutputInterval.Text))
                isShowAlert = true;

            // Reaching this line means every compared write that was attempted succeeded.
            return true;
        }

        /// <summary>
        /// Writes verification settings in order: fingerprint and face match thresholds for 1:1 and
        /// 1:N, the multi-verify flag, then the fingerprint and face algorithm codes. The return
        /// value and isShowAlert follow the same rules as the Wiegand tab.
        /// </summary>
        protected bool UpdateBiometricTab(ref bool isShowAlert)
        {
            // Update Verification TAB
            string strDeviceSN = dtDeviceInfo.Rows[0]["SN"].ToString();
            string strItemID = GetParentItemID().ToString();

            // Threshold combo boxes are compared and stored by their Text, not their index, so the
            // stored value is the displayed number itself.
            if (!dtDeviceInfo.Rows[0]["FPThr1_1"].ToString().Trim().Equals(cboFP11Thr.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "FPThr1_1", cboFP11Thr.Text))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "FPThr1_1", strItemID, strDeviceSN, "درصد تطبیق اثر انگشت در حالت 1:1", dtDeviceInfo.Rows[0]["FPThr1_1"].ToString().Trim(), cboFP11Thr.Text.Trim(), "تنظیمات دستگاه");
                }
                else
                    return false;
            }

            if (!dtDeviceInfo.Rows[0]["FPThr1_N"].ToString().Trim().Equals(cboFP1NThr.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "FPThr1_N", cboFP1NThr.Text))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "FPThr1_N", strItemID, strDeviceSN, "درصد تطبیق اثر انگشت در حالت 1:N", dtDeviceInfo.Rows[0]["FPThr1_N"].ToString().Trim(), cboFP1NThr.Text.Trim(), "تنظیمات دستگاه");
                }
                else
                    return false;
            }

            if (!dtDeviceInfo.Rows[0]["FaceThr1_1"].ToString().Trim().Equals(cboFace11Thr.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "FaceThr1_1", cboFace11Thr.Text))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "FaceThr1_1", strItemID, strDeviceSN, "درصد تطبیق چهره در حالت 1:1", dtDeviceInfo.Rows[0]["FaceThr1_1"].ToString().Trim(), cboFace11Thr.Text.Trim(), "تنظیمات دستگاه");
                }
                else
                    return false;
            }

            if (!dtDeviceInfo.Rows[0]["FaceThr1_N"].ToString().Trim().Equals(cboFace1NThr.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "FaceThr1_N", cboFace1NThr.Text))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "FaceThr1_N", strItemID, strDeviceSN, "درصد تطبیق چهره در حالت 1:N", dtDeviceInfo.Rows[0]["FaceThr1_N"].ToString().Trim(), cboFace1NThr.Text.Trim(), "تنظیمات دستگاه");
                }
                else
                    return false;
            }



            // The multi-verify flag is stored as the selected index string, and its audit values
            // are turned into text with GetYesNoDesc.
            if (!dtDeviceInfo.Rows[0]["Multi1_1Enable"].ToString().Trim().Equals(cbo11Verify.SelectedIndex.ToString()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "Multi1_1Enable", cbo11Verify.SelectedIndex.ToString()))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "DoorSensorEnable", strItemID, strDeviceSN, "فعال بودن تطبیق چند چیدمان در حالت تایید", GetYesNoDesc(dtDeviceInfo.Rows[0]["Multi1_1Enable"].ToString().Trim()), GetYesNoDesc(cbo11Verify.SelectedIndex.ToString().Trim()), "تنظیمات دستگاه");
                }
                else
                    return false;
            }

            // The combo box index is mapped to a stored algorithm code: index 1 gives "3", and any
            // other index, including -1, gives "0".
            string strFPAlgVer = "0";
            if (cboFPAlgvr.SelectedIndex == 1) strFPAlgVer = "3";
            // The comparison uses the mapped code, so index 0 with a stored "0" writes nothing.
            if (!dtDeviceInfo.Rows[0]["FPAlgVer"].ToString().Trim().Equals(strFPAlgVer))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "FPAlgVer", strFPAlgVer))
                {
                    isShowAlert = true;
                    // Both audit values are codes passed through GetFPAlgvrDesc, not combo box
                    // indexes.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "FPAlgVer", strItemID, strDeviceSN, "الگوریتم اثر انگشت", GetFPAlgvrDesc(dtDeviceInfo.Rows[0]["FPAlgVer"].ToString().Trim()), GetFPAlgvrDesc(strFPAlgVer), "تنظیمات دستگاه");
                }
                else
                    return false;
            }

            // Same mapping for face: index 1 gives "5", and every other index gives "0".
            string strFaceAlgVer = "0";
            if (cboFaceAlgvr.SelectedIndex == 1) strFaceAlgVer = "5";
            if (!dtDeviceInfo.Rows[0]["FaceAlgVer"].ToString().Trim().Equals(strFaceAlgVer))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(strItemID, "FaceAlgVer", strFaceAlgVer))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Device.ToString(), "FaceAlgVer", strItemID, strDeviceSN, "الگوریتم چهره", GetFaceAlgvrDesc(dtDeviceInfo.Rows[0]["FaceAlgVer"].ToString().Trim()), GetFaceAlgvrDesc(strFaceAlgVer), "تنظیمات دستگاه");
                }
                else
                    return false;
            }

            // All biometric writes that were needed succeeded.
            return true;
        }
    }
}
