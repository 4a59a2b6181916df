/*
 * Help window that only sets its icon and a localised title when constructed.
 */
using System.Windows;
using System.Windows.Controls;

//for dll
using AppLib;
using AppLib.IngressLib;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using System.ServiceModel;
using System.Net.NetworkInformation;



// xml -----------
using System.Xml.Serialization;


// json -----------
using System.Web.Script.Serialization;

namespace Ingress
{
    namespace home
    {
        /// <summary>
        /// Interaction logic for wHelp.xaml
        /// </summary>
        public partial class wHelp : DevExpress.Xpf.Core.DXWindow
        {
            public wHelp()
            {
                InitializeComponent();
                Ingress.Helpers.AppHelper.SetWindowIcon(this);

                // The English text "Help" is the lookup key for the localised title.
                this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Help");
            }
        }
    }
}
