using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Syvetix.GSUtils
{
	public class SqlUtils
	{
		/// <summary>The earliest date SQL Server's datetime holds, which stands for no date.</summary>
		public static readonly DateTime DateMinValue = new DateTime(1753, 1, 1);

		/// <summary>
		/// An open connection; the caller closes it.
		/// </summary>
		public static SqlConnection GetNewConnection(string connectionString)
		{
			SqlConnection connection = new SqlConnection(connectionString);
			connection.Open();
			return connection;
		}

		/// <summary>
		/// The query that counts the rows of a select.
		/// </summary>
		/// <summary>
		/// Writes the table to an Excel workbook, its title and description above the columns;
		/// without a file name the user picks one.
		/// </summary>
		public static void WriteTableToExcel(DataTable table, string file, string name, string description)
		{
			if (file == null)
			{
				using (SaveFileDialog dialog = new SaveFileDialog { Title = "Save " + name, Filter = "Excel workbooks (*.xls)|*.xls", FileName = name + ".xls" })
				{
					if (dialog.ShowDialog() != DialogResult.OK)
					{
						return;
					}
					file = dialog.FileName;
				}
			}
			HSSFWorkbook workbook = new HSSFWorkbook();
			ISheet sheet = workbook.CreateSheet(name);
			sheet.CreateRow(0).CreateCell(0).SetCellValue(name);
			sheet.CreateRow(1).CreateCell(0).SetCellValue(description);
			IRow header = sheet.CreateRow(3);
			for (int c = 0; c < table.Columns.Count; c++)
			{
				header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
			}
			for (int r = 0; r < table.Rows.Count; r++)
			{
				IRow row = sheet.CreateRow(r + 4);
				for (int c = 0; c < table.Columns.Count; c++)
				{
					row.CreateCell(c).SetCellValue(table.Rows[r][c].ToString());
				}
			}
			using (FileStream stream = File.Create(file))
			{
				workbook.Write(stream);
			}
		}

		public static string GetCountSql(string select)
		{
			return "SELECT COUNT(*) FROM (" + select + ") AS counted";
		}
	}
}
