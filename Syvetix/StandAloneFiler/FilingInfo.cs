using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections;

using Microsoft.Win32;

using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.GSUtils;
using Syvetix.Registration;

namespace Syvetix.StandAloneFiler
{
	#region Delegates
	public delegate void SubmissionCompleteDelegate( bool success );
	#endregion

	[Serializable]
	public class FilingInfo : IComparable
	{
		#region Members
		public string InputXML, OutputFile;
		private string outputFileName;
		public DateTime RepDate = DateTime.MaxValue;
		/// <summary>
		/// -1 means errors have not been counted.
		/// </summary>
		public int  ErrorCount = -1;     // Will equal -1 if errors have not been counted.
		public bool SaveInputXML = true;
		
		public MessageInfo Warnings;
		public MessageInfo Errors;

		public IDictionary Totals;
		public string MediaLabelPath;
		public ArrayList TransmittalFormInfos;
		public int TotalEmployees;
		public int TotalEmployers;
		

		#region Transmittal Stuff

		public string EditFile;
		public string EFileID;
		public EFileOption[]			EFileOptions;
		public EFileOption				SelectedEFileOption;

		public bool					CombinedReporting;

		public EFileSubmissionType[]	SupportedSubmissionMethods;

		public EFileSubmissionType		SelectedSubmmissionType = EFileSubmissionType.None;

		public string ActualCompanyName;

		#endregion

		

		public SpecGroup SpecGroup;
		/// <summary>
		/// This tells us whether a report is being submitted online or if it came from history.  This was created to 
		/// support the uploading of state reports that don't support batch mode, but have both online and offline
		/// capability.  The default value is false.
		/// </summary>
		public bool FromHistory;
		public RegistrationInfo RegistrationInfo;
		public bool AdvancedMode;

		#region Events and Event Hookups
		/// <summary>
		/// The delegate field is not serialized, so handlers are not saved with the filing. That is
		/// why the event uses explicit accessors over a marked field.
		/// </summary>
		[NonSerialized]
		private SubmissionCompleteDelegate submissionCompleteEvent;
		public event SubmissionCompleteDelegate SubmissionCompleteEvent
		{
			add    { submissionCompleteEvent += value; }
			remove { submissionCompleteEvent -= value; }
		}

		public void OnSubmissionComplete( bool success )
		{
			if( submissionCompleteEvent != null )
				submissionCompleteEvent( success );
		}
		#endregion

		public FilingStatus Status =  FilingStatus.Pending;
		
		#region FilingStuff
		/// <summary>
		/// Any additional contact information that isn't covered in the right sidebar.
		/// </summary>
		/// <remarks>
		/// This was added so some states can have additional contact information.  You don't have to
		/// [fill this in unless you are working on a state that needs it.
		/// </remarks>
		public ContactInfo				ContactInfo;
		#endregion
		#endregion

		#region Constructors

		public FilingInfo()
		{
			ContactInfo = new ContactInfo();
		}

		public FilingInfo( SpecGroupWS group ) : this()
		{
			SpecGroup   = new SpecGroup( group );
		}

		public FilingInfo( OldFilingInfo ofi )
		{
			ActualCompanyName = ofi.ActualCompanyName;
			AdvancedMode = ofi.AdvancedMode;
			CombinedReporting = ofi.CombinedReporting;
			ContactInfo = ofi.ContactInfo;
			EditFile = ofi.EditFile;
			EFileID = ofi.EFileID;
			EFileOptions = ofi.EFileOptions;
			ErrorCount = ofi.ErrorCount;
			Errors = ofi.Errors;
			FromHistory = ofi.FromHistory;
			InputXML = ofi.InputXML;
			MediaLabelPath = ofi.MediaLabelPath;
			OutputFile = ofi.OutputFile;
			RepDate = ofi.RepDate;
			SaveInputXML = ofi.SaveInputXML;
			SelectedEFileOption = ofi.SelectedEFileOption;
			SelectedSubmmissionType = ofi.SelectedSubmmissionType;
			SpecGroup = ofi.SpecGroup;
			Status = ofi.Status;
			SupportedSubmissionMethods = ofi.SupportedSubmissionMethods;
			TotalEmployees = ofi.TotalEmployees;
			TotalEmployers = ofi.TotalEmployers;
			Totals = ofi.Totals;
			TransmittalFormInfos = ofi.TransmittalFormInfos;
			Warnings = ofi.Warnings;
			// Registration details are copied field by field into a new object. TheirCompanyName
			// is left null so OutputDirectory falls back to ActualCompanyName.
			RegistrationInfo = new RegistrationInfo();
			RegistrationInfo.AccountingPackage = ofi.RegistrationInfo.AccountingPackage;
			RegistrationInfo.AllowEPay = ofi.RegistrationInfo.AllowEPay;
			RegistrationInfo.CompanyName = ofi.RegistrationInfo.CompanyName;
			RegistrationInfo.DealerName = ofi.RegistrationInfo.DealerName;
			RegistrationInfo.GSPackage = ofi.RegistrationInfo.GSPackage;
			RegistrationInfo.LastRenewalDate = ofi.RegistrationInfo.LastRenewalDate;
			RegistrationInfo.ParentCompanyID = ofi.RegistrationInfo.ParentCompanyID;
			RegistrationInfo.PurchaseDate = ofi.RegistrationInfo.PurchaseDate;
			RegistrationInfo.RegistrationKey = ofi.RegistrationInfo.RegistrationKey;
			RegistrationInfo.serverdate = ofi.RegistrationInfo.serverdate;
			RegistrationInfo.TheirID = ofi.RegistrationInfo.TheirID;
			// we dont have this in data folder. So don't set this to registrationinfo.
			RegistrationInfo.TheirCompanyName = null;
		}

		public FilingInfo( OlderFilingInfo ofi )
		{
			ActualCompanyName = ofi.ActualCompanyName;
			AdvancedMode = ofi.AdvancedMode;
			CombinedReporting = ofi.CombinedReporting;
			ContactInfo = ofi.ContactInfo;
			EditFile = ofi.EditFile;
			EFileID = ofi.EFileID;
			EFileOptions = ofi.EFileOptions;
			ErrorCount = ofi.ErrorCount;
			Errors = ofi.Errors;
			FromHistory = ofi.FromHistory;
			InputXML = ofi.InputXML;
			MediaLabelPath = ofi.MediaLabelPath;
			OutputFile = ofi.OutputFile;
			RepDate = ofi.RepDate;
			SaveInputXML = ofi.SaveInputXML;
			SelectedEFileOption = ofi.SelectedEFileOption;
			SelectedSubmmissionType = ofi.SelectedSubmmissionType;
			SpecGroup = ofi.SpecGroup;
			Status = ofi.Status;
			SupportedSubmissionMethods = ofi.SupportedSubmissionMethods;
			TotalEmployees = ofi.TotalEmployees;
			// Older filings carry no employer count, so one is assumed.
			TotalEmployers = 1;
			Totals = ofi.Totals;
			TransmittalFormInfos = ofi.TransmittalFormInfos;
			Warnings = ofi.Warnings;
			RegistrationInfo = new RegistrationInfo();
			RegistrationInfo.AccountingPackage = ofi.RegistrationInfo.AccountingPackage;
			RegistrationInfo.AllowEPay = ofi.RegistrationInfo.AllowEPay;
			RegistrationInfo.CompanyName = ofi.RegistrationInfo.CompanyName;
			RegistrationInfo.DealerName = ofi.RegistrationInfo.DealerName;
			RegistrationInfo.GSPackage = ofi.RegistrationInfo.GSPackage;
			RegistrationInfo.LastRenewalDate = ofi.RegistrationInfo.LastRenewalDate;
			RegistrationInfo.ParentCompanyID = ofi.RegistrationInfo.ParentCompanyID;
			RegistrationInfo.PurchaseDate = ofi.RegistrationInfo.PurchaseDate;
			RegistrationInfo.RegistrationKey = ofi.RegistrationInfo.RegistrationKey;
			RegistrationInfo.serverdate = ofi.RegistrationInfo.serverdate;
			RegistrationInfo.TheirID = ofi.RegistrationInfo.TheirID;
			// we dont have this in data folder. So don't set this to registrationinfo.
			RegistrationInfo.TheirCompanyName = null;

		}

		#endregion

		public string Name
		{
			get { return ToString(); }
		}

		public override string ToString()
		{
			return string.Format( "{0} - {1}", JurisdictionAbbr, FullTaxType );
		}

		public string StatusString
		{
			get
			{
				if( Status == FilingStatus.Pending )
				{
					return "Awaiting Creation";
				}
				else if( Status == FilingStatus.Error || Status == FilingStatus.CriticalError )
				{
					// An ErrorCount of 0 with an error status reads "Error Found". An uncounted
					// count of -1 would read "-1 Error(s) Found".
					return (ErrorCount == 0 ? "Error " : ErrorCount + " Error(s) ") + "Found";
				}
				else if( Status == FilingStatus.Complete )
				{
					string stringToReturn = "Employees: " + TotalEmployees;
					if( TaxType == "1099" )
					{
						stringToReturn = "Vendors: " + TotalEmployees;
					}
                    else if (String.Compare(TaxType, "94x", true) == 0)
                    {
                        // 94x filings always show at least one employer.
                        stringToReturn = "Employers: " + Math.Max(TotalEmployees, 1);
                    }
					else if( TaxType.IndexOf( "8027" ) != -1 )
					{
						stringToReturn = "Employers: " + TotalEmployees;
					}
					else if( TaxType.IndexOf( "T4" ) != -1 && TaxType.IndexOf( "T4A" ) == -1 )
					{
						stringToReturn = "T4s: " + TotalEmployees;
					}
					else if( TaxType.IndexOf( "T4A" ) != -1 )
					{
						stringToReturn = "T4As: " + TotalEmployees;
					}

					return "Total " + stringToReturn;
				}

				return string.Empty;
			}
		}
        
        /// <summary>
        /// Reading this property also rewrites OutputFile to sit in the current OutputDirectory. A
        /// company or date change therefore moves the output path the next time the property is
        /// read.
        /// </summary>
        public string OutputFileName
        {
			get
			{
				outputFileName = Path.GetFileName( OutputFile );
				OutputFile = OutputDirectory + outputFileName;
				return OutputDirectory + outputFileName;
			}
			set
			{
				outputFileName = Path.GetFileName( value );
				OutputFile = OutputDirectory + outputFileName;
			}
        }

		public string OutputDirectory 
		{
			get
			{
				string path = GeneralProperties.GSCDataDirectory;

				if( path != null && !path.Trim().EndsWith( @"\" ) )
					path = path.Trim() + @"\";

				// Need a company name to be able to do anything...
				string companyDir = ActualCompanyName;
				if( RegistrationInfo != null && RegistrationInfo.TheirCompanyName != null )
					companyDir = RegistrationInfo.TheirCompanyName;

				// Remove bad characters for file names
				companyDir = GSUtils.FileUtils.GetFileSafeName( companyDir );

				// The result is "<data dir>\<RepDate as yyyyMMdd>\<company>\<folder>\". An unset
				// RepDate formats as its maximum-value date. The company is the registration's
				// TheirCompanyName when present, otherwise ActualCompanyName.
				path = string.Format( @"{0}{1}\{2}\",	path, 
														RepDate.ToString( "yyyyMMdd" ),
														companyDir );
				
				// At the request of PA...
				if( JurisdictionAbbr.StartsWith( "US-PA" ) && TaxType == "LocalW2" )
				{
					path = string.Format( @"{0}{1}{3}({2})\",	path,
																JurisdictionName,
																TaxType,
																(SubType != null && SubType.Trim().Length > 0 ? " " + SubType : string.Empty) );
				}
				else
				{
					// For example: "US-CA - California -- W2\", or "US - United States 1099 MISC
					// -- 1099\" when a subtype exists.
					path = string.Format( @"{0}{1} - {2}{3} -- {4}\",	path,
																		JurisdictionAbbr,
																		JurisdictionName,
																		(SubType != null && SubType.Trim().Length > 0 ? " " + SubType : string.Empty),
																		TaxType );
				}

				if( path != null )
				{
					// Collapsing doubled separators would also turn a UNC "\\server" prefix into
					// "\server". The next check puts the second backslash back.
					path = path.Replace( @"\\", @"\" );
					if( path.StartsWith( @"\" ) && ( !path.StartsWith( @"\\" ) ) )
						path = @"\" + path;

					// This drops a trailing dot from any folder name, such as one ending a company
					// name like "Inc.". Windows does not keep trailing dots in folder names, so
					// paths built with them would not match on disk.
					path = path.Replace( @".\", @"\" );
				}

				return path;
			}
		}

		public string GetTotalsFile()
		{
			// The totals are read again and the HTML is regenerated on every call. Without
			// tot.tmp, null is returned.
			string file = OutputDirectory + "tot.tmp";
			if( !File.Exists( file ) )
				return null; 

			readTotalsFile();
			return writeTotalsFile();
		}

		public string GetMessagesFile()
		{
			// A fail.log takes precedence over log.tmp. A missing or empty log gives null.
			string logFile =  File.Exists( OutputDirectory + "fail.log" ) ? OutputDirectory + "fail.log" : OutputDirectory + "log.tmp";
			if( !File.Exists( logFile ) ||
				new FileInfo( logFile ).Length == 0 )
				return null;

			return writeMessagesFile();
		}

		public string SubType
		{
			get
			{ return ( SpecGroup == null ) ? null : SpecGroup.SubType; }
		}

		public string TaxType
		{
			get
			{ return ( SpecGroup == null ) ? null : SpecGroup.TaxType; }
		}

		public string FullTaxType
		{
			get
			{
				// A non-blank SpecGroup name wins. Otherwise, for example, "US - 1099 (MISC)"; the
				// subtype is added only for 1099, LocalW2 and 94x filings, and never when it
				// contains "FROM FORM".
				if( SpecGroup != null && SpecGroup.Name != null && SpecGroup.Name.Trim().Length > 0 )
					return SpecGroup.Name;
				
				string subType = null; 

				if( TaxType != null )
				{
					// Apparently now we want this only for 1099 and W2
					if( TaxType.Trim() == "1099" || string.Compare( TaxType.Trim(), "LocalW2", true ) == 0 ||
						TaxType.ToUpper().IndexOf( "94X" ) != -1 )
					{
						if( SubType != null && SubType.ToUpper().IndexOf( "FROM FORM" ) == -1 )
							subType += SubType;
					}

				}

				return string.Format( 	"{0} - {1}{2}",	JurisdictionAbbr, 
														TaxType, 
														( subType != null && subType.Trim().Length > 0 ) ? " (" + subType.Trim() + ")" : null );
			}
		}

		public string JurisdictionName
		{
			get
			{ return ( SpecGroup == null ) ? null : SpecGroup.JurisdictionName; }
		}
	
		public string JurisdictionAbbr
		{
			get
			{ return ( SpecGroup == null ) ? null : SpecGroup.JurisdictionAbbr; }
		}

		#region Private functions
		
		/// <summary>
		/// Takes the data from the Totals file and stores it into the Totals property.
		/// </summary>
		private void readTotalsFile()
		{
			string name = null;
			string type = null;
			string val = null;
			ArrayList totalList = null;

			// reset the totals.
			Totals = new SortedList();

			XmlTextReader xtr = new XmlTextReader( OutputDirectory + "tot.tmp" );
			xtr.XmlResolver = null;
			while( xtr.Read() )
			{
				if( xtr.NodeType == XmlNodeType.Element )
				{
					name = xtr.GetAttribute( "Name" );
					val = xtr.GetAttribute( "Value" );

					if( name != null && val != null )
					{
						// Check to see if this is a company name, or totals
						if( name.Trim().StartsWith( "(" ) )
						{
							// Figure out the type
							string tempName = "Unknown";
							int indexOfFirstParen = name.Trim().IndexOf( "(" );
							int indexOfSecondParen = name.Trim().IndexOf( ")" );

							if( indexOfSecondParen - indexOfFirstParen - 1 != 0 )
								tempName = name.Trim().Substring( indexOfFirstParen + 1, indexOfSecondParen - indexOfFirstParen - 1 );

							// Purge the unnecessary stuff
							type = name.Trim().Substring( indexOfSecondParen + 1 ).Trim();

							name = tempName;
						}
						else
						{
							type = name;
							name = "Overall";
						}

						// If the total name doesn't exist yet
						totalList = (ArrayList)Totals[ name.Trim() ];
						if( totalList == null )
							totalList = new ArrayList();

						totalList.Add( type.Trim() + "~" + val.Trim() );
		
						Totals[ name.Trim() ] = totalList;
					}
				}
			}
			xtr.Close();
		}

		/// <summary>
		/// Writes an HTML formatted totals report file that resides in the 
		/// fileinfo.outputfile path as totals.html.  It uses the Totals 
		/// member to print out the values.
		/// </summary>
		/// <returns> Path to the new html file that was created.</returns>
		private string writeTotalsFile()
		{
			string totalsFile = OutputDirectory + "totals.html";

			XmlTextWriter xtw = new XmlTextWriter( totalsFile, Encoding.ASCII );

			xtw.WriteStartElement( "html" );

			xtw.WriteStartElement( "head" );
			xtw.WriteStartElement( "style" );
			xtw.WriteAttributeString( "type", "text/css" );
			xtw.WriteString( @"body { background-color: #FFFFFF; }
body, table { font-family: Times New Roman; font-size: 12px; }
a:link, a:visited { color: #0000FF; }
table { border-collapse: collapse; margin-left: 20px; border: 1px solid #CCCCCC; }
td { padding: 2px 5px; }
.tr1 { background-color: #D7E6FE; text-align: right; }
.tr2 { text-align: right; }
.indent { margin-left: 20px; }
.header { background-color: #DDDDDD; padding: 1px 5px; margin: 5px 0px; font-size: 1.5em; font-weight: bold; }" );
			xtw.WriteEndElement();
			xtw.WriteEndElement();

			xtw.WriteStartElement( "body" );

			ArrayList overallTotals = (ArrayList)Totals[ "Overall" ];		// Null means not found
			
			// This will occur when there is only one total and it has a different company name
			if( overallTotals == null && Totals.Count == 1 )
			{
				foreach( string company in Totals.Keys )
				{
					overallTotals = (ArrayList)Totals[ company ];
					break;
				}
			}

			bool mutlipleCompanies = false;
			// More than one company key, not counting Overall, turns on the table of contents and
			// the per-company anchors.
			if(	( Totals[ "Overall" ] == null && Totals.Count > 1) ||
				( Totals[ "Overall" ] != null && Totals.Count > 2) )
			{
				mutlipleCompanies = true;
			}

			string heading = "";

			// Special case for PA, which is LocalW2 and specifically NOT specified as 
			// Withholding Income Tax
			if(	SpecGroup != null &&
				SpecGroup.JurisdictionAbbr.Length > 5 &&
				SpecGroup.JurisdictionAbbr.Substring( 0, 6 ) == "US-PA-" &&
				SpecGroup.TaxType == "LocalW2" )
			{
				// The second test reads SubType, which returns the same value as
				// SpecGroup.SubType.
				if( SpecGroup.SubType == "Quarterly"  || SubType == "Monthly" )
				{
					heading = String.Format( "{0} {1} Withholding Report",
						SpecGroup.JurisdictionName, SpecGroup.SubType );
				}
			}

			xtw.WriteElementString( "h3", (heading.Length>0)?heading:FullTaxType );

			if( overallTotals != null )
				writeOverallTotals( xtw, overallTotals, mutlipleCompanies );

			if( mutlipleCompanies )
				writeTOC( xtw, Totals );

			foreach( string company in Totals.Keys )
			{
				if( company != "Overall" )
					writeCompanyTotals( xtw, (ArrayList)Totals[ company ], company, mutlipleCompanies );
			}

			if( Totals.Count == 0 )
			{
				xtw.WriteString( "No totals were found in your electronic file." );
			}

			xtw.WriteEndElement();
			xtw.WriteEndElement();
			xtw.Close();

			return totalsFile;
		}

		/// <summary>
		/// Writes the overall totals to the provided xtw.
		/// </summary>
		/// <param name="xtw">The xtw to write to.</param>
		/// <param name="al">Array of totals to write.</param>
		/// <param name="toc">Whether to include totals on a per company basis.</param>
		private void writeOverallTotals( XmlTextWriter xtw, ArrayList al, bool toc )
		{
			if( toc )
			{
				xtw.WriteString( "The table below represents the overall totals found within your electronic file.  A breakdown of the totals by company can be found in the " );
				xtw.WriteStartElement( "a" );
				// "ctotals0" is the anchor that writeTOC writes before the company list.
				xtw.WriteAttributeString( "href", "#ctotals0" );
				xtw.WriteString( "Company Totals");
				xtw.WriteEndElement();
				xtw.WriteString(" section.");
			}

			writeCompanyTotals( xtw, al, "Overall Totals", false );
		}

		/// <summary>
		///	Writes the totals to the xtw passed in.  This is company totals, not overall.
		/// </summary>
		/// <param name="xtw">XmlTextWriter to write the totals to.</param>
		/// <param name="al">ArrayList of the totals.</param>
		/// <param name="href">Whether to include the href that returns to the TOC or not.</param>
		private void writeCompanyTotals( XmlTextWriter xtw, ArrayList al, string company, bool href )
		{
			string tag = ( company.Trim().ToUpper().IndexOf( "OVERALL" ) != -1 ) ? "h3" : "h4";
			xtw.WriteStartElement( tag );

			if( href )
			{
				xtw.WriteStartElement( "a" );
				// Anchor names come from cleanCompanyName and must match the hrefs that writeTOC
				// builds the same way.
				xtw.WriteAttributeString( "name", cleanCompanyName( company ) );
				xtw.WriteString( company );
				xtw.WriteEndElement();
			}
			else
			{
				xtw.WriteString( company );
			}
			xtw.WriteEndElement();

			xtw.WriteStartElement( "table" );
			string totType = null;
			string totStyle = null;
			string[] nv = null;
			for( int i = 0; i < al.Count; i++ )
			{
				totType = (string)al[i];
				nv = totType.Split( '~' );

				xtw.WriteStartElement( "tr" );

				// Get the new style for the row
				totStyle = ( i % 2 == 0 ) ? "tr1" : "tr2";
				xtw.WriteAttributeString( "class", totStyle );

				// Print the total type
				string name = nv[0].Trim();
				xtw.WriteElementString( "td", name );

				// Add padding between the type and the value.
				xtw.WriteElementString( "td", string.Empty );

				// Print some formatting
				string total = nv[1];
				try
				{
					decimal val = 0;
					// Rates, month values, weeks, hours, counts, and totals of employees, payees,
					// vendors, payers or T4s are shown as plain numbers: 1234.5 becomes "1,234.5".
					// Everything else is shown as currency in the current culture. "Monthly" names
					// do not count as month values, so "Monthly Wages" is shown as currency. A
					// value that does not parse as a decimal is shown as written.
					if( MathUtils.TryDecimal(total, out val) )
					{
						// Don't convert 
						if( name.ToLower().IndexOf( "rate" ) != -1 ||
							( name.ToLower().IndexOf( "month" ) != -1 && name.ToLower().IndexOf( "monthly" ) == -1 ) ||
							name.ToLower().IndexOf( "weeks" ) != -1 ||
							name.ToLower().IndexOf( "hours" ) != -1 ||
							name.ToLower().IndexOf( "count" ) != -1 ||
							( name.ToLower().IndexOf( "total" ) != -1 &&
								( name.ToLower().IndexOf( "employe" ) != -1 ||
								  name.ToLower().IndexOf( "males" ) != -1 ||
                                  name.ToLower().IndexOf( "vendors" ) != -1 ||
                                  name.ToLower().IndexOf("payees") != -1 ||
								  name.ToLower().IndexOf("t4") != -1 ||
								  name.ToLower().IndexOf( "payers" ) != -1  ) ) )
						{
							total = val.ToString( "#,#0.##########" );
						}
						else
						{
							total = val.ToString( "c" );
						}
					}
				}
				catch{}
				
				xtw.WriteElementString( "td", total );

				xtw.WriteEndElement();
			}

			xtw.WriteEndElement();

			if( href )
			{
				xtw.WriteStartElement( "p" );
				xtw.WriteStartElement( "a" );
				xtw.WriteAttributeString( "href", "#ctotals0" );
				xtw.WriteString( "Back to Company Totals" );
				xtw.WriteEndElement();
				xtw.WriteEndElement();
			}
		}

		/// <summary>
		/// Writes an HTML table of contents that allows the user to jump
		/// to the company totals that they want.
		/// </summary>
		/// <param name="xtw">xmltextwriter to write totals to</param>
		/// <param name="totals">Hashtable containing the setace sub filings</param>
		private void writeTOC( XmlTextWriter xtw, IDictionary totals )
		{
			xtw.WriteStartElement( "h3" );
			xtw.WriteStartElement( "a" );
			xtw.WriteAttributeString( "name", "ctotals0" );
			xtw.WriteString( "Company Totals" );
			xtw.WriteEndElement();
			xtw.WriteEndElement();

			xtw.WriteStartElement( "ul" );

			foreach( string company in totals.Keys )
			{
				if( company != "Overall" )
				{
					xtw.WriteStartElement( "li" );
				
					xtw.WriteStartElement( "a" );
					xtw.WriteAttributeString( "href", "#" + cleanCompanyName( company ) );
					xtw.WriteString( company );
					xtw.WriteEndElement();

					xtw.WriteEndElement();
				}
			}

			xtw.WriteEndElement();
		}
	
		/// <summary>
		/// Removes forbidden characters from a string to be used as
		/// a file name.  Returns empty string if none found.  Doesn't
		/// check to see if string is null.
		/// </summary>
		/// <param name="company">company name to clean</param>
		/// <returns>a clean string with no special characters</returns>
		private string cleanCompanyName( string company )
		{
			string retVal = string.Empty;

			foreach( char c in company )
			{
				if( char.IsLetterOrDigit( c ) )
					retVal += c.ToString();
			}

			return retVal;
		}

		/// <summary>
		/// Turns "Kind [Label: value]" into "(Label: value)". For example, "Company [EIN:
		/// 123456789]" gives "(EIN: 123456789)". The input must contain '[' and at least one ':'.
		/// An empty label or value gives an empty string.
		/// </summary>
		private string ParseStack( string sa )
		{
			string error = sa.Substring( sa.IndexOf( "[" ) );

			string[] nv = error.Split( ':' );
			string name = nv[ 0 ].Replace( "[", string.Empty ).Trim();
			bool nextIndexContinue = false;
			// This handles the form "[Name:,CompanyName:ACME,]": the second part starts with a
			// comma and contains "name". The real label is then the second part and the value the
			// third, giving "(CompanyName: ACME)".
			if( ( nv[ 1 ].ToLower().IndexOf( "name" ) != -1 ) && nv[ 1 ].IndexOf( ',' ) == 0 )
				nextIndexContinue = true;
        
			string val = nv[ 1 ].Replace( "]", string.Empty ).Replace( ",", string.Empty ).Trim();

			if( nextIndexContinue && nv.Length > 2 )
			{
				name = val;
				val = nv[ 2 ].Replace( "]", string.Empty );

				if( val.EndsWith( "," ) )
					val = val.Remove( val.LastIndexOf( ',' ) );
			}

			// In the plain form, a "Name" word left in the value is removed.
			if( !nextIndexContinue )
				val = val.Replace( "Name", string.Empty ).Replace( "name", string.Empty ).Replace( "NAME", string.Empty );

			string retVal = string.Empty;
			if( name != string.Empty && val != string.Empty )
			{
				if( val.Length == 9 )
					if( (name.Trim().ToUpper()) == "TIN"|| (name.Trim().ToUpper()) == "EIN" || (name.Trim().ToUpper()) == "SSN" )
						val.Insert(3, "-").Insert(7, "-");

				retVal = "(" + name + ": " + val + ")";
			}

			return retVal;
		}

		/// <summary>
		/// Writes out an HTML formatted messages log file that resides in 
		/// the file.outputfile directory.  It uses the errors and warnings
		/// hashtables to display errors.
		/// </summary>
		/// <returns>Path to the created file.</returns>
		private string writeMessagesFile()
		{
			// One lock per instance keeps two writers in this process from building messages.html
			// at the same time.
			lock( this )
			{
				try
				{
					Logger.WriteToLog( "Starting to write messages from filinginfo.writemessagesfile" );
					XmlTextWriter xtw = null;
					// Keep trying for 3 seconds to open it...
					for( int i = 1; i <= 3; ++i )
					{
						try
						{	xtw = new XmlTextWriter( OutputDirectory + "messages.html", Encoding.ASCII );
							break;	}
						catch( Exception e )
						{	Logger.WriteToLog( e, "Couldn't get access to messages.html on try #" + i + ".  Gonna try in a second." );
							if( i == 3 )
								return OutputDirectory + "messages.html";
							System.Threading.Thread.Sleep( 1000 );
						}
					}

					xtw.WriteStartElement( "html" );

					xtw.WriteStartElement( "head" );
					xtw.WriteStartElement( "style" );
					xtw.WriteAttributeString( "type", "text/css" );
					xtw.WriteString( @"body { background-color: #FFFFFF; }
body, table { font-family: Times New Roman; font-size: 12px; }
toc ul { display: block; }
ul { display: list-item; }
li { margin-left: -25px; }
.critical { color: #FF0000; font-weight: bold; font-size: 12px; }
.indent { margin-left: 40px; }
.warnings { color: #000000; font-weight: bold; font-size: 16px; }
.errors { color: #FF0000; font-weight: bold; font-size: 16px; }
" );
					xtw.WriteEndElement();
					xtw.WriteEndElement();

					xtw.WriteStartElement( "body" );

					// A fail.log replaces the normal report. Only its lines containing "ERROR
					// MESSAGE" or "INNER" are shown.
					if( File.Exists( OutputDirectory + "fail.log" ) )
					{
						xtw.WriteStartElement( "div" );
						xtw.WriteAttributeString( "class", "critical" );
						xtw.WriteString( "Critical Error" );
						xtw.WriteEndElement();

						xtw.WriteStartElement( "p" );

						using( StreamReader reader = new StreamReader( OutputDirectory + "fail.log" ) )
						{
							string line = null;
							while( ( line = reader.ReadLine() ) != null )
							{
								if( line.ToUpper().IndexOf( "ERROR MESSAGE" ) != -1 || line.ToUpper().IndexOf( "INNER" ) != -1 )
								{
									xtw.WriteString( line );
									xtw.WriteElementString( "br", null );
								}
							}
						}

						xtw.WriteEndElement();
					}
					else
					{
						ReadLogFile( OutputDirectory + "log.tmp" );
						// With no errors, null is returned and no report is written, even when
						// warnings exist.
						if( Errors == null || Errors.Messages == null || Errors.Messages.Count == 0 )
						{
							Logger.WriteToLog( "No real errors found, gonna return out." );
                            if (xtw != null)
                            {
                                Logger.WriteToLog("Found a xtw to close.");
                                try { Logger.WriteToLog("Closing xtw."); xtw.Close(); }
                                catch(Exception e){Logger.WriteToLog("Errro while closing out xtw on premature close.", e );}
                            }
                            return null;
						}
						// To allow users to jump from the header to the message and back
						xtw.WriteStartElement( "a" );
						xtw.WriteAttributeString( "name", "top" );
						xtw.WriteEndElement();

						// Write some info to help them find the errors
						xtw.WriteString( "Messages are broken down into two sections: " );
						xtw.WriteStartElement( "a" );
						xtw.WriteAttributeString( "href", "#errors" );
						xtw.WriteString( "Errors" );
						xtw.WriteEndElement();
						xtw.WriteString( " and " );
						xtw.WriteStartElement( "a" );
						xtw.WriteAttributeString( "href", "#warnings" );
						xtw.WriteString( "Warnings" );
						xtw.WriteEndElement();
						xtw.WriteString( @".  Errors will cause your electronic file to be rejected by the filing agency and must be corrected prior to submitting your file.  Warnings, however, will not cause your file to be rejected and can be ignored.  Warnings are displayed in this report for your information only." );


						writeMessages( xtw, Errors.Messages, Errors.Order, "errors" );
						writeMessages( xtw, Warnings.Messages, Warnings.Order, "warnings" );
					}

					xtw.WriteEndElement();

					xtw.WriteEndElement();

					xtw.Close();
					Logger.WriteToLog( "Finished writing messages from writemessagesfile" );

					// Return the html file.
					return OutputDirectory + "messages.html";
				}
				catch(Exception e)
				{
					Logger.WriteToLog( e, "Error writing messages" );
					// The exception is logged here and then passed on to the caller.
					throw e;
				}
			}
		}

		/// <summary>
		/// Writes an individual message filing to the passed in xtw using the alist for order
		/// and the passed in hashtable.
		/// </summary>
		/// <param name="xtw">XmlTextWriter to write messages to</param>
		/// <param name="ht">Hashtable that contains the messages</param>
		/// <param name="alist">Arraylist containing the messages order</param>
		/// <param name="heading">Name of the section, used as its anchor and style class.</param>
		private void writeMessages( XmlTextWriter xtw, Hashtable ht, ArrayList alist, string heading )
		{
			// For some spacing
			xtw.WriteElementString( "p", string.Empty );

			xtw.WriteStartElement( "div" );
			xtw.WriteAttributeString( "class", heading );
			xtw.WriteStartElement( "a" );
			xtw.WriteAttributeString( "name", heading );
			xtw.WriteString( heading.ToUpper() );
			xtw.WriteEndElement();
			xtw.WriteEndElement();

			if( alist.Count == 0 )
			{
				// Needed or it will display as <warnings /> or <errors /> which
				// is not desired.
				if( heading.ToUpper().IndexOf( "WARN" ) != -1 )
					xtw.WriteString( "There were no warnings found in your electronic file." );
				else
					xtw.WriteString( "There were no errors found in your electronic file." );
			}

			// After a company section has been seen, employee and vendor sections are indented
			// beneath it until the next company section.
			bool breakDown = false;
			string currHeading = null;

			foreach( string file in alist )
			{
				ArrayList tempAl = (ArrayList)ht[ file ];
				if( tempAl == null || tempAl.Count == 0 )
					continue;

				// Determine if we need to add indenting margins between employee and company sections
				if( currHeading != null &&
					( file.ToUpper().IndexOf( "EMPLOYEE" ) != -1 || file.ToUpper().IndexOf( "VENDOR" ) != -1 ) )
				{
					breakDown = true;
				}
				else if( file.ToUpper().IndexOf( "COMPANY" ) != -1 )
				{
					currHeading = file;
					breakDown = false;
				}

				xtw.WriteElementString( "p", string.Empty );

				if( breakDown )
				{
					xtw.WriteStartElement( "div" );
					xtw.WriteAttributeString( "class", "indent" );
				}

				xtw.WriteElementString( "b", file );

				xtw.WriteStartElement( "ul" );

				foreach( string error in tempAl )
				{
					xtw.WriteElementString( "li", error );
				}

				xtw.WriteEndElement();

				if( breakDown )
				{
					xtw.WriteEndElement();
				}
			}

			// To return to the top of the messages file s it doesn't take forever
			// to get back to errors if there isn't scrollbars showing.
			xtw.WriteStartElement( "p" );
			xtw.WriteStartElement( "a" );
			xtw.WriteAttributeString( "href", "#top" );
			xtw.WriteString( "Back to Top" );
			xtw.WriteEndElement();
			xtw.WriteEndElement();
		}

		/// <summary>
		/// Reads a log file and determines if any errors or warnings were found by 
		/// feeding it into the messages (errors and warnings) property.
		/// </summary>
		/// <param name="logFile">Log file to read.</param>
		public void ReadLogFile( string logFile )
		{
			if( !File.Exists( logFile ) )
			{
				Errors = null;
				return;
			}
			
			Hashtable errorTable = new Hashtable();
			ArrayList errorOrder = new ArrayList();
			Hashtable warnTable = new Hashtable();
			ArrayList warnOrder = new ArrayList();
		
			using( StreamReader reader = new StreamReader( logFile ) )
			{
				string val = null;
				string[] lineNV = null;
				Hashtable lineErrorChecker = new Hashtable();

				while( ( val = reader.ReadLine() ) != null )
				{
					if( val.Trim() == string.Empty )
                    {
                        continue;
                    }

                    string submitter = null;
					string company = null;
					string employee = null;
					string vendor = null;

					// Each log entry is read as three lines: this context line of '~'-separated
					// parts naming the submitter, company, employee, line, page or vendor; then a
					// message line of type~field~text; then one more line that is always skipped.
					// Every path through the loop must consume all three lines, or the following
					// entries will be read out of step.
					lineNV = val.Split( '~' );
					foreach( string sa in lineNV )
					{
						// Only the first part of each kind counts. A part is used only when it
						// starts with its kind word and contains '[', because ParseStack needs the
						// '['.
						if( submitter == null && sa.ToLower().StartsWith( "submitter" ) && sa.IndexOf( "[" ) != -1 )
						{
							submitter = "Submitter " + ParseStack( sa );
						}
						else if( company == null && sa.ToLower().StartsWith( "company" ) && sa.IndexOf( "[" ) != -1 )
						{
							// For "Company [Name:,CompanyName:ACME,]", ParseStack gives
							// "(CompanyName: ACME)". The label prefix is stripped here so the
							// section reads "Company (ACME)".
							string nc = ParseStack( sa );
							string[] tempVal = nc.Split( ':' );
							if( tempVal[ 0 ] == "(CompanyName" )
								nc = nc.Replace( "CompanyName: ", string.Empty );
							company = "Company " + nc;
						}
						else if( employee == null && sa.ToLower().StartsWith( "employee" ) && sa.IndexOf( "[" ) != -1 )
						{
							string em = ParseStack( sa );
							string[] tempVal = em.Split( ':' );
							if( tempVal[ 0 ] == "(EmployeeName" )
								em = em.Replace( "EmployeeName: ", string.Empty );
							employee = "Employee " + em;
						}
						else if( company == null && sa.ToLower().StartsWith( "page" ) && sa.IndexOf( "[" ) != -1 )
						{
							company = "Page " + ParseStack( sa );
						}
						else if( employee == null && sa.ToLower().StartsWith( "line" ) && sa.IndexOf( "[" ) != -1 )
						{
							employee = "Line " + ParseStack( sa );
						}
						else if( vendor == null && sa.ToLower().StartsWith( "vendor" ) && sa.IndexOf( "[" ) != -1 )
						{
							vendor = "Vendor " + ParseStack( sa );
						}
					}

					// Need to have some sort of file along with the error/warning
					string cycleFile = "General";
					// The most specific context names the section: employee or line, then vendor,
					// then company or page, then submitter, else "General".
					if( employee != null )
						cycleFile = employee;			// is an employee or a line
					else if( vendor != null )	
						cycleFile = vendor;				// is a vendor
					else if( company != null )
					{
						cycleFile = company;			// is a company or a page
						// Each new company or submitter section restarts duplicate tracking, so
						// suppression only covers the employee or vendor entries that follow it.
						lineErrorChecker.Clear();
					}
					else if( submitter != null )	//Was an overall report
					{
						cycleFile = submitter;
						lineErrorChecker.Clear();
					}

					// Grab the next line
					val = reader.ReadLine();
					// This is the message line: [0] is the severity, where only "ERROR" counts as
					// an error and anything else is a warning; [1] is the field; [2] is the text.
					lineNV = val.Split( '~' );

					bool error = false;
					// If its an error and there is no company or employee
					if( lineNV[ 0 ].Trim().ToUpper() == "ERROR" )
						error = true;

					string lineToAdd = null;
					string typeToAdd = null;
					string logType = lineNV[ 2 ].ToUpper();
					if( logType.IndexOf( "NO VALUE OR DEFAULT VALUE" ) != -1 )
					{
						lineToAdd = "Missing the " + lineNV[ 1 ].Trim() + ".";
						typeToAdd = "Missing " + lineNV[ 1 ].Trim();
					}
					else if( logType.IndexOf( "SHORTENED BECAUSE" ) != -1 )
					{
						// Shortened names, addresses, zips and vendor names are not reported. The
						// trailing line is still read so the three-line rhythm holds.
						if( lineNV[ 1 ].ToLower().IndexOf( "address" ) != -1 ||
							lineNV[ 1 ].ToLower().IndexOf( "name" ) != -1 ||
							lineNV[ 1 ].ToLower().IndexOf( "zip" ) != -1 ||
							lineNV[ 1 ].ToLower().IndexOf( "vendorna" ) != -1 )
						{
							reader.ReadLine();
							continue;
						}

						// With text "... VAL=ABCDEF len=4", tempVal becomes "ABCDEF len=4", len
						// becomes "4", and tempVal is cut to "ABCDEF ". Indexes from the
						// upper-cased copy fit the original because ToUpper keeps the length here.
						string tempVal = lineNV[ 2 ].Substring( logType.IndexOf( "VAL=" ) + 4 );
						string len = tempVal.Substring( tempVal.IndexOf( "len=" ) + 4 );
						tempVal = tempVal.Substring( 0, tempVal.IndexOf( "len=" ) );

						lineToAdd = "The " + lineNV[ 1 ].Trim() + " was shortened because it was longer than the maximum length.  The maximum length is " + len.ToLower() + ", however, the value is " + tempVal + ".";
						typeToAdd = "Too Long " + lineNV[ 1 ].Trim();
					}
					else
					{
						lineToAdd = string.IsNullOrWhiteSpace( lineNV[ 1 ] ) ? lineNV[ 2 ] : lineNV[ 2 ] + ": " + lineNV[ 1 ];
					}

					// Only "Missing" and "Too Long" messages take part in duplicate suppression.
					// Other messages are kept whenever their text is new to the section.
					if( typeToAdd != null )
					{
						// A company-level message records its type. The same type then raised for
						// each employee or vendor under that company is dropped, so one missing
						// company field does not repeat once per employee.
						if( vendor == null && employee == null )
						{
							// Not part of a per line, per employee, or per vendor filing
							lineErrorChecker[ typeToAdd ] = true;
						}
						else
						{
							if( lineErrorChecker.Contains( typeToAdd ) )
							{	
								// Skip the readln because its already been added.
								reader.ReadLine();	// This is to move onto the next message...
								continue;
							}
						}
					}

					Hashtable html = warnTable;
					ArrayList htorder = warnOrder;
					// Determine whether it is an error or not...
					if( error )
					{
						html = errorTable;
						htorder = errorOrder;
					}

					// Section order is first appearance in the log, kept separately for errors and
					// warnings. A section's messages are de-duplicated by exact text.
					if( !htorder.Contains( cycleFile ) )
						htorder.Add( cycleFile );

					// Retreive the current error for the file
					ArrayList errors = (ArrayList)html[ cycleFile ];

					if( errors == null )
						errors = new ArrayList();

					if( !errors.Contains( lineToAdd ) )
						errors.Add( lineToAdd );

					// Update that errors list if any were found
					html[ cycleFile ] = errors;

					// skip 1 to get to their next line of errors.
					reader.ReadLine();	// This is to move onto the next message...
				}
			}

			// Both lists are replaced even when empty. A missing log clears only Errors and leaves
			// Warnings as they were.
			Warnings = new MessageInfo( warnTable, warnOrder );
			Errors = new MessageInfo( errorTable, errorOrder );
		}

		#endregion

		/// <summary>
		/// Determines equality based on the SpecGroup's name,
		/// arranged in alphabetical order by JurisdictionAbbr.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareTo( object obj )
		{
			FilingInfo fi = obj as FilingInfo;

			if( fi == null )
				throw new ArgumentOutOfRangeException( "obj", "object was of type: " +
					obj.GetType().Name + " function requires type: " + this.GetType().Name );

			// get these in the order we want them.
			string theirName = ( fi.JurisdictionAbbr == "US" ? "1" : "" ) + fi.SpecGroup.Name;
			string myName = ( JurisdictionAbbr == "US" ? "1" : "" ) + SpecGroup.Name;

			// sort stupid feds to top.
			return theirName.CompareTo( myName );
		}
	}
}
