/*
 * Fills the device panel's combo boxes with their choices. Date selectors are handed to a shared
 * helper, and the serial, Wiegand, fingerprint, attendance, idle and anti-passback settings get
 * fixed option lists. The communication-mode list depends on the controller type. Each method
 * works on its own controls and keeps no state between calls, and the list loaders clear a control
 * before adding to it, so calling them again does not duplicate entries.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using AppLib.Data.model;
using AppLib.model;
using DevExpress.Xpf.Docking;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Device
{
    public partial class pnlDevice : UserControl
    {
        /// <summary>
        /// Passes one list instance to the date helper twice, once for cboDate and once for
        /// cboDate_OP, so both calls share it.
        /// </summary>
        protected void PopulateComboBox()
        {
            List<AppLib.Data.model.SelectionDateClass> _lstdate = new List<AppLib.Data.model.SelectionDateClass>();
            AppLib.Data.Function.ComboBoxEdit_Selection_Date(_lstdate, cboDate);
            AppLib.Data.Function.ComboBoxEdit_Selection_Date(_lstdate, cboDate_OP);
        }

        /// <summary>
        /// Same helper as PopulateComboBox, but only for cboDate_OP, with a fresh list.
        /// </summary>
        protected void PopulateComboBoxOP()
        {
            List<AppLib.Data.model.SelectionDateClass> _lstdate = new List<AppLib.Data.model.SelectionDateClass>();
            AppLib.Data.Function.ComboBoxEdit_Selection_Date(_lstdate, cboDate_OP);
        }

        /// <summary>
        /// Same helper as PopulateComboBox, but only for cboDate, with a fresh list.
        /// </summary>
        protected void PopulateComboBoxEvents()
        {
            List<AppLib.Data.model.SelectionDateClass> _lstdate = new List<AppLib.Data.model.SelectionDateClass>();
            AppLib.Data.Function.ComboBoxEdit_Selection_Date(_lstdate, cboDate);
        }

        /// <summary>
        /// Rebuilds every fixed-choice combo box. Each is cleared first, so item positions always
        /// match the order of the Add calls below.
        /// </summary>
        protected void LoadDropdownlist()
        {
            try
            {
                cboBaudrate.Items.Clear();
                cboBaudrate.Items.Add("9600");
                cboBaudrate.Items.Add("19200");
                cboBaudrate.Items.Add("38400");
                cboBaudrate.Items.Add("57600");
                cboBaudrate.Items.Add("115200");
                cboBaudrate.Items.Add("230400");
                cboBaudrate.Items.Add("460800");
                cboBaudrate.Items.Add("921600");

                cboPort.Items.Clear();
                // Produces nine entries, COM1 through COM9, each prefixed with a3J1IfJHMZh.
                for (int index = 1; index <= 9; index++)
                    cboPort.Items.Add(a3J1IfJHMZh + "COM" + index);

                cboWiegandInput.Items.Clear();
                cboWiegandInput.Items.Add(strOff);
                cboWiegandInput.Items.Add(strOn);

                // The input format list has the four shared format entries plus strCustom, whereas
                // the output format list below has only the four.
                cboInputFormat.Items.Clear();
                cboInputFormat.Items.Add(d7h15SYIBcf);
                cboInputFormat.Items.Add(KIj15AXjJfY);
                cboInputFormat.Items.Add(Of015MQuDtt);
                cboInputFormat.Items.Add(jq015qWOMPP);
                cboInputFormat.Items.Add(strCustom);

                cboWiegandOutputFormat.Items.Clear();
                cboWiegandOutputFormat.Items.Add(d7h15SYIBcf);
                cboWiegandOutputFormat.Items.Add(KIj15AXjJfY);
                cboWiegandOutputFormat.Items.Add(Of015MQuDtt);
                cboWiegandOutputFormat.Items.Add(jq015qWOMPP);

                cboWiegandOutput.Items.Clear();
                cboWiegandOutput.Items.Add(strOff);
                cboWiegandOutput.Items.Add(strOn);

                // For each Yes/No list here, index 0 is No and index 1 is Yes.
                cbo11Verify.Items.Clear();
                cbo11Verify.Items.Add(AppLib.lib.clsLanguage.YesNo_No);
                cbo11Verify.Items.Add(AppLib.lib.clsLanguage.YesNo_Yes);

                cboFPAlgvr.Items.Clear();
                cboFPAlgvr.Items.Add("ZKFinger_10.0");
                cboFPAlgvr.Items.Add("ZKFinger_9.0");

                cboSaveAttendance.Items.Clear();
                cboSaveAttendance.Items.Add(AppLib.lib.clsLanguage.YesNo_No);
                cboSaveAttendance.Items.Add(AppLib.lib.clsLanguage.YesNo_Yes);

                cboSaveFalseLog.Items.Clear();
                cboSaveFalseLog.Items.Add(AppLib.lib.clsLanguage.YesNo_No);
                cboSaveFalseLog.Items.Add(AppLib.lib.clsLanguage.YesNo_Yes);

                cboIdleAction.Items.Clear();
                cboIdleAction.Items.Add(strShutdownDevice);
                cboIdleAction.Items.Add(strSleepDevice);

                cboAntipassMode.Items.Clear();
                cboAntipassMode.Items.Add(strNone);
                cboAntipassMode.Items.Add(strOnlyOneDoor);
                cboAntipassMode.Items.Add(strOnlyTwoDoors);
                cboAntipassMode.Items.Add(strBoth);
                cboAntipassMode.Items.Add(Gl51I0Cocoq);

                cboAntipassMasterState.Items.Clear();
                cboAntipassMasterState.Items.Add(strNone);
                cboAntipassMasterState.Items.Add(strConsole);
                cboAntipassMasterState.Items.Add(strCardMaster);
            }
            catch (Exception ex)
            {
                // On an exception only the message is logged and the method returns, so controls
                // filled before the failing step keep their items and the rest stay as they were.
                AppLib.lib.clsFuncs.WriteErrorLog("PopulateUserGroup", "System", "Exception", ex.Message);
            }
        }

        /// <summary>
        /// Builds the communication-mode items by controller type and then selects the entry whose
        /// sID equals id as a string.
        /// </summary>
        protected void LoadDropdownCommunicationMode(Object id, string controllerFlag)
        {
            try
            {
                // ToInt runs before the null check on id, so a null id only fails later, at the
                // ToString call for the selection.
                int _id = AppLib.lib.clsCommon.ToInt(id);
                List<CommunicationMode> FB = new List<CommunicationMode>();
                FB.Clear();
                FB.Add(new CommunicationMode { sID = "TCPIP", sName = VUP15sOQaqr });
                FB.Add(new CommunicationMode { sID = "Serialport", sName = Qjj15dBwwPT });

                // "master" gets only TCPIP and Serialport. Any other value, including null, also
                // gets Bluetooth, and "fingerprint" adds seven more for ten in total.
                if (controllerFlag != "master")
                {
                    // Some display names go through PopulateMultilangual while others are the
                    // literal mode strings.
                    FB.Add(new CommunicationMode { sID = "Bluetooth", sName = AppLib.lib.clsFuncs.PopulateMultilangual("Bluetooth") });
                    if (controllerFlag == "fingerprint")
                    {
                        FB.Add(new CommunicationMode { sID = "4G", sName = AppLib.lib.clsFuncs.PopulateMultilangual("4G") });
                        FB.Add(new CommunicationMode { sID = "GPRS", sName = i1O15yVfy8g + ("GPRS") });
                        FB.Add(new CommunicationMode { sID = "3G", sName = ("3G") });
                        FB.Add(new CommunicationMode { sID = "LAN_Port", sName = AppLib.lib.clsFuncs.PopulateMultilangual("LAN_Port") });
                        FB.Add(new CommunicationMode { sID = "LAN_PoE", sName = ("LAN_PoE") });
                        FB.Add(new CommunicationMode { sID = "Wi-Fi", sName = ("Wi-Fi") });
                        FB.Add(new CommunicationMode { sID = "4G (nano SIM Card)", sName = ("4G (nano SIM Card)") });
                    }
                }
                else
                {
                    if (Convert.ToString(id) == "None")
                        _id = 0;
                }

                // Items are bound as objects. The control shows sName and uses sID as the key, so
                // ItemsSource, DisplayMember and ValueMember must be set before looking up the
                // index by key.
                cboCommMode.ItemsSource = FB;
                cboCommMode.DisplayMember = "sName";
                cboCommMode.ValueMember = "sID";
                // For example, id "Serialport" matches the second item, so index 1 is selected.
                cboCommMode.SelectedIndex = cboCommMode.GetIndexByKeyValue(id.ToString());
            }
            catch
            {
                // If anything in the try fails, the first entry is selected.
                cboCommMode.SelectedIndex = 0;
            }
        }
    }
}
