/*
 * Implements a center core that reads company details from a SQL Server database and gathers
 * upload files from it. Init must run first: it stores the server and database names that
 * ConnectionString combines, and every later query goes through that string. CompanyID,
 * CompanyName and ZipCode each query once and cache the result behind a flag. GetUploadFiles dumps
 * a fixed list of tables through GetCompressedFile, then adds compressed .log, .dat and .xml files
 * found under the company's data folder.
 */
using System;
using System.IO;
using System.Linq;
using Syvetix.ICenter;
using Syvetix.GSUtils;
using Syvetix.Registration;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections;

namespace Syvetix.SyvetixCenter
{
    class AxCenterCore : ICenterCore2
    {
        /// <summary>
        /// Each value below is paired with a flag that marks it as read. A failed or empty lookup
        /// leaves the flag unset, so the next access queries again.
        /// </summary>
        private string companyID;
        private bool companyIDRetrieved;
        private string companyName;
        private bool companyNameRetrieved;
        private int zipCode;
        private bool zipCodeRetrieved;
        private string database;
        private string username;
        private string password;
        private string servername;
        public int ParentCompanyID;
        public AxCenterCore()
        {
            Logger.WriteToLog("Constructor of AxCenterCore");
        }

        /// <summary>
        /// Returns the names stored by Init. Before Init runs, both outputs are null.
        /// </summary>
        public void GetDatabaseInformationForUpdates(out string server, out string database)
        {
            server = this.servername;
            database = this.database;
        }
        #region ICenterCore2 Members

        public string CompanyID
        {
            get
            {
                try
                {
                    // When the table has no rows, the flag stays false and the field's null is
                    // returned. Any exception also yields null.
                    if (!this.companyIDRetrieved)
                    {
                        DynamicsAxDataContext db = new DynamicsAxDataContext(ConnectionString);
                        if (db.COMPANYINFOs.ToList().Count > 0)
                        {
                            this.companyID = db.COMPANYINFOs.ToList()[0].DATAAREAID;
                            this.companyIDRetrieved = true;
                        }
                    }
                    return this.companyID;
                }
                catch
                {
                    return null;
                }
            }
        }

        public string CompanyName
        {
            get
            {
                try
                {
                    if (!companyNameRetrieved)
                    {
                        DynamicsAxDataContext db = new DynamicsAxDataContext(ConnectionString);
                        // Single throws when zero or several rows carry this area id. The catch
                        // then returns null, and the lookup runs again on the next access.
                        companyName = db.COMPANYINFOs.Single(c => c.DATAAREAID == CompanyID).NAME;
                        companyNameRetrieved = true;
                    }
                    return companyName;
                }
                catch
                {
                    return null;
                }
            }
        }

        public string ExtraInformation
        {
            // String concatenation renders unset parts such as username as empty text rather than
            // throwing.
            get { return "Connected to " + CompanyID + " on " + servername + " as " + username + ".  Package Info: " + PackageDisplayName; }
        }

        public DateTime GetFirstHireAfter(DateTime cutoff)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each entry in files is a compressed byte array whose name sits at the same index in
        /// filenames. A table that fails to export is logged and skipped, so the two lists stay
        /// aligned. The progress bar starts at 30 and is stretched by 10 whenever its value reaches
        /// two below the maximum. With the nine tables listed, the value stops at 9 and the maximum
        /// stays 30.
        /// </summary>
        public void GetUploadFiles(string year, out ArrayList files, out ArrayList filenames, ProgressBar pb)
        {
            files = new ArrayList();
            filenames = new ArrayList();
            // The bar created here is never shown. It only lets the progress calls run when the
            // caller passes null.
            if (pb == null)
                pb = new ProgressBar();
            pb.Maximum = 30;
            pb.Value = 0;
            ArrayList tables;
            try
            {
                tables = GetTablesToUpload();
                foreach (string table in tables)
                {
                    try
                    {
                        files.Add(GetCompressedFile(table, string.Empty, this.ConnectionString, pb));
                        filenames.Add(table + ".dat");
                        if (pb.Value == pb.Maximum - 2)
                            pb.Maximum += 10;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog(ex, "Unable to upload the table " + table);
                    }
                    pb.Increment(1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error while collecting information to send to Syvetix.", ex);
            }
            ArrayList allowedextensions = new ArrayList();
            allowedextensions.Add(".log");
            allowedextensions.Add(".dat");
            allowedextensions.Add(".xml");
            try
            {
                string temp = GeneralProperties.GSCCorePath + "\\GSDATA\\" + CompanyID;
                if (Directory.Exists(temp))
                {
                    
                    foreach (string dir in Directory.GetDirectories(temp))
                    {
                        
                        foreach (string file in Directory.GetFiles(dir))
                        {
                            // The extension is lower-cased before the check, so "RUN.LOG" is
                            // accepted as well as "run.log".
                            if (allowedextensions.Contains(Path.GetExtension(file).ToLower()))
                            {
                                try
                                {
                                    System.IO.FileStream fs = new System.IO.FileStream(file, System.IO.FileMode.Open);
                                    byte[] filedata = new byte[fs.Length];
                                    fs.Read(filedata, 0, filedata.Length);
                                    fs.Close();
                                    files.Add(SyveTix.Utils.CompressToBytes(filedata));
                                    // Prefixes the subfolder name, so Logs\run.log becomes
                                    // "Logs.run.log" and equal file names in different subfolders
                                    // stay distinct.
                                    filenames.Add(Path.GetFileName(dir) + "." + Path.GetFileName(file));
                                }
                                catch (Exception ex)
                                {
                                    // A file that cannot be read is left out without being logged,
                                    // and the loop moves on.
                                    ex.ToString();
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Each name becomes both a SELECT * FROM target and, with ".dat" appended, an upload file
        /// name.
        /// </summary>
        private ArrayList GetTablesToUpload()
        {
            ArrayList tables = new ArrayList();
            tables.Add("COMPANYINFO");
            tables.Add("EMPLTABLE");
            tables.Add("PHREMPLS");
            tables.Add("HRMORGANIZATION");
            tables.Add("PHREMPLJOBS");
            tables.Add("PHRACCUMS");
            tables.Add("PHREMPLACCUMS");
            tables.Add("PHRGENERALDEFINITIONS");
            tables.Add("PHREXPORTFORMATFIELDS");
            return tables;
        }

        public string PackageDisplayName
        {
            get { return "Dynamics AX 4"; }
        }

        public bool RegistrationIsForPackage(int packageid, string vendor, string packagename, string packageversion)
        {
            throw new NotImplementedException();
        }

        public void RunNewSQL(string fname, string sapassword)
        {
        }

        public string[] SupportedForms
        {
            get { return null; }
        }

        public int ZipCode
        {
            get
            {
                try
                {
                    if (!this.zipCodeRetrieved)
                    {
                        DynamicsAxDataContext db = new DynamicsAxDataContext(ConnectionString);
                        if (db.COMPANYINFOs.ToList().Count > 0)
                        {
                            // int.Parse throws on an empty or non-numeric postal code. The catch
                            // then returns -1 and leaves the flag unset.
                            this.zipCode = int.Parse(db.COMPANYINFOs.ToList()[0].ZIPCODE);
                            zipCodeRetrieved = true;

                        }
                        
                    }
                    return this.zipCode;

                }
                catch
                {
                    return -1;
                }
            }
        }
        private string id ="AX";
        public string ID
        {
            get { return id; }
        }

        public string UpdateKey
        {
            get { return "SyvetixCenter\\AXCenter"; }
        }
        #endregion
        #region ICenterBase Members

        public string DisplayName
        {
            get { return "Dynamics AX Core"; }
        }

        /// <summary>
        /// args must hold at least four entries: the package id, a company id that is read but not
        /// kept, the server name and the database name. Fewer entries throw
        /// IndexOutOfRangeException.
        /// </summary>
        public void Init(string[] args)
        {
			this.id = args[0];
            string companyId = args[1];
            this.servername = args[2];
            this.database = args[3];
            // SupportsPackage also writes its argument into id, so both values shown in the
            // exception message come from the same field.
            if (!SupportsPackage(this.id))
                throw new System.Data.VersionNotFoundException("ID Mismatch.  Mine: " + this.ID + ", Passed in: " + this.id);
            Logger.WriteToLog("Am Initing for " + id);
            Logger.WriteToLog("Done with AxCenterCore Init");
        }

        public void SetRegistration(object ri)
        {
            try
            {
                // If ri is not a RegistrationInfo, the cast fails, the error is logged, and
                // ParentCompanyID keeps its previous value.
                this.ParentCompanyID = ((RegistrationInfo)ri).ParentCompanyID;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog(ex, "Error while getting the parentcompanyid from the registration call.");
            }
        }

        /// <summary>
        /// The match is a case-insensitive prefix test: "AX", "ax" and "AxTest" pass, while "GP"
        /// fails. It also replaces the stored id with the argument.
        /// </summary>
        public bool SupportsPackage(string ID)
        {
            this.id = ID;
            return ID.ToLower().StartsWith("ax");
        }

        #endregion

        #region Connection String Methods
        public string ConnectionString
        {
            // Uses Windows integrated authentication with the process account, so the username and
            // password fields play no part in the connection.
            get { return ("Data Source=" + servername + ";Integrated Security=SSPI;Database=" + database + ";"); }
        }
        #endregion
        /// <summary>
        /// Exports a table as tab-separated text: a header line of column names, then one line per
        /// row. Each value is written with ToString, so a database null becomes an empty field. The
        /// whole text is then compressed.
        /// </summary>
        private byte[] GetCompressedFile(string table, string whereclause, string connectstring, ProgressBar prog)
        {
            if (prog == null)
                prog = new ProgressBar();
            // An empty whereclause leaves a trailing space, which SQL Server ignores.
            string cmdtext = "SELECT * FROM " + table + " " + whereclause;
            
            SqlCommand command1 = new SqlCommand(SqlUtils.GetCountSql(cmdtext), SqlUtils.GetNewConnection(connectstring) as SqlConnection);
            // This overwrites the count query passed to the constructor, so the command executes
            // the plain SELECT. The constructor call still supplies the connection.
            command1.CommandText = cmdtext;
            SqlDataReader reader = command1.ExecuteReader();
            MemoryStream ms2 = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms2);
            int a;
            for (a = 0; a < reader.FieldCount; a++)
            {
                sw.Write(reader.GetName(a));
                if (a < reader.FieldCount - 1)
                    sw.Write("\t");

            }
            sw.WriteLine();
            while (reader.Read())
            {
                for (a = 0; a < reader.FieldCount; a++)
                {
                    sw.Write(reader.GetValue(a).ToString());
                    if (a < reader.FieldCount - 1)
                        sw.Write("\t");
                }
                sw.WriteLine();
            }
            reader.Close();
            // Closing the writer flushes buffered text into ms2 before ToArray reads it. ToArray
            // still works on the closed stream.
            sw.Close();
            byte[] returnbytes = SyveTix.Utils.CompressToBytes(ms2.ToArray());
            ms2.Close();
            return returnbytes;
        }
    }
}
