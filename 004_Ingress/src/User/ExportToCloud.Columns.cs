using System.Windows.Controls;

namespace Ingress.User
{
    // The grid's field names that the upload window reads, by what they hold (declared in a lost piece).
    public partial class ExportToCloud : UserControl
    {
        public string colRow = "CheckState";
        public string colSel = "CheckboxColumn";
        public string colUserId = "FunCardID";
        public string colName = "Name";
        public string colEmail = "Email";
        public string colExpDate = "ExpiryDate";
        public string colGender = "GenderId";
        public string colPosition = "Title";
        public string colContact = "MobileNo2";
        public string colPhoto = "Photo";
    }
}
