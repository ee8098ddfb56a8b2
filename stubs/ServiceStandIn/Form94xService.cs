// Stand-in for the maker's Form 94x service (SOAP), which can't be had. It keeps the uploaded
// filing snapshots (payroll XML of the companies' 941 or 940 data) in form94x/snapshots/, one per
// parent company, their ID, form type (12 = 941, 5 = 940) and reporting date; validates one by
// computing the form's totals for each company and reporting the lines the form needs that are
// missing or negative; answers the 940 credit reduction rates from efp/atlas.xml; and keeps the
// companies' business name control codes in form94x/nccs.xml. A snapshot's return is written as
// XML: a Business element a company (EIN, BusinessName1, BusinessNameControl) and its form's lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using XMLIntegration.Form94xServiceSpace;

namespace ServiceStandIn
{
    [ServiceContract(Name = "Form94xWebServiceSoap", Namespace = StandIn.Form94xNs)]
    public interface IForm94xWebService
    {
        [OperationContract(Action = StandIn.Form94xNs + "GetExistingFilingSnapshotID")]
        [XmlSerializerFormat]
        int GetExistingFilingSnapshotID(string key, int parentCompanyID, string theirID, int formType, DateTime reportingDate);

        [OperationContract(Action = StandIn.Form94xNs + "UploadFilingSnapshotData")]
        [XmlSerializerFormat]
        int UploadFilingSnapshotData(string key, int parentCompanyID, string theirID, int formType, DateTime reportingDate, byte[] data);

        [OperationContract(Action = StandIn.Form94xNs + "ValidateFilingSnapshot")]
        [XmlSerializerFormat]
        ValidationResult ValidateFilingSnapshot(string key, int filingSnapshotID, int parentCompanyID, string theirID, int newFilingID, int formType, DateTime reportingDate);

        [OperationContract(Action = StandIn.Form94xNs + "GetXMLFromFilingSnapshot")]
        [XmlSerializerFormat]
        string GetXMLFromFilingSnapshot(string key, int filingSnapshotID, int parentCompanyID, string theirID, int formType, DateTime reportingDate);

        [OperationContract(Action = StandIn.Form94xNs + "GetReductionRates")]
        [XmlSerializerFormat]
        StateReductionRate[] GetReductionRates(string key, DateTime reportingDate);

        [OperationContract(Action = StandIn.Form94xNs + "GetBusinessNameControlCodesToUpdate")]
        [XmlSerializerFormat]
        UpdatedBusinessNameControlCode[] GetBusinessNameControlCodesToUpdate(string key, int filingSnapshotID, int parentCompanyID, string theirID, int formType, DateTime reportingDate);

        [OperationContract(Action = StandIn.Form94xNs + "UpdateBusinessNameControlCodes")]
        [XmlSerializerFormat]
        void UpdateBusinessNameControlCodes(string key, int filingSnapshotID, int parentCompanyID, string theirID, int formType, DateTime reportingDate, UpdatedBusinessNameControlCode[] codes);
    }

    public partial class StandIn : IForm94xWebService
    {
        public const string Form94xNs = "http://tempuri.org/";

        private static string Form94xFolder
        {
            get { return Path.Combine(Program.DataFolder, "form94x"); }
        }

        private static XElement Snapshots
        {
            get
            {
                string index = Path.Combine(Form94xFolder, "snapshots.xml");
                return File.Exists(index) ? XElement.Load(index) : new XElement("Snapshots");
            }
        }

        private static XElement Snapshot(XElement snapshots, int parentCompanyID, string theirID, int formType, DateTime reportingDate)
        {
            return snapshots.Elements("Snapshot").FirstOrDefault(s => (int)s.Attribute("ParentCompanyID") == parentCompanyID
                && (string)s.Attribute("TheirID") == (theirID ?? "") && (int)s.Attribute("FormType") == formType
                && ((DateTime)s.Attribute("ReportingDate")).Date == reportingDate.Date);
        }

        public int GetExistingFilingSnapshotID(string key, int parentCompanyID, string theirID, int formType, DateTime reportingDate)
        {
            XElement snapshot = Snapshot(Snapshots, parentCompanyID, theirID, formType, reportingDate);
            return snapshot == null ? 0 : (int)snapshot.Attribute("ID");
        }

        /// <summary>
        /// Keeps the data in place of the company's snapshot of the same form and period.
        /// </summary>
        public int UploadFilingSnapshotData(string key, int parentCompanyID, string theirID, int formType, DateTime reportingDate, byte[] data)
        {
            lock (this)
            {
                XElement snapshots = Snapshots;
                XElement snapshot = Snapshot(snapshots, parentCompanyID, theirID, formType, reportingDate);
                if (snapshot == null)
                {
                    snapshot = new XElement("Snapshot", new XAttribute("ID", snapshots.Elements().Count() + 1), new XAttribute("ParentCompanyID", parentCompanyID),
                        new XAttribute("TheirID", theirID ?? ""), new XAttribute("FormType", formType), new XAttribute("ReportingDate", reportingDate.Date));
                    snapshots.Add(snapshot);
                }
                Directory.CreateDirectory(Path.Combine(Form94xFolder, "snapshots"));
                File.WriteAllBytes(Path.Combine(Form94xFolder, "snapshots", (string)snapshot.Attribute("ID") + ".xml"), data);
                snapshots.Save(Path.Combine(Form94xFolder, "snapshots.xml"));
                return (int)snapshot.Attribute("ID");
            }
        }

        private static decimal Amount(XElement record, string line)
        {
            decimal value;
            XElement e = record == null ? null : record.Element(line);
            return e != null && decimal.TryParse((string)e.Attribute("Value"), NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0m;
        }

        /// <summary>
        /// The form's totals for each company of the snapshot ("[CompanyID] line"), and an error for
        /// each line the form needs that is missing or negative; null when there is no snapshot.
        /// </summary>
        public ValidationResult ValidateFilingSnapshot(string key, int filingSnapshotID, int parentCompanyID, string theirID, int newFilingID, int formType, DateTime reportingDate)
        {
            string file = Path.Combine(Form94xFolder, "snapshots", filingSnapshotID + ".xml");
            if (!File.Exists(file))
            {
                return null;
            }
            bool is941 = formType == 12;
            string form = is941 ? "Company941Info" : "Company940Info";
            string[] needed = is941 ? new[] { "Total941Employees", "Total941Wages", "Total941IncomeTaxWithheld", "TaxableSocialSecurityWages", "TaxableMedicareWagesTips" } : new[] { "TotalPayments" };
            List<EFPError> errors = new List<EFPError>();
            List<EFPTotal> totals = new List<EFPTotal>();
            foreach (XElement company in XElement.Load(file).Elements("Company"))
            {
                XElement data = company.Element(form);
                if (data == null)
                {
                    continue;
                }
                string id = (string)company.Attribute("CompanyID");
                string who = (string)company.Elements("CompanyName").Attributes("Value").FirstOrDefault() ?? id;
                Action<string, string> error = (line, message) => errors.Add(new EFPError { CompanyID = id, FriendlyWho = who, DataColumn = line, Message = message, ErrorType = EFPErrorType.Validation, Severity = EFPErrorSeverity.Error });
                foreach (string line in needed.Where(l => data.Element(l) == null))
                {
                    error(line, "The form needs this line, and the data has no value for it.");
                }
                foreach (XElement line in data.Elements().Where(l => Amount(data, l.Name.LocalName) < 0))
                {
                    error(line.Name.LocalName, "The amount can't be negative.");
                }
                Action<string, object> total = (name, value) => totals.Add(new EFPTotal { TotalName = "[" + id + "] " + name, Value = value });
                decimal tax, deposits;
                if (is941)
                {
                    decimal withheld = Amount(data, "Total941IncomeTaxWithheld") + Amount(data, "IncomeTaxWithheldAdjustment");
                    decimal socialSecurity = Math.Round((Amount(data, "TaxableSocialSecurityWages") + Amount(data, "TaxableSocialSecurityTips")) * Amount(data, "SocialSecurityTaxRate"), 2);
                    decimal medicare = Math.Round(Amount(data, "TaxableMedicareWagesTips") * Amount(data, "MedicareTaxRate"), 2)
                        + Math.Round(Amount(data, "AdditionalTaxableMedicareWagesTips") * Amount(data, "AdditionalMedicareTaxRate"), 2);
                    tax = withheld + socialSecurity + medicare + Amount(data, "FractionOfCentsAdjustment") + Amount(data, "OtherAdjustment");
                    deposits = Amount(data, "Total941Deposits");
                    total("Number of Employees", (int)Amount(data, "Total941Employees"));
                    total("Wages, Tips and Compensation", Amount(data, "Total941Wages"));
                    total("Federal Income Tax Withheld", withheld);
                    total("Social Security Tax", socialSecurity);
                    total("Medicare Tax", medicare);
                }
                else
                {
                    decimal taxable = Amount(data, "TotalPayments") - Amount(data, "ExemptPayments") - Amount(data, "PaymentsMoreThan7000");
                    if (taxable < 0)
                    {
                        error("PaymentsMoreThan7000", "The exempt payments and the payments over $7,000 are more than the total payments.");
                    }
                    decimal reduction = data.Elements("Company940StateCreditReduction").Sum(r => Amount(r, "CreditReduction"));
                    tax = Math.Round(Math.Max(taxable, 0) * 0.006m, 2) + reduction;
                    deposits = Amount(data, "Total940Deposits");
                    total("Total Payments to Employees", Amount(data, "TotalPayments"));
                    total("Taxable FUTA Wages", Math.Max(taxable, 0));
                    total("Credit Reduction", reduction);
                }
                total("Total Taxes", tax);
                total("Total Deposits", deposits);
                total(tax >= deposits ? "Balance Due" : "Overpayment", Math.Abs(tax - deposits));
            }
            return new ValidationResult { Errors = errors.ToArray(), Totals = totals.ToArray() };
        }

        /// <summary>
        /// The snapshot's return, a Business element a company with its form's lines; null when
        /// there is no snapshot.
        /// </summary>
        public string GetXMLFromFilingSnapshot(string key, int filingSnapshotID, int parentCompanyID, string theirID, int formType, DateTime reportingDate)
        {
            string file = Path.Combine(Form94xFolder, "snapshots", filingSnapshotID + ".xml");
            if (!File.Exists(file))
            {
                return null;
            }
            string form = formType == 12 ? "941" : "940";
            Dictionary<string, string> codes = GetBusinessNameControlCodesToUpdate(key, filingSnapshotID, parentCompanyID, theirID, formType, reportingDate)
                .ToDictionary(c => c.CompanyID, c => c.BusinessNameControlCode);
            return new XElement("Return", new XAttribute("FormType", form), new XAttribute("ReportingDate", reportingDate.ToString("yyyy-MM-dd")),
                XElement.Load(file).Elements("Company").Where(c => c.Element("Company" + form + "Info") != null).Select(c => new XElement("Business",
                    new XElement("EIN", (string)c.Elements("EIN").Attributes("Value").FirstOrDefault()),
                    new XElement("BusinessName1", (string)c.Elements("CompanyName").Attributes("Value").FirstOrDefault()),
                    string.IsNullOrEmpty(codes[(string)c.Attribute("CompanyID")]) ? null : new XElement("BusinessNameControl", codes[(string)c.Attribute("CompanyID")]),
                    new XElement("IRS" + form, c.Element("Company" + form + "Info").Elements().Where(l => l.Attribute("Value") != null)
                        .Select(l => new XElement(l.Name, (string)l.Attribute("Value"))))))).ToString();
        }

        public StateReductionRate[] GetReductionRates(string key, DateTime reportingDate)
        {
            return Get940StateCreditReductionRates(reportingDate.Year).Select(r => new StateReductionRate { State = r.State, ReductionRate = r.ReductionRate }).ToArray();
        }

        private static XElement Nccs
        {
            get
            {
                string file = Path.Combine(Form94xFolder, "nccs.xml");
                return File.Exists(file) ? XElement.Load(file) : new XElement("NameControlCodes");
            }
        }

        /// <summary>
        /// The companies of the snapshot, each with the name control code kept for it.
        /// </summary>
        public UpdatedBusinessNameControlCode[] GetBusinessNameControlCodesToUpdate(string key, int filingSnapshotID, int parentCompanyID, string theirID, int formType, DateTime reportingDate)
        {
            string file = Path.Combine(Form94xFolder, "snapshots", filingSnapshotID + ".xml");
            XElement nccs = Nccs;
            return !File.Exists(file) ? new UpdatedBusinessNameControlCode[0] : XElement.Load(file).Elements("Company").Select(c => new UpdatedBusinessNameControlCode
            {
                CompanyID = (string)c.Attribute("CompanyID"),
                CompanyName = (string)c.Elements("CompanyName").Attributes("Value").FirstOrDefault(),
                BusinessNameControlCode = nccs.Elements("Code").Where(n => (int)n.Attribute("ParentCompanyID") == parentCompanyID && (string)n.Attribute("CompanyID") == (string)c.Attribute("CompanyID"))
                    .Select(n => (string)n.Attribute("Value")).FirstOrDefault()
            }).ToArray();
        }

        public void UpdateBusinessNameControlCodes(string key, int filingSnapshotID, int parentCompanyID, string theirID, int formType, DateTime reportingDate, UpdatedBusinessNameControlCode[] codes)
        {
            lock (this)
            {
                XElement nccs = Nccs;
                foreach (UpdatedBusinessNameControlCode code in codes ?? new UpdatedBusinessNameControlCode[0])
                {
                    nccs.Elements("Code").Where(n => (int)n.Attribute("ParentCompanyID") == parentCompanyID && (string)n.Attribute("CompanyID") == code.CompanyID).Remove();
                    nccs.Add(new XElement("Code", new XAttribute("ParentCompanyID", parentCompanyID), new XAttribute("CompanyID", code.CompanyID), new XAttribute("Value", code.BusinessNameControlCode ?? "")));
                }
                Directory.CreateDirectory(Form94xFolder);
                nccs.Save(Path.Combine(Form94xFolder, "nccs.xml"));
            }
        }
    }
}
