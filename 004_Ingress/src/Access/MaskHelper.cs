using DevExpress.Xpf.Editors;

namespace Ingress.Access
{
    /// <summary>Time masks of the time boxes.</summary>
    public static class MaskHelper
    {
        /// <summary>Gives the box a time mask; the same pattern formats its display text.</summary>
        public static void SetMask(TextEdit edit, string mask)
        {
            edit.MaskType = MaskType.DateTimeAdvancingCaret;
            edit.Mask = mask;
            edit.DisplayFormatString = mask;
        }
    }
}
