/*
 * Names an event type; Name is a read-only view of sName.
 */
namespace AppLib.model
{
    public class EventType
    {
        public string sEventType { get; set; }
        public string sName { get; set; }
        public string Name { get { return sName; } }
    }
}
