/*
 * A SQL Server CLR user-defined type that stores a Persian calendar date as three integers plus a
 * null flag, saved in native format and compared by its bytes. Parse turns "year/month/day" text
 * into a value after checking with PersianCalendar that the date exists. The string constructor
 * splits the same text without that check. ToString writes the fields back with slashes, and
 * ToWeekday goes through PersianCalendar to a DateTime to name the weekday and the month. Null is
 * a zeroed instance with the flag set.
 */
using System;
using System.Data.Sql;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;
using Microsoft.VisualBasic;
using System.Globalization;

namespace PersianDate_DataType
{
[Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.Native, IsByteOrdered = true)]
[Serializable()]
public struct PersianDate : INullable
{

    /// <summary>
    /// Native format writes the fields in this order and the byte-ordered comparison follows it, so
    /// values sort by year, then month, then day.
    /// </summary>
    private bool m_Null;
    private int Year_num;
    private int Month_num;
    private int Day_Num;


    public override string ToString()
    {
        // The Null instance prints as "0/0/0" because its fields stay zero.
        return (Year + "/" + Month + "/" + Day);
    }


    public bool IsNull
    {
        get
        {
            return m_Null;
        }
    }

    public static PersianDate Null
    {
        get
        {

            // The default struct has every field zero and m_Null false, so only the next line
            // marks it as null.
            PersianDate h = new PersianDate();
            h.m_Null = true;
            return h;
        }
    }


    public static PersianDate Parse(SqlString s)
    {
        if (s.IsNull)
        { return Null; }
        else
        {
            string[] str;
            PersianDate d = new PersianDate();


            // جدا کردن بخشهای تاریخ سال و روز
            str = s.ToString().Split('/');

            // تبدیل تاریخ ورودی به تاریخ شمسی و نمایش یک استثناء در صورت تاریخ نامعتبر
            try
            {
                PersianCalendar pc = new PersianCalendar();
                // The result is discarded; the call only rejects a date the calendar cannot hold,
                // such as "1400/13/1", and text with fewer than three parts fails on the array
                // index inside the same try.
                pc.ToDateTime(Convert.ToInt32(str[0]), Convert.ToInt32(str[1]), Convert.ToInt32(str[2]), 0, 0, 0, 0);

                // تبدیل بخشهای تاریخ به عدد صحیح
                d.Year = int.Parse(str[0]);
                d.Month = int.Parse(str[1]);
                d.Day = int.Parse(str[2]);

            }

            catch(Exception ex)
            {
                // Only the message is kept; the original exception type and stack are not passed
                // on.
                throw new Exception(ex.Message);

            }


            return d;


        }
    }

    public PersianDate(string ShamsiDate)
    {
        // Assigning a fresh value gives every field a value before the properties are used, as a
        // struct constructor needs.
        this = new PersianDate();
        string[] str = ShamsiDate.Split('/');

        // Nothing here checks the date, so "1400/13/1" is stored as given and fails later in
        // ToWeekday.
        Year = Convert.ToInt32(str[0]);
        Month = Convert.ToInt32(str[1]);
        Day = Convert.ToInt32(str[2]);
        m_Null = false;
    }

    public int Year
    {
        get
        {
            return this.Year_num;
        }

        set
        {
            this.Year_num = value;
        }

    }
    public int Month
    {
        get
        {
            return this.Month_num;
        }
        set
        {
            this.Month_num = value;
        }

    }


    public int Day
    {
        get
        {
            return this.Day_Num;
        }
        set
        {
            this.Day_Num = value;
        }

    }

    public SqlString ToWeekday()
    {
        string weekday;
        DateTime d;
        string monthName;
        PersianCalendar pc = new PersianCalendar();
        // This throws for any date PersianCalendar rejects, including the Null instance's 0/0/0.
        d = (pc.ToDateTime(Year, Month, Day, 0, 0, 0, 0));
        weekday = null;
        if (d.DayOfWeek == DayOfWeek.Saturday)
        {

            weekday = " شنبه ";


        }
        else if (d.DayOfWeek == DayOfWeek.Sunday)
        {
            weekday = " یکشنبه ";
        }
        else if (d.DayOfWeek == DayOfWeek.Monday)
        {

            weekday = " دوشنبه ";

        }

        else if (d.DayOfWeek == DayOfWeek.Tuesday)
        {
            weekday = " سه شنبه ";

        }

        else if (d.DayOfWeek == DayOfWeek.Wednesday)
        {
            weekday = " چهارشنبه ";

        }


        else if (d.DayOfWeek == DayOfWeek.Thursday)
        {
            weekday = " پنج شنبه ";

        }
        else if (d.DayOfWeek == DayOfWeek.Friday)
        {
            weekday = " جمعه ";
        }

        monthName = null;

        // A month outside 1 to 12 leaves monthName null, which String.Format renders as empty.
        switch (Month)
        {

            case 1:
                {
                    monthName = " فروردین ";
                    break;
                }
            case 2:
                {
                    monthName = " اردیبهشت ";
                    break;
                }
            case 3:
                {
                    monthName = " خرداد ";
                    break;
                }

            case 4:
                {
                    monthName = " تیر ";
                    break;
                }

            case 5:
                {
                    monthName = " مرداد ";
                    break;
                }


            case 6:
                {
                    monthName = " شهریور ";
                    break;
                }
            case 7:
                {
                    monthName = " مهر ";
                    break;
                }
            case 8:
                {
                    monthName = " آبان ";
                    break;
                }

            case 9:
                {
                    monthName = " آذر ";
                    break;
                }

            case 10:
                {
                    monthName = " دی ";
                    break;
                }
            case 11:
                {
                    monthName = " بهمن ";
                    break;
                }
            case 12:
                {
                    monthName = " اسفند ";
                    break;
                }

        }

        // The weekday and month names carry their own spaces, so the separators come out doubled,
        // for example weekday, day 1, month name, then 1400.
        return String.Format("{0} {1} {2} {3}", weekday, Day, monthName, Year);
    }

};

}
