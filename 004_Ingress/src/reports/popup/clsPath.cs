namespace Ingress.reports.popup
{
    // The pictures of the door group tree's nodes, each its own name as text (no picture file ships).
    internal static class clsPath
    {
        public const string pic_folder = "pic_folder";
        public const string pic_vehicle_element = "pic_vehicle_element";
    }
}
