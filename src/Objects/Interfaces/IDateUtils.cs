/*
 * Contract for date helpers: combining a date and a time, dropping seconds, finding the first day
 * of a week or month, taking a month difference, and reading UTC now.
 */
using System;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces
{
    public interface IDateUtils
    {
        DateTime GetCombined(DateTime date, DateTime time, DateTimeKind? kind = null);
        DateTime DropSeconds(DateTime dateTime, DateTimeKind? kind = null);
        DateTime GetFirstDayOfWeek(DateTime dateTime);
        DateTime GetFirstDayOfMonth(DateTime dateTime, DateTimeKind? kind = null);
        int GetMonthDiff(DateTime date1, DateTime date2);
        DateTime GetUtcNow();
    }
}
