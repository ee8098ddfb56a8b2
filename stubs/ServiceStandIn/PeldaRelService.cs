// Stand-in for the maker's tax service (SOAP binding PeldaRelSoap), which can't be had. It answers
// the operations that the suite calls from data/peldarel/specs.xml: the specs each company
// (parent company ID) may file, the spec groups that bundle them with their internet and media
// options, and the companies' advanced passwords. SSN verification is a paid service: it is
// refused unless a test's own call sets SSNVerificationPermitted.
using System.Collections.Generic;
using System.IO;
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
                Instructions = (string)option.Attribute("Instructions"),
                AgencyName = (string)option.Attribute("AgencyName"),
                AgencyAddress = (string)option.Attribute("AgencyAddress"),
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
    }
}
