using System.Windows.Controls;

namespace Ingress.Monitoring
{
    /// <summary>What the monitoring centre reads off a door tile: its Tag's values and its icon.</summary>
    internal static class DoorGridExtensions
    {
        public static string Get_ObjByIndex(this Grid grdDoor, int index)
        {
            return ((object[])grdDoor.Tag)[index]?.ToString();
        }

        public static Image Get_DoorImage(this Grid grdDoor)
        {
            return AppLib.lib.clsFuncs.GetDoorImageForDockManager(grdDoor);
        }
    }
}
