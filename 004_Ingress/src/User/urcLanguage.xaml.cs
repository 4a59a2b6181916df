/*
 * A WPF user control that edits one language entry: a language picked from a fixed list, plus a
 * spoken score and a written score. It works on an ObjLanguage that the caller passes in. The
 * constructor keeps that object and sets the translated captions. It then fills the combo and
 * configures the input masks, and finally copies the object's values into the editors. The only
 * field this control writes on the shared object is isDelete, which the delete button sets before
 * removing the control from its StackPanel. EnableController lets the host switch the whole row
 * between editable and read-only.
 */
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for urcLanguage.xaml
    /// </summary>
    public partial class urcLanguage : UserControl
    {
        /// <summary>
        /// The same ObjLanguage instance the caller supplied, so code holding that reference sees
        /// isDelete change after the user deletes this row.
        /// </summary>
        public ObjLanguage objLanguage;

        /// <summary>
        /// The constructor needs a non-null obj. If obj is null, populateValues throws a
        /// NullReferenceException when it reads obj.Language.
        /// </summary>
        public urcLanguage(ObjLanguage obj)
        {
            InitializeComponent();

            objLanguage           = new ObjLanguage();

            // Stores the caller's reference rather than a copy, which is what makes the isDelete
            // flag visible outside this control.
            objLanguage           = obj;
            // The order matters: captions first, then the combo's items and masks, and only then
            // the values. The stored language code can only select an entry once ItemsSource and
            // ValueMember are in place, and the masks are configured before the score text is
            // assigned.
            PopulateLanguage();
            populateCombo();
            populateValues();
        }

        /// <summary>
        /// Each caption comes from clsFuncs.PopulateMultilangual, keyed by an English word.
        /// Whatever string it returns is shown as is.
        /// </summary>
        private void PopulateLanguage()
        {
            tblLanguage.Text      = clsFuncs.PopulateMultilangual("Language");
            tblSpoken.Text        = clsFuncs.PopulateMultilangual("Spoken");
            tblWritten.Text       = clsFuncs.PopulateMultilangual("Written");
            btnDelete.Content     = clsFuncs.PopulateMultilangual("Delete");


        }
        /// <summary>
        /// Binds the language list to the combo and sets both score boxes to the same numeric input
        /// rule.
        /// </summary>
        private void populateCombo()
        {
            List<Combo> obj     = _Selection();

            cboLanguage.ItemsSource          = obj;
            // The combo shows each item's sDisplay text, and its EditValue is the item's integer
            // iValue. Language codes, not names, flow in and out of the combo.
            cboLanguage.DisplayMember        = "sDisplay";
            cboLanguage.ValueMember          = "iValue";
            // Starts with no selection. populateValues replaces this straight away with the stored
            // code.
            cboLanguage.EditValue            = null;

            // The pattern accepts up to three digits, optionally followed by a dot and one or two
            // digits. For example "100", "7.5" and "12.25" match, while "1234" and "1.234" do not.
            // Because the integer part may have zero digits, ".5" also matches.
            txtSpoken.Mask                  = @"\d{0,3}(\.\d{1,2})?";
            txtSpoken.MaskType              = MaskType.RegEx;
            // AllowNullInput lets the user clear the box entirely, which pairs with populateValues
            // showing a score of 0 as an empty box.
            txtSpoken.AllowNullInput        = true;
            txtSpoken.MaskAutoComplete      = AutoCompleteType.Optimistic;


            // The written score uses exactly the same pattern and settings as the spoken score, so
            // a change to one rule should be mirrored here.
            txtWritten.Mask                 = @"\d{0,3}(\.\d{1,2})?";
            txtWritten.MaskType             = MaskType.RegEx;
            txtWritten.AllowNullInput       = true;
            txtWritten.MaskAutoComplete     = AutoCompleteType.Optimistic;
        }
        /// <summary>
        /// Copies the shared object's values into the editors. It runs after populateCombo so the
        /// combo already has items to match against.
        /// </summary>
        private void populateValues()
        {
            // The stored integer is matched against iValue. A Language of 0 selects the blank
            // first entry, and 43 selects the entry built from the "English" key.
            cboLanguage.EditValue            = objLanguage.Language;
            // A value of 0 is shown as an empty box, so "no score" and "score 0" look the same on
            // screen. For example Spoken = 0 gives "", while Spoken = 7.5 gives "7.5".
            txtSpoken.Text                   = objLanguage.Spoken == 0 ? "" : objLanguage.Spoken.ToString();
            // Same zero-to-empty rule as the spoken score.
            txtWritten.Text                  = objLanguage.Written == 0 ? "" : objLanguage.Written.ToString();
            // Hidden keeps the button's layout space, unlike Collapsed, so rows with and without a
            // delete button keep the same width.
            btnDelete.Visibility             = objLanguage.visibleDelete == false ? Visibility.Hidden : Visibility.Visible; 
        }

        /// <summary>
        /// Switches the row between editable and read-only, for example when the host form toggles
        /// edit mode.
        /// </summary>
        public void EnableController(bool isEnabled)
        {
            // The chained assignment sets IsEnabled and IsTabStop to the same value, so disabled
            // editors are also skipped by the Tab key.
            cboLanguage.IsEnabled         = cboLanguage.IsTabStop         = isEnabled;
            txtSpoken.IsEnabled           = txtSpoken.IsTabStop           = isEnabled;
            txtWritten.IsEnabled          = txtWritten.IsTabStop          = isEnabled;

            // The delete button only has IsEnabled set. Its IsTabStop is left at whatever the XAML
            // gives it.
            btnDelete.IsEnabled           = isEnabled;
        }
         
        /// <summary>
        /// Deletion has two effects. The shared object is flagged so the owner can act on it later,
        /// and this control is removed from the visual tree.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before the removal. If the cast or Remove below throws, the object
            // is still marked as deleted.
            objLanguage.isDelete      = true;
             
            // This assumes the control sits directly inside a StackPanel. Any other parent type
            // makes the cast throw an InvalidCastException, and with no parent the cast yields
            // null and the next line throws.
            StackPanel parent         = (StackPanel)this.Parent;
            // After removal nothing in the panel refers to this control, but the caller's
            // ObjLanguage still exists with isDelete set to true.
            parent.Children.Remove(this);
        }
        /// <summary>
        /// Builds the combo's item list: one blank entry with code 0, followed by 130 languages
        /// with codes 1 to 130 in list order. The codes are the values stored in
        /// ObjLanguage.Language, so inserting or reordering entries changes which language a stored
        /// code refers to. New entries keep existing meanings only when appended with fresh codes.
        /// </summary>
        private List<Combo> _Selection()
        {
            List<Combo> obj     = new List<Combo>();

            // The blank entry with code 0 gives an unset Language something to match, so the combo
            // shows empty instead of an unmatched value.
            obj.Add(new Combo() { iValue = 0, sDisplay = "" });
            // Each display text goes through PopulateMultilangual, so the visible names follow the
            // same translation lookup as the captions, while the codes stay fixed.
            obj.Add(new Combo() { iValue = 1, sDisplay = clsFuncs.PopulateMultilangual("Afar") });
            obj.Add(new Combo() { iValue = 2, sDisplay = clsFuncs.PopulateMultilangual("Abkhaz") });
            obj.Add(new Combo() { iValue = 3, sDisplay = clsFuncs.PopulateMultilangual("Afrikaans") });
            obj.Add(new Combo() { iValue = 4, sDisplay = clsFuncs.PopulateMultilangual("Akan") });
            obj.Add(new Combo() { iValue = 5, sDisplay = clsFuncs.PopulateMultilangual("Albanian") });
            obj.Add(new Combo() { iValue = 6, sDisplay = clsFuncs.PopulateMultilangual("Amharic") });
            obj.Add(new Combo() { iValue = 7, sDisplay = clsFuncs.PopulateMultilangual("Arabic") });
            obj.Add(new Combo() { iValue = 8, sDisplay = clsFuncs.PopulateMultilangual("Aragonese") });
            obj.Add(new Combo() { iValue = 9, sDisplay = clsFuncs.PopulateMultilangual("Armenian") });
            obj.Add(new Combo() { iValue = 10, sDisplay = clsFuncs.PopulateMultilangual("Assamese") });
            obj.Add(new Combo() { iValue = 11, sDisplay = clsFuncs.PopulateMultilangual("Avaric") });
            obj.Add(new Combo() { iValue = 12, sDisplay = clsFuncs.PopulateMultilangual("Avestan") });
            obj.Add(new Combo() { iValue = 13, sDisplay = clsFuncs.PopulateMultilangual("Aymara") });
            obj.Add(new Combo() { iValue = 14, sDisplay = clsFuncs.PopulateMultilangual("Azerbaijani") });
            obj.Add(new Combo() { iValue = 15, sDisplay = clsFuncs.PopulateMultilangual("Bambara") });
            obj.Add(new Combo() { iValue = 16, sDisplay = clsFuncs.PopulateMultilangual("Bashkir") });
            obj.Add(new Combo() { iValue = 17, sDisplay = clsFuncs.PopulateMultilangual("Basque") });
            obj.Add(new Combo() { iValue = 18, sDisplay = clsFuncs.PopulateMultilangual("Belarusian") });
            obj.Add(new Combo() { iValue = 19, sDisplay = clsFuncs.PopulateMultilangual("Bengali") });
            obj.Add(new Combo() { iValue = 20, sDisplay = clsFuncs.PopulateMultilangual("Bihari")});
            obj.Add(new Combo() { iValue = 21, sDisplay = clsFuncs.PopulateMultilangual("Bislama") });
            obj.Add(new Combo() { iValue = 22, sDisplay = clsFuncs.PopulateMultilangual("Bosnian") });
            obj.Add(new Combo() { iValue = 23, sDisplay = clsFuncs.PopulateMultilangual("Breton") });
            obj.Add(new Combo() { iValue = 24, sDisplay = clsFuncs.PopulateMultilangual("Bulgarian") });
            obj.Add(new Combo() { iValue = 25, sDisplay = clsFuncs.PopulateMultilangual("Burmese") });
            obj.Add(new Combo() { iValue = 26, sDisplay = clsFuncs.PopulateMultilangual("Byelorussian") });
            obj.Add(new Combo() { iValue = 27, sDisplay = clsFuncs.PopulateMultilangual("Catalan") });
            obj.Add(new Combo() { iValue = 28, sDisplay = clsFuncs.PopulateMultilangual("Chamorro") });
            obj.Add(new Combo() { iValue = 29, sDisplay = clsFuncs.PopulateMultilangual("Chechen") });
            // One key containing semicolons is passed as a single string to PopulateMultilangual,
            // just like any other key.
            obj.Add(new Combo() { iValue = 30, sDisplay = clsFuncs.PopulateMultilangual("Chichewa; Chewa; Nyanja") });
            obj.Add(new Combo() { iValue = 31, sDisplay = clsFuncs.PopulateMultilangual("Chinese") });
            obj.Add(new Combo() { iValue = 32, sDisplay = clsFuncs.PopulateMultilangual("Chuvash") });
            obj.Add(new Combo() { iValue = 33, sDisplay = clsFuncs.PopulateMultilangual("Cornish") });
            obj.Add(new Combo() { iValue = 34, sDisplay = clsFuncs.PopulateMultilangual("Corsican") });
            obj.Add(new Combo() { iValue = 35, sDisplay = clsFuncs.PopulateMultilangual("Cree") });
            obj.Add(new Combo() { iValue = 36, sDisplay = clsFuncs.PopulateMultilangual("Croatian") });
            obj.Add(new Combo() { iValue = 37, sDisplay = clsFuncs.PopulateMultilangual("Czech") });
            obj.Add(new Combo() { iValue = 38, sDisplay = clsFuncs.PopulateMultilangual("Danish") });
            obj.Add(new Combo() { iValue = 39, sDisplay = clsFuncs.PopulateMultilangual("Dimli") });
            obj.Add(new Combo() { iValue = 40, sDisplay = clsFuncs.PopulateMultilangual("Divehi") });
            obj.Add(new Combo() { iValue = 41, sDisplay = clsFuncs.PopulateMultilangual("Dutch") });
            obj.Add(new Combo() { iValue = 42, sDisplay = clsFuncs.PopulateMultilangual("Dzongkha") });
            obj.Add(new Combo() { iValue = 43, sDisplay = clsFuncs.PopulateMultilangual("English") });
            obj.Add(new Combo() { iValue = 44, sDisplay = clsFuncs.PopulateMultilangual("Esperanto") });
            obj.Add(new Combo() { iValue = 45, sDisplay = clsFuncs.PopulateMultilangual("Estonian") });
            obj.Add(new Combo() { iValue = 46, sDisplay = clsFuncs.PopulateMultilangual("Ewe") });
            obj.Add(new Combo() { iValue = 47, sDisplay = clsFuncs.PopulateMultilangual("Faroese") });
            obj.Add(new Combo() { iValue = 48, sDisplay = clsFuncs.PopulateMultilangual("Fijian") });
            obj.Add(new Combo() { iValue = 49, sDisplay = clsFuncs.PopulateMultilangual("Finnish") });
            obj.Add(new Combo() { iValue = 50, sDisplay = clsFuncs.PopulateMultilangual("French")});
            obj.Add(new Combo() { iValue = 51, sDisplay = clsFuncs.PopulateMultilangual("Fula") });
            obj.Add(new Combo() { iValue = 52, sDisplay = clsFuncs.PopulateMultilangual("Gaelic") });
            obj.Add(new Combo() { iValue = 53, sDisplay = clsFuncs.PopulateMultilangual("Galician") });
            obj.Add(new Combo() { iValue = 54, sDisplay = clsFuncs.PopulateMultilangual("Ganda") });
            obj.Add(new Combo() { iValue = 55, sDisplay = clsFuncs.PopulateMultilangual("Georgian") });
            obj.Add(new Combo() { iValue = 56, sDisplay = clsFuncs.PopulateMultilangual("German") });
            // The comma is part of the key string; the text is not split into two entries.
            obj.Add(new Combo() { iValue = 57, sDisplay = clsFuncs.PopulateMultilangual("Greek,Modern") });
            obj.Add(new Combo() { iValue = 58, sDisplay = clsFuncs.PopulateMultilangual("Guarani") });
            obj.Add(new Combo() { iValue = 59, sDisplay = clsFuncs.PopulateMultilangual("Gujarati") });
            obj.Add(new Combo() { iValue = 60, sDisplay = clsFuncs.PopulateMultilangual("Haitian") });
            obj.Add(new Combo() { iValue = 61, sDisplay = clsFuncs.PopulateMultilangual("Hausa") });
            obj.Add(new Combo() { iValue = 62, sDisplay = clsFuncs.PopulateMultilangual("Hebrew (modern)") });
            obj.Add(new Combo() { iValue = 63, sDisplay = clsFuncs.PopulateMultilangual("Herero") });
            obj.Add(new Combo() { iValue = 64, sDisplay = clsFuncs.PopulateMultilangual("Hindi") });
            obj.Add(new Combo() { iValue = 65, sDisplay = clsFuncs.PopulateMultilangual("Hiri Motu") });
            obj.Add(new Combo() { iValue = 66, sDisplay = clsFuncs.PopulateMultilangual("Hungarian") });
            obj.Add(new Combo() { iValue = 67, sDisplay = clsFuncs.PopulateMultilangual("Icelandic")});
            obj.Add(new Combo() { iValue = 68, sDisplay = clsFuncs.PopulateMultilangual("Ido") });
            obj.Add(new Combo() { iValue = 69, sDisplay = clsFuncs.PopulateMultilangual("Indonesian") });
            obj.Add(new Combo() { iValue = 70, sDisplay = clsFuncs.PopulateMultilangual("Interlingua")});
            obj.Add(new Combo() { iValue = 71, sDisplay = clsFuncs.PopulateMultilangual("Interlingue") });
            obj.Add(new Combo() { iValue = 72, sDisplay = clsFuncs.PopulateMultilangual("Inuktitut") });
            obj.Add(new Combo() { iValue = 73, sDisplay = clsFuncs.PopulateMultilangual("Inupiaq") });
            obj.Add(new Combo() { iValue = 74, sDisplay = clsFuncs.PopulateMultilangual("Irish") });
            obj.Add(new Combo() { iValue = 75, sDisplay = clsFuncs.PopulateMultilangual("Italian") });
            obj.Add(new Combo() { iValue = 76, sDisplay = clsFuncs.PopulateMultilangual("Japanese") });
            obj.Add(new Combo() { iValue = 77, sDisplay = clsFuncs.PopulateMultilangual("Javanese") });
            obj.Add(new Combo() { iValue = 78, sDisplay = clsFuncs.PopulateMultilangual("Kalaallisut")});
            obj.Add(new Combo() { iValue = 79, sDisplay = clsFuncs.PopulateMultilangual("Kannada") });
            obj.Add(new Combo() { iValue = 80, sDisplay = clsFuncs.PopulateMultilangual("Kanuri") });
            obj.Add(new Combo() { iValue = 81, sDisplay = clsFuncs.PopulateMultilangual("Kashmiri") });
            obj.Add(new Combo() { iValue = 82, sDisplay = clsFuncs.PopulateMultilangual("Kazakh") });
            obj.Add(new Combo() { iValue = 83, sDisplay = clsFuncs.PopulateMultilangual("Khmer") });
            obj.Add(new Combo() { iValue = 84, sDisplay = clsFuncs.PopulateMultilangual("Kikuyu; Gikuyu") });
            obj.Add(new Combo() { iValue = 85, sDisplay = clsFuncs.PopulateMultilangual("Kinyarwanda") });
            obj.Add(new Combo() { iValue = 86, sDisplay = clsFuncs.PopulateMultilangual("Kirundi") });
            obj.Add(new Combo() { iValue = 87, sDisplay = clsFuncs.PopulateMultilangual("Kirghiz") });
            obj.Add(new Combo() { iValue = 88, sDisplay = clsFuncs.PopulateMultilangual("Komi") });
            obj.Add(new Combo() { iValue = 89, sDisplay = clsFuncs.PopulateMultilangual("Kongo") });
            obj.Add(new Combo() { iValue = 90, sDisplay = clsFuncs.PopulateMultilangual("Korean") });
            obj.Add(new Combo() { iValue = 91, sDisplay = clsFuncs.PopulateMultilangual("Kurdish") });
            obj.Add(new Combo() { iValue = 92, sDisplay = clsFuncs.PopulateMultilangual("Kwanyama") });
            obj.Add(new Combo() { iValue = 93, sDisplay = clsFuncs.PopulateMultilangual("Lao") });
            obj.Add(new Combo() { iValue = 94, sDisplay = clsFuncs.PopulateMultilangual("Latin") });
            obj.Add(new Combo() { iValue = 95, sDisplay = clsFuncs.PopulateMultilangual("Latvian") });
            obj.Add(new Combo() { iValue = 96, sDisplay = clsFuncs.PopulateMultilangual("Limburgish") });
            obj.Add(new Combo() { iValue = 97, sDisplay = clsFuncs.PopulateMultilangual("Lingala") });
            obj.Add(new Combo() { iValue = 98, sDisplay = clsFuncs.PopulateMultilangual("Lithuanian")});
            obj.Add(new Combo() { iValue = 99, sDisplay = clsFuncs.PopulateMultilangual("Luba-Katanga")});
            obj.Add(new Combo() { iValue = 100, sDisplay = clsFuncs.PopulateMultilangual("Luxembourgish")});
            obj.Add(new Combo() { iValue = 101, sDisplay = clsFuncs.PopulateMultilangual("Macedonian") });
            obj.Add(new Combo() { iValue = 102, sDisplay = clsFuncs.PopulateMultilangual("Malagasy") });
            obj.Add(new Combo() { iValue = 103, sDisplay = clsFuncs.PopulateMultilangual("Malay") });
            obj.Add(new Combo() { iValue = 104, sDisplay = clsFuncs.PopulateMultilangual("Malayalam")});
            obj.Add(new Combo() { iValue = 105, sDisplay = clsFuncs.PopulateMultilangual("Maltese")});
            obj.Add(new Combo() { iValue = 106, sDisplay = clsFuncs.PopulateMultilangual("Manx") });
            obj.Add(new Combo() { iValue = 107, sDisplay = clsFuncs.PopulateMultilangual("Maori") });
            obj.Add(new Combo() { iValue = 108, sDisplay = clsFuncs.PopulateMultilangual("Marathi")});
            obj.Add(new Combo() { iValue = 109, sDisplay = clsFuncs.PopulateMultilangual("Marshallese")});
            obj.Add(new Combo() { iValue = 110, sDisplay = clsFuncs.PopulateMultilangual("Moldovan") });
            obj.Add(new Combo() { iValue = 111, sDisplay = clsFuncs.PopulateMultilangual("Mongolian") });
            obj.Add(new Combo() { iValue = 112, sDisplay = clsFuncs.PopulateMultilangual("Nauruan") });
            obj.Add(new Combo() { iValue = 113, sDisplay = clsFuncs.PopulateMultilangual("Navajo") });
            obj.Add(new Combo() { iValue = 114, sDisplay = clsFuncs.PopulateMultilangual("Ndonga") });
            obj.Add(new Combo() { iValue = 115, sDisplay = clsFuncs.PopulateMultilangual("Northern Ndebele") });
            obj.Add(new Combo() { iValue = 116, sDisplay = clsFuncs.PopulateMultilangual("Nepalese") });
            obj.Add(new Combo() { iValue = 117, sDisplay = clsFuncs.PopulateMultilangual("Norwegian")});
            obj.Add(new Combo() { iValue = 118, sDisplay = clsFuncs.PopulateMultilangual("Norwegian Nynorsk") });
            // The key contains a non-ASCII character, so any lookup keyed on these strings must
            // use the exact same characters.
            obj.Add(new Combo() { iValue = 119, sDisplay = clsFuncs.PopulateMultilangual("Norwegian Bokmål") });
            obj.Add(new Combo() { iValue = 120, sDisplay = clsFuncs.PopulateMultilangual("Nuosu") });
            obj.Add(new Combo() { iValue = 121, sDisplay = clsFuncs.PopulateMultilangual("Southern Ndebele")});
            obj.Add(new Combo() { iValue = 122, sDisplay = clsFuncs.PopulateMultilangual("Occitan")});
            obj.Add(new Combo() { iValue = 123, sDisplay = clsFuncs.PopulateMultilangual("Ojibwe") });
            obj.Add(new Combo() { iValue = 124, sDisplay = clsFuncs.PopulateMultilangual("Old Church Slavonic") });
            obj.Add(new Combo() { iValue = 125, sDisplay = clsFuncs.PopulateMultilangual("Oriya") });
            obj.Add(new Combo() { iValue = 126, sDisplay = clsFuncs.PopulateMultilangual("Oromo")});
            obj.Add(new Combo() { iValue = 127, sDisplay = clsFuncs.PopulateMultilangual("Ossetian") });
            // Another non-ASCII key; changing its spelling here changes the string passed to
            // PopulateMultilangual.
            obj.Add(new Combo() { iValue = 128, sDisplay = clsFuncs.PopulateMultilangual("Pāli") });
            obj.Add(new Combo() { iValue = 129, sDisplay = clsFuncs.PopulateMultilangual("Pashto")});
            // Code 130 is the highest in the list. A stored Language above 130 or below 0 matches
            // no entry.
            obj.Add(new Combo() { iValue = 130, sDisplay = clsFuncs.PopulateMultilangual("Persian (Farsi)") });

            // The caller receives a new list on every call, so each control instance binds to its
            // own item objects.
            return obj;
        }
    }
}
