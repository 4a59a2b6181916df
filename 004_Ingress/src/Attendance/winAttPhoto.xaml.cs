/*
 * Shows attendance photos from a DataTable one row at a time, with previous and next arrows to
 * page through the rows. The constructor keeps the table and calls ShowAttPhoto, which titles the
 * window from the first row's date and shows row 0 through getImage. getImage is the one place
 * that moves ImgIdx, sets the arrow visibility and loads the photo and time. The arrow handlers
 * only call it with ImgIdx plus or minus one on the stored table.
 */
using AppLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winAttPhoto.xaml
    /// </summary>
    public partial class winAttPhoto : DXWindow
    {
        /// <summary>
        /// Index of the row being shown; only getImage changes it.
        /// </summary>
        int ImgIdx = 0;
        /// <summary>
        /// Keeps the constructor's table so the arrow handlers can page through the same rows.
        /// </summary>
        DataTable myTable = new DataTable();


        public winAttPhoto(DataTable dtphoto, string userid)
        {
            InitializeComponent();
            DevExpress.Xpf.Core.ApplicationThemeHelper.SetApplicationThemeName(this);
            myTable = dtphoto;

            ShowAttPhoto(dtphoto, userid);

        }

        public void ShowAttPhoto(DataTable dt, string userid)
        {
            if (dt.Rows.Count > 0)
            {
                // With no rows or an empty user id, nothing is loaded and the window keeps its
                // default content.
                if (userid != string.Empty)
                {
                    // Only the first 10 characters of the formatted first-row timestamp, the date
                    // part, go into the title.
                    string sDate = AppLib.Data.Function.ToDateTimeFormatByCalendarType(dt.Rows[0]["att_datetime"].ToString()).Substring(0, 10);
                    this.Title = clsFuncs.PopulateMultilangual("AP49") + " " + userid + " (" + sDate + ")";
                    getImage(dt, 0);
                }
            }
        }

        private void getImage(DataTable a, int b)
        {
            // A step back from row 0 is ignored here, and ImgIdx is left unchanged.
            if (b < 0) return;

            ImgIdx = b;

            // Hidden elements get no mouse input in WPF, so hiding an arrow at either end stops
            // its handler from running past the first or last row.
            if (a.Rows.Count == 1)
            {
                imgPrev.Visibility = Visibility.Hidden;
                imgNext.Visibility = Visibility.Hidden;
            }
            else
            {
                if (ImgIdx == 0)
                {
                    imgPrev.Visibility = Visibility.Hidden;
                    imgNext.Visibility = Visibility.Visible;
                }
                else if (ImgIdx == a.Rows.Count - 1)
                {
                    imgPrev.Visibility = Visibility.Visible;
                    imgNext.Visibility = Visibility.Hidden;
                }
                else
                {
                    imgPrev.Visibility = Visibility.Visible;
                    imgNext.Visibility = Visibility.Visible;
                }
            }

            string _photopath = string.Empty;
            string _attdate = string.Empty;

            _photopath = a.Rows[b]["temp_col1"].ToString();
            _attdate = a.Rows[b]["att_datetime"].ToString();

            // Both calendar branches pass the stored value through the same formatter.
            if (IngressLib.SystemSettings.Calendar == CalendarType.Hijri || IngressLib.SystemSettings.Calendar == CalendarType.Persian)
                _attdate = AppLib.Data.Function.ToDateTimeFormatByCalendarType(_attdate);
            //GregorianDateType
            else
                _attdate = AppLib.Data.Function.ToDateTimeFormatByCalendarType(_attdate);

            // With no photo path, the previous image and time stay on screen.
            if (_photopath != string.Empty && _attdate != null)
            {
                // Drops the first 11 characters, which are the date and the space after it; a
                // value shaped like yyyy-MM-dd HH:mm:ss leaves HH:mm:ss.
                string _date = _attdate.Remove(0, 11);

                tblTime.Text = _date;
                imgPhoto.Source = _photopath.GetImage();
            }
        }

        private void ImgNext_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The wait cursor covers the image load and is reset afterwards.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            getImage(myTable, ImgIdx + 1);
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void ImgPrev_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            getImage(myTable, ImgIdx - 1);
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }




    }
}
