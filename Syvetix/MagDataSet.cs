/*
 * Builds one string-typed DataTableEx per Schema line, with that line's key as the table's primary
 * key, and records in the shared specs map how each table nests in the payroll XML. XMLExport
 * starts from the CompanyInfo rows, and Export walks down through every table whose parent is the
 * current one. It writes each row's own keys and its named attributes as XML attributes, and every
 * other value as a child element. DataTableEx finds a row by its key and folds a repeated row into
 * the one already held by summing its amounts. A static log writer is shared by every instance and
 * by the integrations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Syvetix
{
	/// <summary>
	/// The payroll data of one or more companies, as an integration reads it: a table per record
	/// kind, each keyed by its parent's key and its own. XMLExport writes it in the payroll XML
	/// format that XmlSourceIntegration reads (and XmlDataProvider reads for the EFP engine).
	/// </summary>
	public class MagDataSet : DataSet
	{
		/// <summary>
		/// Each table: "Element&gt;Table&lt;Parent: keys | attributes | values". The element is the one the
		/// payroll XML holds it in, inside its parent's; the keys that the parent's key lacks are
		/// its attributes, and so are the attributes named; its values are child elements with a
		/// Value attribute. Every column is text.
		/// </summary>
		private static readonly string[] Schema = {
			"Company>CompanyInfo<: CompanyID | IsSubmitter | CompanyName EIN ReportingDate CreationDate BusinessNameControlCode cAddress1 cAddress2 cCity cState cZip cZipExtension cCountyCode ContactName ContactPhone ContactEmail PaymentFrequency PaymentAmount",
			"EParameter>CompanyEParameterInfo<CompanyInfo: CompanyID ParameterName | DataType | ParameterValue",
			"Employee>EmployeeInfo<CompanyInfo: CompanyID EmployeeID | | SSN FirstName MiddleName LastName BirthDate Gender HireDate RehireDate TerminationDate eAddress1 eAddress2 eCity eState eZip eCountyCode StateEmployed WorksiteID FederalWages FederalTaxWithheld",
			"Suta>EmployeeSutaInfo<EmployeeInfo: CompanyID EmployeeID State | | QuarterlySutaWages QuarterlyTaxableWages QuarterlySutaExcessWages AnnualSutaWages AnnualTaxableWages AnnualSutaExcessWages WeeksWorked HoursWorked WorkedOn12th1 WorkedOn12th2 WorkedOn12th3",
			"StateOther>EmployeeStateOtherInfo<EmployeeInfo: CompanyID EmployeeID State | |",
			"StateW2>EmployeeStateW2Info<EmployeeInfo: CompanyID EmployeeID State | | QuarterlyStateWages QuarterlyStateTaxWithheld AnnualStateWages AnnualStateTaxWithheld",
			"LocalW2>EmployeeLocalW2Info<EmployeeStateW2Info: CompanyID EmployeeID State LocalCode | | PSDCode QuarterlyLocalWages QuarterlyLocalTaxWithheld AnnualLocalWages AnnualLocalTaxWithheld",
			"LocalOther>EmployeeLocalOtherInfo<EmployeeStateOtherInfo: CompanyID EmployeeID State LocalCode | |",
			"CompanyStateW2Info>CompanyStateW2Info<CompanyInfo: CompanyID State | | StateW2ID",
			"CompanyLocalW2Info>CompanyLocalW2Info<CompanyInfo: CompanyID State LocalCode | | PSDCode",
			"TaxDeposit>PayrollTaxDeposits<CompanyInfo: CompanyID DepositDate | | DepositAmount",
			"CompanySutaInfo>CompanySutaInfo<CompanyInfo: CompanyID State | | StateSutaID SutaTaxRate SutaWageBase",
			"CompanyFederalW2Info>CompanyFederalW2Info<CompanyInfo: CompanyID | |",
			"CompanyCanadaInfo>CompanyCanadaInfo<CompanyInfo: CompanyID | |",
			"CompanyNewHireInfo>CompanyNewHireInfo<CompanyInfo: CompanyID | | StartDate EndDate",
			"FederalW2>EmployeeFederalW2Info<EmployeeInfo: CompanyID EmployeeID | | SocialSecurityWages MedicareWages Box12C Box12D Box12DD Box12W",
			"Canada>EmployeeCanadaInfo<EmployeeInfo: CompanyID EmployeeID | |",
			"OtherInformation>EmployeeCanadaOtherInfo<EmployeeCanadaInfo: CompanyID EmployeeID | |",
			"CanadaROE>EmployeeCanadaROEInfo<EmployeeInfo: CompanyID EmployeeID | |",
			"Vendor>VendorInfo<CompanyInfo: CompanyID VendorID | | VendorName TIN",
			"Form1099>Vendor1099Info<VendorInfo: CompanyID VendorID FormType | | Box1 Box2 Box3 Box4 Box7",
			"Company1099Info>Company1099Info<CompanyInfo: CompanyID | |",
			"CompanyContribution401kInfo>CompanyContribution401kInfo<CompanyInfo: CompanyID | |",
			"Contribution401k>EmployeeContribution401kInfo<EmployeeInfo: CompanyID EmployeeID | |",
			"OtherDeduction>EmployeeOtherDeductionInfo<EmployeeInfo: CompanyID EmployeeID DeductionCode | |",
			"ChildSupport>EmployeeChildSupportInfo<EmployeeInfo: CompanyID EmployeeID CaseNumber | |",
			"CompanyChildSupportInfo>CompanyChildSupportInfo<CompanyInfo: CompanyID | |",
			"Company941Info>Company941Info<CompanyInfo: CompanyID | | Total941Employees Total941Wages Total941IncomeTaxWithheld IncomeTaxWithheldAdjustment TaxableSocialSecurityWages TaxableSocialSecurityTips TaxableMedicareWagesTips AdditionalTaxableMedicareWagesTips AdditionalTaxOnMedicareWagesTips SocialSecurityTaxRate MedicareTaxRate AdditionalMedicareTaxRate FractionOfCentsAdjustment OtherAdjustment AdvancedEICPayments Total941Deposits FirstMonthLiability SecondMonthLiability ThirdMonthLiability MonthlyDepositorIndicator SemiweeklyDepositorIndicator",
			"ScheduleB>Company941ScheduleB<Company941Info: CompanyID Month Day | | DailyTaxLiability",
			"Client>Company941ScheduleR<CompanyInfo: CompanyID ClientEIN | | ClientName Total941Wages Total941IncomeTaxWithheld Total941Liability",
			"Company940Info>Company940Info<CompanyInfo: CompanyID | | TotalPayments ExemptPayments PaymentsMoreThan7000 Total940Deposits FirstQuarterLiability SecondQuarterLiability ThirdQuarterLiability FourthQuarterLiability",
			"Company940StateCreditReduction>Company940StateCreditReductions<Company940Info: CompanyID State | | FutaTaxableWages CreditReduction ReductionRate",
			"Dependent>EmployeeDependentInfo<EmployeeInfo: CompanyID EmployeeID DependentID | |",
			"Insurance>EmployeeInsuranceInfo<EmployeeInfo: CompanyID EmployeeID | |",
			"CompanySSNVInfo>CompanySSNVInfo<CompanyInfo: CompanyID | |",
			"Worksite>CompanyWorksiteInfo<CompanyInfo: CompanyID WorksiteID | | WorksiteName wAddress1 wCity wState wZip wPSDCode",
			"CompanyWorkersCompensationInfo>CompanyWorkersCompensationInfo<CompanyInfo: CompanyID | |",
			"CurrentEmploymentStatistics>CompanyCurrentEmploymentStatisticsInfo<CompanyInfo: CompanyID | |",
			"Company8027Info>Company8027Info<CompanyInfo: CompanyID | |",
			"Payment>PaymentInfo<CompanyInfo: CompanyID Jurisdiction Type PaymentDate | | PaymentAmount",
			"PaymentHistory>PaymentHistoryInfo<CompanyInfo: CompanyID Jurisdiction Type PaymentDate | | PaymentAmount",
			"Liability>LiabilityInfo<CompanyInfo: CompanyID Jurisdiction Type LiabilityDate | SubjectWages OneBankingDayIndicator | LiabilityAmount",
			"LiabilityDetail>LiabilityDetailInfo<LiabilityInfo: CompanyID Jurisdiction Type LiabilityDate DetailID | | DetailAmount",
			"EncryptedField>CompanyEncryptedFieldInfo<CompanyInfo: CompanyID FieldName | | FieldValue",
			"Total>TotalInfo<CompanyInfo: CompanyID TotalName | | TotalValue",
		};

		/// <summary>
		/// The export shape of one Schema line: Element is the XML element name, Parent is the
		/// parent table's name (empty for CompanyInfo), and Attributes holds the non-key columns
		/// written as attributes.
		/// </summary>
		private class TableSpec
		{
			public string Element;
			public string Parent;
			public string[] Attributes;
		}

		/// <summary>
		/// Keyed by table name and static, so every instance shares it; each constructor rewrites
		/// the same entries from the same Schema, so the values stay the same after the first
		/// instance.
		/// </summary>
		private static readonly Dictionary<string, TableSpec> specs = new Dictionary<string, TableSpec>();

		/// <summary>The log that the integrations write (MakeLog), or null.</summary>
		public static TextWriter logwriter;

		/// <summary>Whether the data came from the native engine's own export (CreatorName).</summary>
		public bool combined;

		public MagDataSet()
		{
			DataSetName = "MagDataSet";
			foreach (string line in Schema)
			{
				// Each Schema line holds one ':' and two '|', which split it into header, keys,
				// attributes and values; "StateOther>EmployeeStateOtherInfo<EmployeeInfo:
				// CompanyID EmployeeID State | |" gives an empty values part, not a missing one.
				string[] parts = line.Split(':', '|');
				// "Suta>EmployeeSutaInfo<EmployeeInfo" gives Suta, EmployeeSutaInfo, EmployeeInfo;
				// "Company>CompanyInfo<" gives an empty parent, which Export reads as the top
				// level.
				string[] names = parts[0].Split('>', '<');
				DataTableEx table = new DataTableEx();
				table.TableName = names[1];
				string[] keys = Words(parts[1]);
				// Columns go in as keys, then attributes, then values, and Export walks them in
				// this order, so the order of XML attributes and elements follows it.
				foreach (string column in keys.Concat(Words(parts[2])).Concat(Words(parts[3])))
				{
					table.Columns.Add(column, typeof(string));
				}
				// The key lets GetUpdateRows use Rows.Find, and it makes the key columns unique
				// and non-null, so adding a second row with the same key throws.
				table.PrimaryKey = keys.Select(k => table.Columns[k]).ToArray();
				Tables.Add(table);
				// The specs map is static, so the lock keeps constructors running on different
				// threads from writing it at the same time.
				lock (specs)
				{
					specs[table.TableName] = new TableSpec { Element = names[0], Parent = names[2], Attributes = Words(parts[2]) };
				}
			}
		}

		/// <summary>
		/// Dropping empty entries turns a blank section such as " " or "" into an empty array.
		/// </summary>
		private static string[] Words(string text)
		{
			return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// Each accessor looks its table up by the middle name of a Schema line, so the string must
		/// match that name exactly.
		/// </summary>
		public DataTableEx CompanyInfoTable { get { return (DataTableEx)Tables["CompanyInfo"]; } }
		public DataTableEx EmployeeInfoTable { get { return (DataTableEx)Tables["EmployeeInfo"]; } }
		public DataTableEx Company941 { get { return (DataTableEx)Tables["Company941Info"]; } }
		public DataTableEx Company941ScheduleB { get { return (DataTableEx)Tables["Company941ScheduleB"]; } }
		public DataTableEx Company941ScheduleR { get { return (DataTableEx)Tables["Company941ScheduleR"]; } }
		public DataTableEx Company940 { get { return (DataTableEx)Tables["Company940Info"]; } }
		public DataTableEx Company940StateCreditReductions { get { return (DataTableEx)Tables["Company940StateCreditReductions"]; } }
		public DataTableEx CompanySutaTable { get { return (DataTableEx)Tables["CompanySutaInfo"]; } }
		public DataTableEx CompanyStateW2 { get { return (DataTableEx)Tables["CompanyStateW2Info"]; } }
		public DataTableEx CompanyNewHire { get { return (DataTableEx)Tables["CompanyNewHireInfo"]; } }
		public DataTableEx EmployeeSutaInfo { get { return (DataTableEx)Tables["EmployeeSutaInfo"]; } }
		public DataTableEx EmployeeStateW2 { get { return (DataTableEx)Tables["EmployeeStateW2Info"]; } }

		/// <summary>
		/// Starts the log NAME.log beside this library, in place of an earlier one.
		/// </summary>
		public static void MakeLog(string name)
		{
			// The earlier writer is closed before a new one replaces it, so its buffered lines
			// reach the file.
			if (logwriter != null)
			{
				logwriter.Close();
			}
			// The file is opened for appending, so an existing NAME.log keeps its earlier lines.
			logwriter = new StreamWriter(Path.Combine(Path.GetDirectoryName(typeof(MagDataSet).Assembly.Location), name + ".log"), true);
		}

		public static void WriteIfLogging(string message)
		{
			// Nothing is written until MakeLog has run; each line gets a local timestamp and a tab
			// in front of the message.
			if (logwriter != null)
			{
				logwriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + message);
			}
		}

		/// <summary>
		/// Writes the companies, each with the records below it, as a payroll XML file.
		/// </summary>
		public void XMLExport(string path)
		{
			// The root Payroll holds one element per CompanyInfo row, and everything below a
			// company comes from Export's recursion.
			new XElement("Payroll", CompanyInfoTable.Rows.Cast<DataRow>().Select(Export)).Save(path);
		}

		/// <summary>
		/// Turns one row into its element, then adds the rows of each child table that share this
		/// row's key, each exported in the same way.
		/// </summary>
		private XElement Export(DataRow row)
		{
			DataTable table = row.Table;
			TableSpec spec = specs[table.TableName];
			// Columns that the parent's key already holds are left out, because the enclosing
			// element carries them. EmployeeSutaInfo's parent key is CompanyID and EmployeeID, so
			// only State becomes an attribute; CompanyInfo has no parent, so CompanyID is written.
			DataColumn[] parentKeys = spec.Parent.Length == 0 ? new DataColumn[0] : Tables[spec.Parent].PrimaryKey;
			XElement element = new XElement(spec.Element);
			foreach (DataColumn column in table.Columns)
			{
				object value = row[column];
				// A DBNull value writes neither an empty attribute nor an empty element.
				if (value == DBNull.Value || parentKeys.Any(k => k.ColumnName == column.ColumnName))
				{
					continue;
				}
				// For EParameter, ParameterName and ParameterValue become the Name and Value
				// attributes, and DataType is written through the attribute branch, giving Name,
				// DataType and Value.
				if (table.TableName == "CompanyEParameterInfo" && column.ColumnName.StartsWith("Parameter"))
				{
					element.SetAttributeValue(column.ColumnName.Substring("Parameter".Length), value);
				}
				else if (table.TableName == "Company941ScheduleB" && column.ColumnName != "DailyTaxLiability")
				{
					continue;
				}
				else if (table.PrimaryKey.Contains(column) || spec.Attributes.Contains(column.ColumnName))
				{
					// Key columns that the parent lacks, and the Schema's named attribute columns,
					// become attributes of the row's element.
					element.SetAttributeValue(column.ColumnName, value);
				}
				else
				{
					// Every other value becomes a child element such as <FederalWages
					// Value=".."/>.
					element.Add(new XElement(column.ColumnName, new XAttribute("Value", value)));
				}
			}
			// Child tables are found by scanning all tables for those whose spec names this one as
			// parent, so child elements come in Schema order.
			foreach (DataTable child in Tables)
			{
				if (specs[child.TableName].Parent != table.TableName)
				{
					continue;
				}
				// A child row matches when each of this table's key columns equals the child's
				// column of the same name, which holds because each child's key begins with its
				// parent's key names. An employee row with keys C1 and E7 picks the Suta rows with
				// CompanyID C1 and EmployeeID E7.
				DataRow[] rows = child.Rows.Cast<DataRow>().Where(r => table.PrimaryKey.All(k => Equals(r[k.ColumnName], row[k]))).ToArray();
				// Schedule B rows go through this branch rather than Export. Months appear in the
				// order they first occur among the rows, and each day's row becomes one
				// DailyTaxLiability.
				if (child.TableName == "Company941ScheduleB")
				{
					// A month's daily liabilities: <ScheduleB Month="1"><DailyTaxLiability Day="5" Value=".."/></ScheduleB>.
					element.Add(rows.GroupBy(r => r["Month"]).Select(m => new XElement("ScheduleB", new XAttribute("Month", m.Key),
						m.Select(r => new XElement("DailyTaxLiability", new XAttribute("Day", r["Day"]), new XAttribute("Value", r["DailyTaxLiability"]))))));
				}
				else
				{
					// The recursion follows the Schema's parent chain, for example Company, then
					// Employee, then StateW2, then LocalW2.
					element.Add(rows.Select(Export));
				}
			}
			return element;
		}
	}

	/// <summary>
	/// A table of a MagDataSet whose rows are found by their key.
	/// </summary>
	public class DataTableEx : DataTable
	{
		/// <summary>Set by the integrations while they fill the table; the key index is the table's own.</summary>
		public bool dohash;

		/// <summary>
		/// With a primary key set, Rows.Add throws on a duplicate key, so rows that may repeat go
		/// through AddandCombine.
		/// </summary>
		public void AddRow(DataRow row)
		{
			Rows.Add(row);
		}

		/// <summary>
		/// The rows whose key is the row's.
		/// </summary>
		public DataRow[] GetUpdateRows(DataRow row)
		{
			// The key values are read from the given row by column name, so that row may belong to
			// a table with the same column names. Because the key is unique, the result holds zero
			// or one row, and a table with no key finds nothing.
			DataRow found = PrimaryKey.Length == 0 ? null : Rows.Find(PrimaryKey.Select(k => row[k.ColumnName]).ToArray());
			return found == null ? new DataRow[0] : new[] { found };
		}

		/// <summary>
		/// Adds the row, or adds its amounts (not its rates) into the row that has its key.
		/// </summary>
		public void AddandCombine(DataRow row)
		{
			// If a held Suta row has QuarterlySutaWages "1000.50" and the new row has "250", the
			// held row becomes "1250.50" and the new row is not added.
			DataRow[] existing = GetUpdateRows(row);
			if (existing.Length == 0)
			{
				AddRow(row);
				return;
			}
			foreach (DataColumn column in Columns)
			{
				decimal add, to;
				// Key columns, columns ending in "Rate" (such as SutaTaxRate or
				// SocialSecurityTaxRate) and columns where either value fails to parse as a
				// decimal keep the held value. Parse failures include empty or DBNull values and
				// dates, so a held DBNull stays DBNull even when the new value is a number.
				if (!PrimaryKey.Contains(column) && !column.ColumnName.EndsWith("Rate") && decimal.TryParse(row[column].ToString(), out add) && decimal.TryParse(existing[0][column].ToString(), out to))
				{
					// The sum is stored back as text in the current culture's format, because
					// every column is a string.
					existing[0][column] = (to + add).ToString();
				}
			}
		}

		/// <summary>
		/// Clone and Copy create their tables through this method, so copies are DataTableEx too
		/// and the casts in MagDataSet's accessors still hold.
		/// </summary>
		protected override DataTable CreateInstance()
		{
			return new DataTableEx();
		}
	}
}
