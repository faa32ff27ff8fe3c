// Stand-in for FarsiLibrary.Utils.PersianCalendar (FarsiLibrary is not served by a package registry):
// hands on to System.Globalization.PersianCalendar.
namespace FarsiLibrary.Utils
{
    public class PersianCalendar : System.Globalization.PersianCalendar
    {
    }
}
