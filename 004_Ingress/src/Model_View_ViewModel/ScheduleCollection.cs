/*
 * Holds an integer id and a name string, both freely settable, with no checks.
 */
using AppLib.Data;
using System.Data.SqlClient;

namespace Ingress.Model_View_ViewModel
{
    public class ScheduleCollection
    {
        public int scheduleId { get; set; }
        public string scheduleName { get; set; }
    }
}
