/*
 * Provides a device filter control that keeps the selection as an all-devices flag plus a
 * comma-separated string of device identifiers, shown in the text box as a translated summary with
 * a tooltip list. The button handler opens the device picker with the current selection and an
 * attendance-related flag worked out from the report chosen in the main window. GetSelectedDevice
 * turns the string into a quoted, comma-separated list, and DisplayDevice rebuilds the text box by
 * looking each entry up as an IP address or a serial number. Exceptions in these methods are
 * logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for DeviceSelection.xaml
    /// </summary>
    public partial class DeviceSelection
    {
        /// <summary>
        /// Language the group box header was last translated into; init retranslates only when the
        /// current setting differs.
        /// </summary>
        private string _LanguageCode = string.Empty;

        /// <summary>
        /// Comma-separated device identifiers, meaningful only while bAllDevice is false;
        /// DisplayDevice rewrites it without single quotes.
        /// </summary>
        public string sDeviceSerialNo { get; set; }

        public bool bAllDevice { get; set; }

        public DeviceSelection()
        {
            try
            {
                InitializeComponent();

                PopulateMultilingual();

                _LanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                bAllDevice = true;
                sDeviceSerialNo = string.Empty;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DEVICE SELECTION", "METHOD: CLASS_CONTRUCTOR", ex.ToString());
            }
        }
        protected void PopulateMultilingual()
        {
            gbDevice.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Device");
        }

        private void btnDevice_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sDeviceName = string.Empty;
                string sDeviceNameDisplay = string.Empty;
                string sDeviceNameToolTip = string.Empty;
                List<string> lList = new List<string>();

                // Only the attendance log and daily attendance summary report items map to nonzero
                // codes; any other report passes 0 to IsReportAttendanceRelated.
                int iReportType = 0;
                if (MainWindow.gCurrentSelectedReportType == "ReportItem_AttendanceLog") iReportType = 2;
                if (MainWindow.gCurrentSelectedReportType == "ReportItem_DailyAttendanceSummary") iReportType = 12;

                bool isAttenRelatedRpt = (AppLib.Data.Function.IsReportAttendanceRelated(iReportType) == true) ? true : false;

                // The dialog gets the current identifiers and the all flag; nothing is updated
                // unless ShowDialog returns true, so cancelling keeps the old selection.
                Ingress.reports.popup.wDevice w = new Ingress.reports.popup.wDevice(sDeviceSerialNo, bAllDevice, true, isAttenRelatedRpt, false, false, false);
                if (w.ShowDialog() == true)
                {
                    bAllDevice = w.AllSelected;
                    sDeviceSerialNo = w.DevSerialNo;

                    sDeviceName = w.DevName;
                    if (bAllDevice == true)
                    {
                        sDeviceNameDisplay = sDeviceName;
                        sDeviceNameToolTip = null;
                    }
                    else
                    {
                        // Specific devices arrive as comma-separated names, e.g. "Gate1,Gate2"
                        // becomes two entries for the display text and the tooltip list.
                        lList = sDeviceName.Split(',').ToList();
                        if (lList.Count > 0)
                        {
                            sDeviceNameDisplay = AppLib.Data.Function.Report_tbDisplayFormat_Text(lList);
                            sDeviceNameToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(lList);
                        }
                        else
                        {
                            // In this fallback sDeviceSerialNo holds the translated "All" text
                            // rather than the empty string init uses; GetSelectedDevice ignores it
                            // because bAllDevice is now true.
                            bAllDevice = true;
                            sDeviceName = sDeviceSerialNo = AppLib.lib.clsFuncs.PopulateMultilangual("All");
                            sDeviceNameDisplay = sDeviceName;
                            sDeviceNameToolTip = null;
                        }
                    }

                    txtDevice.Text = sDeviceNameDisplay;
                    txtDevice.ToolTip = sDeviceNameToolTip;
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DEVICE SELECTION", "METHOD: BUTTON DEVICE CLICK", ex.ToString());
            }
        }
        public void init()
        {
            try
            {
                if (_LanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    _LanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }
                
                // Same reset the constructor performs, plus the translated "All" text and a
                // cleared tooltip.
                bAllDevice = true;
                sDeviceSerialNo = string.Empty;
                txtDevice.Text = AppLib.lib.clsFuncs.PopulateMultilangual("All");
                txtDevice.ToolTip = null;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DEVICE SELECTION", "METHOD: DEVIEC SELECTION - INIT", ex.ToString());
            }
        }
        public string GetSelectedDevice()
        {
            try
            {
                // An empty string means every device; an exception below also returns an empty
                // string, so callers cannot tell the two apart.
                if (bAllDevice == true)
                {
                    return "";
                }
                string sTmp = string.Empty;
                // Each entry is trimmed and wrapped in single quotes: " A , B" trims to "A , B",
                // splits into "A " and " B", builds "'A','B'," and loses the final comma to give
                // "'A','B'".
                string[] sSelDevice = sDeviceSerialNo.Trim().Split(',');

                foreach (string sTmp2 in sSelDevice)
                {
                    sTmp = sTmp + "'" + sTmp2.Trim() + "',";
                }
                return AppLib.lib.clsCommon.RemoveLastChar(sTmp, 1);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DEVICE SELECTION", "METHOD: DEVIEC SELECTION - GET SELECTED DEVICE", ex.ToString());
                return "";
            }
        }
        public void DisplayDevice()
        {
            try
            {
                if (bAllDevice == true)
                {
                    DisplayText(AppLib.lib.clsFuncs.PopulateMultilangual("All"));
                    DisplayToolTip(null);
                }
                else
                {
                    String sDevice = string.Empty;
                    String sDeviceToolTip = string.Empty;
                    List<string> lList = new List<string>();
                    List<string> lDeviceName = new List<string>();
                    // Stripping single quotes first lets this accept the quoted form that
                    // GetSelectedDevice produces, and the stripped value is stored back into the
                    // property.
                    sDeviceSerialNo = sDeviceSerialNo.Replace("'", "");

                    lList = sDeviceSerialNo.Split(',').ToList();
                    foreach (string str in lList)
                    {
                        if (str.Contains('.'))
                            lDeviceName.Add(AppLib.Data.Function.GetDeviceNameByIpAddress(str));
                        else
                            lDeviceName.Add(AppLib.lib.clsFuncs.GetDeviceNameBySerialNo(str));
                    }

                    sDevice = AppLib.Data.Function.Report_tbDisplayFormat_Text(lDeviceName);
                    sDeviceToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(lDeviceName);

                    DisplayText(sDevice);
                    DisplayToolTip(sDeviceToolTip);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DEVICE SELECTION", "METHOD: DEVIEC SELECTION - DISPLAY DEVICE", ex.ToString());
            }
        }
        /// <summary>
        /// Writes only the box text; the selection state is left unchanged.
        /// </summary>
        public void DisplayText(string sText)
        {
            txtDevice.Text = sText;
        }
        public void DisplayToolTip(string sTooltip)
        {
            txtDevice.ToolTip = sTooltip;
        }
    }
}
