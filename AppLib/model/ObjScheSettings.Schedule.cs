namespace AppLib.model
{
    public partial class ObjScheSettings
    {
        /// <summary>Flexible lunch and dinner breaks in minutes, and whether each break is deducted ("1") or not ("0").</summary>
        public int flexi_lunch { get; set; }
        public string lunch { get; set; } = "0";
        public int flexi_dinner { get; set; }
        public string dinner { get; set; } = "0";
        /// <summary>Differential overtime from and to ("HH:mm").</summary>
        public string diff_ot_in { get; set; } = string.Empty;
        public string diff_ot_out { get; set; } = string.Empty;
        public string early_hour { get; set; } = "0";
        public string deduct_short { get; set; } = "0";
        public string deduct_lunch { get; set; } = "0";
        public string deduct_extra_break { get; set; } = "0";
        public string double_time_o { get; set; } = string.Empty;
        public string double_time_h { get; set; } = string.Empty;
        public string double_ignore { get; set; } = string.Empty;
        public string double_ignore_o { get; set; } = string.Empty;
        public string double_ignore_h { get; set; } = string.Empty;
    }
}
