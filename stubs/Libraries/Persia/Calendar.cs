// Stand-in for the Persia calendar library, which no package registry serves: converts a date to the
// Persian (solar hijri) calendar through System.Globalization.PersianCalendar.
using System;
using System.Globalization;

namespace Persia
{
    public class Calendar
    {
        /// <summary>The Persian date and time of a moment, written yyyy/MM/dd HH:mm:ss.</summary>
        public static string ConvertToPersian(DateTime dateTime)
        {
            PersianCalendar pc = new PersianCalendar();
            return string.Format("{0:0000}/{1:00}/{2:00} {3:00}:{4:00}:{5:00}", pc.GetYear(dateTime), pc.GetMonth(dateTime),
                pc.GetDayOfMonth(dateTime), dateTime.Hour, dateTime.Minute, dateTime.Second);
        }
    }
}
