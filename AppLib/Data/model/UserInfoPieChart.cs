/*
 * A plain record of user counts for a pie chart: the total, active and inactive users, and counts
 * per kind (card number, department, face, FP9, FP10, palm, password). It has no logic.
 */
namespace AppLib.Data.model
{
    public class UserInfoPieChart
    {
        public int activeCount { get; set; }
        public int inactiveCount { get; set; }
        public int userCardNoCount { get; set; }
        public int userCount { get; set; }
        public int userDeptCount { get; set; }
        public int userFaceCount { get; set; }
        public int userFP10Count { get; set; }
        public int userFP9Count { get; set; }
        public int userPalmCount { get; set; }
        public int userPwdCount { get; set; }
    }
}
