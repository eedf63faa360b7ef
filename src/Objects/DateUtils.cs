/*
 * Builds DateTime values from the parts of other DateTime values. Each builder except the week
 * method rebuilds through the constructor, so milliseconds are always lost, and the Kind is copied
 * unless one is given.
 */
using System;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects
{
    public class DateUtils : IDateUtils
    {
        public DateTime DropSeconds(DateTime dateTime, DateTimeKind? kind = null)
        {
            // Milliseconds are dropped as well, so 10:15:42.500 becomes 10:15:00.000.
            return new DateTime(
                dateTime.Year, 
                dateTime.Month, 
                dateTime.Day, 
                dateTime.Hour, 
                dateTime.Minute, 
                0, 
                kind ?? dateTime.Kind
            );
        }
        
        /// <summary>
        /// The calendar date comes from date and the hour, minute and second come from time. The
        /// Kind follows date unless kind is given.
        /// </summary>
        public virtual DateTime GetCombined(DateTime date, DateTime time, DateTimeKind? kind = null)
        {
            return new DateTime(
                date.Year,
                date.Month,
                date.Day,
                time.Hour,
                time.Minute,
                time.Second,
                kind ?? date.Kind
            );
        }
        
        public virtual DateTime GetFirstDayOfMonth(
            DateTime dateTime, 
            DateTimeKind? kind = null)
        {
            // Keeps the time of day, so 2024-03-17 08:30:15 becomes 2024-03-01 08:30:15.
            return new DateTime(
                dateTime.Year,
                dateTime.Month,
                1,
                dateTime.Hour,
                dateTime.Minute,
                dateTime.Second,
                kind ?? dateTime.Kind
            );
        }
        
        /// <summary>
        /// Treats Sunday as the start of the week and keeps the time of day and Kind. A Sunday
        /// input is returned unchanged, and any other day takes at most six steps back.
        /// </summary>
        public virtual DateTime GetFirstDayOfWeek(DateTime dateTime)
        {
            var dateTimeForFirstDayOfWeek = dateTime;
            
            while (dateTimeForFirstDayOfWeek.DayOfWeek != DayOfWeek.Sunday)
            {
                dateTimeForFirstDayOfWeek = dateTimeForFirstDayOfWeek.AddDays(-1);
            }
            
            return dateTimeForFirstDayOfWeek;
        }
        
        public virtual int GetMonthDiff(DateTime date1, DateTime date2)
        {
            // Ordering the two dates first makes the result the same whichever argument is later,
            // and never negative.
            var end = date1 > date2 ? date1 : date2;
            var start = date1 > date2 ? date2 : date1;
            
            // Get actual calendar months between dates
            return (end.Year - start.Year) * 12 + end.Month - start.Month; 
        }
        
        /// <summary>
        /// Virtual, so a subclass can return a fixed clock value.
        /// </summary>
        public virtual DateTime GetUtcNow()
        {
            return DateTime.UtcNow;
        }
    }
}
