namespace AppLib.model
{
    public partial class ObjSche
    {
        /// <summary>Whether each clocking replaces the latest one ("1") or not, in the order in, break, resume, out, OT, done.</summary>
        public string in_r { get; set; } = string.Empty;
        public string break_r { get; set; } = string.Empty;
        public string resume_r { get; set; } = string.Empty;
        public string out_r { get; set; } = string.Empty;
        public string ot_r { get; set; } = string.Empty;
        public string done_r { get; set; } = string.Empty;
        public int rotational_qualify_min { get; set; }
    }
}
