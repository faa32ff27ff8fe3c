/*
 * A plain data class holding two settable strings, Name and slug.
 */
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;

namespace MyClassExcel
{
    public class dgvToExcel
    {
        public string Name { get; set; }
        public string slug { get; set; }

    }
}
