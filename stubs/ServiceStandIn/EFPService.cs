// Stand-in for the maker's EFP service (WCF, contract EFPWebServiceSpace.EFPWebService), which
// can't be had. It does the work of the operations that the suite calls from its data folder:
// efp/atlas.xml names the filings and payments by atlas ID with their specs, PDF templates, XSD
// zips and parameter scripts (files under the data folder), the EParameters, wage bases, 940
// credit reduction rates, local jurisdiction names, EIN patterns and transmitter control codes.
// What is submitted is stored under efp/submissions/, a folder per submission. The operations
// that the suite never calls are not served.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace ServiceStandIn
{
    public partial class StandIn : EFPWebService
    {
        private readonly object submissionsLock = new object();

        private static XElement Atlas
        {
            get { return XElement.Load(Path.Combine(Program.DataFolder, "efp", "atlas.xml")); }
        }

        private static byte[] DataFile(string name)
        {
            return name == null ? null : File.ReadAllBytes(Path.Combine(Program.DataFolder, name.Replace('/', Path.DirectorySeparatorChar)));
        }

        private static bool Matches(XElement element, string attribute, string value)
        {
            string wanted = (string)element.Attribute(attribute);
            return wanted == null || value == null || string.Equals(wanted, value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The service's name of a submission type that the client sends by the name of its own
        /// enum, which has more names for the same types (FilingOnly is Filing).
        /// </summary>
        private static string Canonical(string submissionType)
        {
            Syvetix.EFP.SubmissionType type;
            return Enum.TryParse(submissionType, true, out type) ? ((SubmissionType)(int)type).ToString() : submissionType;
        }

        private static Exception NotCalled()
        {
            return new NotSupportedException("The suite does not call this operation, and the stand-in does not serve it.");
        }

        #region Filings, payments and specs

        public FilingInfo GetFilingInfo(int efilingID)
        {
            XElement filing = Atlas.Elements("Filing").FirstOrDefault(f => (int)f.Attribute("AtlasID") == efilingID);
            return filing == null ? null : new FilingInfo
            {
                EFilingID = efilingID,
                Jurisdiction = (string)filing.Attribute("Jurisdiction"),
                Type = (string)filing.Attribute("Type"),
                FriendlyName = (string)filing.Attribute("FriendlyName"),
                DefaultFrequency = (string)filing.Attribute("DefaultFrequency"),
                ZeroWageFilingRequired = (bool?)filing.Attribute("ZeroWageFilingRequired") ?? false,
                AssociatedEPaymentID = (int?)filing.Attribute("AssociatedEPaymentID") ?? 0,
                Active = true
            };
        }

        public PaymentInfo GetPaymentInfo(int ePaymentID)
        {
            XElement payment = Atlas.Elements("Payment").FirstOrDefault(p => (int)p.Attribute("AtlasID") == ePaymentID);
            return payment == null ? null : new PaymentInfo { Jurisdiction = (string)payment.Attribute("Jurisdiction"), Type = (string)payment.Attribute("Type") };
        }

        /// <summary>
        /// The filing (or, for payments, the payment) of the jurisdiction and type, and of the
        /// payment frequency where the atlas names one; -2 when there is none.
        /// </summary>
        public int GetAtlasID(SubmissionType submissionType, string jurisdiction, string type, string paymentFrequency)
        {
            string kind = submissionType == SubmissionType.Payment ? "Payment" : "Filing";
            XElement entry = Atlas.Elements(kind).FirstOrDefault(e => (string)e.Attribute("Jurisdiction") == jurisdiction && (string)e.Attribute("Type") == type
                && (string.IsNullOrEmpty(paymentFrequency) || Matches(e, "PaymentFrequency", paymentFrequency)));
            return entry == null ? -2 : (int)entry.Attribute("AtlasID");
        }

        public Spec[] GetSpecsBySourceWorkspaceType(int atlasID, string filingPaymentType, string sourceWorkspaceType)
        {
            return Atlas.Elements("Spec")
                .Where(s => (int)s.Attribute("AtlasID") == atlasID && Matches(s, "SourceWorkspaceType", sourceWorkspaceType))
                .Select(s => new Spec
                {
                    SpecID = (int)s.Attribute("SpecID"),
                    CreatorType = (string)s.Attribute("CreatorType"),
                    IsPrimary = (bool?)s.Attribute("IsPrimary") ?? false,
                    File = DataFile((string)s.Attribute("File")),
                    PdfTemplate = DataFile((string)s.Attribute("PdfTemplate"))
                }).ToArray();
        }

        /// <summary>
        /// The spec's schemas (its Xsd attribute names them, separated by spaces) in a zip.
        /// </summary>
        public byte[] GetXSDSchemaForSpec(int specID)
        {
            XElement spec = Atlas.Elements("Spec").FirstOrDefault(s => (int)s.Attribute("SpecID") == specID);
            if (spec == null || spec.Attribute("Xsd") == null)
            {
                return null;
            }
            using (MemoryStream zip = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create))
                {
                    foreach (string xsd in ((string)spec.Attribute("Xsd")).Split(' '))
                    {
                        using (Stream entry = archive.CreateEntry(Path.GetFileName(xsd)).Open())
                        {
                            byte[] bytes = DataFile(xsd);
                            entry.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                return zip.ToArray();
            }
        }

        /// <summary>
        /// The parameter scripts of the atlas ID; a married filing adds its payment's scripts.
        /// </summary>
        public Script[] GetScripts(int atlasID, string filingPaymentType, bool isMarried)
        {
            XElement atlas = Atlas;
            int spouse = isMarried ? SpouseOf(atlas, atlasID) : 0;
            return atlas.Elements("Script")
                .Where(s => (int)s.Attribute("AtlasID") == atlasID || (spouse != 0 && (int)s.Attribute("AtlasID") == spouse))
                .Select(s => new Script
                {
                    ScriptID = (int)s.Attribute("ScriptID"),
                    AtlasType = (string)s.Attribute("AtlasType"),
                    Jurisdiction = (string)s.Attribute("Jurisdiction"),
                    ScriptType = (string)s.Attribute("ScriptType"),
                    File = DataFile((string)s.Attribute("File"))
                }).ToArray();
        }

        public EParameter GetEParameter(string type, string jurisdiction, string parameterName)
        {
            XElement parameter = Atlas.Elements("EParameter").FirstOrDefault(p => (string)p.Attribute("Name") == parameterName && Matches(p, "Type", type) && Matches(p, "Jurisdiction", jurisdiction));
            return parameter == null ? null : new EParameter
            {
                Name = parameterName,
                DataType = (string)parameter.Attribute("DataType"),
                IsOptional = (bool?)parameter.Attribute("IsOptional") ?? false
            };
        }

        #endregion

        #region Reference data

        /// <summary>
        /// The wage base in force for the jurisdiction on the date: the latest one that starts on or
        /// before it; 0 when there is none.
        /// </summary>
        public decimal GetWageBaseForJurisdicationAndStartDate(string jurisidcation, DateTime reportingPeriodStart)
        {
            return Atlas.Elements("WageBase")
                .Where(w => (string)w.Attribute("Jurisdiction") == jurisidcation && (DateTime)w.Attribute("Start") <= reportingPeriodStart)
                .OrderByDescending(w => (DateTime)w.Attribute("Start"))
                .Select(w => (decimal)w.Attribute("Amount")).FirstOrDefault();
        }

        public Form940StateReductionRate[] Get940StateCreditReductionRates(int year)
        {
            return Atlas.Elements("CreditReduction").Where(c => (int)c.Attribute("Year") == year)
                .Select(c => new Form940StateReductionRate { State = (string)c.Attribute("State"), ReductionRate = (decimal)c.Attribute("Rate") }).ToArray();
        }

        /// <summary>
        /// The name of a local jurisdiction; its code's last part when the atlas names none.
        /// </summary>
        public string GetLocalJurisdictionNameFromLocalJurisdiction(string jurisdiction)
        {
            XElement local = Atlas.Elements("LocalJurisdiction").FirstOrDefault(l => (string)l.Attribute("Code") == jurisdiction);
            return local != null ? (string)local.Attribute("Name") : jurisdiction.Split('-').Last();
        }

        public string GetRegExForEIN(string jurisdiction, string type)
        {
            XElement pattern = Atlas.Elements("EINPattern").FirstOrDefault(p => (string)p.Attribute("Jurisdiction") == jurisdiction && Matches(p, "Type", type));
            return pattern == null ? null : (string)pattern.Attribute("RegEx");
        }

        public string GetTransmitterControlCode(string filingType)
        {
            XElement code = Atlas.Elements("TransmitterControlCode").FirstOrDefault(c => Matches(c, "FilingType", filingType));
            return code == null ? null : (string)code.Attribute("Code");
        }

        /// <summary>
        /// True when the workspace sends the Arizona password that it already sent in an earlier
        /// quarter; a new password is remembered with the quarter it first came in.
        /// </summary>
        public bool DoesAZPasswordNeedToBeChanged(string sourceWorkspaceType, int sourceWorkspaceID, string newPassword)
        {
            lock (submissionsLock)
            {
                string file = Path.Combine(Program.DataFolder, "efp", "az-passwords.xml");
                XElement store = File.Exists(file) ? XElement.Load(file) : new XElement("Passwords");
                string quarter = DateTime.Today.Year + "Q" + ((DateTime.Today.Month + 2) / 3);
                XElement seen = store.Elements("Password").FirstOrDefault(p => (string)p.Attribute("Workspace") == sourceWorkspaceType + sourceWorkspaceID);
                if (seen != null && (string)seen.Attribute("Value") == newPassword)
                {
                    return (string)seen.Attribute("Quarter") != quarter;
                }
                if (seen != null)
                {
                    seen.Remove();
                }
                store.Add(new XElement("Password", new XAttribute("Workspace", sourceWorkspaceType + sourceWorkspaceID), new XAttribute("Value", newPassword ?? ""), new XAttribute("Quarter", quarter)));
                store.Save(file);
                return false;
            }
        }

        #endregion

        #region Submissions

        /// <summary>
        /// A submission as the stand-in keeps it: its row, its totals, files and parameters.
        /// </summary>
        [DataContract]
        public class StoredSubmission
        {
            [DataMember] public SubmissionInfo Info;
            [DataMember] public SubmissionTotal[] Totals;
            [DataMember] public SubmissionParameter[] Parameters;
            [DataMember] public string[] FileNames;
            [DataMember] public string CompanyName;
        }

        private static string SubmissionsFolder
        {
            get { return Path.Combine(Program.DataFolder, "efp", "submissions"); }
        }

        private static IEnumerable<StoredSubmission> Submissions()
        {
            if (!Directory.Exists(SubmissionsFolder))
            {
                return new StoredSubmission[0];
            }
            return Directory.GetDirectories(SubmissionsFolder).OrderBy(d => d).Select(d =>
            {
                using (FileStream stream = File.OpenRead(Path.Combine(d, "submission.xml")))
                {
                    return (StoredSubmission)new DataContractSerializer(typeof(StoredSubmission)).ReadObject(stream);
                }
            }).ToList();
        }

        private static void Save(StoredSubmission submission, SubmissionFile[] files = null)
        {
            string folder = Path.Combine(SubmissionsFolder, submission.Info.SubmissionID.ToString("000000"));
            Directory.CreateDirectory(folder);
            if (files != null)
            {
                foreach (SubmissionFile file in files)
                {
                    File.WriteAllBytes(Path.Combine(folder, file.FileType + "-" + Path.GetFileName(file.FileName)), file.FileBytes ?? new byte[0]);
                }
                submission.FileNames = files.Select(f => f.FileType + "-" + Path.GetFileName(f.FileName)).ToArray();
            }
            using (FileStream stream = File.Create(Path.Combine(folder, "submission.xml")))
            {
                new DataContractSerializer(typeof(StoredSubmission)).WriteObject(stream, submission);
            }
        }

        private StoredSubmission NewSubmission(string status, string submissionType, int atlasID, int parentCompanyID, string theirCompanyID, string companyName, string sourceWorkspaceType,
            DateTime reportingDate, DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate, SubmissionTotal[] totals)
        {
            int id = Submissions().Select(s => s.Info.SubmissionID).DefaultIfEmpty(0).Max() + 1;
            return new StoredSubmission
            {
                Info = new SubmissionInfo
                {
                    SubmissionID = id,
                    FriendlySubmissionID = "EFP-" + id.ToString("000000"),
                    SubmissionStatus = status,
                    SubmissionType = Canonical(submissionType),
                    AtlasID = atlasID,
                    ParentCompanyID = parentCompanyID,
                    TheirCompanyID = theirCompanyID,
                    SourceWorkspaceType = sourceWorkspaceType,
                    ReportingDate = reportingDate,
                    ReportingPeriodStartDate = reportingPeriodStartDate,
                    ReportingPeriodEndDate = reportingPeriodEndDate
                },
                Totals = totals,
                CompanyName = companyName
            };
        }

        public string InsertSubmissionRowAsBuilt(SubmissionTotal[] totals, SubmissionParameter[] submissionParameters, SubmissionFile[] files, string submissionType, int parentCompanyID, string theirCompanyID,
            string companyName, int contactID, int atlasID, string sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID,
            DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate, DateTime reportingDate, DateTime dueDate, bool isTest)
        {
            lock (submissionsLock)
            {
                StoredSubmission submission = NewSubmission("Built", submissionType, atlasID, parentCompanyID, theirCompanyID, companyName, sourceWorkspaceType, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, totals);
                submission.Parameters = submissionParameters;
                Save(submission, files);
                return submission.Info.FriendlySubmissionID;
            }
        }

        /// <summary>
        /// Keeps the totals that the user validated, in a new submission that waits for approval.
        /// </summary>
        public string CacheBuildResultsFromValidation(SubmissionTotal[] totals, string submissionType, int atlasID, int parentCompanyID, int contactID, string theirCompanyID, string companyName,
            string sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, DateTime reportingDate, DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate, DateTime syvetixDueDateUTC)
        {
            lock (submissionsLock)
            {
                StoredSubmission submission = NewSubmission("Approving", submissionType, atlasID, parentCompanyID, theirCompanyID, companyName, sourceWorkspaceType, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, totals);
                Save(submission);
                return submission.Info.FriendlySubmissionID;
            }
        }

        private static int SpouseOf(XElement atlas, int atlasID)
        {
            XElement filing = atlas.Elements("Filing").FirstOrDefault(f => (int)f.Attribute("AtlasID") == atlasID);
            return filing == null ? 0 : (int?)filing.Attribute("AssociatedEPaymentID") ?? 0;
        }

        /// <summary>
        /// Approves the validated submission of that atlas ID, workspace and reporting date. A filing
        /// whose payment is not approved yet for the same date waits for the user to approve it.
        /// </summary>
        public string ApproveForEFPBuildAndSubmission(out bool waitingForUserToApproveSpouse, out int spouseAtlasID, SubmissionType submissionType, int atlasID, SourceWorkspaceType sourceWorkspaceType,
            int sourceWorkspaceID, int sourceWorkspaceHistoryID, DateTime reportingDate, DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate, DateTime? scheduledSubmissionDate,
            string approvedProcess, string approvedHost, string paymentFrequency)
        {
            lock (submissionsLock)
            {
                List<StoredSubmission> submissions = Submissions().ToList();
                StoredSubmission submission = submissions.LastOrDefault(s => s.Info.AtlasID == atlasID && s.Info.SubmissionStatus == "Approving"
                    && s.Info.SourceWorkspaceType == sourceWorkspaceType.ToString() && s.Info.ReportingDate == reportingDate);
                if (submission == null)
                {
                    throw new FaultException("No validated submission of atlas ID " + atlasID + " for " + reportingDate.ToShortDateString() + " waits for approval.");
                }
                submission.Info.SubmissionStatus = "Approved";
                submission.Info.ScheduledSubmissionDate = scheduledSubmissionDate;
                Save(submission);
                spouseAtlasID = submissionType == SubmissionType.Filing ? SpouseOf(Atlas, atlasID) : 0;
                int spouse = spouseAtlasID;
                waitingForUserToApproveSpouse = spouse != 0 && !submissions.Any(s => s.Info.AtlasID == spouse && s.Info.ReportingDate == reportingDate && s.Info.SubmissionStatus != "Approving" && s.Info.SubmissionStatus != "Cancelled");
                return submission.Info.FriendlySubmissionID;
            }
        }

        /// <summary>
        /// A filing is married to its payment when both are submitted together.
        /// </summary>
        public SubmissionInfo GetMarriageInformation(out bool isMarried, out int marriedAtlasID, string submissionType, int atlasID, DateTime? reportingDate, DateTime? reportingPeriodStartDate,
            DateTime? reportingPeriodEndDate, int parentCompanyID, string theirCompanyID, string sourceWorkspaceType, DateTime? submissionScheduledDate, string paymentFrequency)
        {
            marriedAtlasID = SpouseOf(Atlas, atlasID);
            isMarried = marriedAtlasID != 0 && Canonical(submissionType) == "FilingAndPayment";
            int spouse = marriedAtlasID;
            StoredSubmission row = Submissions().LastOrDefault(s => s.Info.AtlasID == spouse && s.Info.ReportingDate == reportingDate);
            return row == null ? null : row.Info;
        }

        public SubmissionInfo GetSubmissionInfoFromFriendlySubmissionID(string friendlySubmissionID)
        {
            StoredSubmission submission = Submissions().FirstOrDefault(s => s.Info.FriendlySubmissionID == friendlySubmissionID);
            return submission == null ? null : submission.Info;
        }

        public SubmissionInfo GetSubmissionInfoFromOtherInfo(int parentCompanyID, string theirCompanyID, string sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID,
            string submissionType, int atlasID, DateTime reportingDate)
        {
            StoredSubmission submission = Submissions().LastOrDefault(s => s.Info.ParentCompanyID == parentCompanyID && s.Info.TheirCompanyID == theirCompanyID
                && s.Info.SourceWorkspaceType == sourceWorkspaceType && s.Info.SubmissionType == Canonical(submissionType) && s.Info.AtlasID == atlasID && s.Info.ReportingDate == reportingDate);
            return submission == null ? null : submission.Info;
        }

        public SubmissionTotal[] GetSubmissionTotalsBySubmissionID(int submissionID)
        {
            StoredSubmission submission = Submissions().FirstOrDefault(s => s.Info.SubmissionID == submissionID);
            return submission == null ? null : submission.Totals;
        }

        public void StoreEFilesForEFPSubmission(int submissionID, SubmissionFile[] files)
        {
            lock (submissionsLock)
            {
                StoredSubmission submission = Submissions().First(s => s.Info.SubmissionID == submissionID);
                submission.Info.SubmissionStatus = "Built";
                Save(submission, files);
            }
        }

        public void StoreSubmissionParametersForEFPSubmission(int submissionID, SubmissionParameter[] submissionParameters)
        {
            lock (submissionsLock)
            {
                StoredSubmission submission = Submissions().First(s => s.Info.SubmissionID == submissionID);
                submission.Parameters = submissionParameters;
                Save(submission);
            }
        }

        /// <summary>
        /// Cancels a submission that has not gone to the agency; false for an unknown, submitted or
        /// already cancelled one.
        /// </summary>
        public bool CancelSubmission(string friendlySubmissionID, string description)
        {
            lock (submissionsLock)
            {
                StoredSubmission submission = Submissions().FirstOrDefault(s => s.Info.FriendlySubmissionID == friendlySubmissionID);
                if (submission == null || new[] { "Submitted", "Acknowledged", "Cancelled" }.Contains(submission.Info.SubmissionStatus))
                {
                    return false;
                }
                submission.Info.SubmissionStatus = "Cancelled";
                Save(submission);
                Console.WriteLine("Cancelled " + friendlySubmissionID + ": " + description);
                return true;
            }
        }

        #endregion

        #region Not called by the suite

        FilingInfo[] EFPWebService.GetAllEFilings() { throw NotCalled(); }
        PaymentInfo[] EFPWebService.GetAllEPayments() { throw NotCalled(); }
        PaymentFrequencyInfo[] EFPWebService.GetAllEPaymentFrequencies() { throw NotCalled(); }
        AgencyInfo[] EFPWebService.GetAllAgencies() { throw NotCalled(); }
        JurisdictionInfo[] EFPWebService.GetAllJurisdictions() { throw NotCalled(); }
        HolidayInfo[] EFPWebService.GetAllHolidays() { throw NotCalled(); }
        FilingInfo EFPWebService.GetAtlasEFiling(int atlasID) { throw NotCalled(); }
        PaymentInfo EFPWebService.GetAtlasEPayment(int atlasID) { throw NotCalled(); }
        Spec[] EFPWebService.GetSpecs(int atlasID, string filingPaymentType) { throw NotCalled(); }
        Ten99BoxMapping[] EFPWebService.Get1099BoxMappings() { throw NotCalled(); }
        DataProviderField[] EFPWebService.GetAllDataProviderFields() { throw NotCalled(); }
        DataProviderField[] EFPWebService.GetDataProviderFields(string dataProviderLoop) { throw NotCalled(); }
        bool EFPWebService.IsOptionalParameter(string type, string jurisdiction, string parameterName) { throw NotCalled(); }
        EParameter[] EFPWebService.GetAllEParameters(string type, string jurisdiction) { throw NotCalled(); }
        EParameter[] EFPWebService.GetGlobalEParameters(string type, string jurisdiction) { throw NotCalled(); }
        LiabilitySubType[] EFPWebService.GetLiabilitySubTypes(string fedOrState, string type) { throw NotCalled(); }
        void EFPWebService.UpdateBuiltMarriedSubmissions(int husbandSubmissionID, int wifeSubmissionID) { throw NotCalled(); }
        void EFPWebService.StoreTotalsForEFPSubmission(int submissionID, SubmissionTotal[] totals) { throw NotCalled(); }
        void EFPWebService.CreateInvalidSpecTicket(int parentCompanyID, int contactID, string description) { throw NotCalled(); }
        void EFPWebService.Store94xAcknowledgement(string confirmationID, byte[] fileBytes) { throw NotCalled(); }
        Get940ReductionRatesResult[] EFPWebService.Get940ReductionRates(int year) { throw NotCalled(); }
        byte[] EFPWebService.Get94xAcknowledgement(string agencyConfirmationID) { throw NotCalled(); }
        void EFPWebService.SaveEParameter(string type, string jurisdiction, string name, string value) { throw NotCalled(); }
        int EFPWebService.CreateWebManualTicket(int submissionID) { throw NotCalled(); }
        void EFPWebService.SendSubmittedEmail(int submissionID) { throw NotCalled(); }
        void EFPWebService.SendAcknowledgedEmail(int submissionID) { throw NotCalled(); }
        void EFPWebService.SendRejectedEmail(int submissionID, string rejectionMessage) { throw NotCalled(); }
        void EFPWebService.SendLiabilityIncorrectEmail(int submissionID, int parentCompanyID, string sourceWorkspaceType, int workspaceID, string type, string jur, decimal clientLiability, decimal stateLiability, bool rejected) { throw NotCalled(); }
        int EFPWebService.GenerateGenericTicket(string errorMessage, string assignedTo, int parentCompanyID, TicketHelperGSEFPKBArticle kbArticle) { throw NotCalled(); }
        int EFPWebService.GenerateTicketActionWithCorrectKB(int submissionID, TicketHelperProcessType processType, bool submissionWasRejected, string detailedErrorMessage, string ticketShouldBeAssignedToGSID, string exception, byte[] screenShotOfError, int kbArticle) { throw NotCalled(); }
        void EFPWebService.CloseTicket(int submissionID, System.Nullable<int> existingTicketID, int parentCompanyID, string newStatus, string proceessNameWithInstance, string processHost) { throw NotCalled(); }
        bool EFPWebService.IsManualLoginValid(int workspaceID, string jurisdiction, string type, string submissionType) { throw NotCalled(); }
        void EFPWebService.SetManualLoginValidity(int workspaceID, string jurisdiction, string type, string submissionType, bool isValid) { throw NotCalled(); }
        TypeJurSubmissionType[] EFPWebService.GetSubmissionSupportedInfo(string submissionMethod) { throw NotCalled(); }
        decimal EFPWebService.GetConvenienceFee(AccountType accountType, decimal totalDue, int epaymentID) { throw NotCalled(); }
        FilingTrackingInfo[] EFPWebService.GetFilingTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, string jurisdiction, string basetype) { throw NotCalled(); }
        PaymentTrackingInfo[] EFPWebService.GetPaymentTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, string jurisdiction, string basetype) { throw NotCalled(); }
        void EFPWebService.SaveFilingTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, FilingTrackingInfo[] filingTrackingsToSave, bool createIfNotExists) { throw NotCalled(); }
        void EFPWebService.SavePaymentTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, PaymentTrackingInfo[] paymentTrackingsToSave, bool createIfNotExists) { throw NotCalled(); }
        TypeJur[] EFPWebService.GetSupportedTypeJursForPayrollViewerSource(string source) { throw NotCalled(); }
        TypeJurAndMore[] EFPWebService.GetSupportedTypeJursForPayrollViewerSourceNew(string source) { throw NotCalled(); }
        #endregion
    }
}
