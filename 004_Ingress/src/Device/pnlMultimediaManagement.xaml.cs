/*
 * Shows and edits the theme and advertisement pictures stored for terminal screens, one picture
 * gallery per screen size. ShowPanel fills six lists of cls_Canvas_Entity, first with grey
 * placeholders on a background worker and then from the theme and advertisement DataTables on
 * completion. DynamicallyFillImageGallery binds whichever list matches the selected tab and size
 * radio button. In edit mode, a double click or image button picks a file; SelectImageFile checks
 * its size and replaces one slot of the current list through AddNewRequest. ApplyChanges writes
 * every slot's Content back to the database and reloads the panel, while Image_Click exports
 * checked pictures to files for the wUploadMultimedia window.
 */
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.Data.model;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ingress.Device
{
    public partial class pnlMultimediaManagement : UserControl
    {
        #region Variables

        /// <summary>
        /// Main edit-mode switch: mouse handlers only let a picture be replaced while it is true,
        /// and every place that sets it also copies it to SystemSettings.IsEditState.
        /// </summary>
        bool bIsEditState = false;
        bool IsAlreadyAttached = false;
        /// <summary>
        /// Chooses the size limit SelectImageFile applies: true for the LCD radio buttons (33000
        /// bytes), false for every other size (110000 bytes).
        /// </summary>
        bool IsLCDScreenChecked = true;
        bool IsNew = false;
        bool IsInEditMode = false;
        /// <summary>
        /// Remembered "select all" state for each advertisement size, so rbButtonValidation can
        /// restore chkAdvAll when the user switches back to that size.
        /// </summary>
        bool IsLCDAdvAll = false;
        bool is8inchAdvAll = false;
        bool is400xAdvAll = false;
        bool is320xAdvAll = false;

        /// <summary>
        /// Visibilities taken from the user's privileges in LoadUserRoles and reused whenever edit
        /// mode ends, so buttons the user may not use stay hidden.
        /// </summary>
        Visibility isUpload = Visibility.Hidden;
        Visibility isRemove = Visibility.Hidden;
        Visibility isEdit = Visibility.Hidden;
        /// <summary>
        /// Remembered "select all" state for the two theme sizes, restored into chkThemeAll by
        /// rbButtonValidation.
        /// </summary>
        bool isLCDThemeAllChecked = false;
        bool is8InchThemeAllChecked = false;
        string sMessage = string.Empty;
        string sImageAllPath = string.Empty;
        string sImageBytes = string.Empty;
        string sImageName = string.Empty;
        string sImagePath = string.Empty;
        string sFormat = string.Empty;
        string sFilter = string.Empty;
        string sImageSQTBytes = string.Empty;
        string sLastImageName = string.Empty;
        string sImageAllName = string.Empty;
        /// <summary>
        /// Bytes of the last file chosen in SelectImageFile; AddNewRequest and
        /// GetMultimediaAllAttachments turn them into Base64 for a new gallery entry.
        /// </summary>
        byte[] arrImageList;
        /// <summary>
        /// Code for the selected screen size: 1 = LCD, 2 = 8 inch, 3 = 320x232, 4 = 400x218; it
        /// selects which remembered select-all flag is read or written.
        /// </summary>
        int iSetVisible = 1;
        /// <summary>
        /// Advertisement slot chosen for replacement; AddNewRequest uses it both as the new entry's
        /// FileId and as the list index it overwrites.
        /// </summary>
        int iImageId = 0;
        /// <summary>
        /// Theme slot chosen for replacement, used like iImageId but for the theme galleries.
        /// </summary>
        int iFileId = 0;


        /// <summary>
        /// One gallery list per screen size: LCD and 8 inch themes, then LCD, 8 inch, 320x232 and
        /// 400x218 advertisements; each is bound directly as the DataContext of its ListBox.
        /// </summary>
        List<cls_Canvas_Entity> liCanvasEntityLCD;
        List<cls_Canvas_Entity> liCanvasEntity8Inch;
        List<cls_Canvas_Entity> liCanvasEntityAdvLCD;
        List<cls_Canvas_Entity> liCanvasEntityAdv8Inch;
        List<cls_Canvas_Entity> liCanvasEntityAdv320x;
        List<cls_Canvas_Entity> liCanvasEntityAdv400x;
        /// <summary>
        /// Rows built by Image_Click and handed to wUploadMultimedia: dtNewItem holds exported file
        /// paths with their check names, dtCurrentList the PNG copies for advertisements.
        /// </summary>
        DataTable dtNewItem;
        DataTable dtCurrentList;
        /// <summary>
        /// Raw rows loaded from the database on each reload; the attachment builders filter them by
        /// the SQT column.
        /// </summary>
        DataTable dtAdvertisement;
        DataTable dtThemes;
        /// <summary>
        /// Bitmap of the picked file, kept only long enough to be re-encoded to JPEG by SaveJpeg.
        /// </summary>
        System.Drawing.Image itemImage;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Creates the two two-column tables once; Image_Click clears and refills their rows on
        /// every click, so only the column layout lives here.
        /// </summary>
        public pnlMultimediaManagement()
        {
            this.InitializeComponent();
            dtNewItem = new DataTable();
            dtNewItem.Columns.Clear();
            dtNewItem.Columns.Add(clsCulture.Tables.Message);
            dtNewItem.Columns.Add(clsCulture.Tables.ContentName);

            dtCurrentList = new DataTable();
            dtCurrentList.Columns.Clear();
            dtCurrentList.Columns.Add(clsCulture.Tables.ImageId);
            dtCurrentList.Columns.Add(clsCulture.Tables.ImageDescription);
        }
        #endregion Constructor

        #region "Public Function"

        /// <summary>
        /// Reloads the galleries: the worker builds placeholder lists and its completion handler
        /// replaces them with data from the database. Translated labels and privilege-based buttons
        /// are applied at once, while the load is still running. Both select-all boxes are reset to
        /// unchecked first, because the reloaded lists start with every item unchecked. Any
        /// exception is swallowed.
        /// </summary>
        public void ShowPanel()
        {
            try 
            {
                // RunWorkerAsync returns immediately, so leaving the using block does not wait for
                // the load; the completed event later runs on this UI thread.
                using (BackgroundWorker bgwLoad = new BackgroundWorker())
                {
                    bgwLoad.DoWork += new DoWorkEventHandler(bgwLoad_DoWork);
                    bgwLoad.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgwLoad_RunWorkerCompleted);
                    chkAdvAll.IsChecked = false;
                    chkThemeAll.IsChecked = false;
                    bgwLoad.RunWorkerAsync();
                }
                PopulateMultilingual();
                LoadUserRoles();
            }
            catch { }
        }

        /// <summary>
        /// Sets every caption through the translation lookup and builds four tooltips, each a Grid
        /// with one auto-height row per line of text. The first row of each tooltip is the
        /// translated "picture on LCD" text; the remaining rows are passed to BindToolTip as the
        /// strings shown. One Grid is shared by the LCD labels on both tabs, and another by both 8
        /// inch labels.
        /// </summary>
        public void PopulateMultilingual()
        {
            tabTheme.Header = (clsFuncs.PopulateMultilangual("Chk_Multimedia_Themes_Tab")).WrapText(150);
            tabAdvertisement.Header = (clsFuncs.PopulateMultilangual("Chk_Multimedia_Advertisement_Tab")).WrapText(150);

            btnEdit.Content = clsFuncs.PopulateMultilangual("Btn_Edit");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Btn_Cancel");
            btnApply.Content = clsFuncs.PopulateMultilangual("Btn_Apply");
            btnRemoveFromDevice.Content = clsFuncs.PopulateMultilangual("Btn_Remove_From_Device");
            btnUpload.Content = clsFuncs.PopulateMultilangual("Btn_Upload_New");

            rLcdTheme.Content = clsFuncs.PopulateMultilangual("Rb_lcd");
            rLcdAdvertisement.Content = clsFuncs.PopulateMultilangual("Rb_lcd");
            r8InchTheme.Content = clsFuncs.PopulateMultilangual("Rb_8inch");
            r8InchAdvertAdvertisement.Content = clsFuncs.PopulateMultilangual("Rb_8inch");
            tblPicResTheme.Text = clsFuncs.PopulateMultilangual("Lbl_pic_res");
            tblPicResAdv.Text = clsFuncs.PopulateMultilangual("Lbl_pic_res");
            r320x232.Content = clsFuncs.PopulateMultilangual("Rb_320x232");
            r400x218.Content = clsFuncs.PopulateMultilangual("Rb_400x218");
            chkAdvAll.Content = clsFuncs.PopulateMultilangual("Chk_Select_All");
            chkThemeAll.Content = clsFuncs.PopulateMultilangual("Chk_Select_All");

            string isPictureOnLCD = clsFuncs.PopulateMultilangual("Tbl_pic_on_lcd");
            string isPictureOn8inch = "tbl_tooltip_8inch";
            string isPictureOn320x232 = "tbl_tooltip_320x232";
            string isPictureOn400x218 = "tbl_tooltip_400x218";

            Grid gridToolTipLCD = new Grid();

            gridToolTipLCD.RowDefinitions.Add(GetRowDefination());
            gridToolTipLCD.RowDefinitions.Add(GetRowDefination());
            gridToolTipLCD.RowDefinitions.Add(GetRowDefination());
            gridToolTipLCD.RowDefinitions.Add(GetRowDefination());
            gridToolTipLCD.RowDefinitions.Add(GetRowDefination());

            // A fixed width of 150 makes the wrapping TextBlocks from GetToolTipLabel break onto
            // several lines instead of growing sideways.
            gridToolTipLCD.Width = 150;
            BindToolTip(isPictureOnLCD, 0, gridToolTipLCD);
            BindToolTip("tbl_tooltip_lcd_1", 1, gridToolTipLCD);
            BindToolTip("tbl_tooltip_lcd_2", 2, gridToolTipLCD);
            BindToolTip("tbl_tooltip_lcd_3", 3, gridToolTipLCD);
            BindToolTip("tbl_tooltip_lcd_4", 4, gridToolTipLCD);
            tblTooltipLcd.ToolTip = gridToolTipLCD;
            tblTooltipLcdTheme.ToolTip = gridToolTipLCD;

            Grid gridTooltip8Inch = new Grid();
            gridTooltip8Inch.RowDefinitions.Add(GetRowDefination());
            gridTooltip8Inch.RowDefinitions.Add(GetRowDefination());

            gridTooltip8Inch.Width = 150;
            BindToolTip(isPictureOnLCD, 0, gridTooltip8Inch);
            BindToolTip(isPictureOn8inch, 1, gridTooltip8Inch);
            tblTooltip8inch.ToolTip = gridTooltip8Inch;
            tblTooltip8inchThemes.ToolTip = gridTooltip8Inch;

            Grid gridTooltip320x = new Grid();
            gridTooltip320x.RowDefinitions.Add(GetRowDefination());
            gridTooltip320x.RowDefinitions.Add(GetRowDefination());

            gridTooltip320x.Width = 150;
            BindToolTip(isPictureOnLCD, 0, gridTooltip320x);
            BindToolTip(isPictureOn320x232, 1, gridTooltip320x);
            tblTooltip320x232.ToolTip = gridTooltip320x;

            Grid gridTooltip400x = new Grid();
            gridTooltip400x.RowDefinitions.Add(GetRowDefination());
            gridTooltip400x.RowDefinitions.Add(GetRowDefination());

            gridTooltip400x.Width = 150;
            BindToolTip(isPictureOnLCD, 0, gridTooltip400x);
            BindToolTip(isPictureOn400x218, 1, gridTooltip400x);
            tblTooltip400x218.ToolTip = gridTooltip400x;


        }
        /// <summary>
        /// Adds one text line to a tooltip grid; the row index must be lower than the number of
        /// RowDefinitions already added, or the text lands in the last row.
        /// </summary>
        protected void BindToolTip(string label, int row, Grid gridToolTip)
        {
            gridToolTip.Children.Add(GetToolTipLabel(label, row));
        }
        /// <summary>
        /// Builds a wrapping TextBlock attached to the given grid row through the Grid.Row attached
        /// property.
        /// </summary>
        protected TextBlock GetToolTipLabel(string text, int row)
        {
            var tooltipMessage = new TextBlock();
            tooltipMessage.SetValue(Grid.RowProperty, row);
            tooltipMessage.Text = text;
            tooltipMessage.TextWrapping = TextWrapping.Wrap;
            return tooltipMessage;
        }
        /// <summary>
        /// Returns a row whose height is Auto, so each tooltip row is just as tall as its wrapped
        /// text.
        /// </summary>
        protected RowDefinition GetRowDefination()
        {
            RowDefinition rowRowDef = new RowDefinition();
            GridLengthConverter gridLengthConverter = new GridLengthConverter();
            rowRowDef.Height = (GridLength)(gridLengthConverter.ConvertFromString("Auto"));
            return rowRowDef;
        }
        #endregion "Public Function"

        #region "Private Function"

        /// <summary>
        /// Binds the theme and advertisement ListBoxes to the lists for the checked radio buttons.
        /// The theme gallery falls back to the 8 inch list whenever the LCD radio is not checked,
        /// while the advertisement gallery is left as it is if none of its four radios is checked.
        /// Errors are swallowed.
        /// </summary>
        private void DynamicallyFillImageGallery()
        {

            try
            {
                // The check only needs one list to exist; the bound list may still be null, which
                // leaves the gallery empty.
                if ((liCanvasEntityLCD != null) || (liCanvasEntity8Inch != null))
                {
                    if (rLcdTheme.IsChecked == true)
                    {
                        lbImageGallery.DataContext = liCanvasEntityLCD;
                    }
                    else
                    {
                        lbImageGallery.DataContext = liCanvasEntity8Inch;
                    }
                }
                if ((liCanvasEntityAdvLCD != null) || (liCanvasEntityAdv8Inch != null) || (liCanvasEntityAdv320x != null))
                {
                    if (rLcdAdvertisement.IsChecked == true)
                    {
                        lbAdvImageGallery.DataContext = liCanvasEntityAdvLCD;
                    }
                    else if (r8InchAdvertAdvertisement.IsChecked == true)
                    {
                        lbAdvImageGallery.DataContext = liCanvasEntityAdv8Inch;
                    }
                    else if (r320x232.IsChecked == true)
                    {
                        lbAdvImageGallery.DataContext = liCanvasEntityAdv320x;
                    }
                    else if (r400x218.IsChecked == true)
                    {
                        lbAdvImageGallery.DataContext = liCanvasEntityAdv400x;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds theme gallery entries for one screen size from dtThemes. SQT 1 gives 140 x 213
        /// cells and SQT 2 gives 171 x 228; any other value leaves both at 0. Every entry starts
        /// unchecked, and the Base64 thumbnail becomes its brush through getImage. An empty list
        /// comes back when no rows match, and null when anything throws, for example when dtThemes
        /// has not been loaded.
        /// </summary>
        private List<cls_Canvas_Entity> GetThemeAttachments(int iSQT)
        {
            try
            {
                int iHeight = 0;
                int iWidth = 0;
                if (iSQT == 1)
                {
                    iHeight = 140;
                    iWidth = 213;
                }
                else if (iSQT == 2)
                {
                    iHeight = 171;
                    iWidth = 228;
                }

                List<cls_Canvas_Entity> liCanvasEntity = new List<cls_Canvas_Entity>();

                // DataTable filter expression; for iSQT = 2 it reads "SQT = 2".
                DataRow[] imageList = dtThemes.Select("SQT = " + iSQT);
                // CopyToDataTable throws on an empty row set, so the copy is only made when at
                // least one row matched.
                if (imageList.Length > 0)
                {
                    using (DataTable dtAttachments = imageList.CopyToDataTable())
                    {
                        liCanvasEntity = dtAttachments.AsEnumerable().Select(item => new cls_Canvas_Entity()
                        {
                            isCheck = false,
                            ChkName = "ImageId" + (string)item["ImageId"],
                            ImageName = (string)item["ImageName"],
                            Content = item["Content"].ToString(),
                            ImageBackground = getImage(item["Thumbnail"]),
                            FileId = Convert.ToInt32(item["ImageId"]),
                            FileIdName = Convert.ToInt32(item["fileId"]),
                            ToolTip = clsFuncs.PopulateMultilangual("Pic_tooltip"),
                            Height = iHeight,
                            Width = iWidth
                        }).ToList();
                    }
                }
                return liCanvasEntity;                
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same as GetThemeAttachments for advertisements, with smaller cells: SQT 1 gives 91 x 139
        /// and every other SQT, including 3 and 4, gives 105 x 140. Rows are ordered by imageId,
        /// and each entry is named from its id, so id 4 becomes "Image 4". Exceptions are written
        /// to the console and turned into a null result.
        /// </summary>
        private List<cls_Canvas_Entity> GetAdvAttachments(int iSQT)
        {
            try
            {
                int iHeight = 0;
                int iWidth = 0;
                if (iSQT == 1)
                {
                    iHeight = 91;
                    iWidth = 139;
                }
                else
                {
                    iHeight = 105;
                    iWidth = 140;
                }

                List<cls_Canvas_Entity> liCanvasEntity = new List<cls_Canvas_Entity>();

                DataRow[] imageList = dtAdvertisement.Select("SQT = " + iSQT, "imageId ASC");
                if (imageList.Length > 0)
                {
                    using (DataTable dtAttachments = imageList.CopyToDataTable())
                    {
                        liCanvasEntity = dtAttachments.AsEnumerable().Select(item => new cls_Canvas_Entity()
                        {

                            isCheck = false,
                            ChkName = "ImageId" + (string)item["ImageId"],
                            ImageName = "Image " + item["ImageId"].ToString(),
                            Content = item["Content"].ToString(),
                            ImageBackground = getImage(item["Thumbnail"]),
                            FileId = Convert.ToInt32(item["ImageId"]),
                            FileIdName = Convert.ToInt32(item["FileId"]),
                            ToolTip = clsFuncs.PopulateMultilangual("Pic_tooltip"),

                            Height = iHeight,
                            Width = iWidth
                        }).ToList();
                    }
                }
                return liCanvasEntity;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Builds a full gallery list straight from cls_dbms.GetMultimediaAllData for one SQT.
        /// isPictureOnLCD picks the theme table with theme cell sizes, otherwise the advertisement
        /// table with advertisement sizes. When isThemes is true, the entry at the matching
        /// gallery's SelectedIndex is replaced by the picture in arrImageList. A SelectedIndex of
        /// -1 or past the end throws, and the catch returns null.
        /// </summary>
        private List<cls_Canvas_Entity> GetMultimediaAllAttachments(int iSQT, bool isThemes, bool isPictureOnLCD)
        {
            try
            {
                string tableName = string.Empty;
                string thumbName = string.Empty;
                // The chosen prefix also forms ChkName, so theme entries get names like
                // "thumbnail_theme_3" and advertisement entries "thumbnail3".
                if (isPictureOnLCD)
                {
                    tableName = "pic_multimedia_theme";
                    thumbName = "thumbnail_theme_";
                }
                else
                {
                    tableName = "pic_multimedia_advertisement";
                    thumbName = "thumbnail";
                }
                int iHeight = 0;
                int iWidth = 0;
                if (isPictureOnLCD)
                {
                    if (iSQT == 1)
                    {
                        iHeight = 140;
                        iWidth = 213;
                    }
                    else
                    {
                        iHeight = 171;
                        iWidth = 228;
                    }
                }
                else
                {
                    if (iSQT == 1)
                    {
                        iHeight = 91;
                        iWidth = 139;
                    }
                    else
                    {
                        iHeight = 105;
                        iWidth = 140;
                    }
                }

                List<cls_Canvas_Entity> liCanvasEntity = new List<cls_Canvas_Entity>();

                using (DataTable dtAttachments = cls_dbms.GetMultimediaAllData(iSQT, tableName))
                {
                    liCanvasEntity = dtAttachments.AsEnumerable().Select(item => new cls_Canvas_Entity()
                    {

                        isCheck = false,
                        ChkName = thumbName + (string)item["ImageId"],
                        ImageName = (string)item["ImageName"],
                        Content = item["Content"].ToString(),
                        ImageBackground = getImage(item["Thumbnail"]),
                        FileId = Convert.ToInt32(item["ImageId"]),
                        FileIdName = Convert.ToInt32(item["FileId"]),
                        Height = iHeight,
                        Width = iWidth
                    }).ToList();
                }
                if (isThemes)
                {
                    cls_Canvas_Entity item = new cls_Canvas_Entity();
                    item.ImageName = sImageName;
                    item.isCheck = false;
                    item.ImageBackground = getImage(Convert.ToBase64String(arrImageList));
                    item.Content = Convert.ToBase64String(arrImageList);
                    item.Height = iHeight;
                    item.Width = iWidth;
                    if (isPictureOnLCD)
                    {
                        item.FileId = iFileId;
                        item.ChkName = "ImageId" + iFileId.ToString();
                        liCanvasEntity[lbImageGallery.SelectedIndex] = item;
                    }
                    else
                    {
                        item.FileId = iImageId;
                        item.ChkName = "ImageId" + iImageId.ToString();
                        liCanvasEntity[lbAdvImageGallery.SelectedIndex] = item;
                    }
                }
                return liCanvasEntity;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a copy of the list with one slot replaced by the picture just picked, or the
        /// unchanged copy when isNewImage is false. The copy is a new List, but it holds the same
        /// entity objects, so only the replaced slot differs. The slot index comes from iFileId for
        /// themes and iImageId for advertisements; for example iImageId = 2 selects and replaces
        /// the third entry. iType 1 gives the small cell size and any other value the larger one. A
        /// null list or an index out of range makes it return null, and every caller then keeps its
        /// old list through ??.
        /// </summary>
        private List<cls_Canvas_Entity> AddNewRequest(List<cls_Canvas_Entity> liCanvasEntity, bool isNewImage, bool isImageonLCD, int iType)
        {
            try
            {
                string sImageId = string.Empty;
                int iHeight = 1;
                int iWidth = 1;

                List<cls_Canvas_Entity> liList = liCanvasEntity.ToList();

                if (isImageonLCD)
                {
                    if (iType == 1)
                    {
                        iHeight = 140;
                        iWidth = 213;
                    }
                    else
                    {
                        iHeight = 171;
                        iWidth = 228;
                    }
                    sImageId = "ImageId";
                }
                else
                {
                    if (iType == 1)
                    {
                        iHeight = 91;
                        iWidth = 139;
                    }
                    else
                    {
                        iHeight = 105;
                        iWidth = 140;
                    }
                    sImageId = "ImageId";
                }
                // Both the stored Content and the displayed brush are made from the same Base64
                // text, so the preview shows exactly what ApplyChanges will save.
                if (isNewImage)
                {
                    cls_Canvas_Entity item = new cls_Canvas_Entity();

                    item.ImageName = sImageName;
                    item.isCheck = false;
                    item.ImageBackground = getImage(Convert.ToBase64String(arrImageList));
                    item.Content = Convert.ToBase64String(arrImageList);
                    item.Height = iHeight;
                    item.Width = iWidth;

                    if (isImageonLCD)
                    {
                        item.FileId = iFileId;
                        item.ChkName = sImageId + iFileId.ToString();
                        // Setting SelectedIndex first and then reading it back keeps the ListBox
                        // highlight on the slot being replaced; the write into liList uses that
                        // same index.
                        lbImageGallery.SelectedIndex = iFileId;
                        item.ImageName = sImageAllName;
                        liList[lbImageGallery.SelectedIndex] = item;
                    }
                    else
                    {
                        item.FileId = iImageId;
                        item.ChkName = sImageId + iImageId.ToString();
                        // Advertisement entries are named after their check name, for example
                        // "ImageId5", rather than after the file that was picked.
                        item.ImageName = item.ChkName;
                        lbAdvImageGallery.SelectedIndex = iImageId;
                        liList[lbAdvImageGallery.SelectedIndex] = item;
                    }
                }
                return liList;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the list it was given, unchanged.
        /// </summary>
        private List<cls_Canvas_Entity> AddNullRows(List<cls_Canvas_Entity> liCanvasEntity, bool isNewImage, int iType)
        {
            return liCanvasEntity; 
        }

        /// <summary>
        /// Builds the grey placeholder entries shown before the database load ends. "thumbnail"
        /// gives 3 LCD rows (140 x 213) or, for any other SQT, 2 rows (171 x 228).
        /// "thumbnail_multimedia" always gives 10 rows, sized 91 x 139 for SQT 1 and 105 x 140
        /// otherwise. Any other type produces an empty list, and an exception produces null. Every
        /// placeholder is named "Menu_Empty", which other handlers test to recognise an empty slot.
        /// </summary>
        private static List<cls_Canvas_Entity> FillImageGallery(string sType, int iSQT)
        {
            try
            {
                int iNoOfRows = 0;
                int iHeight = 0;
                int iWidth = 0;

                if (sType == "thumbnail")
                {
                    if (iSQT == 1)
                    {
                        iNoOfRows = 3;
                        iHeight = 140;
                        iWidth = 213;
                    }
                    else
                    {
                        iNoOfRows = 2;
                        iHeight = 171;
                        iWidth = 228;
                    }
                }
                else if (sType == "thumbnail_multimedia")
                {
                    iNoOfRows = 10;
                    if (iSQT == 1)
                    {
                        iHeight = 91;
                        iWidth = 139;
                    }
                    else
                    {
                        iHeight = 105;
                        iWidth = 140;
                    }
                }

                List<cls_Canvas_Entity> liCanvasEntity = new List<cls_Canvas_Entity>();

                for (int iCount = 0; iCount < iNoOfRows; iCount++)
                {
                    cls_Canvas_Entity item = new cls_Canvas_Entity();
                    item.ImageName = "Menu_Empty";
                    // An empty string takes getImage's fallback branch, so the placeholder shows
                    // the grey bitmap.
                    item.ImageBackground = getImage("");
                    item.Content = "";
                    item.Height = iHeight;
                    item.Width = iWidth;
                    item.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual("Lbl_Click_To_Select");
                    liCanvasEntity.Add(item);
                }

                return liCanvasEntity;
            }
            catch { return null; }

        }

        /// <summary>
        /// Turns a Base64 value from a row or entity into an ImageBrush. Null, DBNull, empty or
        /// whitespace-only input gets the grey placeholder bitmap instead. Text that is not valid
        /// Base64 makes Convert.FromBase64String throw, and the exception reaches the caller.
        /// </summary>
        public static ImageBrush getImage(object o)
        {
            string sBytes = string.Empty;
            ImageBrush imageBrush = new ImageBrush();
            if ((o != DBNull.Value && o != null) && (!string.IsNullOrWhiteSpace((o ?? string.Empty).ToString())))
            {
                sBytes = o.ToString();
                byte[] bytes = Convert.FromBase64String(sBytes);
                MemoryStream ms = new MemoryStream();
                ms.Write(bytes, 0, bytes.Length);
                // The stream is rewound after writing, so the bitmap decoder reads the image from
                // its first byte instead of from the end.
                ms.Position = 0;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = ms;
                bitmapImage.EndInit();
                imageBrush.Stretch = System.Windows.Media.Stretch.Fill; ;
                imageBrush.ImageSource = bitmapImage;
            }
            else
            {
                sBytes = string.Empty;
                imageBrush.ImageSource = GreyColourBitMap();
            }
            return imageBrush;
        }

        /// <summary>
        /// Builds a 128 x 128 one-bit indexed bitmap whose palette has a single colour. Each row
        /// takes 128 / 8 = 16 bytes, so the buffer is 128 * 16 = 2048 bytes. All bytes are zero, so
        /// every pixel uses palette index 0, which is dark grey.
        /// </summary>
        public static BitmapSource GreyColourBitMap()
        {
            int iStrideWidth = 128;
            int iWidth = iStrideWidth;
            int iHeight = iStrideWidth;
            int iStride = iStrideWidth / 8;
            byte[] pixels = new byte[iHeight * iStride];

            List<Color> listColor = new List<Color>();

            //Color
            listColor.Add(Colors.DarkGray);
            BitmapPalette myPalette = new BitmapPalette(listColor);

            //make BitmapSource
            return BitmapSource.Create(iStrideWidth, iHeight, 96, 96, PixelFormats.Indexed1, myPalette, pixels, iStride);
        }
        /// <summary>
        /// Reads the three device multimedia privileges into the visibility fields and applies
        /// Upload and Edit at once. isRemove is only stored here; it is applied when edit mode ends
        /// on the advertisement tab.
        /// </summary>
        protected void LoadUserRoles()
        {
            isUpload = AppLib.IngressLib.UserPrivilege.Device.UploadTerminalMultimedia ? Visibility.Visible : Visibility.Hidden;
            isRemove = AppLib.IngressLib.UserPrivilege.Device.DeleteTerminalMultimedia ? Visibility.Visible : Visibility.Hidden;
            isEdit = AppLib.IngressLib.UserPrivilege.Device.UpdateTerminalMultimedia ? Visibility.Visible : Visibility.Hidden;

            btnUpload.Visibility = isUpload;
            btnEdit.Visibility = isEdit;
        }

        /// <summary>
        /// Switches the buttons between edit and view mode for the current tab; on any tab index
        /// other than 0 or 1 it changes nothing. When leaving edit mode on the theme tab, Edit and
        /// Remove are not touched. On the advertisement tab, Edit is hidden while editing and
        /// Remove follows the privilege afterwards.
        /// </summary>
        protected void EnabledController(bool isEnabled)
        {
            if (tabUC.SelectedIndex == 0)
            {
                if (isEnabled)
                {
                    btnApply.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    btnUpload.Visibility = Visibility.Hidden;
                    btnRemoveFromDevice.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnApply.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Hidden;
                    btnUpload.Visibility = isUpload;
                }
            }
            else if (tabUC.SelectedIndex == 1)
            {
                if (isEnabled)
                {
                    btnEdit.Visibility = Visibility.Hidden;
                    btnApply.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    btnUpload.Visibility = Visibility.Hidden;
                    btnRemoveFromDevice.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnEdit.Visibility = Visibility.Visible;
                    btnApply.Visibility = Visibility.Hidden;
                    btnCancel.Visibility = Visibility.Hidden;
                    btnUpload.Visibility = isUpload;
                    btnRemoveFromDevice.Visibility = isRemove;
                }
            }

        }

        /// <summary>
        /// Writes one slot's Content to the theme table when sType is "thumbnail", otherwise to the
        /// advertisement table, matching on both ImageId and SQT. Only the Content column is
        /// changed. After each write it flips the edit state and buttons; ApplyChanges sets the
        /// final state to not-editing once all saves are done. Failures are logged, and the caller
        /// carries on with the next record.
        /// </summary>
        private void UpdateMultimediaRecord(string sType, int iSQT, int iRecordId, string sContent, string sRecordName)
        {
            try
            {
                string sTableName = string.Empty;
                if (sType.Equals("thumbnail"))
                {
                    sTableName = "pic_multimedia_theme";
                }
                else
                {
                    sTableName = "pic_multimedia_advertisement";
                }
                // Doubles each single quote, as the quoted SQL string literal requires.
                string sSafeContent = (sContent ?? string.Empty).Replace("'", "''");
                // For content ab'c, id 3 and SQT 1 on the theme table this sends: UPDATE
                // pic_multimedia_theme SET Content = 'ab''c' WHERE ImageId = 3 AND SQT = 1.
                clsCommon.SQLUpdateCommand("UPDATE " + sTableName + " SET Content = '" + sSafeContent + "' WHERE ImageId = " + iRecordId.ToString() + " AND SQT = " + iSQT.ToString());
                barProgress.Visibility = Visibility.Hidden;
                if (bIsEditState)
                {
                    EnabledController(false);
                    bIsEditState = false;
                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                }
                else
                {
                    EnabledController(true);
                    bIsEditState = true;
                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Event_UpdateMultimediaRecord", "Error occurred while updating multimedia record in database", ex.ToString());
            }
        }

        /// <summary>
        /// Copies the file's image into a new Bitmap, so the bitmap opened from the file can be
        /// disposed and release the file while the copy stays usable.
        /// </summary>
        private System.Drawing.Bitmap LoadBitmap(string sFileName)
        {
            using (System.Drawing.Bitmap bmpSource = new System.Drawing.Bitmap(sFileName))
            {
                return new System.Drawing.Bitmap(bmpSource);
            }
        }

        /// <summary>
        /// Lets the user pick a picture and places it in the gallery slot chosen earlier through
        /// iFileId or iImageId. The file is always re-encoded to a temporary JPEG. For LCD sizes
        /// the original must be under 33000 bytes and the JPEG bytes are stored; for other sizes
        /// the limit is 110000 bytes and the original file bytes are stored unchanged. The list for
        /// the current tab and radio is then replaced through AddNewRequest and rebound. Cancelling
        /// the dialog does nothing, and any exception is swallowed.
        /// </summary>
        private void SelectImageFile()
        {
            try
            {
                OpenFileDialog dlgOpen = new OpenFileDialog();
                dlgOpen.Filter = "Image Files (*.jpg;*.jpeg;*.png;*.bmp)|*.jpg;*.jpeg;*.png;*.bmp";
                if (dlgOpen.ShowDialog() == true)
                {
                    sImageName = Path.GetFileNameWithoutExtension(dlgOpen.FileName);
                    sFilter = dlgOpen.Filter.ToString();
                    FileInfo fileInfo = new FileInfo(dlgOpen.FileName);
                    long lFileSize = fileInfo.Length;
                    // JPEG quality passed to SaveJpeg, on the 0 to 100 scale used by the GDI+
                    // quality encoder parameter.
                    long lQuality = 80;
                    // A relative path, so the temporary file is created in the process's current
                    // working directory.
                    string sTempPath = "temp_image.jpg";
                    itemImage = LoadBitmap(dlgOpen.FileName);
                    SaveJpeg(itemImage, sTempPath, lQuality);
                    if (IsLCDScreenChecked)
                    {
                        // The limit is tested against the original file's length, not the size of
                        // the re-encoded JPEG that is then read.
                        if (lFileSize < 33000)
                        {
                            using (Stream stream = File.Open(sTempPath, FileMode.Open))
                            {
                                using (BinaryReader reader = new BinaryReader(stream))
                                {
                                    byte[] bytes = reader.ReadBytes((int)stream.Length);
                                    arrImageList = bytes;
                                    IsNew = true;
                                }
                            }
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Validation_Image_Size_LCD"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                    else
                    {
                        // The non-LCD path reads the picked file itself through the dialog, so the
                        // temporary JPEG written above is only removed here.
                        if (lFileSize < 110000)
                        {
                            using (Stream stream = dlgOpen.OpenFile())
                            {
                                using (BinaryReader reader = new BinaryReader(stream))
                                {
                                    byte[] bytes = reader.ReadBytes((int)stream.Length);
                                    arrImageList = bytes;
                                    IsNew = true;
                                }
                            }
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Validation_Image_Size_Other"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                    if (tabUC.SelectedIndex == 0)
                    {
                        List<cls_Canvas_Entity> liThemeList = new List<cls_Canvas_Entity>();
                        if (rLcdTheme.IsChecked == true)
                        {
                            // Passing IsNew, which the file read above sets to true, makes
                            // AddNewRequest replace a slot; ?? keeps the old list if that call
                            // fails.
                            liThemeList = AddNewRequest(liCanvasEntityLCD, IsNew, true, 1) ?? liCanvasEntityLCD;
                            liCanvasEntityLCD = liThemeList;
                        }
                        else if (r8InchTheme.IsChecked == true)
                        {
                            liThemeList = AddNewRequest(liCanvasEntity8Inch, IsNew, true, 2) ?? liCanvasEntity8Inch;
                            liCanvasEntity8Inch = liThemeList;
                        }
                        lbImageGallery.DataContext = liThemeList;
                    }
                    else
                    {
                        List<cls_Canvas_Entity> liAdvList = new List<cls_Canvas_Entity>();
                        if (rLcdAdvertisement.IsChecked == true)
                        {
                            liAdvList = AddNewRequest(liCanvasEntityAdvLCD, IsNew, false, 1) ?? liCanvasEntityAdvLCD;
                            liCanvasEntityAdvLCD = liAdvList;
                        }
                        else if (r8InchAdvertAdvertisement.IsChecked == true)
                        {
                            liAdvList = AddNewRequest(liCanvasEntityAdv8Inch, IsNew, false, 2) ?? liCanvasEntityAdv8Inch;
                            liCanvasEntityAdv8Inch = liAdvList;
                        }
                        else if (r320x232.IsChecked == true)
                        {
                            // Types 3 and 4 for the two small advertisement sizes both take
                            // AddNewRequest's non-1 branch, giving 105 x 140 cells.
                            liAdvList = AddNewRequest(liCanvasEntityAdv320x, IsNew, false, 3) ?? liCanvasEntityAdv320x;
                            liCanvasEntityAdv320x = liAdvList;
                        }
                        else if (r400x218.IsChecked == true)
                        {
                            liAdvList = AddNewRequest(liCanvasEntityAdv400x, IsNew, false, 4) ?? liCanvasEntityAdv400x;
                            liCanvasEntityAdv400x = liAdvList;
                        }
                        // Rebinding to the new list object is what makes the ListBox show the
                        // replaced slot.
                        lbAdvImageGallery.DataContext = liAdvList;
                    }
                    // Only reached after a successful replace; the early size-check returns leave
                    // the temporary file in place until the next SaveJpeg deletes it.
                    File.Delete(sTempPath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Looks through the installed GDI+ encoders for one whose MIME type matches, for example
        /// "image/jpeg".
        /// </summary>
        private System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(string sMimeType)
        {
            System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            for (int j = 0; j <= encoders.Length; j++)
            {
                if (encoders[j].MimeType == sMimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Saves the image as JPEG at the given quality through a single Quality encoder parameter.
        /// Any existing file at the path is removed first. Exceptions are swallowed, so if saving
        /// fails the caller's later read of the file throws instead.
        /// </summary>
        private void SaveJpeg(System.Drawing.Image img, string sPath, long lQuality)
        {
            try
            {
                System.Drawing.Imaging.EncoderParameters encoderParams = new System.Drawing.Imaging.EncoderParameters(1);
                encoderParams.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, lQuality);
                System.Drawing.Imaging.ImageCodecInfo jpegCodec = GetEncoderInfo("image/jpeg");
                File.Delete(sPath);
                img.Save(sPath, jpegCodec, encoderParams);
            }
            catch { }
        }

        /// <summary>
        /// Writes Base64 content to a file next to the running assembly, named sFileName plus
        /// ".png" when isFormat is true or ".jpg" otherwise. FileMode.Create overwrites an existing
        /// file of that name. Returns the full path, so "ImageId0" with isFormat true gives the
        /// assembly folder plus "\ImageId0.png".
        /// </summary>
        private string CreateFile(string sFileName, string sBase64, bool isFormat)
        {
            string sDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string sExtension = ".jpg";
            if (isFormat)
            {
                sExtension = ".png";
            }
            FileStream fileStream = new FileStream(sDirectory + "\\" + sFileName + sExtension, FileMode.Create);
            byte[] bytes = Convert.FromBase64String(sBase64);
            fileStream.Write(bytes, 0, bytes.Length);
            string sCreatedName = fileStream.Name;
            fileStream.Close();
            fileStream = null;
            return sCreatedName;
        }

        /// <summary>
        /// Saves every entry of one list through UpdateMultimediaRecord, placeholders included. A
        /// null list throws here and stops ApplyChanges before the later lists are saved.
        /// </summary>
        private void SaveImageRecords(List<cls_Canvas_Entity> liCanvasEntity, string sType, int iSQT)
        {
            foreach (cls_Canvas_Entity item in liCanvasEntity)
            {
                int iRecordId = item.FileId;
                string sContent = item.Content;
                string sRecordName = item.ImageName;
                UpdateMultimediaRecord(sType, iSQT, iRecordId, sContent, sRecordName);
            }
        }

        /// <summary>
        /// Saves all six galleries in a fixed order, then reloads from the database and leaves edit
        /// mode. Themes use SQT 1 and 2, and advertisements SQT 1 to 4, matching the iSQT values
        /// used when the lists were loaded. Exceptions are logged and skip the reload and the mode
        /// change.
        /// </summary>
        public void ApplyChanges()
        {
            try
            {
                List<cls_Canvas_Entity> liSQT1 = liCanvasEntityLCD;
                List<cls_Canvas_Entity> liSQT2 = liCanvasEntity8Inch;
                List<cls_Canvas_Entity> liSQT3 = liCanvasEntityAdvLCD;
                List<cls_Canvas_Entity> liSQT4 = liCanvasEntityAdv8Inch;

                SaveImageRecords(liSQT1, "thumbnail", 1);
                SaveImageRecords(liSQT2, "thumbnail", 2);
                SaveImageRecords(liSQT3, "thumbnail_multimedia", 1);
                SaveImageRecords(liSQT4, "thumbnail_multimedia", 2);
                SaveImageRecords(liCanvasEntityAdv320x, "thumbnail_multimedia", 3);
                SaveImageRecords(liCanvasEntityAdv400x, "thumbnail_multimedia", 4);

                // Reloading rebuilds every list from the database, so unsaved picks and check
                // marks are dropped.
                ShowPanel();

                EnabledController(false);
                bIsEditState = false;      
                
                AppLib.IngressLib.SystemSettings.IsEditState = false;

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Event_ApplyChanges", "Error occurred while modifying Multimedia & Saving changes in database", ex.ToString());

            }
        }

        /// <summary>
        /// Exports the checked pictures of the current tab to files and opens wUploadMultimedia
        /// with them. On the theme tab each file is named after the entry's ImageName. On the
        /// advertisement tab names come from the position in the gallery, and both a JPG and a PNG
        /// copy are written. If nothing is checked, a "select from list" message is shown instead.
        /// Exceptions are logged.
        /// </summary>
        private void Image_Click(object sender, RoutedEventArgs e)
        {

            try
            {

                // Both tables are emptied first, so rows from an earlier click are never sent
                // again.
                dtNewItem.Rows.Clear();
                dtCurrentList.Rows.Clear();
                string chkText = string.Empty;
                string formatText = string.Empty;
                if (tabUC.SelectedIndex == 0)
                {
                    bool isThemeNew = true;
                    bool isContentDelete = false;
                    // Every item is visited, but only checked ones produce a file and a row;
                    // isThemeNew stays true when none is checked.
                    foreach (cls_Canvas_Entity snap in lbImageGallery.Items)
                    {
                        sImagePath = snap.ImageName;
                        isContentDelete = snap.isCheck;
                        chkText = sImagePath + ",ImageId";
                        sImageSQTBytes = snap.Content;
                        if (isContentDelete)
                        {
                            sImagePath = CreateFile(sImagePath, sImageSQTBytes, false);
                            dtNewItem.Rows.Add(new object[] { sImagePath, chkText });
                            isThemeNew = false;
                        }
                    }
                    if (!isThemeNew)
                    {
                        // The three flags tell wUploadMultimedia which case it is handling; the
                        // theme case passes no second table.
                        wUploadMultimedia win = new wUploadMultimedia(true, false, false, dtNewItem, null);
                        win.ShowDialog();
                    }
                    else
                    {
                        MainWindow.ShowMessageBox((clsFuncs.PopulateMultilangual("Validation_Please_Select_from_List")),AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                else
                {
                    // Position-based naming: the first item becomes "ImageId0", the second
                    // "ImageId1", and so on, whether or not it is checked.
                    bool isNew = true;
                    bool isContentDelete = false;
                    int row = 0;
                    int iCounter = 1;
                    foreach (cls_Canvas_Entity snap in lbAdvImageGallery.Items)
                    {
                        sImagePath = "ImageId" + row;
                        sFormat = "ImageId" + row;
                        isContentDelete = snap.isCheck;
                        chkText = sImagePath + ",ImageId";
                        formatText = sFormat + ",ImageId";
                        sImageSQTBytes = snap.Content;
                        sLastImageName = snap.ImageName;
                        row++;
                        if (isContentDelete)
                        {
                            sImagePath = CreateFile(sImagePath, sImageSQTBytes, false);
                            // The PNG copy goes to dtCurrentList with a matching
                            // "ImageId<n>,ImageId" text, while the JPG copy goes to dtNewItem.
                            sFormat = CreateFile(sFormat, sImageSQTBytes, true);
                            dtNewItem.Rows.Add(new object[] { sImagePath, chkText });
                            dtCurrentList.Rows.Add(new object[] { sFormat, formatText });
                            isNew = false;
                            iCounter++;
                        }
                    }

                    // Looks only at the last item in the gallery; if that slot is still a
                    // "Menu_Empty" placeholder, nothing is sent, even when other items are
                    // checked.
                    if (sLastImageName.Equals("Menu_Empty"))
                    {
                        MainWindow.ShowMessageBox((clsFuncs.PopulateMultilangual("Validation_Please_Select_from_List")), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    // The same handler serves two buttons, and the sender must be a Button;
                    // btnUpload opens the window in upload mode, anything else in the third mode.
                    if (((Button)sender).Name == "btnUpload")
                    {
                        if (!isNew)
                        {
                            wUploadMultimedia win = new wUploadMultimedia(false, true, false, dtNewItem, dtCurrentList);
                            win.ShowDialog();
                        }
                        else
                        {
                            MainWindow.ShowMessageBox((clsFuncs.PopulateMultilangual("Validation_Please_Select_from_List")),AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                    else
                    {
                        if (!isNew)
                        {
                            // iCounter starts at 1 and rises once per checked item, so nine or
                            // more checked pictures add the extra PublishOnCI row, for example 9
                            // checked gives 10.
                            if (iCounter >= 10)
                            {
                                dtNewItem.Rows.Add(new object[] { "", clsCulture.Tables.PublishOnCI });
                            }
                            foreach(DataRow row1 in dtCurrentList.Rows)
                            {
                                Console.WriteLine("FormatTable" + row1["FormatTable"].ToString());
                            }
                            wUploadMultimedia win = new wUploadMultimedia(false, false, true, dtNewItem, dtCurrentList);
                            win.ShowDialog();
                        }
                        else
                        {
                            MainWindow.ShowMessageBox((clsFuncs.PopulateMultilangual("Validation_Please_Select_from_List")), AppLib.IngressLib.SystemSettings.SoftwareName,MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                }


            }
            catch (Exception ex)
            {

                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Event_btnUpload_Click_TabUC0_1", "Error occurred while uploading image", ex.ToString());
            }
        }

        /// <summary>
        /// In edit mode, a mouse press on the advertisement gallery opens the file picker when the
        /// last selected entry is a placeholder. With no selection the name stays empty and nothing
        /// happens.
        /// </summary>
        private void lbAdvImageGallery_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (bIsEditState)
            {
                string imageName = string.Empty;
                foreach (cls_Canvas_Entity item in lbAdvImageGallery.SelectedItems)
                {
                    imageName = item.ImageName;
                }
                if (imageName.Equals("Menu_Empty"))
                {
                    SelectImageFile();
                }
                
            }
        }

        /// <summary>
        /// Toggles edit mode and its buttons, keeping SystemSettings.IsEditState equal to
        /// bIsEditState.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (bIsEditState)
            {
                EnabledController(false);
                bIsEditState = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                bIsEditState = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }

        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            cancel_Changes();
        }

        /// <summary>
        /// Drops unsaved changes by reloading every gallery from the database, then leaves edit
        /// mode.
        /// </summary>
        public void cancel_Changes()
        {
            ShowPanel();

            EnabledController(false);
            bIsEditState = false;      
            
            AppLib.IngressLib.SystemSettings.IsEditState = false;
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
        }

        /// <summary>
        /// Does nothing while MainWindow reports a server configuration change. ApplyChanges runs
        /// synchronously on the UI thread, so the wait cursor stays until every record is saved and
        /// the reload has started.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            Cursor = Cursors.Wait;
            ApplyChanges();
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Updates buttons and the size flags when the tab changes. SelectionChanged is a routed
        /// event, so selection changes in the child ListBoxes also reach this handler. In edit
        /// mode, Upload and Remove are hidden, and only the LCD and 8 inch radios update
        /// IsLCDScreenChecked and iSetVisible. Outside edit mode, privileges decide the buttons and
        /// all four advertisement sizes are handled. Errors are swallowed.
        /// </summary>
        private void TabUC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            try
            {
                if (bIsEditState == true)
                {
                    btnUpload.Visibility = Visibility.Hidden;
                    btnRemoveFromDevice.Visibility = Visibility.Hidden;
                    if (tabUC.SelectedIndex == 0)
                    {
                        if (rLcdTheme.IsChecked == true)
                        {
                            IsLCDScreenChecked = true;
                            iSetVisible = 1;
                        }
                        else if (r8InchTheme.IsChecked == true)
                        {
                            IsLCDScreenChecked = false;
                            iSetVisible = 2;
                        }
                    }
                    else
                    {
                        btnEdit.Visibility = Visibility.Hidden;
                        btnApply.Visibility = Visibility.Visible;
                        btnCancel.Visibility = Visibility.Visible;
                        IsInEditMode = true;
                        if (rLcdAdvertisement.IsChecked == true)
                        {
                            IsLCDScreenChecked = true;
                            iSetVisible = 1;
                        }
                        else if (r8InchAdvertAdvertisement.IsChecked == true)
                        {
                            IsLCDScreenChecked = false;
                            iSetVisible = 2;
                        }
                    }
                }
                else
                {
                    // Stops while the button field is still null, as it is before
                    // InitializeComponent has assigned it.
                    if (btnRemoveFromDevice == null)
                    {
                        return;
                    }
                    // On the theme tab Remove stays hidden, and outside edit mode the radio test
                    // falls back to the 8 inch flags whenever LCD is not checked.
                    btnUpload.Visibility = isUpload;
                    if (tabUC.SelectedIndex == 0)
                    {
                        btnRemoveFromDevice.Visibility = Visibility.Hidden;
                        if (rLcdTheme.IsChecked == true)
                        {
                            IsLCDScreenChecked = true;
                            iSetVisible = 1;
                        }
                        else
                        {
                            IsLCDScreenChecked = false;
                            iSetVisible = 2;
                        }
                    }
                    else
                    {
                        btnRemoveFromDevice.Visibility = isRemove;
                        btnEdit.Visibility = isEdit;
                        if (rLcdAdvertisement.IsChecked == true)
                        {
                            IsLCDScreenChecked = true;
                            iSetVisible = 1;
                        }
                        else if (r8InchAdvertAdvertisement.IsChecked == true)
                        {
                            IsLCDScreenChecked = false;
                            iSetVisible = 2;
                        }
                        else if (r320x232.IsChecked == true)
                        {
                            IsLCDScreenChecked = false;
                            iSetVisible = 3;
                        }
                        else if (r400x218.IsChecked == true)
                        {
                            IsLCDScreenChecked = false;
                            iSetVisible = 4;
                        }
                        btnApply.Visibility = Visibility.Hidden;
                        btnCancel.Visibility = Visibility.Hidden;
                        IsInEditMode = true;
                    }
                }
            }
            catch
            {
            }
        }

        private void lbImageGallery_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {   
        }

        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Restores the Select All checkbox of the current tab from the flag remembered for the
        /// size in iSetVisible; codes outside 1 to 4 leave it unchanged.
        /// </summary>
        private void rbButtonValidation()
        {
             
            if (tabTheme.IsSelected)
            {
                if (iSetVisible == 1)
                {
                    chkThemeAll.IsChecked = isLCDThemeAllChecked;
                }
                else if (iSetVisible == 2)
                {
                    chkThemeAll.IsChecked = is8InchThemeAllChecked;
                }
            }
            else
            {
                if (iSetVisible == 1)
                {
                    chkAdvAll.IsChecked = IsLCDAdvAll;
                }
                else if (iSetVisible == 2)
                {
                    chkAdvAll.IsChecked = is8inchAdvAll;
                }
                else if (iSetVisible == 3)
                {
                    chkAdvAll.IsChecked = is320xAdvAll;
                }
                else if (iSetVisible == 4)
                {
                    chkAdvAll.IsChecked = is400xAdvAll;
                }
            }
        }

        /// <summary>
        /// Handles all six size radio buttons: it sets the size flags from the button's name for
        /// the current tab, then restores that size's Select All state and rebinds the gallery. Any
        /// exception, such as a sender that is not a RadioButton, is swallowed.
        /// </summary>
        private void ScreenSizeSelection_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RadioButton rbName = sender as RadioButton;
                if (tabTheme.IsSelected)
                {
                    if (rbName.Name.Equals("rLcdTheme"))
                    {
                        IsLCDScreenChecked = true;
                        iSetVisible = 1;
                    }
                    else if (rbName.Name.Equals("r8InchTheme"))
                    {
                        IsLCDScreenChecked = false;
                        iSetVisible = 2;
                    }
                }
                else
                {
                    if (rbName.Name.Equals("rLcdAdvertisement"))
                    {
                        IsLCDScreenChecked = true;
                        iSetVisible = 1;
                    }
                    else if (rbName.Name.Equals("r8InchAdvertAdvertisement"))
                    {
                        IsLCDScreenChecked = false;
                        iSetVisible = 2;
                    }
                    else if (rbName.Name.Equals("r320x232"))
                    {
                        IsLCDScreenChecked = false;
                        iSetVisible = 3;
                    }
                    else if (rbName.Name.Equals("r400x218"))
                    {
                        IsLCDScreenChecked = false;
                        iSetVisible = 4;
                    }
                }
                // Must run after iSetVisible is set above, because it reads the flag for the newly
                // chosen size.
                rbButtonValidation();
                DynamicallyFillImageGallery();
            }
            catch
            { }
        }

        /// <summary>
        /// A left double click in edit mode records which slot will be replaced and opens the file
        /// picker. When several items are selected, the last one wins.
        /// </summary>
        private void Image_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
            {
                if (bIsEditState)
                {
                    if (tabTheme.IsSelected)
                    {
                        int iSelectedFileId = 0;
                        int iSelectedFileIdName = 0;
                        foreach (cls_Canvas_Entity item in lbImageGallery.SelectedItems)
                        {
                            iSelectedFileId = item.FileId;
                            iSelectedFileIdName = item.FileIdName;
                        }
                        // FileIdName is used as a 1-based row position in dtThemes, so FileIdName
                        // 3 reads the name from row index 2.
                        sImageAllName = dtThemes.Rows[iSelectedFileIdName - 1]["ImageName"].ToString();
                        iFileId = iSelectedFileId;
                    }
                    else
                    {
                        int iSelectedImageId = 0;
                        foreach (cls_Canvas_Entity item in lbAdvImageGallery.SelectedItems)
                        {
                            iSelectedImageId = item.FileId;
                        }
                        // Only the advertisement slot id is stored; the displayed name for
                        // advertisements is built later by AddNewRequest.
                        iImageId = iSelectedImageId;
                    }
                    SelectImageFile();
                }
            }
        }

        /// <summary>
        /// After an item is checked, counts the checked items in the current gallery. When every
        /// item is checked, it sets the remembered flag for the current size and ticks Select All.
        /// With some items still unchecked, nothing changes.
        /// </summary>
        private void MultimediaImage_ChkBoxChecked(object sender, RoutedEventArgs e)
        {
            CheckBox chkList = (sender as CheckBox);
            if (tabUC.SelectedIndex == 0)
            {
                int iStatus = 0;
                foreach (cls_Canvas_Entity selectedItem in lbImageGallery.Items)
                {
                    if (selectedItem.isCheck)
                    {
                        iStatus = iStatus + 1;
                    }
                }
                if (iStatus == lbImageGallery.Items.Count)
                {
                    if (iSetVisible == 1)
                    {
                        isLCDThemeAllChecked = true;
                    }
                    else if (iSetVisible == 2)
                    {
                        is8InchThemeAllChecked = true;
                    }
                    chkThemeAll.IsChecked = true;
                }
            }
            else
            {
                int iStatus = 0;
                foreach (cls_Canvas_Entity selectedItem in lbAdvImageGallery.Items)
                {
                    if (selectedItem.isCheck)
                    {
                        iStatus = iStatus + 1;
                    }
                }
                if (iStatus == lbAdvImageGallery.Items.Count)
                {
                    if (iSetVisible == 1)
                    {
                        IsLCDAdvAll = true;
                    }
                    else if (iSetVisible == 2)
                    {
                        is8inchAdvAll = true;
                    }
                    else if (iSetVisible == 3)
                    {
                        is320xAdvAll = true;
                    }
                    else if(iSetVisible == 4)
                    {
                        is400xAdvAll = true;
                    }
                    chkAdvAll.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// After an item is unchecked, the first unchecked item found clears Select All and the
        /// remembered flag for the current size, and the loop stops there.
        /// </summary>
        private void MultimediaImage_ChkBoxUnchecked(object sender, RoutedEventArgs e)
        {
            CheckBox chkList = (sender as CheckBox);
            if (tabUC.SelectedIndex == 0)
            {
                foreach (cls_Canvas_Entity selectedItem in lbImageGallery.Items)
                {
                    if (selectedItem.isCheck == false)
                    {
                        chkThemeAll.IsChecked = false;
                        if (iSetVisible == 1)
                        {
                            isLCDThemeAllChecked = false;
                        }
                        else if (iSetVisible == 2)
                        {
                            is8InchThemeAllChecked = false;
                        }
                        return;
                    }
                }
            }
            else
            {
                foreach (cls_Canvas_Entity selectedItem in lbAdvImageGallery.Items)
                {
                    if (selectedItem.isCheck == false)
                    {
                        chkAdvAll.IsChecked = false;
                        if (iSetVisible == 1)
                        {
                            IsLCDAdvAll = false;
                        }
                        else if (iSetVisible == 2)
                        {
                            is8inchAdvAll = false;
                    }
                        else if (iSetVisible == 3)
                        {
                            is320xAdvAll = false;
                        }
                        else if (iSetVisible == 4)
                        {
                            is400xAdvAll = false;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Handles an image button in edit mode: its Content is read as a number that selects the
        /// slot to replace, then the file picker opens. On the theme tab the number is also a
        /// 0-based index into that size's theme rows, so Content "1" takes the name from the second
        /// matching row. Errors are logged.
        /// </summary>
        private void Btn_Image_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btnImage = (Button)sender;
                if (bIsEditState)
                {
                    if (tabTheme.IsSelected)
                    {
                        DataRow[] imageRow = null;
                        // Reading .Value assumes the radio's IsChecked is not null; the 8 inch
                        // rows are used whenever LCD is not checked.
                        if (rLcdTheme.IsChecked.Value)
                        {
                              imageRow = dtThemes.Select("SQT = 1");
                        }
                        else
                        {
                            imageRow = dtThemes.Select("SQT = 2");
                        }
                        int iRow = 0;
                        iRow = clsCommon.ToInt(btnImage.Content.ToString());
                        iFileId = iRow;
                        sImageAllName = imageRow[iRow]["ImageName"].ToString();
                    }
                    else
                    {
                        int iRow = 0;
                        iRow = clsCommon.ToInt(btnImage.Content.ToString());
                        iImageId = iRow;
                    }
                    SelectImageFile();
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Event_Image_Click_TabUC1_Theme_Advertisement", "Error occurred while selecting images from gallery", ex.ToString());
            }
        }

        /// <summary>
        /// The hand cursor appears only in edit mode, showing that a click will replace the
        /// picture; MouseLeave restores the arrow in every mode.
        /// </summary>
        private void btnImage_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (bIsEditState == true)
                {
                     this.Cursor = Cursors.Hand;
                }
            }
            catch { }
        }

        private void btnImage_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Arrow;
            }
            catch { }
        }

        /// <summary>
        /// Applies the theme Select All checkbox to every entry of the list for the checked theme
        /// size and remembers that state for the size. isCheck is changed on the entities directly,
        /// so the ListBox is refreshed to show it. A null list throws and is swallowed.
        /// </summary>
        private void chkAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool isChecked = true;
                if (chkThemeAll.IsChecked == true)
                    isChecked = true;
                else
                    isChecked = false;
                if (rLcdTheme.IsChecked == true)
                {
                    foreach (cls_Canvas_Entity selectedItem in liCanvasEntityLCD)
                    {
                        selectedItem.isCheck = isChecked;
                        lbImageGallery.Items.Refresh();
                    }
                    isLCDThemeAllChecked = isChecked;
                }
                else if (r8InchTheme.IsChecked == true)
                {
                    foreach (cls_Canvas_Entity selectedItem in liCanvasEntity8Inch)
                    {
                        selectedItem.isCheck = isChecked;
                        lbImageGallery.Items.Refresh();
                    }
                    is8InchThemeAllChecked = isChecked;
                }
            }
            catch { }
        }

        /// <summary>
        /// Same as chkAll_Click for the four advertisement sizes and chkAdvAll.
        /// </summary>
        private void chkAdvAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool isChecked = true;
                if (chkAdvAll.IsChecked == true)
                    isChecked = true;
                else
                    isChecked = false;
                if (rLcdAdvertisement.IsChecked == true)
                {
                    foreach (cls_Canvas_Entity selectedItem in liCanvasEntityAdvLCD)
                    {
                        selectedItem.isCheck = isChecked;
                        lbAdvImageGallery.Items.Refresh();
                    }
                    IsLCDAdvAll = isChecked;
                }
                else if (r8InchAdvertAdvertisement.IsChecked == true)
                {
                    foreach (cls_Canvas_Entity selectedItem in liCanvasEntityAdv8Inch)
                    {
                        selectedItem.isCheck = isChecked;
                        lbAdvImageGallery.Items.Refresh();
                    }
                    is8inchAdvAll = isChecked;
                }
                else if (r320x232.IsChecked == true)
                {
                    foreach (cls_Canvas_Entity selectedItem in liCanvasEntityAdv320x)
                    {
                        selectedItem.isCheck = isChecked;
                        lbAdvImageGallery.Items.Refresh();
                    }
                    is320xAdvAll = isChecked;
                }
                else if(r400x218.IsChecked == true)
                {
                    foreach (cls_Canvas_Entity selectedItem in liCanvasEntityAdv400x)
                    {
                        selectedItem.isCheck = isChecked;
                        lbAdvImageGallery.Items.Refresh();
                    }
                    is400xAdvAll = isChecked;
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs on the worker thread and only builds the grey placeholder lists; the completion
        /// handler replaces all six of them.
        /// </summary>
        private void bgwLoad_DoWork(object sender, DoWorkEventArgs e)
        {
            liCanvasEntityLCD = FillImageGallery("thumbnail", 1);
            liCanvasEntity8Inch = FillImageGallery("thumbnail", 2);
            liCanvasEntityAdvLCD = FillImageGallery("thumbnail_multimedia", 1);
            liCanvasEntityAdv8Inch = FillImageGallery("thumbnail_multimedia", 2);
            liCanvasEntityAdv320x = FillImageGallery("thumbnail_multimedia", 3);
            liCanvasEntityAdv400x = FillImageGallery("thumbnail_multimedia", 4);
        }

        /// <summary>
        /// Runs on the UI thread once the worker is done. It loads both tables, builds the real
        /// lists from them and binds the galleries. A failed build leaves that list null, which
        /// shows as an empty gallery.
        /// </summary>
        private void bgwLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The tables must be loaded before the attachment builders run, because those builders
            // filter dtThemes and dtAdvertisement.
            dtThemes = AppLib.Data.Function.GetAllMultimediaTheme();
            dtAdvertisement = AppLib.Data.Function.GetAllMultimediaAdvertisement();
            liCanvasEntityLCD = GetThemeAttachments(1);
            liCanvasEntity8Inch = GetThemeAttachments(2);
            liCanvasEntityAdvLCD = GetAdvAttachments(1);
            liCanvasEntityAdv8Inch = GetAdvAttachments(2);
            liCanvasEntityAdv320x = GetAdvAttachments(3);
            liCanvasEntityAdv400x = GetAdvAttachments(4);
            // The handler is already on the UI thread, so Invoke runs the rebinding at once.
            this.Dispatcher.Invoke(new Action(() => DynamicallyFillImageGallery()));
            this.Cursor = Cursors.Arrow;
        }
        #endregion
    }
}
