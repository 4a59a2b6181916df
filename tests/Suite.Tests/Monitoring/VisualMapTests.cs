using System.Data;
using System.Linq;
using AppLib.lib;
using Suite.Tests.Access;
using Xunit;

namespace Suite.Tests.Monitoring
{
    /// <summary>A visual map as the monitoring tree, pnlMap's Save, the mini-maps and Remove Map use it.</summary>
    [Collection("SystemSettings")]
    public class VisualMapTests
    {
        [Fact]
        public void SavedMapIsListedUnderItsIdUntilRemoveMap()
        {
            AccessListTests.UseDatabase();
            int id = clsFuncs.InsertNewVisualMap("Map 954001");
            try
            {
                // pnlMap's Save renames it; the tree's map nodes and the mini-maps' boxes take (ID, name) from this list.
                Assert.True(clsFuncs.UpdateVisualMapNameByID(id.ToString(), "Lobby 954001"));
                Assert.Contains(clsFuncs.GetAllVisualMapIDAndName().Rows.Cast<DataRow>(), r => r[0].ToString() == id.ToString() && r[1].ToString() == "Lobby 954001");
                // Remove Map on the node (Tag[0]).
                Assert.True(clsFuncs.DeleteVisualMap(id.ToString()));
                Assert.Empty(clsFuncs.GetVisualMapDetailsByID(id).Rows);
            }
            finally
            {
                clsFuncs.DeleteVisualMap(id.ToString());
            }
        }

        [Fact]
        public void ADoorSavedOnAMapComesBackFirstInItsRowForTheMapsAlarmChecks()
        {
            AccessListTests.UseDatabase();
            int id = clsFuncs.InsertNewVisualMap("Map 992001");
            try
            {
                // pnlMap's Save of a door icon dropped at (120, 80), 40 x 40; the reload and CheckDoorUnderVisualMap/CheckIsThisVisualMapStillAlarming read the door at [0].
                Assert.True(clsFuncs.InsertDoorToVisualMap(id.ToString(), "992002", "120", "80", "40", "40"));
                DataRow door = clsFuncs.GetAllDoorUnderVisualMap(id.ToString()).Rows.Cast<DataRow>().Single();
                Assert.Equal("992002", door[0].ToString());
                Assert.Equal("120,80", door["location_x"] + "," + door["location_y"]);
            }
            finally
            {
                clsFuncs.RemoveDoorFromVisualMap("992002");
                clsFuncs.DeleteVisualMap(id.ToString());
            }
        }
    }
}
