/*
 * Converts a DateTime into a year/month/day string on the imported PersianCalendar, reading each
 * part separately.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using FarsiLibrary.Utils;

namespace TabStripApp
{
    public class PersianDateTimeHelper
    {
        public static string ToPersianSimpleDateString(DateTime dt)
        {
            var dp = new PersianCalendar();
            int year = dp.GetYear(dt);
            int month = dp.GetMonth(dt);
            int day = dp.GetDayOfMonth(dt);

            // Parts are joined without zero padding, so single-digit months and days appear as one
            // digit.
            return year + "/" + month + "/" + day;
        }
    }
}
