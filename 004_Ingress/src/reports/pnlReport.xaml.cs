/*
 * Shows an XtraReport in the docPreview control after adapting it to the current UI language.
 * LoadUI changes the font of every XRLabel according to SystemSettings.LanguageCode and assigns
 * the report to the preview. It then calls SetWatermark, which loads an image from the database
 * and uses GetImageViewMode to turn the stored display setting into a view mode. LoadUI also sets
 * the inner panel caption and the export defaults. The two event handlers turn off toolbar and
 * status-bar customization in the preview and swallow their own errors.
 */
using System;
using System.Drawing.Printing;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Bars;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Core.Native;
using FarsiLibrary.FX;
using System.Windows.Forms;
using System.Drawing;

namespace Ingress.reports 
{
    /// <summary>
    /// Interaction logic for pnlReport.xaml
    /// </summary>
    public partial class pnlReport : System.Windows.Controls.UserControl
    {
        public pnlReport()
        {
            try
            {
                // If InitializeComponent throws, the control still exists but docPreview may be
                // missing, so a later LoadUI call would end in its catch block and log the error.
                InitializeComponent();
            }
            catch
            {
            }
        }
        /// <summary>
        /// An empty ReportName leaves the current caption of MainWindow.layoutPanel_Inner
        /// unchanged.
        /// </summary>
        public void LoadUI(XtraReport report,string ReportName = "")
        {
            try
            {
                var labels = report.AllControls<XRLabel>();
                // The listed language codes shrink each label by one point, so a 10pt label is
                // drawn at 9pt in the chosen face; the Segoe UI fallback keeps the original size.
                if(SystemSettings.LanguageCode=="fa-IR" || SystemSettings.LanguageCode=="ar-IQ")
                {
                    foreach (var item in labels)
                    {
                        // Only the family and size change; the label's style and unit are carried
                        // over to the new Font.
                        var font= item.Font;
                        item.Font = new System.Drawing.Font("B Nazanin", font.Size -1, font.Style, font.Unit);
                    }
                }else if(SystemSettings.LanguageCode=="zh-CN" || SystemSettings.LanguageCode=="zh-Hans-CN" || SystemSettings.LanguageCode == "ru-RU")
                {
                    foreach (var item in labels)
                    {
                        var font = item.Font;
                        item.Font = new System.Drawing.Font("Brush Script MT", font.Size - 1, font.Style, font.Unit);
                    }
                }else if(SystemSettings.LanguageCode == "ku-IQ")
                {
                    foreach (var item in labels)
                    {
                        var font = item.Font;
                        item.Font = new System.Drawing.Font("Pakaman", font.Size - 1, font.Style, font.Unit);
                    }
                }else if(SystemSettings.LanguageCode == "tr-TR")
                {
                    foreach (var item in labels)
                    {
                        var font = item.Font;
                        item.Font = new System.Drawing.Font("Opal Vevo", font.Size - 1, font.Style, font.Unit);
                    }
                }
                else
                {
                    foreach (var item in labels)
                    {
                        var font = item.Font;
                        item.Font = new System.Drawing.Font("Segoe UI", font.Size, font.Style, font.Unit);
                    }
                }
                // The fonts are replaced before the report becomes the document source, so the
                // preview shows the changed labels.
                this.docPreview.DocumentSource = report;
                docPreview.ShowPageMargins = false;
                SetWatermark(report);
                if(ReportName != "")
                    MainWindow.layoutPanel_Inner.Caption = ReportName;


                // With UsingDefaultPath, saving from the preview goes to the user's Desktop
                // folder.
                report.ExportOptions.PrintPreview.DefaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                report.ExportOptions.PrintPreview.SaveMode = DevExpress.XtraPrinting.SaveMode.UsingDefaultPath;

                // Encoding.Unicode is UTF-16, so CSV and text exports keep non-Latin characters.
                report.ExportOptions.Csv.Encoding = Encoding.Unicode;
                report.ExportOptions.Text.Encoding = Encoding.Unicode;
                report.ExportOptions.Html.ExportMode = DevExpress.XtraPrinting.HtmlExportMode.SingleFilePageByPage;
                report.ExportOptions.Xls.TextExportMode = DevExpress.XtraPrinting.TextExportMode.Text;
                report.ExportOptions.Xlsx.TextExportMode = DevExpress.XtraPrinting.TextExportMode.Text;
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlReport.xaml.cs", "LoadUI", "12345600", ex.Message);
            }
        }
        /// <summary>
        /// Adds a database-stored image behind the report content; when no image comes back, the
        /// report's watermark is left as it was.
        /// </summary>
        protected void SetWatermark(XtraReport report)
        {
            try
            {
                string WatermarkDisplay = string.Empty;
                // WatermarkDisplay is passed by ref so the same call can also return the display
                // mode name that is read by GetImageViewMode.
                System.Drawing.Image image = clsFuncs.GetWatermarkImageFromDB_Image(ref WatermarkDisplay);
                if (image != null)
                {
                    DevExpress.XtraReports.UI.XRWatermark watermark = new DevExpress.XtraReports.UI.XRWatermark();
                    watermark.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    watermark.ImageViewMode = GetImageViewMode(WatermarkDisplay);
                    watermark.ImageTiling = false;
                    watermark.ShowBehind = true;
                    // ImageTransparency accepts 0 to 255, so 150 makes the image partly
                    // see-through behind the content.
                    watermark.ImageTransparency = 150;
                    watermark.Image = image;
                    // CopyFrom copies the built settings into the watermark the report already
                    // owns instead of replacing that object.
                    report.Watermark.CopyFrom(watermark);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("mnuReports.cs", "SetWatermark", "12345600", ex.Message);
            }
        }
        /// <summary>
        /// The names are matched exactly and case-sensitively, so "zoom", an empty string or an
        /// unknown name all give Clip.
        /// </summary>
        protected DevExpress.XtraPrinting.Drawing.ImageViewMode GetImageViewMode(string watermarkDisplay)
        {
            if (watermarkDisplay == "Clip")
                return DevExpress.XtraPrinting.Drawing.ImageViewMode.Clip;
            if (watermarkDisplay == "Stretch")
                return DevExpress.XtraPrinting.Drawing.ImageViewMode.Stretch;
            if (watermarkDisplay == "Zoom")
                return DevExpress.XtraPrinting.Drawing.ImageViewMode.Zoom;
            return DevExpress.XtraPrinting.Drawing.ImageViewMode.Clip;
        }

        /// <summary>
        /// Starts from the sender to find the first toolbar and status bar. Any exception is
        /// swallowed, and a failure on the toolbar step skips the status bar step.
        /// </summary>
        private void access_Render(object sender, RoutedEventArgs e)
        {
            try
            {
                ToolBarControl toolBar = LayoutHelper.FindElementByType<ToolBarControl>(sender as FrameworkElement);
                toolBar.ShowDragWidget = false;
                toolBar.AllowCustomizationMenu = false;
                toolBar.AllowQuickCustomization = false;

                StatusBarControl status = LayoutHelper.FindElementByType<StatusBarControl>(sender as FrameworkElement);
                status.AllowCustomizationMenu = false;
            }catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// Runs the same customization lock as access_Render when the preview has loaded, searching
        /// from the preview itself.
        /// </summary>
        private void docPreview_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ToolBarControl toolBar = LayoutHelper.FindElementByType<ToolBarControl>(sender as FrameworkElement);
                toolBar.ShowDragWidget = false;
                toolBar.AllowCustomizationMenu = false;
                toolBar.AllowQuickCustomization = false;

                StatusBarControl status = LayoutHelper.FindElementByType<StatusBarControl>(sender as FrameworkElement);
                status.AllowCustomizationMenu = false;
            }
            catch (Exception ex)
            {

            }
        }
    }
}
