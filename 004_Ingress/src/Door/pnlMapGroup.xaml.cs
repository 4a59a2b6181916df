/*
 * Shows a grid of mini maps, three per row. Each one is a group box holding a label, a combo box
 * for choosing a visual map, and a canvas. The canvas background is the map image decoded from
 * base64, and door icons are placed on it at scaled coordinates. LoadUI decides on a background
 * worker whether to rebuild the mini maps, while the calling thread keeps pumping UI events.
 * LoadDefault then fills every combo and reselects either the last stored view or the current
 * choices. Every control of mini map i carries the string i in the first element of its Tag.
 * Handlers parse that value to index the parallel lists mapList, labelList, visualmapList and
 * groupboxList. Alarm threads in MainWindow.lstThreadAlarm are named by door id and blink door
 * icons through the dispatcher. Real-time event logs reach grdControl only for doors that appear
 * on some canvas, and the check boxes and door picker build the grid's filter strings.
 */
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using AppLib.model;
using Ingress.Door.Map;
using AppLib.lib;
using Ingress.reports.popup;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlMapGroup.xaml
    /// </summary>
    public partial class pnlMapGroup : UserControl
    {
        #region Panel Load

        // Global Variable

        // Container

        pnlMap Parent;                                          // panel map

        /// <summary>
        /// Index i is the canvas of mini map i. It is filled in the same order as labelList,
        /// visualmapList and groupboxList in LoadMiniMap, and all four are cleared together in
        /// PreLoadMiniMap.
        /// </summary>
        List<Canvas> mapList;                                   // map list

        /// <summary>
        /// Each combo's EditValue is the id of the chosen visual map, held as a string.
        /// GetVisualMapIdByControlID, GetMiniMapIDByVisualMapName, CheckMiniMapIsOpen and
        /// StoreLastViewMap all read it.
        /// </summary>
        List<ComboBoxEdit> visualmapList;                       // combobox list

        /// <summary>
        /// These labels are visible while a mini map has no map chosen and are collapsed by
        /// ShowHideControlAfterShowImage once an image is shown.
        /// </summary>
        List<Label> labelList;                                  // label list

        /// <summary>
        /// The Header is set to the chosen map's name or Address and is blanked by
        /// DisposeBackgroundImage.
        /// </summary>
        List<GroupBox> groupboxList;                            // groupbox list

        /// <summary>
        /// A single menu instance is shared by every canvas that receives a background in
        /// DownloadImageFromServer; VisualMapReset_Click finds the right canvas through
        /// PlacementTarget.
        /// </summary>
        ContextMenu visualmapContextMenu;                       // visual map reset context menu


        // Container

        DataTable DT;                                           // data table


        // State

        bool IsCreateMap;                                       // is create visual map

        /// <summary>
        /// This starts true and is replaced by the wDoor dialog result. While it is true,
        /// GetSelectDoor returns an empty filter.
        /// </summary>
        bool allSelected;                                       // is show all door, if show all no need to pass id to stored procedure

        /// <summary>
        /// This is true while the All check box is on. It is passed as the first argument of every
        /// grdControl.GridFilter call.
        /// </summary>
        bool searching;                                         // control seartch text change event

        /// <summary>
        /// When true, the next LoadDefault restores combo choices from the stored last view instead
        /// of keeping the current EditValues, and then clears the flag.
        /// </summary>
        bool isViewMap;                                         // is viewing map

        /// <summary>
        /// This is set when a chosen map is rejected or the selection handler throws.
        /// combobox_PopupClosed then sets that combo back to the blank entry and clears the flag.
        /// </summary>
        bool IsDropDownItemReload;                              // is visual map drop down item reloaded, this state prevent the forwarding map combobx selected item changed event called when comobox dropdown item is reloaded

        /// <summary>
        /// This is set from outside through IsDeleteVisualMap. It forces LoadUI to rebuild the mini
        /// maps even when the map count has not changed.
        /// </summary>
        bool IsDeleteMap;                                       // visual map is deleted


        // Temporary Store

        string lblAlarm;                                        // label alarm

        string lblClose;                                        // label close

        /// <summary>
        /// The localized "Open" text is written into every existing mini map label by
        /// PopulateMultilangual.
        /// </summary>
        string lblOpen;                                         // label open

        /// <summary>
        /// This holds the last GetCheckFilter result. txtDeviceID_EditValueChanged reuses it when
        /// only the door selection changes.
        /// </summary>
        string filter;                                          // filter string

        /// <summary>
        /// This holds the last GetSelectDoor result. checkAll_Click reuses it when only the status
        /// check boxes change.
        /// </summary>
        string filterByDoorID;                                  // filter string by door id

        // Initial

        public pnlMapGroup()
        {
            Parent = null;
            mapList = new List<Canvas>();
            visualmapList = new List<ComboBoxEdit>();
            labelList = new List<Label>();
            groupboxList = new List<GroupBox>();
            visualmapContextMenu = new ContextMenu();
            DT = new DataTable();
            searching = true;
            allSelected = true;
            isViewMap = false;
            IsCreateMap = false;
            IsDropDownItemReload = false;
            IsDeleteMap = false;
            myPopulatedLanguage = "";
            lblClose = "";
            lblAlarm = "";
            lblOpen = "";
            filter = "I";
            filterByDoorID = "FFF";
            // InitializeComponent creates grdMiniMap, grdControl and the check boxes, which the
            // rest of the class uses directly.
            InitializeComponent();
            // With IsCreateMap true, the first LoadUI that sees a count mismatch skips
            // StoreLastViewMap, because nothing has been shown yet. With isViewMap true, the first
            // LoadDefault restores the stored last view.
            IsCreateMap = true;
            isViewMap = true;
        }

        protected void PreLoadMiniMap(int countMiniMap)
        {
            // Clearing the lists makes their indices restart at 0, so they line up with the
            // miniMapID values passed to LoadMiniMap below.
            mapList.Clear();
            labelList.Clear();
            visualmapList.Clear();
            groupboxList.Clear();

            CreateGridRowColumnDefinations(countMiniMap);          // create grid row and column defination

            int row = 0;                                           // grid row
            int col = 0;                                           // grid column

            // The cell position wraps after three columns, matching countColumn in
            // CreateGridRowColumnDefinations. For example, 7 mini maps land at (0,0) (0,1) (0,2)
            // (1,0) (1,1) (1,2) (2,0).
            for (int i = 0; i <= countMiniMap - 1; i++)            // create and load minimaps
            {
                LoadMiniMap(i, row, col);

                col++;

                if (col == 3)
                {
                    col = 0;
                    row++;
                }
            }
        }

        /// <summary>
        /// Builds one mini map and appends its group box, label, combo and canvas to the four lists
        /// in the same call, so the lists share one index per mini map.
        /// </summary>
        protected void LoadMiniMap(int miniMapID, int gridRow, int gridCol)
        {
            try
            {
                GroupBox groupBox = new GroupBox();

                groupBox.Header = "";
                groupBox.HorizontalAlignment = HorizontalAlignment.Stretch;
                groupBox.VerticalAlignment = VerticalAlignment.Stretch;
                groupBox.MinWidth = 350;
                groupBox.MinHeight = 200;
                groupBox.Margin = new Thickness(3, 3, 3, 3);

                StackPanel sp = new StackPanel();

                sp.HorizontalAlignment = HorizontalAlignment.Stretch;
                sp.VerticalAlignment = VerticalAlignment.Top;
                sp.Margin = new Thickness(0, 0, 0, 0);
                sp.Orientation = Orientation.Horizontal;
                sp.Children.Clear();

                // All three controls get the Tag {miniMapID as string}, which event handlers parse
                // back into a list index.
                Label labelMap = LoadLabel(miniMapID);
                ComboBoxEdit combo_box = LoadComboBox(miniMapID);
                Canvas mapArea = LoadCanvas(miniMapID);

                sp.Children.Add(labelMap);
                sp.Children.Add(GetSpaceGrid(15));
                sp.Children.Add(combo_box);

                // The stack panel and canvas share one Grid cell, and the canvas is added later so
                // it renders over the label and combo. That overlap is why the label and combo are
                // collapsed once a map image is shown.
                Grid grd = new Grid();
                grd.Children.Add(sp);
                grd.Children.Add(mapArea);

                groupBox.Content = grd;
                // The row and column attached properties place the group box in the cell computed
                // by PreLoadMiniMap.
                groupBox.SetValue(Grid.RowProperty, gridRow);
                groupBox.SetValue(Grid.ColumnProperty, gridCol);
                groupboxList.Add(groupBox);

                labelList.Add(labelMap);
                visualmapList.Add(combo_box);
                mapList.Add(mapArea);

                grdMiniMap.Children.Add(groupBox);             // add map to grid
            }
            catch
            {
            }
        }

        protected Label LoadLabel(int miniMapID)
        {
            Label lbl = new Label();

            try
            {
                lbl.Name = "";
                lbl.Height = 24;
                lbl.Content = clsFuncs.PopulateMultilangual("");
                // The Tag carries the mini map index in the same form as the other controls of
                // this mini map.
                lbl.Tag = new object[] { miniMapID.ToString() };
            }
            catch
            {
            }

            return lbl;
        }

        protected Image LoadImage(int miniMapID)
        {
            Image image = new Image();
            try
            {
                image.Name = "";
                image.Source = new BitmapImage(new Uri(""));
                image.Height = 24;
                image.Width = 24;
                // img_MouseLeftButtonDown parses this Tag to find which mini map's details to
                // open.
                image.Tag = new object[] { miniMapID.ToString() };
            }
            catch
            {
            }

            return image;
        }

        protected ComboBoxEdit LoadComboBox(int miniMapID)
        {
            ComboBoxEdit combo_box = new ComboBoxEdit();

            try
            {
                combo_box.Name = "";
                // With text editing off, a value can only come from the item list that
                // SetDropDownSelectedItem assigns.
                combo_box.IsTextEditable = false;
                combo_box.Height = 22;
                combo_box.Width = 150;
                // GetMiniMapIDByControl and SetDropDownSelectedItem read this Tag to find the
                // combo's mini map index.
                combo_box.Tag = new object[] { miniMapID.ToString() };
            }
            catch
            {
            }

            return combo_box;
        }

        protected Canvas LoadCanvas(int miniMapID)
        {
            Canvas mapArea = new Canvas();

            try
            {
                mapArea.Name = "";
                mapArea.HorizontalAlignment = HorizontalAlignment.Stretch;
                mapArea.VerticalAlignment = VerticalAlignment.Stretch;

                mapArea.MinWidth = 300;
                // The 350 cap matches the width LoadVisualMapDoor assumes when the canvas has not
                // been measured yet.
                mapArea.MaxWidth = 350;

                // map_MouseLeftButtonDown, VisualMapReset_Click, StopAlarm and
                // RefreshSingleDoor_Image parse this Tag to get the mini map index.
                mapArea.Tag = new object[] { miniMapID.ToString() };
            }
            catch
            {
            }

            return mapArea;
        }

        protected Grid GetSpaceGrid(int width)
        {
            // An empty fixed-size Grid serves as a horizontal gap in the header row; its height of
            // 22 matches the combo.
            Grid grdSpace = new Grid();

            grdSpace.Width = width;
            grdSpace.Height = 22;

            return grdSpace;
        }

        protected void CreateGridRowColumnDefinations(int countMiniMap)
        {
            try
            {
                grdMiniMap.RowDefinitions.Clear();
                grdMiniMap.ColumnDefinitions.Clear();

                int countColumn = 3;                                // three minimap each row

                // This is ceiling division. 7 maps give (7+2)/3 = 3 rows, 6 give 2, and 0 gives 0
                // rows.
                int countRow = (countMiniMap + countColumn - 1) / countColumn;    // how many row

                for (int i = 1; i <= countRow; i++)
                {
                    grdMiniMap.RowDefinitions.Add(GetRowDefination());           // add row defination
                }

                // Three columns are always created, so a single mini map still takes one third of
                // the width.
                for (int i = 1; i <= countColumn; i++)
                {
                    grdMiniMap.ColumnDefinitions.Add(GetColumnDefination());     // add column defination
                }
            }
            catch
            {
            }
        }

        protected RowDefinition GetRowDefination()
        {
            RowDefinition rowDefination = new RowDefinition();
            // Star sizing with weight 1 gives each row an equal share of the available height.
            rowDefination.Height = new GridLength(1, GridUnitType.Star);

            return rowDefination;
        }

        protected ColumnDefinition GetColumnDefination()
        {
            ColumnDefinition columnDefination = new ColumnDefinition();
            columnDefination.Width = new GridLength(1, GridUnitType.Star);      // set width to star able to fit to the screen

            return columnDefination;
        }

        /// <summary>
        /// This runs only when the language changes in LoadUI. Clearing the items first stops
        /// repeated runs from adding a second Reset entry.
        /// </summary>
        protected void PopulateContextMenu()
        {
            string menu_reset = clsFuncs.PopulateMultilangual("Reset");

            visualmapContextMenu.Items.Clear();
            visualmapContextMenu.Items.Add(menu_reset.GetMenuItem(VisualMapReset_Click, true));
        }

        #endregion

        #region Business Logic

        protected void PopulateMultilangual()
        {
            try
            {
                // These localized strings are cached in fields. lblAlarm later serves as the
                // warning text when a map is already open in another mini map.
                lblOpen = clsFuncs.PopulateMultilangual("Open");
                lblClose = clsFuncs.PopulateMultilangual("Close");
                lblAlarm = clsFuncs.PopulateMultilangual("Alarm");

                grdControl.MonitorDate.Header = clsFuncs.PopulateMultilangual("Date&&Time");
                grdControl.MonitorDeviceID.Header = clsFuncs.PopulateMultilangual("DeviceID");
                grdControl.MonitorDoor.Header = clsFuncs.PopulateMultilangual("Door");
                grdControl.MonitorInOut.Header = clsFuncs.PopulateMultilangual("In/Out");
                grdControl.MonitorEvent.Header = clsFuncs.PopulateMultilangual("Event");
                grdControl.MonitorUserID.Header = clsFuncs.PopulateMultilangual("UserID");
                grdControl.MonitorUser.Header = clsFuncs.PopulateMultilangual("User");
                grdControl.MonitorCardNum.Header = clsFuncs.PopulateMultilangual("CardNum");

                tblCheckAlarm.Text = clsFuncs.PopulateMultilangual("Alarm");
                tblCheckAll.Text = clsFuncs.PopulateMultilangual("All");
                tblCheckNormal.Text = clsFuncs.PopulateMultilangual("Normal");
                tblCheckFail.Text = clsFuncs.PopulateMultilangual("Failed");

                btnSelDoor.Content = clsFuncs.PopulateMultilangual("Door");
                lblDeviceID.Content = clsFuncs.PopulateMultilangual("Device ID");
                txtDeviceID.Text = clsFuncs.PopulateMultilangual("All");

                // Only labels that exist at this moment are updated; mini maps created later keep
                // the content set in LoadLabel.
                foreach (Label lbl in labelList)
                {
                    lbl.Content = lblOpen;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This holds the language code last applied to the UI. LoadUI compares it with
        /// SystemSettings.LanguageCode to skip re-localizing when nothing changed.
        /// </summary>
        string myPopulatedLanguage;

        /// <summary>
        /// The rebuild decision runs on a BackgroundWorker, and every UI change it makes goes
        /// through Dispatcher.Invoke. The calling thread loops on DoEvents with 100 ms sleeps until
        /// the worker finishes. That pumping lets the Invoke callbacks run, so LoadUI returns only
        /// after the mini maps are loaded. If it blocked on the UI thread without pumping, the
        /// worker's Invoke calls would wait on it indefinitely.
        /// </summary>
        public void LoadUI(pnlMap _parent)
        {
            if (myPopulatedLanguage != SystemSettings.LanguageCode)
            {
                // populated multi-language text
                PopulateMultilangual();

                // populate context menu
                PopulateContextMenu();

                myPopulatedLanguage = SystemSettings.LanguageCode;
            }

            Parent = _parent;
            using (var worker = new BackgroundWorker())
            {
                worker.DoWork += (s, e) =>
                {
                    // After a database restore the mini maps are always rebuilt, and the last
                    // stored view is restored. The flag is cleared so this happens once per
                    // restore.
                    if (SystemSettings.IsRestoreDatabase)
                    {
                        SystemSettings.IsRestoreDatabase = false;
                        IsDeleteMap = false;
                        isViewMap = true;
                        InitializeVisualMapBackground(clsFuncs.GetMiniMapCount());
                    }
                    else
                    {
                        int miniMapCount = clsFuncs.GetMiniMapCount();

                        // When the map count changes, the grid is rebuilt. On the first call
                        // IsCreateMap is still true, so no view is stored. On later calls the
                        // current choices are stored first, and isViewMap makes LoadDefault put
                        // them back into the new combos.
                        if (mapList.Count != miniMapCount)
                        {
                            IsDeleteMap = false;

                            if (IsCreateMap)
                            {
                                IsCreateMap = false;
                            }
                            else
                            {
                                StoreLastViewMap();
                                isViewMap = true;
                            }
                            InitializeVisualMapBackground(miniMapCount);
                        }
                        else
                        {
                            // Same count, but a map was deleted: rebuild and restore from the
                            // previously stored view. The view is not stored again here, so the
                            // deleted map's current choice is not saved.
                            if (IsDeleteMap)
                            {
                                IsDeleteMap = false;
                                isViewMap = true;
                                InitializeVisualMapBackground(miniMapCount);
                            }
                        }
                    }


                    // LoadDefault runs on every LoadUI call, with or without a rebuild, so the
                    // combo item lists always reflect the current set of visual maps.
                    LoadDefault();
                };
                worker.RunWorkerAsync();

                while (worker.IsBusy)
                {
                    MainWindow.DoEvents();
                    Thread.Sleep(100);
                }
            }
        }

        protected void InitializeVisualMapBackground(int countMiniMap)
        {
            Dispatcher.Invoke(() =>
            {
                // Each existing canvas loses its background and door icons before PreLoadMiniMap
                // clears the lists and builds new mini maps. Invoke is synchronous, so the worker
                // waits until this is done.
                for (int i = 0; i <= mapList.Count - 1; i++)
                {
                    DisposeBackgroundImage(i);
                }

                PreLoadMiniMap(countMiniMap);
            });

        }

        protected void LoadDefault()
        {
            // A call from the worker thread re-enters this method on the UI thread and blocks
            // until it completes.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(LoadDefault));
            }
            else
            {
                try
                {
                    #region Populate Load Monitor

                    // DT's columns are reset to ID, Value and Name on each load; DT is the table
                    // handed to the wDoor dialog.
                    DT.Columns.Clear();

                    DT.Columns.Add("ID");
                    DT.Columns.Add("Value");
                    DT.Columns.Add("Name");

                    // The three status filter check boxes are enabled again on every load.
                    checkAlarm.IsEnabled = true;
                    checkNormal.IsEnabled = true;
                    checkFail.IsEnabled = true;

                    #endregion

                    using (DataTable dt = clsFuncs.GetAllVisualMapIDAndName())
                    {
                        if (dt.Rows.Count > 0)
                        {
                            #region List Visual Map

                            // The item list always starts with a blank entry at index 0, meaning
                            // no map. Selecting index 0 is how every reset path clears a mini map.
                            List<VisualMap> objVisualMap = new List<VisualMap>();
                            objVisualMap.Add(new VisualMap() { sID = "", sName = "" });

                            foreach (DataRow a in dt.Rows)
                            {
                                objVisualMap.Add(new VisualMap() { sID = a[0].ToString(), sName = a[1].ToString() });
                            }

                            #endregion

                            // Stored rows are matched to combos by position. For example, 2 stored
                            // rows and 4 combos give combos 0 and 1 the stored ids, while combos 2
                            // and 3 get an empty id and land on the blank entry.
                            if (isViewMap)
                            {
                                isViewMap = false;
                                using (DataTable viw = clsFuncs.GetUserLastViewVisualMap())                     // to get last view map
                                {
                                    if (viw.Rows.Count > 0)
                                    {
                                        int idx = 0;
                                        foreach (ComboBoxEdit combo_box in visualmapList)
                                        {
                                            string maps = string.Empty;

                                            if (idx < viw.Rows.Count && idx < visualmapList.Count)
                                            {
                                                maps = viw.Rows[idx][0].ToString();
                                                idx++;
                                            }

                                            SetDropDownSelectedItem(combo_box, objVisualMap, maps);
                                        }
                                    }
                                    else
                                    {
                                        foreach (ComboBoxEdit combo_box in visualmapList)
                                        {
                                            SetDropDownSelectedItem(combo_box, objVisualMap, "");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Outside a restore, each combo keeps its current choice, matched
                                // against the fresh list. An id that no longer exists falls back
                                // to the blank entry.
                                foreach (ComboBoxEdit combo_box in visualmapList)
                                {
                                    string sel_item = string.Empty;
                                    if (combo_box.EditValue != null)
                                        sel_item = combo_box.EditValue.ToString();

                                    SetDropDownSelectedItem(combo_box, objVisualMap, sel_item);
                                }

                            }
                        }
                        else
                        {
                            #region No Visual Map

                            // With no visual maps at all, every combo receives a list containing
                            // only the blank entry.
                            List<VisualMap> objVisualMap = new List<VisualMap>();
                            objVisualMap.Add(new VisualMap() { sID = "", sName = "" });

                            foreach (ComboBoxEdit combo_box in visualmapList)
                            {
                                SetDropDownSelectedItem(combo_box, objVisualMap, "");
                            }

                            #endregion

                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Marshals to the UI thread, then detaches both combo handlers while swapping ItemsSource
        /// and SelectedIndex. Without that, the programmatic change would run
        /// visualmap_SelectedIndexChanged, which reloads the map or shows warnings. The handlers
        /// are attached again at the end.
        /// </summary>
        protected void SetDropDownSelectedItem(ComboBoxEdit cbo, List<VisualMap> listObj, string lastSelectedID)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action<ComboBoxEdit, List<VisualMap>, string>(SetDropDownSelectedItem), cbo, listObj, lastSelectedID);
            }
            else
            {
                try
                {
                    cbo.SelectedIndexChanged -= visualmap_SelectedIndexChanged;
                    cbo.PopupClosed -= combobox_PopupClosed;
                    cbo.Items.Clear();
                    cbo.ItemsSource = listObj;
                    cbo.DisplayMember = "sName";
                    cbo.ValueMember = "sID";

                    // An empty id only selects the blank entry; the canvas is not reloaded on this
                    // path.
                    if (string.IsNullOrEmpty(lastSelectedID))
                    {
                        cbo.SelectedIndex = 0;
                    }
                    else
                    {
                        // The list is searched linearly for the id, and an unmatched id keeps
                        // index 0. For example, with the list [blank, (5,"A"), (9,"B")], id "9"
                        // gives index 2: the header becomes "B", map 9 is loaded, and the label
                        // and combo are collapsed. Id "7" gives index 0, and LoadVisualMap with an
                        // empty id resets the mini map and shows the label and combo again.
                        int selectedIndex = 0;
                        int searchIndex = clsCommon.ToInt(((object[])cbo.Tag)[0].ToString().Trim());

                        for (int i = 0; i <= listObj.Count - 1; i++)
                        {
                            if (listObj[i].sID == lastSelectedID)
                            {
                                selectedIndex = i;
                                break;
                            }
                        }

                        cbo.SelectedIndex = selectedIndex;
                        // LoadVisualMap calls DisposeBackgroundImage, which blanks this header,
                        // and DownloadImageFromServer then sets it to the map's Address. So when
                        // an image loads, the Address is the header that stays.
                        groupboxList[searchIndex].Header = listObj[selectedIndex].sName;
                        LoadVisualMap(searchIndex, listObj[selectedIndex].sID);
                        ShowHideControlAfterShowImage(searchIndex, selectedIndex == 0);
                    }
                    cbo.PopupClosed += combobox_PopupClosed;
                    cbo.SelectedIndexChanged += visualmap_SelectedIndexChanged;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Handles a user's choice. A map already shown in another mini map, or one without a
        /// background image, is rejected with a warning, and IsDropDownItemReload is set so
        /// PopupClosed resets the combo. An accepted map is loaded and the header controls are
        /// collapsed. Choosing the blank entry clears that canvas.
        /// </summary>
        private void visualmap_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            // The wait cursor is restored after every path, including exceptions, because the
            // catch swallows them.
            this.Cursor = Cursors.Wait;
            try
            {
                ComboBoxEdit cbo = sender as ComboBoxEdit;

                if (cbo.EditValue != null && cbo.EditValue.ToString() != "")
                {
                    if (CheckMiniMapIsOpen(cbo))
                    {
                        IsDropDownItemReload = true;
                        MainWindow.ShowMessageBox(lblAlarm, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                    }
                    else
                    {
                        if (!clsFuncs.IsVisualMapHasBackground(clsCommon.ToInt(cbo.EditValue)))
                        {
                            IsDropDownItemReload = true;
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "Please insert correct visual map"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                        }
                        else
                        {
                            // GetMiniMapIDByControl returns 0 when the Tag cannot be parsed, which
                            // would target the first mini map.
                            int searchIndex = GetMiniMapIDByControl(cbo);

                            IsDropDownItemReload = false;
                            LoadVisualMap(searchIndex, cbo.EditValue.ToString());
                            ShowHideControlAfterShowImage(searchIndex, false);
                        }
                    }
                }
                else
                {
                    DisposeBackgroundImage(GetMiniMapIDByControl(cbo));
                }
            }
            catch
            {
                IsDropDownItemReload = true;
            }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// After a rejected choice, the combo is set back to index 0 when its popup closes, and the
        /// flag is cleared. The blank entry's value is empty, so the selection handler takes its
        /// clearing branch.
        /// </summary>
        protected void combobox_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            if (IsDropDownItemReload)
            {
                ComboBoxEdit cbo = sender as ComboBoxEdit;
                cbo.SelectedIndex = 0;
                IsDropDownItemReload = false;
            }
        }

        /// <summary>
        /// Resets the canvas the context menu was opened on. It clears the background and doors,
        /// shows the label and combo again, and selects the blank entry.
        /// </summary>
        protected void VisualMapReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mnu = sender as MenuItem;
                Canvas cnv = null;

                if (mnu != null)
                {
                    // the canvas the context menu was opened on
                    cnv = ((mnu.Parent) as ContextMenu).PlacementTarget as Canvas;

                    if (cnv != null)
                    {
                        // The canvas Tag gives the mini map index, which is the same index used
                        // for visualmapList.
                        int mapIdx = clsCommon.ToInt(((object[])cnv.Tag)[0].ToString().Trim());
                        DisposeBackgroundImage(mapIdx);
                        ShowHideControlAfterShowImage(mapIdx, true);
                        visualmapList[mapIdx].SelectedIndex = 0;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A true state shows the label and combo, which is the no-map state. A false state
        /// collapses them so the map image is unobstructed.
        /// </summary>
        protected void ShowHideControlAfterShowImage(int idMiniMap, bool state)
        {
            if (state)
            {
                labelList[idMiniMap].Visibility = Visibility.Visible;
                visualmapList[idMiniMap].Visibility = Visibility.Visible;
            }
            else
            {
                labelList[idMiniMap].Visibility = Visibility.Collapsed;
                visualmapList[idMiniMap].Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns true when any other combo shows the same map id as c, compared as strings. The
        /// reference check c != a skips c itself. The caller has already checked that c's EditValue
        /// is not null.
        /// </summary>
        protected bool CheckMiniMapIsOpen(ComboBoxEdit c)
        {
            foreach (ComboBoxEdit a in visualmapList)
            {
                if (a.EditValue != null && a.EditValue.ToString() != "")
                    if (c != a)
                        if (c.EditValue.ToString().Equals(a.EditValue.ToString()))
                            return true;
            }

            return false;
        }

        /// <summary>
        /// Clears old door icons and the background before loading, so switching maps leaves
        /// nothing behind. For a non-empty id, the steps run in this order: image and context menu,
        /// door icons, double-click handler, then a restart of the alarm threads for doors on this
        /// map so they bind to the new door Grids.
        /// </summary>
        protected void LoadVisualMap(int miniMapID, string mapID)
        {
            try
            {
                mapList[miniMapID].Children.Clear();
                DisposeBackgroundImage(miniMapID);

                if (mapID != "")
                {
                    DownloadImageFromServer(miniMapID, mapID);
                    LoadVisualMapDoor(miniMapID, mapID);
                    RegisterEvent(miniMapID, true);             // register mapList click event
                    CheckMapAlarmStatus(mapID);
                }
                else
                {                                               // change back to default
                    // When this runs from SetDropDownSelectedItem, the combo handlers are
                    // detached, so this reset raises no selection event.
                    visualmapList[miniMapID].SelectedIndex = 0;
                    RegisterEvent(miniMapID, false);            // unregister mapList click event
                    ShowHideControlAfterShowImage(miniMapID, true);             // show label and combobox
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("File pnlMapGroup.xaml.cs Function LoadVisualMap()", "Call to load door icon;loop all door in the visual map", "Cancel loop,no more update the door", ex.Message);
            }
        }

        /// <summary>
        /// Door positions and sizes are scaled by the canvas size over a 980 by 365 reference. The
        /// defaults apply before layout: 0.45 for height, and 350/980 for width, which matches the
        /// canvas MaxWidth. For example, a 350 by 200 canvas gives ratios of about 0.357 and 0.548.
        /// A door at (490,100) sized 60 by 40 then lands at (175,54) with size 21 by 21.
        /// </summary>
        protected void LoadVisualMapDoor(int miniMapID, string idVisualMap)
        {
            double imageHeightRatio = 0.45;
            double imgWidthRatio = 0.4;

            double dbHeightMap = mapList[miniMapID].ActualHeight;

            if (dbHeightMap > 0)
                imageHeightRatio = (dbHeightMap / 365);

            double dbWidthMap = mapList[miniMapID].ActualWidth;

            if (dbWidthMap > 0)
                imgWidthRatio = (dbWidthMap / 980);
            else
                imgWidthRatio = 350d / 980;


            using (DataTable dt = clsFuncs.GetVisualMapDoorProperties(idVisualMap))
            {
                foreach (DataRow d in dt.Rows)
                {
                    LoadDoor(miniMapID, d["iddoor"].ToString(),
                        d["DoorName"].ToString(),
                        clsCommon.ToInt(d["Height"].ToString()),
                        clsCommon.ToInt(d["Width"].ToString()),
                        clsCommon.ToInt(d["Location_X"].ToString()),
                        clsCommon.ToInt(d["Location_Y"].ToString()),
                        imageHeightRatio, imgWidthRatio);
                }
            }
        }

        /// <summary>
        /// Builds one door icon as a Grid holding the status image, the centred door name and a
        /// transparent rectangle on top. The (int) casts truncate the scaled values. MinWidth 15
        /// and MinHeight 20 keep tiny doors clickable and visible.
        /// </summary>
        protected void LoadDoor(int miniMapID, string iddoor, string doorName, int height, int width, int location_x, int location_y, double visualMapHeightRatio, double visualMapWidthRatio)
        {
            try
            {
                bool hasCamera = clsFuncs.IsDoorHasCCTV(iddoor);

                int x = (int)(location_x * visualMapWidthRatio);
                int y = (int)(location_y * visualMapHeightRatio);
                int doorwidth = (int)(width * visualMapWidthRatio);
                int doorheight = (int)(height * visualMapHeightRatio);


                Image doorImage = new Image();
                doorImage.Name = "img";
                doorImage.Source = GetDoorImageByDoorID(iddoor, hasCamera);
                doorImage.Stretch = Stretch.Fill;

                TextBlock doorText = new TextBlock();
                doorText.Name = "txt";
                doorText.Text = doorName;
                doorText.TextAlignment = TextAlignment.Center;
                doorText.VerticalAlignment = VerticalAlignment.Center;

                Rectangle doorBorder = new Rectangle();
                doorBorder.Name = "rect";
                doorBorder.Stretch = Stretch.Fill;
                doorBorder.Fill = System.Windows.Media.Brushes.Transparent;

                Grid grdDoor = new Grid();
                // Other methods read element 0 of this Tag as the door id and element 2 when
                // choosing the icon.
                grdDoor.Tag = (object[])clsFuncs.GetDoorIconTag(iddoor, doorName, hasCamera, "close");      // Load the door tag with its properties
                grdDoor.Width = doorwidth;
                grdDoor.Height = doorheight;
                grdDoor.MinHeight = 20;
                grdDoor.MinWidth = 15;
                grdDoor.Children.Add(doorImage);
                grdDoor.Children.Add(doorText);
                grdDoor.Children.Add(doorBorder);

                Canvas.SetLeft(grdDoor, x);
                Canvas.SetTop(grdDoor, y);

                mapList[miniMapID].Children.Add(grdDoor);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("File pnlMapGroup.xaml.cs Function LoadDoor(int miniMapID, string iddoor,string doorName,int height,int width,int location_x,int location_y)", "Call to load door icon;loop all door in the visual map", "Cancel loop,no more update the door", ex.Message);
            }
        }

        /// <summary>
        /// Marshals to the UI thread so alarm threads can call it. Returns the first door Grid on
        /// the canvas whose Tag element 0 equals idDoor. It returns null when no door matches, or
        /// when a child is not such a Grid, because the resulting exception is caught.
        /// </summary>
        protected Grid GetDoorByDoorID(int miniMapID, string idDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                return (Grid)Dispatcher.Invoke(DispatcherPriority.Normal, new Func<int, string, Grid>(GetDoorByDoorID), miniMapID, idDoor);
            }
            else
            {
                try
                {
                    foreach (UIElement door in mapList[miniMapID].Children)
                    {
                        Grid grdDoor = door as Grid;

                        if (((object[])grdDoor.Tag)[0].ToString() == idDoor)
                        {
                            return grdDoor;
                        }
                    }
                    return null;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Removing before adding keeps exactly one MouseLeftButtonDown handler on the canvas,
        /// however many times a map is loaded.
        /// </summary>
        protected void RegisterEvent(int miniMapID, bool status)
        {
            try
            {
                if (status)
                {
                    mapList[miniMapID].MouseLeftButtonDown -= map_MouseLeftButtonDown;
                    mapList[miniMapID].MouseLeftButtonDown += map_MouseLeftButtonDown;
                }
                else
                {
                    mapList[miniMapID].MouseLeftButtonDown -= map_MouseLeftButtonDown;
                }

            }
            catch
            {
            }

        }

        private void map_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // Only a double click opens the map details; single clicks are ignored.
                if (e.ClickCount == 2)
                {
                    Canvas c = sender as Canvas;
                    int mapIdx = clsCommon.ToInt(((object[])c.Tag)[0].ToString().Trim());
                    DisplayVisualMapDetails(mapIdx);
                }
            }
            catch
            {
            }
        }

        private void img_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                Image img = sender as Image;
                int mapIdx = clsCommon.ToInt(((object[])img.Tag)[0].ToString().Trim());
                DisplayVisualMapDetails(mapIdx);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finds the node for the mini map's map among the children of the second root of
        /// MainWindow.Trv_General. A matching node has Tag element 3 equal to "VisualMap" and Tag
        /// element 0 equal to the map id. The method selects that node, records it and the id in
        /// MainWindow, reloads Parent and makes it the current content. Nothing happens when the
        /// tree has fewer than two roots or no node matches.
        /// </summary>
        protected void DisplayVisualMapDetails(int miniMapID)
        {
            try
            {
                if (MainWindow.Trv_General.Items.Count < 2)
                {
                    return;
                }

                // A null EditValue throws here, and the catch logs it and takes no further action.
                string mapID = visualmapList[miniMapID].EditValue.ToString();

                TreeViewItem tvi = (TreeViewItem)MainWindow.Trv_General.Items[1];

                foreach (TreeViewItem vi in tvi.Items)
                {
                    if (((object[])vi.Tag)[3].ToString().Equals("VisualMap"))
                    {
                        if (((object[])vi.Tag)[0].ToString().Equals(mapID))
                        {
                            // bind to treenode to panel visual map door
                            MainWindow.pnlVisualMapDoor_TreeNode = vi;
                            MainWindow.pnlMap_SelectedID = clsCommon.ToInt(mapID);

                            vi.IsSelected = true;
                            vi.Focus();
                            vi.BringIntoView();
                            MainWindow.ShowTreeNodeBarItem();
                            Parent.LoadUI();
                            MainWindow.pnlMap.Content = Parent;            // set current view to visual map
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("File pnlMapGroup.xaml.cs Function DisplayVisualMapDetails(int miniMapID)", "Call to load visual map detail;search node tag that contain visual map id", "Cancel search,no action on visual map", ex.Message);
            }
        }

        protected void DownloadImageFromServer(int miniMapID, string idVisualMap)
        {
            try
            {
                using (DataTable dt = clsFuncs.GetVisualMapInfoFromDB(idVisualMap))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The ImageFile column holds base64 text. It is decoded into a
                        // MemoryStream rewound to position 0 so BitmapImage reads it from the
                        // start.
                        byte[] decodedByte = Convert.FromBase64String(dt.Rows[0]["ImageFile"].ToString().Trim());
                        MemoryStream memStream = new MemoryStream();
                        memStream.Write(decodedByte, 0, decodedByte.Length);
                        memStream.Position = 0;

                        // An empty decode leaves the canvas without a background, a context menu
                        // or a header.
                        if (decodedByte.Length != 0)
                        {
                            BitmapImage box_bitmapImage = new BitmapImage();
                            box_bitmapImage.BeginInit();
                            box_bitmapImage.StreamSource = memStream;
                            box_bitmapImage.EndInit();

                            ImageBrush brushBack = new ImageBrush();
                            brushBack.Stretch = Stretch.Fill;
                            brushBack.ImageSource = box_bitmapImage;

                            mapList[miniMapID].Background = brushBack;
                            // The Reset menu is attached only to canvases that actually received
                            // an image.
                            mapList[miniMapID].ContextMenu = visualmapContextMenu;
                            groupboxList[miniMapID].Header = dt.Rows[0]["Address"].ToString().Trim();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the background and door icons only when a background is set, but always blanks
        /// the header. The BeginInit and EndInit calls bracket the background change.
        /// </summary>
        protected void DisposeBackgroundImage(int miniMapID)
        {
            try
            {
                if (mapList[miniMapID].Background != null)
                {
                    mapList[miniMapID].BeginInit();
                    mapList[miniMapID].Background = null;
                    mapList[miniMapID].EndInit();
                    mapList[miniMapID].Children.Clear();
                }

                groupboxList[miniMapID].Header = "";

            }
            catch
            {
            }
        }

        protected void CheckMapAlarmStatus(string idVisualMap)
        {
            try
            {
                // The list is locked while its threads are replaced. Each thread's Name holds its
                // door id, which maps it to a visual map.
                lock (MainWindow.lstThreadAlarm)
                {
                    for (int i = 0; i <= MainWindow.lstThreadAlarm.Count - 1; i++)
                    {
                        string iddoor = MainWindow.lstThreadAlarm[i].Name;

                        if (clsFuncs.GetVisualMapIDByDoorID(iddoor).ToString().Equals(idVisualMap))
                        {
                            // A thread for a door on this map is aborted and replaced by a new STA
                            // background thread running this control's AlarmControl with the same
                            // door id. The new thread looks up the door Grids just created by
                            // LoadVisualMapDoor.
                            MainWindow.lstThreadAlarm[i].Abort();
                            MainWindow.lstThreadAlarm[i] = new Thread(new ParameterizedThreadStart(AlarmControl));
                            MainWindow.lstThreadAlarm[i].SetApartmentState(ApartmentState.STA);
                            MainWindow.lstThreadAlarm[i].IsBackground = true;
                            MainWindow.lstThreadAlarm[i].Name = iddoor;
                            MainWindow.lstThreadAlarm[i].Start(iddoor);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finds the mini map showing the door's map and the door's Grid on it, then toggles the
        /// door icon between two alarm states once per second. Each DoorSetAlarm call marshals to
        /// the UI thread. The method returns at once when the door is not on a shown map.
        /// </summary>
        public void AlarmControl(object iddoor)
        {
            int mapid = clsFuncs.GetVisualMapIDByDoorID(iddoor as string);
            int miniMapID = GetMiniMapIDByVisualMapName(mapid);

            // GetMiniMapIDByVisualMapName returns visualmapList.Count when no combo shows this map
            // and -1 on error, so this range check is what keeps a blink thread off a mini map
            // that does not exist. Any existing mini map index can blink.
            if (miniMapID >= 0 && miniMapID < visualmapList.Count)
            {
                Grid grdDoor = GetDoorByDoorID(miniMapID, iddoor as string);

                if (grdDoor != null)
                {
                    // The loop has no exit of its own; CheckMapAlarmStatus ends it with Abort
                    // before starting a replacement.
                    while (true)
                    {
                        DoorSetAlarm(grdDoor, false);
                        Thread.Sleep(1000);
                        DoorSetAlarm(grdDoor, true);
                        Thread.Sleep(1000);
                    }
                }
            }
        }

        /// <summary>
        /// Finds every canvas whose combo shows idVisualMap, comparing trimmed strings. On each one
        /// it sets the first door with this id to the non-border icon.
        /// </summary>
        public void StopAlarm(string idVisualMap, string idDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action<string, string>(StopAlarm), idVisualMap, idDoor);
            }
            else
            {
                try
                {
                    foreach (Canvas map in mapList)
                    {
                        int idminimap = clsCommon.ToInt(((object[])map.Tag)[0].ToString());

                        if (GetVisualMapIdByControlID(idminimap).ToString().Trim() == idVisualMap.Trim())
                        {
                            foreach (Grid door in map.Children)
                            {
                                if (((object[])door.Tag)[0].ToString() == idDoor)
                                {
                                    DoorSetAlarm(door, false);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog("File pnlMapGroup.xaml.cs Function StopAlarm(string idVisualMap, string idDoor)", "Call to stop alarm,loop all visual map and compare visual map id", "Cancel loop,no more check visual map id", ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns the index of the first combo whose EditValue string equals the map id. Because
        /// the counter advances with i, it equals i. CheckMiniMapIsOpen keeps two combos from
        /// holding the same map, so the first match is the only one.
        /// </summary>
        protected int GetMiniMapIDByVisualMapName(int idVisualMap)
        {
            if (!Dispatcher.CheckAccess())
            {
                return (int)Dispatcher.Invoke(DispatcherPriority.Normal, new Func<int, int>(GetMiniMapIDByVisualMapName), idVisualMap);
            }
            else
            {
                try
                {
                    int miniMapIDIndex = 0;

                    for (int i = 0; i <= visualmapList.Count - 1; i++)
                    {
                        if (visualmapList[i].EditValue != null)
                            if (visualmapList[i].EditValue.ToString().Equals(idVisualMap.ToString()))
                            {
                                return miniMapIDIndex;
                            }

                        miniMapIDIndex++;
                    }

                    return miniMapIDIndex;
                }
                catch
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// The border and non-border states are the two frames AlarmControl alternates between. Tag
        /// element 2 equal to "open" selects the unlock or open-alarm icons, and any other value
        /// selects the lock or plain open icons.
        /// </summary>
        protected void DoorSetAlarm(Grid grd, bool border)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action<Grid, bool>(DoorSetAlarm), grd, border);
            }
            else
            {
                try
                {
                    if (grd != null)
                    {
                        Image img = DoorManagement.FindVisualChild<Image>(grd);

                        if (img != null)
                        {
                            if (border)
                            {
                                if (((object[])grd.Tag)[2].ToString() == "open")
                                {
                                    img.Source = new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Alarm_Unlock.png"));
                                }
                                else
                                {
                                    img.Source = new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Alarm_Lock.png"));
                                }

                            }
                            else
                            {
                                if (((object[])grd.Tag)[2].ToString() == "open")
                                {
                                    img.Source = new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Open_Alarm.png"));
                                }
                                else
                                {
                                    img.Source = new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Open.png"));
                                }

                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// An empty door id refreshes every door icon; any other id refreshes only that door.
        /// </summary>
        public void RefreshDoorStatus(string idDoor)
        {
            if (idDoor == "")
                RefreshDoor_Image();
            else
                RefreshSingleDoor_Image(idDoor);
        }

        /// <summary>
        /// Each door's current status is fetched through GetDoorImageByDoorID. Tag element 2 is
        /// converted with ToBoolean and passed as the camera flag.
        /// </summary>
        protected void RefreshDoor_Image()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(RefreshDoor_Image));
            }
            else
            {
                try
                {
                    foreach (Canvas map in mapList)
                    {
                        foreach (Grid door in map.Children)
                        {
                            Image img = DoorManagement.FindVisualChild<Image>(door);
                            // FindVisualChild returns the door's first Image; if it is null, the
                            // exception ends the whole loop through the catch.
                            img.Source = GetDoorImageByDoorID(((object[])door.Tag)[0].ToString(), clsCommon.ToBoolean(((object[])door.Tag)[2].ToString()));
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog("File pnlMapGroup.xaml.cs Function RefreshDoor()", "Call to update all door,search all map and get status image from db", "Cancel loop,no more update the door", ex.Message);
                }
            }
        }

        /// <summary>
        /// Resolves the door's map id once, then searches only canvases whose combo shows that map,
        /// and stops after the first matching door.
        /// </summary>
        protected void RefreshSingleDoor_Image(string idDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action<string>(RefreshSingleDoor_Image), idDoor);
            }
            else
            {
                try
                {
                    int idMap = clsFuncs.GetVisualMapIDByDoorID(idDoor);

                    foreach (Canvas map in mapList)
                    {
                        int idminimap = clsCommon.ToInt(((object[])map.Tag)[0].ToString());

                        if (GetVisualMapIdByControlID(idminimap) == idMap)
                        {
                            foreach (Grid door in map.Children)
                            {
                                string id = ((object[])door.Tag)[0].ToString();
                                if (id == idDoor)
                                {
                                    Image img = DoorManagement.FindVisualChild<Image>(door);
                                    img.Source = GetDoorImageByDoorID(((object[])door.Tag)[0].ToString(), clsCommon.ToBoolean(((object[])door.Tag)[2].ToString()));
                                    return;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog("File pnlMapGroup.xaml.cs Function RefreshDoor_Image(string idDoor)", "Call to update a door,search all map and get status image from db", "Cancel loop,no more update the door", ex.Message);
                }
            }
        }

        /// <summary>
        /// The door's current status string is fetched by id and then mapped to an icon.
        /// </summary>
        protected BitmapImage GetDoorImageByDoorID(string doorID, bool hasCamera)
        {
            string doorStatus = clsFuncs.GetDoorStatusByDoorID(doorID);                             // get door status by door id

            return GetDoorImageByDoorStatus(doorStatus, hasCamera);
        }

        /// <summary>
        /// Status strings are matched exactly, including case. Each status has a camera and a
        /// no-camera icon, and unknown statuses get the default icon. Any exception returns the
        /// default camera icon.
        /// </summary>
        protected BitmapImage GetDoorImageByDoorStatus(string doorStatus, bool hasCamera)
        {
            try
            {
                switch (doorStatus)
                {
                    case "ALARM_OPEN":                                    // door open(alarm color background yellow)
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Alarm_Open.png"));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Alarm_Open_Without_Camera.png"));
                        }

                    case "ALARM_CLOSE":                                   // door close(alarm color background yellow)
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Alarm_Close.png"));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Alarm_Close_Without_Camera.png"));
                        }

                    case "Open":                                          // door open(normal color background light)
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Open.png"));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Open_Without_Camera.png"));
                        }
                    case "Open_ThirdParty_Alarm":                          // third party alarm switch is on , door open without pushing in then door open alarm activate
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_ThirdParty_Alarm.png"));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_ThirdParty_Alarm_Without_Camera.png"));
                        }

                    case "Close":                                         // door close(normal color background light)
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Close.png"));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Close_Without_Camera.png"));
                        }

                    case "Force_Open":                                    // door lock status forced
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Forced_Open.png"));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Forced_Open_Without_Camera.png"));
                        }

                    case "Open_Alarm_or_Stuck":                           // close door by order but door status remain open
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Open_Alarm.png"));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Open_Alarm_Withoout_Camera.png"));
                        }

                    default:
                        {
                            if (hasCamera)
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Default.png"));
                            else
                                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Default_Without_Camera.png"));
                        }
                }
            }
            catch
            {
                return new BitmapImage(new Uri("pack://application:,,,/Ingress;component/Icons/Tree View/Door_Default.png"));
            }
        }

        public void RealTimeRefreshGrid(EventLog log, int type)
        {
            // The log is processed on a thread-pool task without being awaited. The monitoring
            // check inside it marshals to the UI thread.
            Task.Factory.StartNew(() => Task_ProcessRealTimeEventLog(log, type));
        }

        protected void Task_ProcessRealTimeEventLog(EventLog log, int type)
        {
            try
            {
                // Events are passed to the grid only for doors shown on one of the mini maps.
                if (IsDoorUnderMonitoringByDoorID(log.iddoor))
                {
                    grdControl.ProcessIncomingNewEvent(log);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on the caller's thread. The log list is filtered down to doors shown on any canvas,
        /// and the result goes to the grid even when it is empty.
        /// </summary>
        public void RealTimeRefreshGrid(List<EventLog> list, int type)
        {
            try
            {
                List<EventLog> processLogList = new List<EventLog>();

                foreach (EventLog c in list)
                {
                    if (IsDoorUnderMonitoringByDoorID(c.iddoor))
                    {
                        processLogList.Add(c);
                    }
                }

                grdControl.ProcessIncomingNewEvent(processLogList);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Marshals to the UI thread. Returns true when any canvas has a door Grid whose Tag
        /// element 0 equals idDoor, and false otherwise.
        /// </summary>
        protected bool IsDoorUnderMonitoringByDoorID(string idDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                return (bool)Dispatcher.Invoke(DispatcherPriority.Normal, new Func<string, bool>(IsDoorUnderMonitoringByDoorID), idDoor);
            }
            else
            {
                foreach (Canvas c in mapList)
                {
                    foreach (Grid grdDoor in c.Children)
                    {
                        if (((object[])grdDoor.Tag)[0].ToString() == idDoor)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }
        
        protected int GetMiniMapIDByControl(Control c)
        {
            try
            {
                // Any failure to read or parse the Tag yields 0, which points at the first mini
                // map.
                return clsCommon.ToInt(((object[])c.Tag)[0].ToString().Trim());
            }
            catch
            {
                return 0;
            }
        }

        protected int GetVisualMapIdByControlID(int controlID)
        {
            try
            {
                // Returns the chosen map id, or 0 when the combo's EditValue is null or the index
                // is out of range.
                if (visualmapList[controlID].EditValue != null)
                {
                    return clsCommon.ToInt(visualmapList[controlID].EditValue.ToString());
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Public entry point that lets other panels save the current mini map choices.
        /// </summary>
        public void StoreViewedMap()
        {
            StoreLastViewMap();
        }

        protected void StoreLastViewMap()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(StoreLastViewMap));
            }
            else
            {
                try
                {
                    // The stored view is deleted and then rewritten in combo order, skipping blank
                    // combos. So choices [5, blank, 9] are stored as 5, 9, and LoadDefault later
                    // restores them into combos 0 and 1.
                    clsFuncs.DeleteUserVisualMapLastView();

                    foreach (ComboBoxEdit combo in visualmapList)
                    {
                        if (combo.EditValue != null)
                            if (combo.EditValue.ToString() != string.Empty)
                            {
                                clsFuncs.InsertUserViewVisualMap(combo.EditValue.ToString());
                            }
                    }
                }
                catch
                {
                }
            }
        }

        public void RefreshGridDateTimeFormat()
        {
            grdControl.RefreshGridDateTimeFormat();
        }
        #endregion

        #region Common Function

        /// <summary>
        /// Setting this to true makes the next LoadUI rebuild the mini maps.
        /// </summary>
        public bool IsDeleteVisualMap
        {
            get { return IsDeleteMap; }
            set { IsDeleteMap = value; }
        }

        #endregion

        #region Advance Filter

        public string GetCheckFilter()
        {
            try
            {
                string alarm = "A";
                string normal = "N";
                string fail = "F";
                string flag = "A";

                // Checking All yields an empty flag. Otherwise the letters of the checked boxes
                // are appended in alarm, fail, normal order before the trims below. Any exception
                // returns null.
                if (checkAll.IsChecked == true)
                    flag = "";
                else
                {
                    if (checkAlarm.IsChecked == true)   // if yes click alarm
                    {
                        flag = flag + alarm + "";
                    }
                    if (checkFail.IsChecked == true)
                    {
                        flag = flag + fail + "";
                    }
                    if (checkNormal.IsChecked == true)
                    {
                        flag = flag + normal + "";
                    }

                    flag = flag.Remove(0, 4);
                    flag = flag.Remove(flag.Length - 4, 4);
                }

                return flag;
            }
            catch
            {
                return null;
            }
        }


        public string GetSelectDoor()
        {
            try
            {
                // While all doors are selected, no door filter is produced. Any exception returns
                // null.
                if (allSelected)
                    return "";
                else
                {
                    string strSelK = string.Empty;                                          // temp struct string
                    string op = "";

                    string[] arr = Regex.Split(txtDeviceID.Text.Trim(), "");

                    string strTemp1 = string.Empty;

                    int i = 0;

                    foreach (string s in arr)
                    {
                        if (i != 0)
                        {
                            strTemp1 = s.Remove(0, 1);                                      // remove the first space if splitted array is not first
                        }
                        else
                        {
                            strTemp1 = s;
                        }

                        strSelK = strSelK + op + "" + strTemp1 + "";

                        ++i;
                    }

                    strSelK = strSelK.Remove(0, 3);

                    return strSelK;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// When searching is on, All is unchecked and enabled. If none of the three status boxes is
        /// checked, All is forced back on and disabled so some choice always remains. The grid is
        /// then refiltered with the new status filter and the stored door filter.
        /// </summary>
        private void checkAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (searching)
                {
                    checkAll.IsChecked = false;
                    checkAll.IsEnabled = true;
                }

                if (checkAlarm.IsChecked == false && checkNormal.IsChecked == false && checkFail.IsChecked == false)
                {
                    checkAll.IsChecked = true;
                    checkAll.IsEnabled = false;
                }

                filter = GetCheckFilter();
                grdControl.GridFilter(searching, filter, filterByDoorID);
            }
            catch
            {
            }
        }

        private void btnSelectDoor_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives the current door table, text and all-selected state. On OK its
            // results replace them for later GetSelectDoor calls.
            wDoor frmDoor = new wDoor(DT, txtDeviceID.Text.Trim(), allSelected, true, 0);

            if (frmDoor.ShowDialog() == true)
            {
                DT = frmDoor.DoorInfo;
                allSelected = frmDoor.AllSelected;
                txtDeviceID.Text = frmDoor.DoorName;
            }
        }

        private void checkBox_Click(object sender, RoutedEventArgs e)
        {
            // Checking All clears the three status boxes and disables All so it cannot be
            // unchecked directly. It then refilters with freshly computed status and door filters.
            if (checkAll.IsChecked == true) // all selected
            {
                checkFail.IsChecked = false;
                checkNormal.IsChecked = false;
                checkAlarm.IsChecked = false;
                checkAll.IsEnabled = false;
                searching = true;

                if (grdControl != null)
                {
                    grdControl.GridFilter(searching, GetCheckFilter(), GetSelectDoor());
                }
            }

            else
            {
                // Any other click re-enables every box and turns searching off; no refiltering
                // happens on this path.
                if (checkFail.IsEnabled == false)
                {
                    checkFail.IsEnabled = true;
                }

                if (checkNormal.IsEnabled == false)
                {
                    checkNormal.IsEnabled = true;
                }

                if (checkAlarm.IsEnabled == false)
                {
                    checkAlarm.IsEnabled = true;
                }

                checkAll.IsEnabled = true;
                searching = false;
            }
        }

        private void txtDeviceID_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // A change in the door text recomputes the door filter and refilters with the last
            // stored status filter.
            filterByDoorID = GetSelectDoor();
            grdControl.GridFilter(searching, filter, filterByDoorID);
        }

        #endregion
    }
}
