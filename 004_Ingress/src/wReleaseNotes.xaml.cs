/*
 * Shows a window of release notes. At construction it gathers text from an embedded resource and a
 * fixed set of lines into one StringBuilder and shows it in textBlock1. It also parses that same
 * text into header-plus-notes groups in lCombine. Typing in txtFind filters those groups by a
 * case-insensitive substring and shows only the matching notes under their headers; an empty box
 * restores the full text. The constructor's order matters: FillRelease must fill sb before
 * CombineAll parses it and before the text is shown, and lCombine is built only once, so searching
 * sees only what existed at construction. Escape closes the window.
 */
#region NameSpaces
using DevExpress.Xpf.Core;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using System.Windows;
using AppLib.Data;
using AppLib.Data.model;
using System.Windows.Input;
#endregion

//------------------------------------------
namespace Ingress
{
    /// <summary>
    /// Interaction logic for wReleaseNotes.xaml
    /// </summary>
    public partial class wReleaseNotes : DXWindow
        //------------------------------
    {
        #region Declare
        /// <summary>
        /// Holds the full release-note text. FillRelease and WriteNewFeature append to it,
        /// CombineAll parses it, and txtFind_TextChanged shows it again whenever the search box is
        /// empty. It is never cleared, so running FillRelease twice would duplicate every line.
        /// </summary>
        StringBuilder sb = new StringBuilder();
        /// <summary>
        /// Groups parsed from sb by CombineAll, each with one Header and its note lines. It is
        /// filled once in the constructor and only read afterwards by the search handler.
        /// </summary>
        List<AppLib.Data.model.objReleaseNote> lCombine = new List<objReleaseNote>();
        #endregion
        //---------------------------------------

        #region Constructors

        //----------------------------------begin Constructor wReleaseNotes
        public wReleaseNotes() //-------------------------begin Constructor
        {
            // Any exception from these steps is logged and swallowed, so the window still opens.
            // The steps after the failing one are skipped, which can leave textBlock1 empty or
            // lCombine partly filled.
            try
            {
                // Must run first: LangControl and the text assignment below use the named controls
                // lblFind and textBlock1, which are created here.
                InitializeComponent();

                //--------------------
                Ingress.lib.clsMainWindow.LoadMainWindowsOperForms(this);

                //-------------------
                LangControl();

                //--------------------
                FillRelease();

                //--------------------
                this.CombineAll(sb);

                //----------------
                this.textBlock1.Text = sb.ToString();
            }
            catch (Exception ex)
            {
                //-----------------Log
                clsFuncs.WriteErrorLog("Open_wReleaseNotes_Constructor"
                  , "Ingress.UCs.GPoints.wReleaseNotes.cs"
                  , "Open_wReleaseNotes_Constructor", ex.Message);
                //------------------------

            }

        }   //---------------------------------end Constructor wReleaseNotes
        #endregion Contructors
        // ---------------------------------------------------------
        #region Methods

        //-----------------------------begin LangControl
        private void LangControl()
        {
            // The title and the label text are each passed through PopulateMultilangual before
            // being shown.
            this.Title = clsFuncs.PopulateMultilangual("Release Notes");
            lblFind.Content = clsFuncs.PopulateMultilangual("یافتن");
        } //--------------------------end LangControl
        //---------------------------------------
        private void FillRelease()
        {
            //WriteNewFeature
            WriteNewFeature();

            // The fixed lines are appended after the resource text written by WriteNewFeature, so
            // they appear below it. Lines such as "#Bug Fix" are plain text here; CombineAll
            // splits only on its "/n" markers and does not treat them as headings.
            sb.AppendLine("#Bug Fix");
            sb.AppendLine("-/c DevX-> ApplyElasticLayout= TRUE کردن");
            sb.AppendLine("/c#location باگ ثبت مکان در تعمیرات شبکه");
            sb.AppendLine("- اصلاح رفع باگ چرا اسم یک ماه قبل و یک ماه بعدی در تقویم نمایش داده نمی‌شود!؟");
            sb.AppendLine("/C#De_Comprising از حالت فشرده خارج کردن هنگام پشتیبان گیری");
            sb.AppendLine("c/# خرید تضمین اسناد- خرید اسناد");
            sb.AppendLine("مغایرت فارسی با سال میلادی تر می خود IsRegCash C#/ ");
            // An empty AppendLine adds a blank line, separating blocks in the displayed text.
            sb.AppendLine("");

            // Another block of fixed note lines, appended in order after the first one.
            sb.AppendLine("-مضاف شدن فایل های پشتیبان و لاگ به آرشیو پشتیبان (هفتگی- ماهانه)");
            sb.AppendLine("-پشتیبان گیری خودکار و نوسازی شده. شامل دو مجموعه: فایل های موقت جایگزینی شونده و فایل های حذف نشدنی و آرشیو کننده- کامل شدن بازسازی و آرشیو مکاتبات حذف شده بر مبنای فایل حافظه");
            sb.AppendLine("- اصلاح فایل‌های پشتیبان گاهشماری و ترتیب نمایش اتوماتیک . Og->C#--کردن ProcWeekBOB تهیه فایل پشتیبان پس از اجرای خودکار");
            sb.AppendLine("سود سررسید عقود مساعده. stp 5(SDAAgd) کردن ProcWeekBOB افزوده شده خودکار فایل پشتیبان)کردن Bob_statics.dll اضافه کردن");
            sb.AppendLine("-Fix( نقص بارگیری قراردادهای خاتمه عادی و نهائی (فاکتورهای تسویه");
            sb.AppendLine("اصلاح نمایش مانده بعدی تغییر یافته. دیتای ناموجود قبلی تصویر و ردیف قسط/ تراز");
            sb.AppendLine("- Devوضعیت فرم/ لایه ها بازیابی می شود DevXPanel آخرین کردن ذخیره فریم ورک");
            sb.AppendLine("مضاف شدن نام اقساط معوقه و جدید عقد مساعده");
            sb.AppendLine("اصلاح اتصال ماده قانونی به اطلاعات و گزینه پیش شرط سند ماده قانونی");
            sb.AppendLine("اصلاح نمایش ردیف معوقه تفکیکی در کنسول اقساط عقود مساعده در فرم اقساط");
            sb.AppendLine("-اصلاح نوع نمایش");
            sb.AppendLine("جلوگیری از مداخله پس از بستن و یا توقیف و یا (پس از ساعت 12) پس از رسیدن به روز بعد)");
            sb.AppendLine("-'AgtTitle(je' این وضعیت {۱-۸} کردن کارگزینی فراخوانی عقود دارای معوقه استاتیک اسم)");
            sb.AppendLine(":اصلاح بروزرسانی حساب های افتح در کارگزینی در هر شرایطی");
            sb.AppendLine("-اصلاح بروزرسانی TBP بهمراه Sgs همان روز عقد به Track در هر شرایطی");
            sb.AppendLine("-اصلاح نمایش ستان فیلدی در کارگزینی");
            sb.AppendLine("معوقه داشتن متقاضی گیرندگان برداشت عنوان نسخه و تسویه 9/#دیگر عقود هنگام عقد عقود");
            sb.AppendLine("معوقه داشتن وضعیت نسخه و تسویه 5/وثیقه های دیگر عقود اصلاح");
            sb.AppendLine("تغییر نوع پخش دام- پایان. استفاده بعدی که تغییر ماهیت پخش میدهد بر مبنای پایان تخمین موجودی");
            sb.AppendLine("موقع خاتمه در اقساط اعمال. کردن  Move");
            sb.AppendLine("دارای پایان تخمین فروش شمارش فلت دام");
            sb.AppendLine("بدهکار سود بانکی دفتر بدون کردن درج");
            sb.AppendLine("ورودی نسخ لیست اصلاح پایان. مشمول خاتمه در قسطی عدم");
            sb.AppendLine("معوقه دارای وضعیت نسخه انتخاب عدم");
            sb.AppendLine("اصلاح اورژانس قراردادی و عقد خودودی واضح جدید سند برداشت تنظیم در");
            sb.AppendLine("");

            // A second "#Bug Fix" heading line. Like the first, it is shown only as text.
            sb.AppendLine("#Bug Fix");
            sb.AppendLine("اصلاح الگوریتم شروع فرایند عقد (پس از ساعت 12)- فقط رد شدن از ساعت 12 به بعد!");
            sb.AppendLine("faar/معوقه داشتن معوقات.- معوقات شده؟!");
            sb.AppendLine("- فقط یک بار خواندن دفتر روزنامه");
            sb.AppendLine("کردن Copy به Track>Track و خودکار فایل پشتیبان تهیه کردن پاک");
            sb.AppendLine("-تکرار عدم پس‌زمینه دار شدن پیغام‌های سروری پس از هر بار بستن پس‌زمینه قبلی آن");
            //-----------
            sb.AppendLine("عقود مساعده. stp 5(SDAAgd) کردن ProcWeekBOB مضاف شدن خودکار فایل پشتیبان)کردن OG->C#  کردن DLL-اصلاح");
            // The empty line after this one closes this block in the displayed text.
            sb.AppendLine("-اصلاح درج لینک مدارک متصل در همه شرایط. الگوریتم شناسایی نقص مدارک در گام دوم اضافه شده");
            //-----------
            sb.AppendLine("");

            // The remaining fixed lines continue until the end of the method, with blank lines
            // between some of them.
            sb.AppendLine("-تقویت الگوریتم دریافت و ثبت نام کاربران برای همزمانی ثبت نام و استفاده از اطلاعات");
            sb.AppendLine("-مستندات برای گزارش نهائی برداشت معوقه مندرج می شود");
            sb.AppendLine("پشتیبان OG-کردن نامگذاری و پس از اجرای خودکار");
            sb.AppendLine("گاهشماری پشتیبان فایل‌های اصلاح. اتوماتیک نمایش ترتیب و");
            sb.AppendLine("-9 بند به لحاظ معوقه داشتن");

            sb.AppendLine("-بسته شدن کامل حساب معوقه و مانده سایر مدارک");
            sb.AppendLine("-طرح موضوع: فرایند وصول وثیقه های تعلق گرفته به سایر مدارک' (سایر وثیقه های غیر تعلق گرفته به مدرک اصلی) (اگر هنوز شناسه مدرک برای آن تولید نشده است!)");
            sb.AppendLine("-استفاده  در هنگام عقد Sgs کردن");

            sb.AppendLine("-بسته شدن کامل حساب معوقه و مانده سایر مدارک");

            sb.AppendLine("-استفاده  در اقساط Sgs نمایش");

            sb.AppendLine("((--طرح موضوع: تمامی فرم های سایر عقود و بازرسان اقساط عقود)");
            sb.AppendLine("(سایر وثیقه هایی که همزمان با دریافت خسارت تاخیر تادیه کسر می شود");

            sb.AppendLine("-((---طرح موضوع: نمایش پالت خام سایر عقود در کنسول اقساط)");
            sb.AppendLine(" )دریافت خسارت تاخیر تادیه SdT کسر همزمان با)");

            sb.AppendLine("-(()طرح موضوع: فرم کدینگ 1201400005- ابتدای صفحه- از نوع عبارت و موضوع)");
            sb.AppendLine("(سایر مدارک یسته شدن حساب معوقه و مانده س)");
            sb.AppendLine("(عقود مساعده باز بودن حساب سایر مدارک به جز");
            sb.AppendLine("ثبت کد سند دفتر 'BcdoaDB) و شماره بدهکار قطعی داخل دفتر عملیاتی همان روز");
            sb.AppendLine("-ستون مربوطه در کارگزینی) چنانچه وصول نمی شود. دریافت خسارت تاخیر تادیه Store کردن وجوه وصولی با کد سند قطعی ) ۰)در نسخ قرضی حساب عقود ایجاد معوقه نسخه");
            sb.AppendLine("وصول اقساط عقود مساعده");
            sb.AppendLine("ProcWeekBOB کردن فرض ");
            sb.AppendLine("-ستون مربوطه در کارگزینی)دریافت خسارت تاخیر تادیه برداشت از نسخ ");
            sb.AppendLine("حساب الاضافه کردن انتهای فیش کردن بدهکار");
            sb.AppendLine("-اصلاح بازمحاسبه نسخ برداشت زودتر از نسخ قرضی برای حفظ حساب قرض الحسنه یا صندوق دام");

            sb.AppendLine("-کسر معوقه عنوان علی الحساب حساب های افتچ موجود در برداشت مندرج در فیش آماده سازی بر متقاضی یا گیرنده وجه برداشت عادی در شروع مســـتند");
            sb.AppendLine("کسر معوقه عنوان اصل و خسارت تاخیر تادیه از حسابهای افتچ موجود در برداشت مندرج در فیش آماده سازی بر متقاضی یا گیرنده وجه برداشت عادی در هنگام برداشت");

            sb.AppendLine("—سؤالیست که به متقاضی یا گیرنده در هنگام تسویه پرسیده شود");
            sb.AppendLine("‘‘آیا مایل هستید این مبلغ بعنوان مانده بعدی معوقه نزد بازپرداخت گر باقی بماند؟’’");
            sb.AppendLine("‘‘در صورت مثبت بودن پاسخ، آیا مایل هستید بعوان علی الحساب بعدی (نفر/ماه) در درآمد اینده شما برداشت شود؟’’");

            sb.AppendLine("-.'BcdoaStp(je نصب کردن فرم عقود ");
            sb.AppendLine("-اصلاح فیلدهای نمایش معوقه و وصول تفکیکی در کارگزینی");
            sb.AppendLine("-.'BcdoaStp(je مبنا در فرم عقود کردن اصل و خسارت تاخیر تادیه) نصب برداشت و تسویه خودکار در برداشت و تسویه");
            sb.AppendLine("تغییر صفحه های فرم بازرس معوقات زنجیره به )عنوان مدارک");
            sb.AppendLine("-فرم بازرس عقود و معوقات گزارشی");

            sb.AppendLine("-‘‘اصلاح چالشگرهای برداشت درآمد متقاضی و گیرنده وجه برداشت’’");
            sb.AppendLine("-تشخیص شرایط سخت ‘‘مستقل از حساب های افتچ درآمدی’’ های متقاضی یا گیرنده وجه برداشت در هنگام آماده سازی پس از ایجاد فرسودگی محصولات");
            sb.AppendLine("-‘‘تشخیص حالت درآمدهای تخمینی عادی یا محرز agdg]’’");
            sb.AppendLine("agdg] آماده سازی نسخ 6 fj ‘‘اعمال قانون برای متقاضی یا گیرنده وجه برداشت اخیری که درآمد عاداتش تخمینی است");
            sb.AppendLine("-‘‘اصلاح چالشگرهای برداشت درآمد متقاضی و گیرنده وجه برداشت’’");
            sb.AppendLine("٪تشخیص شرایط سخت ‘‘مستقل از حساب های افتچ درآمدی’’ های متقاضی یا گیرنده وجه برداشت در هنگام آماده سازی پس از ایجاد فرسودگی محصولات");
            sb.AppendLine("-‘‘تشخیص حالت درآمدهای تخمینی عادی یا محرز agdg]’’");
            sb.AppendLine("agdg] آماده سازی نسخ 6 fj ‘‘اعمال قانون برای متقاضی یا گیرنده وجه برداشت اخیری که درآمد عاداتش تخمینی است");

            sb.AppendLine("((تشخیص حالت برداشت استثنائی فوق العاده در برداشت حساب افتح در هنگام آماده سازی ))");
            sb.AppendLine("کردن ایجاد لایه ReasonInstalment با فیلد agdg]’’");
            sb.AppendLine("-");

            sb.AppendLine("—سؤالیست که به متقاضی یا گیرنده در هنگام عقد و یا اقساط و یا پایان پرسیده شود");
            sb.AppendLine("‘‘مایل هستید به لحاظ پیش فرسودگی محصولات فرصت برداشت حساب افتح شما به منظور قرض الحسنه چند روز به تعويق افتد؟’’?????");
            sb.AppendLine("‘‘مایلید برداشت برای قرض الحسنه روزگذشته جایگزین روز اخیر حساب افتح شود؟’’ و به نسبت تعداد روز ان روز استثنائی فرم و پالت باز شود؟????");

            sb.AppendLine("");
            sb.AppendLine("-کردن لایه agdg] ‘‘طرح ماهیت برداشت قرض الحسنه آخرین روز حساب افتح در شرایط وجود پیش فرسودگی محصولات حساب افتح و فصل سقف ants]’’");
            sb.AppendLine("-اصلاح حسابداری سررسید معوقه بکر محاسبه و تولید شده");
            sb.AppendLine("-نصب حساب نظم عمومی در حسابداری شرایط سخت برداشت استثنائی فوق العاده در برداشت حساب افتح");
            sb.AppendLine("-کردن اصلاح محاسبات درصد تصاعدی احتمال و ریسک پرداخت");
            sb.AppendLine("دوست تادیه موضوع گواهی دوست حقوق CMoney ویرجین محتوای نمایش داده می شود");
            sb.AppendLine("داده نمی شود کردن درصد آزمایشی در فرم عقود نمایش CollPc ویرجین محتوای");
            sb.AppendLine("داده نمی شود پیام احتمال ریسک سرویس های وابسته به نمایش doasr ویرجین محتوای");
            sb.AppendLine("-فرم بخش آنالیز ریسک با تاکید ایجاد شده به هنگام عقد سند تحت ماده 16 گسترش و اصلاح");
            sb.AppendLine("(به مبنای OG-صورتی پس لرزه چالشگر ایجاد خودکار فیش کردن ts)زردی جانبی برداشت متقاضی گیرنده برداشت آزادی ts در صورت محاسبه مبلغ همان روز منفی ایجاد خودکار فیش کردن");

            sb.AppendLine("-درج متن روان و تقویت الگوریتم های این بخش");
            sb.AppendLine("مضاف شدن ماده قانونی عدم رعایت مقررات برداشت عادی تاخیر در وصول مانده بعدی بدهی");
        }

        /// <summary>
        /// Parses the whole text of sb into lCombine as groups. Sections are separated by the
        /// literal marker "/nm/n", and lines within a section by "/n". The first piece of each
        /// section is its header, and the remaining pieces are its notes.
        /// </summary>
        private void CombineAll(StringBuilder sb)
        {
            // The separators are literal slash-letter sequences, not newline characters. Worked
            // example: "A/nB/nC/nm/nD/nE" splits into "A/nB/nC" and "D/nE". If the marker does not
            // occur, the whole text becomes one section.
            string[] list = sb.ToString().Split(new string[] { "/nm/n" }, StringSplitOptions.None);
            foreach (var item in list)
            {
                // The inner separator, also a literal slash-n sequence.
                string[] l = new string[] { "/n" };
                int i = 0;
                objReleaseNote Res = new objReleaseNote();
                List<string> temp = new List<string>();

                // StringSplitOptions.None keeps empty pieces, so two adjacent markers give an
                // empty note line. Continuing the example, "A/nB/nC" gives header A with notes B
                // and C.
                var tt = item.Split(l, StringSplitOptions.None);
                foreach (var t in tt)
                {
                    // Only the first piece becomes the Header. A section with no "/n" in it gives
                    // a Header holding the whole section and an empty note list.
                    if (i == 0)
                        Res.Header = t;
                    else
                        temp.Add(t);

                    i++;
                }

                // Every section, even one without notes, is added as a group, so the number of
                // groups equals the number of sections.
                Res.lReleaseNotes = temp;
                lCombine.Add(Res);
            }
        }

        //-------------------
        private void txtFind_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Builds the filtered text in a fresh StringBuilder on each keystroke, so earlier
            // results never carry over.
            string txt = string.Empty;
            StringBuilder ttttsb = new StringBuilder();

            try
            {
                // Trimming means a box holding only spaces counts as empty and shows the full
                // text.
                txt = txtFind.Text.Trim();
                if (txt.Equals(string.Empty))
                {
                    // With no search term, the unparsed text in sb is shown again, including any
                    // lines CombineAll did not place into groups.
                    textBlock1.Text = sb.ToString();
                }
                else
                {
                    bool IsExistHead = false;
                    foreach (var item in lCombine)
                    {
                        // Reset for each group, so each matching group gets its own header line.
                        IsExistHead = false;

                        foreach (var it in item.lReleaseNotes)
                        {
                            // Both sides are lowercased, which makes the match case-insensitive.
                            // Only note lines are tested; a term that matches only a Header shows
                            // nothing for that group.
                            string res = it.ToLower();
                            if (res.Contains(txt.ToLower()))
                            {
                                // The header is written once, just before the group's first
                                // matching note. Groups with no match add no output at all.
                                if (!IsExistHead)
                                {
                                    ttttsb.AppendLine(item.Header);
                                    IsExistHead = true;
                                }
                                ttttsb.AppendLine(it);
                            }
                        }

                        // Adds a blank line after each group that had a match. If no group
                        // matches, textBlock1 ends up empty.
                        if (IsExistHead)
                            ttttsb.AppendLine("");
                    }

                    textBlock1.Text = ttttsb.ToString();
                }


            }
            catch (Exception ex)
            {
                // Errors are logged under the code EA0118 and the displayed text is left as it
                // was.
                clsFuncs.WriteErrorLog("txtFind_TextChanged", "UCs.wReleaseNotes.cs", "EA0118", ex.Message);
            }
        }
        //-------------------

        //-------------------
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only the Escape key closes the window; all other keys are ignored.
                if (e.Key == Key.Escape)
                    Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Window_KeyDown", "UCs.wReleaseNotes.cs", "EC0017", ex.Message);
            }
        }
        //------------

        //----------------------

        private void WriteNewFeature()
        {
            // Splits the embedded ReleaseNote resource on the platform's newline. If the resource
            // uses a different line ending, a line is not split at it and passes through with that
            // ending inside it.
            string[] lines = Ingress.Properties.Resources.ReleaseNote.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            foreach (string line in lines)
            {
                // Only lines that are exactly "##" are dropped; a line with "##" plus other text
                // is kept. AppendLine puts a newline back after each kept line, so the line breaks
                // of the resource are preserved in sb.
                if (line.Equals("##"))
                    continue;

                sb.AppendLine(line);
            }
        }

        #endregion
        //---------------------------------
    }
}
