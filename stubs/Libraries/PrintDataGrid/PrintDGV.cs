// Stand-in for the PrintDataGrid library (not served by a package registry): prints the visible
// columns and rows of a DataGridView, page after page, after the user picks a printer.
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PrintDataGrid
{
    public static class PrintDGV
    {
        public static void Print_DataGridView(DataGridView dgv)
        {
            using (PrintDocument doc = new PrintDocument())
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = doc;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                int row = 0;
                doc.PrintPage += (s, e) => row = PrintPage(dgv, e, row);
                doc.Print();
            }
        }

        private static int PrintPage(DataGridView dgv, PrintPageEventArgs e, int row)
        {
            Font font = dgv.Font;
            float lineHeight = font.GetHeight(e.Graphics) + 4;
            float y = e.MarginBounds.Top;
            var columns = new System.Collections.Generic.List<DataGridViewColumn>();
            int totalWidth = 0;
            foreach (DataGridViewColumn c in dgv.Columns)
                if (c.Visible) { columns.Add(c); totalWidth += c.Width; }
            float scale = totalWidth > 0 ? (float)e.MarginBounds.Width / totalWidth : 1;
            StringFormat format = new StringFormat(StringFormatFlags.DirectionRightToLeft);
            PrintRow(e, columns, scale, y, lineHeight, font, c => c.HeaderText, format);
            y += lineHeight;
            while (row < dgv.Rows.Count && y + lineHeight <= e.MarginBounds.Bottom)
            {
                DataGridViewRow r = dgv.Rows[row++];
                if (r.IsNewRow) continue;
                PrintRow(e, columns, scale, y, lineHeight, font, c => System.Convert.ToString(r.Cells[c.Index].FormattedValue), format);
                y += lineHeight;
            }
            e.HasMorePages = row < dgv.Rows.Count;
            return row;
        }

        private static void PrintRow(PrintPageEventArgs e, System.Collections.Generic.List<DataGridViewColumn> columns, float scale,
            float y, float height, Font font, System.Func<DataGridViewColumn, string> text, StringFormat format)
        {
            float x = e.MarginBounds.Right;
            foreach (DataGridViewColumn c in columns)
            {
                float w = c.Width * scale;
                x -= w;
                RectangleF cell = new RectangleF(x, y, w, height);
                e.Graphics.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
                e.Graphics.DrawString(text(c), font, Brushes.Black, cell, format);
            }
        }
    }
}
