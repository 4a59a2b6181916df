namespace AppLib.model
{
    /// <summary>A department as the department combo boxes list it, under the
    /// names each screen binds.</summary>
    public class Department
    {
        public int DEPT_NO { get; set; }
        public string DEPT_Name { get; set; }
        public int ParentID { get; set; }
        public int DeptID { get { return DEPT_NO; } }
        public int idDepartment { get { return DEPT_NO; } }
        public string DeptName { get { return DEPT_Name; } }
        public string sDescription { get { return DEPT_Name; } }
        public string section { get { return DEPT_Name; } }
    }
}
