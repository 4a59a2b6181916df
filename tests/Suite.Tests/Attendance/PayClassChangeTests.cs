/*
 * Tests clsFuncs.objSche_Change and objScheSettings_Change, which compare two schedules, or two
 * settings objects, and report true when any value or listed in-device differs. Sche builds a
 * schedule with a fixed grace and rounding and the given in-device list, so two calls with the
 * same devices give equal but separate objects.
 */
using System.Collections.Generic;
using AppLib.lib;
using AppLib.model;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>Whether a flexible schedule still follows its pay class, as its save step asks.</summary>
    public class PayClassChangeTests
    {
        private static ObjSche Sche(params string[] inDevices)
        {
            return new ObjSche { in_grace = 5, round_in = 1, in_device = new List<string>(inDevices) };
        }

        [Fact]
        public void AScheduleWithThePayClassValuesHasNotChanged()
        {
            Assert.False(clsFuncs.objSche_Change(Sche("1", "2"), Sche("1", "2")));
            Assert.False(clsFuncs.objScheSettings_Change(new ObjScheSettings { max_ot = 120 }, new ObjScheSettings { max_ot = 120 }));
        }

        [Fact]
        public void AnyOtherValueOrDeviceMeansTheScheduleChanged()
        {
            // Device lists are compared by their items, not by reference: separately built {1,2}
            // lists count as equal, while {1,2} and {1,3} differ.
            Assert.True(clsFuncs.objSche_Change(Sche("1", "2"), Sche("1", "3")));
            ObjSche later = Sche("1", "2");
            later.in_grace = 10;
            Assert.True(clsFuncs.objSche_Change(later, Sche("1", "2")));
            // A lunch value set against a default settings object counts as a change.
            Assert.True(clsFuncs.objScheSettings_Change(new ObjScheSettings { lunch = "1" }, new ObjScheSettings()));
        }
    }
}
