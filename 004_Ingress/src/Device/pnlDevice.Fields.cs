using System.Data;
using System.Windows.Controls;

namespace Ingress.Device
{
    /// <summary>
    /// pnlDevice's constructor and the fields its pieces use and declare nowhere: the device's
    /// information as loaded (dtDeviceInfo), the tab shown before a change (intTabIndex), the
    /// guards of the date fills, the language the texts were loaded in, and the texts its
    /// PopulateMultilangual keeps.
    /// </summary>
    public partial class pnlDevice : UserControl
    {
        private DataTable dtDeviceInfo;
        private int intTabIndex;
        private bool isFillingDateRangeOP, isFillingDateRange;
        private string previousLanguageCode;
        private string strIn, strOut;
        private string msgText1, msgText2, msgText3, msgText4, msgText5, msgText6, msgText7, msgText8, msgText9, msgText10,
                       msgText11, msgText12, msgText13, msgText14, msgText15, msgText16, msgText17, msgText18, msgText19, msgText20, msgText21;

        public pnlDevice()
        {
            InitializeComponent();
        }
    }
}
