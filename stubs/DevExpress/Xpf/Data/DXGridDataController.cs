// Stand-in for DevExpress: DevExpress.Data.DXGridDataController, the grid's data controller; the
// stand-in grid checks no threads, so the switch is only kept.
namespace DevExpress.Data
{
    public static class DXGridDataController
    {
        public static bool DisableThreadingProblemsDetection { get; set; }
    }
}
