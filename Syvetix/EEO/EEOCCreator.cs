/*
 * Turns an EEO filing request into a fixed-width survey text file, and writes two totals files
 * beside it. Build drives the run. FillEEOStateFromXML and its helpers read the input XML into an
 * EEOState and a list of employees. CreateEEOFile drops employees outside the reporting period,
 * logs missing ethnicity or location, writes one record per establishment through WriteRecord, and
 * then writes per-job counts to totals.xml, which ConvertTotals reads back into tot.tmp. Counts
 * come from GetEmployeeCount, and most fields pass through SizeString, which pads or cuts them to
 * width and logs blanks. Build must run first, because these methods read the es and fiToBuild
 * fields it sets; problems are appended to log.tmp and counted in ErrorCount rather than stopping
 * the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Syvetix.GSUtils;
using Syvetix.StandAloneFiler;

namespace Syvetix.EEO
{
    /// <summary>
    /// Formats the EEO survey file
    /// </summary>
    public class EEOCCreator : Syvetix.StandAloneFiler.ICreator
    {
        /// <summary>
        /// In this version, the main company location will communicate if it is a multilocation
        /// and whether the various options are valid.
        /// </summary>
        private Syvetix.EEO.LocationInformation mainCompanyLocation = new Syvetix.EEO.LocationInformation("PRIMARY");

        FileBuilder.FilingInfoDelegate callback;
        /// <summary>
        /// Parsed state of the current Build. WriteRecord and GetEmployeeCount read this field
        /// directly rather than taking it as an argument, so they only work after Build has
        /// assigned it.
        /// </summary>
        EEOState es;

        /// <summary>
        /// The default constructor
        /// </summary>
        public EEOCCreator()
        {
        }

        /// <summary>
        /// Claims responsibility for EEO filings only
        /// </summary>
        /// <param name="fiToBuild"></param>
        /// <returns></returns>
        public bool ClaimResponsibility(Syvetix.StandAloneFiler.FilingInfo fiToBuild)
        {
            // The comparison is exact and case-sensitive, so a tax type of 'eeo' or ' EEO' is not
            // claimed.
            return (fiToBuild.TaxType == "EEO");
        }

        /// <summary>
        /// Set at the start of Build. Its OutputDirectory locates log.tmp, and its ErrorCount is
        /// raised by every problem that CreateEEOFile and SizeString log.
        /// </summary>
        Syvetix.StandAloneFiler.FilingInfo fiToBuild;

        /// <summary>
        /// Interface implementation that build sthe working data and formats the outputfile.
        /// </summary>
        /// <param name="fiToBuild">The filinginfo object passed to us.</param>
        /// <param name="callback">The callback to use for updating the progressbar.</param>
        /// <param name="OutputFile">The outputted file name to be returned.</param>
        public void Build(Syvetix.StandAloneFiler.FilingInfo fiToBuild, Syvetix.StandAloneFiler.FileBuilder.FilingInfoDelegate callback, out string OutputFile)
        {
            // Both fields are stored before anything else because the parsing and writing methods
            // read them rather than receiving them as arguments.
            this.fiToBuild = fiToBuild;
            this.callback = callback;
            // Stays null if parsing fails. Once the path is assigned below, it is returned even if
            // writing then stops with a UserFriendlyException.
            OutputFile = null;
            try
            {
                this.es = FillEEOStateFromXML(fiToBuild.InputXML);
                // The survey file goes into OutputDirectory as 'EEO Survey for ' plus the company
                // name passed through GetFileSafeName, with a .txt extension.
                string FileLoc = fiToBuild.OutputDirectory + "\\EEO Survey for " + Syvetix.GSUtils.FileUtils.GetFileSafeName(fiToBuild.ActualCompanyName) + ".txt";
                OutputFile = FileLoc;
                CreateEEOFile(FileLoc, es);
                // Runs only after CreateEEOFile returns, since it reads the totals.xml that
                // CreateEEOFile writes into the same directory.
                ConvertTotals(fiToBuild.OutputDirectory);
            }
            catch (Syvetix.GSUtils.UserFriendlyException ufe)
            {
                // A UserFriendlyException, such as a missing contact name, is counted and appended
                // to log.tmp as a three-line entry: a header starting with '~', the message after
                // 'Error~~', then a fixed closing line. The run then ends without rethrowing and
                // without ConvertTotals.
                fiToBuild.ErrorCount++;
                // Opened in append mode, so entries already in log.tmp are kept.
                using (StreamWriter sw = new StreamWriter(fiToBuild.OutputDirectory + "\\log.tmp", true))
                {
                    sw.WriteLine("~General Error");
                    sw.WriteLine("Error~~" + ufe.Message);
                    sw.WriteLine("You could find this information in your file.");
                    return;
                }
            }
            catch (Exception Ex)
            {
                // Any other exception is written to the shared logger and rethrown unchanged to
                // the caller.
                Logger.WriteToLog("Error while making EEO File totals", Ex);
                throw;
            }
        }

        /// <summary>
        /// Parses our xml document's nodes into our internal objects
        /// </summary>
        /// <param name="inputXML"></param>
        /// <returns></returns>
        private EEOState FillEEOStateFromXML(string inputXML)
        {
            try
            {
                // A fresh EEOState is built on each parse. mainCompanyLocation, by contrast, is a
                // field and keeps values from an earlier parse on this instance unless the new
                // input overwrites them.
                EEOState es = new EEOState();
                es.CompanyInformation = new Syvetix.EEO.ObdefenCompany();
                es.MultiLocations = new Dictionary<string, LocationInformation>(); 
                XmlDocument eeoxmldoc = new XmlDocument();
                // With no resolver, external references in the document, such as DTDs, are not
                // fetched while loading.
                eeoxmldoc.XmlResolver = null;
                // Load(string) treats inputXML as a path or URI of the document, not as XML text.
                eeoxmldoc.Load(inputXML);
                XmlNode rootNode = null;
                // Only a top-level NewDataSet element is accepted as the root. If none exists,
                // rootNode stays null and the FirstChild access below throws.
                foreach (XmlNode xmlNode in eeoxmldoc.ChildNodes)
                {
                    if (xmlNode.Name == "NewDataSet")
                    {
                        rootNode = xmlNode;
                        break;
                    }
                }
                // Data is read from the first child of NewDataSet only; any later children are not
                // visited.
                XmlNode xmlDataNode = rootNode.FirstChild;
                // Nodes are handled in document order, and the order matters. Worksites are
                // collected only while MultiSiteEmployer is true, and FillEEOInformation sets that
                // flag from CompanyEEOInfo, so CompanyEEOInfo must come before the worksite nodes
                // or they are skipped.
                foreach (XmlNode xn in xmlDataNode)
                {
                    if (xn.NodeType == XmlNodeType.Element)
                    {
                        if (xn.Name == "Employees")
                            es.CompanyInformation.IncludedEmployees = GetEmployeeInformation(xn);
                        if (xn.Name == "CompanyEEOInfo") //Filling out our EEO State
                            FillEEOInformation(es, xn);
                        // A Worksites node holds one worksite per child, while a
                        // CompanyMultiWorksiteInfo node is itself a single worksite. Both add to
                        // MultiLocations keyed by the uppercased ID, and a repeated ID makes
                        // Dictionary.Add throw ArgumentException.
                        if (xn.Name == "CompanyMultiWorksiteInfo" || xn.Name == "Worksites")
                        {
                            if (es.MultiSiteEmployer)
                            {
                                if (xn.HasChildNodes)
                                {
                                    if (xn.Name == "Worksites")
                                    {
                                        foreach (XmlNode xw in xn)
                                        {
                                            LocationInformation li = GetLocationInformation(xw);
                                            if (li.EstablishmentName.Contains("acksonville")) li.ToString();
                                            es.MultiLocations.Add(li.LocationID, li);
                                        }
                                    }
                                    else
                                    {
                                        LocationInformation li = GetLocationInformation(xn);
                                        if (li.EstablishmentName.Contains("acksonville")) li.ToString();
                                        es.MultiLocations.Add(li.LocationID, li);
                                    }
                                }
                            }
                        }
                        // Company-level values go both to CompanyInformation and to
                        // mainCompanyLocation through chained assignment, so the single-site
                        // record can be built from mainCompanyLocation alone. CompanyID, EIN and
                        // the contact's name, title, email and fax go only to CompanyInformation.
                        // Each value comes from the node's Value attribute, and a node without one
                        // throws NullReferenceException.
                        switch (xn.Name)
                        {
                            case "CompanyID":
                                es.CompanyInformation.CompanyID = xn.Attributes["Value"].Value;
                                mainCompanyLocation.LocationID = "PRIMARY"; //the main company location gets the keyname PRIMARY.  This will be changed later if needed.
                                break;
                            case "cAddress1":
                                mainCompanyLocation.Address1 = es.CompanyInformation.Address1 = xn.Attributes["Value"].Value;
                                break;
                            case "cAddress2":
                                mainCompanyLocation.Address2 = es.CompanyInformation.Address2 = xn.Attributes["Value"].Value;
                                break;
                            case "cCity":
                                mainCompanyLocation.City = es.CompanyInformation.City = xn.Attributes["Value"].Value;
                                break;
                            case "Contact":     //the contact node gives us our name, title, email, fax and phone
                                foreach (XmlNode xcontactnode in xn.ChildNodes)
                                {
                                    switch (xcontactnode.Name)
                                    {
                                        case "ContactName":
                                            es.CompanyInformation.Contact = xcontactnode.Attributes["Value"].Value;
                                            break;
                                        case "ContactTitle":
                                            es.CompanyInformation.ContactTitle = xcontactnode.Attributes["Value"].Value;
                                            break;
                                        case "ContactEmail":
                                            es.CompanyInformation.Email = xcontactnode.Attributes["Value"].Value;
                                            break;
                                        case "ContactFax":
                                            es.CompanyInformation.Fax = xcontactnode.Attributes["Value"].Value;
                                            break;
                                        case "ContactPhone":
                                            mainCompanyLocation.Phone = es.CompanyInformation.Phone = xcontactnode.Attributes["Value"].Value;
                                            break;
                                    }
                                }
                                break;
                            case "CompanyName":
                                es.CompanyInformation.CompanyName = xn.Attributes["Value"].Value;
                                mainCompanyLocation.EstablishmentName = es.CompanyInformation.CompanyName;
                                break;
                            case "cCountyCode":
                                mainCompanyLocation.County = es.CompanyInformation.County = xn.Attributes["Value"].Value;
                                break;
                            case "cState":
                                mainCompanyLocation.State = es.CompanyInformation.State = xn.Attributes["Value"].Value;
                                break;
                            case "cZip":
                                mainCompanyLocation.Zip = es.CompanyInformation.Zip = xn.Attributes["Value"].Value;
                                break;
                            case "EIN":
                                es.CompanyInformation.EIN = xn.Attributes["Value"].Value;
                                break;
                        }
                    }
                }

                // Single-site filers always end with exactly one location, mainCompanyLocation,
                // under PRIMARY, replacing any worksites read above. Multi-site filers instead
                // promote one worksite to the PRIMARY key.
                if (!es.MultiSiteEmployer)
                {
                    //always adding a main company location regardless if info was filled in.  Both logical and consistent.
                    es.MultiLocations = new Dictionary<string, LocationInformation>();
                    es.MultiLocations.Add("PRIMARY", mainCompanyLocation);
                }
                else
                {
                    LocationInformation mainlocation = null;
                    //if the multisiteemployer node has a location specified in the primary location then we
                    //need to remove this record from our dictionary and add it back under our generic key
                    if (es.MultiLocations.ContainsKey(es.PrimaryLocation))
                    {
                        // The record keeps its data but is re-keyed. es.PrimaryLocation still
                        // holds the old ID, which GetEmployeeCount uses to match employees
                        // carrying that old ID to the PRIMARY record.
                        mainlocation = es.MultiLocations[es.PrimaryLocation];
                        es.MultiLocations.Remove(mainlocation.LocationID);
                        mainlocation.LocationID = "PRIMARY";
                    }
                    else if (es.MultiLocations.Count > 0)//if the primary location isn't specified we will take the first location as our primary location
                    {
                        // Takes whichever value the dictionary enumerates first.
                        // es.PrimaryLocation is then set to that worksite's old ID so that
                        // employees assigned to it still match the PRIMARY record.
                        foreach (LocationInformation li in es.MultiLocations.Values)
                        {
                            mainlocation = li;
                            break;
                        }
                        es.MultiLocations.Remove(mainlocation.LocationID);
                        es.PrimaryLocation = mainlocation.LocationID;
                        mainlocation.LocationID = "PRIMARY";
                    }
                    // With no worksites at all, mainlocation stays null and MultiLocations gets no
                    // PRIMARY key, although CreateEEOFile later looks that key up.
                    if (mainlocation != null)
                        es.MultiLocations.Add(mainlocation.LocationID, mainlocation);
                }
                return es;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Fills out our EEOState object from our xmlnode
        /// </summary>
        /// <param name="es"></param>
        /// <param name="CompanyEEONode"></param>
        private void FillEEOInformation(EEOState es, XmlNode CompanyEEONode)
        {
            // Walks every child of CompanyEEONode and fills es, except that unit numbers go onto
            // mainCompanyLocation; unrecognised names are ignored.
            foreach (XmlNode xn in CompanyEEONode)
            {
                switch (xn.Name)
                {
                    // EEOMainUnitNumber and EEOUnitNumber set the same property, so whichever
                    // appears last in the node wins.
                    case "EEOMainUnitNumber":
                        mainCompanyLocation.UnitNumber = xn.Attributes["Value"].Value;
                        break;
                    case "EEOUnitNumber":
                        mainCompanyLocation.UnitNumber = xn.Attributes["Value"].Value;
                        break;
                    case "EEOEndDate":
                        // TryDate receives the EEOState field by ref and writes the parsed date
                        // into it. These two dates later bound the employee filter in
                        // CreateEEOFile and are written into each record as MMddyyyy.
                        Syvetix.GSUtils.MathUtils.TryDate(xn.Attributes["Value"].Value, ref es.EEOEnd);
                        break;
                    case "EEOStartDate":
                        Syvetix.GSUtils.MathUtils.TryDate(xn.Attributes["Value"].Value, ref es.EEOStart);
                        break;
                    case "EEOSingleFilerIndicator":
                        // The flag is inverted: 'true' (a single filer) gives MultiSiteEmployer
                        // false. bool.Parse accepts 'True' or 'False' in any case and throws
                        // FormatException on anything else, including an empty value.
                        es.MultiSiteEmployer = !bool.Parse(xn.Attributes["Value"].Value);
                        break;
                    case "EEOPrimaryLocationID":
                        // Uppercased to match the worksite keys, which GetLocationInformation also
                        // uppercases.
                        es.PrimaryLocation = xn.Attributes["Value"].Value.ToUpper();
                        break;
                    case "EEO11A"://is an education establishment
                        // The three answers are written into every record as '1' for true and '2'
                        // for false.
                        es.q11a = bool.Parse(xn.Attributes["Value"].Value);
                        break;
                    case "EEO11B"://is 501C3tax exempt
                        es.q11b = bool.Parse(xn.Attributes["Value"].Value);
                        break;
                    case "EEO11C"://is 'first time'
                        es.q11c = bool.Parse(xn.Attributes["Value"].Value);
                        break;
                    case "EEOCompanyNumber":
                        es.CompanyNumber = xn.Attributes["Value"].Value;
                        break;
                    case "NAICS":
                        es.NAICS = xn.Attributes["Value"].Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Parses our employee node
        /// </summary>
        /// <param name="EmployeesNode"></param>
        /// <returns></returns>
        private List<ObdefenEmployee> GetEmployeeInformation(XmlNode EmployeesNode)
        {
            List<ObdefenEmployee> teList = new List<ObdefenEmployee>();
            //Lets build our employees
            foreach (XmlNode xe in EmployeesNode.ChildNodes)
            {
                ObdefenEmployee te = new ObdefenEmployee();
                // Every child of Employees is treated as an employee and must carry an EmployeeID
                // attribute; each employee starts out included.
                te.EmployeeID = xe.Attributes["EmployeeID"].Value;
                te.Include = true;
                // One tempdate serves all four date fields of this employee, so each date property
                // receives whatever tempdate holds after its own TryDate call.
                DateTime tempdate = DateTime.MinValue;
                foreach (XmlNode xn in xe.ChildNodes)
                {
                    switch (xn.Name)
                    {
                        case "eAddress1":
                            te.Address1 = xn.Attributes["Value"].Value;
                            break;
                        case "eAddress2":
                            te.Address2 = xn.Attributes["Value"].Value;
                            break;
                        case "BirthDate":
                            Syvetix.GSUtils.MathUtils.TryDate(xn.Attributes["Value"].Value, ref tempdate); te.BirthDate = tempdate;
                            break;
                        case "eCity":
                            te.City = xn.Attributes["Value"].Value;
                            break;
                        case "Ethnicity":
                            // Enum.Parse needs an EthnicOrigin member name (case-sensitive) or a
                            // number. Any other text throws ArgumentException and aborts the whole
                            // parse.
                            te.Ethnicity = (EthnicOrigin)Enum.Parse(typeof(EthnicOrigin), xn.Attributes["Value"].Value);
                            break;
                        case "FirstName":
                            te.FirstName = xn.Attributes["Value"].Value;
                            break;
                        case "Gender":
                            // Only values starting with an uppercase 'M' give Male; anything else,
                            // including 'm' or an empty string, gives Female.
                            te.Gender = xn.Attributes["Value"].Value.StartsWith("M") ? Gender.Male : Gender.Female;
                            break;
                        case "HireDate":
                            Syvetix.GSUtils.MathUtils.TryDate(xn.Attributes["Value"].Value, ref tempdate); te.HireDate = tempdate;
                            break;
                        case "eHomePhone":
                            te.HomePhone = xn.Attributes["Value"].Value;
                            break;
                        case "JobClass":
                            // Same rule as Ethnicity: the text must name a JobClassification
                            // member or be a number.
                            te.JobClass = (JobClassification)Enum.Parse(typeof(JobClassification), xn.Attributes["Value"].Value);
                            break;
                        case "LastName":
                            te.LastName = xn.Attributes["Value"].Value;
                            break;
                        case "LocationID":
                            // Uppercased so it can equal the uppercased worksite keys and
                            // PrimaryLocation, both in GetEmployeeCount and in the location check
                            // in CreateEEOFile.
                            te.LocationID = xn.Attributes["Value"].Value.ToUpper();
                            break;
                        case "MaritalStatus":
                            // A value starting with 'S' gives Single; every other value gives
                            // Married.
                            te.MaritalStatus = xn.Attributes["Value"].Value.StartsWith("S") ? MaritalStatus.Single : MaritalStatus.Married; ;
                            break;
                        case "MiddleName":
                            te.MiddleName = xn.Attributes["Value"].Value;
                            break;
                        case "RehireDate":
                            Syvetix.GSUtils.MathUtils.TryDate(xn.Attributes["Value"].Value, ref tempdate); te.RehireDate = tempdate;
                            break;
                        case "SSN":
                            te.SSN = xn.Attributes["Value"].Value;
                            break;
                        case "eState":
                            te.State = xn.Attributes["Value"].Value;
                            break;
                        case "TerminationDate":
                            Syvetix.GSUtils.MathUtils.TryDate(xn.Attributes["Value"].Value, ref tempdate); te.TerminationDate = tempdate;
                            break;
                        case "eWorkPhone":
                            te.WorkPhone = xn.Attributes["Value"].Value;
                            break;
                        case "eZip":
                            te.Zip = xn.Attributes["Value"].Value;
                            break;
                        case "eZipExtension":
                            te.ZipExtension = xn.Attributes["Value"].Value;
                            break;
                    }
                }
                teList.Add(te);
            }
            return teList;
        }

        /// <summary>
        /// Parses our location node
        /// </summary>
        /// <param name="worksite"></param>
        /// <returns></returns>
        private LocationInformation GetLocationInformation(XmlNode worksite)
        {
            // The WorksiteID attribute is required and is uppercased before it reaches the
            // constructor. The caller keys MultiLocations by the resulting LocationID.
            LocationInformation li = new LocationInformation(worksite.Attributes["WorksiteID"].Value.ToUpper());
            foreach (XmlNode xn in worksite)
            {
                switch (xn.Name)
                {
                    case "wAddress":
                        li.Address1 = xn.Attributes["Value"].Value;
                        break;
                    case "wAddress2":
                        li.Address2 = xn.Attributes["Value"].Value;
                        break;
                    case "wCity":
                        li.City = xn.Attributes["Value"].Value;
                        break;
                    case "wCounty":
                        li.County = xn.Attributes["Value"].Value;
                        break;
                    case "wCompanyName":
                        li.EstablishmentName = xn.Attributes["Value"].Value;
                        break;
                    case "wFirstTime":
                        // FirstTime decides the 1/2 first-time flag in the record and, in
                        // CreateEEOFile, forces status code 9 for this location.
                        li.FirstTime = bool.Parse(xn.Attributes["Value"].Value);
                        break;
                    case "wPhone":
                        li.Phone = xn.Attributes["Value"].Value;
                        break;
                    case "wState":
                        li.State = xn.Attributes["Value"].Value;
                        break;
                    case "EEOUnitNumber":
                        li.UnitNumber = xn.Attributes["Value"].Value;
                        break;
                    case "wZip":
                        li.Zip = xn.Attributes["Value"].Value;
                        break;
                }
            }
            return li;
        }

        /// <summary>
        /// Writes our document
        /// </summary>
        /// <param name="fname"></param>
        /// <param name="es"></param>
        private void CreateEEOFile(string fname, EEOState es)
        {
            //Here we clean up our employee list by removing employees who don't overlap between eeostart and eeoend
            List<ObdefenEmployee> employeestoremove = new List<ObdefenEmployee>();
            // An employee is dropped if hired after EEOEnd or terminated before EEOStart.
            // Termination dates on or before the 1920 cutoff count as no termination. With a
            // one-quarter period, a hire after its last day is dropped, a termination before its
            // first day is dropped, and a termination inside it is kept.
            foreach (ObdefenEmployee te in es.CompanyInformation.IncludedEmployees)
            {
                if (te.HireDate > es.EEOEnd) employeestoremove.Add(te);
                // An employee meeting both conditions is listed twice; the second Remove simply
                // finds nothing.
                if (te.TerminationDate > new DateTime(1920, 1, 1) && te.TerminationDate < es.EEOStart) employeestoremove.Add(te);

            }
            // Removal happens in a second loop because changing a List while foreach walks it
            // throws InvalidOperationException.
            foreach (ObdefenEmployee te in employeestoremove)
                es.CompanyInformation.IncludedEmployees.Remove(te);

            //We are going to verify that every person has a valid Ethnicity.  If they don't we log an error.
            foreach (ObdefenEmployee te in es.CompanyInformation.IncludedEmployees)
            {
                //Check for possible null orign
                if (te.Ethnicity == EthnicOrigin.Other)
                {
                    // Each problem adds one to ErrorCount and appends an entry to log.tmp; the
                    // survey file is still written afterwards.
                    fiToBuild.ErrorCount++;
                    using (StreamWriter sw = new StreamWriter(fiToBuild.OutputDirectory + "\\log.tmp", true))
                    {
                        sw.WriteLine("~Employee[ID:" + te.EmployeeID + ",]");
                        sw.WriteLine("Error~~" + te.FirstAndLastName + " has an Ethnic Origin of 'N/A' specified within Dynamics.  For this report, all included employees must have valid Ethnicities.  Please update the Ethnic Origin field found in the Additional Information of the employee card and re-run this report.");
                        sw.WriteLine("You could find this information in your file.");
                    }
                }
                //Check for possible null location
                if (es.MultiSiteEmployer && te.LocationID != es.PrimaryLocation)
                {

                    // Employees whose LocationID equals PrimaryLocation skip this check, because
                    // that old ID was re-keyed to PRIMARY and is no longer a key. Single-site
                    // filers skip the check entirely.
                    if (te.LocationID == null || !es.MultiLocations.ContainsKey(te.LocationID))
                    {
                        fiToBuild.ErrorCount++;
                        using (StreamWriter sw = new StreamWriter(fiToBuild.OutputDirectory + "\\log.tmp", true))
                        {
                            sw.WriteLine("~Employee[ID:" + te.EmployeeID + ",]");
                            sw.WriteLine("Error~~" + te.FirstAndLastName + " does not have a valid location specified within Dynamics.  For this report, all included employees must have valid locations.  Please update the employee card and re-run this report.");
                            sw.WriteLine("You could find this information in your file.");
                        }
                    }
                }
            }

            // Creates or overwrites the survey file. Records are written with Write, so each
            // record is one long line.
            using (StreamWriter sw = new StreamWriter(fname))
            {
                sw.AutoFlush = true;
                if (!es.MultiSiteEmployer)
                {
                    // Single-site filers get one status-1 record built from the company-level
                    // location.
                    WriteRecord(sw, 1, es.MultiLocations["PRIMARY"]);
                }
                else
                {
                    //Lets do the main location copy
                    LocationInformation li = es.MultiLocations["PRIMARY"];
                    // The company-wide status-2 record uses the primary location's data but the
                    // company's name, so EstablishmentName is swapped in and restored right after
                    // WriteRecord. Because status 2 ignores location, its counts cover every
                    // included employee.
                    string s = li.EstablishmentName;
                    li.EstablishmentName = es.CompanyInformation.CompanyName;
                    WriteRecord(sw, 2, li);
                    li.EstablishmentName = s;
                    //Lets populate and sort our list of locations
                    List<LocationInformation> lilist = new List<LocationInformation>(es.MultiLocations.Values);
                    // Status codes are assigned as follows: PRIMARY gets 3, first-time locations
                    // get 9, and the rest get 4 or 8 by headcount.
                    foreach (LocationInformation l in lilist)
                    {
                        if (l.LocationID == "PRIMARY")
                        {
                            l.StatusCode = 3;
                            continue;
                        }
                        if (l.FirstTime)
                        {
                            l.StatusCode = 9; //first time
                            continue;
                        }
                        // With job, gender and ethnicity all ignored, the call counts every
                        // included employee at this location, so the ClericalOffice, White and
                        // Male arguments have no effect. A count of 50 gives 4, and 49 gives 8.
                        int emps = GetEmployeeCount(es.CompanyInformation, JobClassification.ClericalOffice, EthnicOrigin.White, Gender.Male, l.LocationID, true, true, true, false);
                        if (emps >= 50)
                            l.StatusCode = 4; // 50 or more
                        else
                            l.StatusCode = 8; // 49 or less
                    }
                    // The order follows LocationInformation's own comparison.
                    lilist.Sort();
                    foreach (LocationInformation l in lilist)
                    {
                        // The line break comes before each establishment record, so the
                        // company-wide record ends the first line and the file has no trailing
                        // newline.
                        sw.WriteLine(); //Seperate each establishment record
                        WriteRecord(sw, l.StatusCode, l);
                    }
                }
                // totals.xml is written beside the survey file and replaced on each run;
                // ConvertTotals reads it back.
                using (FileStream fs = new FileStream(Path.GetDirectoryName(fname) + "\\totals.xml", FileMode.Create))
                {
                    //Lets write our Job Creations section of our document
                    XmlTextWriter jobwriter = new XmlTextWriter(fs, Encoding.ASCII);
                    jobwriter.WriteStartElement("Totals");
                    // Loops over the JobClassification values from ExecutiveOrSeniorManagers to
                    // Officials in numeric order, so adding or reordering enum members changes
                    // which jobs appear.
                    for (JobClassification j = JobClassification.ExecutiveOrSeniorManagers; j <= JobClassification.Officials; j++)
                    {
                        jobwriter.WriteStartElement("Job");
                        jobwriter.WriteElementString("JobTitle", j.ToString());
                        GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.Other, Gender.Male, null, false, true, true, true);
                        for (Gender g = Gender.Male; g <= Gender.Female; g++)
                        {
                            for (EthnicOrigin e = EthnicOrigin.White; e <= EthnicOrigin.TwoOrMoreRaces; e++)
                            {
                                // The count ignores location, so each element holds a company-wide
                                // figure. Its name joins ethnicity, gender and 's': White and Male
                                // give 'WhiteMales'.
                                int i = GetEmployeeCount(es.CompanyInformation, j, e, g, null, false, false, false, true);
                                jobwriter.WriteElementString(e.ToString() + g.ToString() + "s", i.ToString());
                            }
                        }
                        jobwriter.WriteEndElement();
                    }
                    fs.Flush();
                    // Close ends the Totals element that is still open and closes the stream.
                    jobwriter.Close();
                }
            }
        }

        /// <summary>
        /// Writes our record
        /// </summary>
        /// <param name="sw"></param>
        /// <param name="StatusCode"></param>
        /// <param name="li"></param>
        private void WriteRecord(StreamWriter sw, int StatusCode, LocationInformation li)
        {
            // DoEvents lets the Windows Forms message loop run while records are written. The
            // company number is written as is, so its width depends on the value. Every later
            // field has a fixed width.
            sw.Write(es.CompanyNumber); System.Windows.Forms.Application.DoEvents();
            // Status codes used by CreateEEOFile are single digits: 1, 2, 3, 4, 8 or 9.
            sw.Write(StatusCode);
            sw.Write(SizeString(li.UnitNumber, 7, "Unit Number", true));
            // Periods and commas are removed, the name is uppercased and trimmed, and a leading
            // 'THE ' is moved to the end. For example, 'The North Office.' becomes 'THE NORTH
            // OFFICE', then 'NORTH OFFICE THE'.
            string establishmentOUT = li.EstablishmentName.Replace(".", "").Replace(",", "").ToUpper().Trim();
            if (establishmentOUT.StartsWith("THE "))
            {
                establishmentOUT = establishmentOUT + " THE";
                establishmentOUT = establishmentOUT.Substring(4).Trim();
            }
            // A blank required field becomes full-width '!' filler and is logged by SizeString.
            // Longer values are cut, so a 40-character name keeps its first 35.
            sw.Write(SizeString(establishmentOUT, 35, "Establishment Name for '" + li.EstablishmentName + "'"));
            sw.Write(SizeString(li.Address1, 34, "Establishment Address for '" + li.EstablishmentName + "'"));
            sw.Write(SizeString(li.Address2, 25, "Establishment Address 2 for '" + li.EstablishmentName + "'", true));
            sw.Write(SizeString(li.City, 20, "Establishment City for '" + li.EstablishmentName + "'"));
            sw.Write(SizeString(li.State, 2, "Establishment State for '" + li.EstablishmentName + "'"));
            sw.Write(SizeString(li.Zip, 5, "Establishment Zip for '" + li.EstablishmentName + "'"));
            sw.Write(li.FirstTime ? "1" : "2"); //Rule says 2 if blank or false
            sw.Write(es.q11a ? "1" : "2"); //Rule says 2 if blank or false
            sw.Write(es.q11b ? "1" : "2"); //Rule says 2 if blank or false
            sw.Write(es.q11c ? "1" : "2"); //Rule says 2 if blank or false
            // Nine spaces fill a fixed blank span between the question flags and the county.
            sw.Write(string.Empty.PadRight(9, ' '));
            sw.Write(SizeString(li.County, 18, "County for Establishment '" + li.EstablishmentName + "'"));
            // Both dates are eight characters: month, day, then four-digit year.
            sw.Write(es.EEOStart.ToString("MMddyyyy"));
            sw.Write(es.EEOEnd.ToString("MMddyyyy"));
            sw.Write(SizeString(es.NAICS, 6, "Company NAICS Code"));
            sw.Write(SizeString(es.CompanyInformation.ContactTitle, 35, "Contact Title for " + es.CompanyInformation.CompanyName, true));
            // Only a null contact stops the run, with a UserFriendlyException that Build logs. An
            // empty name is instead logged by SizeString and filled with '!'.
            if (es.CompanyInformation.Contact == null)
                throw new UserFriendlyException("The Contact Name must be filled in for " + es.CompanyInformation.CompanyName);
            sw.Write(SizeString(es.CompanyInformation.Contact.Replace(",", "").Replace(".", ""), 35, "Contact Name"));
            // Dashes and dots are removed, so 555-123-4567 becomes 5551234567 and fits the
            // 10-character field. Other separators stay, and anything past 10 characters is cut.
            string phone = null;
            if (li.Phone != null)
                phone = li.Phone.Replace("-", "").Replace(".", "");
            sw.Write(SizeString(phone, 10, "Company Phone for " + li.EstablishmentName + " (" + li.LocationID + ")"));
            sw.Write(SizeString(es.CompanyInformation.Email, 40, "Company Email", true));

            // Status 1 and 2 records count employees from every location; all other statuses count
            // only this location's employees.
            bool IncludeExecOutside = (StatusCode == 2 || StatusCode == 1);
            // For each job class, 14 six-digit counts by ethnicity and gender follow in a fixed
            // order, then a seven-digit total. A count of 7 becomes '000007'.
            for (JobClassification j = JobClassification.ExecutiveOrSeniorManagers; j <= JobClassification.Officials; j++)
            {
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.Hispanic, Gender.Male, li.LocationID, false, false, false, IncludeExecOutside), 6, "Hispanic Male " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.Hispanic, Gender.Female, li.LocationID, false, false, false, IncludeExecOutside), 6, "Hispanic Female " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.White, Gender.Male, li.LocationID, false, false, false, IncludeExecOutside), 6, "White Male " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.Black, Gender.Male, li.LocationID, false, false, false, IncludeExecOutside), 6, "Black Male " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.NativeHawaiian, Gender.Male, li.LocationID, false, false, false, IncludeExecOutside), 6, "Hawaiian Male " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.Asian, Gender.Male, li.LocationID, false, false, false, IncludeExecOutside), 6, "Asian Male " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.AmericanIndian, Gender.Male, li.LocationID, false, false, false, IncludeExecOutside), 6, "Indian Male " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.TwoOrMoreRaces, Gender.Male, li.LocationID, false, false, false, IncludeExecOutside), 6, "Two or More Male " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.White, Gender.Female, li.LocationID, false, false, false, IncludeExecOutside), 6, "White Female " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.Black, Gender.Female, li.LocationID, false, false, false, IncludeExecOutside), 6, "Black Female " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.NativeHawaiian, Gender.Female, li.LocationID, false, false, false, IncludeExecOutside), 6, "Hawaiian Female " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.Asian, Gender.Female, li.LocationID, false, false, false, IncludeExecOutside), 6, "Asian Female " + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.AmericanIndian, Gender.Female, li.LocationID, false, false, false, IncludeExecOutside), 6, "American Indian Female" + j.ToString()));
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.TwoOrMoreRaces, Gender.Female, li.LocationID, false, false, false, IncludeExecOutside), 6, "Two or More Female " + j.ToString()));
                // Gender and ethnicity are both ignored here, so the White and Male arguments have
                // no effect and the value counts everyone in this job.
                sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, j, EthnicOrigin.White, Gender.Male, li.LocationID, false, true, true, IncludeExecOutside), 7, "Total Male and Female " + j.ToString()));
            }

            // This final block passes ignorejob, so despite the UnskilledLaborers argument it
            // counts all job classes. It forms the record's grand-total row in the same 14-plus-1
            // layout.
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.Hispanic, Gender.Male, li.LocationID, true, false, false, IncludeExecOutside), 6, "Hispanic Male "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.Hispanic, Gender.Female, li.LocationID, true, false, false, IncludeExecOutside), 6, "Hispanic Female "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.White, Gender.Male, li.LocationID, true, false, false, IncludeExecOutside), 6, "White Male "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.Black, Gender.Male, li.LocationID, true, false, false, IncludeExecOutside), 6, "Black Male "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.NativeHawaiian, Gender.Male, li.LocationID, true, false, false, IncludeExecOutside), 6, "Hawaiian Male "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.Asian, Gender.Male, li.LocationID, true, false, false, IncludeExecOutside), 6, "Asian Male "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.AmericanIndian, Gender.Male, li.LocationID, true, false, false, IncludeExecOutside), 6, "Indian Male "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.TwoOrMoreRaces, Gender.Male, li.LocationID, true, false, false, IncludeExecOutside), 6, "Two or More Male "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.White, Gender.Female, li.LocationID, true, false, false, IncludeExecOutside), 6, "White Female "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.Black, Gender.Female, li.LocationID, true, false, false, IncludeExecOutside), 6, "Black Female "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.NativeHawaiian, Gender.Female, li.LocationID, true, false, false, IncludeExecOutside), 6, "Hawaiian Female "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.Asian, Gender.Female, li.LocationID, true, false, false, IncludeExecOutside), 6, "Asian Female "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.AmericanIndian, Gender.Female, li.LocationID, true, false, false, IncludeExecOutside), 6, "American Indian Female"));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.TwoOrMoreRaces, Gender.Female, li.LocationID, true, false, false, IncludeExecOutside), 6, "Two or More Female "));
            sw.Write(SizeString(GetEmployeeCount(es.CompanyInformation, JobClassification.UnskilledLaborers, EthnicOrigin.White, Gender.Male, li.LocationID, true, true, true, IncludeExecOutside), 7, "Total Male and Female "));
        }

        /// <summary>
        /// Get our employee count based on job classification, race, gender, and location
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="jc"></param>
        /// <param name="ec"></param>
        /// <param name="gender"></param>
        /// <param name="locationID"></param>
        /// <param name="ignorejob"></param>
        /// <param name="ignoregender"></param>
        /// <param name="ignoreethnicity"></param>
        /// <param name="ignorelocation"></param>
        /// <returns></returns>
        private int GetEmployeeCount(ObdefenCompany tc, JobClassification jc, EthnicOrigin ec, Gender gender, string locationID, bool ignorejob, bool ignoregender, bool ignoreethnicity, bool ignorelocation)
        {
            // Each flag turns off one filter, and an employee counts only if it passes every
            // filter still on. A location matches by equal ID, or when PRIMARY is asked for and
            // the employee carries PrimaryLocation, the primary's ID before re-keying. With
            // ignorelocation any location matches, null included. For locationID 'PRIMARY' and
            // PrimaryLocation 'HQ', an employee at 'HQ' is counted.
            int retval = 0;
            foreach (ObdefenEmployee te in tc.IncludedEmployees)
            {
                if (te.LocationID == "CORPORATE" || te.LocationID == "PRIMARY")
                    te.LocationID.ToString();
                if (te.JobClass == jc || ignorejob)
                    if (te.Ethnicity == ec || ignoreethnicity)
                        if (te.Gender == gender || ignoregender)
                            if (te.LocationID == locationID || ((te.LocationID == es.PrimaryLocation && locationID == "PRIMARY") || ignorelocation))
                                retval++;
            }
            return retval;
        }

        /// <summary>
        /// Ensures correct sizing for a zero padded count.
        /// </summary>
        private string SizeString(int i, int length, string fieldname)
        {
            // Counts are right-aligned with zeros: 42 at width 6 gives '000042'. A count's text is
            // never empty, so this overload never logs an error. A count of 1234567 at width 6 is
            // cut to '123456'.
            return SizeString(i.ToString(), length, fieldname, false, '0');
        }

        /// <summary>
        /// Ensures correct string sizing for fixed width file format.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private string SizeString(string s, int length, string fieldname)
        {
            // A required text field, padded with spaces.
            return SizeString(s, length, fieldname, false);
        }

        /// <summary>
        /// Ensures correct string sizing for fixed width file format including optional values.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="length"></param>
        /// <param name="optional"></param>
        /// <returns></returns>
        private string SizeString(string s, int length, string fieldname, bool optional)
        {
            // Space padding is used. With optional set to true, a blank value becomes all spaces
            // without an error.
            return SizeString(s, length, fieldname, optional, ' ');
        }

        /// <summary>
        /// Ensures correct string sizing for fixed width file format including optional values
        /// </summary>
        /// <param name="s"></param>
        /// <param name="length"></param>
        /// <param name="optional"></param>
        /// <param name="padchar"></param>
        /// <returns></returns>
        private string SizeString(string s, int length, string fieldname, bool optional, char padchar)
        {
            // For a required field, null or empty logs an error naming fieldname, raises
            // ErrorCount, and returns length '!' characters so that later fields keep their
            // positions.
            if (!optional)
            {
                if (s == null || s.Length == 0)
                {
                    fiToBuild.ErrorCount++;
                    using (StreamWriter sw = new StreamWriter(fiToBuild.OutputDirectory + "\\log.tmp", true))
                    {
                        sw.WriteLine("~General[Name:" + Syvetix.GSUtils.FileUtils.GetFileSafeName(fiToBuild.ActualCompanyName) + ",]");
                        sw.WriteLine("Error~~You must provide a valid value for " + fieldname + " in order to create this report.");
                        sw.WriteLine("You could find this information in your file.");
                        return new string('!', length);
                    }
                }
            }
            // An optional null becomes empty and is then padded out completely.
            if (s == null) s = string.Empty;
            // Longer values are cut to length. A '0' pad right-aligns and any other pad
            // left-aligns, so 'Main' at width 8 gives 'Main    '.
            if (s.Length > length) return s.Substring(0, length);
            else if (padchar == '0') return s.PadLeft(length, '0');
            else return s.PadRight(length, padchar);
        }

        /// <summary>
        /// Converts our xml totals file to a structured xml file
        /// </summary>
        /// <param name="outputDirectory"></param>
        private void ConvertTotals(string outputDirectory)
        {
            // Reads totals.xml back and writes tot.tmp: one Total line per job and category, then
            // the grand total and the per-category sums.
            XmlDocument xd = new XmlDocument();
            File.Exists(outputDirectory + "\\totals.xml");
            xd.Load(outputDirectory + "\\totals.xml");

            // If the document's first node is not Totals, no tot.tmp is written.
            if (xd.FirstChild == null || xd.FirstChild.Name != "Totals") return;
            using (StreamWriter sw = new StreamWriter(outputDirectory + "\\tot.tmp"))
            {
                sw.WriteLine("<Totals>");
                Dictionary<string, int> totals = new Dictionary<string, int>();
                int intTotal = 0;
                // Each child is a Job element as written by CreateEEOFile.
                foreach (XmlNode xn in xd.FirstChild.ChildNodes)
                {
                    string jobtitle = null;
                    foreach (XmlNode jt in xn.ChildNodes)
                    {
                        if (jt.Name == "JobTitle")
                        {
                            // The title is taken from the Job's first child, which CreateEEOFile
                            // always writes as JobTitle, so every later count in this Job is
                            // labelled with it.
                            jobtitle = Conversions.EnumStringToString(xn.ChildNodes[0].InnerText);
                            continue;
                        }
                        // The key is the converted element name plus ' Count'. The same key from
                        // different jobs adds into one sum.
                        string total = Conversions.EnumStringToString(jt.Name) + " Count";
                        // int.Parse throws on non-numeric text; CreateEEOFile writes only integers
                        // here.
                        int count = int.Parse(jt.InnerText);
                        if (!totals.ContainsKey(total))
                            totals.Add(total, 0); //helps us set bok instead of tryget
                        totals[total] += (count);
                        // intTotal adds every count of every job, so it is the sum over all job,
                        // gender and ethnicity cells; cells holding 3 and 2 give 5.
                        intTotal += (count);
                        sw.WriteLine("<Total Name=\"(" + jobtitle + ") " + total + "\" Value =\"" + count + "\"/>");
                    }
                }
                // The grand total is written first, then one line per category, each summed across
                // all jobs.
                sw.WriteLine("<Total Name=\"Total Employees\" Value=\"" + intTotal + "\"/>");
                foreach (string s in totals.Keys)
                {
                    sw.WriteLine("<Total Name=\"" + s + "\" Value=\"" + totals[s] + "\"/>");
                }
                sw.WriteLine("</Totals>");
            }

        }
    }
}
