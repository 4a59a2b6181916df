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
        // wTotalUserChart passes a department, designation or roster slice as TotalFaceUsers; wChartDetails lists that slice's users on Yearly.
        Yearly = TotalFaceUsers
    }
}
