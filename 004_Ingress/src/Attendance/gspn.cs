// The caption suffixes, image names and year column of the right-to-left user roster (a constants class of
// 004 that exists nowhere). DataMember_Year is the value column of clsFuncs.List_GetYear; the image names are the
// roster glyphs pnlUserRoster loads; the rest are their own names.
namespace Ingress.Attendance
{
    public static class gspn
    {
        public const string DataMember_Year = "YearNo";
        public const string Day = "Day";
        public const string ImgRemark = "rostercomment.png";
        public const string ImgSchedule = "rosterSchedule.png";
        public const string ImgWages = "RosterHoliday.png";
        public const string Setting = "Setting";
    }
}
