/*
 * Picks the CCTV cell template for monitoring grid cells. It returns the DataTemplateCCTVExist
 * resource only when the user has CCTV playback rights and the row's CCTV value is exactly
 * "Exist". Every other case returns null, which leaves the grid's default cell template.
 */
using AppLib.IngressLib;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CctvTemplates
{
    /// <summary>
    /// Shows the CCTV image template in grid cells of rows that have a camera.
    /// </summary>
    class CctvCellTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                if(!UserPrivilege.Monitoring.PlaybackCCTV) return null;

                DevExpress.Xpf.Grid.GridCellData gridCell = item as DevExpress.Xpf.Grid.GridCellData;
                // TypeDescriptor reads the column by name, so this also works when the row is a
                // DataRowView. Null cell data or a missing CCTV property throws, and the empty
                // catch turns that into null.
                string propertyCCTV = TypeDescriptor.GetProperties(gridCell.Data)["CCTV"].GetValue(gridCell.Data) as string; // CCTV column
                
                if (propertyCCTV == "Exist")
                {
                    return (container as FrameworkElement).FindResource("DataTemplateCCTVExist") as DataTemplate;
                }
            }
            catch { }
            return null;
        }

    }
}
