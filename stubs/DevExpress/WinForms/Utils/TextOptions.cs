// Stand-in for DevExpress Windows Forms (DevExpress.Utils.TextOptions): how an appearance lays out
// its text.
namespace DevExpress.Utils
{
    public class TextOptions
    {
        public WordWrap WordWrap { get; set; }
    }
}
