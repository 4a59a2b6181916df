using System.Collections.Generic;
using AppLib.model;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace Ingress.User
{
    // Fields of winMultipleChange that its pieces use and whose declarations were in a piece that is lost.
    public partial class winMultipleChange : DXWindow
    {
        string pressedKey = "";
        bool Q3WeLsqY9P = false;
        bool bBatchUpdateUserCompleted = false;
        List<Department> lstDepartment = new List<Department>();

        /// <summary>Puts an empty first entry in a text pick list, so that "no value" can be chosen.</summary>
        private void SetFirstRowEmptyValue(ComboBoxEdit comboBox)
        {
            if (comboBox.ItemsSource is List<string> items && (items.Count == 0 || items[0] != string.Empty))
                items.Insert(0, string.Empty);
        }
    }
}
