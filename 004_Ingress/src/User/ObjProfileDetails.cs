using System;

namespace Ingress.User
{
    /// <summary>The profile entry that winAddDetails shows; Auto_No 0 is a new entry.</summary>
    public class ObjProfileDetails
    {
        public int Auto_No { get; set; }
        public DateTime YearStart { get; set; }
        public DateTime YearEnd { get; set; }
        public int Qualification { get; set; }
        public int FieldofStudy { get; set; }
        public decimal Grade { get; set; }
        public string Institution { get; set; }
        public string Location { get; set; }
    }
}
