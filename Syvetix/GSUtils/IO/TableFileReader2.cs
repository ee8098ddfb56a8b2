using System;
using System.IO;
using System.Linq;

namespace Syvetix.GSUtils.IO
{
	/// <summary>
	/// Reads a worksheet saved as a tab-separated table (the details file a build writes): its
	/// top row names the columns, the rows below hold the data.
	/// </summary>
	public class TableFileReader2 : IDisposable
	{
		private readonly string[][] rows;

		private TableFileReader2(string[][] rows)
		{
			this.rows = rows;
		}

		/// <summary>
		/// The table in the file; a file with no top row throws.
		/// </summary>
		public static TableFileReader2 GetTableFileReader(string file)
		{
			string[][] rows = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Split('\t')).ToArray();
			if (rows.Length == 0)
			{
				throw new UserFriendlyException("Syvetix Software was unable to find the top row of information in your Excel worksheet.");
			}
			return new TableFileReader2(rows);
		}

		public override string ToString()
		{
			return string.Join(Environment.NewLine, rows.Select(r => string.Join("\t", r)));
		}

		public void Dispose()
		{
		}
	}
}
