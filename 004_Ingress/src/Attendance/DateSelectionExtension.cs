using System;
using System.Collections.Generic;
using AppLib.Data;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    /// <summary>The preset periods a date combo box offers (their captions and names).</summary>
    public static class DateSelectionExtension
    {
        // Fills the list with every preset that Function.DateTime_Select knows and shows it in the
        // combo box, the first preset chosen.
        public static void Populate_DateSelection(this List<SelectionDate> list, ComboBoxEdit combo)
        {
            list.Clear();
            foreach (DateSelection preset in Enum.GetValues(typeof(DateSelection)))
                list.Add(new SelectionDate { sSelection = clsFuncs.PopulateMultilangual(preset.ToString()), sValueSelection = preset.ToString() });
            combo.ItemsSource = list;
            combo.DisplayMember = "sSelection";
            combo.ValueMember = "sValueSelection";
            combo.SelectedIndex = 0;
        }
    }
}
