// Stand-in for the maker's tax service (SOAP binding PeldaRelSoap), which can't be had. It answers
// the operations that the suite calls from data/peldarel/specs.xml: the specs each company
// (parent company ID) may file, the spec groups that bundle them with their internet and media
// options, and the companies' advanced passwords; the agencies' instructions, deadlines and
// automatic upload data (web pages and their inputs, SUTA upload scripts in peldarel/autospecs/).
// Uploaded submissions are kept in peldarel/submissions/<EFileID>/ (submission.xml and the file),
// mail in peldarel/mail/. SSN verification is a paid service: it is refused unless a test's own
// call sets SSNVerificationPermitted; a batch is kept in peldarel/ssnv/BATCH.xml and verified
// against the people of peldarel/ssa.xml when it is first polled.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using Syvetix.StandAloneFiler.com.syvetix.www2;

namespace ServiceStandIn
{
    [ServiceContract(Name = "PeldaRelSoap", Namespace = StandIn.PeldaRelNs)]
    public interface IPeldaRel
    {
        [OperationContract(Action = StandIn.PeldaRelNs + "GetAuthorizedSpecInfos")]
        [XmlSerializerFormat]
        SpecInfoWS[] GetAuthorizedSpecInfos(string key, string companyID);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetSpecGroups")]
        [XmlSerializerFormat]
        SpecGroupWS[] GetSpecGroups(string key, SpecInfoWS[] specInfos);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetFormSpecGroup")]
        [XmlSerializerFormat]
        SpecGroupWS GetFormSpecGroup(string key, string taxType);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetCompanyAdvancedPassword")]
        [XmlSerializerFormat]
        string GetCompanyAdvancedPassword(string key, int parentCompanyID);

        [OperationContract(Action = StandIn.PeldaRelNs + "RequestSSNVerificationPermission")]
        [XmlSerializerFormat]
        bool RequestSSNVerificationPermission(string webKey, int parentCompanyID);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetAllAccountingPackagesByGroupingName")]
        [XmlSerializerFormat]
        int[] GetAllAccountingPackagesByGroupingName(string key, string groupingName);

        [OperationContract(Action = StandIn.PeldaRelNs + "UpdateCompanyAccountingPackage")]
        [XmlSerializerFormat]
        void UpdateCompanyAccountingPackage(string key, int parentCompanyID, string version, string groupingName);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetWageBases")]
        [XmlSerializerFormat]
        WageBase[] GetWageBases(string key, int year);

        [OperationContract(Action = StandIn.PeldaRelNs + "CanIProcessSSNV")]
        [XmlSerializerFormat]
        bool CanIProcessSSNV(int parentCompanyID);

        [OperationContract(Action = StandIn.PeldaRelNs + "SubmitSSNVBatch")]
        [XmlSerializerFormat]
        int SubmitSSNVBatch(int parentCompanyID, string webKey, string ein, WSBriefObdefenEmployee[] employees);

        [OperationContract(Action = StandIn.PeldaRelNs + "SSNVBatchCompletedCount")]
        [XmlSerializerFormat]
        int SSNVBatchCompletedCount(int batchID);

        [OperationContract(Action = StandIn.PeldaRelNs + "SSNVGetPlaceInLine")]
        [XmlSerializerFormat]
        int SSNVGetPlaceInLine(int batchID, out int employeesAhead);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetSSNVFailuresFromBatch")]
        [XmlSerializerFormat]
        WSBriefObdefenEmployee[] GetSSNVFailuresFromBatch(string webKey, int batchID);

        [OperationContract(Action = StandIn.PeldaRelNs + "FinishedProcessingSSNV")]
        [XmlSerializerFormat]
        void FinishedProcessingSSNV();

        [OperationContract(Action = StandIn.PeldaRelNs + "SSNVCancelBatch")]
        [XmlSerializerFormat]
        void SSNVCancelBatch(string webKey, int batchID);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetEFileURLinfo")]
        [XmlSerializerFormat]
        AutoSubURL[] GetEFileURLinfo(string key, int specID);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetNewHireInstructionsFromAbbrev")]
        [XmlSerializerFormat]
        NHInstructions[] GetNewHireInstructionsFromAbbrev(string key, string jurisdictionAbbr);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetEfileDeadline")]
        [XmlSerializerFormat]
        DateTime GetEfileDeadline(string key, DateTime reportingDate, string jurisdictionAbbr, string taxType, string subType);

        [OperationContract(Action = StandIn.PeldaRelNs + "UploadSubmission")]
        [XmlSerializerFormat]
        int UploadSubmission(string key, bool sendTest, int companyID, string companyName, DateTime reportingPeriod, string taxType, string subType,
            string contactName, string contactEmail, string contactPhone, byte[] returnFile, string themeCompanyName, string themeSupportName, out string returnError);

        [OperationContract(Action = StandIn.PeldaRelNs + "CancelSubsmission")]
        [XmlSerializerFormat]
        bool CancelSubsmission(string key, string eFileID);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetGenericEFileStatus")]
        [XmlSerializerFormat]
        bool GetGenericEFileStatus(string eFileID, out string[] fieldNames, out string[] fieldValues);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetSutaAutoSpec")]
        [XmlSerializerFormat]
        byte[] GetSutaAutoSpec(string key, int specID);

        [OperationContract(Action = StandIn.PeldaRelNs + "GetAtlasFilingOrPaymentInstructions")]
        [XmlSerializerFormat]
        string GetAtlasFilingOrPaymentInstructions(string key, string atlasID, string submissionType);

        [OperationContract(Action = StandIn.PeldaRelNs + "Send")]
        [XmlSerializerFormat]
        void Send(string key, bool isHtml, string from, string to, string cc, string bcc, string subject, string body);
    }

    public partial class StandIn : IPeldaRel
    {
        public const string PeldaRelNs = "http://www.payrollvendor.example/webservices/taxservice/";

        /// <summary>
        /// Only a test sets this; the service refuses SSN verification otherwise.
        /// </summary>
        public static bool SSNVerificationPermitted;

        private static XElement Specs
        {
            get { return XElement.Load(Path.Combine(Program.DataFolder, "peldarel", "specs.xml")); }
        }

        private static SpecInfoWS SpecInfo(XElement spec)
        {
            return new SpecInfoWS
            {
                SpecID = (int)spec.Attribute("SpecID"),
                TaxType = (string)spec.Attribute("TaxType"),
                SubType = (string)spec.Attribute("SubType"),
                JurisdictionAbbr = (string)spec.Attribute("JurisdictionAbbr")
            };
        }

        private static EFileOptionWS Option(XElement option, XElement group)
        {
            return new EFileOptionWS
            {
                SpecID = (int)option.Attribute("SpecID"),
                Format = (string)option.Attribute("Format"),
                Description = (string)option.Attribute("Description"),
                Instructions1 = (string)option.Attribute("Instructions1"),
                Instructions2 = (string)option.Attribute("Instructions2"),
                Instructions3 = (string)option.Attribute("Instructions3"),
                Instructions4 = (string)option.Attribute("Instructions4"),
                Instructions5 = (string)option.Attribute("Instructions5"),
                Agency = option.Elements("Agency").Select(a => new AgencyInfoWS
                {
                    Name = (string)a.Attribute("Name"),
                    Address1 = (string)a.Attribute("Address1"),
                    Address2 = (string)a.Attribute("Address2"),
                    City = (string)a.Attribute("City"),
                    State = (string)a.Attribute("State"),
                    ZipCode = (string)a.Attribute("ZipCode")
                }).FirstOrDefault(),
                TaxType = (string)group.Attribute("TaxType"),
                SubType = (string)group.Attribute("SubType"),
                JurisdictionAbbr = (string)group.Attribute("JurisdictionAbbr")
            };
        }

        private static SpecGroupWS Group(XElement group)
        {
            return new SpecGroupWS
            {
                Name = (string)group.Attribute("Name"),
                TaxType = (string)group.Attribute("TaxType"),
                SubType = (string)group.Attribute("SubType"),
                JurisdictionAbbr = (string)group.Attribute("JurisdictionAbbr"),
                JurisdictionName = (string)group.Attribute("JurisdictionName"),
                InternetOptions = group.Elements("InternetOption").Select(o => Option(o, group)).ToArray(),
                MediaOptions = group.Elements("MediaOption").Select(o => Option(o, group)).ToArray()
            };
        }

        public SpecInfoWS[] GetAuthorizedSpecInfos(string key, string companyID)
        {
            XElement specs = Specs;
            IEnumerable<int> authorized = specs.Elements("Company").Where(c => (string)c.Attribute("ParentCompanyID") == companyID)
                .SelectMany(c => ((string)c.Attribute("SpecIDs")).Split(' ')).Select(int.Parse);
            return specs.Elements("Spec").Where(s => authorized.Contains((int)s.Attribute("SpecID"))).Select(SpecInfo).ToArray();
        }

        /// <summary>
        /// The groups that hold any of the specs, each once.
        /// </summary>
        public SpecGroupWS[] GetSpecGroups(string key, SpecInfoWS[] specInfos)
        {
            HashSet<int> wanted = new HashSet<int>((specInfos ?? new SpecInfoWS[0]).Select(s => s.SpecID));
            return Specs.Elements("SpecGroup")
                .Where(g => g.Elements().Any(o => wanted.Contains((int)o.Attribute("SpecID"))))
                .Select(Group).ToArray();
        }

        public SpecGroupWS GetFormSpecGroup(string key, string taxType)
        {
            XElement group = Specs.Elements("SpecGroup").FirstOrDefault(g => (string)g.Attribute("FormTaxType") == taxType);
            return group == null ? null : Group(group);
        }

        public string GetCompanyAdvancedPassword(string key, int parentCompanyID)
        {
            XElement company = Specs.Elements("Company").FirstOrDefault(c => (int)c.Attribute("ParentCompanyID") == parentCompanyID);
            return company == null ? null : (string)company.Attribute("AdvancedPassword");
        }

        public bool RequestSSNVerificationPermission(string webKey, int parentCompanyID)
        {
            return SSNVerificationPermitted;
        }

        /// <summary>
        /// Only a test sets these; the service grants no accounting package otherwise.
        /// </summary>
        public static int[] GrantedAccountingPackages = new int[0];

        public int[] GetAllAccountingPackagesByGroupingName(string key, string groupingName)
        {
            return GrantedAccountingPackages;
        }

        /// <summary>
        /// Keeps the package version each company reports, in peldarel/packages.xml.
        /// </summary>
        public void UpdateCompanyAccountingPackage(string key, int parentCompanyID, string version, string groupingName)
        {
            lock (this)
            {
                string file = Path.Combine(Program.DataFolder, "peldarel", "packages.xml");
                XElement packages = File.Exists(file) ? XElement.Load(file) : new XElement("Packages");
                packages.Elements("Package").Where(p => (int)p.Attribute("ParentCompanyID") == parentCompanyID && (string)p.Attribute("Grouping") == groupingName).Remove();
                packages.Add(new XElement("Package", new XAttribute("ParentCompanyID", parentCompanyID), new XAttribute("Grouping", groupingName), new XAttribute("Version", version)));
                packages.Save(file);
            }
        }

        /// <summary>
        /// Each state's wage base in force on the year's first day, from efp/atlas.xml.
        /// </summary>
        public WageBase[] GetWageBases(string key, int year)
        {
            return XElement.Load(Path.Combine(Program.DataFolder, "efp", "atlas.xml")).Elements("WageBase")
                .Where(w => (DateTime)w.Attribute("Start") <= new DateTime(year, 1, 1))
                .GroupBy(w => ((string)w.Attribute("Jurisdiction")).Replace("US-", ""))
                .Select(g => new WageBase { abbr = g.Key, amount = (decimal)g.OrderByDescending(w => (DateTime)w.Attribute("Start")).First().Attribute("Amount") }).ToArray();
        }

        public bool CanIProcessSSNV(int parentCompanyID)
        {
            return SSNVerificationPermitted;
        }

        private static string SsnvFolder
        {
            get { return Path.Combine(Program.DataFolder, "peldarel", "ssnv"); }
        }

        private static readonly System.Xml.Serialization.XmlSerializer batchSerializer = new System.Xml.Serialization.XmlSerializer(typeof(WSBriefObdefenEmployee[]));

        public int SubmitSSNVBatch(int parentCompanyID, string webKey, string ein, WSBriefObdefenEmployee[] employees)
        {
            if (!SSNVerificationPermitted)
            {
                throw new FaultException("SSN verification is not part of this registration.");
            }
            lock (this)
            {
                Directory.CreateDirectory(SsnvFolder);
                int id = Directory.GetFiles(SsnvFolder).Length + 1;
                using (StreamWriter file = new StreamWriter(Path.Combine(SsnvFolder, id + ".xml")))
                {
                    file.WriteLine("<!-- Submitted -->");
                    batchSerializer.Serialize(file, employees ?? new WSBriefObdefenEmployee[0]);
                }
                return id;
            }
        }

        private static WSBriefObdefenEmployee[] Batch(int batchID, out string status)
        {
            string file = Path.Combine(SsnvFolder, batchID + ".xml");
            status = null;
            if (!File.Exists(file))
            {
                return null;
            }
            string text = File.ReadAllText(file);
            status = text.Substring(5, text.IndexOf(" -->") - 5);
            return (WSBriefObdefenEmployee[])batchSerializer.Deserialize(new StringReader(text.Substring(text.IndexOf('\n') + 1)));
        }

        private static void SaveBatch(int batchID, string status, WSBriefObdefenEmployee[] employees)
        {
            using (StreamWriter file = new StreamWriter(Path.Combine(SsnvFolder, batchID + ".xml")))
            {
                file.WriteLine("<!-- " + status + " -->");
                batchSerializer.Serialize(file, employees);
            }
        }

        /// <summary>
        /// How many of the batch's employees are verified: all of them once it is polled, as the
        /// batch is verified then (-1 for a batch that is cancelled or unknown).
        /// </summary>
        public int SSNVBatchCompletedCount(int batchID)
        {
            lock (this)
            {
                string status;
                WSBriefObdefenEmployee[] employees = Batch(batchID, out status);
                if (employees == null || status == "Cancelled")
                {
                    return -1;
                }
                if (status == "Submitted")
                {
                    XElement ssa = XElement.Load(Path.Combine(Program.DataFolder, "peldarel", "ssa.xml"));
                    foreach (WSBriefObdefenEmployee employee in employees)
                    {
                        employee.errCode = Verify(employee, ssa);
                    }
                    SaveBatch(batchID, "Verified", employees);
                }
                return employees.Length;
            }
        }

        /// <summary>
        /// The SSA's answer for one employee: an SSN that is malformed or no one's is invalid; one
        /// that is someone else's is a name mismatch; otherwise birth date and gender are checked.
        /// </summary>
        private static SSAVerificationResults Verify(WSBriefObdefenEmployee employee, XElement ssa)
        {
            string ssn = (employee.SSN ?? "").Replace("-", "");
            XElement person = ssn.Length == 9 && ssn.All(char.IsDigit)
                ? ssa.Elements("Person").FirstOrDefault(p => ((string)p.Attribute("SSN")).Replace("-", "") == ssn) : null;
            if (person == null)
            {
                return SSAVerificationResults.SSNInvalid;
            }
            if (string.Compare((string)person.Attribute("LastName"), (employee.LastName ?? "").Trim(), true) != 0)
            {
                return SSAVerificationResults.NameIncorrect;
            }
            bool birthDate = employee.BirthDate != DateTime.MinValue && employee.BirthDate.Date != (DateTime)person.Attribute("BirthDate");
            bool gender = employee.IsMale != ((string)person.Attribute("Gender") == "M");
            return birthDate && gender ? SSAVerificationResults.DOBAndGenderIncorrect : birthDate ? SSAVerificationResults.DOBIncorrect
                : gender ? SSAVerificationResults.GenderIncorrect : SSAVerificationResults.OK;
        }

        /// <summary>
        /// No other company's batch waits here.
        /// </summary>
        public int SSNVGetPlaceInLine(int batchID, out int employeesAhead)
        {
            employeesAhead = 0;
            return 0;
        }

        public WSBriefObdefenEmployee[] GetSSNVFailuresFromBatch(string webKey, int batchID)
        {
            string status;
            WSBriefObdefenEmployee[] employees = Batch(batchID, out status) ?? new WSBriefObdefenEmployee[0];
            return employees.Where(e => e.errCode != SSAVerificationResults.OK).ToArray();
        }

        public void FinishedProcessingSSNV()
        {
        }

        public void SSNVCancelBatch(string webKey, int batchID)
        {
            lock (this)
            {
                string status;
                WSBriefObdefenEmployee[] employees = Batch(batchID, out status);
                if (employees != null)
                {
                    SaveBatch(batchID, "Cancelled", employees);
                }
            }
        }

        public AutoSubURL[] GetEFileURLinfo(string key, int specID)
        {
            return Specs.Elements("EFileURL").Where(u => (int)u.Attribute("SpecID") == specID).Select(u => new AutoSubURL
            {
                URL = (string)u.Attribute("URL"),
                inputs = u.Elements("Input").Select(i => new AutoSubURLinput
                {
                    inputName = (string)i.Attribute("inputName"),
                    inputType = (string)i.Attribute("inputType"),
                    NiceName = (string)i.Attribute("NiceName")
                }).ToArray()
            }).ToArray();
        }

        public NHInstructions[] GetNewHireInstructionsFromAbbrev(string key, string jurisdictionAbbr)
        {
            return Specs.Elements("NewHireInstructions").Where(n => (string)n.Attribute("JurisdictionAbbr") == jurisdictionAbbr)
                .Select(n => new NHInstructions { ID = (int)n.Attribute("ID"), Instr1 = (string)n.Attribute("Instr1") }).ToArray();
        }

        /// <summary>
        /// A return is due by the end of the month after its reporting date.
        /// </summary>
        public DateTime GetEfileDeadline(string key, DateTime reportingDate, string jurisdictionAbbr, string taxType, string subType)
        {
            DateTime next = reportingDate.AddMonths(1);
            return new DateTime(next.Year, next.Month, DateTime.DaysInMonth(next.Year, next.Month));
        }

        private static string UploadsFolder
        {
            get { return Path.Combine(Program.DataFolder, "peldarel", "submissions"); }
        }

        public int UploadSubmission(string key, bool sendTest, int companyID, string companyName, DateTime reportingPeriod, string taxType, string subType,
            string contactName, string contactEmail, string contactPhone, byte[] returnFile, string themeCompanyName, string themeSupportName, out string returnError)
        {
            lock (this)
            {
                returnError = null;
                Directory.CreateDirectory(UploadsFolder);
                int id = Directory.GetDirectories(UploadsFolder).Length + 1;
                string folder = Path.Combine(UploadsFolder, id.ToString());
                Directory.CreateDirectory(folder);
                using (GZipStream zip = new GZipStream(new MemoryStream(returnFile), CompressionMode.Decompress))
                using (FileStream file = File.Create(Path.Combine(folder, "return.txt")))
                {
                    zip.CopyTo(file);
                }
                new XElement("Submission",
                    new XAttribute("EFileID", id), new XAttribute("Test", sendTest), new XAttribute("CompanyID", companyID),
                    new XAttribute("CompanyName", companyName ?? ""), new XAttribute("ReportingPeriod", reportingPeriod.ToString("yyyy-MM-dd")),
                    new XAttribute("TaxType", taxType ?? ""), new XAttribute("SubType", subType ?? ""), new XAttribute("ContactName", contactName ?? ""),
                    new XAttribute("ContactEmail", contactEmail ?? ""), new XAttribute("ContactPhone", contactPhone ?? ""),
                    new XAttribute("TransmittedTime", DateTime.Now.ToString("MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture)),
                    new XAttribute("Status", sendTest ? "Test Received" : "Received"), new XAttribute("ErrorString", ""))
                    .Save(Path.Combine(folder, "submission.xml"));
                return id;
            }
        }

        private static XElement Submission(string eFileID, out string file)
        {
            int id;
            file = int.TryParse(eFileID, out id) ? Path.Combine(UploadsFolder, id.ToString(), "submission.xml") : null;
            return file != null && File.Exists(file) ? XElement.Load(file) : null;
        }

        /// <summary>
        /// A submission is cancelled while the service has not sent it on (Received).
        /// </summary>
        public bool CancelSubsmission(string key, string eFileID)
        {
            string file;
            XElement submission = Submission(eFileID, out file);
            if (submission == null || !((string)submission.Attribute("Status")).EndsWith("Received"))
            {
                return false;
            }
            submission.SetAttributeValue("Status", "Cancelled");
            submission.Save(file);
            return true;
        }

        public bool GetGenericEFileStatus(string eFileID, out string[] fieldNames, out string[] fieldValues)
        {
            string file;
            XElement submission = Submission(eFileID, out file);
            string[] names = { "EFileID", "CompanyName", "Status", "TransmittedTime", "AcknowledgedTime", "GTXKey", "ErrorString" };
            fieldNames = submission == null ? new string[0] : names;
            fieldValues = submission == null ? new string[0] : names.Select(n => (string)submission.Attribute(n) ?? "").ToArray();
            return submission != null;
        }

        public byte[] GetSutaAutoSpec(string key, int specID)
        {
            string file = Path.Combine(Program.DataFolder, "peldarel", "autospecs", specID + ".xml");
            if (!File.Exists(file))
            {
                throw new FaultException("There is no automatic upload script for spec " + specID + ".");
            }
            return File.ReadAllBytes(file);
        }

        /// <summary>
        /// The instructions of the atlas filing (a submission type with "Filing" in it) or payment.
        /// </summary>
        public string GetAtlasFilingOrPaymentInstructions(string key, string atlasID, string submissionType)
        {
            string kind = (submissionType ?? "").ToLower().Contains("filing") ? "Filing" : "Payment";
            XElement atlas = XElement.Load(Path.Combine(Program.DataFolder, "efp", "atlas.xml")).Elements(kind)
                .FirstOrDefault(a => (string)a.Attribute("AtlasID") == atlasID);
            return atlas == null ? null : (string)atlas.Attribute("Instructions");
        }

        public void Send(string key, bool isHtml, string from, string to, string cc, string bcc, string subject, string body)
        {
            string folder = Path.Combine(Program.DataFolder, "peldarel", "mail");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmss") + "-" + Guid.NewGuid().ToString("N") + (isHtml ? ".html" : ".txt")),
                "From: " + from + "\r\nTo: " + to + "\r\nCc: " + cc + "\r\nBcc: " + bcc + "\r\nSubject: " + subject + "\r\n\r\n" + body);
        }
    }
}
