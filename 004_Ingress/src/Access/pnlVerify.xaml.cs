/*
 * Shows and edits one verify-type record: its name, its description, up to 50 timed slots per
 * weekday with a two-character verify code each, and its assigned doors. ShowPanel or
 * ShowPanelByDoubleClick set lstrVerifyID and status, then showPanelFSV refreshes labels if needed
 * and rebuilds ldtTimeZone and ldtVerifyDevice from the database. In edit mode, additions and
 * removals change only those tables in memory, and deletions wait in ldtVerifyTimeZone and
 * ldtVerifyDoor. ApplyChanged writes the name and description, then runs saveTimeZone or saveDoor
 * for the active tab only, and Apply_Click reloads afterwards. The time-zone grid shows a
 * per-weekday copy of ldtTimeZone, so gridControl1_CellValueChanged copies grid edits back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;

using DevExpress.Xpf.Editors;
using AppLib.model;
using AppLib.lib;
using AppLib.IngressLib;

using DevExpress.Xpf.Editors.Settings;

namespace Ingress.Access
{
    public partial class pnlVerify : UserControl
    {
        #region variables

        /// <summary>
        /// Id of the verify record on screen. It is converted to a string for every query and save
        /// call. ShowPanel reads it from the tree node's Tag, and ShowPanelByDoubleClick receives
        /// it as an argument.
        /// </summary>
        public int lstrVerifyID = 0;
        /// <summary>
        /// Position last chosen in cboWeekday, kept across reloads. After a load, an add or a
        /// remove, it is passed to TimeZone_SetNumberOfDayOfWeek so the grid stays on the same
        /// weekday. It is a combo position, not a stored day number; Verify_ActualDayOfWeek
        /// converts between the two.
        /// </summary>
        public int iSelectedIndex = 0;
        /// <summary>
        /// Name and description as loaded from the database. ApplyChanged compares them with the
        /// trimmed text boxes to decide whether an update is needed, and passes them to
        /// Update_AccessInformation as the previous values.
        /// </summary>
        public string sName_old = string.Empty, sDesc_old = string.Empty;

        /// <summary>
        /// Edit-mode flag for both tabs. Edit, Apply, Cancel and the tab-change prompt flip it, and
        /// each flip mirrors it into SystemSettings.IsEditState. Grid mouse-down, select-click and
        /// cell-change handlers do nothing while it is false.
        /// </summary>
        private bool is_EditingTimeZone = false;
        /// <summary>
        /// Stays false until the first tab selection event has run, so that event does not
        /// overwrite AccessManagement.SelectedIndex1.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Records which entry point loaded the panel, "leftnav" or "tvw". Apply, Cancel and the
        /// tab-change prompt use it to reload through the same path.
        /// </summary>
        private string status = string.Empty;
        /// <summary>
        /// Language code used for the current labels. It starts empty, so the first showPanelFSV
        /// call always runs both localization methods.
        /// </summary>
        private string lang = String.Empty;
        private string lstrOldLang = String.Empty;
        /// <summary>
        /// Holds "id - name" as built in showPanelFSV. It is passed as the subject label to
        /// Update_AccessInformation and to every WriteClientAccessLog call.
        /// </summary>
        private string clientLanguageCode = String.Empty;
        /// <summary>
        /// Name of the key currently held over a grid, set by Grid_KeyDown and cleared by
        /// Grid_KeyUp. The mouse-down handlers use it to tell Ctrl-clicks and Shift-clicks apart.
        /// </summary>
        private string keyPressed = String.Empty;
        /// <summary>
        /// SystemSettings.FirstDayOfWeek as a string at the time the weekday lists were last built.
        /// showPanelFSV rebuilds them when this no longer matches.
        /// </summary>
        private string strOldDay = String.Empty;
        private List<dow> ldow;
        /// <summary>
        /// Code/label pairs shared by cboVerifyType and by the verify-type column editor of
        /// gridControl1, so both show the same labels for the same codes.
        /// </summary>
        private List<VerifyType> lVerifyType;
        /// <summary>
        /// The 50 slot names for cboTimeName. A slot's number is its combo index plus one.
        /// </summary>
        private List<string> lVerifyTime;
        /// <summary>
        /// Master table of time-zone rows for all seven days. Its columns hold start and end both
        /// as display text and as minutes. gridControl1 normally shows a filtered copy of it, so
        /// this table is the one that saveTimeZone reads.
        /// </summary>
        private DataTable ldtTimeZone;
        /// <summary>
        /// Deletions waiting for saveTimeZone, one row per removed slot number and stored day.
        /// showPanelFSV recreates it empty, so Cancel or any reload drops them.
        /// </summary>
        private DataTable ldtVerifyTimeZone;
        /// <summary>
        /// Door rows bound to gridControl2. saveDoor reads the grid's visible rows, not this field
        /// directly.
        /// </summary>
        private DataTable ldtVerifyDevice;
        /// <summary>
        /// Door ids removed from gridControl2 and waiting for saveDoor. It is also handed to the
        /// door-picker dialog in Add1_Click, and showGridDevice recreates it empty.
        /// </summary>
        private DataTable ldtVerifyDoor;
        /// <summary>
        /// Day-name keys ordered by the configured first day. Add_Click uses them, by checkbox
        /// position, to name the day in conflict messages.
        /// </summary>
        private string[] dayOfWeekNames;
        #endregion

        #region method

        //Constructor
        public pnlVerify()
        {
            // Only builds the XAML tree. No data or labels are loaded until ShowPanel or
            // ShowPanelByDoubleClick is called.
            InitializeComponent();
        }

        /// <summary>
        /// Metode untuk inisialisasi teks-teks berdasarkan bahasa (fixed item)
        /// </summary>
        private void initializeLanguage()
        {
            // Group Box
            groupBox1.Header = clsFuncs.PopulateMultilangual("INFO");

            // TextBlock
            tblName.Text = clsFuncs.PopulateMultilangual("Nama");
            // Every caption goes through PopulateMultilangual with a key. Changing a key string
            // changes which translation is looked up, not just the text shown.
            tblDesc.Text = clsFuncs.PopulateMultilangual("Keterangan");

            // TabItem
            dXTabItem1.Header = clsCommonUI.sAddSpace(clsFuncs.PopulateMultilangual("TIME ZONE"));
            // Tab headers are passed through sAddSpace after translation, unlike the other
            // captions.
            dXTabItem2.Header = clsCommonUI.sAddSpace(clsFuncs.PopulateMultilangual("PERANGKAT"));

            // GridColumn
            grcTimeName.Header = clsFuncs.PopulateMultilangual("Nama Tingkat Waktu");
            // Column headers of the time-zone grid. Their keys match the captions of the edit
            // fields below, so grid and form read the same.
            grcStartTime.Header = clsFuncs.PopulateMultilangual("Jam Mulai");
            grcEndTime.Header = clsFuncs.PopulateMultilangual("Jam Berakhir");
            grcVerifyType.Header = clsFuncs.PopulateMultilangual("Tipe Verifikasi");
            grcNo1.Header = clsFuncs.PopulateMultilangual("No");
            grcName.Header = clsFuncs.PopulateMultilangual("Nama");
            grcDeviceName.Header = clsFuncs.PopulateMultilangual("Perangkat");

            // Field
            tblTimeName.Text = clsFuncs.PopulateMultilangual("Nama Tingkat Waktu");
            tblStartTime.Text = clsFuncs.PopulateMultilangual("Jam Mulai");
            tblEndTime.Text = clsFuncs.PopulateMultilangual("Jam Berakhir");
            tblVerifyType.Text = clsFuncs.PopulateMultilangual("Tipe Verifikasi");
            tblApplyOn.Text = clsFuncs.PopulateMultilangual("Terapkan pada");

            // Day of Week
            string[] dowLanguage = clsFuncs.TimeZone_GetLanDayOfWeek(SystemSettings.FirstDayOfWeek);
            // Two helpers are called with the same first-day setting. The first result labels the
            // seven checkboxes; the second is kept for Add_Click's messages.
            dayOfWeekNames = clsFuncs.TimeZone_GetLanguageDayOfWeek(SystemSettings.FirstDayOfWeek);

            // The checkboxes are positional. chkSun labels position 0 of the returned array, and
            // Add_Click maps each position to a stored day through Verify_ActualDayOfWeek, so the
            // label shown on chkSun is whatever day the helper places first.
            tblSun.Text = clsFuncs.PopulateMultilangual(dowLanguage[0]);
            tblMon.Text = clsFuncs.PopulateMultilangual(dowLanguage[1]);
            tblTue.Text = clsFuncs.PopulateMultilangual(dowLanguage[2]);
            tblWed.Text = clsFuncs.PopulateMultilangual(dowLanguage[3]);
            tblThur.Text = clsFuncs.PopulateMultilangual(dowLanguage[4]);
            tblFri.Text = clsFuncs.PopulateMultilangual(dowLanguage[5]);
            tblSat.Text = clsFuncs.PopulateMultilangual(dowLanguage[6]);

            // Button
            btnEdit.Content = clsFuncs.PopulateMultilangual("Ubah");
            // Edit and Transfer appear outside edit mode and Apply and Cancel inside it;
            // textboxController swaps their visibility.
            btnApply.Content = clsFuncs.PopulateMultilangual("Simpan");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Batal");
            btnTransfer.Content = clsFuncs.PopulateMultilangual("Transfer");
            btnAdd.Content = clsFuncs.PopulateMultilangual("Tambah");
            btnRemove.Content = clsFuncs.PopulateMultilangual("Hapus");
            // btnAdd1 and btnRemove1 are the door-tab counterparts of btnAdd and btnRemove and
            // take the same captions.
            btnAdd1.Content = clsFuncs.PopulateMultilangual("Tambah");
            btnRemove1.Content = clsFuncs.PopulateMultilangual("Hapus");
        }

        /// <summary>
        /// Metode untuk inisialisasi teks-teks yang bisa berubah (non fixed item)
        /// </summary>
        private void initializeLanguageEx()
        {
            // Both arrays come from the configured first day. Element i of the value array becomes
            // the combo value and element i of the name array becomes its label, so combo position
            // i and day value stay paired.
            string[] sArrDayOfWeek = clsFuncs.TimeZone_GetLanguageDayOfWeek(SystemSettings.FirstDayOfWeek);
            // Remove_Click subtracts one from the combo's value to get the stored day, and
            // saveTimeZone passes the value directly as a day, so these values must be one-based
            // day numbers matching stored day plus one.
            int[] iArrDayOfWeek = clsFuncs.TimeZone_GetValueDayOfWeek(SystemSettings.FirstDayOfWeek);

            // Rebuilt each time, so a change of language or first day replaces the whole combo
            // source instead of appending to it.
            ldow = new List<dow>();
            ldow.Add(new dow { idow = iArrDayOfWeek[0], sdow = clsFuncs.PopulateMultilangual(sArrDayOfWeek[0]) });
            ldow.Add(new dow { idow = iArrDayOfWeek[1], sdow = clsFuncs.PopulateMultilangual(sArrDayOfWeek[1]) });
            ldow.Add(new dow { idow = iArrDayOfWeek[2], sdow = clsFuncs.PopulateMultilangual(sArrDayOfWeek[2]) });
            ldow.Add(new dow { idow = iArrDayOfWeek[3], sdow = clsFuncs.PopulateMultilangual(sArrDayOfWeek[3]) });
            ldow.Add(new dow { idow = iArrDayOfWeek[4], sdow = clsFuncs.PopulateMultilangual(sArrDayOfWeek[4]) });
            ldow.Add(new dow { idow = iArrDayOfWeek[5], sdow = clsFuncs.PopulateMultilangual(sArrDayOfWeek[5]) });
            ldow.Add(new dow { idow = iArrDayOfWeek[6], sdow = clsFuncs.PopulateMultilangual(sArrDayOfWeek[6]) });

            // ValueMember makes cboWeekday.EditValue the idow number, and DisplayMember shows the
            // sdow text.
            cboWeekday.ItemsSource = ldow;
            cboWeekday.DisplayMember = "sdow";
            // Remove_Click depends on this ValueMember to recover the stored day from EditValue.
            cboWeekday.ValueMember = "idow";

            // Grid Header #START
            lVerifyType = new List<VerifyType>();
            // The 23 entries use codes "00" through "22". Each code is two characters because the
            // database keeps one two-character code per slot, side by side in a single string.
            // Labels are built from translated keys joined with " / " or " + ".
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "00",
                displayVerifyType = clsFuncs.PopulateMultilangual("Sidik Jari") + " / " + clsFuncs.PopulateMultilangual("Kata Sandi") + " / " + clsFuncs.PopulateMultilangual("Kartu") + " / " + clsFuncs.PopulateMultilangual("PIN")
            });
            // Code "01" is a single-method entry. The order of entries only sets the dropdown
            // order, since lookups use valueVerifyType.
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "01",
                displayVerifyType = clsFuncs.PopulateMultilangual("Sidik Jari")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "02",
                displayVerifyType = clsFuncs.PopulateMultilangual("PIN")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "03",
                displayVerifyType = clsFuncs.PopulateMultilangual("Kata Sandi")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "04",
                displayVerifyType = clsFuncs.PopulateMultilangual("Kartu")
            });
            // From "05" on, labels combine two or more translated keys. The joining text is
            // literal and is not translated.
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "05",
                displayVerifyType = clsFuncs.PopulateMultilangual("Sidik Jari") + " / " + clsFuncs.PopulateMultilangual("Kata Sandi")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "06",
                displayVerifyType = clsFuncs.PopulateMultilangual("Sidik Jari") + " / " + clsFuncs.PopulateMultilangual("Kartu")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "07",
                displayVerifyType = clsFuncs.PopulateMultilangual("Kata Sandi") + " / " + clsFuncs.PopulateMultilangual("Kartu") + " / " + clsFuncs.PopulateMultilangual("PIN")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "08",
                displayVerifyType = clsFuncs.PopulateMultilangual("PIN") + " + " + clsFuncs.PopulateMultilangual("Sidik Jari")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "09",
                displayVerifyType = clsFuncs.PopulateMultilangual("Sidik Jari") + " + " + clsFuncs.PopulateMultilangual("Kata Sandi")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "10",
                displayVerifyType = clsFuncs.PopulateMultilangual("Sidik Jari") + " + " + clsFuncs.PopulateMultilangual("Kartu")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "11",
                displayVerifyType = clsFuncs.PopulateMultilangual("Kata Sandi") + " + " + clsFuncs.PopulateMultilangual("Kartu")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "12",
                displayVerifyType = clsFuncs.PopulateMultilangual("Sidik Jari") + " + " + clsFuncs.PopulateMultilangual("Kata Sandi") + " + " + clsFuncs.PopulateMultilangual("Kartu")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "13",
                displayVerifyType = clsFuncs.PopulateMultilangual("PIN") + " + " + clsFuncs.PopulateMultilangual("Sidik Jari") + " + " + clsFuncs.PopulateMultilangual("Kata Sandi")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "14",
                displayVerifyType = clsFuncs.PopulateMultilangual("Sidik Jari") + " + " + clsFuncs.PopulateMultilangual("Kartu") + " + " + clsFuncs.PopulateMultilangual("PIN")
            });
            // Codes "15" to "22" add a further key, alone or combined with others, in the same
            // two-character scheme.
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "15",
                displayVerifyType = clsFuncs.PopulateMultilangual("Wajah")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "16",
                displayVerifyType = clsFuncs.PopulateMultilangual("Wajah") + " + " + clsFuncs.PopulateMultilangual("Sidik Jari")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "17",
                displayVerifyType = clsFuncs.PopulateMultilangual("Wajah") + " + " + clsFuncs.PopulateMultilangual("Kata Sandi")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "18",
                displayVerifyType = clsFuncs.PopulateMultilangual("Wajah") + " + " + clsFuncs.PopulateMultilangual("Kartu")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "19",
                displayVerifyType = clsFuncs.PopulateMultilangual("Wajah") + " + " + clsFuncs.PopulateMultilangual("Sidik Jari") + " + " + clsFuncs.PopulateMultilangual("Kartu")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "20",
                displayVerifyType = clsFuncs.PopulateMultilangual("Wajah") + " + " + clsFuncs.PopulateMultilangual("Sidik Jari") + " + " + clsFuncs.PopulateMultilangual("Kata Sandi")
            });
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "21",
                displayVerifyType = clsFuncs.PopulateMultilangual("Wajah") + " + " + clsFuncs.PopulateMultilangual("PIN")
            });
            // Last entry. A code stored in the database with no matching entry here has no label
            // in the combo or the grid editor.
            lVerifyType.Add(new VerifyType()
            {
                valueVerifyType = "22",
                displayVerifyType = clsFuncs.PopulateMultilangual("Wajah") + " + " + clsFuncs.PopulateMultilangual("Kartu") + " + " + clsFuncs.PopulateMultilangual("PIN")
            });
            // ValueMember valueVerifyType makes cboVerifyType.EditValue the two-character code,
            // which Add_Click stores unchanged in COLVERIFYTYPE.
            cboVerifyType.ItemsSource = lVerifyType;
            cboVerifyType.ValueMember = "valueVerifyType";
            cboVerifyType.DisplayMember = "displayVerifyType";
            // Grid Header #END

            lVerifyTime = new List<string>();

            // The translated prefix is looked up once and reused for all 50 names.
            string timeName = clsFuncs.PopulateMultilangual("Tingkat Waktu");
            // 50 slots, matching the 50 slot columns read per day in showGridVerifyTimeZone. For
            // example, index 0 is slot 1 and index 49 is slot 50.
            for (int i = 1; i <= 50; i++)
            {
                // Produces names such as the prefix followed by " 1" up to " 50". Add_Click takes
                // the slot number from SelectedIndex + 1, not from this text.
                lVerifyTime.Add(timeName + " " + i.ToString());
            }

            // Plain string list with no value member, so EditValue is the displayed name.
            // Add_Click only checks it for emptiness.
            cboTimeName.ItemsSource = lVerifyTime;
        }

        /// <summary>
        /// show panel when click item verification from navigation pane
        /// </summary>
        public void ShowPanel()
        {
            // Errors are logged rather than rethrown, so a bad tree node leaves the panel showing
            // whatever it held before.
            try
            {
                // Set before loading so Apply, Cancel and the tab-change prompt later reload
                // through this entry point.
                status = "leftnav";
                // The selected tree node's Tag is an object array whose first element is the
                // record id. ApplyChanged writes the Tag back in the same layout.
                lstrVerifyID = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]);
                showPanelFSV();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanel", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// show panel when double click treeview (grid verify)
        /// </summary>
        /// <param name="id"></param>
        public void ShowPanelByDoubleClick(int id)
        {
            try
            {
                // Marks the double-click path, so later reloads call ShowPanelByDoubleClick with
                // the same id.
                status = "tvw";
                // The id comes straight from the caller; no tree node is consulted.
                lstrVerifyID = id;
                showPanelFSV();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanelByDoubleClick", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Implementasi logic panel verifikasi dari tampilan hingga perhitungan setiap 
        /// telah terjadi aktivitas botton untuk disimpan di database
        /// </summary>
        private void showPanelFSV()
        {
            // Recreated on every load, which throws away pending time-zone deletions. This is how
            // Cancel and a declined tab-change prompt undo removals.
            ldtVerifyTimeZone = new DataTable();
            ldtVerifyTimeZone.Columns.Add(clsVerification.COLTIMENO, typeof(string));
            // Both columns are strings here, while ldtTimeZone types them as int. saveTimeZone
            // converts them back with ToInt.
            ldtVerifyTimeZone.Columns.Add(clsVerification.COLDAYOFWEEK, typeof(string));

            try
            {
                // Multilanguange per Change
                if (lang != SystemSettings.LanguageCode)
                {
                    // Recorded before initializeLanguageEx runs, so the first-day check below
                    // finds it up to date and does not rebuild the lists a second time.
                    strOldDay = SystemSettings.FirstDayOfWeek.ToString();

                    initializeLanguage();
                    initializeLanguageEx();

                    // Stored only after both methods succeed. If one throws, lang keeps its old
                    // value and the next load tries again.
                    lang = SystemSettings.LanguageCode;
                }

                // Multilanguange per Change of First Day of Week
                if (strOldDay != SystemSettings.FirstDayOfWeek.ToString())
                {
                    // The first day can change without a language change. Only the
                    // weekday-dependent lists are rebuilt, while fixed captions stay as they are.
                    strOldDay = SystemSettings.FirstDayOfWeek.ToString();
                    initializeLanguageEx();
                }

                // Format Time
                clsCommonUI.SetTimeMask(txtStartTime, txtEndTime);

                // The Panel is allow to editing
                btnEdit.IsEnabled = UserPrivilege.AccessLevel.EditVerifyType; 
                // The panel opens read-only. Edit and Transfer are enabled from the user's
                // privilege flags, and only Edit leads into edit mode.
                btnTransfer.IsEnabled = UserPrivilege.AccessLevel.TransferVerifyType;

                // Show tab control
                dXTabControl1.SelectedIndex = AccessManagement.SelectedIndex1;

                // Clear Data
                clearTimeZoneControl();

                // Access_GetVerify returns one row per record. If nothing comes back, the text
                // boxes and the stored name and description keep their previous values.
                using (DataTable dtbl = clsSQL.Access_GetVerify(lstrVerifyID.ToString()))
                {
                    if (dtbl != null)
                    {
                        if (dtbl.Rows.Count > 0)
                        {
                            // Only the first row is read. Its name and description are also kept
                            // as the baseline that ApplyChanged compares against.
                            txtName.Text = dtbl.Rows[0][clsVerification.VERIFYNAME].ToString();
                            // Stored untrimmed, while ApplyChanged compares against trimmed text.
                            sName_old = txtName.Text;

                            txtDesc.Text = dtbl.Rows[0][clsVerification.VERIFYDESC].ToString();
                            sDesc_old = txtDesc.Text;
                        }
                    }
                }

                // Log information
                clientLanguageCode = string.Format("{0} - {1}", lstrVerifyID, txtName.Text.Trim());

                // Grid time zone and verify type
                showGridVerifyTimeZone(); 

                // Grid Door(s)
                showGridDevice();

                // Show interface
                TimeZone_SetNumberOfDayOfWeek(iSelectedIndex);
            }
            catch (Exception ex)
            {
                // Any failure is logged and the panel stays partly loaded. The grids may keep data
                // from the previous record if the failure came before they were rebound.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "showPanelFSV", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// binding data in grid time zone
        /// </summary>
        private void showGridVerifyTimeZone()
        {
            // A new table on each load. Columns 4 and 6 hold minutes from midnight for overlap
            // checks and for matching rows in gridControl1_CellValueChanged, while columns 3 and 5
            // hold the display text.
            ldtTimeZone = new DataTable();
            ldtTimeZone.Columns.Add(clsVerification.COLTIMENO, typeof(int)); //0
            ldtTimeZone.Columns.Add(clsVerification.COLSELECT, typeof(bool)); //1
            ldtTimeZone.Columns.Add(clsVerification.COLTIMENAME, typeof(string)); //2
            ldtTimeZone.Columns.Add(clsVerification.COLSTARTTIME_DISPLAY, typeof(string)); //3
            ldtTimeZone.Columns.Add(clsVerification.COLSTARTTIME, typeof(int)); //4
            ldtTimeZone.Columns.Add(clsVerification.COLENDTIME_DISPLAY, typeof(string)); //5
            ldtTimeZone.Columns.Add(clsVerification.COLENDTIME, typeof(int)); //6
            ldtTimeZone.Columns.Add(clsVerification.COLVERIFYTYPE, typeof(string)); //7
            // Stored day as an int from 0 to 6, taken from the result row index below. The
            // database side uses this value plus one.
            ldtTimeZone.Columns.Add(clsVerification.COLDAYOFWEEK, typeof(int)); //8

            // One DataRow variable is reused for each NewRow. Rows that are never added to the
            // table are simply dropped.
            DataRow dr;
            string wName = string.Empty;
            string tName = string.Empty;

            try
            {
                // The translated prefix for grid row names, looked up once for all 350 possible
                // rows.
                wName = clsFuncs.PopulateMultilangual(clsVerification.TIMENAME);
                // Column-name prefix. The prefix followed by a slot number, e.g. prefix + "7",
                // names the database column holding slot 7's times.
                tName = clsVerification.DAYOFWEEK;

                using (DataTable dtbl = clsSQL.Access_GetVerify_TimeZone(lstrVerifyID.ToString()))
                {
                    // A null or empty result skips the loops, and the grid is bound to the empty
                    // table.
                    if (dtbl != null && dtbl.Rows.Count != 0)
                    {
                        // The outer loop treats result row i as stored day i, so the query must
                        // return seven rows in day order. Fewer rows throws, is logged, and leaves
                        // the grid unbound.
                        for (int i = 0; i <= 6; i++)
                        {
                            for (int j = 1; j <= 50; j++)
                            {
                                dr = ldtTimeZone.NewRow();
                                dr[clsVerification.COLTIMENO] = j;
                                dr[clsVerification.COLSELECT] = false;
                                dr[clsVerification.COLTIMENAME] = wName + " " + j.ToString();
                                // Each slot string is start then end, four characters each. For a
                                // string like "08001700", Substring(0, 4) gives "0800" for the
                                // start and Substring(4, 4) gives "1700" for the end. A string
                                // shorter than eight characters throws.
                                dr[clsVerification.COLSTARTTIME_DISPLAY] = clsFuncs.Convert_ProperTimeDisplay(dtbl.Rows[i][tName + j.ToString()].ToString().Substring(0, 4));
                                // Minutes are computed from the display text just written, so
                                // display and minutes come from one conversion.
                                dr[clsVerification.COLSTARTTIME] = clsFuncs.Convert_ProperMinute(dr[clsVerification.COLSTARTTIME_DISPLAY].ToString());
                                dr[clsVerification.COLENDTIME_DISPLAY] = clsFuncs.Convert_ProperTimeDisplay(dtbl.Rows[i][tName + j.ToString()].ToString().Substring(4, 4));
                                dr[clsVerification.COLENDTIME] = clsFuncs.Convert_ProperMinute(dr[clsVerification.COLENDTIME_DISPLAY].ToString());
                                // Slot j's code sits at offset j*2-2 of the VERIFYTYPE string.
                                // Slot 1 reads characters 0 and 1, and slot 50 reads characters 98
                                // and 99, so the string needs 100 characters.
                                dr[clsVerification.COLVERIFYTYPE] = dtbl.Rows[i][clsVerification.VERIFYTYPE].ToString().Substring(j * 2 - 2, 2);
                                // Stores the result row index, not a combo position.
                                dr[clsVerification.COLDAYOFWEEK] = i;

                                // Check Time Zone is valid
                                if (dtbl.Rows[i][tName + j.ToString()].ToString() != clsVerification.DEFAULTTIME)
                                {
                                    // Slots whose raw string equals DEFAULTTIME are treated as
                                    // empty and never reach the grid.
                                    ldtTimeZone.Rows.Add(dr);
                                }
                            }
                        }
                    }
                }

                // The full table is bound first. TimeZone_SetNumberOfDayOfWeek, called later from
                // showPanelFSV, replaces it with the day-filtered copy.
                gridControl1.ItemsSource = ldtTimeZone;
                ((ComboBoxEditSettings)gridControl1.Columns[clsVerification.COLVERIFYTYPE].EditSettings).ItemsSource = lVerifyType;

                // Ends any editor still open from the previous record so it cannot write into the
                // new source.
                gridControl1.View.CommitEditing();

                // A fresh load has no checked rows, so the select-all header starts unchecked.
                TimeZone_SetViewHeaderChecked(false);
                // Restores the combo to the last viewed weekday position rather than resetting to
                // the first day.
                cboWeekday.SelectedIndex = iSelectedIndex;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "showGridVerifyTimeZone", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// binding DataTable to grid Verify Devices
        /// </summary>
        private void showGridDevice()
        {
            // Pending door removals are cleared on every load, so Cancel or a reload drops them.
            ldtVerifyDoor = new DataTable();
            ldtVerifyDoor.Columns.Add(clsVerification.COLDOORID, typeof(int)); //0

            // Door rows shown in gridControl2, with a select flag for removal and transfer.
            ldtVerifyDevice = new DataTable();
            ldtVerifyDevice.Columns.Add(clsVerification.COLNO, typeof(int)); //0
            ldtVerifyDevice.Columns.Add(clsVerification.COLDOORID, typeof(int)); //1
            ldtVerifyDevice.Columns.Add(clsVerification.COLDOORNAME, typeof(string)); //2
            ldtVerifyDevice.Columns.Add(clsVerification.COLDEVICENAME, typeof(string)); //3
            ldtVerifyDevice.Columns.Add(clsVerification.COLSELECT, typeof(bool)); //4

            try
            {
                // Returns the doors currently assigned to this verify id, one row per door.
                using (DataTable this_dataTable = clsSQL.Access_GetVerifyType_Door(lstrVerifyID.ToString()))
                {
                    if (this_dataTable != null)
                    {
                        if (this_dataTable.Rows.Count > 0)
                        {
                            foreach (DataRow drow in this_dataTable.Rows)
                            {
                                DataRow dr = ldtVerifyDevice.NewRow();
                                // ToInt is used for the number and id so that non-integer values
                                // convert through that helper rather than by a direct cast.
                                dr[clsVerification.COLNO] = clsCommon.ToInt(drow[clsVerification.DOORNO]);
                                dr[clsVerification.COLDOORID] = clsCommon.ToInt(drow[clsVerification.DOORID]);
                                dr[clsVerification.COLDOORNAME] = drow[clsVerification.DOORNAME].ToString();
                                // Device names come from a separate lookup for each door, so this
                                // makes one extra query per row.
                                dr[clsVerification.COLDEVICENAME] = clsFuncs.Verify_GetAllDeviceNameByDoorID(drow[clsVerification.DOORID].ToString());
                                // Rows start unselected, which matches the unchecked header set
                                // below.
                                dr[clsVerification.COLSELECT] = false;
                                ldtVerifyDevice.Rows.Add(dr);
                            }
                        }
                    }
                }

                // Bound directly, without a day filter, so grid edits change ldtVerifyDevice
                // itself.
                gridControl2.ItemsSource = ldtVerifyDevice;
                gridControl2.View.CommitEditing();
                Device_SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                // On failure the grid may keep the previous record's doors.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "showGridDevice", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Enabled controller(textbox,listbox, checkbox)
        /// </summary>
        public void EnabledController()
        {
            // Public toggle with the same effect as the Edit button: it flips the mode and mirrors
            // it into SystemSettings.IsEditState.
            if (is_EditingTimeZone)
            {
                textboxController(false);
                is_EditingTimeZone = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                textboxController(true);
                is_EditingTimeZone = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// handle enabled controller
        /// </summary>
        /// <param name="value"></param>
        void textboxController(bool value)
        {
            // Only the active tab's controls change. For example, entering edit mode on tab 1
            // leaves the time-zone inputs of tab 0 disabled.
            switch (AccessManagement.SelectedIndex1)
            {
                case 0:
                    cboTimeName.IsEnabled = value;
                    txtStartTime.IsEnabled = value;
                    txtEndTime.IsEnabled = value;
                    cboVerifyType.IsEnabled = value;
                    btnAdd.IsEnabled = value;

                    // The seven day checkboxes pick which days Add_Click writes to, so they are
                    // only usable in edit mode.
                    chkSun.IsEnabled = value;
                    chkMon.IsEnabled = value;
                    chkTue.IsEnabled = value;
                    chkWed.IsEnabled = value;
                    chkThur.IsEnabled = value;
                    chkFri.IsEnabled = value;
                    chkSat.IsEnabled = value;

                    // On entry, the Select1 checkbox column becomes visible, and the data columns
                    // are set hidden and then visible again.
                    if (value)
                    {
                        grcTimeName.Visible = !value;
                        grcStartTime.Visible = !value;
                        grcEndTime.Visible = !value;
                        grcVerifyType.Visible = !value;

                        Select1.Visible = value;
                        grcVerifyType.Visible = value;
                        grcEndTime.Visible = value;
                        grcStartTime.Visible = value;
                        grcTimeName.Visible = value;

                        // The verify-type cell becomes editable only in edit mode, and
                        // gridControl1_CellValueChanged carries those edits into ldtTimeZone.
                        grcVerifyType.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                    }
                    else
                    {
                        Select1.Visible = value;
                        // Remove is disabled on leaving edit mode but not enabled on entering it.
                        // Select_Checked enables it once a row is checked.
                        btnRemove.IsEnabled = value;
                        grcVerifyType.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    }

                    break;

                case 1:
                    // Door-tab counterpart. Adding doors opens the picker in Add1_Click.
                    btnAdd1.IsEnabled = value;

                    if (value)
                    {
                        grcNo1.Visible = !value;
                        grcName.Visible = !value;
                        grcDeviceName.Visible = !value;

                        Select.Visible = value;
                        grcDeviceName.Visible = value;
                        grcName.Visible = value;
                        grcNo1.Visible = value;
                    }
                    else
                    {
                        Select.Visible = value;
                        // As with btnRemove, Select_Checked enables this later when a door row is
                        // checked.
                        btnRemove1.IsEnabled = value;
                    }
                    break;
            }

            // Name and description are editable on either tab, since ApplyChanged saves them
            // regardless of the active tab.
            txtName.IsEnabled = value;
            txtDesc.IsEnabled = value;

            // In edit mode only Apply and Cancel are shown, so a new edit or transfer cannot start
            // until the current edit ends.
            if (value)
            {
                btnTransfer.Visibility = Visibility.Hidden;
                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                btnTransfer.Visibility = Visibility.Visible;
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Clear time zone controller
        /// </summary>
        private void clearTimeZoneControl()
        {
            // Cleared to empty strings, not null, so Add_Click's EditValue.ToString() checks see
            // an empty value and report the missing fields.
            cboTimeName.EditValue = "";
            cboVerifyType.EditValue = "";
            txtStartTime.EditValue = "";
            txtEndTime.EditValue = "";
        }

        /// <summary>
        /// Handle updated information in overall panel
        /// </summary>
        /// <returns></returns>
        public bool ApplyChanged()
        {
            // isSaved tracks only the name update and decides whether the tree node is refreshed.
            // isNotify comes from the tab save.
            bool isSaved = false;
            bool isNotify = false;

            try
            {
                // Update Access Information
                if (string.IsNullOrEmpty(txtName.Text.Trim()))
                {
                    // A blank or whitespace-only name stops the save before anything is written,
                    // and edit mode is kept.
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Silahkan isi kolom Nama"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                // The name is checked and written only when the trimmed text differs from the
                // loaded value.
                if (sName_old != txtName.Text.Trim())
                {
                    // Rejects a name already used among the selected tree node's siblings, checked
                    // by ValidateNameInput. Nothing is written and the panel stays in edit mode.
                    if (!clsCommonUI.ValidateNameInput(MainWindow.selectedNode, txtName.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Tingkat Akses sudah ada"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }

                    // Writes the name column of the verify-type table for this id and logs old and
                    // new values under clientLanguageCode.
                    isSaved = clsFuncs.Update_AccessInformation(txtName.Text.Trim(), sName_old, clsTable.VERIFYTYPE, clsVerification.VERIFYTYPEID, clsVerification.VERIFYNAME, lstrVerifyID, clsTable.VERIFYTYPE, clientLanguageCode, "Nama");
                }

                if (sDesc_old != txtDesc.Text.Trim())
                {
                    // The description result is not kept, so a description-only change does not
                    // refresh the tree node.
                    clsFuncs.Update_AccessInformation(txtDesc.Text.Trim(), sDesc_old, clsTable.VERIFYTYPE, clsVerification.VERIFYTYPEID, clsVerification.VERIFYDESC, lstrVerifyID, clsTable.VERIFYTYPE, clientLanguageCode, "Keterangan");
                }

                // Only the tab shown at save time is written. The reload after a successful Apply
                // rebuilds both tabs' tables from the database.
                if (AccessManagement.SelectedIndex1 == 0)
                {
                    // Save Control for Time Zone
                    isNotify = saveTimeZone();
                }
                else if (AccessManagement.SelectedIndex1 == 1)
                {
                    // Save Control for Door
                    isNotify = saveDoor();
                }

                // Enabled control when panel is editing
                if (is_EditingTimeZone)
                {
                    // Normally reached while editing, so this leaves edit mode after the save.
                    textboxController(false);
                    is_EditingTimeZone = false;
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    textboxController(true);
                    is_EditingTimeZone = true;
                    SystemSettings.IsEditState = true;
                }

                // Change Grid Tree when change the name
                if (isSaved)
                {
                    // The node is updated in place rather than reloading the tree. Its Tag keeps
                    // the id at index 0, as ShowPanel expects.
                    TreeViewItem item = MainWindow.selectedNode;
                    item.Header = clsCommonUI.ShowGridHierarchy(txtName.Text.Trim(), "Images/Verify_bm48x48.png", false, false);
                    item.Tag = new object[] { lstrVerifyID, txtName.Text.Trim(), 0, "Verify_Type_Item" };
                }

                // jika ada device yang melakukan update data waktu verifikasi maka akan diinformasikan
                if (isNotify)
                {
                    // Shown only when the tab save reported a database change, meaning devices
                    // need the new verify data.
                    MainWindow.ShowAlertControl();
                }

                // Returns true even when the tab save wrote nothing or failed internally, since
                // both save methods catch their own errors.
                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ApplyChanged", "panelVerification.cs", ex.ToString());
                // Any exception here returns false, so Apply_Click does not reload and the user's
                // input stays on screen.
                return false;
            }
        }

        /// <summary>
        /// Update time zone in DB
        /// </summary>
        /// <returns></returns>
        private bool saveTimeZone()
        {
            string newValue = string.Empty;
            string strTimeZone = string.Empty;
            string strVerifyType = string.Empty;
            string strStartTime = string.Empty;
            string strEndTime = string.Empty;

            bool isHaveData = false;
            bool isEdited = false;

            try
            {
                clsSQL.Access_VerifyTypeTZ_GetSingleRecord(lstrVerifyID.ToString(), cboWeekday.EditValue.ToString(), clsVerification.VERIFYTYPE);

                // Time zone yang dihapus
                foreach (DataRow drow in ldtVerifyTimeZone.Rows)
                {
                    // Each queued deletion re-reads its day. The stored day plus one is the day
                    // number the database uses, so day 0 is queried as "1".
                    using (DataTable dtbl = clsSQL.Access_GetVerify_TimeZone(lstrVerifyID.ToString(), (clsCommon.ToInt(drow[clsVerification.COLDAYOFWEEK]) + 1).ToString()))
                    {
                        if (dtbl != null && dtbl.Rows.Count > 0)
                        {
                            // Offset of the slot's two-character code, e.g. slot 3 gives 3*2-2 =
                            // 4.
                            int index = clsCommon.ToInt(drow[clsVerification.COLTIMENO]) * 2 - 2;

                            strVerifyType = dtbl.Rows[0][clsVerification.VERIFYTYPE].ToString();
                            // Splices "00" over the slot's code. With slot 3, a string starting
                            // "010203" becomes "010200". This rewritten string is then sent with
                            // the removal.
                            strVerifyType = strVerifyType.Remove(index, 2);
                            strVerifyType = strVerifyType.Insert(index, "00");

                            // Passes the slot column name (prefix + slot number) and the rewritten
                            // code string. The log and the edited flag are set only when the call
                            // reports success.
                            if (clsSQL.Access_RemoveVerifyType_Verify(lstrVerifyID.ToString(), (clsCommon.ToInt(drow[clsVerification.COLDAYOFWEEK]) + 1).ToString(), clsVerification.DAYOFWEEK + drow[clsVerification.COLTIMENO]?.ToString(), strVerifyType))
                            {
                                clsFuncs.WriteClientAccessLog("", clientLanguageCode, clsAction.DELETE,
                                    clsFuncs.ReturnStringWeekday(clsCommon.ToInt(drow[clsVerification.COLDAYOFWEEK]) + 1),
                                    clsTable.VERIFYTYPE,
                                    clsTable.VERIFYTIMEZONE,
                                    "", "");
                                // Any successful removal is enough to mark the record edited,
                                // which triggers the sync log and the alert.
                                isEdited = true;
                            }
                        }
                    }
                }

                // Compare each row from the system and update DB
                foreach (DataRow drow in ldtTimeZone.Rows)
                {
                    // Every row of the master table is compared, including rows added this session
                    // and unchanged ones. Only differences cause a write.
                    string strID = lstrVerifyID.ToString();
                    int day = clsCommon.ToInt(drow[clsVerification.COLDAYOFWEEK]) + 1;

                    // The day's record is fetched again for each row, so the code string read for
                    // a later slot of the same day comes from the database and not from an earlier
                    // local copy.
                    using (DataTable dtbl = clsSQL.Access_GetVerify_TimeZone(strID, day.ToString()))
                    {
                        if (dtbl != null && dtbl.Rows.Count > 0)
                        {
                            // Reset per row, so one row's change does not force a write for the
                            // next.
                            isHaveData = false;

                            int index = clsCommon.ToInt(drow[clsVerification.COLTIMENO]) * 2 - 2;

                            // Current stored start+end string for this slot, used both for
                            // comparison and as the old value in the log.
                            strTimeZone = dtbl.Rows[0][clsVerification.DAYOFWEEK + drow[clsVerification.COLTIMENO]?.ToString()].ToString();
                            strVerifyType = dtbl.Rows[0][clsVerification.VERIFYTYPE].ToString();

                            // The display text is parsed to a DateTime, formatted as HH:mm, and
                            // converted to the stored form, so the result can be compared directly
                            // with strTimeZone.
                            strStartTime = clsFuncs.Convert_ProperTimezone(clsCommon.ToDateTime(drow[clsVerification.COLSTARTTIME_DISPLAY].ToString()).ToString("HH:mm"));
                            strEndTime = clsFuncs.Convert_ProperTimezone(clsCommon.ToDateTime(drow[clsVerification.COLENDTIME_DISPLAY].ToString()).ToString("HH:mm"));
                            // Defaults to assigning the slot its current value, so a code-only
                            // change still sends a valid assignment that leaves the times as they
                            // are.
                            newValue = clsVerification.DAYOFWEEK + drow[clsVerification.COLTIMENO]?.ToString() + " = '" + strTimeZone + "'";

                            // A time change is detected by comparing strings, so any difference in
                            // format between stored and converted values also counts as a change.
                            if (strTimeZone != strStartTime + strEndTime)
                            {
                                newValue = clsVerification.DAYOFWEEK + drow[clsVerification.COLTIMENO]?.ToString() + " = '" + strStartTime + strEndTime + "'";

                                clsFuncs.WriteClientAccessLog("", clientLanguageCode, clsAction.EDIT,
                                    clsFuncs.ReturnStringWeekday(clsCommon.ToInt(drow[clsVerification.COLDAYOFWEEK]) + 1),
                                    clsTable.VERIFYTYPE,
                                    clsTable.VERIFYTIMEZONE,
                                    strTimeZone,
                                    strStartTime + strEndTime);
                                isHaveData = true;
                            }

                            // Check, That value is not same with in sql db
                            if (strVerifyType.Substring(index, 2) != drow[clsVerification.COLVERIFYTYPE].ToString())
                            {
                                // Splices the new code in place. For slot 2 with new code "05",
                                // characters 2 and 3 become "05".
                                strVerifyType = strVerifyType.Remove(index, 2);
                                strVerifyType = strVerifyType.Insert(index, drow[clsVerification.COLVERIFYTYPE].ToString());

                                clsFuncs.WriteClientAccessLog("", clientLanguageCode, clsAction.EDIT,
                                    clsFuncs.ReturnStringWeekday(clsCommon.ToInt(drow[clsVerification.COLDAYOFWEEK]) + 1),
                                    clsTable.VERIFYTYPE,
                                    clsTable.VERIFYTYPE,
                                    strVerifyType.Substring(index, 2),
                                    drow[clsVerification.COLVERIFYTYPE].ToString());
                                isHaveData = true;
                            }

                            // One update per changed row, sending both the slot assignment and the
                            // full code string for that day.
                            if (isHaveData) // Update the table
                            {
                                if (clsSQL.Access_Verify_UpdateVerifyType(lstrVerifyID.ToString(), (clsCommon.ToInt(drow[clsVerification.COLDAYOFWEEK]) + 1).ToString(), newValue, strVerifyType))
                                {
                                    isEdited = true;
                                }
                            }
                        }
                    }
                }

                if (isEdited)
                {
                    // Written once per save, no matter how many slots changed.
                    clsFuncs.WriteUpdateSyncLog("Verify", false, false);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, and updates already made before the error remain in the
                // database.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "saveTimeZone", "panelVerification.cs", ex.ToString());
            }

            // True if at least one removal or update succeeded.
            return isEdited;
        }

        /// <summary>
        /// Update door in DB
        /// </summary>
        /// <returns></returns>
        private bool saveDoor()
        {
            // Set to true by any successful door assignment or removal.
            bool isEdited = false;

            try
            {
                int newID = 0;
                int oldID = 0;

                // Assignment table mapping door ids to verify ids. It is read once and used for
                // both loops, so it reflects the state before this save.
                using (DataTable this_Verify = clsSQL.Access_VerifyType())
                {
                    // All door in system
                    for (int i = 0; i < gridControl2.VisibleRowCount; i++)
                    {
                        // Walks the visible rows of the door grid. Group rows are skipped because
                        // they hold no door.
                        int rHandle = gridControl2.GetRowHandleByVisibleIndex(i);

                        if (!gridControl2.IsGroupRowHandle(rHandle))
                        {
                            // The door id is parsed from the cell's display text, so the id column
                            // must display a plain integer.
                            newID = Convert.ToInt32(gridControl2.GetCellDisplayText(rHandle, clsVerification.COLDOORID));

                            // Looks up the door's current owner. The id is quoted in the filter
                            // expression.
                            DataRow[] rowOld = this_Verify.Select(clsVerification.DOORID + " = '" + newID.ToString() + "'");
                            // 0 means the door has no verify record assigned.
                            oldID = rowOld.Length != 0 ? Convert.ToInt32(rowOld[0][clsVerification.VERIFYTYPEID]) : 0;

                            // ID device sama dengan id sebelumnya menandakan telah ada di database
                            if (lstrVerifyID != oldID)
                            {
                                // Doors already assigned to this record are skipped. Doors that
                                // are unassigned or assigned elsewhere are given to this record,
                                // and the previous owner id is logged.
                                if (clsSQL.Access_Verify_UpdateDoor(lstrVerifyID.ToString(), newID.ToString()))
                                {
                                    clsFuncs.WriteClientAccessLog("", clientLanguageCode, clsAction.ADD, 
                                        clsTable.VERIFYDOOR, 
                                        oldID.ToString(), 
                                        lstrVerifyID.ToString());
                                    isEdited = true;
                                }

                            }
                        }
                    }

                    // Delete data in sqldb
                    foreach (DataRow drowdb in ldtVerifyDoor.Rows)
                    {
                        // Queued removals from Remove1_Click. An id can appear more than once if
                        // the same door was removed several times.
                        newID = Convert.ToInt32(drowdb[clsVerification.COLDOORID]);

                        DataRow[] rowOld = this_Verify.Select(clsVerification.DOORID + " = '" + newID.ToString() + "'");
                        oldID = rowOld.Length != 0 ? Convert.ToInt32(rowOld[0][clsVerification.VERIFYTYPEID]) : 0;

                        // Only doors that currently have an owner are cleared. The removal call
                        // takes only the door id.
                        if (oldID != 0)
                        {
                            if (clsSQL.Access_RemoveVerifyType_Door(newID.ToString()))
                            {
                                clsFuncs.WriteClientAccessLog("", clientLanguageCode, clsAction.DELETE, 
                                    clsTable.VERIFYDOOR, 
                                    oldID.ToString(), 
                                    "");
                                isEdited = true;
                            }
                        }
                    }
                }

                // Jika telah ada perubahn maka akan di write
                if (isEdited)
                {
                    // One sync entry for the whole door save, only when something changed.
                    clsFuncs.WriteUpdateSyncLog("Verify", false, false);
                }

                return isEdited;
            }
            catch (Exception)
            {
                // Errors are not logged here. The caller gets whatever flag had been set before
                // the failure.
                return isEdited;
            }
        }

        /// <summary>
        /// Enabled edit,transfer and delete(remove) controls
        /// </summary>
        private void Select_Checked()
        {
            // Counts checked rows on the active tab and enables that tab's remove button only when
            // at least one is checked.
            int iCount = 0;

            // The tab comes from AccessManagement.SelectedIndex1, so this must run after the tab
            // index is current.
            if (AccessManagement.SelectedIndex1 == 0)
            {
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(rHandle))
                    {
                        var isChecked = Convert.ToBoolean(gridControl1.GetCellValue(rHandle, clsVerification.COLSELECT));

                        if (isChecked)
                        {
                            iCount += 1;
                        }
                    }
                }

                // For example, two checked rows enable Remove, and zero disables it.
                btnRemove.IsEnabled = iCount > 0;
            }
            else
            {
                for (int i = 0; i < gridControl2.VisibleRowCount; i++)
                {
                    int rHandle = gridControl2.GetRowHandleByVisibleIndex(i);

                    if (!gridControl2.IsGroupRowHandle(rHandle))
                    {
                        var isChecked = Convert.ToBoolean(gridControl2.GetCellValue(rHandle, clsVerification.COLSELECT));

                        if (isChecked)
                        {
                            iCount += 1;
                        }
                    }
                }

                btnRemove1.IsEnabled = iCount > 0;
            }
        }

        /// <summary>
        /// Detect each time the CheckEdit checkbox internal event it is checked or unchecked
        /// </summary>
        protected void Device_SetViewFlag()
        {
            try
            {
                // Recounts checked device rows to decide the header checkbox state after a row
                // changes.
                int iCount = 0;

                for (int i = 0; i <= gridControl2.VisibleRowCount - 1; i++)
                {
                    int rHandle = gridControl2.GetRowHandleByVisibleIndex(i);

                    if (!gridControl2.IsGroupRowHandle(rHandle))
                    {
                        bool isSelected = clsCommon.ToBoolean(gridControl2.GetCellValue(rHandle, clsVerification.COLSELECT));

                        if (isSelected)
                        {
                            iCount = iCount + 1;

                            // The flag is written back and committed for each checked row, which
                            // ends any open checkbox editor on that row.
                            gridControl2.SetCellValue(rHandle, clsVerification.COLSELECT, true);
                            gridControl2.View.CommitEditing();
                        }
                    }
                }

                // The header shows checked only when every visible row is checked and there is at
                // least one. Three of three gives checked, two of three or zero rows gives
                // unchecked.
                if ((iCount == gridControl2.VisibleRowCount) && (iCount != 0))
                {
                    Device_SetViewHeaderChecked(true);
                }
                else
                {
                    Device_SetViewHeaderChecked(false);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Device_SetViewFlag", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Set theme in checkbox grid controller
        /// </summary>
        /// <param name="status"></param>
        protected void Device_SetViewHeaderChecked(bool status)
        {
            try
            {
                // The header template is rebuilt on each call, with the click handler attached.
                // Column 0 is assumed to be the select column.
                gridControl2.Columns[0].HeaderTemplate = clsCommonUI.GridHeaderStyleCheckBox(status, new MouseButtonEventHandler(headerCheckBox_Checked));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Device_SetViewHeaderChecked", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Select All and Unselect All checkboxes in grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void headerCheckBox_Checked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Reads the header's current state and applies the opposite to every row: checked
                // leads to clearing all rows, unchecked leads to setting all.
                CheckEdit cb = sender as CheckEdit;

                if (cb.IsChecked == true)
                {
                    SetAllFlagValues(false);
                    // Grid selection is kept in step with the flags so a later Shift-click starts
                    // from a matching state.
                    gridControl2.UnselectAll();
                }
                else
                {
                    SetAllFlagValues(true);
                    gridControl2.SelectAll();
                }

                gridControl2.View.CommitEditing();
                // Focus returns to the grid so key tracking for Ctrl and Shift keeps working.
                gridControl2.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "headerCheckBox_Checked", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Set the select flag of every row in the device grid
        /// </summary>
        /// <param name="IsChange">value of the select flag</param>
        private void SetAllFlagValues(bool IsChange)
        {
            // Batches the per-row writes into one refresh. The finally block ends the batch even
            // if a write throws.
            gridControl2.BeginDataUpdate();

            try
            {
                for (int i = 0; i <= gridControl2.VisibleRowCount - 1; i++)
                {
                    int rHandle = gridControl2.GetRowHandleByVisibleIndex(i);

                    if (!gridControl2.IsGroupRowHandle(rHandle))
                    {
                        gridControl2.SetCellValue(rHandle, clsVerification.COLSELECT, IsChange);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetAllFlagValues", "panelVerification.cs", ex.ToString());
            }
            finally
            {
                gridControl2.EndDataUpdate();
                // Runs after the batch so the remove button reflects the new flags.
                Select_Checked();
            }
        }

        /// <summary>
        /// When user select/changed to some grid row view
        /// </summary>
        protected void TimeZone_SetViewFlag()
        {
            try
            {
                // Time-zone counterpart of Device_SetViewFlag, working on the day-filtered copy
                // shown in gridControl1.
                int iCount = 0;

                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(rHandle))
                    {
                        bool isSelected = clsCommon.ToBoolean(gridControl1.GetCellValue(rHandle, clsVerification.COLSELECT));

                        if (isSelected)
                        {
                            iCount = iCount + 1;

                            gridControl1.SetCellValue(rHandle, clsVerification.COLSELECT, true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }

                // Same rule as for devices: all visible rows checked and at least one row gives a
                // checked header.
                if ((iCount == gridControl1.VisibleRowCount) && (iCount != 0))
                {
                    TimeZone_SetViewHeaderChecked(true);
                }
                else
                {
                    TimeZone_SetViewHeaderChecked(false);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TimeZone_SetViewFlag", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Set theme in checkbox grid controller
        /// </summary>
        /// <param name="status"></param>
        protected void TimeZone_SetViewHeaderChecked(bool status)
        {
            try
            {
                // Column 0 of the time-zone grid gets a header checkbox wired to
                // headerTimeZoneCheckBox_Checked.
                gridControl1.Columns[0].HeaderTemplate = clsCommonUI.GridHeaderStyleCheckBox(status, new MouseButtonEventHandler(headerTimeZoneCheckBox_Checked));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TimeZone_SetViewHeaderChecked", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Select All and Unselect All checkboxes in grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void headerTimeZoneCheckBox_Checked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same inversion as for the device header, applied to gridControl1.
                CheckEdit cb = sender as CheckEdit;

                if (cb.IsChecked == true)
                {
                    SetTimeZoneFlagValues(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SetTimeZoneFlagValues(true);
                    gridControl1.SelectAll();
                }

                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "headerTimeZoneCheckBox_Checked", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Set the select flag of every row in the time zone grid
        /// </summary>
        /// <param name="IsChange"></param>
        private void SetTimeZoneFlagValues(bool IsChange)
        {
            // The flags change only on the filtered copy in the grid. Remove_Click reads them from
            // there.
            gridControl1.BeginDataUpdate();

            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(rHandle))
                    {
                        gridControl1.SetCellValue(rHandle, clsVerification.COLSELECT, IsChange);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetTimeZoneFlagValues", "panelVerification.cs", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
                // Refreshes btnRemove once the batch has ended.
                Select_Checked();
            }
        }

        /// <summary>
        /// Call each time the weekday is changed
        /// </summary>
        /// <param name="selectedindex"></param>
        private void TimeZone_SetNumberOfDayOfWeek(int selectedindex)
        {
            try
            {
                // Converts the combo position to the stored day value before filtering, so rows
                // stored as day values line up with the chosen combo entry.
                selectedindex = clsFuncs.Verify_ActualDayOfWeek(SystemSettings.FirstDayOfWeek, selectedindex);

                // For a converted value of 3 the filter is the day column followed by "=3", which
                // selects that day's rows from the master table.
                DataRow[] dr = ldtTimeZone.Select(clsVerification.COLDAYOFWEEK + "=" + selectedindex.ToString() + "");

                // copy values of the row in this "dr" to "dt"
                DataTable dt = ldtTimeZone.Clone();
                // Clone copies only the schema and ImportRow copies each row, so the grid edits
                // this copy. This is why gridControl1_CellValueChanged writes changes back into
                // ldtTimeZone.
                foreach (DataRow dr1 in dr)
                {
                    dt.ImportRow(dr1);
                }
                // Rebinding drops any row selection in the grid, so the header is reset to
                // unchecked.
                gridControl1.ItemsSource = dt;

                TimeZone_SetViewHeaderChecked(false);

                // Clears all day checkboxes and then checks the one at the combo's position, so
                // Add_Click defaults to the day being viewed.
                chkSun.IsChecked = false;
                chkMon.IsChecked = false;
                chkTue.IsChecked = false;
                chkWed.IsChecked = false;
                chkThur.IsChecked = false;
                chkFri.IsChecked = false;
                chkSat.IsChecked = false;

                // Uses the combo position, matching the positional checkbox order set in
                // initializeLanguage.
                switch (cboWeekday.SelectedIndex)
                {
                    case 0:
                        chkSun.IsChecked = true;
                        break;

                    case 1:
                        chkMon.IsChecked = true;
                        break;

                    case 2:
                        chkTue.IsChecked = true;
                        break;

                    case 3:
                        chkWed.IsChecked = true;
                        break;

                    case 4:
                        chkThur.IsChecked = true;
                        break;

                    case 5:
                        chkFri.IsChecked = true;
                        break;

                    case 6:
                        chkSat.IsChecked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TimeZone_SetNumberOfDayOfWeek", "panelVerification.cs", ex.ToString());
            }
        }

        #endregion

        #region controls event

        private void tabItemSelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            // The first event arrives while the control loads. Skipping it keeps the index that
            // showPanelFSV applied from AccessManagement.
            if (isLoaded)
            {
                AccessManagement.SelectedIndex1 = e.NewSelectedIndex;
            }

            // Horizontal scrolling is on only for the time-zone tab, whose form is wider.
            scrollViewer.HorizontalScrollBarVisibility = AccessManagement.SelectedIndex1 == 0 ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled;

            // From now on every tab change is recorded.
            isLoaded = true;
        }

        private void tabItemSelectionChanging(object sender, DevExpress.Xpf.Core.TabControlSelectionChangingEventArgs e)
        {
            // When the server configuration has changed, the handler returns without saving,
            // prompting or recording the new index.
            bool IsAccessServerChange = MainWindow.IsServerConfigurationChange();

            if (IsAccessServerChange)
            {
                return;
            }

            // Leaving a tab while editing asks whether to save. Yes runs ApplyChanged for the tab
            // being left, then the index is recorded below.
            if (is_EditingTimeZone)
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Anda telah mengubah data, apakah anda akan menyimpan perubahan data?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                {
                    //save panel
                    ApplyChanged();
                }
                else
                {
                    // Declining leaves edit mode without saving.
                    if (is_EditingTimeZone)
                    {
                        textboxController(false);
                        is_EditingTimeZone = false;
                        SystemSettings.IsEditState = false;
                    }
                    else
                    {
                        textboxController(true);
                        is_EditingTimeZone = true;
                        SystemSettings.IsEditState = true;
                    }

                    // The new index is set before reloading so showPanelFSV opens on the tab being
                    // selected.
                    AccessManagement.SelectedIndex1 = e.NewSelectedIndex;

                    // Reloads through the original entry point, which rebuilds all tables and
                    // drops unsaved edits and queued deletions.
                    if (status == "leftnav")
                    {
                        ShowPanel();
                    }
                    else
                    {
                        ShowPanelByDoubleClick(lstrVerifyID);
                    }
                }
            }

            // Reached on every path past the server check. The index is set again even after the
            // reload branch.
            AccessManagement.SelectedIndex1 = e.NewSelectedIndex;
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the mode. Since Edit is hidden during editing, in practice this enters edit
            // mode.
            if (is_EditingTimeZone)
            {
                textboxController(false);
                is_EditingTimeZone = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                textboxController(true);
                is_EditingTimeZone = true;
                SystemSettings.IsEditState = true;
            }
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Stops before saving if the server configuration changed.
            bool IsAccessServerChange = MainWindow.IsServerConfigurationChange();
            if (IsAccessServerChange)
            {
                return;
            }

            try
            {
                // Reloads only after a successful apply. A validation failure leaves the user in
                // edit mode with their input intact.
                if (ApplyChanged())
                {
                    if (status == "leftnav")
                    {
                        ShowPanel();
                    }
                    else
                    {
                        ShowPanelByDoubleClick(lstrVerifyID);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Apply_Click", "panelVerification.cs", ex.ToString());
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaves edit mode before the server check, so the mode changes even when the reload
            // below is skipped.
            if (is_EditingTimeZone)
            {
                textboxController(false);
                is_EditingTimeZone = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                textboxController(true);
                is_EditingTimeZone = true;
                SystemSettings.IsEditState = true;
            }

            // With a changed server configuration the panel is not reloaded, and in-memory edits
            // remain in the tables.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            // Reloading discards all unsaved edits and queued deletions, because showPanelFSV
            // rebuilds every table.
            if (status == "leftnav")
            {
                ShowPanel();
            }
            else
            {
                ShowPanelByDoubleClick(lstrVerifyID);
            }
        }

        /// <summary>
        /// transfer data verfication to another device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Transfer_Click(object sender, RoutedEventArgs e)
        {
            bool IsAccessServerChange = MainWindow.IsServerConfigurationChange();
            if (IsAccessServerChange)
            {
                return;
            }

            try
            {
                // Sends the door table currently bound to gridControl2, including doors added but
                // not yet saved. The using block disposes it after the dialog closes.
                using (DataTable dtbl = gridControl2.ItemsSource as DataTable)
                {
                    // No door rows means nothing to transfer, and the dialog is not opened.
                    if (dtbl.Rows.Count == 0)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Saat ini belum ada device yang terpilih"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // The dialog gets the trimmed name, the id and the door table. It is modal, so
                    // the panel waits until it closes.
                    winVerifyTransferStatus obj = new winVerifyTransferStatus(txtName.Text.Trim(), lstrVerifyID, dtbl);
                    obj.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Transfer_Click", "dataVerify.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Use to list all date in one week
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboWeekday_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps the position so reloads, adds and removals return to this weekday.
                iSelectedIndex = cboWeekday.SelectedIndex;
                TimeZone_SetNumberOfDayOfWeek(cboWeekday.SelectedIndex);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "cboWeekday_CheckedChanged", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Insert row in grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // Collects one message per day that was skipped for a conflict. It is shown after the
            // insert.
            string value = string.Empty;
            // One state per checkbox position. Sun to Sat map to indices 0 to 6.
            string[] arrday = new string[7];

            try
            {
                // EditValue.ToString() on a cleared combo yields "", which fails the check. Text
                // is trimmed so blank input also fails.
                if (string.IsNullOrEmpty(cboTimeName.EditValue.ToString()) ||
                    string.IsNullOrEmpty(cboVerifyType.EditValue.ToString()) ||
                    string.IsNullOrEmpty(txtStartTime.Text.Trim()) ||
                    string.IsNullOrEmpty(txtEndTime.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Semua form wajib diisi!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Each check compares with false, so at least one day must be ticked.
                if (chkSun.IsChecked == false &&
                    chkMon.IsChecked == false &&
                    chkTue.IsChecked == false &&
                    chkWed.IsChecked == false &&
                    chkThur.IsChecked == false &&
                    chkFri.IsChecked == false &&
                    chkSat.IsChecked == false)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Silahkan pilih setidaknya salah satu hari di hari Minggu - Sabtu"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                
                // Check the time zone
                string[] inStartTime = clsFuncs.ProcessDateTimeFormat(txtStartTime.EditValue.ToString(), true).Split(':');
                // ProcessDateTimeFormat with true gives text split on ':' into hours and minutes.
                // For "08:30" the parts are "08" and "30".
                string[] inEndTime = clsFuncs.ProcessDateTimeFormat(txtEndTime.EditValue.ToString(), true).Split(':');

                // Minutes from midnight, e.g. 08:30 gives 8*60+30 = 510.
                int startTime = (clsCommon.ToInt(inStartTime[0]) * 60) + clsCommon.ToInt(inStartTime[1]);
                int endTime = (clsCommon.ToInt(inEndTime[0]) * 60) + clsCommon.ToInt(inEndTime[1]);

                // Start later than end is rejected. Equal start and end are allowed.
                if (startTime > endTime)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Tingkat waktu tidak valid, Jam Mulai tidak boleh melebihi Jam Berakhir"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Initilize
                for (int i = 0; i <= 6; i++)
                {
                    // Every position starts as DEFAULTTIME and is then set from its checkbox. Only
                    // positions still CHECKED after the conflict scan are inserted.
                    arrday[i] = clsVerification.DEFAULTTIME;
                }

                // Check which day of week is allow to added
                arrday[0] = chkSun.IsChecked == true ? clsVerification.CHECKED : clsVerification.DEFAULTTIME;
                // Same checkbox-to-position rule for each remaining day.
                arrday[1] = chkMon.IsChecked == true ? clsVerification.CHECKED : clsVerification.DEFAULTTIME;
                arrday[2] = chkTue.IsChecked == true ? clsVerification.CHECKED : clsVerification.DEFAULTTIME;
                arrday[3] = chkWed.IsChecked == true ? clsVerification.CHECKED : clsVerification.DEFAULTTIME;
                arrday[4] = chkThur.IsChecked == true ? clsVerification.CHECKED : clsVerification.DEFAULTTIME;
                arrday[5] = chkFri.IsChecked == true ? clsVerification.CHECKED : clsVerification.DEFAULTTIME;
                arrday[6] = chkSat.IsChecked == true ? clsVerification.CHECKED : clsVerification.DEFAULTTIME;

                // value of time zone is not same in the database
                foreach (DataRow drow in ldtTimeZone.Rows)
                {
                    // Existing row's start and end in minutes, compared with the new range.
                    int chkStartTime = clsCommon.ToInt(drow[clsVerification.COLSTARTTIME]);
                    int chkEndTime = clsCommon.ToInt(drow[clsVerification.COLENDTIME]);
                    // Despite the name, true means the ranges do not overlap. For new 08:00-10:00
                    // (480-600), an existing 10:00-12:00 (600-720) passes the first test since 600
                    // > 480 and 600 >= 600, while an existing 09:00-11:00 (540-660) passes neither
                    // test and is a conflict.
                    bool inRange = false; // jam yang dimasukan tidak boleh termasuk ke dalam range start-end dari database

                    // The switch keys on the row's stored day value and pairs value n with
                    // checkbox position n and dayOfWeekNames[n].
                    string drvValue = drow[clsVerification.COLDAYOFWEEK].ToString();
                    switch (drvValue)
                    {
                        // Sun
                        case "0":
                        {
                            if (chkSun.IsChecked == true)
                            {
                                // The same slot number already on that day blocks the insert for
                                // that day, whatever the times.
                                if (cboTimeName.SelectedIndex + 1 == clsCommon.ToInt(drow[clsVerification.COLTIMENO]))
                                {
                                    value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[0]) + " " + clsFuncs.PopulateMultilangual("Tingkat Waktu") + ")";
                                    // Marking the position with a non-CHECKED value drops this day
                                    // from the insert loop. Other ticked days are still added.
                                    arrday[0] = clsVerification.DOUBLETIMEISEQUAL;
                                }
                                else
                                {
                                    // The first test catches an existing slot wholly after the new
                                    // one, and the second catches one wholly before it.
                                    if (chkStartTime > startTime && chkStartTime >= endTime) { inRange = true; }
                                    else if (chkEndTime <= startTime && chkEndTime < endTime) { inRange = true; }
                                    if (!inRange)
                                    {
                                        // Names the day and the slot being added in the conflict
                                        // message.
                                        value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[0]) + " " + clsFuncs.PopulateMultilangual("Bentrok dengan {0}").Replace("{0}", clsFuncs.PopulateMultilangual("Tingkat Waktu") + " " + (cboTimeName.SelectedIndex + 1)) + ")";
                                        // Overlap on this day drops the day from the insert.
                                        // Several existing rows can mark the same day, and the
                                        // message grows once for each.
                                        arrday[0] = clsVerification.DOUBLETIMELOGFAIL;
                                    }
                                }
                            }

                            break;
                        }
                            
                        // Mon
                        case "1":
                        {
                            // Same rules as the first case, for position 1.
                            if (chkMon.IsChecked == true)
                            {
                                if (cboTimeName.SelectedIndex + 1 == clsCommon.ToInt(drow[clsVerification.COLTIMENO]))
                                {
                                    value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[1]) + " " + clsFuncs.PopulateMultilangual("Tingkat Waktu") + ")";
                                    arrday[1] = clsVerification.DOUBLETIMEISEQUAL;
                                }
                                else
                                {
                                    if (chkStartTime > startTime && chkStartTime >= endTime) { inRange = true; }
                                    else if (chkEndTime <= startTime && chkEndTime < endTime) { inRange = true; }
                                    if (!inRange)
                                    {
                                        value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[1]) + " " + clsFuncs.PopulateMultilangual("Bentrok dengan {0}").Replace("{0}", clsFuncs.PopulateMultilangual("Tingkat Waktu") + " " + (cboTimeName.SelectedIndex + 1)) + ")";
                                        arrday[1] = clsVerification.DOUBLETIMELOGFAIL;
                                    }
                                }
                            }

                            break;
                        }
                            
                        // Tue
                        case "2":
                        {
                            // Same rules, for position 2.
                            if (chkTue.IsChecked == true)
                            {
                                if (cboTimeName.SelectedIndex + 1 == clsCommon.ToInt(drow[clsVerification.COLTIMENO]))
                                {
                                    value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[2]) + " " + clsFuncs.PopulateMultilangual("Tingkat Waktu") + ")";
                                    arrday[2] = clsVerification.DOUBLETIMEISEQUAL;
                                }
                                else
                                {
                                    if (chkStartTime > startTime && chkStartTime >= endTime) { inRange = true; }
                                    else if (chkEndTime <= startTime && chkEndTime < endTime) { inRange = true; }
                                    if (!inRange)
                                    {
                                        value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[2]) + " " + clsFuncs.PopulateMultilangual("Bentrok dengan {0}").Replace("{0}", clsFuncs.PopulateMultilangual("Tingkat Waktu") + " " + (cboTimeName.SelectedIndex + 1)) + ")";
                                        arrday[2] = clsVerification.DOUBLETIMELOGFAIL;
                                    }
                                }
                            }

                            break;
                        }
                            
                        // Wed
                        case "3":
                        {
                            // Same rules, for position 3.
                            if (chkWed.IsChecked == true)
                            {
                                if (cboTimeName.SelectedIndex + 1 == clsCommon.ToInt(drow[clsVerification.COLTIMENO]))
                                {
                                    value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[3]) + " " + clsFuncs.PopulateMultilangual("Tingkat Waktu") + ")";
                                    arrday[3] = clsVerification.DOUBLETIMEISEQUAL;
                                }
                                else
                                {
                                    if (chkStartTime > startTime && chkStartTime >= endTime) { inRange = true; }
                                    else if (chkEndTime <= startTime && chkEndTime < endTime) { inRange = true; }
                                    if (!inRange)
                                    {
                                        value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[3]) + " " + clsFuncs.PopulateMultilangual("Bentrok dengan {0}").Replace("{0}", clsFuncs.PopulateMultilangual("Tingkat Waktu") + " " + (cboTimeName.SelectedIndex + 1)) + ")";
                                        arrday[3] = clsVerification.DOUBLETIMELOGFAIL;
                                    }
                                }
                            }

                            break;
                        }
                            
                        // Thur
                        case "4":
                        {
                            // Same rules, for position 4.
                            if (chkThur.IsChecked == true)
                            {
                                if (cboTimeName.SelectedIndex + 1 == clsCommon.ToInt(drow[clsVerification.COLTIMENO]))
                                {
                                    value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[4]) + " " + clsFuncs.PopulateMultilangual("Tingkat Waktu") + ")";
                                    arrday[4] = clsVerification.DOUBLETIMEISEQUAL;
                                }
                                else
                                {
                                    if (chkStartTime > startTime && chkStartTime >= endTime) { inRange = true; }
                                    else if (chkEndTime <= startTime && chkEndTime < endTime) { inRange = true; }
                                    if (!inRange)
                                    {
                                        value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[4]) + " " + clsFuncs.PopulateMultilangual("Bentrok dengan {0}").Replace("{0}", clsFuncs.PopulateMultilangual("Tingkat Waktu") + " " + (cboTimeName.SelectedIndex + 1)) + ")";
                                        arrday[4] = clsVerification.DOUBLETIMELOGFAIL;
                                    }
                                }
                            }

                            break;
                        }
                            
                        // Fri
                        case "5":
                        {
                            // Same rules, for position 5.
                            if (chkFri.IsChecked == true)
                            {
                                if (cboTimeName.SelectedIndex + 1 == clsCommon.ToInt(drow[clsVerification.COLTIMENO]))
                                {
                                    value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[5]) + " " + clsFuncs.PopulateMultilangual("Tingkat Waktu") + ")";
                                    arrday[5] = clsVerification.DOUBLETIMEISEQUAL;
                                }
                                else
                                {
                                    if (chkStartTime > startTime && chkStartTime >= endTime) { inRange = true; }
                                    else if (chkEndTime <= startTime && chkEndTime < endTime) { inRange = true; }
                                    if (!inRange)
                                    {
                                        value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[5]) + " " + clsFuncs.PopulateMultilangual("Bentrok dengan {0}").Replace("{0}", clsFuncs.PopulateMultilangual("Tingkat Waktu") + " " + (cboTimeName.SelectedIndex + 1)) + ")";
                                        arrday[5] = clsVerification.DOUBLETIMELOGFAIL;
                                    }
                                }
                            }

                            break;
                        }
                            
                        // Sat
                        case "6":
                        {
                            // Same rules, for position 6.
                            if (chkSat.IsChecked == true)
                            {
                                if (cboTimeName.SelectedIndex + 1 == clsCommon.ToInt(drow[clsVerification.COLTIMENO]))
                                {
                                    value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[6]) + " " + clsFuncs.PopulateMultilangual("Tingkat Waktu") + ")";
                                    arrday[6] = clsVerification.DOUBLETIMEISEQUAL;
                                }
                                else
                                {
                                    if (chkStartTime > startTime && chkStartTime >= endTime) { inRange = true; }
                                    else if (chkEndTime <= startTime && chkEndTime < endTime) { inRange = true; }
                                    if (!inRange)
                                    {
                                        value += "(" + clsFuncs.PopulateMultilangual(dayOfWeekNames[6]) + " " + clsFuncs.PopulateMultilangual("Bentrok dengan {0}").Replace("{0}", clsFuncs.PopulateMultilangual("Tingkat Waktu") + " " + (cboTimeName.SelectedIndex + 1)) + ")";
                                        arrday[6] = clsVerification.DOUBLETIMELOGFAIL;
                                    }
                                }
                            }

                            break;
                        }
                    }
                }


                // Add or insert into grid
                for (int i = 0; i <= 6; i++)
                {
                    // Converts position i to the stored day value for the new row. This is the
                    // same conversion used when filtering the grid.
                    int weekday = clsFuncs.Verify_ActualDayOfWeek(SystemSettings.FirstDayOfWeek, i);

                    // Only days with no same-slot row and no overlap are inserted, so an add can
                    // succeed on some ticked days and skip others.
                    if (arrday[i] == clsVerification.CHECKED)
                    {
                        DataRow dr = ldtTimeZone.NewRow();
                        // The slot number is the combo index plus one, e.g. index 4 gives slot 5.
                        dr[clsVerification.COLTIMENO] = cboTimeName.SelectedIndex + 1;
                        dr[clsVerification.COLSELECT] = false;
                        dr[clsVerification.COLTIMENAME] = clsFuncs.PopulateMultilangual(clsVerification.TIMENAME) + " " + dr[clsVerification.COLTIMENO].ToString();
                        // ProcessDateTimeFormat with false feeds the display conversion, and
                        // minutes are then derived from that display text as in the load path.
                        dr[clsVerification.COLSTARTTIME_DISPLAY] = clsFuncs.Convert_ProperTimeDisplay(clsFuncs.ProcessDateTimeFormat(txtStartTime.EditValue.ToString(), false));
                        dr[clsVerification.COLSTARTTIME] = clsFuncs.Convert_ProperMinute(dr[clsVerification.COLSTARTTIME_DISPLAY].ToString());
                        dr[clsVerification.COLENDTIME_DISPLAY] = clsFuncs.Convert_ProperTimeDisplay(clsFuncs.ProcessDateTimeFormat(txtEndTime.EditValue.ToString(), false));
                        dr[clsVerification.COLENDTIME] = clsFuncs.Convert_ProperMinute(dr[clsVerification.COLENDTIME_DISPLAY].ToString());
                        // The two-character code from cboVerifyType's ValueMember.
                        dr[clsVerification.COLVERIFYTYPE] = cboVerifyType.EditValue.ToString();
                        dr[clsVerification.COLDAYOFWEEK] = weekday;

                        ldtTimeZone.Rows.Add(dr);
                    }
                }

                // Binds the full table briefly. The refilter below puts the day copy back.
                gridControl1.ItemsSource = ldtTimeZone;

                // Clears the inputs so a repeated click fails validation instead of adding the
                // same row again.
                clearTimeZoneControl(); // Clear control time zone [UI]

                // Re-processing data in grid
                TimeZone_SetNumberOfDayOfWeek(iSelectedIndex);

                // Lists each day that was skipped.
                if (value != string.Empty)
                {
                    MainWindow.ShowMessageBox(value, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Add_Click", "paneLVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Remove all selected row in the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            // Removal stops when the server configuration has changed.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                // dt is the day-filtered copy shown in the grid, which holds the select flags. The
                // using blocks dispose dt and the clone when done.
                using (DataTable dt = gridControl1.ItemsSource as DataTable)
                {
                    // Rows kept after the removal are copied here, and the clone then replaces
                    // ldtTimeZone.
                    using (DataTable ldtClone = ldtTimeZone.Clone())
                    {
                        DataRow newdr;

                        // Condition
                        foreach (DataRow dR in ldtTimeZone.Rows)
                        {
                            // Only rows of the viewed day are candidates. The combo value is
                            // one-based, so minus one gives the stored day.
                            if (dR[clsVerification.COLDAYOFWEEK].ToString() == (clsCommon.ToInt(cboWeekday.EditValue) - 1).ToString())
                            {
                                // Looks for a checked grid row with the same slot number. There is
                                // at most one slot per number per day, so a match means the user
                                // chose this row.
                                DataRow[] Rows = dt.Select(clsVerification.COLTIMENO + "=" + dR[clsVerification.COLTIMENO]?.ToString() + " AND " + clsVerification.COLSELECT + " = true");

                                if (Rows.Length != 0)
                                {
                                    // Queues the deletion for saveTimeZone instead of writing now.
                                    // Rows added this session that were never saved are queued
                                    // too.
                                    newdr = ldtVerifyTimeZone.NewRow();
                                    newdr[clsVerification.COLTIMENO] = clsCommon.ToInt(dR[clsVerification.COLTIMENO]);
                                    newdr[clsVerification.COLDAYOFWEEK] = dR[clsVerification.COLDAYOFWEEK].ToString();
                                    ldtVerifyTimeZone.Rows.Add(newdr);
                                }
                                else
                                {
                                    // Rows of the viewed day that are not checked are kept.
                                    ldtClone.ImportRow(dR);
                                }
                            }
                            else
                            {
                                // Rows of other days are kept untouched.
                                ldtClone.ImportRow(dR);
                            }
                        }

                        // Swaps in the filtered table. Later adds and saves work on it.
                        this.ldtTimeZone = ldtClone;

                        // Check, no data in grid
                        if (ldtClone.Rows.Count == 0)
                        {
                            // With nothing left, the header checkbox is reset.
                            TimeZone_SetViewHeaderChecked(false);
                        }

                        gridControl1.ItemsSource = ldtTimeZone;
                        gridControl1.UnselectAll();
                        // Rebinding drops the old flags, so Remove is disabled again until a row
                        // is checked.
                        Select_Checked();

                        // Recalculation
                        TimeZone_SetNumberOfDayOfWeek(iSelectedIndex);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Select rows of the time zone grid with Ctrl or Shift
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Row flags change only in edit mode.
            if (!is_EditingTimeZone)
            {
                return;
            }

            try
            {
                try
                {
                    // Batches flag writes so the grid refreshes once. The finally block ends the
                    // batch and commits edits.
                    gridControl1.BeginDataUpdate();

                    if (keyPressed != "")
                    {
                        // Flag of the row under focus, read before any change.
                        bool isSelected = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue(clsVerification.COLSELECT));

                        // Ctrl-click toggles only the focused row's flag.
                        if (keyPressed == Key.LeftCtrl.ToString() || keyPressed == Key.RightCtrl.ToString())
                        {
                            gridControl1.SetFocusedRowCellValue(clsVerification.COLSELECT, !isSelected);
                        }
                        else if (keyPressed == Key.LeftShift.ToString() || keyPressed == Key.RightShift.ToString())
                        {
                            // Shift-click clears every flag and then sets the grid's current
                            // selection, so flags match the selected range exactly.
                            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                            {
                                int rHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                                if (!gridControl1.IsGroupRowHandle(rHandle))
                                {
                                    gridControl1.SetCellValue(rHandle, clsVerification.COLSELECT, false);
                                }
                            }

                            foreach (DataRowView drv in gridControl1.SelectedItems)
                            {
                                drv[clsVerification.COLSELECT] = true;
                            }
                        }
                    }

                    // Refreshes btnRemove and the header after the flags change.
                    Select_Checked();
                    TimeZone_SetViewFlag();
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "gridControl1_MouseDown", "panelVerification.cs", ex.ToString());
                }
            }
            finally
            {
                // Runs even if flag updates fail, so the grid is not left in an update batch.
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        /// <summary>
        /// Select rows of the device grid with Ctrl or Shift
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridControl2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same rules as the time-zone grid, applied to the door grid.
            if (!is_EditingTimeZone)
            {
                return;
            }

            try
            {
                try
                {
                    gridControl2.BeginDataUpdate();

                    if (keyPressed != "")
                    {
                        // Flag of the focused door row before the click takes effect.
                        bool isSelected = clsCommon.ToBoolean(gridControl2.GetFocusedRowCellValue(clsVerification.COLSELECT));

                        if (keyPressed == Key.LeftCtrl.ToString() || keyPressed == Key.RightCtrl.ToString())
                        {
                            gridControl2.SetFocusedRowCellValue(clsVerification.COLSELECT, !isSelected);
                        }
                        else if (keyPressed == Key.LeftShift.ToString() || keyPressed == Key.RightShift.ToString())
                        {
                            for (int i = 0; i < gridControl2.VisibleRowCount; i++)
                            {
                                int rHandle = gridControl2.GetRowHandleByVisibleIndex(i);

                                if (!gridControl2.IsGroupRowHandle(rHandle))
                                {
                                    gridControl2.SetCellValue(rHandle, clsVerification.COLSELECT, false);
                                }
                            }

                            // After clearing, the grid's selected rows become the flagged set.
                            foreach (DataRowView drv in gridControl2.SelectedItems)
                            {
                                drv[clsVerification.COLSELECT] = true;
                            }
                        }
                    }

                    Select_Checked();
                    // Header state is recomputed from the new flags.
                    Device_SetViewFlag();
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "gridControl2_MouseDown", "panelVerification.cs", ex.ToString());
                }
            }
            finally
            {
                gridControl2.EndDataUpdate();
                gridControl2.View.CommitEditing();
            }
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            // Stores the key's enum name, e.g. "LeftCtrl". The mouse-down handlers compare it with
            // the names of the Ctrl and Shift keys.
            keyPressed = e.Key.ToString();
        }

        private void Grid_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release clears it, so the next click is treated as a plain click.
            keyPressed = "";
        }

        private void DeviceSelect_Click(object sender, RoutedEventArgs e)
        {
            // Checkbox clicks update the header and the remove button only while editing.
            if (is_EditingTimeZone)
            {
                Device_SetViewFlag();
                Select_Checked();
            }
        }

        private void TimeZoneSelect_Click(object sender, RoutedEventArgs e)
        {
            // Same as for devices, on the time-zone grid.
            if (is_EditingTimeZone)
            {
                TimeZone_SetViewFlag();
                Select_Checked();
            }
        }

        /// <summary>
        /// Insert row in datatable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Add1_Click(object sender, RoutedEventArgs e)
        {
            // Adding doors is blocked when the server configuration has changed.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                // The picker dialog gets the door grid and the queued-removal table. It is modal,
                // so this handler waits for it.
                TreeViewDevice obj = new TreeViewDevice(gridControl2, ldtVerifyDoor);
                obj.GenerateTreeView(true, false);
                obj.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Add1_Click", "panelVerification.cs", ex.ToString());
            }
        }

        /// <summary>
        /// Remove all selected row in the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Remove1_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                // Reads flags from the table currently bound to the grid, which can differ from
                // ldtVerifyDevice after an add through the picker.
                using (DataTable dtbl = gridControl2.ItemsSource as DataTable)
                {
                    using (DataTable ldtClone = ldtVerifyDevice.Clone())
                    {
                        DataRow newdr;

                        // Condition
                        foreach (DataRow dR in dtbl.Rows)
                        {
                            // Rows not checked are kept.
                            if (!clsCommon.ToBoolean(dR[clsVerification.COLSELECT]))
                            {
                                ldtClone.ImportRow(dR);
                            }
                            else
                            {
                                // Checked rows are queued by door id for saveDoor to clear.
                                newdr = ldtVerifyDoor.NewRow();
                                newdr[clsVerification.COLDOORID] = clsCommon.ToInt(dR[clsVerification.COLDOORID]);
                                ldtVerifyDoor.Rows.Add(newdr);
                            }
                        }

                        // The kept rows replace ldtVerifyDevice. The grid's old table is disposed
                        // by the using block.
                        this.ldtVerifyDevice = ldtClone;

                        if (ldtClone.Rows.Count == 0)
                        {
                            // An empty grid leaves the header unchecked.
                            Device_SetViewHeaderChecked(false);
                        }

                        // Rebinding clears selection and flags, so Remove is disabled until a new
                        // check.
                        gridControl2.ItemsSource = ldtVerifyDevice;
                        gridControl2.UnselectAll();
                        Select_Checked();
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Remove1_Click", "panelVerification.cs", ex.ToString());
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {            
            // Only runs when the time format is 24-hour.
            if (SystemSettings.TimeFormat != AppLib.DateTimeFormat_TimeFormat.Hour24)
            {
                return;
            }

            // Runs before the key reaches the editor, so on the 8 key any letter "O" already in
            // the text is replaced by "0" first.
            if (e.Key.ToString() == Key.D8.ToString() || e.Key.ToString() == Key.NumPad8.ToString())
            {
                var txtBox = sender as DevExpress.Xpf.Editors.TextEdit;
                var t = txtBox.Text;
                t = t.Replace("O", "0");
                txtBox.Text = t;
            }
            else if (e.Key.ToString() == Key.D9.ToString() || e.Key.ToString() == Key.NumPad9.ToString())
            {
                var txtBox = sender as DevExpress.Xpf.Editors.TextEdit;
                var t = txtBox.Text;
                t = t.Replace(":", "9");
                txtBox.Text = t;
            }
        }
      
        private void gridControl1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Cell edits are ignored when the server configuration has changed.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            if (is_EditingTimeZone)
            {
                // Compares boxed objects by reference, so only the same instance returns early
                // here.
                if (e.Value == e.OldValue)
                {
                    return;
                }

                // Select-flag changes are handled by the checkbox handlers, not here.
                if (e.Column.FieldName == clsVerification.COLSELECT)
                {
                    return;
                }

                try
                {
                    // Reads start and end from the edited row by the literal field names
                    // "StartTime" and "EndTime" and converts them to minutes.
                    int rHandle = e.RowHandle;
                    int ifirst = clsFuncs.Convert_ProperMinute(gridControl1.GetCellValue(rHandle, "StartTime").ToString());
                    int isecond = clsFuncs.Convert_ProperMinute(gridControl1.GetCellValue(rHandle, "EndTime").ToString());

                    // The grid shows a copy, so the change is copied into ldtTimeZone. Rows are
                    // matched by viewed day and identical start and end minutes.
                    foreach (DataRow dr in ldtTimeZone.Rows)
                    {
                        // The day is taken from iSelectedIndex through the same conversion used
                        // when filtering.
                        if (dr[clsVerification.COLDAYOFWEEK].ToString() == clsFuncs.Verify_ActualDayOfWeek(SystemSettings.FirstDayOfWeek, iSelectedIndex).ToString())
                        {
                            if (clsCommon.ToInt(dr[clsVerification.COLSTARTTIME]) == ifirst &&
                                clsCommon.ToInt(dr[clsVerification.COLENDTIME]) == isecond)
                            {
                                // Every master row on that day with the same times gets the new
                                // code. Two slots both set to 08:00-09:00 would both change.
                                dr[clsVerification.COLVERIFYTYPE] = (e.Value).ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "gridControl1_CellValueChanged", "panelVerification.cs", ex.ToString());
                }
            }
        }

        void gridControl2_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The "No" column shows the row handle plus one instead of the stored value, so handle
            // 0 shows "1".
            if (e.Column.FieldName == "No")
            {
                e.DisplayText = (e.RowHandle + 1).ToString();
            }
        }

        #endregion
    }
}
