/*
 * Streams a SpreadsheetML workbook straight to a file through one XmlWriter, so the order of the
 * caller's calls decides how the XML nests. Each start method opens elements and each end method
 * closes the innermost open ones, so worksheets, rows and cells must be ended in reverse order of
 * opening. Each cell is a Data element typed String, Number, Boolean or DateTime; date cells point
 * at the DateTime style declared in the header. Close and Dispose release the file once. After
 * that the writer field is null, so any further write call throws.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace TabStripApp.Classes
{
    /// <summary>
    /// Writes an Excel 2003 XML workbook (SpreadsheetML) row by row; Excel opens the file as a
    /// spreadsheet. Calls go in order: document, worksheet, rows of cells, end worksheet, end
    /// document, Close.
    /// </summary>
    class ExcelWriter : IDisposable
    {
        const string SpreadsheetNamespace = "urn:schemas-microsoft-com:office:spreadsheet";
        XmlWriter _writer;

        public ExcelWriter(string fileName)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // Passing false to UTF8Encoding writes no byte order mark at the start of the file.
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            // XmlWriter.Create opens or creates the file now, so a bad path fails in the
            // constructor.
            _writer = XmlWriter.Create(fileName, settings);
        }

        public void WriteStartDocument()
        {
            _writer.WriteStartDocument();
            // This processing instruction lets Office open the XML file in Excel rather than as
            // plain XML.
            _writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
            _writer.WriteStartElement("Workbook", SpreadsheetNamespace);
            _writer.WriteAttributeString("xmlns", "o", null, "urn:schemas-microsoft-com:office:office");
            _writer.WriteAttributeString("xmlns", "x", null, "urn:schemas-microsoft-com:office:excel");
            // The ss prefix maps to the same namespace as the default one. Attributes cannot use a
            // default namespace, so every attribute written in SpreadsheetNamespace comes out as
            // ss:ID, ss:Name, ss:Type and so on.
            _writer.WriteAttributeString("xmlns", "ss", null, SpreadsheetNamespace);
            _writer.WriteStartElement("Styles", SpreadsheetNamespace);
            _writer.WriteStartElement("Style", SpreadsheetNamespace);
            _writer.WriteAttributeString("ID", SpreadsheetNamespace, "Default");
            _writer.WriteAttributeString("Name", SpreadsheetNamespace, "Normal");
            _writer.WriteEndElement();
            // Dates get a number format, otherwise Excel shows them as serial numbers.
            _writer.WriteStartElement("Style", SpreadsheetNamespace);
            _writer.WriteAttributeString("ID", SpreadsheetNamespace, "DateTime");
            _writer.WriteStartElement("NumberFormat", SpreadsheetNamespace);
            _writer.WriteAttributeString("Format", SpreadsheetNamespace, "General Date");
            _writer.WriteEndElement();
            // These two closes end the DateTime Style, then Styles. Workbook stays open so
            // worksheets can go inside it.
            _writer.WriteEndElement();
            _writer.WriteEndElement();
        }

        public void WriteEndDocument()
        {
            // This closes the innermost open element, which is Workbook only if every worksheet
            // was ended first. WriteEndDocument then closes anything still open.
            _writer.WriteEndElement();
            _writer.WriteEndDocument();
        }

        public void WriteStartWorksheet(string name)
        {
            _writer.WriteStartElement("Worksheet", SpreadsheetNamespace);
            _writer.WriteAttributeString("Name", SpreadsheetNamespace, name);
            // Table is left open; rows are written inside it until WriteEndWorksheet.
            _writer.WriteStartElement("Table", SpreadsheetNamespace);
        }

        public void WriteEndWorksheet()
        {
            // Closes Table, then Worksheet, matching the two elements WriteStartWorksheet opened.
            _writer.WriteEndElement();
            _writer.WriteEndElement();
        }

        public void WriteStartRow()
        {
            _writer.WriteStartElement("Row", SpreadsheetNamespace);
        }

        public void WriteEndRow()
        {
            _writer.WriteEndElement();
        }

        public void WriteExcelUnstyledCell(string value)
        {
            // The value is always typed String, so text such as "007" keeps its leading zeros.
            WriteCell("String", value, null);
        }

        /// <summary>
        /// Numbers, dates and booleans are written with their Excel type; anything else as text.
        /// </summary>
        public void WriteExcelAutoStyledCell(object value)
        {
            // Checks run in order: dates, then booleans, then the numeric types. A null value
            // matches none of them and reaches value.ToString() in the last branch. Numbers use
            // the invariant culture, so 1234.5 is written as "1234.5" whatever the machine's
            // locale.
            if (value is DateTime)
                WriteCell("DateTime", ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture), "DateTime");
            else if (value is bool)
                WriteCell("Boolean", (bool)value ? "1" : "0", null);
            else if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
                WriteCell("Number", Convert.ToString(value, CultureInfo.InvariantCulture), null);
            else
                WriteCell("String", value.ToString(), null);
        }

        void WriteCell(string type, string value, string style)
        {
            _writer.WriteStartElement("Cell", SpreadsheetNamespace);
            // Only date cells pass a style; every other cell gets no StyleID attribute.
            if (style != null)
                _writer.WriteAttributeString("StyleID", SpreadsheetNamespace, style);
            _writer.WriteStartElement("Data", SpreadsheetNamespace);
            _writer.WriteAttributeString("Type", SpreadsheetNamespace, type);
            // WriteString escapes characters such as < and &, so any text is safe to place in the
            // cell.
            _writer.WriteString(value);
            _writer.WriteEndElement();
            _writer.WriteEndElement();
        }

        public void Close()
        {
            // The null check makes Close and Dispose safe to call more than once.
            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
