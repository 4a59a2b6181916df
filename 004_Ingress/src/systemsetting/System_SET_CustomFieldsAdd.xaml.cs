/*
 * Shows a dialog for adding or editing a custom field with a name, a type picked from four fixed
 * entries, and a data value. The constructor fills the type combo, then the caller runs LoadUI to
 * set the localized captions and initial values. Changing the type enables or clears the data box
 * and resizes and re-centres the window, so the data row shows only for type 1.
 */
using AppLib;
using AppLib.lib;
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using System.Collections.Generic;

namespace Ingress.systemsetting
{
    /// <summary>
    /// One entry of the type combo, pairing the stored number with its localized display text.
    /// </summary>
    public class ItemType
    {
        public int idItemType { get; set; }
        public string nameItemType { get; set; }
    }

    public partial class wCustomFields_Add : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Filled once by ItemList and used as the combo's ItemsSource.
        /// </summary>
        List<ItemType> myItems;

        #region Constructor
        public wCustomFields_Add()
        {
            InitializeComponent();
            Ingress.Helpers.AppHelper.ApplyTheme(this);

            // Runs after InitializeComponent because it binds cboItemType, which exists only once
            // the XAML is loaded.
            ItemList();
        }
        #endregion

        #region Load UI
        /// <summary>
        /// Meant to run after construction. The data text is set before EditValue on purpose:
        /// setting EditValue can fire cboItemType_EditValueChanged, which blanks txtItemData for
        /// types 0, 2 and 3, so only a type-1 field keeps its data.
        /// </summary>
        public void LoadUI(string sStatus, int id, string sName, string sData, int iValue)
        {
            fLoadUI(sStatus);
            txtItemName.Text = sName;
            txtItemData.Text = sData;

            if (iValue < 0)
                cboItemType.EditValue = null;
            else
                cboItemType.EditValue = iValue;

            // Any positive id locks the type combo. For example, id 7 disables it and id 0 leaves
            // it enabled.
            cboItemType.IsEnabled = id > 0 ? false : true;
        }
        #endregion

        #region MultiLanguage
        private void fLoadUI(string a)
        {
            // A status other than add or edit leaves the title and save button unchanged, but the
            // labels below are still set.
            switch (a)
            {
                case clsGlobal.sAdd:
                    Title = clsFuncs.PopulateMultilangual("aADD") + " - " + clsFuncs.PopulateMultilangual("aSys_CustomFields");
                    btnSave2.Content = clsFuncs.PopulateMultilangual("aADD");
                    break;

                case clsGlobal.sEdit:
                    Title = clsFuncs.PopulateMultilangual("aEDIT") + " - " + clsFuncs.PopulateMultilangual("aSys_CustomFields");
                    btnSave2.Content = clsFuncs.PopulateMultilangual("aSAVECLOSE");
                    break;
            }

            lblItemName.Text = clsFuncs.PopulateMultilangual("aField_Name");
            lblItemData.Text = clsFuncs.PopulateMultilangual("aField_Data");
            lblItemType.Text = clsFuncs.PopulateMultilangual("aField_Type");
            lblHintText.ToolTip = clsFuncs.PopulateMultilangual("aSys_HINT") + clsFuncs.PopulateMultilangual("aSys_HINT_Text15");
            btnCancel2.Content = clsFuncs.PopulateMultilangual("aQUIT");
        }
        #endregion

        #region List Item Type
        /// <summary>
        /// The list order matches the ids 0 to 3, so SelectedIndex and the selected value agree in
        /// the change handler.
        /// </summary>
        private void ItemList()
        {
            myItems = new List<ItemType>();

            myItems.Add(new ItemType() { idItemType = 0, nameItemType = clsFuncs.ItemType_ConvertString(0) });
            myItems.Add(new ItemType() { idItemType = 1, nameItemType = clsFuncs.ItemType_ConvertString(1) });
            myItems.Add(new ItemType() { idItemType = 2, nameItemType = clsFuncs.ItemType_ConvertString(2) });
            myItems.Add(new ItemType() { idItemType = 3, nameItemType = clsFuncs.ItemType_ConvertString(3) });

            cboItemType.ItemsSource = myItems;
            // These members are matched by property name as strings, so renaming ItemType's
            // properties breaks the combo's display and value without a compile error.
            cboItemType.DisplayMember = "nameItemType";
            cboItemType.ValueMember = "idItemType";
        }
        #endregion

        #region Quit [OK]
        private void btnCancel2_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        #region Change to Decimal (Change Text & Window View)
        private void cboItemType_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
                return;

            // The switch uses the list position, not the value. An index of -1 (nothing selected)
            // matches no case and leaves the data box and window as they are.
            switch (cboItemType.SelectedIndex)
            {
                case 0:
                    txtItemData.Text = "";
                    txtItemData.IsEnabled = false;
                    fSetWindow(false);
                    break;

                case 1:
                    txtItemData.IsEnabled = true;
                    fSetWindow(true);
                    break;

                case 2:
                    txtItemData.Text = "";
                    txtItemData.IsEnabled = false;
                    fSetWindow(false);
                    break;

                case 3:
                    txtItemData.Text = "";
                    txtItemData.IsEnabled = false;
                    fSetWindow(false);
                    break;
            }
        }
        #endregion

        #region Set Window
        private void fSetWindow(bool a)
        {
            try
            {
                if (a)
                {
                    // The two heights differ by 55, which equals the data row's height, so the
                    // window grows or shrinks by exactly that row.
                    Height = 220;
                    // Height is set first so that centring uses the new height.
                    fSetCenterWindow();
                    gRowItemData.Height = new GridLength(55, GridUnitType.Pixel); // data
                }
                else
                {
                    Height = 165;
                    fSetCenterWindow();
                    gRowItemData.Height = new GridLength(0, GridUnitType.Pixel);  // data
                }
            }
            catch (Exception ex)
            {
                // Layout errors are written to the log and the dialog stays open.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Add-Custom-Fields_SetWindow", "System_SET_CustomFieldsAdd.xaml.cs", ex.ToString());
            }
        }
        #endregion

        #region Get Screen 
        /// <summary>
        /// Centres on the primary screen from the current size. For example, on a 1920x1080 screen
        /// a 400x220 window gets Left 760 and Top 430.
        /// </summary>
        private void fSetCenterWindow()
        {
            double _ScreenWidth = SystemParameters.PrimaryScreenWidth;
            double _ScreenHeight = SystemParameters.PrimaryScreenHeight;
            double _WinWidth = this.Width;
            double _WinHeight = this.Height;

            this.Left = (_ScreenWidth / 2) - (_WinWidth / 2);
            this.Top = (_ScreenHeight / 2) - (_WinHeight / 2);
        }
        #endregion
    }
}
