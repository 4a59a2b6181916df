/*
 * A WPF window that shows one user's details beside a QR code of their card number and lets the
 * operator print it, email it as a PDF, or save it as a PNG. The caller fills the window through
 * LoadUI, which copies the details into currObj. The print and email paths build an empty
 * XtraReport whose BeforePrint handler adds the QR barcode and a two-column details table, both
 * read from currObj. So LoadUI must run before either button is used. The save path captures the
 * on-screen QRInfo element as a bitmap instead of using the report.
 */
using System;
using System.Net.Mail;
using System.Net.Mime;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraReports.UI;
using Microsoft.Win32;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winGenerateQR.xaml
    /// </summary>
    public partial class winGenerateQR : DXWindow
    {
        // Variable(s)
        private string fnameToSave = string.Empty;
        /// <summary>
        /// Read once in the constructor; it decides whether the employee ID or the user ID is
        /// shown, saved as the default file name and printed in the first table row.
        /// </summary>
        private bool usingEmployeeID = false;

        /// <summary>
        /// Plain carrier for the fields the window displays; LoadUI takes one in and copies it
        /// field by field into currObj.
        /// </summary>
        public class QRCodeObject
        {
            public string userid;
            public string employeeid;
            public string name;
            public string dept;
            public string email;
            public string phone;
            public string cardno;
            public string accessgroup;
        }

        /// <summary>
        /// The window's own copy of the displayed user, read later by the report builders and by
        /// SendEmail when they run.
        /// </summary>
        QRCodeObject currObj = new QRCodeObject();

        public winGenerateQR()
        {
            InitializeComponent();
            // Insert code required on object creation below this point.

            usingEmployeeID = AppLib.Data.Function.SystemUserIDModeIsEmployeeID();

            // Populate multilingual
            AppLib.lib.clsFuncs.PopulateMultilangual(this);
        }

        /// <summary>
        /// Copies each field into currObj rather than keeping the caller's instance, so changes the
        /// caller makes afterwards do not reach the report or the email. The on-screen QR code
        /// encodes only the card number, not the other details.
        /// </summary>
        public void LoadUI(QRCodeObject qrcode)
        {
            // Runs after the constructor's generic PopulateMultilangual(this), so the labels set
            // here replace whatever that pass put on the same controls.
            PopulateMultiLingual();

            currObj.userid = qrcode.userid;
            currObj.employeeid = qrcode.employeeid;
            currObj.name = qrcode.name;
            currObj.dept = qrcode.dept;
            currObj.email = qrcode.email;
            currObj.phone = qrcode.phone;
            currObj.cardno = qrcode.cardno;
            currObj.accessgroup = qrcode.accessgroup;

            // The same mode switch is repeated in CreateXRTable and btnSave_Click, so all three
            // show the same identifier.
            string idObj = usingEmployeeID ? currObj.employeeid : currObj.userid;

            txtUserID.Text = idObj;
            txtName.Text = currObj.name;
            txtDepartment.Text = currObj.dept;
            txtEmail.Text = currObj.email;
            txtPhone.Text = currObj.phone;
            txtCardNo.Text = currObj.cardno;
            txtAccessGroup.Text = currObj.accessgroup;
            QRCodeControl.EditValue = qrcode.cardno;

            // Send is left disabled when any of the host, service or sender setting is blank, or
            // when the user has no email address; otherwise its state from the XAML is kept.
            if (string.IsNullOrWhiteSpace(SystemSettings.SMTP_Host) || string.IsNullOrWhiteSpace(SystemSettings.SMTP_Service) || string.IsNullOrWhiteSpace(SystemSettings.SMTP_SenderEmail))
                btnSend.IsEnabled = false;

            if (string.IsNullOrWhiteSpace(currObj.email)) btnSend.IsEnabled = false;
        }

        public void PopulateMultiLingual()
        {
            // Only this label depends on the ID mode; the rest are fixed lookups by key.
            tblUserID.Text = usingEmployeeID ? clsFuncs.PopulateMultilangual("winGenerateQR_tblEmployeeID") : clsFuncs.PopulateMultilangual("winGenerateQR_tblUserID");
            tblName.Text = clsFuncs.PopulateMultilangual("winGenerateQR_tblName");
            tblDepartment.Text = clsFuncs.PopulateMultilangual("winGenerateQR_tblDepartment");
            tblEmail.Text = clsFuncs.PopulateMultilangual("winGenerateQR_tblEmail");
            tblPhone.Text = clsFuncs.PopulateMultilangual("winGenerateQR_tblPhone");
            tblCardNo.Text = clsFuncs.PopulateMultilangual("winGenerateQR_tblCardNo");
            tblAccessGroup.Text = clsFuncs.PopulateMultilangual("winGenerateQR_tblAccessGroup");
            btnPrint.Content = clsFuncs.PopulateMultilangual("winGenerateQR_btnPrint");
            btnSave.Content = clsFuncs.PopulateMultilangual("winGenerateQR_btnSave");
            btnSend.Content = clsFuncs.PopulateMultilangual("winGenerateQR_btnSend");
        }

        /// <summary>
        /// Exports the QR report to a PDF and mails it to the user's address, reporting the outcome
        /// in a message box.
        /// </summary>
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                btnSend.IsEnabled = false;
                fnameToSave = string.Empty;

                // The report starts empty; its contents are added by Report_BeforePrint when
                // ExportToPdf runs it.
                XtraReport report = new XtraReport();
                report.DisplayName = "QR Code";                

                report.BeforePrint += Report_BeforePrint;
                // The file goes to a temp folder under the current directory with a fixed name, so
                // each send overwrites the PDF written by the previous one.
                fnameToSave = Environment.CurrentDirectory + @"\temp\" + @report.DisplayName + @".pdf";

                report.ExportToPdf(fnameToSave);

                // SendEmail returns false only when the user has no email address; SMTP errors are
                // thrown and end up in the catch blocks below.
                if (SendEmail(fnameToSave))
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("UserResetPassword_emailSendSucceeded"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                else
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("UserResetPassword_emailSendFailed"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (IOException ex)
            {
                // IOException gets its own message key, separate from every other failure, which
                // falls through to the general handler.
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("UserResetPassword_emailSendError_file_write_failed_permission"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("UserResetPassword_emailSendError_file_write_failed_permission", "UserResetPassword", "btnSend_Click", ex.Message);
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("UserResetPassword_emailSendError"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("UserResetPassword_emailSendError", "UserResetPassword", "btnSend_Click", ex.Message);
            }
            finally
            {                
                // Runs on success, failure and exception alike, so the button is always enabled
                // again when the handler exits.
                btnSend.IsEnabled = true;
            }
        }

        /// <summary>
        /// Builds the same empty report as the send path and shows the print dialog; the content is
        /// added in Report_BeforePrint when printing starts.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                XtraReport report = new XtraReport();
                report.DisplayName = "QR Code";
                report.BeforePrint += Report_BeforePrint;
                using (ReportPrintTool printTool = new ReportPrintTool(report))
                {
                    printTool.PrintDialog();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("winGenerateQR_print_report_failed"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("winGenerateQR_print_report_failed", "winGenerateQR", "btnPrint_Click", ex.Message);
            }
        }

        /// <summary>
        /// Saves a PNG picture of the QRInfo element as it appears on screen, then offers to open
        /// the file.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = clsFuncs.PopulateMultilangual("Common_save_as");
                // PNG is the only filter offered, and the default file name is the user's ID or
                // employee ID, following the ID mode.
                saveFileDialog.Filter = "png files (*.png)|*.png";
                saveFileDialog.FileName = usingEmployeeID ? currObj.employeeid : currObj.userid;
                saveFileDialog.RestoreDirectory = true;

                if (saveFileDialog.ShowDialog() == true)
                {
                    string filename_to_save = saveFileDialog.FileName;
                    string extention = Path.GetExtension(saveFileDialog.SafeFileName);
                    // The default label shares the .png branch, so whatever extension the user
                    // types, PNG data is written.
                    switch (extention)
                    {
                        default:
                        case ".png":
                            SaveControl2img(QRInfo, filename_to_save);
                            break;
                    }

                    // Only Yes opens the file; No and Cancel both leave it closed. Process.Start
                    // opens it with the program associated with its extension.
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Common_open_saved_file"), SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Information) == MessageBoxResult.Yes)
                    {
                        System.Diagnostics.Process.Start(filename_to_save);
                    }
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("winGenerateQR_system_error"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                clsFuncs.WriteErrorLog("winGenerateQR_system_error", "frmDBDetails", "btnSave_Click", ex.Message);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Fills the report at print time: one detail band holding the QR barcode and the details
        /// table. Both read currObj, so they show whatever LoadUI last stored.
        /// </summary>
        private void Report_BeforePrint(object sender, PrintEventArgs e)
        {
            XRBarCode qrcode = CreateQRCodeBarCode(currObj.cardno);
            
            XRTable xrTable = CreateXRTable();

            XtraReport report = (XtraReport)sender;

            report.Bands.Add(new DetailBand());
            report.Bands[BandKind.Detail].Controls.Add(qrcode);
            report.Bands[BandKind.Detail].Controls.Add(xrTable);
        }

        /// <summary>
        /// Returns a 260 by 260 QR barcode placed at (2, 10) with its text hidden. Byte compaction
        /// encodes the card number as raw bytes; level Q error correction keeps it readable with
        /// part of the code damaged; AutoVersion picks the smallest QR size that fits the text.
        /// </summary>
        public XRBarCode CreateQRCodeBarCode(string BarCodeText)
        {
            XRBarCode bc = new XRBarCode();
            bc.Symbology = new QRCodeGenerator();
            bc.Text = BarCodeText;
            bc.Width = 260;
            bc.Height = 260;
            bc.LocationF = new DevExpress.Utils.PointFloat(2f, 10f);
            bc.AutoModule = true;
            ((QRCodeGenerator)bc.Symbology).CompactionMode = QRCodeCompactionMode.Byte;
            ((QRCodeGenerator)bc.Symbology).ErrorCorrectionLevel = QRCodeErrorCorrectionLevel.Q;
            ((QRCodeGenerator)bc.Symbology).Version = QRCodeVersion.AutoVersion;
            bc.ShowText = false;
            return bc;
        }

        /// <summary>
        /// Builds a 7-row, 2-column table: labels on the left, currObj values on the right, in the
        /// same order as the window's fields.
        /// </summary>
        public XRTable CreateXRTable()
        {
            int columnCount = 2;
            int rowCount = 7;

            float cellHeight = 30;
            string currLangCode = SystemSettings.LanguageCode;

            XRTable table = new XRTable();
            // BeginInit and EndInit wrap the row and cell building and sizing, so the table's
            // layout is applied once at EndInit.
            table.BeginInit();

            for (int i = 0; i < rowCount; i++)
            {
                XRTableRow row = new XRTableRow();
                row.HeightF = cellHeight;
                // Create cells
                for (int j = 0; j < columnCount; j++)
                {
                    XRTableCell cell = new XRTableCell();
                    row.Cells.Add(cell);
                }
                table.Rows.Add(row);
            }


            // The label column is 120 wide and the value column 240, which adds up to the table
            // width of 360 set below.
            float col0Width = 120;
            table.Rows[0].Cells[0].WidthF = col0Width;
            table.Rows[1].Cells[0].WidthF = col0Width;
            table.Rows[2].Cells[0].WidthF = col0Width;
            table.Rows[3].Cells[0].WidthF = col0Width;
            table.Rows[4].Cells[0].WidthF = col0Width;
            table.Rows[5].Cells[0].WidthF = col0Width;
            table.Rows[6].Cells[0].WidthF = col0Width;

            float col1Width = 240;
            table.Rows[0].Cells[1].WidthF = col1Width;
            table.Rows[1].Cells[1].WidthF = col1Width;
            table.Rows[2].Cells[1].WidthF = col1Width;
            table.Rows[3].Cells[1].WidthF = col1Width;
            table.Rows[4].Cells[1].WidthF = col1Width;
            table.Rows[5].Cells[1].WidthF = col1Width;
            table.Rows[6].Cells[1].WidthF = col1Width;

            table.Rows[0].Cells[0].Text = ((SystemUserIDMode)AppLib.Data.Function.checkSystemUserIDMode()) == SystemUserIDMode.EmployeeID ? clsFuncs.PopulateMultilangual(currLangCode, "winGenerateQR_tblUserID") : clsFuncs.PopulateMultilangual(currLangCode, "winGenerateQR_tblEmployeeID");
            table.Rows[1].Cells[0].Text = clsFuncs.PopulateMultilangual(currLangCode, "winGenerateQR_tblName");
            table.Rows[2].Cells[0].Text = clsFuncs.PopulateMultilangual(currLangCode, "winGenerateQR_tblDepartment");
            table.Rows[3].Cells[0].Text = clsFuncs.PopulateMultilangual(currLangCode, "winGenerateQR_tblEmail");
            table.Rows[4].Cells[0].Text = clsFuncs.PopulateMultilangual(currLangCode, "winGenerateQR_tblPhone");
            table.Rows[5].Cells[0].Text = clsFuncs.PopulateMultilangual(currLangCode, "winGenerateQR_tblCardNo");
            table.Rows[6].Cells[0].Text = clsFuncs.PopulateMultilangual(currLangCode, "winGenerateQR_tblAccessGroup");

            // The value in row 0 follows usingEmployeeID, read once when the window was built; the
            // label in row 0 uses a fresh lookup of the mode instead.
            string idObj = usingEmployeeID ? currObj.employeeid : currObj.userid;

            table.Rows[0].Cells[1].Text = idObj;
            table.Rows[1].Cells[1].Text = currObj.name;
            table.Rows[2].Cells[1].Text = currObj.dept;
            table.Rows[3].Cells[1].Text = currObj.email;
            table.Rows[4].Cells[1].Text = currObj.phone;
            table.Rows[5].Cells[1].Text = currObj.cardno;
            table.Rows[6].Cells[1].Text = currObj.accessgroup;

            // Starts at x = 270, just right of the barcode, which runs from x = 2 to 262, leaving
            // an 8-unit gap; y = 60 sets it lower than the barcode's top at 10.
            table.LocationF = new DevExpress.Utils.PointFloat(270f, 60f);
            table.WidthF = 360;
            table.Borders = BorderSide.None;
            table.Padding = new PaddingInfo(5, 0, 0, 0);
            table.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);

            // AdjustSize recomputes the table size after the rows and font have been set.
            table.AdjustSize();
            table.EndInit();

            return table;
        }

        /// <summary>
        /// Draws the element into an offscreen visual and writes it as a PNG at 96 DPI.
        /// </summary>
        private void SaveControl2img(FrameworkElement element, string savePath)
        {
            SolidColorBrush renderBackground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            // Descendant bounds can differ from ActualWidth/ActualHeight, so the white background
            // fills the element's own size while the visual brush is drawn at the bounds' size
            // from the origin.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(element);

            DrawingVisual dv = new DrawingVisual();

            using (DrawingContext dc = dv.RenderOpen())
            {
                VisualBrush vb = new VisualBrush(element);
                dc.DrawRectangle(renderBackground, null, new Rect(0, 0, element.ActualWidth, element.ActualHeight));
                dc.DrawRectangle(vb, null, new Rect(bounds.Size));
            }

            // Casting truncates the size to whole pixels, so an element 300.7 wide gives a
            // 300-pixel-wide bitmap.
            int width = (int)element.ActualWidth;
            int height = (int)element.ActualHeight;
            RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96d, 96d, PixelFormats.Pbgra32);
            rtb.Render(dv);

            var crop = new PngBitmapEncoder();
            crop.Frames.Add(BitmapFrame.Create(rtb));
            // FileMode.Create overwrites an existing file of the same name, and FileShare.None
            // keeps other processes out until the PNG is written.
            using (var fs = new FileStream(savePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                crop.Save(fs);
            }
        }

        /// <summary>
        /// Mails the PDF at attachmentPath to currObj.email using the SMTP settings read below. It
        /// returns true after a successful send; SMTP and file errors are thrown to the caller
        /// rather than returned as false.
        /// </summary>
        private bool SendEmail(string attachmentPath)
        {
            string senderEmail = string.Empty;
            string sslEnable = string.Empty;
            string host = string.Empty;
            string password = string.Empty;
            string port = string.Empty;

            // Fills the five local strings by ref from stored settings; the port arrives as text
            // and is converted to a number below.
            clsFuncs.GetSystemEventEmailSMTP(ref senderEmail, ref password, ref host, ref port, ref sslEnable);

            string SMTP_Host = host;
            string SMTP_Port = port;
            string SMTP_SenderEmail = senderEmail;
            string SMTP_SenderPassword = password;
            string SMTP_SSLEnable = sslEnable;

            string logUserName = SystemSettings.SystemUserName;
            string logEmail = currObj.email;

            string desd = string.Empty;

            string subject = "Your Name and Card Number.";

            string msg = "Hi, " + currObj.name + ",<br /><br />" +
                         "Your name, ID, and Card number.<br />" +
                         "Date/Time :" + clsCommon.GetCurrentDateTime_ReportFormat() + "<br /><br />" +
                         "Kindly contact your respective security<br/>personnel or our administrator for any additional assistance.<br/>" +
                         "<br/>" +
                         "Regards,<br />" + "<br /><br />" +
                         "(This is a system generated email, DO NOT reply to this email.)" + "<br /><br />";

            string email = attachmentPath;

            int iSMTP_Port = clsCommon.ToInt(SMTP_Port);

            // An empty or blank recipient is the only case that returns false, and it returns
            // before any SMTP connection is opened.
            if (string.IsNullOrWhiteSpace(logEmail))
            {
                return false;
            }

            using (SmtpClient smtpClient = new SmtpClient(SMTP_Host, iSMTP_Port))
            {
                // SSL is enabled only for "1", as the e-mail page saves SMTPSSLRequired; any other
                // value leaves it off.
                smtpClient.EnableSsl = SMTP_SSLEnable == "1";
                smtpClient.UseDefaultCredentials = false;

                // Credentials are set only when a password is stored; with none, the client
                // connects without authentication, since default credentials are turned off above.
                if (!string.IsNullOrEmpty(SMTP_SenderPassword))
                {
                    smtpClient.Credentials = new NetworkCredential(SMTP_SenderEmail, SMTP_SenderPassword);
                }

                // The sender display name is the name of the system user logged into the
                // application, not the recipient.
                MailAddress from = new MailAddress(SMTP_SenderEmail, logUserName);

                using (MailMessage message = new MailMessage())
                {
                    message.From = from;
                    message.Subject = subject;
                    message.SubjectEncoding = System.Text.Encoding.UTF8;

                    message.Body = msg;
                    message.BodyEncoding = System.Text.Encoding.UTF8;
                    message.IsBodyHtml = true;

                    message.To.Add(logEmail); //receiver email
                    if (desd.Trim() != string.Empty)
                        message.CC.Add(desd);

                    // The PDF's creation, write and access times and its size are copied into the
                    // Content-Disposition header, and the attachment is named after the file.
                    Attachment attachment = new Attachment(email, "application/pdf");
                    ContentDisposition disposition = attachment.ContentDisposition;
                    disposition.CreationDate = System.IO.File.GetCreationTime(email);
                    disposition.ModificationDate = System.IO.File.GetLastWriteTime(email);
                    disposition.ReadDate = System.IO.File.GetLastAccessTime(email);
                    disposition.FileName = System.IO.Path.GetFileName(email);
                    disposition.Size = new System.IO.FileInfo(email).Length;
                    disposition.DispositionType = DispositionTypeNames.Attachment;
                    message.Attachments.Add(attachment);

                    // The threshold is 10 * 1024000 = 10,240,000 bytes; above that the send
                    // timeout is raised to 10 minutes, below it the client's default timeout is
                    // kept.
                    if (disposition.Size > 10 * 1024000)
                    {
                        smtpClient.Timeout = 10 * 60 * 1000; // 10 minutes
                    }

                    smtpClient.Send(message);
                }
            }

            return true;
        }
    }
}
