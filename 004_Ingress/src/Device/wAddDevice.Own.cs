using System.Windows;
using AppLib.lib;

namespace Ingress.Device
{
    /// <summary>
    /// Members of wAddDevice whose piece is lost: its captions and messages (each its own name as
    /// language key), the activation key's separators, its busy flags and the drive search state.
    /// </summary>
    public partial class wAddDevice
    {
        // Status lines and messages shown as they are.
        private readonly string LVl1ICbeCsX = clsFuncs.PopulateMultilangual(nameof(LVl1ICbeCsX));
        private readonly string GC71IW9v6eU = clsFuncs.PopulateMultilangual(nameof(GC71IW9v6eU));
        private readonly string wD51ITHjnVX = clsFuncs.PopulateMultilangual(nameof(wD51ITHjnVX));
        private readonly string u0R1IxvNgD0 = clsFuncs.PopulateMultilangual(nameof(u0R1IxvNgD0));
        private readonly string Op01IeCfZg3 = clsFuncs.PopulateMultilangual(nameof(Op01IeCfZg3));
        private readonly string OVq1InwUG7t = clsFuncs.PopulateMultilangual(nameof(OVq1InwUG7t));
        private readonly string yJK1ItCGoFt = clsFuncs.PopulateMultilangual(nameof(yJK1ItCGoFt));
        private readonly string SAQ1I8QECul = clsFuncs.PopulateMultilangual(nameof(SAQ1I8QECul));
        private readonly string Jd61IEXiy7i = clsFuncs.PopulateMultilangual(nameof(Jd61IEXiy7i));
        private readonly string JaP1IDgVoAw = clsFuncs.PopulateMultilangual(nameof(JaP1IDgVoAw));
        private readonly string GG31Ihv9c1U = clsFuncs.PopulateMultilangual(nameof(GG31Ihv9c1U));
        private readonly string ToJ1IjKw1dk = clsFuncs.PopulateMultilangual(nameof(ToJ1IjKw1dk));
        private readonly string y2t1I3y03vp = clsFuncs.PopulateMultilangual(nameof(y2t1I3y03vp));
        private readonly string zET1IodTMhl = clsFuncs.PopulateMultilangual(nameof(zET1IodTMhl));
        private readonly string ys81Iw2v5RC = clsFuncs.PopulateMultilangual(nameof(ys81Iw2v5RC));
        private readonly string aol1HSisbiA = clsFuncs.PopulateMultilangual(nameof(aol1HSisbiA));
        private readonly string Oxs1IKfDm8a = clsFuncs.PopulateMultilangual(nameof(Oxs1IKfDm8a));
        private readonly string MIT1ILkGhoG = clsFuncs.PopulateMultilangual(nameof(MIT1ILkGhoG));
        private readonly string KxD1I99DWXN = clsFuncs.PopulateMultilangual(nameof(KxD1I99DWXN));
        private readonly string cR813DEzcgZ = clsFuncs.PopulateMultilangual(nameof(cR813DEzcgZ));
        private readonly string cR1JF9jY6dV = clsFuncs.PopulateMultilangual(nameof(cR1JF9jY6dV));

        // Language keys the code translates where it shows them.
        private readonly string wg71YhNUXRj = nameof(wg71YhNUXRj);
        private readonly string sr81I9bAtt9 = nameof(sr81I9bAtt9);
        private readonly string o6N1J44MC25 = nameof(o6N1J44MC25);
        private readonly string cJA6IwPWSJ1 = nameof(cJA6IwPWSJ1);
        private readonly string hr61xDFMErT = nameof(hr61xDFMErT);
        private readonly string cl91xmtdHvU = nameof(cl91xmtdHvU);
        private readonly string aaG1ICn4VLx = nameof(aaG1ICn4VLx);

        // The separators of an activation key's three parts (as the other activation screens write them).
        private readonly string cR41tLGxOH3 = "-";
        private readonly string cR8tTkatDWh = "-";

        /// <summary>True while a save runs.</summary>
        private bool isSaving;

        /// <summary>True when Continue must stay off.</summary>
        private bool disableContinue;

        // The drive letter (and its place) the USB search last stopped at.
        private char Bmp1IMpvwrg = 'A';
        private int TM51IAV9fxo;

        /// <summary>Gives the form back to the user after a save that did not close it.</summary>
        private void EnableFormAfterSave()
        {
            EnableControl(true);
            Mouse_Arrow();
        }

        /// <summary>Ends a terminal read that stopped early: the pages and controls take input again.</summary>
        private void CloseInterfaceWork()
        {
            dXPageView.IsEnabled = true;
            EnableControl(true);
        }

        /// <summary>Clears the status line before a first read.</summary>
        private void InitialValue()
        {
            txtStatus.Text = string.Empty;
            txtStatus.Visibility = Visibility.Collapsed;
        }

        /// <summary>Ctrl+S saves the device, as the OK button does.</summary>
        private void AddShortcuts()
        {
            KeyDown += (s, e) =>
            {
                if (e.Key == System.Windows.Input.Key.S && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control && btnOK.IsEnabled)
                    btnOK.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            };
        }

        private static void Mouse_Arrow()
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }
    }
}
