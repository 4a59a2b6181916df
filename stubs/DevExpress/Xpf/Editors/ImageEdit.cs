// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ImageEdit): an image editor whose EditValue is
// the image's bytes and whose Source is the decoded image; each follows the other.
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// A byte array set as EditValue is decoded into Source, and a bitmap set as Source is
    /// re-encoded as PNG bytes into EditValue, so bytes in another format come back as PNG. The
    /// syncing flag stops each write from echoing back. ShowMenu is only stored; no menu is built
    /// in code.
    /// </summary>
    public class ImageEdit : BaseEdit
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(ImageSource), typeof(ImageEdit), new FrameworkPropertyMetadata(null, OnSourceChanged));
        public static readonly DependencyProperty StretchProperty = DependencyProperty.Register(
            "Stretch", typeof(Stretch), typeof(ImageEdit), new PropertyMetadata(Stretch.Uniform));
        public static readonly DependencyProperty ShowMenuProperty = DependencyProperty.Register(
            "ShowMenu", typeof(bool), typeof(ImageEdit), new PropertyMetadata(true));

        static ImageEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageEdit), new FrameworkPropertyMetadata(typeof(ImageEdit)));
        }

        private bool syncing;

        public ImageSource Source { get { return (ImageSource)GetValue(SourceProperty); } set { SetValue(SourceProperty, value); } }
        public Stretch Stretch { get { return (Stretch)GetValue(StretchProperty); } set { SetValue(StretchProperty, value); } }
        public bool ShowMenu { get { return (bool)GetValue(ShowMenuProperty); } set { SetValue(ShowMenuProperty, value); } }

        public void Clear()
        {
            EditValue = null;
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (syncing)
                return;
            syncing = true;
            try
            {
                byte[] bytes = newValue as byte[];
                if (bytes == null || bytes.Length == 0)
                {
                    Source = newValue as ImageSource;
                    return;
                }
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = new MemoryStream(bytes);
                image.EndInit();
                Source = image;
            }
            finally { syncing = false; }
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageEdit edit = (ImageEdit)d;
            if (edit.syncing)
                return;
            edit.syncing = true;
            try
            {
                BitmapSource bitmap = e.NewValue as BitmapSource;
                if (bitmap == null)
                {
                    edit.EditValue = e.NewValue;
                    return;
                }
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using (MemoryStream stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    edit.EditValue = stream.ToArray();
                }
            }
            finally { edit.syncing = false; }
        }
    }
}
