/*
 * Hosts a Windows Forms filing wizard for a Dynamics AX payroll database, and also serves the host
 * application's data requests for that database. Init must run first: it parses eight string
 * arguments into connection fields and reads the company name and zip code from GSCOMPANYINFO.
 * ShowWizard then calls InitWizard, which builds a fresh AXWizardState and AXWizardFactory and
 * copies those fields into the state before the dialog opens. The other members use the same
 * cached connection string to run SQL script batches on each matching database, dump selected
 * tables into compressed tab-separated files for upload, and look up hire dates. AXWizardFactory
 * picks the next page from the page id and the state's filing flags, and at the Export page hands
 * control to the stand-alone filer.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using Syvetix.SyvetixCenter;
using Syvetix.WizardControl;
using Syvetix.GSUtils;
using Syvetix.GPControls;
using Syvetix.Registration;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.StandAloneFiler;


namespace Syvetix
{
	/// <summary>
	/// Filing wizard for Dynamics AX.
	/// </summary>
	public class AXEFileWizard : System.Windows.Forms.Form, IFilingWizard6
    {
        
        /// <summary>
        /// Set through SetRegistration and copied into the state by InitWizard, so SetRegistration
        /// has to come before InitWizard for the state to receive it.
        /// </summary>
        private RegistrationInfo ri;

        #region Constructor and Initialization Code

        public AXEFileWizard()
		{
			//
			// Required for Win Form Designer support
			//
			InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the whole wizard from scratch on each call, so earlier page choices are lost.
        /// It copies the fields set by Init into the new state, so Init has to run first.
        /// </summary>
        public void InitWizard()
		{
            //make a new state object
            axws = new AXWizardState();

            //give it our registration object
            axws.RegistrationInfo = ri;

            // A failure to create the stand-alone filer is only logged, and the factory is then
            // built with a null filer.
            Syvetix.StandAloneFiler.StandAloneFiler saf = null;
            try
            {
                saf = new Syvetix.StandAloneFiler.StandAloneFiler();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Unable to initialize stand alone filer: " + ex.Message);
            }

            //create our wizard pages factory - pass it the state object
            axwf = new AXWizardFactory(axws, saf);

            //initialize the actual wizard object
            string[] pageOrder = new string[] { "Choose File", "Select Options", "Verify Reports", "Build Data" };
            // The page order labels go to the wizard control together with the factory that
            // supplies the actual pages.
            wControl.Init(axwf, pageOrder);

            //save our variables
            axws.ServerName = dbname;
            // dbname is used as the server name here and in ConnectionString, and companydb is
            // used as the catalog.
            axws.Catalog = companydb;
            axws.Username = username;
            axws.Password = password;
            axws.CompanyID = companyid;
            axws.Partition = partition;

            //load the gs hash file before starting
            axws.LoadGSHash();
        }

        #endregion

        #region IFilingWizard Threaded Calls

        /// <summary>
        /// Reads the factory from the wizard control, so it only holds this wizard's factory once
        /// InitWizard has passed it in.
        /// </summary>
        public object WizardFactory
        {
            get
            {
                return wControl.WizardFactory;
            }
        }

        /// <summary>
        /// Always throws. Callers must not re-initialize an old return through this wizard.
        /// </summary>
        public void InitOldReturnWithNewInfo(string accountingIntegrationID, string type, string taxEntityID, 
            DateTime periodBeginDate, DateTime periodEndDate)
        {
            throw new NotSupportedException("Re-initializing an old return is not supported by the AX filing wizard.");
        }
        #endregion

        /// <summary>
        /// Created by InitWizard and holds the state object and the stand-alone filer, which it
        /// uses to route pages.
        /// </summary>
        private AXWizardFactory axwf;

        /// <summary>
        /// Null until InitWizard runs. GetNextPageOfPortion and GetWizardState check for null and
        /// build it on demand.
        /// </summary>
        private AXWizardState axws;

        #region IFilingWizard Members

        public void ResetWizard()
        {
            
        }

        public bool SupportsPayrollViewer
        {
            get
            {
                return false;
            }
        }

        public object PayrollViewer
        {
            get
            {
                //there is no Payroll Viewer Right Now
                return null;
            }
        }

        public void InitNewReturn(int atlasID, string submissionType, string jurisdiction, string type, string returnName, 
            string agencyName, DateTime dueDate, DateTime reportingBeginDate, DateTime reportingEndDate, object[] otherInfo)
        {

        }

        public string GetSqlConnectionString()
        {
            return this.ConnectionString;
        }

        public object GetFormCount(int year, string taxtype)
        {
            //This doesn't do anything in the AX filing wizard right now
            return 0;
        }

        /// <summary>
        /// The detail arguments are ignored, and the call goes to the three-argument overload.
        /// </summary>
        public object GetNextPageOfPortionWithDetail(int year, string portion, string currentpage, string type, string subtype, object[] other)
        {
            return GetNextPageOfPortion(year, portion, currentpage);
        }

        /// <summary>
        /// Builds the wizard on demand if it was never shown. If that fails, the user sees an error
        /// and the method returns null instead of throwing.
        /// </summary>
        public object GetNextPageOfPortion(int year, string portion, string currentpage)
        {
            if (axws == null)
            {
                try
                {
                    InitWizard();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("Error Initializing Wizard for Forms", ex);
                    VisualUtils.ShowError("There was an error while initializeing the wizard.  Please restart the Syvetix Center to try again.",
                        "Error in Wizard");
                    return null;
                }
            }

            return axws.GetNextPageOfPortion(year, portion, currentpage);
        }

        /// <summary>
        /// The initialized flag is set only by a successful Init. Each call builds a new state and
        /// shows the form modally, and any failure is logged and thrown again wrapped.
        /// </summary>
        public void ShowWizard()
        {
            if (initialized)
            {
                try
                {
                    InitWizard();

                    this.ShowDialog();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog(ex, "There was an error trying to show the EFileWizard.");
                    throw new Exception("There was an error trying to show the EFileWizard.", ex);
                }
            }
            else
            {
                throw new Exception("You have attempted to Show the Dynamics SL Filing Wizard without properly Initializing. (Init must be called with proper arguments)");
            }
        }

        /// <summary>
        /// Opens the export file named by the state and returns its underlying stream, which the
        /// caller must close. If the file can't be opened, the error is logged and the method
        /// returns null.
        /// </summary>
        public Stream GetFinalXML() 
        {
            try
            {
                StreamReader sr = new System.IO.StreamReader(axws.ExportXMLPath);
                return sr.BaseStream;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog(ex, "Error reading out.xml file. (" + axws.ExportXMLPath + ").");
            }
            return null;
        }

        /// <summary>
        /// Unlike GetNextPageOfPortion, this method builds the wizard on demand without catching
        /// errors, so exceptions from InitWizard reach the caller.
        /// </summary>
        public object GetWizardState()
        {
            if (axws == null)
            {
                InitWizard();
            }
            return axws;
        }
        #endregion

        #region IE-File Wizard Definitions

        /// <summary>
        /// True only after Init completes without throwing. It is reset to false when any step of
        /// Init fails.
        /// </summary>
        private bool initialized = false;

        public bool IsAbleToCombineCompanies
        {
            get { return false; }
        }

        /// <summary>
        /// Stays 0 until SetParentCompanyID is called. RegistrationIsForPackage pushes a version
        /// update only when this value is positive.
        /// </summary>
        private int parentCompanyID = 0;

        /// <summary>
        /// args[2] from Init. It is used as the Data Source of the connection string and as
        /// ServerName in the state.
        /// </summary>
        private string dbname;

        private string companydb;

        private string username;

        private string password;

        private string companyid;

        private string companyName;

        private int zipCode;

        /// <summary>
        /// args[7], parsed as long. LoadMiscData filters GSCOMPANYINFO rows by this value.
        /// </summary>
        private long partition;

        /// <summary>
        /// Any parse failure or an ID not starting with "DYNAX" leaves initialized false and throws
        /// a wrapped exception. Fields assigned before the failing step keep their new values.
        /// </summary>
        public void Init(string[] args)
        {
            //[0]EFileID, [1]registered, [2]dbname, [3]companydb, [4]username, [5]password, [6]id, [7]partition
            if (args.Length < 8)
            {
                throw new ArgumentException("Invalid number of arguments.  Expecting 7, however, " + args.Length.ToString() + " was sent.");
            }

            try
            {
                string encrypted = string.Empty;
                // Cloning the array lets the password slot be replaced for logging without
                // changing args itself.
                string[] logArgs = (string[])args.Clone();
                logArgs[5] = "****";
                string strargs = string.Join(",", logArgs);
                // Each character of the joined string is XORed with its position before it is
                // written to the log, so the log does not hold the plain argument text.
                for (int i = 0; i < strargs.Length; i++)
                {
                    char s = strargs[i];
                    encrypted += (char)(s ^ i);
                }
                Logger.WriteToLog("We were initialized with " + args.Length + " arguments.\nEncrypted Argument String: " + encrypted);

                string efileid = args[0];

                // bool.Parse accepts only "true" or "false" in any letter case and throws on
                // anything else, which sends control to the catch below.
                bool registered = bool.Parse(args[1]);

                dbname = args[2];

                companydb = args[3];

                username = args[4];

                password = args[5];

                companyid = args[6].Trim();

                // long.Parse throws on a blank or non-numeric partition, so Init fails.
                partition = long.Parse(args[7]);

                // A prefix match, so any ID starting with DYNAX is accepted. SupportsPackage, by
                // contrast, needs an exact match.
                if (!efileid.StartsWith("DYNAX")) throw new Exception(@"ID Mismatch. Expecting 'DYNAX', but received '" + efileid + "'.");

                // Needs dbname, companydb, username, password, partition and companyid to be set
                // already, because it connects through ConnectionString.
                LoadMiscData();

                initialized = true;
            }
            catch (Exception ex)
            {
                initialized = false;
                Logger.WriteToLog(ex, "There was an error during init.");
                throw new Exception("There was an error during Initialization of the EFile Wizard.  Check your initialization parameters.", ex);
            }
        }

        #region IFilingWizard2 Members

        public string DisplayName
        {
            get
            {
                return @"Dynamics AX Filing Wizard";
            }
        }

        /// <summary>
        /// The argument is cast directly, so an object of any other type throws
        /// InvalidCastException.
        /// </summary>
        public void SetRegistration(object ri)
        {
            this.ri = (RegistrationInfo)ri;
        }

        public string UpdateKey
        {
            get
            {
                return "SyvetixCenter\\DYNAX";
            }
        }

        public string ID
        {
            get
            {
                return "DYNAX";
            }
        }

        /// <summary>
        /// An exact, case-sensitive comparison, so "dynax" or "DYNAX2" returns false.
        /// </summary>
        public bool SupportsPackage(string ID)
        {
            return ID == "DYNAX";
        }

        public string CompanyName
        {
            get { return companyName; }
        }

        public string CompanyID
        {
            get { return companyid; }
        }

        public int ZipCode
        {
            get { return zipCode; }
        }

        public string[] SupportedForms
        {
            get { return new string[] { "W2", "1099" }; }
        }

        /// <summary>
        /// Should return an friendly-name for the accounting package.
        /// </summary>
        public string PackageDisplayName
        {
            get 
            {
                return "Microsoft Dynamics AX";
            }
        }

        /// <summary>
        /// Splits the script file into batches, then visits every database on the server and runs
        /// all batches in order on each database whose Account table has a RatioGrp column. After a
        /// failure, the user chooses whether to go on to the remaining databases.
        /// </summary>
        public void RunNewSQL(string fname, string sapassword)
        {
            if (!File.Exists(fname))
            {
                VisualUtils.ShowError("Error locating SQL file containting database updates.  Please uninstall and re-install the Syvetix Center and try again.  If the problem persists, please contact Syvetix Support.", "Error applying updates");
                return;
            }

            ArrayList sql = new ArrayList();
            using (StreamReader sr = new StreamReader(fname))
            {
                string cur;
                string sb = string.Empty;
                while ((cur = sr.ReadLine()) != null)
                {
                    // Any line beginning with "GO" ends a batch and is itself dropped. Text after
                    // the last GO is added as a final batch once the file has been read.
                    if (cur.StartsWith("GO"))
                    {
                        sql.Add(sb);
                        sb = string.Empty;
                    }
                    else
                    {
                        sb += cur + "\n";
                    }
                }
                // Trailing text is added only if it has non-blank content. A batch ended by a GO
                // line is added even when it is empty.
                if (sb.Trim().Length > 0) sql.Add(sb);
                
            }

            try
            {
                // One connection is reused for every database. ChangeDatabase switches its context
                // before each check.
                using (SqlConnection con = SqlUtils.GetNewConnection(ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        //fill the datatable with a list of the databases
                        string sqlSelect = "SELECT name FROM master.dbo.sysdatabases";
                        DataTable databaseTable = new DataTable();
                        using (SqlDataAdapter adapter = new SqlDataAdapter(sqlSelect, con))
                        {
                            adapter.Fill(databaseTable);
                        }

                        cmd.Connection = con;
                        cmd.CommandType = CommandType.Text;
                        //loop through all the dbs passed in
                        foreach (DataRow row in databaseTable.Rows)
                        {
                            try
                            {
                                // If the switch fails, the user is asked whether to continue.
                                // Answering No stops the whole loop.
                                con.ChangeDatabase(row[0].ToString());
                            }
                            catch (Exception ex)
                            {
                                Logger.WriteToLog("Error applying SQL updates on db " + row[0] + ".", ex);
                                if (MessageBox.Show(@"There was an error applying the SQL scripts to the database named " + row[0] + @". Would you like to continue applying the scripts to any other Dynamics SL databases?",
                                        "Error apply SQL scripts.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                {
                                    break;
                                }
                                continue;
                            }

                            // The count is 1 only when a table named Account has a column named
                            // RatioGrp. Databases without it, such as the system databases, get no
                            // scripts.
                            cmd.CommandText = "SELECT COUNT(*) FROM sysobjects so JOIN syscolumns sc ON so.id=sc.id WHERE so.name='Account' AND sc.name='RatioGrp'";                            
                            int result = (int)cmd.ExecuteScalar();
                            if (result == 1)
                            {
                                // RunSQL stops at the first failing batch, so a database can be
                                // left with only the earlier batches applied.
                                if (!this.RunSQL(con, sql))
                                {
                                    DialogResult dr = MessageBox.Show(@"There was an error applying the SQL scripts to the database named " + con.Database + @".  Would you like to continue applying the scripts to any other Dynamics SL databases?"
                                        , "Error apply SQL scripts.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                    if (dr == DialogResult.No) break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error applying SQL", ex);
                ex.ToString();
                // Reached when the connection or the database listing fails. Per-database failures
                // are handled inside the loop.
                MessageBox.Show("There was an unexpected error connecting to the SQL server.  Please ensure your password is correct and try again.", "Connection Error");

            }
        }

        /// <summary>
        /// Newline-separated key=value pairs, with CRLF between entries. The password is
        /// deliberately left out.
        /// </summary>
        public string ExtraInformation
        {
            get
            {
                return "id=" + ID + "\r\ndbname=" + dbname + "\r\ncompanydb=" + companydb + "\r\nusername=" + username + "\r\ncompanyid=" + companyid;
            }
        }

        /// <summary>
        /// Finds the earliest employee start date strictly after the cutoff. For example, with
        /// start dates 3 Mar, 10 Mar and 1 Apr and a cutoff of 5 Mar, the result is 10 Mar. It
        /// returns DateTime.MinValue when no row matches.
        /// </summary>
        public DateTime GetFirstHireAfter(DateTime cutoff)
        {
            string sql = "SELECT TOP 1 strtdate FROM employee WHERE strtdate > @date ORDER BY strtdate";
            using (SqlConnection con = SqlUtils.GetNewConnection(ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = con;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    cmd.Parameters.AddWithValue("@date", cutoff);
                    object first = cmd.ExecuteScalar();
                    if (first == null) return DateTime.MinValue;
                    return (DateTime)first;
                }
            }
        }

        /// <summary>
        /// This is used to determine (by the Center) what type of Accounting Package we're trying to update.
        /// </summary>
        /// <param name="packageid"></param>
        /// <returns></returns>
        public bool RegistrationIsForPackage(int packageid, string vendor, string packagename, string packageversion)
        {
            // True only when packageid appears in the list the web service returns for the DYNAX
            // grouping.
            bool isSame = false;

            PeldaRel gss = new PeldaRel();

            int[] list = gss.GetAllAccountingPackagesByGroupingName("YOUR_SERVICE_KEY", @"DYNAX");
            foreach (int p in list)
            {
                if (packageid == p)
                {
                    isSame = true;
                    break;
                }
            }

            if (isSame)
            {
                //make sure the version in FirmService is the same as this file
                string thisversion = "1.0.0.0";
                if (thisversion != packageversion)
                {
                    if (parentCompanyID > 0)
                    {
                        gss.UpdateCompanyAccountingPackage("YOUR_SERVICE_KEY", parentCompanyID, thisversion, @"DYNAX");
                    }
                }
            }

            return isSame;
        }

        /// <summary>
        /// Fills two parallel lists, one of compressed payloads and one of file names, with
        /// matching indexes. Table dumps are added first, then files from the company's data
        /// folders.
        /// </summary>
        public void GetUploadFiles(string year, out ArrayList files, out ArrayList filenames, ProgressBar pb)
        {
            files = new ArrayList();
            filenames = new ArrayList();

            // A throwaway bar lets the progress arithmetic below run when the caller shows no bar.
            if (pb == null) pb = new ProgressBar();

            pb.Maximum = 30;
            pb.Value = 0;

            try
            {
                string where;

                ArrayList tables = GetTablesToUpload();

                // The bar starts at 30 and gains one step per table. For example, 12 tables give a
                // maximum of 42.
                pb.Maximum += tables.Count;

                foreach (string table in tables)
                {
                    try
                    {
                        if (table == "I'm a big table")
                        {
                            where = "WHERE CalYr=" + year;
                            // The year is appended to the WHERE text as given, without
                            // parameterization.
                            files.Add(GetCompressedFile(table, where, ConnectionString, pb));
                        }
                        else files.Add(GetCompressedFile(table, string.Empty, ConnectionString, pb));
                        filenames.Add(table + ".dat");

                        // When the bar is two steps short of full, its maximum grows by 10, so it
                        // does not reach the end while tables are still being processed.
                        if (pb.Value == pb.Maximum - 2) pb.Maximum += 10;
                    }
                    catch (Exception ex)
                    {
                        // A table whose dump throws adds neither a payload nor a name, so the two
                        // lists stay aligned. The progress bar still advances for it.
                        Logger.WriteToLog(ex, "Unable to upload the table " + table);
                    }
                    pb.Increment(1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error while collecting information to send to Syvetix.", ex);
            }

            //now add the log, dat, xml and sql files
            {
                ArrayList validFileTypes = new ArrayList();
                validFileTypes.Add(".log");
                validFileTypes.Add(".dat");
                validFileTypes.Add(".xml");
                validFileTypes.Add(".sql");

                try
                {
                    // Only files in the direct subfolders of the company's data folder are
                    // collected. Files in the company folder itself and in deeper folders are
                    // skipped.
                    string configDir = GeneralProperties.GSCDataDirectory + "\\" + CompanyID;
                    if (System.IO.Directory.Exists(configDir))
                    {
                        string[] dirs = System.IO.Directory.GetDirectories(configDir);
                        foreach(string dir in dirs)
                        {                            
                            string[] filepaths = System.IO.Directory.GetFiles(dir);
                            foreach (string filepath in filepaths)
                            {
                                // The extension is lower-cased first, so ".XML" and ".xml" both
                                // match.
                                if (validFileTypes.Contains(System.IO.Path.GetExtension(filepath).ToLower()))
                                {
                                    try
                                    {
                                        System.IO.FileStream fs = new System.IO.FileStream(filepath, System.IO.FileMode.Open);
                                        byte[] data = new byte[fs.Length];
                                        fs.Read(data, 0, data.Length);
                                        fs.Close();

                                        files.Add(SyveTix.Utils.CompressToBytes(data));
                                        // The name is prefixed with the subfolder name. For
                                        // example, out.xml in a folder named Quarterly becomes
                                        // "Quarterly.out.xml".
                                        filenames.Add(System.IO.Path.GetFileName(dir) + "." + System.IO.Path.GetFileName(filepath));
                                    }
                                    catch (Exception ex)
                                    {
                                        // A file that can't be read, for example one locked by
                                        // another process, is skipped silently.
                                        ex.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exSQL)
                {
                    Logger.WriteToLog("Error getting xml and sql files.", exSQL);
                }
            }
        }

        /// <summary>
        /// Must be called before RegistrationIsForPackage for that method to push a version update.
        /// </summary>
        public void SetParentCompanyID(int parentcompanyID)
        {
            this.parentCompanyID = parentcompanyID;
        }

        public void GetDatabaseInformationForUpdates(out string server, out string database)
        {
            server = dbname;
            database = companydb;
        }

        #endregion

        /// <summary>
        /// Reads the company row for this partition and company ID whose address validity range
        /// covers the current time. Only the first row is used. If no row matches, companyName and
        /// zipCode keep their previous values.
        /// </summary>
        private void LoadMiscData()
        {
            using (SqlConnection con = SqlUtils.GetNewConnection(ConnectionString))
            {
                try
                {
                    using (SqlCommand cmd = new SqlCommand(@"", con))
                    {
                        cmd.CommandType = System.Data.CommandType.Text;

                        cmd.CommandText = @"SELECT CompanyName, CompanyID, [PARTITION], DESCRIPTION, EIN, TAX1099REGNUM, Address1, CITY, STATE, ZIPCODE, COUNTY, COUNTRYREGIONID, AddressValidFrom, AddressValidTo FROM GSCOMPANYINFO WHERE PARTITION = @partition and CompanyID = @companyId and @reportingDate between AddressValidFrom and AddressValidTo";

                        cmd.Parameters.AddWithValue("@partition", this.partition);
                        cmd.Parameters.AddWithValue("@companyId", this.companyid);
                        cmd.Parameters.AddWithValue("@reportingDate", DateTime.Now);


                        using (GSSqlDataReader reader = (GSSqlDataReader)cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                this.companyName = reader.GetString("CompanyName");

                                this.zipCode = reader.GetInt("ZIPCODE");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Unable to retrieve company name.", ex);
                }
            }
        }

        private string CleanZip(string zip) 
        {
            return zip.Substring(0, 5);
        }


        /// <summary>
        /// Built once by the ConnectionString getter and reused afterwards.
        /// </summary>
        private string connectionString;

        public string ConnectionString
        {
            get
            {
                // Built only on first use, so it reflects the field values at that moment. Later
                // changes to dbname or the other fields are not picked up.
                if (connectionString == null || connectionString == "")
                {
                    connectionString = string.Format(@"Data Source={0};Integrated Security=no;Initial Catalog={1};User Id={2};Password={3};Connect Timeout=360;",
                        dbname, companydb, username, password);
                }
                return connectionString;
            }
        }

        /// <summary>
        /// Runs the batches in list order on the connection's current database. It returns false at
        /// the first exception, and batches already run stay applied.
        /// </summary>
        private bool RunSQL(SqlConnection con, ArrayList sqltorun)
        {
            try
            {
                // INITIALIZE VARIABLES,
                // CREATE THE SQL COMMAND OBJECT. AND EXECUTE THE SELECT COMMAND
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = con;
                    cmd.CommandType = CommandType.Text;

                    // The connection passed in from RunNewSQL is expected to be open already,
                    // since ChangeDatabase was called on it. This opens it only if it is not.
                    if (con.State != ConnectionState.Open) con.Open();

                    foreach (string sql in sqltorun)
                    {
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error executing single SQL line.", ex);
                return false;
            }
        }

        /// <summary>
        /// Collects the names of every table whose name starts with one of the listed prefixes. No
        /// prefix begins another, so a name can match only one pattern and appears once. On any
        /// error it logs the problem and returns the names gathered so far.
        /// </summary>
        private ArrayList GetTablesToUpload()
        {
            List<string> tables = new List<string>();

            tables.Add("DIR%");

            tables.Add("GS%");

            tables.Add("HCM%");

            tables.Add("PAYRO%");

            tables.Add("LOC%");

            ArrayList retval = new ArrayList();

            try
            {
                string sql;

                using (SqlConnection con = new SqlConnection(this.ConnectionString))
                {
                    con.Open();
                    using (SqlCommand cmd = new SqlCommand("", con))
                    {
                        foreach (string s in tables)
                        {
                            // The pattern is inserted into the SQL text directly. The prefixes are
                            // fixed strings defined above.
                            sql = string.Format("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME LIKE '{0}'", s);
                            cmd.CommandText = sql;
                            using (GSSqlDataReader reader = (GSSqlDataReader)cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    retval.Add(reader.GetString("TABLE_NAME"));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error getting tables for upload", ex);
            }

            return retval;
        }

        /// <summary>
        /// Selects every row of the table, plus any WHERE text given, and writes a header line of
        /// column names followed by one line per row, with fields separated by tabs. The text is
        /// compressed into one byte array.
        /// </summary>
        private byte[] GetCompressedFile(string table, string whereclause, string connectstring, ProgressBar prog)
        {
            if (prog == null) prog = new ProgressBar();

            //get a zip file of a table:
            string dataString;
            dataString = "SELECT * FROM " + table + " " + whereclause;

            //invoke a SqlDataReader to read the whole table
            SqlDataReader dataReader;

            using (SqlConnection dataCon = SqlUtils.GetNewConnection(connectstring))
            using (SqlCommand dataCommand = new SqlCommand(dataString, dataCon))
            {
                // Large tables can exceed the default command timeout, so this query gets 120
                // seconds.
                dataCommand.CommandTimeout = 120;

                using (dataReader = dataCommand.ExecuteReader())
                {

                    // get a memory stream that feeds our tab data into a compressed stream
                    MemoryStream mStream = new MemoryStream();

                    StreamWriter writer = new StreamWriter(mStream);

                    //write out fields names across the first row, with a tab between columns
                    for (int i = 0; i < dataReader.FieldCount; i++)
                    {
                        writer.Write(dataReader.GetName(i));
                        if (i < dataReader.FieldCount - 1) writer.Write("\t");
                    }

                    writer.WriteLine();

                    //write the actual data, with a tab between fields
                    while (dataReader.Read())
                    {
                        for (int i = 0; i < dataReader.FieldCount; i++)
                        {
                            // A database NULL arrives as DBNull, whose ToString is an empty
                            // string, so null fields are written as empty text between tabs.
                            writer.Write(dataReader.GetValue(i).ToString());
                            if (i < dataReader.FieldCount - 1) writer.Write("\t");
                        }
                        writer.WriteLine();
                    }

                    dataReader.Close();

                    // Closing the writer flushes its buffered text into mStream. ToArray still
                    // works on a closed MemoryStream.
                    writer.Close();

                    byte[] retVal = SyveTix.Utils.CompressToBytes(mStream.ToArray());
                    mStream.Close();

                    return retVal;
                }
            }

        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Hosts the wizard pages. It receives the factory and page order in InitWizard.
        /// </summary>
        private Syvetix.WizardControl.WizardControl wControl;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard designer cleanup: components are disposed only on an explicit Dispose, not
            // during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.wControl = new Syvetix.WizardControl.WizardControl();
            this.SuspendLayout();
            // 
            // wControl
            // 
            this.wControl.AllowQuit = true;
            this.wControl.DefaultButtonBackColor = System.Drawing.SystemColors.Control;
            this.wControl.DefaultButtonTextColor = System.Drawing.Color.Black;
            this.wControl.DefaultContentColor = System.Drawing.Color.White;
            this.wControl.DefaultDescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.wControl.DefaultDescriptionFontColor = System.Drawing.Color.Black;
            this.wControl.DefaultDisplayButtons = new Syvetix.WizardControl.WizardButton[] {
            Syvetix.WizardControl.WizardButton.backButton,
            Syvetix.WizardControl.WizardButton.nextButton,
            Syvetix.WizardControl.WizardButton.cancelButton};
            this.wControl.DefaultHeadingColor = System.Drawing.Color.White;
            this.wControl.DefaultNavigationColor = System.Drawing.SystemColors.Control;
            this.wControl.DefaultNavigationFadeColor = System.Drawing.Color.Empty;
            this.wControl.DefaultPageLayout = Syvetix.WizardControl.WizardPageLayout.Blank;
            this.wControl.DefaultPercentSplit = 0.77;
            this.wControl.DefaultSecondaryColor = System.Drawing.Color.Empty;
            this.wControl.DefaultSecondaryImage = null;
            this.wControl.DefaultSplitBottomColor = System.Drawing.SystemColors.Control;
            this.wControl.DefaultSplitBottomVisible = false;
            this.wControl.DefaultSplitFadeColor = System.Drawing.Color.Empty;
            this.wControl.DefaultSplitTopColor = System.Drawing.SystemColors.Control;
            this.wControl.DefaultThumbnail = null;
            this.wControl.DefaultThumbnailOrientation = Syvetix.WizardControl.Orientation.Horizontal;
            this.wControl.DefaultTitleFont = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.wControl.DefaultTitleFontColor = System.Drawing.Color.Black;
            this.wControl.DefaultTitleImage = null;
            this.wControl.DefaultTopImage = null;
            this.wControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wControl.FlatButtons = false;
            this.wControl.HelpAvailable = true;
            this.wControl.HelpPath = "";
            this.wControl.IndentSections = false;
            this.wControl.Location = new System.Drawing.Point(0, 0);
            this.wControl.Name = "wControl";
            this.wControl.Size = new System.Drawing.Size(546, 381);
            this.wControl.TabIndex = 1;
            this.wControl.TopBarVisible = false;
            this.wControl.UseOldHelp = false;
            this.wControl.WizDescription = "label1";
            this.wControl.WizTitle = "label1";
            // 
            // AXEFileWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(546, 381);
            this.Controls.Add(this.wControl);
            this.Name = "AXEFileWizard";
            this.Text = "E-File Wizard";
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Decides page flow for the AX wizard from the current page id and the filing flags in
    /// AXWizardState. From Export onward, the pages come from the stand-alone filer.
    /// </summary>
    public class AXWizardFactory : Syvetix.WizardControl.WizardFactories.MultiStateBaseFactory
    {

        private Syvetix.StandAloneFiler.StandAloneFiler saf;

        /// <summary>
        /// This WizardFactory produces the AXEWizard pages. This WizardFactory
        /// calls the AXEWizard pages according to the logic needed for the different wizards.
        /// There can be a Quarterly and Annual Wizard, and depending on that string, 
        /// different page sequences will be required.
        /// </summary>
        /// <param name="sws">WizardState object passed to the AXEWizards</param> 
        public AXWizardFactory(AXWizardState sws, Syvetix.StandAloneFiler.StandAloneFiler saf)
            : base(sws, new Syvetix.WizardControl.WizardState[] { saf.GetState() })
        {
            // aws keeps a typed reference to the same state the base class holds, so the flags can
            // be read without casting.
            aws = sws;
            this.saf = saf;
            userSelected = new SelectedReports();
        }

        private AXWizardState aws;
        private SelectedReports userSelected;

        #region WizardFactory Overrides
        public override WizardPage GetFirst()
        {
            return this.GetCachedPage("Intro");
        }

        public override WizardPage GetNext(string id)
        {
            WizardPage retVal;

            switch (id)
            {
                case "Intro":
                    // The checks run in order, so annual takes precedence over quarterly,
                    // quarterly over monthly, and anything else goes to the date-range page.
                    if (aws.AnnualFiling)
                    {
                        return this.GetCachedPage("PickFilingYear");
                    }
                    else if (aws.QuarterlyFiling)
                    {
                        return this.GetCachedPage("PickFilingQuarterYear");
                    }
                    else if (aws.MonthlyFiling)
                    {
                        return this.GetCachedPage("PickFilingMonthYear");
                    }
                    else
                    {
                        return this.GetCachedPage("PickFilingDateRange");
                    }
                case "PickFilingYear":
                    // Every branch leads to Export, whichever annual report is selected.
                    if (aws.ReportFedW2) return this.GetCachedPage("Export");
                    else if (aws.Report940)
                    {
                        //the same wiz pages are used...
                        return this.GetCachedPage("Export");
                    }
                    else
                    {
                        return this.GetCachedPage("Export");
                    }
                case "PickFilingQuarterYear":
                    // SUTA is checked first and goes to the totals page. Only without SUTA does
                    // the 941 flag lead to its report page, and all other cases go to Export.
                    if (aws.ReportSUTA)
                    {
                        return this.GetCachedPage("SutaTotals");
                    }
                    else
                    {
                        if (aws.ReportQuarterly941)
                        {
                            return this.GetCachedPage("Form941Report");
                        }
                        else if (aws.ReportQuarterlyLocalW2)
                        {
                            //the same wiz pages are used...
                            return this.GetCachedPage("Export");
                        }
                        else
                        {
                            return this.GetCachedPage("Export");
                        }
                    }

                case "PickFilingMonthYear":
                case "PickFilingDateRange":
                    // Both monthly and date-range filings go straight to Export, whether or not
                    // new-hire reporting is on.
                    if (aws.ReportNewHire)
                    {
                        return this.GetCachedPage("Export");
                    }
                    else
                    {
                        return this.GetCachedPage("Export");
                    }
                case "SutaTotals":
                    return this.GetCachedPage("Export");
                case "Form941Report":
                    return this.GetCachedPage("Export");

                case "Export":

                    // The report flags are copied into the selection object each time Export is
                    // left, so it reflects the latest choices in the state.
                    userSelected._1099 = aws.Report1099;
                    userSelected._401K = aws.Report401k;
                    userSelected._940 = aws.Report940;
                    userSelected._941 = aws.ReportQuarterly941;
                    userSelected.FederalW2 = aws.ReportFedW2;
                    userSelected.LocalW2 = aws.ReportYearlyLocalW2;
                    userSelected.SUTA = aws.ReportSUTA;
                    userSelected.StateW2 = aws.ReportStateW2;
                    userSelected.NewHire = aws.ReportNewHire;
                    userSelected.SSNV = aws.ReportSSNV;

                    // Without an export document, this returns no next page.
                    if (aws.ExportXML != null)
                    {
                        saf.GetState();
                        // The stand-alone filer takes over from here and returns its first page
                        // for the chosen reports.
                        return saf.InitFromEFile(aws.ExportXML, userSelected, aws.ReportingDate, aws.CompanyName, aws.RegistrationInfo);
                    }
                    else
                    {
                        return null;
                    }
    
                default:
                    // Any id not listed above belongs to the stand-alone filer's pages, so the
                    // filer decides what comes next.
                    retVal = saf.GetNextPageOfPortion(id);
                    return retVal;
            }
        }

        #endregion
    }

}
