/*
 * Holds a date range whose start and end may each be null.
 */
using System;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects
{
    public class DateRange
    {
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
    }
}
