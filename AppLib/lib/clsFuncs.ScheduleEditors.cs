using DevExpress.Xpf.Editors;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Selects all the text of an editor, so typing replaces it.</summary>
        public static void TextEditSelectAll(TextEdit txt)
        {
            if (txt == null) return;
            txt.SelectAll();
        }

        /// <summary>Gives an editor a date-time input mask (a .NET time format such as "HH\:mm\:ss").</summary>
        public static void TextEditChangeMask(TextEdit txt, string sMask)
        {
            if (txt == null) return;
            txt.MaskType = MaskType.DateTime;
            txt.Mask = sMask;
            txt.MaskUseAsDisplayFormat = true;
        }

        /// <summary>Gives an editor a simple (placeholder) input mask such as "{0-29}{0-9}\:99".</summary>
        public static void TextEditChangeSimpleMask(TextEdit txt, string sMask)
        {
            if (txt == null) return;
            txt.MaskType = MaskType.Simple;
            txt.Mask = sMask;
            txt.MaskUseAsDisplayFormat = true;
        }
    }
}
