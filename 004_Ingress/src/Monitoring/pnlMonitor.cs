/*
 * Drives the door-monitoring panel's interaction and its data grids. Mouse handlers on each door
 * tile (a Grid whose Tag is an object array) pass through SetDoorSelected, which keeps a single
 * highlighted door in gCurrentSelectedDoor and enlarges it. A double-click also opens a live view.
 * LoadGridRealtime takes a locked copy of dtRealTimeMonitor, filters it by the status and door
 * filter fields, and binds the result. LoadVerifiedUser rebuilds dtVerifiedUser from the last
 * verified users, four to a row, and writes each user's base64 photo to a PNG file in the startup
 * folder for display.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Data;
using System.IO;
using AppLib.lib;
using DevExpress.Xpf.Grid;

namespace Ingress.Monitoring
{
    public partial class pnlMonitor : UserControl
    {
        /// <summary>
        /// Selects the clicked door and refreshes the event button and bar item from Tag elements
        /// 0, 2 (as a boolean) and 3. Mouse events arrive on the UI thread, so SetDoorSelected runs
        /// at once and gCurrentSelectedDoor already refers to this door when its Tag is read. A Tag
        /// that is not an object array of at least four items throws, and the empty catch swallows
        /// it.
        /// </summary>
        protected void grd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var door = sender as Grid;
                if (door != null)
                {
                    SetDoorSelected(door);
                    UpdateDoorEventButtonAndBarItem(((object[])gCurrentSelectedDoor.Tag)[0].ToString(), clsCommon.ToBoolean(((object[])gCurrentSelectedDoor.Tag)[2]), ((object[])gCurrentSelectedDoor.Tag)[3].ToString());
                    var myScaleTransform = new ScaleTransform();
                    myScaleTransform.ScaleX = 1.1;
                    myScaleTransform.ScaleY = 1.1;
                    // SetDoorSelected has just reset the previous door to scale 1, so only this
                    // door is drawn at 110%.
                    gCurrentSelectedDoor.RenderTransform = myScaleTransform;

                    // The first press of a double-click has already selected the door, so the
                    // second press only has to open the live view for Tag element 0.
                    if (e.ClickCount == 2)
                    {
                        ShowLiveView(((object[])gCurrentSelectedDoor.Tag)[0].ToString());
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Same selection and enlargement as a left click, but never opens the live view.
        /// </summary>
        protected void grd_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var door = sender as Grid;
                if (door != null)
                {
                    SetDoorSelected(door);
                    UpdateDoorEventButtonAndBarItem(((object[])gCurrentSelectedDoor.Tag)[0].ToString(), clsCommon.ToBoolean(((object[])gCurrentSelectedDoor.Tag)[2]), ((object[])gCurrentSelectedDoor.Tag)[3].ToString());
                    var myScaleTransform = new ScaleTransform();
                    myScaleTransform.ScaleX = 1.1;
                    myScaleTransform.ScaleY = 1.1;
                    gCurrentSelectedDoor.RenderTransform = myScaleTransform;
                }
            }
            catch { }
        }

        /// <summary>
        /// When called off the UI thread, the call is queued with BeginInvoke and returns at once,
        /// so the caller still sees the old gCurrentSelectedDoor until the queued call runs.
        /// Passing null clears the old highlight but leaves gCurrentSelectedDoor pointing at that
        /// door.
        /// </summary>
        protected void SetDoorSelected(Grid door)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<Grid>(SetDoorSelected), door);
            }
            else
            {
                try
                {
                    // Removes the glow and scaling from the previous door before the new one gets
                    // them. Reselecting the same door resets it and then highlights it again.
                    if (gCurrentSelectedDoor != null)
                    {
                        gCurrentSelectedDoor.Effect = null;
                        var t = new ScaleTransform();
                        t.ScaleX = 1;
                        t.ScaleY = 1;
                        gCurrentSelectedDoor.RenderTransform = t;
                    }

                    if (door != null)
                    {
                        var myDropShadowEffect = new DropShadowEffect();
                        // A shadow depth of 0 keeps the shadow centred under the tile, so it shows
                        // as an even light-blue glow around it.
                        myDropShadowEffect.ShadowDepth = 0;
                        myDropShadowEffect.Color = Colors.LightSkyBlue;
                        myDropShadowEffect.Opacity = 1;
                        myDropShadowEffect.BlurRadius = 12;

                        door.Effect = myDropShadowEffect;
                        gCurrentSelectedDoor = door;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Plays the "Grow" storyboard resource on the hovered tile. A missing resource, or a
        /// sender that is not a Grid, throws, and the exception is swallowed.
        /// </summary>
        protected void grd_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Hand;

                Storyboard sb = (Storyboard)this.FindResource("Grow");

                var door = sender as Grid;
                door.BeginStoryboard(sb);
            }
            catch { }
        }

        protected void grd_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Arrow;

                var door = sender as Grid;
                // The selected door skips "Shrink", so leaving it with the mouse does not undo its
                // enlarged look.
                if (door != gCurrentSelectedDoor)
                {
                    Storyboard sb = (Storyboard)this.FindResource("Shrink");
                    door.BeginStoryboard(sb);
                }
            }
            catch { }
        }

        /// <summary>
        /// Filters the realtime table on the UI thread, using BeginInvoke when called from
        /// elsewhere. An empty sRealTimeStatusFilter means no status filter. "As_Text" and
        /// "As_Image" in sRealTimeDoorFilter select display modes; any other value is used as a
        /// DataTable.Select expression. For example, with a status filter and door filter
        /// "As_Text", only the status rows are kept, and the door step returns all of them.
        /// </summary>
        protected void LoadGridRealtime()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new System.Windows.Forms.MethodInvoker(LoadGridRealtime));
            }
            else
            {
                try
                {
                    if (grdMonitor == null) return;

                    // The filter fields are read once into locals, so every branch below tests the
                    // same pair of values even if the fields change during the run.
                    var filterText = sRealTimeStatusFilter;
                    var filterCondition = sRealTimeDoorFilter;
                    DataTable data = null;

                    lock (Lock_RealTimeMonitor)
                    {
                        // The grid is bound to a copy taken under Lock_RealTimeMonitor, so other
                        // code updating dtRealTimeMonitor does not change rows while they are
                        // bound or filtered.
                        data = dtRealTimeMonitor.Copy();
                    }

                    if (filterText == "" && filterCondition == "As_Text")
                    {
                        // Clearing ItemsSource first makes the grid drop its old view before the
                        // column visibility changes and the new table is bound.
                        grdMonitor.ItemsSource = null;
                        grdMonitor.Columns["CCTV"].Visible = IsDataTableHasCCTV(data);
                        grdMonitor.ItemsSource = data.DefaultView;
                        dtRealTimeFiltered = data;
                    }
                    else if (filterText != "" && filterCondition == "As_Image")
                    {
                        var rows = data.Select(filterText);
                        // CopyToDataTable throws InvalidOperationException on an empty row array,
                        // so an empty result instead clears the grid and hides the column.
                        if (rows.Length > 0)
                        {
                            dtRealTimeFiltered = rows.CopyToDataTable();
                            grdMonitor.Columns["PhotoData"].Visible = IsDataTableHasCCTV(dtRealTimeFiltered);
                            grdMonitor.ItemsSource = dtRealTimeFiltered.DefaultView;
                        }
                        else
                        {
                            grdMonitor.Columns["PhotoData"].Visible = false;
                            grdMonitor.ItemsSource = null;
                        }
                    }
                    else if (filterText != "" && filterCondition != "As_Image")
                    {
                        var rows = data.Select(filterText);
                        if (rows.Length > 0)
                        {
                            // The status-filtered rows go into a temporary table that is disposed
                            // here, so the door-filtered rows are copied again into
                            // dtRealTimeFiltered before the binding.
                            using (var table = rows.CopyToDataTable())
                            {
                                // "As_Text" adds no door filter here: Select() with no arguments
                                // returns every row of the temporary table.
                                var conditionRows = filterCondition == "As_Text" ? table.Select() : table.Select(filterCondition);
                                if (conditionRows.Length > 0)
                                {
                                    dtRealTimeFiltered = conditionRows.CopyToDataTable();
                                    grdMonitor.Columns["CCTV"].Visible = IsDataTableHasCCTV(dtRealTimeFiltered);
                                    grdMonitor.ItemsSource = dtRealTimeFiltered.DefaultView;
                                }
                                else
                                {
                                    grdMonitor.Columns["CCTV"].Visible = false;
                                    grdMonitor.ItemsSource = null;
                                }
                            }
                        }
                        else
                        {
                            grdMonitor.Columns["CCTV"].Visible = false;
                            grdMonitor.ItemsSource = null;
                        }
                    }
                    else if (filterText == "" && filterCondition != "As_Text")
                    {
                        // With no status filter, the door filter expression runs straight on the
                        // snapshot.
                        var conditionRows = data.Select(filterCondition);
                        if (conditionRows.Length > 0)
                        {
                            dtRealTimeFiltered = conditionRows.CopyToDataTable();
                            grdMonitor.Columns["CCTV"].Visible = IsDataTableHasCCTV(dtRealTimeFiltered);
                            grdMonitor.ItemsSource = dtRealTimeFiltered.DefaultView;
                        }
                        else
                        {
                            grdMonitor.Columns["CCTV"].Visible = false;
                            grdMonitor.ItemsSource = null;
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    clsFuncs.WriteErrorLog("mscMonitor.cs", "LoadGridRealtime", "InvalidOperationException", ex.Message);
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog("mscMonitor.cs", "LoadGridRealtime", "Exception", ex.Message);
                }
            }
        }

        /// <summary>
        /// Shows the wait cursor while rebinding. The cursor goes back to the arrow after the
        /// catch, because every exception is caught and logged. dtLog is bound directly, not
        /// copied, and is set to null first so rebinding the same instance still refreshes the
        /// grid.
        /// </summary>
        protected void LoadGridLog()
        {
            Cursor = Cursors.Wait;
            try
            {
                grdLog.ItemsSource = null;
                grdLog.ItemsSource = dtLog;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("mscMonitor.cs", "LoadGridLog", "Exception", ex.Message);
            }

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Packs the entries of Monitoring_LastVerifiedUserInfo into rows of column groups with
        /// suffixes 1 to 4, using counter i. For example, six entries give one full row with
        /// suffixes 1–4 and a second row with suffixes 1–2. That second row is added after the loop
        /// because i ends at 3, not 0. A blank or all-zero UserID leaves its group empty but
        /// labelled valid.
        /// </summary>
        protected void LoadVerifiedUser()
        {
            try
            {
                lock (Lock_VerifiedUser)
                {
                    dtVerifiedUser.Rows.Clear();
                }

                lock (Lock_LastVerifiedUserInfo)
                {
                    // i is the column suffix inside the current row and resets after suffix 4.
                    // index counts entries from 1 and names both the image file and its slot in
                    // images.
                    int i = 0;
                    DateTime dtUserVerifiedDate = DateTime.Today;
                    DateTime dtToday = DateTime.Today;
                    string userStatus = string.Empty;
                    DataRow row = null;
                    int index = 1;

                    var images = new BitmapImage[8];

                    foreach (var information in Monitoring_LastVerifiedUserInfo)
                    {
                        // A new row starts only when i is 0, that is, on the first entry and after
                        // each full row has been added.
                        if (i == 0)
                        {
                            row = dtVerifiedUser.NewRow();
                            i++;
                        }

                        if (information.UserID != "" && information.UserID != "00000000")
                        {
                            var imageUrl = string.Empty;
                            if (!string.IsNullOrEmpty(information.UserImage))
                            {
                                imageUrl = SaveFileImgUserVer($@"Img{index}", information.UserImage);
                                // CacheOption OnLoad reads the whole file at EndInit, so the file
                                // is not held open. IgnoreImageCache forces a fresh read, because
                                // the same ImgN.png name is overwritten on every refresh.
                                images[index - 1] = new BitmapImage();
                                images[index - 1].BeginInit();
                                images[index - 1].CacheOption = BitmapCacheOption.OnLoad;
                                images[index - 1].CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                                images[index - 1].UriSource = new Uri(imageUrl);
                                images[index - 1].EndInit();
                            }

                            row["UserID" + i.ToString()] = information.UserID;
                            row["UserName" + i.ToString()] = information.UserName;
                            row["UserDepartment" + i.ToString()] = information.Department;
                            row["UserVerifiedDate" + i.ToString()] = information.DisplayDate;
                            row["UserAccessControl" + i.ToString()] = information.DoorName;
                            row["UserImage" + i.ToString()] = images[index - 1];
                            row["BlackList" + i.ToString()] = "";

                            // The user's blacklist and valid-date fields are read one by one. An
                            // empty blacklist value means the user is not blacklisted.
                            userStatus = clsSQL.User_GetSingleRecord(information.UserID, "Blacklist");
                            dtUserVerifiedDate = clsCommon.ToDateTime(clsSQL.User_GetSingleRecord(information.UserID, "ValidDate"));

                            if (userStatus == "")
                            {
                                // Expired only when today is strictly after the valid date. A
                                // ValidDate equal to today still shows as valid.
                                if (dtToday > dtUserVerifiedDate)
                                {
                                    row["BlackList" + i.ToString()] = clsFuncs.PopulateMultilangual("WCM_USERVERIEXPIRED");
                                }
                                else
                                {
                                    row["BlackList" + i.ToString()] = clsFuncs.PopulateMultilangual("WCM_VALID");
                                }
                            }
                            else
                            {
                                row["BlackList" + i.ToString()] = clsFuncs.PopulateMultilangual("WCM_TXT_BLACKLST_YES");
                            }
                        }
                        else
                        {
                            row["UserID" + i.ToString()] = "";
                            row["UserName" + i.ToString()] = "";
                            row["UserDepartment" + i.ToString()] = "";
                            row["UserVerifiedDate" + i.ToString()] = "";
                            row["UserAccessControl" + i.ToString()] = "";
                            row["UserImage" + i.ToString()] = null;
                            row["BlackList" + i.ToString()] = "";
                            row["BlackList" + i.ToString()] = clsFuncs.PopulateMultilangual("WCM_VALID");

                        }

                        // Suffix 4 fills the row, so it is added to dtVerifiedUser under its lock,
                        // and the next entry starts a new row.
                        if (i == 4)
                        {
                            lock (Lock_VerifiedUser)
                            {
                                dtVerifiedUser.Rows.Add(row);
                            }
                            i = 0;
                        }
                        else
                        {
                            i++;
                        }

                        index++;
                    }
                    // A partly filled last row is added here. When the entries fill whole rows, i
                    // is already 0 and nothing more is added.
                    if (i != 0)
                    {
                        lock (Lock_VerifiedUser)
                        {
                            dtVerifiedUser.Rows.Add(row);
                        }
                    }
                }

                lock (Lock_VerifiedUser)
                {
                    // Pads the table with empty rows so the grid always shows at least two rows,
                    // even with no verified users.
                    if (dtVerifiedUser.Rows.Count == 0)
                    {
                        dtVerifiedUser.Rows.Add(dtVerifiedUser.NewRow());
                        dtVerifiedUser.Rows.Add(dtVerifiedUser.NewRow());
                    }
                    else if (dtVerifiedUser.Rows.Count == 1)
                    {
                        dtVerifiedUser.Rows.Add(dtVerifiedUser.NewRow());
                    }
                }

                gridVerifiedUser.ItemsSource = dtVerifiedUser;
                gridVerifiedUser.ShowBorder = false;
                // A focused row handle of -1 leaves no row focused after binding, so no user looks
                // selected.
                gridVerifiedUser.View.FocusedRowHandle = -1;
                tableViewVerifiedUser.ShowIndicator = false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("mscMonitor.cs", "LoadVerifiedUser", "Exception", ex.Message);
            }
        }

        /// <summary>
        /// Loads an image from the URI with OnLoad caching, so the source is read fully during
        /// EndInit.
        /// </summary>
        private BitmapImage FormatConvertedBitmap(System.Uri sourceUri)
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = sourceUri;
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            return bitmapImage;
        }

        /// <summary>
        /// Writes the decoded base64 image to the startup folder as fileName plus ".png" and
        /// returns the full path from the stream. FileMode.Create overwrites any earlier file with
        /// the same name.
        /// </summary>
        private string SaveFileImgUserVer(string fileName,  string imageBase64String)
        {
            //Set File Path 
            string startPath = System.Windows.Forms.Application.StartupPath;

            string extension = ".png";
            //Write byte[] to the File Stream and save it to path
            FileStream fs = new FileStream(startPath + @"\" + fileName + extension, FileMode.Create);
            // Malformed base64 makes Convert.FromBase64String throw FormatException, which reaches
            // the catch in LoadVerifiedUser and ends that refresh.
            byte[] ImageBase64Binary = Convert.FromBase64String(imageBase64String); ;

            fs.Write(ImageBase64Binary, 0, ImageBase64Binary.Length);
            // fs.Name gives the full path of the file, which the caller turns into the image URI.
            string FilePath = fs.Name;

            fs.Close();
            fs = null;
            return FilePath;
        }
    }
}
