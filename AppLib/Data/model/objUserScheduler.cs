/*
 * A plain record of one user scheduler job. It holds the command, start and run times, the
 * description, the user, device and department options, and flags for each kind of data (card
 * number, face, FP, photo, access, user info).
 */
namespace AppLib.Data.model
{
    public class objUserScheduler
    {
        public string Action { get; set; }
        public string CommandExecute { get; set; }
        public string CommandStart { get; set; }
        public string Description { get; set; }
        public string Enabled { get; set; }
        /// <summary>
        /// iAction and iEnabled are number forms of Action and Enabled that are set separately;
        /// nothing here keeps each pair in step.
        /// </summary>
        public int iAction { get; set; }
        public int ID { get; set; }
        public int iEnabled { get; set; }
        public int OptAccess { get; set; }
        public int OptCardNo { get; set; }
        public string OptDepartment { get; set; }
        public string OptDevice { get; set; }
        public int OptFace { get; set; }
        public int OptFp { get; set; }
        public int OptPhoto { get; set; }
        public string OptUser { get; set; }
        public int OptUserInfo { get; set; }
        public string RunTime { get; set; }
        public string StartRun { get; set; }
    }
}
