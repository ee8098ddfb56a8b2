/*
 * Holds the choices a filing wizard collects across its pages and saves some of them to the GSHASH
 * table in SQL Server. ConnectionString builds its text from ServerName, Catalog, Username and
 * Password the first time it is read, so those fields must be set before any database call.
 * SetGSHash replaces the stored rows with the current values in one transaction. LoadGSHash reads
 * CompanyName and SemiweeklyDepositor back for the same Partition and CompanyID. ReportingDate
 * works out the end of the period from the filing type, and other pages such as the SUTA totals
 * page read it.
 */
using System;
using System.Windows.Forms;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.GSUtils;
using Syvetix.Registration;
using Syvetix.WizardControl;

namespace Syvetix
{
	public class AXWizardState : WizardState
	{
		/// <summary>
		/// Sent with each wage-base request made by the SUTA totals page.
		/// </summary>
		public const string WebKey = "YOUR_WEB_SERVICE_KEY"; 
		#region Member Variables

		RegistrationInfo
			ri;
		public string
			ExportXML;
		/// <summary>
		/// Starts as true and stays true unless LoadGSHash finds a stored SemiweeklyDepositor row.
		/// </summary>
		public bool
			SemiweeklyDepositor = true;
		bool
			useForms;
		string
			companyName;
		FilingTypes
			filingType;
		string
			connectionString;

		/// <summary>
		/// Declared with new, so it hides the base WizardState member of the same name; code that
		/// holds the object as a WizardState sees the base member instead.
		/// </summary>
		public new RegistrationInfo RegistrationInfo
		{
			get { return ri; }
			set { ri = value; }
		}

		public bool UseForms
		{
			get { return useForms; }
			set { useForms = value; }
		}

		#region Variables for winsli and krnl compatibility

		public string CompanyName
		{
			get { return companyName; }
			set { companyName = value; }
		}

		public FilingTypes FilingType
		{
			get { return filingType; }
			set { filingType = value; }
		}

		public string ConnectionString
		{
			get
			{
				// The text is built once, on a read that finds no cached value, and is reused
				// after that; later changes to ServerName or the other parts do not change it.
				if ( connectionString == null || connectionString == "" )
				{
					connectionString = string.Format ( "Data Source={0};Integrated Security=no;Initial Catalog={1};User Id={2};Password={3};Connect Timeout=360;",
						ServerName, Catalog, Username, Password );
				}
				return connectionString;
			}
		}

		public string ServerName;
		public string Username;
		public string Password;
		public string Catalog;
		public string CompanyID;
		public long Partition;

		public void LoadGSHash ()
		{
			try
			{
				using ( var sc = new System.Data.SqlClient.SqlConnection ( ConnectionString ) )
				{
					sc.Open ();
					// If no row matches, Convert.ToString turns the null result into an empty
					// string, so CompanyName becomes empty rather than null.
					CompanyName = Convert.ToString ( ExecuteGSHashScalar ( sc, "SELECT [VALUE] FROM GSHASH WHERE [KEY] = @key AND [PARTITION] = @partition AND CompanyId = @companyId",
																		   "CompanyName" ) );
					// The count is checked first, so a missing key leaves SemiweeklyDepositor
					// unchanged; only the text "true", in any case, sets it to true.
					if ( Convert.ToInt32 ( ExecuteGSHashScalar ( sc, "SELECT COUNT(*) FROM GSHASH WHERE [KEY] = @key AND [PARTITION] = @partition AND CompanyId = @companyId",
																  "SemiweeklyDepositor" ) ) > 0 )
					{
						SemiweeklyDepositor = Convert.ToString ( ExecuteGSHashScalar ( sc, "SELECT [VALUE] FROM GSHASH WHERE [KEY] = @key AND [PARTITION] = @partition AND CompanyId = @companyId",
																					   "SemiweeklyDepositor" ) ).ToLower ()
								   == "true";
					}
				}
			}
			catch ( Exception e )
			{
				// Any failure, from connecting to converting, is logged and swallowed, so callers
				// go on with whatever values were set before the error.
				Logger.WriteToLog ( "Error loading state variables from GSHASH", e );
			}
		}

		private object ExecuteGSHashScalar ( System.Data.SqlClient.SqlConnection sc, string sql, string key )
		{
			using ( var cmd = new System.Data.SqlClient.SqlCommand ( sql, sc ) )
			{
				cmd.Parameters.AddWithValue ( "@key", key );
				cmd.Parameters.AddWithValue ( "@partition", Partition );
				cmd.Parameters.AddWithValue ( "@companyId", (object)CompanyID ?? DBNull.Value );
				return cmd.ExecuteScalar ();
			}
		}

		public  void SetGSHash ( )
		{
			// Keys and values are paired by index, so an entry added to one array needs its
			// counterpart at the same position in the other.
			string[] keys =
			{
				"CompanyID", "CompanyName", "CreationDate", "Quarter", "Year", "chkSuta", "chk941",
				"chkNewHire", "ReportingDate", "BeginDate", "EndDate", "SemiweeklyDepositor"
			};
			// CompanyName must not be null, because Replace is called on it. chkSuta and chk941
			// can be true only for a quarterly filing: with ReportSUTA true and a monthly filing,
			// chkSuta is stored as False.
			string[] values =
			{
				CompanyID,
				CompanyName.Replace ( "'", "" ),
				System.DateTime.Now.ToShortDateString (),
				ReportingQuarter.ToString (),
				ReportingYear.ToString (),
				( ReportSUTA && FilingType == FilingTypes.Quarterly ).ToString (),
				( ReportQuarterly941 && FilingType == FilingTypes.Quarterly ).ToString (),
				( ReportNewHire && DateRangeFiling ).ToString (),
				ReportingDate.ToShortDateString (),
				BeginningDate.ToShortDateString (),
				EndingDate.ToShortDateString (),
				SemiweeklyDepositor.ToString ()
			};

			var strCommand = new System.Text.StringBuilder ();
			strCommand.Append ( "DELETE GSHASH\r\n" );
			for ( int i = 0; i < keys.Length; i++ )
				strCommand.AppendFormat ( "INSERT INTO GSHASH VALUES (@partition, @companyId, @key{0}, @value{0})\n\r", i );

			using ( var con = new System.Data.SqlClient.SqlConnection ( ConnectionString ) )
			{
				con.Open ();
				// The delete and the inserts run as one command inside one transaction that is
				// committed only after ExecuteNonQuery returns, so if the command fails before
				// Commit, the earlier rows stay once the connection closes.
				var tx = con.BeginTransaction ();
				var sc = new System.Data.SqlClient.SqlCommand ( strCommand.ToString (), con, tx );
				sc.Parameters.AddWithValue ( "@partition", Partition.ToString () );
				sc.Parameters.AddWithValue ( "@companyId", (object)CompanyID ?? DBNull.Value );
				for ( int i = 0; i < keys.Length; i++ )
				{
					sc.Parameters.AddWithValue ( "@key" + i, keys[i] );
					sc.Parameters.AddWithValue ( "@value" + i, (object)values[i] ?? DBNull.Value );
				}
				sc.ExecuteNonQuery ();
				tx.Commit ();
			}
		}

		#endregion

		public bool AnnualFiling { get { return filingType == FilingTypes.Yearly; } }

		public bool QuarterlyFiling { get { return filingType == FilingTypes.Quarterly; } }

		public bool MonthlyFiling { get { return filingType == FilingTypes.Monthly; } }

		public bool DateRangeFiling { get { return filingType == FilingTypes.DateRange; } }

		/// <summary>
		/// Returns the last day of the chosen period. An unset filing type falls through to the
		/// exception.
		/// </summary>
		public DateTime ReportingDate
		{
			get
			{
				switch ( filingType )
				{
					case FilingTypes.Yearly:
						// A yearly filing always ends on the last day of December of
						// ReportingYear.
						return DateTime.Parse ( "12/31/" + ReportingYear.ToString () );
					case FilingTypes.Quarterly:
						// The quarter times three gives the closing month: quarter 2 gives 6 with
						// day 30, and quarter 4 gives 12 with day 31. A quarter outside 1 to 4
						// gives a month that Parse rejects.
						string rdS = ( ReportingQuarter * 3 ).ToString ();
						if ( ReportingQuarter == 2 || ReportingQuarter == 3 )
						{
							rdS += "/30/";
						}
						else
						{
							rdS += "/31/";
						}
						rdS += ReportingYear.ToString ();
						return DateTime.Parse ( rdS );
					case FilingTypes.Monthly:
					// Monthly and date-range filings take the end of the period from EndingDate,
					// which must already be set.
					case FilingTypes.DateRange:
						return EndingDate;
				}
				throw new Exception ( "No filing period was selected" );
			}
		}

		#endregion

		#region Companion variables

		public bool
			ReportFedW2;

		public bool
			ReportStateW2;

		public bool
			ReportYearlyLocalW2;

		public bool
			Report940;

		public bool
			Report1099;

		public bool
			FUTATaxAllIncrease;

		public bool
			ReportSUTA;

		public bool
			ReportQuarterlyLocalW2;

		public bool
			ReportQuarterly941;

		public bool
			ReportSSNV;

		public bool
			Report401k;

		public bool
			ReportNewHire;

		public int
			ReportingYear;

		public int
			ReportingQuarter;

		public string
			SSAPin;

		public string
			Ten99TCCNumber;

		public bool
			Ten99IncludeUnderThreshhold;

		public string
			Ten99Source;

		public string
			Ten99DefaultType;

		public bool
			Ten99RemapDefaultBoxes;

		public string
			Ten99DefaultTINType;

		public bool
			Ten99TryRegistrationNumberForTIN;

		public bool
			Ten99MapVendorClasses;

		public bool
			Ten99ExcludeUnmapped;

		public string
			Ten99AddressSource;

		//SUTA vars

		public bool
			AdvancedSUTA;

		public bool
			RecalculatePayPeriods;

		public bool
			IncludeNonWage;

		public bool
			IncludePensionInSUTA;

		/// <summary>
		/// A separate field from SemiweeklyDepositor; LoadGSHash and SetGSHash read and write only
		/// the other one.
		/// </summary>
		public bool
			SemiWeeklyDepositor;

		public bool
			NonProfitSutaFiling;

		public DateTime
			BeginningDate;

		public DateTime
			EndingDate;

		//SSNV Information

		public string
			SSNVRequesterID;

		public bool
			SSNVReportAllEmps;

		public bool
			SSNVReportInactive;

		public string
			Four01KPlanNumber;

		public BankInfo
			Bank401k;

		public bool
			Four01kUseDeds;

		public string
			ExportXMLPath;

		#endregion

		#region WizardState Implementation

		public WizardPage GetNextPageOfPortion ( int year, string portion, string currentpage )
		{
			return null;
		}

		#endregion
	}
}
