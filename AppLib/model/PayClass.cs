namespace AppLib.model
{
    /// <summary>A pay class as the schedule panels offer it: its schedule fields and its settings.</summary>
    public class PayClass
    {
        public ObjSche objPayClass { get; set; }
        public ObjScheSettings objPayClassSettings { get; set; }
    }
}
