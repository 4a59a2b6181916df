/*
 * Saves the device panel's network tab by comparing each field on the tab with a column of the
 * first row of dtDeviceInfo. Changed values are written through clsFuncs.UpdateDeviceIPURL or
 * clsFuncs.UpdateDeviceSettingByIDDevice, and a successful write sets isShowAlert and, in all but
 * one case, adds a WriteAuditTrail entry with the old and new values. Steps run in a fixed order.
 * In most steps a failed write returns false at once, so settings written earlier stay saved and
 * later ones are never tried. dtDeviceInfo must hold at least one row before the call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using AppLib.lib;
using Jqjn5mRAshI2bvUF4lw;
namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for pnlDevice.xaml
    /// </summary>
    public partial class pnlDevice : UserControl
    {
        /// <summary>
        /// Update device in network settings
        /// </summary>
        /// <param name="isShowAlert"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool UpdateNetworkTab(ref bool isShowAlert)
        {
            // OldName is read from the row before anything is written. It is passed unchanged to
            // every WriteAuditTrail call below, so all audit entries from one save share the same
            // reference value.
            string OldName = dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1142892)].ToString();
            // The parent item ID is turned into a string once. It is the key for every update and
            // audit call in this method.
            string deviceId = GetParentItemID().ToString();
            string domain = String.Empty;
            string ipAddress = String.Empty;

            if (clsCommon.IsIP(txtTcpIpAddress.Text.Trim()))
            {
                ipAddress = txtTcpIpAddress.Text.Trim();
                domain = String.Empty;
            }
            else
            {
                ipAddress = clsCommon.GetIpAddressByURL(txtTcpIpAddress.Text.Trim());
                domain = txtTcpIpAddress.Text.Trim();
            }

            // The stored value is compared with the resolved ipAddress, not with the typed text. A
            // new host name that resolves to the stored IP therefore triggers no write and no
            // audit entry.
            if (!dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1142916)].ToString().Trim().Equals(ipAddress))
            {
                // A single call writes both the IP and the domain. Success is the only path that
                // reaches the audit step.
                if (clsFuncs.UpdateDeviceIPURL(deviceId, ipAddress, domain))
                {
                    // isShowAlert is only ever set to true here and below and never reset. When
                    // nothing changes, the caller's own value comes back untouched.
                    isShowAlert = true;
                    // One of two audit entries is written, chosen by whether another stored column
                    // is non-empty. Either way, the new value logged is the typed text rather than
                    // the resolved IP.
                    if(dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1142938)].ToString().Trim() != "")
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1142948), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1142964), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1142992)].ToString().Trim(), txtTcpIpAddress.Text.Trim(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143002));
                    else
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143022), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143038), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143066)].ToString().Trim(), txtTcpIpAddress.Text.Trim(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143088));
                }
                else
                {
                    return false;
                }
            }

            // ChangeIPAdd stays empty while the checkbox is cleared. Unticking the box is
            // therefore compared with the stored value as an empty string.
            var ChangeIPAdd = String.Empty;

            if (chkChangeIPAdd.IsChecked == true)
            {
                ChangeIPAdd = txtChangeIPAdd.Text.Trim();
            }
            // There are three outcomes when the stored value differs: the box is ticked and
            // matches the main IP, the box is ticked with a different address, or the box is
            // cleared.
            if (!dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143108)].ToString().Trim().Equals(ChangeIPAdd))
            {
                if (chkChangeIPAdd.IsChecked == true)
                {
                    // A change address equal to the main ipAddress is stored as an empty string
                    // rather than as a duplicate, and the audit records "" as the new value.
                    if (ChangeIPAdd == ipAddress)
                    {
                        if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143136), ""))
                        {
                            isShowAlert = true;
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143164), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143180), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143216)].ToString().Trim(), "", ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143244));
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // The typed change address is stored and logged. Because the outer check
                        // failed, this text is known to differ from the stored value.
                        if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143264), txtChangeIPAdd.Text.Trim()))
                        {
                            isShowAlert = true;
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143292), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143308), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143344)].ToString().Trim(), txtChangeIPAdd.Text.Trim(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143372));
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // With the box cleared, the stored setting is blanked only when it already
                    // holds a value, so an empty setting is not rewritten.
                    if (dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143392)].ToString().Trim() != "")
                    {
                        if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143420), ""))
                        {
                            isShowAlert = true;
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143448), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143464), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143500)].ToString().Trim(), "", ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143528));
                        }
                        else
                        {
                            return false;
                        }   
                    }
                }
            }

            // The gateway is compared after trimming both sides. The value passed to the update is
            // the box text as typed.
            if (!dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143548)].ToString().Trim().Equals(txtTcpgateway.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143566), txtTcpgateway.Text))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143584), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143600), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143618)].ToString().Trim(), txtTcpgateway.Text.Trim(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143636));
                }
                else
                {
                    return false;
                }
            }
            // The subnet follows the same pattern as the gateway: compare trimmed, write the box
            // text, and log old and new.
            if (!dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143656)].ToString().Trim().Equals(txtTcpSubnet.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143672), txtTcpSubnet.Text))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143688), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143704), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143720)].ToString().Trim(), txtTcpSubnet.Text.Trim(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143736));
                }
                else
                {
                    return false;
                }
            }

            // The port step is skipped when nothing is selected, which avoids calling ToString on
            // a null item. The selection goes through clsCommon.RemoveWhiteSpace, and that same
            // form is used for the comparison, the write and the audit entry.
            if (cboPort.SelectedItem != null &&
                !dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143756)].ToString().Trim().Equals(clsCommon.RemoveWhiteSpace(cboPort.SelectedItem.ToString().Trim())))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143780), clsCommon.RemoveWhiteSpace(cboPort.SelectedItem.ToString().Trim())))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143804), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143820), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143840)].ToString().Trim(), clsCommon.RemoveWhiteSpace(cboPort.SelectedItem.ToString().Trim()), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143864));
                }
                else
                {
                    return false;
                }
            }

            // The baud rate is guarded against a null selection like the port. Its selected item
            // is trimmed but not passed through RemoveWhiteSpace.
            if (cboBaudrate.SelectedItem != null &&
                !dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143884)].ToString().Trim().Equals(cboBaudrate.SelectedItem.ToString().Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143904), cboBaudrate.SelectedItem.ToString().Trim()))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143924), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143940), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143962)].ToString().Trim(), cboBaudrate.SelectedItem.ToString().Trim(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1143982));
                }
                else
                {
                    return false;
                }
            }

            // The machine value is compared trimmed against the stored column and written from the
            // box text.
            if (!dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144002)].ToString().Trim().Equals(txtMachine.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144024), txtMachine.Text))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144046), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144062), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144082)].ToString().Trim(), txtMachine.Text.Trim(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144104));
                }
                else
                {
                    return false;
                }
            }

            // cboCommMode.EditValue is read without a null check, so this step assumes a mode is
            // always selected.
            if (!dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144124)].ToString().Trim().Equals(cboCommMode.EditValue.ToString()))
            {

                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144162), cboCommMode.EditValue.ToString()))
                {
                    isShowAlert = true;
                    // The audit entry stores readable descriptions from GetCommunicationModeDesc
                    // for both the old and the new mode rather than their raw values.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144200), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144216), GetCommunicationModeDesc(dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144256)].ToString().Trim()), GetCommunicationModeDesc(cboCommMode.EditValue.ToString()), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144294));
                }
                else
                {
                    return false;
                }
            }

            var currentCommKey = dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144314)].ToString().Trim() == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144332) ? "" : dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144338)].ToString().Trim();
            var commKey = txtCommkey.Text.Trim() == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144356) ? "" : txtCommkey.Text.Trim();
            if (!currentCommKey.Equals(commKey))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144362), commKey))
                {
                    isShowAlert = true;
                    // The audit entry uses the normalised values, so an empty key is logged as ""
                    // instead of the looked-up string.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144380), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144396), currentCommKey, commKey, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144414));
                }
                else
                {
                    return false;
                }
            }

            // The current and typed new keys are normalised the same way as the first key before
            // any comparison.
            var currentNewCommKey = dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144434)].ToString().Trim() == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144458) ? "" : dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144464)].ToString().Trim();
            var newCommKey = txtNewCommkey.Text.Trim() == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144488) ? "" : txtNewCommkey.Text.Trim();
            // The new key is compared with the typed key from txtCommkey, not with the stored new
            // key. That stored value is only checked inside the branches.
            if (newCommKey != commKey)
            {
                if (chkChangeCommKey.IsChecked == true)
                { 
                    // When the stored new key equals the looked-up string, the new key is written
                    // at once and the audit records "" as the old value.
                    if (currentNewCommKey == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144494))
                    {
                        if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144502), newCommKey))
                        {
                            isShowAlert = true;
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144526), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144542), "", newCommKey, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144594));
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Otherwise the new key is written only when it differs from the stored
                        // one, so an unchanged entry causes no write and no audit entry.
                        if (newCommKey != currentNewCommKey)
                        {
                            if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144614), newCommKey))
                            {
                                isShowAlert = true;
                                clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144638), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144654), currentNewCommKey, newCommKey, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144706));
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // With chkChangeCommKey cleared, a stored new key is reset to the looked-up
                    // value, and the audit records the old key with an empty new value.
                    if (currentNewCommKey != ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144726))
                    {
                        if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144734), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144758)))
                        {
                            isShowAlert = true;
                            clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144766), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144782), currentNewCommKey, string.Empty, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144834));
                        }
                        else
                        {
                            return false;
                        }  
                    } 
                }
            }
            else
            {
                // Because of the && order, the update call always runs when this branch is
                // reached. isShowAlert and the audit entry depend on whether the stored new key
                // differs from the looked-up string. A false result here does not end the method.
                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144854), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144878)) && currentNewCommKey != ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144886))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144894), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144910), currentNewCommKey, string.Empty, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144962));
                }
            }

            // The checkbox state is turned into an int by clsCommon.ConvertBoolToInt and compared
            // with the stored column as a string.
            var autoSync = clsCommon.ConvertBoolToInt(chkAutoSync.IsChecked);
            if (!dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1144982)].ToString().Trim().Equals(autoSync.ToString()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145014), autoSync.ToString()))
                {
                    isShowAlert = true;
                    // Both sides of the audit entry go through GetYesNoDesc, so the log holds
                    // descriptions rather than the raw numbers.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145046), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145062), GetYesNoDesc(dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145118)].ToString().Trim()), GetYesNoDesc(autoSync.ToString()), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145150));
                }
                else
                {
                    return false;
                }
            }

            // Port forwarding uses the same int conversion, string comparison and GetYesNoDesc
            // audit as the auto sync setting.
            var portForward = clsCommon.ConvertBoolToInt(chkPortForwarding.IsChecked);
            if (!dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145170)].ToString().Trim().Equals(portForward.ToString()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145202), portForward.ToString()))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145234), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145250), GetYesNoDesc(dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145278)].ToString().Trim()), GetYesNoDesc(portForward.ToString()), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145310));
                }
                else
                {
                    return false;
                }
            }

            // The TCP port is trimmed for the comparison, the write and the audit entry alike.
            if (!dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145330)].ToString().Trim().Equals(txtTcpPort.Text.Trim()))
            {
                if (clsFuncs.UpdateDeviceSettingByIDDevice(deviceId, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145342), txtTcpPort.Text.Trim()))
                {
                    isShowAlert = true;
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.tblIngressusDevice.ToString(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145354), deviceId, OldName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145370), dtDeviceInfo.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145382)].ToString().Trim(), txtTcpPort.Text.Trim(), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1145394));
                }
                else
                {
                    return false;
                }
            }

            // The method reaches true only when every step either found no change or reported a
            // successful write. The lone exception is the new-key reset above, which can fail
            // without stopping the save.
            return true;
        }
    }
}
