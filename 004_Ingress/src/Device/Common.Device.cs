namespace Ingress
{
    partial class Common
    {
        /// <summary>Prefix of the "by user" part of a device audit entry; named by itself.</summary>
        public const string ACTION_BY = "ACTION_BY";

        /// <summary>Controller flag of a controller device ('X' marks a stand-alone device).</summary>
        public const string CONTROLLER_FLAG = "Y";

        /// <summary>Hides the failure mark (the image) shown beside a progress bar in the same panel.</summary>
        public static void HideCrossImage(System.Windows.FrameworkElement progressBar)
        {
            if (progressBar.Parent is System.Windows.Controls.Panel panel)
            {
                foreach (System.Windows.UIElement child in panel.Children)
                {
                    if (child is System.Windows.Controls.Image)
                        child.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>The module name of the device module, as MainWindow sets SystemSettings.ModuleName.</summary>
        public const string DEVICE_MODULE = AppLib.lib.clsConst.Const_Module_Name_Device;
    }
}
