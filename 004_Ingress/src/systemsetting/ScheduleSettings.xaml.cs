/*
 * Lets the user edit six display names (IN, BREAK, RESUME, OUT, OT, DONE) that live in static
 * fields on MainWindow. On opening, LoadUI localizes the captions and copies each static field
 * into its text box. OK passes each box to clsFuncs.SavePriLangFromStr with a key, the static
 * field by ref and the group "ScheduleDetailsMultilingual". RESET does the same with empty
 * strings. After either write, the window closes only when the result check passes, and Cancel
 * closes without writing anything.
 */
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Ingress.systemsetting
{
    public partial class wScheduleSettings : DevExpress.Xpf.Core.DXWindow
    {
        public wScheduleSettings()
        {
            InitializeComponent();
            // The binding context is the shared main window instance rather than this window.
            this.DataContext = MainWindow.objMainWindow;
            // Must run after InitializeComponent, since it writes to the named controls that call
            // creates.
            LoadUI();
        }
       
        public void LoadUI()
        {
            PopulateMultilangual();
            // The boxes show the stored values as they are now, so reopening the window shows
            // whatever was last saved or reset.
            txtIN.Text = MainWindow.gContentInName;
            txtBREAK.Text = MainWindow.gContentBreakName;
            txtRESUME.Text = MainWindow.gContentResumeName;
            txtOUT.Text = MainWindow.gContentOutName;
            txtOT.Text = MainWindow.gContentOTName;
            txtDONE.Text = MainWindow.gContentDoneName;
        }

        private void PopulateMultilangual()
        {
            // Each English string is the text handed to the translation lookup, so changing its
            // wording changes what PopulateMultilangual is asked to translate.
            this.Title = clsFuncs.PopulateMultilangual("Schedule Settings");
            lblName.Text = clsFuncs.PopulateMultilangual("Name");
            lblIN.Text = clsFuncs.PopulateMultilangual("Clock IN");
            lblBREAK.Text = clsFuncs.PopulateMultilangual("Clock BREAK");
            lblRESUME.Text = clsFuncs.PopulateMultilangual("Clock RESUME");
            lblOUT.Text = clsFuncs.PopulateMultilangual("Clock OUT");
            lblOT.Text = clsFuncs.PopulateMultilangual("Clock OT");
            lblDONE.Text = clsFuncs.PopulateMultilangual("Clock DONE");
            lblNotes.Text = clsFuncs.PopulateMultilangual("Notes: * Empties fields to disables the details on the reports.");
            btnReset.Content = clsFuncs.PopulateMultilangual("RESET");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        /// <summary>
        /// Writes all six boxes first, then returns true if at least one stored name is non-empty
        /// afterwards. Because the fields are passed by ref, the check reads them as
        /// SavePriLangFromStr left them. Example: clearing all six boxes and pressing OK gives
        /// false, so btnOK_Click leaves the window open.
        /// </summary>
        private bool Save()
        {
            // Each call pairs one box with its own key and static field, and the mixed casing of
            // the keys is passed through unchanged.
            clsFuncs.SavePriLangFromStr(txtIN.Text, "msgContentInname", ref MainWindow.gContentInName, "ScheduleDetailsMultilingual");
            clsFuncs.SavePriLangFromStr(txtBREAK.Text, "msgContentbreakname", ref MainWindow.gContentBreakName, "ScheduleDetailsMultilingual");
            clsFuncs.SavePriLangFromStr(txtRESUME.Text, "msgContentresumename", ref MainWindow.gContentResumeName, "ScheduleDetailsMultilingual");
            clsFuncs.SavePriLangFromStr(txtOUT.Text, "msgContentOutname", ref MainWindow.gContentOutName, "ScheduleDetailsMultilingual");
            clsFuncs.SavePriLangFromStr(txtOT.Text, "msgContentOTname", ref MainWindow.gContentOTName, "ScheduleDetailsMultilingual");
            clsFuncs.SavePriLangFromStr(txtDONE.Text, "msgContentDonename", ref MainWindow.gContentDoneName, "ScheduleDetailsMultilingual");
            if (MainWindow.gContentInName != string.Empty || MainWindow.gContentBreakName != string.Empty || MainWindow.gContentResumeName != string.Empty || MainWindow.gContentOutName != string.Empty || MainWindow.gContentOTName != string.Empty || MainWindow.gContentDoneName != string.Empty)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Saves an empty string for all six keys. The result is true only if every field is empty
        /// after the save.
        /// </summary>
        private bool Reset()
        {
            clsFuncs.SavePriLangFromStr(string.Empty, "msgContentInname", ref MainWindow.gContentInName, "ScheduleDetailsMultilingual");
            clsFuncs.SavePriLangFromStr(string.Empty, "msgContentbreakname", ref MainWindow.gContentBreakName, "ScheduleDetailsMultilingual");
            clsFuncs.SavePriLangFromStr(string.Empty, "msgContentresumename", ref MainWindow.gContentResumeName, "ScheduleDetailsMultilingual");
            clsFuncs.SavePriLangFromStr(string.Empty, "msgContentOutname", ref MainWindow.gContentOutName, "ScheduleDetailsMultilingual");
            clsFuncs.SavePriLangFromStr(string.Empty, "msgContentOTname", ref MainWindow.gContentOTName, "ScheduleDetailsMultilingual");
            clsFuncs.SavePriLangFromStr(string.Empty, "msgContentDonename", ref MainWindow.gContentDoneName, "ScheduleDetailsMultilingual");
            if (MainWindow.gContentInName == string.Empty && MainWindow.gContentBreakName == string.Empty && MainWindow.gContentResumeName == string.Empty && MainWindow.gContentOutName == string.Empty && MainWindow.gContentOTName == string.Empty && MainWindow.gContentDoneName == string.Empty)
                return true;
            else
                return false;
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is written unless the user answers Yes. Answering No leaves the fields and
            // boxes untouched.
            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Are you sure you want to reset?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The window closes only when Reset reports every name empty; otherwise it stays
                // open with the old text in the boxes.
                if (Reset())
                {
                    // Reloads the now-empty fields into the boxes before the window closes.
                    LoadUI();
                    this.Close();
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // A false result, where every name is empty after saving, keeps the window open with
            // the boxes as typed, although the save calls have already run.
            if (Save())
            {
                LoadUI();
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without calling Save, so edits in the boxes are discarded and the static
            // fields keep their values.
            this.Close();
        }
    }
}
