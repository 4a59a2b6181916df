/*
 * Shows one health screening record in a window. The constructor parses the record id, fills the
 * labels with multilingual text, and copies the passed UserTemperature values into the fields. It
 * then fetches the record's photo and remark by that id, shows the photo and also saves it as a
 * JPEG file. The title bar close button is hidden, so closing goes through btnClose, which writes
 * a non-empty remark back under the same id.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using AppLib;
using AppLib.Data;
using DevExpress.Xpf.Editors;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;

namespace Ingress.Monitoring {
    /// <summary>
    /// Interaction logic for wHealthScreening.xaml
    /// </summary>
    public partial class wHealthScreening : DXWindow {
        /// <summary>
        /// Record id parsed from idPhoto; both the photo lookup and the remark update use it.
        /// </summary>
        long id = 0;
    
        public wHealthScreening(string idPhoto, UserTemperature user) {
            InitializeComponent();

            this.DataContext = MainWindow.objMainWindow;
            // Must be set before GetData, which passes it to the photo lookup.
            id = AppLib.lib.clsCommon.ToLong(idPhoto);
            // Init runs first because GetData overwrites the tblMask label that Init sets.
            Init();

            GetData(user);
        }

        #region Method

        void Init() {
            tblUserId.Text = AppLib.lib.clsFuncs.PopulateMultilangual("user_id");
            tblUsername.Text = AppLib.lib.clsFuncs.PopulateMultilangual("user_name");
            tblDoorname.Text = AppLib.lib.clsFuncs.PopulateMultilangual("door_name");
            tblDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("datetime");
            tblTemperature.Text = AppLib.lib.clsFuncs.PopulateMultilangual("temperature");
            tblMask.Text = AppLib.lib.clsFuncs.PopulateMultilangual("mask");
            tblSearch.Text = AppLib.lib.clsFuncs.PopulateMultilangual("attendance_record") + " (" + AppLib.lib.clsFuncs.PopulateMultilangual("record_keeping");
        }

        void GetData(UserTemperature a) {
            string remark = string.Empty;
            try {
                txtUserId.Text = a.userid;
                txtUsername.Text = a.username;
                txtDoorname.Text = a.doorname;
                txtClockingTime.Text = a.checkin;
                txtTemperature.Text = a.temperature;
                // Only "00" and "1F" show the without_mask text; any other value, including null
                // or empty, shows with_mask.
                string mask = a.mask == "00" || a.mask == "1F" ? AppLib.lib.clsFuncs.PopulateMultilangual("without_mask") :
                                                                 AppLib.lib.clsFuncs.PopulateMultilangual("with_mask");
                tblMask.Text = AppLib.lib.clsFuncs.PopulateMultilangual("mask") + " : " + mask;

                // The remark comes back through the ref argument in the same call as the photo.
                string photo = Function.HealthScreening_GetPhoto(id.ToString(), ref remark);
                txtRemark.Text = remark;

                // The photo is base64 text; a decode failure jumps to the catch, leaving the text
                // fields and remark filled but no image.
                byte[] imageBytes = Convert.FromBase64String(photo);
                using (MemoryStream ms = new MemoryStream()) {
                    ms.Write(imageBytes, 0, imageBytes.Length);
                    // Rewinds after the write so the bitmap reads the image from its first byte.
                    ms.Position = 0;
                    BitmapImage bitImage = new BitmapImage();
                    bitImage.BeginInit();
                    bitImage.StreamSource = ms;
                    bitImage.EndInit();
                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    Guid photoID = System.Guid.NewGuid();
                    // Every window writes the same file name, and FileMode.Create truncates it, so
                    // only the latest photo is kept.
                    String photoLocation = AppLib.IngressLib.SystemSettings.StartupPath + "\\" + "temporaryProfile.jpg";  //file Path

                    encoder.Frames.Add(BitmapFrame.Create((BitmapSource)bitImage));
                    using (FileStream filestream = new FileStream(photoLocation, FileMode.Create))
                        encoder.Save(filestream);

                    imgProfile.Source = bitImage;
                }                
            } catch (Exception ex) {
                // Errors are only logged; the window stays open with whatever was filled before
                // the failure.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "TFChrqBVe96", ex.ToString());
            }
        }

        void UpdateRemark() {
            // A blank or whitespace-only remark is not sent, so clearing the box leaves the stored
            // remark unchanged.
            string remark = txtRemark.Text.Trim();
            if (!string.IsNullOrEmpty(remark)) {
                Function.HealthScreening_UpdateRemark(id.ToString(), remark);
            }
        }

        #endregion

        #region Event

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                // Disables and hides the title bar close button so the window is closed through
                // btnClose; if the lookup fails, the error is ignored and the button stays.
                DXWindow.ButtonParts buttonSystem = DXWindow.ButtonParts.PART_CloseButton;
                Button btn = (Button)DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByName(this, buttonSystem.ToString());
                btn.IsEnabled = false;
                btn.Opacity = 0;
            } catch {
            }
        }

        void btnClose_Click(object sender, RoutedEventArgs e) {
            try {
                // The remark is saved before closing; if the update throws, Close is skipped and
                // the window stays open.
                UpdateRemark();
                this.Close();
            } catch (Exception ex) {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "X/aiZCI7eLhb3o6umDzsP1SWj/wKyUmi", ex.ToString());
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds display strings that GetData copies into the fields unchanged; only mask is checked,
    /// against two codes.
    /// </summary>
    public class UserTemperature {
        public string userid { get; set; }
        public string username { get; set; }
        public string doorname { get; set; }
        public string checkin { get; set; }
        public string temperature { get; set; }
        public string mask { get; set; }
    }
}
