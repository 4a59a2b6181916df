// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.Theme): the names of the themes the code picks from.
namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Only name constants are kept here; the DevExpress Theme class also holds theme objects and
    /// looks them up by name.
    /// </summary>
    public static class Theme
    {
        public const string Office2019ColorfulName = "Office2019Colorful";
        public const string AquamarineName = "Aquamarine";
        public const string LightGrayName = "LightGray";
        public const string MoneyTwinsName = "MoneyTwins";
        public const string LightGrayRedWineName = "LightGrayRedWine";
        public const string TouchlinedName = "TouchlineDark";
        public const string DarkBlueName = "DXStyle";
        public const string DarkBlueDarkAccentName = "DarkBlueDarkAccent";
        public const string BlueGreyDarkAccentName = "BlueGreyDarkAccent";
        public const string MetropolisLightName = "MetropolisLight";
        public const string MetropolisDarkName = "MetropolisDark";
        public const string MetropolisBlueName = "MetropolisBlue";
        public const string BlackCoffeeName = "BlackCoffee";
    }
}
