using System;
using System.Windows;

namespace Ingress.Attendance
{
    /// <summary>Window helpers of the attendance export window.</summary>
    internal static class FunctionLib
    {
        /// <summary>Gives a window the program's icon and theme.</summary>
        public static void InitWindow(Window window)
        {
            if (window is DevExpress.Xpf.Core.DXWindow dxWindow)
                Helpers.AppHelper.InitializeWindow(dxWindow);
        }

        /// <summary>A tab header showing the text.</summary>
        public static object GetTabHeader(string sText)
        {
            return TabHeaderHelper.CreateHeader(sText);
        }

        /// <summary>True when Microsoft Excel can be started on this computer.</summary>
        public static bool IsMicrosoftOfficeExcel()
        {
            return Type.GetTypeFromProgID("Excel.Application") != null;
        }
    }
}
