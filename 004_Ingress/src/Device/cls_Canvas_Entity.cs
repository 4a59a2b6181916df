using System.Windows;
using System.Windows.Media;

namespace Ingress.Device
{
    /// <summary>
    /// One picture slot of pnlMultimediaManagement's galleries; the item templates bind to its properties.
    /// </summary>
    public class cls_Canvas_Entity
    {
        public bool isCheck { get; set; }
        public string ChkName { get; set; }
        public string ImageName { get; set; }
        public string Content { get; set; }
        public ImageBrush ImageBackground { get; set; }
        public int FileId { get; set; }
        public int FileIdName { get; set; }
        public string ToolTip { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public Visibility Visibility { get; set; }
    }
}
