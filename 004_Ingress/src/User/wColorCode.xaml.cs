/*
 * Shows a colour picker for one department as seven tabs. Each tab is built from one base colour
 * into six lighter shades, seven darker shades and a no-colour swatch. LoadUI reads the
 * department's stored colour string once and builds one MyColor per tab. It outlines the swatch
 * whose string equals the stored value with the highlight brush at thickness 3, then opens the tab
 * that holds it. A click stores the swatch's fill string in sGetColor, ResetStroke turns every
 * outline black, and TopSelection outlines the clicked slot on the open tab and rebinds the tabs
 * so the change shows. Save or Cancel closes the window with DialogResult true or false, and
 * sGetColor stays readable afterwards.
 */
using gPiKDMXxK4RuQWVJxJD;
using AppLib.lib;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for wColorCode.xaml
    /// </summary>
    public partial class wColorCode : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Brush used to outline the swatch that matches the current choice; every other swatch
        /// gets a black outline. It is built once from a colour string when the window is
        /// constructed. Field initializers run before the constructor body, so a string that
        /// ColorConverter cannot parse throws before InitializeComponent is reached.
        /// </summary>
        SolidColorBrush oBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ActivateMenus.z4YfmDYFPOC(430944)));

        /// <summary>
        /// One entry per tab, added in order 0 to 6 by LoadUI and bound as the tab control's items.
        /// TopSelection addresses obj[0] to obj[6] by fixed position, so the list must hold at
        /// least seven entries, with entry n shown as tab n.
        /// </summary>
        List<MyColor> myColors = new List<MyColor>();
        /// <summary>
        /// The value readable after the window closes: the fill string of the last clicked shade,
        /// or empty after the no-colour swatch. It starts empty and is never filled from the stored
        /// value, so saving without a click yields an empty string. Cancel does not clear it.
        /// </summary>
        public string sGetColor = string.Empty;

        /// <summary>
        /// The department's stored colour string, compared with == against every generated shade.
        /// String == compares ordinally, so the stored text must equal a helper's output character
        /// for character, letter case included, or no swatch matches.
        /// </summary>
        string sColor = string.Empty;
        /// <summary>
        /// Department key given to the constructor; read only by the lookup in LoadUI.
        /// </summary>
        string sDeptID = string.Empty;
        /// <summary>
        /// Tab opened first. It stays 0 unless some entry claims the stored colour in LoadUI's
        /// final scan, so it always ends between 0 and 6.
        /// </summary>
        int tSelectedIndex = 0;

        /// <summary>
        /// Base colours for the seven tabs: setNone for tab 0, set1 to set6 for tabs 1 to 6. LoadUI
        /// fills them before any shade is derived from them.
        /// </summary>
        string setNone = string.Empty;
        string set1 = string.Empty;
        string set2 = string.Empty;
        string set3 = string.Empty;
        string set4 = string.Empty;
        string set5 = string.Empty;
        string set6 = string.Empty;
        /// <summary>
        /// Scratch fields for one tab's shades. Every MyColor initializer overwrites s10 to s15 and
        /// s20 to s26 before comparing, so after LoadUI they hold only tab 6's values. s16 is never
        /// assigned in this class and stays empty, which makes MyThickness16 equal 3 exactly when
        /// the stored colour is empty.
        /// </summary>
        string s16 = string.Empty;
        string s10 = string.Empty;
        string s11 = string.Empty;
        string s12 = string.Empty;
        string s13 = string.Empty;
        string s14 = string.Empty;
        string s15 = string.Empty;
        string s20 = string.Empty;
        string s21 = string.Empty;
        string s22 = string.Empty;
        string s23 = string.Empty;
        string s24 = string.Empty;
        string s25 = string.Empty;
        string s26 = string.Empty;


        /// <summary>
        /// DeptID selects the department whose stored colour is preselected. InitializeComponent
        /// must run first, because LoadUI writes to the buttons and the tab control it creates.
        /// sDeptID must also be stored before LoadUI reads it.
        /// </summary>
        public wColorCode(string DeptID)
        {
            InitializeComponent();
            Helpers.AppHelper.InitializeWindow(this);

            sDeptID = DeptID;
            LoadUI();
        }

        /// <summary>
        /// Sets the captions, reads the stored colour, builds the seven tab entries and opens the
        /// matching tab. It is meant to run once, after InitializeComponent. A second call would
        /// append seven more entries to myColors while TopSelection still addresses only entries 0
        /// to 6, and it would leave tSelectedIndex at its earlier value if no entry matched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadUI()
        {
            // The title and both button captions are fetched by number and passed through
            // clsFuncs.PopulateMultilangual. Setting them here overrides any text the markup gave
            // these controls.
            this.Title = clsFuncs.PopulateMultilangual(ActivateMenus.z4YfmDYFPOC(430962));
            btnSave.Content = clsFuncs.PopulateMultilangual(ActivateMenus.z4YfmDYFPOC(431008));
            btnCancel.Content = clsFuncs.PopulateMultilangual(ActivateMenus.z4YfmDYFPOC(431022));

            // Reads the department's stored colour once; nothing rereads it while the window is
            // open. An empty result counts as the no-colour choice below: tab 0 opens and the
            // swatch bound to MyStroke16 is outlined on every tab.
            sColor = clsSQL.Department_GetSingleRecord(sDeptID, ActivateMenus.z4YfmDYFPOC(431038));

            // All seven base strings must be set before the initializers below, which pass them to
            // LightenColor and DarkenColor.
            setNone = ActivateMenus.z4YfmDYFPOC(431062);
            set1 = ActivateMenus.z4YfmDYFPOC(431080);
            set2 = ActivateMenus.z4YfmDYFPOC(431098);
            set3 = ActivateMenus.z4YfmDYFPOC(431116);
            set4 = ActivateMenus.z4YfmDYFPOC(431134);
            set5 = ActivateMenus.z4YfmDYFPOC(431152);
            set6 = ActivateMenus.z4YfmDYFPOC(431170);

            // Tab 0, from setNone. Each shade is written into its scratch field and compared on
            // the next line. Object initializer assignments run in source order, so each MyStroke
            // and MyThickness sees the shade just computed for this tab. Light slots 10 to 15 use
            // factors 2 to 7, and dark slots 20 to 26 use factors 1 to 7. Unlike the other tabs,
            // selectedIndex is 0 also when the stored colour is empty, so an empty value opens tab
            // 0.
            myColors.Add(new MyColor()
            {
                DBColor = sColor,
                HeaderColor = setNone,

                MyColor10 = s10 = Helpers.AppHelper.LightenColor(setNone, 2),
                MyStroke10 = sColor == s10 ? oBrush : Brushes.Black,
                MyThickness10 = sColor == s10 ? 3 : 1,

                MyColor11 = s11 = Helpers.AppHelper.LightenColor(setNone, 3),
                MyStroke11 = sColor == s11 ? oBrush : Brushes.Black,
                MyThickness11 = sColor == s11 ? 3 : 1,

                MyColor12 = s12 = Helpers.AppHelper.LightenColor(setNone, 4),
                MyStroke12 = sColor == s12 ? oBrush : Brushes.Black,
                MyThickness12 = sColor == s12 ? 3 : 1,

                MyColor13 = s13 = Helpers.AppHelper.LightenColor(setNone, 5),
                MyStroke13 = sColor == s13 ? oBrush : Brushes.Black,
                MyThickness13 = sColor == s13 ? 3 : 1,

                MyColor14 = s14 = Helpers.AppHelper.LightenColor(setNone, 6),
                MyStroke14 = sColor == s14 ? oBrush : Brushes.Black,
                MyThickness14 = sColor == s14 ? 3 : 1,

                MyColor15 = s15 = Helpers.AppHelper.LightenColor(setNone, 7),
                MyStroke15 = sColor == s15 ? oBrush : Brushes.Black,
                MyThickness15 = sColor == s15 ? 3 : 1,

                MyStroke16 = sColor == string.Empty ? oBrush : Brushes.Black,
                MyThickness16 = sColor == s16 ? 3 : 1,

                MyColor20 = s20 = Helpers.AppHelper.DarkenColor(setNone, 1),
                MyStroke20 = sColor == s20 ? oBrush : Brushes.Black,
                MyThickness20 = sColor == s20 ? 3 : 1,

                MyColor21 = s21 = Helpers.AppHelper.DarkenColor(setNone, 2),
                MyStroke21 = sColor == s21 ? oBrush : Brushes.Black,
                MyThickness21 = sColor == s21 ? 3 : 1,

                MyColor22 = s22 = Helpers.AppHelper.DarkenColor(setNone, 3),
                MyStroke22 = sColor == s22 ? oBrush : Brushes.Black,
                MyThickness22 = sColor == s22 ? 3 : 1,

                MyColor23 = s23 = Helpers.AppHelper.DarkenColor(setNone, 4),
                MyStroke23 = sColor == s23 ? oBrush : Brushes.Black,
                MyThickness23 = sColor == s23 ? 3 : 1,

                MyColor24 = s24 = Helpers.AppHelper.DarkenColor(setNone, 5),
                MyStroke24 = sColor == s24 ? oBrush : Brushes.Black,
                MyThickness24 = sColor == s24 ? 3 : 1,

                MyColor25 = s25 = Helpers.AppHelper.DarkenColor(setNone, 6),
                MyStroke25 = sColor == s25 ? oBrush : Brushes.Black,
                MyThickness25 = sColor == s25 ? 3 : 1,

                MyColor26 = s26 = Helpers.AppHelper.DarkenColor(setNone, 7),
                MyStroke26 = sColor == s26 ? oBrush : Brushes.Black,
                MyThickness26 = sColor == s26 ? 3 : 1,

                selectedIndex = sColor == s10 || sColor == s11 || sColor == s12 || sColor == s13 || sColor == s14 || sColor == s15 || sColor == "" ||
                sColor == s20 || sColor == s21 || sColor == s22 || sColor == s23 || sColor == s24 || sColor == s25 || sColor == s26 ? 0 : -1

            });

            // Tab 1, from set1, built the same way. selectedIndex is 1 only when the stored colour
            // is non-empty and equals one of this tab's thirteen shades; otherwise it is -1.
            // Example: a stored string equal to DarkenColor(set1, 3) matches MyColor22. MyStroke22
            // then gets oBrush with thickness 3, and selectedIndex becomes 1.
            myColors.Add(new MyColor()
            {
                DBColor = sColor,
                HeaderColor = set1,

                MyColor10 = s10 = Helpers.AppHelper.LightenColor(set1, 2),
                MyStroke10 = sColor == s10 ? oBrush : Brushes.Black,
                MyThickness10 = sColor == s10 ? 3 : 1,

                MyColor11 = s11 = Helpers.AppHelper.LightenColor(set1, 3),
                MyStroke11 = sColor == s11 ? oBrush : Brushes.Black,
                MyThickness11 = sColor == s11 ? 3 : 1,

                MyColor12 = s12 = Helpers.AppHelper.LightenColor(set1, 4),
                MyStroke12 = sColor == s12 ? oBrush : Brushes.Black,
                MyThickness12 = sColor == s12 ? 3 : 1,

                MyColor13 = s13 = Helpers.AppHelper.LightenColor(set1, 5),
                MyStroke13 = sColor == s13 ? oBrush : Brushes.Black,
                MyThickness13 = sColor == s13 ? 3 : 1,

                MyColor14 = s14 = Helpers.AppHelper.LightenColor(set1, 6),
                MyStroke14 = sColor == s14 ? oBrush : Brushes.Black,
                MyThickness14 = sColor == s14 ? 3 : 1,

                MyColor15 = s15 = Helpers.AppHelper.LightenColor(set1, 7),
                MyStroke15 = sColor == s15 ? oBrush : Brushes.Black,
                MyThickness15 = sColor == s15 ? 3 : 1,

                MyStroke16 = sColor == string.Empty ? oBrush : Brushes.Black,
                MyThickness16 = sColor == s16 ? 3 : 1,

                MyColor20 = s20 = Helpers.AppHelper.DarkenColor(set1, 1),
                MyStroke20 = sColor == s20 ? oBrush : Brushes.Black,
                MyThickness20 = sColor == s20 ? 3 : 1,

                MyColor21 = s21 = Helpers.AppHelper.DarkenColor(set1, 2),
                MyStroke21 = sColor == s21 ? oBrush : Brushes.Black,
                MyThickness21 = sColor == s21 ? 3 : 1,

                MyColor22 = s22 = Helpers.AppHelper.DarkenColor(set1, 3),
                MyStroke22 = sColor == s22 ? oBrush : Brushes.Black,
                MyThickness22 = sColor == s22 ? 3 : 1,

                MyColor23 = s23 = Helpers.AppHelper.DarkenColor(set1, 4),
                MyStroke23 = sColor == s23 ? oBrush : Brushes.Black,
                MyThickness23 = sColor == s23 ? 3 : 1,

                MyColor24 = s24 = Helpers.AppHelper.DarkenColor(set1, 5),
                MyStroke24 = sColor == s24 ? oBrush : Brushes.Black,
                MyThickness24 = sColor == s24 ? 3 : 1,

                MyColor25 = s25 = Helpers.AppHelper.DarkenColor(set1, 6),
                MyStroke25 = sColor == s25 ? oBrush : Brushes.Black,
                MyThickness25 = sColor == s25 ? 3 : 1,

                MyColor26 = s26 = Helpers.AppHelper.DarkenColor(set1, 7),
                MyStroke26 = sColor == s26 ? oBrush : Brushes.Black,
                MyThickness26 = sColor == s26 ? 3 : 1,

                selectedIndex = sColor != "" && (sColor == s10 || sColor == s11 || sColor == s12 || sColor == s13 || sColor == s14 || sColor == s15 ||
                sColor == s20 || sColor == s21 || sColor == s22 || sColor == s23 || sColor == s24 || sColor == s25 || sColor == s26) ? 1 : -1
            });

            // Tab 2, from set2. It uses the same thirteen shades and the same non-empty test, with
            // selectedIndex 2 on a match and -1 otherwise.
            myColors.Add(new MyColor()
            {
                DBColor = sColor,
                HeaderColor = set2,

                MyColor10 = s10 = Helpers.AppHelper.LightenColor(set2, 2),
                MyStroke10 = sColor == s10 ? oBrush : Brushes.Black,
                MyThickness10 = sColor == s10 ? 3 : 1,

                MyColor11 = s11 = Helpers.AppHelper.LightenColor(set2, 3),
                MyStroke11 = sColor == s11 ? oBrush : Brushes.Black,
                MyThickness11 = sColor == s11 ? 3 : 1,

                MyColor12 = s12 = Helpers.AppHelper.LightenColor(set2, 4),
                MyStroke12 = sColor == s12 ? oBrush : Brushes.Black,
                MyThickness12 = sColor == s12 ? 3 : 1,

                MyColor13 = s13 = Helpers.AppHelper.LightenColor(set2, 5),
                MyStroke13 = sColor == s13 ? oBrush : Brushes.Black,
                MyThickness13 = sColor == s13 ? 3 : 1,

                MyColor14 = s14 = Helpers.AppHelper.LightenColor(set2, 6),
                MyStroke14 = sColor == s14 ? oBrush : Brushes.Black,
                MyThickness14 = sColor == s14 ? 3 : 1,

                MyColor15 = s15 = Helpers.AppHelper.LightenColor(set2, 7),
                MyStroke15 = sColor == s15 ? oBrush : Brushes.Black,
                MyThickness15 = sColor == s15 ? 3 : 1,

                MyStroke16 = sColor == string.Empty ? oBrush : Brushes.Black,
                MyThickness16 = sColor == s16 ? 3 : 1,

                MyColor20 = s20 = Helpers.AppHelper.DarkenColor(set2, 1),
                MyStroke20 = sColor == s20 ? oBrush : Brushes.Black,
                MyThickness20 = sColor == s20 ? 3 : 1,

                MyColor21 = s21 = Helpers.AppHelper.DarkenColor(set2, 2),
                MyStroke21 = sColor == s21 ? oBrush : Brushes.Black,
                MyThickness21 = sColor == s21 ? 3 : 1,

                MyColor22 = s22 = Helpers.AppHelper.DarkenColor(set2, 3),
                MyStroke22 = sColor == s22 ? oBrush : Brushes.Black,
                MyThickness22 = sColor == s22 ? 3 : 1,

                MyColor23 = s23 = Helpers.AppHelper.DarkenColor(set2, 4),
                MyStroke23 = sColor == s23 ? oBrush : Brushes.Black,
                MyThickness23 = sColor == s23 ? 3 : 1,

                MyColor24 = s24 = Helpers.AppHelper.DarkenColor(set2, 5),
                MyStroke24 = sColor == s24 ? oBrush : Brushes.Black,
                MyThickness24 = sColor == s24 ? 3 : 1,

                MyColor25 = s25 = Helpers.AppHelper.DarkenColor(set2, 6),
                MyStroke25 = sColor == s25 ? oBrush : Brushes.Black,
                MyThickness25 = sColor == s25 ? 3 : 1,

                MyColor26 = s26 = Helpers.AppHelper.DarkenColor(set2, 7),
                MyStroke26 = sColor == s26 ? oBrush : Brushes.Black,
                MyThickness26 = sColor == s26 ? 3 : 1,

                selectedIndex = sColor != "" && (sColor == s10 || sColor == s11 || sColor == s12 || sColor == s13 || sColor == s14 || sColor == s15 ||
                sColor == s20 || sColor == s21 || sColor == s22 || sColor == s23 || sColor == s24 || sColor == s25 || sColor == s26) ? 2 : -1
            });

            // Tab 3, from set3. selectedIndex is 3 when the stored colour equals one of its
            // shades; a stored colour shared with an earlier tab would outline the swatch on both.
            myColors.Add(new MyColor()
            {
                DBColor = sColor,
                HeaderColor = set3,

                MyColor10 = s10 = Helpers.AppHelper.LightenColor(set3, 2),
                MyStroke10 = sColor == s10 ? oBrush : Brushes.Black,
                MyThickness10 = sColor == s10 ? 3 : 1,

                MyColor11 = s11 = Helpers.AppHelper.LightenColor(set3, 3),
                MyStroke11 = sColor == s11 ? oBrush : Brushes.Black,
                MyThickness11 = sColor == s11 ? 3 : 1,

                MyColor12 = s12 = Helpers.AppHelper.LightenColor(set3, 4),
                MyStroke12 = sColor == s12 ? oBrush : Brushes.Black,
                MyThickness12 = sColor == s12 ? 3 : 1,

                MyColor13 = s13 = Helpers.AppHelper.LightenColor(set3, 5),
                MyStroke13 = sColor == s13 ? oBrush : Brushes.Black,
                MyThickness13 = sColor == s13 ? 3 : 1,

                MyColor14 = s14 = Helpers.AppHelper.LightenColor(set3, 6),
                MyStroke14 = sColor == s14 ? oBrush : Brushes.Black,
                MyThickness14 = sColor == s14 ? 3 : 1,

                MyColor15 = s15 = Helpers.AppHelper.LightenColor(set3, 7),
                MyStroke15 = sColor == s15 ? oBrush : Brushes.Black,
                MyThickness15 = sColor == s15 ? 3 : 1,

                MyStroke16 = sColor == string.Empty ? oBrush : Brushes.Black,
                MyThickness16 = sColor == s16 ? 3 : 1,

                MyColor20 = s20 = Helpers.AppHelper.DarkenColor(set3, 1),
                MyStroke20 = sColor == s20 ? oBrush : Brushes.Black,
                MyThickness20 = sColor == s20 ? 3 : 1,

                MyColor21 = s21 = Helpers.AppHelper.DarkenColor(set3, 2),
                MyStroke21 = sColor == s21 ? oBrush : Brushes.Black,
                MyThickness21 = sColor == s21 ? 3 : 1,

                MyColor22 = s22 = Helpers.AppHelper.DarkenColor(set3, 3),
                MyStroke22 = sColor == s22 ? oBrush : Brushes.Black,
                MyThickness22 = sColor == s22 ? 3 : 1,

                MyColor23 = s23 = Helpers.AppHelper.DarkenColor(set3, 4),
                MyStroke23 = sColor == s23 ? oBrush : Brushes.Black,
                MyThickness23 = sColor == s23 ? 3 : 1,

                MyColor24 = s24 = Helpers.AppHelper.DarkenColor(set3, 5),
                MyStroke24 = sColor == s24 ? oBrush : Brushes.Black,
                MyThickness24 = sColor == s24 ? 3 : 1,

                MyColor25 = s25 = Helpers.AppHelper.DarkenColor(set3, 6),
                MyStroke25 = sColor == s25 ? oBrush : Brushes.Black,
                MyThickness25 = sColor == s25 ? 3 : 1,

                MyColor26 = s26 = Helpers.AppHelper.DarkenColor(set3, 7),
                MyStroke26 = sColor == s26 ? oBrush : Brushes.Black,
                MyThickness26 = sColor == s26 ? 3 : 1,

                selectedIndex = sColor != "" && (sColor == s10 || sColor == s11 || sColor == s12 || sColor == s13 || sColor == s14 || sColor == s15 ||
                sColor == s20 || sColor == s21 || sColor == s22 || sColor == s23 || sColor == s24 || sColor == s25 || sColor == s26) ? 3 : -1
            });

            // Tab 4, from set4. It uses the same construction, giving 4 on a match and -1
            // otherwise.
            myColors.Add(new MyColor()
            {
                DBColor = sColor,
                HeaderColor = set4,

                MyColor10 = s10 = Helpers.AppHelper.LightenColor(set4, 2),
                MyStroke10 = sColor == s10 ? oBrush : Brushes.Black,
                MyThickness10 = sColor == s10 ? 3 : 1,

                MyColor11 = s11 = Helpers.AppHelper.LightenColor(set4, 3),
                MyStroke11 = sColor == s11 ? oBrush : Brushes.Black,
                MyThickness11 = sColor == s11 ? 3 : 1,

                MyColor12 = s12 = Helpers.AppHelper.LightenColor(set4, 4),
                MyStroke12 = sColor == s12 ? oBrush : Brushes.Black,
                MyThickness12 = sColor == s12 ? 3 : 1,

                MyColor13 = s13 = Helpers.AppHelper.LightenColor(set4, 5),
                MyStroke13 = sColor == s13 ? oBrush : Brushes.Black,
                MyThickness13 = sColor == s13 ? 3 : 1,

                MyColor14 = s14 = Helpers.AppHelper.LightenColor(set4, 6),
                MyStroke14 = sColor == s14 ? oBrush : Brushes.Black,
                MyThickness14 = sColor == s14 ? 3 : 1,

                MyColor15 = s15 = Helpers.AppHelper.LightenColor(set4, 7),
                MyStroke15 = sColor == s15 ? oBrush : Brushes.Black,
                MyThickness15 = sColor == s15 ? 3 : 1,

                MyStroke16 = sColor == string.Empty ? oBrush : Brushes.Black,
                MyThickness16 = sColor == s16 ? 3 : 1,

                MyColor20 = s20 = Helpers.AppHelper.DarkenColor(set4, 1),
                MyStroke20 = sColor == s20 ? oBrush : Brushes.Black,
                MyThickness20 = sColor == s20 ? 3 : 1,

                MyColor21 = s21 = Helpers.AppHelper.DarkenColor(set4, 2),
                MyStroke21 = sColor == s21 ? oBrush : Brushes.Black,
                MyThickness21 = sColor == s21 ? 3 : 1,

                MyColor22 = s22 = Helpers.AppHelper.DarkenColor(set4, 3),
                MyStroke22 = sColor == s22 ? oBrush : Brushes.Black,
                MyThickness22 = sColor == s22 ? 3 : 1,

                MyColor23 = s23 = Helpers.AppHelper.DarkenColor(set4, 4),
                MyStroke23 = sColor == s23 ? oBrush : Brushes.Black,
                MyThickness23 = sColor == s23 ? 3 : 1,

                MyColor24 = s24 = Helpers.AppHelper.DarkenColor(set4, 5),
                MyStroke24 = sColor == s24 ? oBrush : Brushes.Black,
                MyThickness24 = sColor == s24 ? 3 : 1,

                MyColor25 = s25 = Helpers.AppHelper.DarkenColor(set4, 6),
                MyStroke25 = sColor == s25 ? oBrush : Brushes.Black,
                MyThickness25 = sColor == s25 ? 3 : 1,

                MyColor26 = s26 = Helpers.AppHelper.DarkenColor(set4, 7),
                MyStroke26 = sColor == s26 ? oBrush : Brushes.Black,
                MyThickness26 = sColor == s26 ? 3 : 1,

                selectedIndex = sColor != "" && (sColor == s10 || sColor == s11 || sColor == s12 || sColor == s13 || sColor == s14 || sColor == s15 ||
                sColor == s20 || sColor == s21 || sColor == s22 || sColor == s23 || sColor == s24 || sColor == s25 || sColor == s26) ? 4 : -1
            });

            // Tab 5, from set5. It uses the same construction, giving 5 on a match and -1
            // otherwise.
            myColors.Add(new MyColor()
            {
                DBColor = sColor,
                HeaderColor = set5,

                MyColor10 = s10 = Helpers.AppHelper.LightenColor(set5, 2),
                MyStroke10 = sColor == s10 ? oBrush : Brushes.Black,
                MyThickness10 = sColor == s10 ? 3 : 1,

                MyColor11 = s11 = Helpers.AppHelper.LightenColor(set5, 3),
                MyStroke11 = sColor == s11 ? oBrush : Brushes.Black,
                MyThickness11 = sColor == s11 ? 3 : 1,

                MyColor12 = s12 = Helpers.AppHelper.LightenColor(set5, 4),
                MyStroke12 = sColor == s12 ? oBrush : Brushes.Black,
                MyThickness12 = sColor == s12 ? 3 : 1,

                MyColor13 = s13 = Helpers.AppHelper.LightenColor(set5, 5),
                MyStroke13 = sColor == s13 ? oBrush : Brushes.Black,
                MyThickness13 = sColor == s13 ? 3 : 1,

                MyColor14 = s14 = Helpers.AppHelper.LightenColor(set5, 6),
                MyStroke14 = sColor == s14 ? oBrush : Brushes.Black,
                MyThickness14 = sColor == s14 ? 3 : 1,

                MyColor15 = s15 = Helpers.AppHelper.LightenColor(set5, 7),
                MyStroke15 = sColor == s15 ? oBrush : Brushes.Black,
                MyThickness15 = sColor == s15 ? 3 : 1,

                MyStroke16 = sColor == string.Empty ? oBrush : Brushes.Black,
                MyThickness16 = sColor == s16 ? 3 : 1,

                MyColor20 = s20 = Helpers.AppHelper.DarkenColor(set5, 1),
                MyStroke20 = sColor == s20 ? oBrush : Brushes.Black,
                MyThickness20 = sColor == s20 ? 3 : 1,

                MyColor21 = s21 = Helpers.AppHelper.DarkenColor(set5, 2),
                MyStroke21 = sColor == s21 ? oBrush : Brushes.Black,
                MyThickness21 = sColor == s21 ? 3 : 1,

                MyColor22 = s22 = Helpers.AppHelper.DarkenColor(set5, 3),
                MyStroke22 = sColor == s22 ? oBrush : Brushes.Black,
                MyThickness22 = sColor == s22 ? 3 : 1,

                MyColor23 = s23 = Helpers.AppHelper.DarkenColor(set5, 4),
                MyStroke23 = sColor == s23 ? oBrush : Brushes.Black,
                MyThickness23 = sColor == s23 ? 3 : 1,

                MyColor24 = s24 = Helpers.AppHelper.DarkenColor(set5, 5),
                MyStroke24 = sColor == s24 ? oBrush : Brushes.Black,
                MyThickness24 = sColor == s24 ? 3 : 1,

                MyColor25 = s25 = Helpers.AppHelper.DarkenColor(set5, 6),
                MyStroke25 = sColor == s25 ? oBrush : Brushes.Black,
                MyThickness25 = sColor == s25 ? 3 : 1,

                MyColor26 = s26 = Helpers.AppHelper.DarkenColor(set5, 7),
                MyStroke26 = sColor == s26 ? oBrush : Brushes.Black,
                MyThickness26 = sColor == s26 ? 3 : 1,

                selectedIndex = sColor != "" && (sColor == s10 || sColor == s11 || sColor == s12 || sColor == s13 || sColor == s14 || sColor == s15 ||
                sColor == s20 || sColor == s21 || sColor == s22 || sColor == s23 || sColor == s24 || sColor == s25 || sColor == s26) ? 5 : -1
            });

            // Tab 6, from set6, the last entry. Its shades are the values left in s10 to s26 once
            // LoadUI returns. selectedIndex is 6 on a match.
            myColors.Add(new MyColor()
            {
                DBColor = sColor,
                HeaderColor = set6,

                MyColor10 = s10 = Helpers.AppHelper.LightenColor(set6, 2),
                MyStroke10 = sColor == s10 ? oBrush : Brushes.Black,
                MyThickness10 = sColor == s10 ? 3 : 1,

                MyColor11 = s11 = Helpers.AppHelper.LightenColor(set6, 3),
                MyStroke11 = sColor == s11 ? oBrush : Brushes.Black,
                MyThickness11 = sColor == s11 ? 3 : 1,

                MyColor12 = s12 = Helpers.AppHelper.LightenColor(set6, 4),
                MyStroke12 = sColor == s12 ? oBrush : Brushes.Black,
                MyThickness12 = sColor == s12 ? 3 : 1,

                MyColor13 = s13 = Helpers.AppHelper.LightenColor(set6, 5),
                MyStroke13 = sColor == s13 ? oBrush : Brushes.Black,
                MyThickness13 = sColor == s13 ? 3 : 1,

                MyColor14 = s14 = Helpers.AppHelper.LightenColor(set6, 6),
                MyStroke14 = sColor == s14 ? oBrush : Brushes.Black,
                MyThickness14 = sColor == s14 ? 3 : 1,

                MyColor15 = s15 = Helpers.AppHelper.LightenColor(set6, 7),
                MyStroke15 = sColor == s15 ? oBrush : Brushes.Black,
                MyThickness15 = sColor == s15 ? 3 : 1,

                MyStroke16 = sColor == string.Empty ? oBrush : Brushes.Black,
                MyThickness16 = sColor == s16 ? 3 : 1,

                MyColor20 = s20 = Helpers.AppHelper.DarkenColor(set6, 1),
                MyStroke20 = sColor == s20 ? oBrush : Brushes.Black,
                MyThickness20 = sColor == s20 ? 3 : 1,

                MyColor21 = s21 = Helpers.AppHelper.DarkenColor(set6, 2),
                MyStroke21 = sColor == s21 ? oBrush : Brushes.Black,
                MyThickness21 = sColor == s21 ? 3 : 1,

                MyColor22 = s22 = Helpers.AppHelper.DarkenColor(set6, 3),
                MyStroke22 = sColor == s22 ? oBrush : Brushes.Black,
                MyThickness22 = sColor == s22 ? 3 : 1,

                MyColor23 = s23 = Helpers.AppHelper.DarkenColor(set6, 4),
                MyStroke23 = sColor == s23 ? oBrush : Brushes.Black,
                MyThickness23 = sColor == s23 ? 3 : 1,

                MyColor24 = s24 = Helpers.AppHelper.DarkenColor(set6, 5),
                MyStroke24 = sColor == s24 ? oBrush : Brushes.Black,
                MyThickness24 = sColor == s24 ? 3 : 1,

                MyColor25 = s25 = Helpers.AppHelper.DarkenColor(set6, 6),
                MyStroke25 = sColor == s25 ? oBrush : Brushes.Black,
                MyThickness25 = sColor == s25 ? 3 : 1,

                MyColor26 = s26 = Helpers.AppHelper.DarkenColor(set6, 7),
                MyStroke26 = sColor == s26 ? oBrush : Brushes.Black,
                MyThickness26 = sColor == s26 ? 3 : 1,

                selectedIndex = sColor != "" && (sColor == s10 || sColor == s11 || sColor == s12 || sColor == s13 || sColor == s14 || sColor == s15 ||
                sColor == s20 || sColor == s21 || sColor == s22 || sColor == s23 || sColor == s24 || sColor == s25 || sColor == s26) ? 6 : -1
            });

            // Picks the tab that claimed the stored colour. Every matching entry overwrites
            // tSelectedIndex, so if two tabs produce the same shade string the higher index wins;
            // with no match the value stays 0. Example: a stored value equal to LightenColor(set4,
            // 5) gives entries -1, -1, -1, -1, 4, -1, -1, so tab 4 opens. An empty value gives 0,
            // -1, -1, -1, -1, -1, -1, so tab 0 opens.
            for (int i = 0; i < myColors.Count; i++)
            {
                if (myColors[i].selectedIndex != -1)
                    tSelectedIndex = myColors[i].selectedIndex;
            }

            // The selected index is set after the items are bound. Only the value set here is
            // used to open the dialog.
            tabColor.ItemsSource = myColors;
            tabColor.SelectedIndex = tSelectedIndex;
        }

        /// <summary>
        /// Outlines one shade slot, chosen by key a, and rebinds the tabs so the change shows. Each
        /// case compares a with the string fetched for its own number, and the first equal case
        /// runs. A key equal to none changes no entry but still rebinds and reselects tab 0. Old
        /// outlines are not cleared here; every handler below that calls this clears them first
        /// through ResetStroke.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TopSelection(string a)
        {
            // Works on the list that is currently bound, which is the myColors instance itself. If
            // ItemsSource were not a List<MyColor>, obj would be null and the first indexer below
            // would throw.
            List<MyColor> obj = tabColor.ItemsSource as List<MyColor>;

            // Tab to reopen after rebinding. It copies SelectedIndex when that is 0 to 6. For -1
            // or any other value no inner case runs, so no outline changes except in the slot 16
            // case, and tab 0 is reopened.
            int index = 0;
            // The when guards are tried in order, each fetching its key string again as it is
            // evaluated, until one equals a.
            switch (a)
            {
                // Slot 10, the lightest-but-one shade from LightenColor factor 2. Only the open
                // tab's entry gets oBrush and thickness 3, so the same position on the other tabs
                // stays black.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431188):

                    // The seven inner cases differ only in the number: case n writes obj[n]. This
                    // relies on list entry n being bound as tab n.
                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke10 = oBrush;
                            obj[0].MyThickness10 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke10 = oBrush;
                            obj[1].MyThickness10 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke10 = oBrush;
                            obj[2].MyThickness10 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke10 = oBrush;
                            obj[3].MyThickness10 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke10 = oBrush;
                            obj[4].MyThickness10 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke10 = oBrush;
                            obj[5].MyThickness10 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke10 = oBrush;
                            obj[6].MyThickness10 = 3;
                            break;
                    }
                    break;

                // Slot 11, factor 3; same per-tab pattern on MyStroke11 and MyThickness11.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431196):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke11 = oBrush;
                            obj[0].MyThickness11 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke11 = oBrush;
                            obj[1].MyThickness11 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke11 = oBrush;
                            obj[2].MyThickness11 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke11 = oBrush;
                            obj[3].MyThickness11 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke11 = oBrush;
                            obj[4].MyThickness11 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke11 = oBrush;
                            obj[5].MyThickness11 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke11 = oBrush;
                            obj[6].MyThickness11 = 3;
                            break;
                    }
                    break;

                // Slot 12, factor 4; only the open tab's entry changes.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431204):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke12 = oBrush;
                            obj[0].MyThickness12 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke12 = oBrush;
                            obj[1].MyThickness12 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke12 = oBrush;
                            obj[2].MyThickness12 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke12 = oBrush;
                            obj[3].MyThickness12 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke12 = oBrush;
                            obj[4].MyThickness12 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke12 = oBrush;
                            obj[5].MyThickness12 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke12 = oBrush;
                            obj[6].MyThickness12 = 3;
                            break;
                    }
                    break;

                // Slot 13, factor 5; only the open tab's entry changes.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431212):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke13 = oBrush;
                            obj[0].MyThickness13 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke13 = oBrush;
                            obj[1].MyThickness13 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke13 = oBrush;
                            obj[2].MyThickness13 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke13 = oBrush;
                            obj[3].MyThickness13 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke13 = oBrush;
                            obj[4].MyThickness13 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke13 = oBrush;
                            obj[5].MyThickness13 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke13 = oBrush;
                            obj[6].MyThickness13 = 3;
                            break;
                    }
                    break;

                // Slot 14, factor 6; only the open tab's entry changes.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431220):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke14 = oBrush;
                            obj[0].MyThickness14 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke14 = oBrush;
                            obj[1].MyThickness14 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke14 = oBrush;
                            obj[2].MyThickness14 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke14 = oBrush;
                            obj[3].MyThickness14 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke14 = oBrush;
                            obj[4].MyThickness14 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke14 = oBrush;
                            obj[5].MyThickness14 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke14 = oBrush;
                            obj[6].MyThickness14 = 3;
                            break;
                    }
                    break;

                // Slot 15, the last light shade, factor 7; only the open tab's entry changes.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431228):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke15 = oBrush;
                            obj[0].MyThickness15 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke15 = oBrush;
                            obj[1].MyThickness15 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke15 = oBrush;
                            obj[2].MyThickness15 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke15 = oBrush;
                            obj[3].MyThickness15 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke15 = oBrush;
                            obj[4].MyThickness15 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke15 = oBrush;
                            obj[5].MyThickness15 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke15 = oBrush;
                            obj[6].MyThickness15 = 3;
                            break;
                    }
                    break;

                // Slot 16, the swatch with no derived colour. Here the inner switch only records
                // the open tab for reselection and writes no outline.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431236):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            break;
                        case 1:
                            index = 1;
                            break;
                        case 2:
                            index = 2;
                            break;
                        case 3:
                            index = 3;
                            break;
                        case 4:
                            index = 4;
                            break;
                        case 5:
                            index = 5;
                            break;
                        case 6:
                            index = 6;
                            break;
                    }

                    // Unlike every other slot, slot 16 is outlined on all seven entries, so the
                    // no-colour choice shows outlined whichever tab is opened next. These fixed
                    // indexes also require the list to hold at least seven entries.
                    obj[0].MyStroke16 = oBrush;
                    obj[0].MyThickness16 = 3;

                    obj[1].MyStroke16 = oBrush;
                    obj[1].MyThickness16 = 3;

                    obj[2].MyStroke16 = oBrush;
                    obj[2].MyThickness16 = 3;

                    obj[3].MyStroke16 = oBrush;
                    obj[3].MyThickness16 = 3;

                    obj[4].MyStroke16 = oBrush;
                    obj[4].MyThickness16 = 3;

                    obj[5].MyStroke16 = oBrush;
                    obj[5].MyThickness16 = 3;

                    obj[6].MyStroke16 = oBrush;
                    obj[6].MyThickness16 = 3;
                    break;

                // Slot 20, the first dark shade, DarkenColor factor 1; the same per-tab pattern as
                // the light slots.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431244):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke20 = oBrush;
                            obj[0].MyThickness20 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke20 = oBrush;
                            obj[1].MyThickness20 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke20 = oBrush;
                            obj[2].MyThickness20 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke20 = oBrush;
                            obj[3].MyThickness20 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke20 = oBrush;
                            obj[4].MyThickness20 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke20 = oBrush;
                            obj[5].MyThickness20 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke20 = oBrush;
                            obj[6].MyThickness20 = 3;
                            break;
                    }
                    break;

                // Slot 21, DarkenColor factor 2; only the open tab's entry changes.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431252):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke21 = oBrush;
                            obj[0].MyThickness21 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke21 = oBrush;
                            obj[1].MyThickness21 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke21 = oBrush;
                            obj[2].MyThickness21 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke21 = oBrush;
                            obj[3].MyThickness21 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke21 = oBrush;
                            obj[4].MyThickness21 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke21 = oBrush;
                            obj[5].MyThickness21 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke21 = oBrush;
                            obj[6].MyThickness21 = 3;
                            break;
                    }
                    break;

                // Slot 22, DarkenColor factor 3; only the open tab's entry changes.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431260):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke22 = oBrush;
                            obj[0].MyThickness22 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke22 = oBrush;
                            obj[1].MyThickness22 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke22 = oBrush;
                            obj[2].MyThickness22 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke22 = oBrush;
                            obj[3].MyThickness22 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke22 = oBrush;
                            obj[4].MyThickness22 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke22 = oBrush;
                            obj[5].MyThickness22 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke22 = oBrush;
                            obj[6].MyThickness22 = 3;
                            break;
                    }
                    break;

                // Slot 23, DarkenColor factor 4; only the open tab's entry changes.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431268):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke23 = oBrush;
                            obj[0].MyThickness23 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke23 = oBrush;
                            obj[1].MyThickness23 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke23 = oBrush;
                            obj[2].MyThickness23 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke23 = oBrush;
                            obj[3].MyThickness23 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke23 = oBrush;
                            obj[4].MyThickness23 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke23 = oBrush;
                            obj[5].MyThickness23 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke23 = oBrush;
                            obj[6].MyThickness23 = 3;
                            break;
                    }
                    break;

                // Slot 24, DarkenColor factor 5; only the open tab's entry changes.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431276):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke24 = oBrush;
                            obj[0].MyThickness24 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke24 = oBrush;
                            obj[1].MyThickness24 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke24 = oBrush;
                            obj[2].MyThickness24 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke24 = oBrush;
                            obj[3].MyThickness24 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke24 = oBrush;
                            obj[4].MyThickness24 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke24 = oBrush;
                            obj[5].MyThickness24 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke24 = oBrush;
                            obj[6].MyThickness24 = 3;
                            break;
                    }
                    break;

                // Slot 25, DarkenColor factor 6; only the open tab's entry changes.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431284):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke25 = oBrush;
                            obj[0].MyThickness25 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke25 = oBrush;
                            obj[1].MyThickness25 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke25 = oBrush;
                            obj[2].MyThickness25 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke25 = oBrush;
                            obj[3].MyThickness25 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke25 = oBrush;
                            obj[4].MyThickness25 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke25 = oBrush;
                            obj[5].MyThickness25 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke25 = oBrush;
                            obj[6].MyThickness25 = 3;
                            break;
                    }
                    break;

                // Slot 26, DarkenColor factor 7, the last dark shade; only the open tab's entry
                // changes.
                case string s when s == ActivateMenus.z4YfmDYFPOC(431292):

                    switch (tabColor.SelectedIndex)
                    {
                        case 0:
                            index = 0;
                            obj[0].MyStroke26 = oBrush;
                            obj[0].MyThickness26 = 3;
                            break;
                        case 1:
                            index = 1;
                            obj[1].MyStroke26 = oBrush;
                            obj[1].MyThickness26 = 3;
                            break;
                        case 2:
                            index = 2;
                            obj[2].MyStroke26 = oBrush;
                            obj[2].MyThickness26 = 3;
                            break;
                        case 3:
                            index = 3;
                            obj[3].MyStroke26 = oBrush;
                            obj[3].MyThickness26 = 3;
                            break;
                        case 4:
                            index = 4;
                            obj[4].MyStroke26 = oBrush;
                            obj[4].MyThickness26 = 3;
                            break;
                        case 5:
                            index = 5;
                            obj[5].MyStroke26 = oBrush;
                            obj[5].MyThickness26 = 3;
                            break;
                        case 6:
                            index = 6;
                            obj[6].MyStroke26 = oBrush;
                            obj[6].MyThickness26 = 3;
                            break;
                    }
                    break;
            }

            // MyColor raises no change notification, so writes to its properties do not reach
            // bound controls by themselves. Clearing ItemsSource and assigning the same list again
            // makes the tabs rebuild from the current values. Clearing also drops the selection,
            // which is why index is reapplied afterwards.
            tabColor.ItemsSource = null;
            tabColor.ItemsSource = obj;
            // Blocks the calling thread for 250 milliseconds between rebinding and reselecting;
            // the window handles no input during that pause.
            Thread.Sleep(250);
            // Reopens the tab that was open before the rebind, or tab 0 when SelectedIndex was
            // outside 0 to 6.
            tabColor.SelectedIndex = index;
            // Forces a synchronous layout pass, so the rebuilt tab and its outlines are measured
            // before the handler returns.
            tabColor.UpdateLayout();
        }

        /// <summary>
        /// Sets every shade slot on every entry back to a black outline of thickness 1. It changes
        /// only the data objects. Because MyColor raises no notifications, the screen shows the
        /// reset only after the next rebind. The numbered myColor handlers and the no-colour
        /// handler get that rebind from TopSelection right after.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ResetStroke()
        {
            // Uses the same bound list as TopSelection, but loops over Count rather than fixed
            // positions, so it handles any number of entries. A null obj would throw on Count.
            List<MyColor> obj = tabColor.ItemsSource as List<MyColor>;
            for (int i = 0; i < obj.Count; i++)
            {
                obj[i].MyStroke10 = Brushes.Black;
                obj[i].MyThickness10 = 1;

                obj[i].MyStroke11 = Brushes.Black;
                obj[i].MyThickness11 = 1;

                obj[i].MyStroke12 = Brushes.Black;
                obj[i].MyThickness12 = 1;

                obj[i].MyStroke13 = Brushes.Black;
                obj[i].MyThickness13 = 1;

                obj[i].MyStroke14 = Brushes.Black;
                obj[i].MyThickness14 = 1;

                obj[i].MyStroke15 = Brushes.Black;
                obj[i].MyThickness15 = 1;

                // Slot 16 is reset too, so picking a shade removes the outline the no-colour case
                // put on all seven entries.
                obj[i].MyStroke16 = Brushes.Black;
                obj[i].MyThickness16 = 1;

                obj[i].MyStroke20 = Brushes.Black;
                obj[i].MyThickness20 = 1;

                obj[i].MyStroke21 = Brushes.Black;
                obj[i].MyThickness21 = 1;

                obj[i].MyStroke22 = Brushes.Black;
                obj[i].MyThickness22 = 1;

                obj[i].MyStroke23 = Brushes.Black;
                obj[i].MyThickness23 = 1;

                obj[i].MyStroke24 = Brushes.Black;
                obj[i].MyThickness24 = 1;

                obj[i].MyStroke25 = Brushes.Black;
                obj[i].MyThickness25 = 1;

                obj[i].MyStroke26 = Brushes.Black;
                obj[i].MyThickness26 = 1;
            }
        }

        /// <summary>
        /// Records the clicked shade and clears all outlines. For a solid colour fill, ToString
        /// gives the colour as #AARRGGBB hex text, and that text becomes sGetColor. This handler
        /// does not rebind, so the cleared outlines appear only when TopSelection runs afterwards,
        /// as in the handlers that call this one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Ellipse_MouseLeftButtonUp10(object sender, MouseButtonEventArgs e)
        {
            // sender must be an Ellipse with a Fill. Any other sender makes myColor null, and the
            // next line throws; a null Fill throws the same way.
            Ellipse myColor = sender as Ellipse;
            // Overwrites any earlier pick, so only the last clicked shade reaches Save.
            sGetColor = myColor.Fill.ToString();
            ResetStroke();
        }

        /// <summary>
        /// Click on a shade swatch: it records the fill and clears outlines first, then outlines
        /// the slot named by its key. The order matters, because running TopSelection first would
        /// have its new outline wiped by ResetStroke. The key must equal one of TopSelection's case
        /// strings for any outline to appear.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp20(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431300));
        }

        /// <summary>
        /// Same two steps as the handler above, with its own slot key for TopSelection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp21(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431308));
        }

        /// <summary>
        /// Same record-clear-outline sequence, passing its own key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp22(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431316));
        }

        /// <summary>
        /// Same sequence. sGetColor comes from this swatch's Fill, not from the key, so the key
        /// only decides which outline is drawn.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp23(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431324));
        }

        /// <summary>
        /// Same sequence with its own key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp24(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431332));
        }

        /// <summary>
        /// Same sequence with its own key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp25(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431340));
        }

        /// <summary>
        /// The no-colour choice. sGetColor becomes empty instead of a fill string, and outlines are
        /// cleared directly because no Ellipse is read, so this handler accepts any sender.
        /// TopSelection then runs with this handler's key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SystemNone_MouseLeftButtonUp26(object sender, MouseButtonEventArgs e)
        {
            // Empty is also the stored value that LoadUI maps to tab 0 with every slot 16
            // outlined.
            sGetColor = string.Empty;
            ResetStroke();
            TopSelection(ActivateMenus.z4YfmDYFPOC(431348));
        }

        /// <summary>
        /// Same record-clear-outline sequence as the numbered handlers above, with its own key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp27(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431356));
        }

        /// <summary>
        /// Same sequence with its own key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp28(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431364));
        }

        /// <summary>
        /// Same sequence with its own key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp29(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431372));
        }

        /// <summary>
        /// Same sequence with its own key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp210(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431380));
        }

        /// <summary>
        /// Same sequence with its own key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp211(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431388));
        }

        /// <summary>
        /// Same sequence with its own key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp212(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431396));
        }

        /// <summary>
        /// Same sequence with its own key; like every shade handler, it needs an Ellipse sender.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myColor_MouseLeftButtonUp213(object sender, MouseButtonEventArgs e)
        {
            Ellipse_MouseLeftButtonUp10(sender, e);
            TopSelection(ActivateMenus.z4YfmDYFPOC(431404));
        }

        /// <summary>
        /// Accepts the pick and leaves sGetColor as last set. Setting DialogResult is valid only
        /// when the window was opened with ShowDialog, which then returns true to its caller; on a
        /// window not shown that way WPF throws InvalidOperationException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Returns false to the ShowDialog caller. sGetColor is not cleared, so it may still hold a
        /// clicked shade; the result, not the string, tells whether the pick was accepted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Data for one tab: its base colour, the stored value, its claim on the opening tab, and
        /// for each shade slot a colour string, an outline brush and an outline thickness. Slots 10
        /// to 15 are light shades, 16 is the no-colour swatch and 20 to 26 are dark shades. The
        /// properties are plain auto-properties with no change notification, so edits show only
        /// after the list is rebound.
        /// </summary>
        public class MyColor
        {
            /// <summary>
            /// Base colour string this tab's shades were derived from.
            /// </summary>
            public string HeaderColor { get; set; }
            /// <summary>
            /// Copy of the department's stored colour, identical on every entry.
            /// </summary>
            public string DBColor { get; set; }
            /// <summary>
            /// This entry's own list position when one of its shades equals the stored colour,
            /// otherwise -1. Only LoadUI's scan reads it, and clicks never update it.
            /// </summary>
            public int selectedIndex { get; set; }

            /// <summary>
            /// Shade string from LightenColor with factor 2. The outline pair after it is oBrush
            /// with thickness 3 when this shade is the choice, black with thickness 1 otherwise.
            /// </summary>
            public string MyColor10 { get; set; }
            public SolidColorBrush MyStroke10 { get; set; }
            /// <summary>
            /// Outline thickness; this class only ever sets 1 or 3.
            /// </summary>
            public int MyThickness10 { get; set; }

            public string MyColor11 { get; set; }
            public SolidColorBrush MyStroke11 { get; set; }
            public int MyThickness11 { get; set; }

            public string MyColor12 { get; set; }
            public SolidColorBrush MyStroke12 { get; set; }
            public int MyThickness12 { get; set; }

            public string MyColor13 { get; set; }
            public SolidColorBrush MyStroke13 { get; set; }
            public int MyThickness13 { get; set; }

            public string MyColor14 { get; set; }
            public SolidColorBrush MyStroke14 { get; set; }
            public int MyThickness14 { get; set; }

            public string MyColor15 { get; set; }
            public SolidColorBrush MyStroke15 { get; set; }
            public int MyThickness15 { get; set; }

            /// <summary>
            /// Slot 16 has only an outline pair and no colour string. LoadUI outlines it on every
            /// entry when the stored colour is empty, and TopSelection does the same for the
            /// no-colour click.
            /// </summary>
            public SolidColorBrush MyStroke16 { get; set; }
            public int MyThickness16 { get; set; }

            /// <summary>
            /// Dark shades start here: DarkenColor factor 1 for slot 20, rising by one per slot to
            /// factor 7 for slot 26.
            /// </summary>
            public string MyColor20 { get; set; }
            public SolidColorBrush MyStroke20 { get; set; }
            public int MyThickness20 { get; set; }

            public string MyColor21 { get; set; }
            public SolidColorBrush MyStroke21 { get; set; }
            public int MyThickness21 { get; set; }

            public string MyColor22 { get; set; }
            public SolidColorBrush MyStroke22 { get; set; }
            public int MyThickness22 { get; set; }

            public string MyColor23 { get; set; }
            public SolidColorBrush MyStroke23 { get; set; }
            public int MyThickness23 { get; set; }

            public string MyColor24 { get; set; }
            public SolidColorBrush MyStroke24 { get; set; }
            public int MyThickness24 { get; set; }

            public string MyColor25 { get; set; }
            public SolidColorBrush MyStroke25 { get; set; }
            public int MyThickness25 { get; set; }

            public string MyColor26 { get; set; }
            public SolidColorBrush MyStroke26 { get; set; }
            public int MyThickness26 { get; set; }
        }
    }
}
