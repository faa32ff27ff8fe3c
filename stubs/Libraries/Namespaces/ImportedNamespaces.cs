// Stand-ins for namespaces the project only imports (FarsiLibrary.Win, PersianDate and
// Microsoft.Office.Interop.Excel): nothing from them is used, so each only has to exist.
namespace FarsiLibrary.Win
{
    public static class NamespaceMarker { }
}

namespace PersianDate
{
    public static class NamespaceMarker { }
}

namespace Microsoft.Office.Interop.Excel
{
    public static class NamespaceMarker { }
}
