using System.Collections.Generic;
using System.Linq;
using AppLib.lib;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace Ingress.User
{
    public partial class pnlUser
    {
        /// <summary>
        /// Shows a text pick list's entries in the chosen language; the stored value stays the
        /// entry's own text (ValueMember Key, DisplayMember Value).
        /// </summary>
        private void Populate_Combobox_Multilangual(ComboBoxEdit cbo)
        {
            if (!(cbo.ItemsSource is IEnumerable<string> items))
                return;
            cbo.ItemsSource = items.Select(s => new KeyValuePair<string, string>(s, clsFuncs.PopulateMultilangual(s))).ToList();
            cbo.ValueMember = "Key";
            cbo.DisplayMember = "Value";
        }

        /// <summary>The dates shown match no preset period: the period box shows none (a custom range).</summary>
        private void LoadCustomDateRange()
        {
            cboDate.SelectedIndex = (int)CommonRange.None;
        }

        /// <summary>Ticks or clears every row of the grid (its Action column).</summary>
        private void SetAction(bool bAction)
        {
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!gridControl1.IsGroupRowHandle(rowHandle))
                    gridControl1.SetCellValue(rowHandle, "Action", bAction);
            }
        }

        /// <summary>The header's check box shows whether every row of the grid is ticked.</summary>
        private void HeaderCheckedViewItemAction()
        {
            int iChecked = 0, iRows = 0;
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (gridControl1.IsGroupRowHandle(rowHandle))
                    continue;
                iRows++;
                if (clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Action")))
                    iChecked++;
            }
            SetViewHeaderChecked(iRows > 0 && iChecked == iRows);
        }

        /// <summary>
        /// After the change-of-ID dialog's own OK: the panel shows the user under the ID now in
        /// its box, once that ID is stored.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string sUserID = txtUserID.Text.Trim();
            if (sUserID != objUser.sUserID && clsSQL.User_CheckUserExisted(sUserID))
                ShowPanelByDoubleClick(sUserID);
        }

        /// <summary>The change of ID was cancelled: the box shows the user's stored ID again.</summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            txtUserID.Text = objUser.sUserID;
        }
    }
}
