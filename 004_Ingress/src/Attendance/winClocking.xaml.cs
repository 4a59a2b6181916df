/*
 * Shows a dialog that lists the clocking records of one attendance cell, marks the record that
 * matches the cell's current value, and shows rounded times when the schedule defines rounding.
 * ShowDetails is the entry point: it turns the cell code into a localized window title, keeps the
 * user id in GroupID, and then calls LoadClocking. LoadClocking reads the schedule for the date
 * and decides whether rounding applies. It keeps only the rows from the slot's devices, looks up a
 * photo id for each row through GetID, and binds the resulting Clocking list to the list box and
 * the device combo. Errors are written to the error log rather than thrown.
 */
using AppLib;
using AppLib.lib;
using AppLib.model;
using Ingress;
using Ingress.Attendance;
using Ingress.Resources;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using TreeViewHelpers;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winClocking.xaml
    /// </summary>
    public partial class winClocking : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Rebuilt from scratch on every load and used as the list box's item source, so it holds
        /// only the rows of the latest call.
        /// </summary>
        public List<Clocking> _clockCollection;
        /// <summary>
        /// Holds the raw cell code passed to ShowDetails until SetCellCode replaces it with the
        /// display name used in the title.
        /// </summary>
        string _cellCood = string.Empty;
        /// <summary>
        /// Holds the user id from ShowDetails; GetID reads it, so it must be set before
        /// LoadClocking runs.
        /// </summary>
        string GroupID = string.Empty;

        public winClocking()
        {
            // Controls must exist before the language helper can set their captions, so this order
            // matters.
            InitializeComponent();
            ControlInvoker.SetFormMultiLanguages(this);
        }

        public void ShowDetails(System.Data.DataTable dTable, string Sche, DateTime dTime, string header, string cellValue, int iSlot, string originalClocking, string userid)
        {
            try
            {
                // The raw header is also passed unchanged to LoadClocking below, which switches on
                // the untranslated code.
                _cellCood = header;
                SetCellCode();
                GroupID = userid;
                // Any exception from the steps above is caught and logged, so a failed load leaves
                // the window open with whatever was bound before the failure.
                LoadClocking(dTable, Sche, dTime, header, cellValue, iSlot, originalClocking);
            }
            catch (System.Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Error in winClocking", "ShowDetails", ex.ToString());
            }
        }

        private void SetCellCode()
        {
            // A code other than the six listed leaves _cellCood unchanged, so the title then ends
            // with the raw header text.
            switch (_cellCood)
            {
                case "IN":
                    _cellCood = MainWindow.gContentInName;
                    break;
                case "BREAK":
                    _cellCood = MainWindow.gContentBreakName;
                    break;
                case "RESUME":
                    _cellCood = MainWindow.gContentResumeName;
                    break;
                case "OUT":
                    _cellCood = MainWindow.gContentOutName;
                    break;
                case "OT":
                    _cellCood = MainWindow.gContentOTName;
                    break;
                case "DONE":
                    _cellCood = MainWindow.gContentDoneName;
                    break;
            }

            // The title is the localized caption plus the display name, for example caption, " -
            // ", and whatever MainWindow.gContentInName holds for "IN".
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Winclocking_Title") + " - " + _cellCood;
            btnOK.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Winclocking_btnOK");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Winclocking_btnCancel");
            txtDesc1.Text = "* " + AppLib.lib.clsFuncs.PopulateMultilangual("Winclocking_Text1");
            txtDesc2.Text = "* " + AppLib.lib.clsFuncs.PopulateMultilangual("Winclocking_Text2");
        }

        private void LoadClocking(System.Data.DataTable dTable, string schcode, DateTime dt, string cellCode, string cellValue, int slot, string originalClocking)
        {
            bool isChecked = false;
            bool isCheckedFound = false;
            bool isSchCode = false;
            bool isDevice = false;
            bool isCheckedRow = false;

            int roundInOut = 0;
            int roundInOutMin = 0;

            int actualClockingToMinute = -1;
            int newClockingToMinute = -1;

            string newClocking = string.Empty;
            string actualClocking = string.Empty;

            // One device list per slot, in the order in, break, resume, out, OT, done, so slot n
            // maps to index n - 1.
            List<string>[] aStyle = new List<string>[6];

            try
            {
                // The selected clocking is passed through Convert2400ToAMPM when the 24-hour
                // setting is on, so it can be compared with the row's CLOCKINGTIME text below.
                actualClocking = AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24 ? AppLib.lib.clsFuncs.Convert2400ToAMPM(originalClocking) : originalClocking;

                ObjSche iSche = new ObjSche();
                ObjScheSettings iScheSettings = new ObjScheSettings();
                // Fills iSche and iScheSettings for the date and the numeric schedule code; the
                // rounding values and device lists below come from iSche.
                AppLib.lib.clsFuncs.SetObjectSchedule(iSche, iScheSettings, dt, AppLib.lib.clsCommon.ToInt(schcode));

                // Picks the rounding pair for the cell's column; an unknown code leaves both at 0,
                // which falls through to the first or last rounding check.
                switch (cellCode)
                {
                    case "IN":
                        roundInOut = iSche.round_in;
                        roundInOutMin = iSche.round_in_min;
                        break;
                    case "BREAK":
                        roundInOut = iSche.round_break;
                        roundInOutMin = iSche.round_break_min;
                        break;
                    case "RESUME":
                        roundInOut = iSche.round_resume;
                        roundInOutMin = iSche.round_resume_min;
                        break;
                    case "OUT":
                        roundInOut = iSche.round_out;
                        roundInOutMin = iSche.round_out_min;
                        break;
                    case "OT":
                        roundInOut = iSche.round_ot;
                        roundInOutMin = iSche.round_ot_min;
                        break;
                    case "DONE":
                        roundInOut = iSche.round_done;
                        roundInOutMin = iSche.round_done_min;
                        break;
                }

                // Rounding applies when the column's own pair is fully set (both non-zero), or
                // when the last or the first rounding triple has no -1 in it; only if all three
                // fail does isSchCode stay false.
                if (roundInOut == 0 || roundInOutMin == 0)
                {
                    if (iSche.last_rounding == -1 || iSche.last_rounding_from == -1 || iSche.last_rounding_to == -1)
                    {
                        if (iSche.first_rounding == -1 || iSche.first_rounding_from == -1 || iSche.first_rounding_to == -1)
                        {
                            isSchCode = false;
                        }
                        else
                        {
                            isSchCode = true;
                        }
                    }
                    else
                    {
                        isSchCode = true;
                    }
                }
                else
                {
                    isSchCode = true;
                }

                if (isSchCode == true)
                {
                    isDevice = true;
                }

                aStyle[0] = iSche.in_device;
                aStyle[1] = iSche.break_device;
                aStyle[2] = iSche.resume_device;
                aStyle[3] = iSche.out_device;
                aStyle[4] = iSche.ot_device;
                aStyle[5] = iSche.done_device;

                // A slot with a non-empty device list turns on filtering, so only clockings from
                // those devices are listed; a slot outside 1 to 6 leaves filtering off.
                switch (slot)
                {
                    case 1:
                        isCheckedRow = iSche.in_device.Count == 0 ? false : true;
                        break;
                    case 2:
                        isCheckedRow = iSche.break_device.Count == 0 ? false : true;
                        break;
                    case 3:
                        isCheckedRow = iSche.resume_device.Count == 0 ? false : true;
                        break;
                    case 4:
                        isCheckedRow = iSche.out_device.Count == 0 ? false : true;
                        break;
                    case 5:
                        isCheckedRow = iSche.ot_device.Count == 0 ? false : true;
                        break;
                    case 6:
                        isCheckedRow = iSche.done_device.Count == 0 ? false : true;
                        break;
                }

                _clockCollection = new List<Clocking>();
                foreach (System.Data.DataRow dr in dTable.Rows)
                {
                    string deviceName = AppLib.Data.Function.GetDeviceName(dr["DEVICESN"].ToString());
                    // An empty name means the serial was not found, so a localized fallback text
                    // is shown instead.
                    if (deviceName == string.Empty)
                    {
                        deviceName = AppLib.lib.clsFuncs.PopulateMultilangual_Original("Winclocking_DeviceExist", "Winclocking_DeviceNotExist");
                    }

                    if (isCheckedRow == true)
                    {
                        if (!aStyle[slot - 1].Contains(dr["DEVICESN"].ToString()))
                        {
                            // Skipped rows do not reach the isCheckedFound update at the end of
                            // the loop.
                            continue;
                        }
                    }

                    // Photo lookup by the group's user id and the row's date; a non-empty id turns
                    // on the image for that row.
                    string ID = GetID(GroupID, AppLib.lib.clsCommon.ToDateTime(dr["CLOCKINGDATE"].ToString()));
                    bool imageShow = false;

                    if (ID != string.Empty)
                        imageShow = true;

                    if (isDevice == true)
                    {
                        // Only the row whose time equals the converted selected clocking is
                        // checked, and it keeps the cell's own value and the original clocking
                        // rather than a rounded one.
                        isChecked = dr["CLOCKINGTIME"].ToString() == actualClocking ? true : false;

                        if (isChecked == true)
                        {
                            _clockCollection.Add(new Clocking()
                            {
                                sClocking = cellValue + " - " + dr["CLOCKINGTIME"].ToString() + " [" + deviceName + "] [" + dr["ACCESSEDBY"].ToString() + "]",
                                dtClocking = originalClocking,
                                bIsChecked = isCheckedFound == false ? isChecked : false,
                                image = ControlInvoker.GetImage(ID),
                                imageShow = imageShow
                            });
                        }
                        else
                        {
                            // The row time is converted with ConvertAMPMTo2400 under the 24-hour
                            // setting and turned into total minutes, the input Get_Rounding_Audit
                            // expects.
                            actualClockingToMinute = AppLib.lib.clsFuncs.GetTotalMinute(AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24 ? AppLib.lib.clsFuncs.ConvertAMPMTo2400(dr["CLOCKINGTIME"].ToString()) : dr["CLOCKINGTIME"].ToString());

                            // Get_Rounding_Audit returns the rounded result through the two ref
                            // arguments; the text form is converted back for display and stored as
                            // the row's value.
                            AppLib.core.AttendanceAlgorithm.Get_Rounding_Audit(iSche, roundInOut, roundInOutMin, actualClockingToMinute, dr["CLOCKINGDATE"].ToString(), ref newClockingToMinute, ref newClocking);
                            newClocking = AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24 ? AppLib.lib.clsFuncs.Convert2400ToAMPM(newClocking) : newClocking;

                            _clockCollection.Add(new Clocking()
                            {
                                sClocking = newClocking + " - " + dr["CLOCKINGTIME"].ToString() + " [" + deviceName + "] [" + dr["ACCESSEDBY"].ToString() + "]",
                                dtClocking = newClocking,
                                bIsChecked = isCheckedFound == false ? isChecked : false,
                                image = ControlInvoker.GetImage(ID),
                                imageShow = imageShow
                            });
                        }

                    }
                    else
                    {
                        // Without rounding, the row is checked when its raw time text equals the
                        // cell value, and the raw time is both the label and the stored value.
                        isChecked = cellValue == dr["CLOCKINGTIME"].ToString() ? true : false;
                        _clockCollection.Add(new Clocking()
                        {
                            sClocking = dr["CLOCKINGTIME"].ToString() + " - " + deviceName + " [" + dr["ACCESSEDBY"].ToString() + "]",
                            dtClocking = dr["CLOCKINGTIME"].ToString(),
                            bIsChecked = isCheckedFound == false ? isChecked : false,
                            image = ControlInvoker.GetImage(ID),
                            imageShow = imageShow
                        });
                    }

                    // Tracing three matching rows: the first is checked and sets the flag to true,
                    // the second is unchecked and resets the flag to false, and the third is
                    // checked again.
                    isCheckedFound = isCheckedFound == false ? isChecked : false;
                }

                listBoxEdit1.ItemsSource = _clockCollection;
                listBoxEdit1.DisplayMember = "FullDateTime";
                listBoxEdit1.ValueMember = "ClockingDate";

                // The two label rows are 30 high only when rounding applies and collapse to 0
                // otherwise.
                if (isDevice == true)
                {
                    gridLabel.Height = new GridLength(30);
                    gridLabel1.Height = new GridLength(30);
                }
                else
                {
                    gridLabel.Height = new GridLength(0);
                    gridLabel1.Height = new GridLength(0);
                }

                // The selected-device row is shown only when the list was filtered by the slot's
                // devices.
                if (isCheckedRow == true)
                    gridSelectedDevice.Height = new GridLength(30);
                else
                    gridSelectedDevice.Height = new GridLength(0);

                string stylekey = string.Empty;

                // Uses slot - 1 directly, so a slot outside 1 to 6 throws here and the catch logs
                // it.
                if (aStyle[(slot - 1)].Count > 0)
                {
                    foreach (string item in aStyle[(slot - 1)])
                        stylekey = stylekey + item + ",";
                    // Joins the serials with commas and drops the trailing one, for example
                    // ["A1","B2"] gives "A1,B2," and then "A1,B2".
                    stylekey = stylekey.Remove(stylekey.Length - 1, 1);
                }
                else
                {
                    // An empty device list for the slot is passed on as "PARAMS_ALL" instead of a
                    // serial list.
                    stylekey = "PARAMS_ALL";
                }

                cboDevice.GetDevice(stylekey, 1);

                // For "PARAMS_ALL" the combo's header is checked and its text is replaced with the
                // localized caption.
                if (stylekey == "PARAMS_ALL")
                {
                    cboDevice.SetHeaderChecked(true);
                    cboDevice.cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Winclocking_cboText");
                }
            }
            catch (System.Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Error in winClocking", "LoadClocking", ex.ToString());
            }
        }


        /// <summary>
        /// Builds the list from parallel arrays: aDate gives each label and aString the stored
        /// value; aString must be at least as long as aDate, or the index throws and is logged.
        /// </summary>
        private void LoadClocking2(string[] aDate, string[] aString, string value)
        {
            bool isChecked = false;
            try
            {
                _clockCollection = new List<Clocking>();

                for (int i = 0; i < aDate.Length; i++)
                {
                    // Every entry whose value equals the given value is checked, so several
                    // entries can be checked at once.
                    if (value == aString[i])
                        isChecked = true;
                    else
                        isChecked = false;

                    _clockCollection.Add(new Clocking() { sClocking = aDate[i], dtClocking = aString[i], bIsChecked = isChecked });
                }

                listBoxEdit1.ItemsSource = _clockCollection;
                listBoxEdit1.DisplayMember = "FullDateTime";
                listBoxEdit1.ValueMember = "ClockingDate";
            }
            catch (System.Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Error in winClocking", "LoadClocking", ex.ToString());
            }
        }

        /// <summary>
        /// Returns the USERID of the last row from the attendance photo query for the date and
        /// group, or an empty string when the query returns no rows.
        /// </summary>
        private string GetID(string GroupID, DateTime date)
        {
            string id = string.Empty;
            // The using block disposes the returned DataTable once the id has been read.
            using (System.Data.DataTable dt = AppLib.Data.Function.AttendancePhoto(date, GroupID))
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        id = dr["USERID"].ToString();
                    }
                }
            }

            return id;
        }

        // Events //

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without changing any data; _clockCollection keeps the last loaded rows.
            this.Close();
        }

        private void RadioButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
