using System.ComponentModel;
using System.Windows;

namespace AppLib.lib
{
    /// <summary>Facts about how the program runs.</summary>
    public static class clsAppCore
    {
        /// <summary>True when the screens are being shown in a designer, not run.</summary>
        public static bool DesignMode()
        {
            return DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }
    }
}
