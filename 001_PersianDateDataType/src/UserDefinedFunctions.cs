using System;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;
using Microsoft.VisualBasic;
using System.Globalization;

namespace PersianDate_DataType
{
/// <summary>
/// Scalar functions exposed to SQL Server; every date-part argument accepts only "YY"/"yy",
/// "MM"/"mm" or "DD"/"dd", and any other value, including mixed case like "Yy", throws
/// (Dateadd on a NULL date returns NULL before the part is read).
/// </summary>
public class UserDefinedFunctions
{


    public UserDefinedFunctions()
    {
    }



    [Microsoft.SqlServer.Server.SqlFunction()]




    public static PersianDate GetDate()
    {

        // DateAndTime.Now is read once, so all three parts come from the same instant.
        PersianCalendar pc = new PersianCalendar();
        DateTime now = DateAndTime.Now;
        PersianDate d = new PersianDate();
        d.Year = pc.GetYear(now);
        d.Month = pc.GetMonth(now);
        d.Day = pc.GetDayOfMonth(now);

        return d;



    }

    [Microsoft.SqlServer.Server.SqlFunction()]
    // پس از parameter فرمت تاریخ را قرار می دهیم yy or mm or dd
    // و پس از آن با تعیین مقدار numeber تاریخ را افزایش یا کاهش می دهیم
    public static PersianDate Dateadd(System.String dp, int number, PersianDate s)
    {
        DateTime d0;
        DateTime d1;
        // A NULL value arrives as the Null instance and gives NULL.
        if (s.IsNull)
        {
            return PersianDate.Null;
        }
        PersianCalendar pc = new PersianCalendar();
        // Midnight is used so the arithmetic and readback depend only on the calendar date; an
        // invalid stored date throws here before any part is checked.
        d0 = (pc.ToDateTime(s.Year, s.Month, s.Day, 0, 0, 0, 0));

        PersianDate d = new PersianDate();


        if ((dp == "YY") | (dp == "yy"))
        {

            d1 = pc.AddYears(d0, number);

        }

        else if ((dp == "MM") | (dp == "mm"))
        {

            // PersianCalendar.AddMonths clamps the day to the target month's length, e.g.
            // 1399/6/31 plus one month gives 1399/7/30.
            d1 = pc.AddMonths(d0, number);

        }

        else if ((dp == "DD") | (dp == "dd"))
        {

            d1 = pc.AddDays(d0, number);

        }

       else
           
        {
            throw new Exception("پارامتر تعیین بخش تاریخ درست وارد نشده است"); }

        // The result is rebuilt from the shifted DateTime rather than by adding to the fields, so
        // month and year overflow roll over correctly.
        d.Year = pc.GetYear(d1);
        d.Month = pc.GetMonth(d1);
        d.Day = pc.GetDayOfMonth(d1);
        return d;

    }



    [Microsoft.SqlServer.Server.SqlFunction()]
    public static int Datepart(System.String dp, PersianDate s)
    {
        // Returns the stored field directly without validating the date, so an unchecked value set
        // through the properties comes back unchanged.
        if ((dp == "YY") | (dp == "yy"))
        {

            return s.Year;

        }
        else if ((dp == "MM") | (dp == "mm"))
        {
            return s.Month;

        }

        else if ((dp == "DD") | (dp == "dd"))
        {

            return s.Day;

        }

        else
            {
                throw new Exception("پارامتر تعیین بخش تاریخ درست وارد نشده است"); }

    }



    [Microsoft.SqlServer.Server.SqlFunction()]
    public static long DateDiff(System.String dp,  PersianDate date1, PersianDate date2)
    {

        DateTime d1;
        DateTime d2;
        PersianCalendar pc = new PersianCalendar();
        d1 = (pc.ToDateTime(date1.Year, date1.Month, date1.Day, 0, 0, 0, 0));
        d2 = (pc.ToDateTime(date2.Year, date2.Month, date2.Day, 0, 0, 0, 0));


        if ((dp == "YY") | (dp == "yy") )
        {
            // Year and month counts are the Persian boundaries crossed, taken from the Persian
            // fields. For example, 1399/12/30 to 1400/1/1 is one year and one month.
            return date2.Year - date1.Year;

        }

        else if ((dp == "MM") | (dp == "mm") )
        {

            return (date2.Year - date1.Year) * 12 + date2.Month - date1.Month;

        }

        else if ((dp == "DD") | (dp == "dd") )
        {

            // Day counts are calendar-neutral; the result is negative when date2 precedes date1.
            return DateAndTime.DateDiff(DateInterval.Day, d1, d2, FirstDayOfWeek.Saturday, FirstWeekOfYear.System);

        }

        else
            {
                throw new Exception("پارامتر تعیین بخش تاریخ درست وارد نشده است"); }




    }


};

}
