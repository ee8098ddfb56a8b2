using System;
using System.Data.SqlClient;
using Syvetix.GSUtils;

namespace Syvetix
{
	/// <summary>
	/// A SQL Server reader whose values come by column name and never as DBNull: no text is "",
	/// no number 0, no date SqlUtils.DateMinValue.
	/// </summary>
	public class GSSqlDataReader : IDisposable
	{
		private readonly SqlDataReader reader;

		private GSSqlDataReader(SqlDataReader reader)
		{
			this.reader = reader;
		}

		public static explicit operator GSSqlDataReader(SqlDataReader reader)
		{
			return new GSSqlDataReader(reader);
		}

		public bool Read()
		{
			return reader.Read();
		}

		private object Value(string column)
		{
			object value = reader[column];
			return value == DBNull.Value ? null : value;
		}

		public string GetString(string column)
		{
			object value = Value(column);
			return value == null ? "" : value.ToString();
		}

		/// <summary>A whole number, also from text ("12207"); 0 for none.</summary>
		public int GetInt(string column)
		{
			object value = Value(column);
			int number;
			return value == null ? 0 : value is string ? (int.TryParse((string)value, out number) ? number : 0) : Convert.ToInt32(value);
		}

		public long GetLong(string column)
		{
			object value = Value(column);
			return value == null ? 0 : Convert.ToInt64(value);
		}

		public decimal GetDecimal(string column)
		{
			object value = Value(column);
			return value == null ? 0m : Convert.ToDecimal(value);
		}

		public DateTime GetDate(string column)
		{
			object value = Value(column);
			return value == null ? SqlUtils.DateMinValue : Convert.ToDateTime(value);
		}

		public void Dispose()
		{
			reader.Dispose();
		}
	}
}
