// Stand-in for DevExpress Windows Forms (DevExpress.Utils.AppearanceObject): the font and text
// settings of a part of a control.
using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public Font Font { get; set; }

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public TextOptions TextOptions { get; } = new TextOptions();
    }
}
