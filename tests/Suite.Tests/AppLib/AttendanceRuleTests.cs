/*
 * Checks two attendance rules that need no database. A punch checksum must stop matching once the
 * punch time changes, and pay periods must be framed by a payroll day of the month or by the
 * configured first day of the week.
 */
using System;
using AppLib;
using AppLib.core;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    public class AttendanceRuleTests
    {
        [Fact]
        public void AChangedRecordFailsItsChecksum()
        {
            var time = new DateTime(2026, 3, 5, 8, 0, 0);
            // The checksum is computed from the time, user ID, serial and key. Moving the time by
            // one minute with the same other inputs makes validation fail.
            string sum = AttendanceAlgorithm.AuditData_GetCheckSum(time, "42", "SN1", "K");
            Assert.True(AttendanceAlgorithm.AuditData_IsValidCheckSum(time, sum, "42", "SN1", "K"));
            Assert.False(AttendanceAlgorithm.AuditData_IsValidCheckSum(time.AddMinutes(1), sum, "42", "SN1", "K"));
        }

        [Fact]
        public void PayPeriodsStartOnThePayrollDayOrTheFirstDayOfTheWeek()
        {
            DateTime start = default(DateTime), end = default(DateTime);
            // With payroll day "16" and a monthly frequency, 5 March 2026 falls in the period that
            // starts 16 February and ends the day before the next 16th, 15 March.
            AttendanceAlgorithm.GetNextAndLastPaymentDate("16", new DateTime(2026, 3, 5), PaymentFrequency.Monthly, DayOfWeek.Monday, ref start, ref end);
            Assert.Equal(new DateTime(2026, 2, 16), start);
            Assert.Equal(new DateTime(2026, 3, 15), end);

            // Thursday 5 March 2026, weeks from Monday.
            AttendanceAlgorithm.GetNextAndLastPaymentDate("", new DateTime(2026, 3, 5), PaymentFrequency.Weekly, DayOfWeek.Monday, ref start, ref end);
            // With no payroll day and a weekly frequency, the period runs from Monday 2 March to
            // Sunday 8 March.
            Assert.Equal(new DateTime(2026, 3, 2), start);
            Assert.Equal(new DateTime(2026, 3, 8), end);
        }
    }
}
