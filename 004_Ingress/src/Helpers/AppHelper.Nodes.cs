using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using AppLib.core;
using AppLib.IngressLib;

namespace Ingress.Helpers
{
    internal partial class AppHelper
    {
        /// <summary>A tree node's header: its text, then its name, beside its icon (Helper.CreateCheckBoxPanel).</summary>
        public static StackPanel PopulateNodeHeader(string text, string imageLink, string nodeName, bool isChecBoxExist, bool isCheckBoxEnabled)
        {
            return PopulateNodeHeader(text + " " + nodeName, imageLink, isChecBoxExist, isCheckBoxEnabled);
        }

        public static StackPanel PopulateNodeHeader(string text, string imageLink, bool isChecBoxExist, bool isCheckBoxEnabled)
        {
            return Utilities.Helper.CreateCheckBoxPanel(imageLink, text, isChecBoxExist, isCheckBoxEnabled);
        }

        /// <summary>
        /// Sets the icon in a node's header to the image of its type: imageFolder + type + ".png".
        /// A header without an image is left as it is.
        /// </summary>
        public static void SetNodeIcon(TreeViewItem node, int nodeType, string imageFolder)
        {
            StackPanel header = node.Header as StackPanel;
            Image icon = header == null ? null : header.Children.OfType<Image>().FirstOrDefault();
            if (icon != null)
                icon.Source = new BitmapImage(new Uri(imageFolder + nodeType + ".png", UriKind.RelativeOrAbsolute));
        }

        /// <summary>Server, database, user, password and port of the current connection string.</summary>
        public static string[] GetDatabaseConnectionParts()
        {
            return DatabaseManagement.MYSQL_SplitConnectionStringDetails(SystemSettings.ConnectionString);
        }
    }
}
