using System.Data.SqlClient;

namespace Syvetix.GSUtils
{
	public class SqlUtils
	{
		/// <summary>
		/// An open connection; the caller closes it.
		/// </summary>
		public static SqlConnection GetNewConnection(string connectionString)
		{
			SqlConnection connection = new SqlConnection(connectionString);
			connection.Open();
			return connection;
		}
	}
}
