/*
 * Turns the results of running a spec into an .xlsx workbook through NPOI, plus a tab-separated
 * text copy. Cell calls collect values in the shared cells list; when a finished result reaches
 * Write, those values become one new row at the bottom of the current sheet and the list is
 * emptied. Sheet changes which sheet later rows land in, and a default Sheet1 is made if none was
 * named.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Syvetix.EFP
{
    /// <summary>
    /// Writes an Excel (.xlsx) e-file: each result that reaches the top of the spec (a Row) is a
    /// row of the current sheet, made of the Cells that it holds. The friendly detail holds the
    /// same rows as tab-separated text.
    /// </summary>
    public class EFileCreatorExcel : EFileCreator
    {
        private readonly XSSFWorkbook workbook = new XSSFWorkbook();
        private ISheet sheet;
        /// <summary>
        /// Holds either plain values or value/format pairs, in column order; Write unpacks the
        /// pairs.
        /// </summary>
        private readonly List<object> cells = new List<object>();
        private readonly StringBuilder friendly = new StringBuilder();

        public override string CreatorType
        {
            get { return "Excel"; }
        }

        public override byte[] CreateEFile(byte[] spec, IDataProvider dataProvider, ref byte[] friendlyEFile, bool validateOnly = false)
        {
            this.dataProvider = dataProvider;
            Execute(spec);
            // A spec that wrote no rows still yields a workbook with one empty sheet.
            if (workbook.NumberOfSheets == 0)
            {
                workbook.CreateSheet("Sheet1");
            }
            // Encoding.ASCII turns each character outside ASCII into a question mark.
            friendlyEFile = Encoding.ASCII.GetBytes(friendly.ToString());
            using (MemoryStream stream = new MemoryStream())
            {
                workbook.Write(stream);
                return stream.ToArray();
            }
        }

        [Method("Starts a new sheet of the workbook; the rows that follow go there.")]
        public void Sheet(string value)
        {
            sheet = workbook.CreateSheet(value);
        }

        [Method("A row of the sheet: the cells it holds.")]
        public string Row(object value)
        {
            return "";
        }

        [Method("A cell of a row: numbers, dates and true/false keep their type; Format is an Excel number format (#,##0.00, mm/dd/yyyy).")]
        public object Cell(object value, string Format = null)
        {
            // For example, Cell(12.5m, "#,##0.00") stores a pair, while Cell("x") stores just "x".
            cells.Add(Format == null ? value : new KeyValuePair<object, string>(value, Format));
            return value;
        }

        protected override void Write(object value)
        {
            // A result with no cells still makes a row, holding its own value in the first column.
            if (cells.Count == 0)
            {
                cells.Add(value);
            }
            if (sheet == null)
            {
                sheet = workbook.CreateSheet("Sheet1");
            }
            // Rows are made one after another from zero, so the count is the next free index:
            // after rows 0 to 2, this creates row 3.
            IRow row = sheet.CreateRow(sheet.PhysicalNumberOfRows);
            for (int i = 0; i < cells.Count; i++)
            {
                object content = cells[i];
                string format = null;
                if (content is KeyValuePair<object, string>)
                {
                    format = ((KeyValuePair<object, string>)content).Value;
                    content = ((KeyValuePair<object, string>)content).Key;
                }
                ICell cell = row.CreateCell(i);
                // Only decimal and int become Excel numbers; double, long and other types fall
                // through to text.
                if (content is decimal || content is int)
                {
                    cell.SetCellValue(Convert.ToDouble(content));
                }
                else if (content is DateTime)
                {
                    cell.SetCellValue((DateTime)content);
                    // Without a format, Excel would show a date as its serial number.
                    format = format ?? "yyyy-mm-dd";
                }
                else if (content is bool)
                {
                    cell.SetCellValue((bool)content);
                }
                else
                {
                    cell.SetCellValue(ToText(content));
                }
                if (format != null)
                {
                    ICellStyle style = workbook.CreateCellStyle();
                    style.DataFormat = workbook.CreateDataFormat().GetFormat(format);
                    cell.CellStyle = style;
                }
                // Keeps only the text, so the friendly line loses the format.
                cells[i] = ToText(content);
            }
            friendly.Append(string.Join("\t", cells)).Append("\r\n");
            cells.Clear();
        }
    }
}
