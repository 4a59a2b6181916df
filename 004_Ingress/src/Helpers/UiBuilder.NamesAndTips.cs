/*
 * Builds the small WPF pieces used around the tree and the editors: a name check for a renamed
 * tree item, input masks and length limits for two TextEdit editors, a thread culture switch, and
 * tooltip grids for people, companies and freehand lists. The name check reads each TreeViewItem's
 * Tag as an object array, with slot 1 holding the item's name and slot 3 a kind key. It first
 * compares the name against same-kind siblings, then, for known kinds, against
 * clsSQL.CheckNameDuplicated. The grid builders place cells row by row through CreateTipText and
 * CreateContactTipText on grids from NewContactTipGrid or NewNationalIdTipGrid, counting rows so
 * that optional rows close up without gaps.
 */
using IngressLib = AppLib.IngressLib;
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using System;
using static TreeViewHelpers.ControlInvoker;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Helpers
{
    internal partial class UiBuilder
    {
        /// <summary>
        /// Returns true when ParentName may be used as the new name of hti and false otherwise. Any
        /// exception also yields false, so a parent that is not a TreeViewItem, a Tag that is not
        /// an array, or an array with fewer than four slots all count as invalid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsTreeItemNameValid(TreeViewItem hti, string ParentName)
        {
            string text = string.Empty;
            string text2 = string.Empty;
            string sQL = string.Empty;
            string value = string.Empty;
            try
            {
                // If the proposed name equals the item's current name, nothing changes, so the
                // checks below are skipped.
                if (((object[])hti.Tag)[1].ToString() == ParentName)
                {
                    return true;
                }
                // When the parent is not a TreeViewItem this is null, and the foreach below throws
                // into the catch, which returns false.
                TreeViewItem treeViewItem = hti.Parent as TreeViewItem;
                foreach (TreeViewItem treeViewItem2 in treeViewItem.Items)
                {
                    text = ((object[])treeViewItem2.Tag)[1].ToString();
                    // Only siblings of the same kind (Tag slot 3) are compared. The `treeViewItem2
                    // != hti` test keeps the item from clashing with itself. Example: a sibling
                    // tagged "Cities" and named "X", with ParentName "X", returns false.
                    if (((object[])treeViewItem2.Tag)[3].ToString() == ((object[])hti.Tag)[3].ToString())
                    {
                        if (text == ParentName && treeViewItem2 != hti)
                        {
                            return false;
                        }
                    }
                }
                // Picks a query prefix for the kind. Each prefix ends at a WHERE comparison with
                // no value, and `value` names the alias column to read. "HRPersonnels" and any
                // kind not listed leave both strings empty.
                string s;
                switch (s = ((object[])hti.Tag)[3].ToString())
                {
                    case "HRPersonnels":
                        break;
                    case "ClassificationMain":
                        sQL = "SELECT Name AS NameValue,Almnuname AS NameShowing FROM ClassificationMain WHERE CatID =";
                        value = "NameValue";
                        break;
                    case "ClassificationMainHolding":
                        sQL = "SELECT Name AS NameValue,Almnuname AS NameShowing FROM ClassificationMainHolding WHERE CatID =";
                        value = "NameValue";
                        break;
                    case "ClassificationPlace":
                        sQL = "SELECT Name AS NameValue,Almnuname AS NameShowing FROM ClassificationPlace WHERE CatID =";
                        value = "NameValue";
                        break;
                    case "ClassificationSub":
                        sQL = "SELECT Name AS NameValue,Almnuname AS NameShowing FROM ClassificationSub WHERE CatID =";
                        value = "NameValue";
                        break;
                    case "ClassificationSubHolding":
                        sQL = "SELECT Name AS NameValue,Almnuname AS NameShowing FROM ClassificationSubHolding WHERE CatID =";
                        value = "NameValue";
                        break;
                    case "ClassificationWork":
                        sQL = "SELECT Name AS NameValue,Almnuname AS NameShowing FROM ClassificationWork WHERE CatID =";
                        value = "NameValue";
                        break;
                    case "CoreBusiness":
                        sQL = "SELECT BizName AS NameValue FROM CoreBusiness WHERE ID =";
                        value = "NameValue";
                        break;
                    case "Cities":
                        sQL = "SELECT Name AS NameValue,AlmnuName AS NameShowing FROM Cities WHERE CityID=";
                        value = "NameValue";
                        break;
                    case "Countries":
                        sQL = "SELECT Name AS NameValue,AlmnuName AS NameShowing FROM Countries WHERE CountryID=";
                        value = "NameValue";
                        break;
                    case "DeveloperConCat":
                        sQL = "SELECT Name AS NameValue,Almnuname AS NameShowing FROM DeveloperConCat WHERE CatID =";
                        value = "NameValue";
                        break;
                    case "Devisions":
                        sQL = "SELECT Devisions AS NameValue,0 AS NameShowing FROM Devisions WHERE ID=";
                        value = "NameValue";
                        break;
                    case "HRDepartmants":
                        sQL = "SELECT Name AS NameValue,0 AS NameShowing FROM HRDepartmants WHERE Code=";
                        value = "NameValue";
                        break;
                    case "HRSections":
                        sQL = "SELECT Name AS NameValue,0 AS NameShowing FROM HRSections WHERE CatID=";
                        value = "NameValue";
                        break;
                    case "HRUnits":
                        sQL = "SELECT Name AS NameValue,0 AS NameShowing FROM HRUnits WHERE CatID=";
                        value = "NameValue";
                        break;
                    case "IsicNames":
                        sQL = "SELECT Name AS NameValue,0 AS NameShowing FROM IsicNames WHERE ID=";
                        value = "NameValue";
                        break;
                    case "Nationalities":
                        sQL = "SELECT CountryName AS NameValue,0 AS NameShowing FROM Nationalities WHERE ID=";
                        value = "NameValue";
                        break;
                    case "PositionTypes":
                        sQL = "SELECT Name AS NameValue,Almnuname AS NameShowing FROM PositionTypes WHERE CatID=";
                        value = "NameValue";
                        break;
                    case "PostTypes":
                        sQL = "SELECT Type AS NameValue,0 AS NameShowing FROM PostTypes WHERE CatID=";
                        value = "NameValue";
                        break;
                }
                // With no prefix chosen, no database check runs and the name is accepted once it
                // has passed the sibling check.
                if (sQL != "" && value != "")
                {
                    // CheckNameDuplicated is given the name, the query prefix and the column
                    // alias. If it returns the same name, that is treated as a duplicate; any
                    // other result, including empty, is treated as free.
                    text2 = clsSQL.CheckNameDuplicated(ParentName, sQL, value);
                    if (text2 == ParentName)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets up a numeric user ID editor. MaxLength caps typed characters at 14. The mask comes
        /// from SystemSettings.UserIDFormat: a value of 1 picks the longer zero-padded format, and
        /// any other value picks the seven-digit zero-padded one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetUserIdMask(TextEdit EditCellUserID)
        {
            EditCellUserID.MaxLength = 14;
            EditCellUserID.MaskType = MaskType.Numeric;
            EditCellUserID.Mask = ((IngressLib.SystemSettings.UserIDFormat == 1) ? "#00000000000000" : "0000000");
        }

        /// <summary>
        /// Only the length limit is set here; no mask or mask type is applied, so whatever mask the
        /// editor already has stays in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetNationCodeLength(TextEdit EditCellNationCode)
        {
            EditCellNationCode.MaxLength = 26;
        }

        /// <summary>
        /// Changes culture only for the calling thread. Number and date formatting and UI resource
        /// lookup switch to en-GB there, while other threads keep their own culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetEnglishCulture()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
        }

        /// <summary>
        /// Builds a 300-wide two-line tip: a bold title above wrapped body text. The title's height
        /// is fixed at 30, so the space it takes does not grow with the number of lines it wraps
        /// to. The returned Grid wraps the StackPanel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid CreateTitledTip(string Text1, string Text2)
        {
            Grid grid = new Grid();
            StackPanel stackPanel = new StackPanel();
            stackPanel.Width = 300.0;
            stackPanel.Orientation = Orientation.Vertical;
            TextBlock textBlock = new TextBlock();
            textBlock.Text = Text1;
            textBlock.VerticalAlignment = VerticalAlignment.Top;
            textBlock.FontWeight = FontWeights.Bold;
            textBlock.TextWrapping = TextWrapping.Wrap;
            textBlock.Height = 30.0;
            textBlock.Margin = new Thickness(3.0, 2.0, 3.0, 0.0);
            TextBlock textBlock2 = new TextBlock();
            textBlock2.Text = Text2;
            textBlock2.VerticalAlignment = VerticalAlignment.Center;
            textBlock2.TextWrapping = TextWrapping.Wrap;
            textBlock2.Margin = new Thickness(3.0, 0.0, 3.0, 0.0);
            stackPanel.Children.Add(textBlock);
            stackPanel.Children.Add(textBlock2);
            grid.Children.Add(stackPanel);
            return grid;
        }

        /// <summary>
        /// Same layout as CreateTitledTip, with a third wrapped italic line for a note added below.
        /// The shared settings are repeated rather than reused, so any change to the title or body
        /// styling has to be made in both methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid CreateTitledTipWithNote(string Text1, string Text2, string Text3)
        {
            Grid grid = new Grid();
            StackPanel stackPanel = new StackPanel();
            stackPanel.Width = 300.0;
            stackPanel.Orientation = Orientation.Vertical;
            TextBlock textBlock = new TextBlock();
            textBlock.Text = Text1;
            textBlock.VerticalAlignment = VerticalAlignment.Top;
            textBlock.FontWeight = FontWeights.Bold;
            textBlock.TextWrapping = TextWrapping.Wrap;
            textBlock.Height = 30.0;
            textBlock.Margin = new Thickness(3.0, 2.0, 3.0, 0.0);
            TextBlock textBlock2 = new TextBlock();
            textBlock2.Text = Text2;
            textBlock2.VerticalAlignment = VerticalAlignment.Center;
            textBlock2.TextWrapping = TextWrapping.Wrap;
            textBlock2.Margin = new Thickness(3.0, 0.0, 3.0, 0.0);
            TextBlock textBlock3 = new TextBlock();
            textBlock3.Text = Text3;
            textBlock3.VerticalAlignment = VerticalAlignment.Bottom;
            textBlock3.TextWrapping = TextWrapping.Wrap;
            textBlock3.FontStyle = FontStyles.Italic;
            textBlock3.Margin = new Thickness(3.0, 2.0, 3.0, 0.0);
            stackPanel.Children.Add(textBlock);
            stackPanel.Children.Add(textBlock2);
            stackPanel.Children.Add(textBlock3);
            grid.Children.Add(stackPanel);
            return grid;
        }

        /// <summary>
        /// Builds a 220-wide label/value table with two equal star columns and fixed 25-unit rows.
        /// The gender row is included unless SoftwareType is the Demography type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid CreatePersonInfoGrid(string FullName, string FatherName, string IDNumber, string Gender)
        {
            Grid grid = new Grid();
            grid.Width = 220.0;
            ColumnDefinition columnDefinition = new ColumnDefinition();
            ColumnDefinition columnDefinition2 = new ColumnDefinition();
            columnDefinition.Width = new GridLength(1.0, GridUnitType.Star);
            columnDefinition2.Width = new GridLength(1.0, GridUnitType.Star);
            grid.ColumnDefinitions.Add(columnDefinition);
            grid.ColumnDefinitions.Add(columnDefinition2);
            System.Windows.Controls.RowDefinition rowDefinition = new System.Windows.Controls.RowDefinition();
            System.Windows.Controls.RowDefinition rowDefinition2 = new System.Windows.Controls.RowDefinition();
            System.Windows.Controls.RowDefinition rowDefinition3 = new System.Windows.Controls.RowDefinition();
            System.Windows.Controls.RowDefinition rowDefinition4 = new System.Windows.Controls.RowDefinition();
            // The fourth row definition is always created, but it is added below only for
            // non-Demography software, so Demography grids have three rows.
            rowDefinition.Height = new GridLength(25.0);
            rowDefinition2.Height = new GridLength(25.0);
            rowDefinition3.Height = new GridLength(25.0);
            rowDefinition4.Height = new GridLength(25.0);
            grid.RowDefinitions.Add(rowDefinition);
            grid.RowDefinitions.Add(rowDefinition2);
            grid.RowDefinitions.Add(rowDefinition3);
            if (IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.TypeOfSoftwares1_Demography)
            {
                grid.RowDefinitions.Add(rowDefinition4);
            }
            // Labels are passed through clsFuncs.PopulateMultilangual and go in column 0. Their
            // values go in column 1, on the same row index, with two leading spaces.
            TextBlock textBlock = CreateTipText(clsFuncs.PopulateMultilangual("نام"), 0, 0);
            TextBlock textBlock2 = CreateTipText("  " + FullName, 0, 1);
            TextBlock textBlock3 = CreateTipText(clsFuncs.PopulateMultilangual("نام پدر"), 1, 0);
            TextBlock textBlock4 = CreateTipText("  " + FatherName, 1, 1);
            TextBlock textBlock5 = CreateTipText(clsFuncs.PopulateMultilangual("شماره شناسنامه"), 2, 0);
            TextBlock textBlock6 = CreateTipText("  " + IDNumber, 2, 1);
            TextBlock textBlock7 = CreateTipText(clsFuncs.PopulateMultilangual("جنسیت"), 3, 0);
            // Gender is matched against one fixed literal: an exact match gets the first label,
            // and any other value, including empty, gets the second.
            TextBlock textBlock8 = CreateTipText((Gender == "مرد") ? ("  " + clsFuncs.PopulateMultilangual("آقا")) : ("  " + clsFuncs.PopulateMultilangual("خانم")), 3, 1);
            // Labels are added first and values after, each group in row order. The gender pair is
            // left out for Demography, matching the missing fourth row.
            grid.Children.Add(textBlock);
            grid.Children.Add(textBlock3);
            grid.Children.Add(textBlock5);
            if (IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.TypeOfSoftwares1_Demography)
            {
                grid.Children.Add(textBlock7);
            }
            grid.Children.Add(textBlock2);
            grid.Children.Add(textBlock4);
            grid.Children.Add(textBlock6);
            if (IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.TypeOfSoftwares1_Demography)
            {
                grid.Children.Add(textBlock8);
            }
            return grid;
        }

        /// <summary>
        /// Builds a company tip with the national ID, an optional economic number, and an optional
        /// phone row. phoneno must not be null, because its Length is read while the grid is
        /// created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid CreateCompanyIdGrid(string Id1, string Id2, string phoneno)
        {
            Grid grid = new Grid();
            // An economic number counts only when Id2 is neither empty nor "0". The row count
            // passed on is 1 or 2 accordingly, together with whether a phone exists and its
            // length. Example: Id2 "0" and phoneno "123" give NewContactTipGrid(1, true, 3).
            grid = ((!(Id2 == string.Empty) && !(Id2 == "0")) ? NewContactTipGrid(2, phoneno != string.Empty, phoneno.Length) : NewContactTipGrid(1, phoneno != string.Empty, phoneno.Length));
            TextBlock textBlock = CreateTipText(clsFuncs.PopulateMultilangual("شناسه ملی"), 0, 0);
            TextBlock textBlock2 = CreateTipText("    " + Id1, 0, 1);
            grid.Children.Add(textBlock);
            grid.Children.Add(textBlock2);
            if (!(Id2 == string.Empty) && !(Id2 == "0"))
            {
                TextBlock textBlock3 = CreateTipText(clsFuncs.PopulateMultilangual("شماره اقتصادی"), 1, 0);
                TextBlock textBlock4 = CreateTipText("    " + Id2, 1, 1);
                grid.Children.Add(textBlock3);
                grid.Children.Add(textBlock4);
                // With an economic number present, the phone pair takes row 2, just below it.
                if (phoneno != string.Empty)
                {
                    TextBlock textBlock5 = CreateContactTipText(clsFuncs.PopulateMultilangual("تلفن"), 2, 0);
                    textBlock5.Margin = new Thickness(0.0, 3.0, 0.0, 0.0);
                    TextBlock textBlock6 = CreateContactTipText("    " + phoneno, 2, 1);
                    textBlock6.Margin = new Thickness(0.0, 3.0, 0.0, 0.0);
                    grid.Children.Add(textBlock5);
                    grid.Children.Add(textBlock6);
                }
            }
            else if (phoneno != string.Empty)
            {
                TextBlock textBlock7 = CreateContactTipText(clsFuncs.PopulateMultilangual("تلفن"), 1, 0);
                textBlock7.Margin = new Thickness(0.0, 3.0, 0.0, 0.0);
                TextBlock textBlock8 = CreateContactTipText("    " + phoneno, 1, 1);
                textBlock8.Margin = new Thickness(0.0, 3.0, 0.0, 0.0);
                grid.Children.Add(textBlock7);
                grid.Children.Add(textBlock8);
            }
            return grid;
        }

        /// <summary>
        /// Lists one freehand name per DataTable row, then the national ID on the row after them.
        /// FreehandsDT needs a "FreehandName" column, and BonNationalId must not be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid CreateFreehandsGrid(DataTable FreehandsDT, string BonNationalId)
        {
            Grid grid = new Grid();
            // The grid is sized from the freehand row count and the ID's length. Example: 3 rows
            // produce names on rows 0–2 and the ID pair on row 3.
            grid = NewNationalIdTipGrid(FreehandsDT.Rows.Count, BonNationalId.Length);
            int num = 0;
            // num counts placed names and ends equal to Rows.Count, which makes it the row index
            // for the ID pair. An empty table puts the ID on row 0.
            foreach (DataRow dataRow in FreehandsDT.Rows)
            {
                TextBlock textBlock = CreateTipText(dataRow["FreehandName"].ToString(), num, 0);
                grid.Children.Add(textBlock);
                num++;
            }
            TextBlock textBlock2 = CreateContactTipText(clsFuncs.PopulateMultilangual("شناسه ملی"), num, 0);
            textBlock2.Margin = new Thickness(0.0, 3.0, 0.0, 0.0);
            TextBlock textBlock3 = CreateContactTipText("      " + BonNationalId, num, 1);
            // The left margin of 110 pushes the ID value away from the grid's left edge, so it
            // sits apart from its label on the same row.
            textBlock3.Margin = new Thickness(110.0, 3.0, 0.0, 0.0);
            grid.Children.Add(textBlock2);
            grid.Children.Add(textBlock3);
            return grid;
        }

        /// <summary>
        /// Combines freehand names with company details. Names fill the first rows, followed by the
        /// national ID, the economic number when present, and then the phone when present. phoneno
        /// must not be null, because its Length is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid CreateCompanyFreehandsGrid(string Id1, string Id2, DataTable FreehandDT, string phoneno)
        {
            Grid grid = new Grid();
            // The row count is the number of freehand rows plus 1 or 2, with 2 used when Id2 is
            // neither empty nor "0". The phone's presence is passed separately. Example: 2
            // freehands, Id2 "55" and an empty phone give NewContactTipGrid(4, false, 0).
            grid = ((!(Id2 == string.Empty) && !(Id2 == "0")) ? NewContactTipGrid(2 + FreehandDT.Rows.Count, phoneno != string.Empty, phoneno.Length) : NewContactTipGrid(1 + FreehandDT.Rows.Count, phoneno != string.Empty, phoneno.Length));
            int num = 0;
            foreach (DataRow dataRow in FreehandDT.Rows)
            {
                // Freehand names are placed in column 2, not in the label/value columns 0 and 1
                // used by the rows below.
                TextBlock textBlock = CreateTipText(dataRow["FreehandName"].ToString(), num, 2);
                grid.Children.Add(textBlock);
                num++;
            }
            TextBlock textBlock2 = CreateTipText(clsFuncs.PopulateMultilangual("شناسه ملی"), num, 0);
            TextBlock textBlock3 = CreateTipText("    " + Id1, num, 1);
            // num is advanced after each placed row, so the next optional row takes the next free
            // index. Continuing the example, the ID goes on row 2 and the economic number on row
            // 3.
            num++;
            grid.Children.Add(textBlock2);
            grid.Children.Add(textBlock3);
            if (!(Id2 == string.Empty) && !(Id2 == "0"))
            {
                TextBlock textBlock4 = CreateTipText(clsFuncs.PopulateMultilangual("شماره اقتصادی"), num, 0);
                TextBlock textBlock5 = CreateTipText("    " + Id2, num, 1);
                num++;
                grid.Children.Add(textBlock4);
                grid.Children.Add(textBlock5);
            }
            // The phone pair goes on whatever row num has reached. It lands directly after the ID
            // when there is no economic number, or after the economic number otherwise.
            if (phoneno != string.Empty)
            {
                TextBlock textBlock6 = CreateContactTipText(clsFuncs.PopulateMultilangual("تلفن"), num, 0);
                textBlock6.Margin = new Thickness(0.0, 3.0, 0.0, 0.0);
                TextBlock textBlock7 = CreateContactTipText("    " + phoneno, num, 1);
                textBlock7.Margin = new Thickness(0.0, 3.0, 0.0, 0.0);
                grid.Children.Add(textBlock6);
                grid.Children.Add(textBlock7);
            }
            return grid;
        }
    }
}
