/*
 * Builds a window whose content is chosen by a status string, with its bindings taken from the
 * shared main-window object. After construction, LoadUI("Master") adds a ReadFromFile2 page to
 * stackPanel1 and sets the title and Add button text through clsFuncs.PopulateMultilangual. The
 * Back and Cancel labels are set for any status.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using Microsoft.CSharp.RuntimeBinder;

using Ingress.Classes;
using AppLib.lib;
using AppLib.Data;
using VideoOS.Platform;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace Ingress.User
{
    public partial class winAddRead : DXWindow
    {
        #region Declaration
        private ReadFromFile2 mainPageRead;
        private PopulateUserGrid populateUserGrid;
        private string mSelectedItem = string.Empty;
        private string mPath = string.Empty;
        private string mUrl = string.Empty;
        private int intSelected = 0, intExist = 0, intDup = 0;
        private bool flagOSDP = false;
        System.Data.DataTable dt = new System.Data.DataTable();
        UserImportList uStag = new UserImportList();
        public List<string> lSelectedUserTreeView = new List<string>();
        #endregion

        public winAddRead()
        {
            
            InitializeComponent();
            MyContainer.Instance(this);
            // Bindings resolve against MainWindow.objMainWindow rather than this window.
            DataContext = MainWindow.objMainWindow;
        }

        /// <summary>
        /// Only "Master" adds content; any other status leaves stackPanel1 empty and the title
        /// unset.
        /// </summary>
        public void LoadUI(string sStatus)
        {
            switch (sStatus)
            {
                case "Master":
                    // Each "Master" call creates and adds another page instance.
                    mainPageRead = new ReadFromFile2();
                    Title = clsFuncs.PopulateMultilangual("Add user(s) from list");
                    btnAdd.Content = clsFuncs.PopulateMultilangual("Add selected");

                    stackPanel1.Children.Add(mainPageRead);
                    break;
                default:
                    break;
            }
            
            // These labels are set after the switch, so unmatched statuses still get them.
            btnBack.Content = clsFuncs.PopulateMultilangual("Back");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }
    }
}
