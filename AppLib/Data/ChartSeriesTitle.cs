namespace AppLib.Data
{
    /// <summary>The series of the user charts, which the chart detail window lists the users of.</summary>
    public enum ChartSeriesTitle
    {
        TotalUsers,
        TotalActiveUsers,
        TotalUserWithDept,
        TotalUserWithDesignation,
        TotalFaceUsers,
        TotalFp9Users,
        TotalFp10Users,
        TotalPalmUsers,
        TotalPwdUsers,
        TotalCardNoUsers,
        MonthlyUsers,
        YearlyUsers,
        Yearly
    }
}
