using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using AppLib.core;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;

namespace AppLib.IngressLib
{
    public static partial class SystemSettings
    {
        /// <summary>The images (door icons, ID photos) that the monitoring screens show, loaded once; an event with no door icon or photo finds the empty ones.</summary>
        public static List<ImageItem> ImagesList = new List<ImageItem> { new ImageItem { ImageType = ImageType.Room }, new ImageItem { ImageType = ImageType.ID } };

        /// <summary>The days of the user roster that the user roster screen shows (filled off the screen's thread).</summary>
        public static List<AttendanceRoster> lstAttendanceRoster = new List<AttendanceRoster>();

        /// <summary>The modes of the edit windows: adding ("I") or updating ("U") a record, as the card window tells them apart.</summary>
        public const string Module_ADD = "I";
        public const string Module_UPDATE = "U";

        /// <summary>Column names that the screens pass to the record updates.</summary>
        public static class Setting
        {
            public static class AttendanceSetting
            {
                /// <summary>The name column of the export templates.</summary>
                public const string TemplateNameField = "TemplateName";
            }
        }

        /// <summary>The look of the items that the screens build in code.</summary>
        public static class StyleDef
        {
            /// <summary>A day type item of a picker: the day type's text, after a square of its colour when <paramref name="showColor"/>.</summary>
            public static ComboBoxEditItem AddDayTypeToComboBox(string content, Brush color, bool showColor)
            {
                StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
                if (showColor)
                    panel.Children.Add(new Rectangle { Width = 12, Height = 12, Fill = color, Stroke = Brushes.Gray, Margin = new Thickness(0, 0, 4, 0) });
                panel.Children.Add(new TextBlock { Text = content });
                return new ComboBoxEditItem { Content = panel };
            }
        }

        /// <summary>A tab header that shows the text.</summary>
        public static object PopulateControl(string text)
        {
            return new TextBlock { Text = text };
        }

        /// <summary>
        /// Makes sure the database connection is set before the data is read: when it is empty it
        /// is read from the program's Database.config; an Access file is taken from the server path.
        /// </summary>
        public static void InitSQLConnectionString()
        {
            if (string.IsNullOrEmpty(ConnectionString))
                DatabaseManagement.GetSoftwareConnection(string.IsNullOrEmpty(StartupPath) ? clsCommon.SOFTWARE_PATH : StartupPath);
            if (Database == DatabaseType.MDB)
                DatabaseManagement.GetMDBPath();
        }
    }
}
