namespace Syvetix
{
	/// <summary>
	/// Holds a bank choice that is fixed once constructed, since every property is read-only. The
	/// parameterless constructor leaves all three values null.
	/// </summary>
	public class BankInfo
	{
		public BankInfo ( )
		{
		}

		public BankInfo ( string j, string n, string s )
		{
			jurisdiction = j;
			name = n;
			specid = s;
		}

		#region Member Variables

		string
			jurisdiction;

		string
			name;

		string
			specid;

		#endregion

		#region Public Methods and Properties

		/// <summary>
		/// Chosen bank's jurisdiction
		/// </summary>
		public string Jurisdiction { get { return jurisdiction; } }

		/// <summary>
		/// Chosen bank's name
		/// </summary>
		public string Name { get { return name; } }

		/// <summary>
		/// Chosen bank's specID
		/// </summary>
		public string SpecID { get { return specid; } }

		#endregion
	}
}
