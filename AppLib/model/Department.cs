namespace AppLib.model
{
    /// <summary>A department as the department combo boxes list it.</summary>
    public class Department
    {
        public int DEPT_NO { get; set; }
        public string DEPT_Name { get; set; }
        public int ParentID { get; set; }
    }
}
