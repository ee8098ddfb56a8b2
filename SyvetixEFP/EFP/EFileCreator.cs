/*
 * Gives spec-driven electronic filing generators their shared base: derived creators implement
 * CreateEFile, and this class adds the members a spec can call, marked with Method, LoopingMethod
 * and TextMethod attributes. Looping members fetch row sets from the inherited dataProvider, each
 * row a dictionary of column name to value, and most are scoped by the CompanyID currently read
 * through GetString. Some of them merge, filter or strip rows before yielding them. Formatting
 * helpers and lazily filled lookup tables turn raw values into filing codes. Running totals live
 * in instance dictionaries, so TotalForValidation must add to them before ValidateTotal or
 * ValidateOverallTotal compares a file total. Mismatches and formatting failures are appended to
 * the inherited Errors list.
 */
using Syvetix.EFPCommon.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml;
using System.Text.RegularExpressions;

namespace Syvetix.EFP
{
    /// <summary>
    /// Every field here belongs to the instance except the static column lists and
    /// ValidCombinedReportingStates, so one creator object holds the file name, format defaults and
    /// totals of one build. Nothing in this class clears the totals, so reusing an instance carries
    /// them into the next file.
    /// </summary>
    public abstract class EFileCreator : XmlExecutor
    {
        public abstract string CreatorType { get; }

        /// <summary>
        /// Each derived creator implements the whole generation here: it takes the spec bytes and
        /// the data provider, returns the generated file bytes and passes a second byte array back
        /// through the ref parameter.
        /// </summary>
        public abstract byte[] CreateEFile(byte[] spec, IDataProvider dataProvider, ref byte[] friendlyEFile, bool validateOnly = false);

        #region Methods

        #region Utility 

        /// <summary>
        /// Uses a strict comparison and stops at the first value that passes. Omitted values
        /// default to 0, so a negative GreaterThan returns true whenever fewer than nine values are
        /// passed: AnyGreaterThan(-1, -5) is true because Value2 is 0. With GreaterThan 0, the
        /// values 0 and 12.50 give true, while all zeros give false.
        /// </summary>
        [ConditionalMethod("Checks if any of the ValueX parameters are greater than the GreaterThan parameter. (Genereally used to check if any wage fields are greater than zero to include the employee)")]
        public bool AnyGreaterThan(decimal GreaterThan, 
                                    decimal Value1, decimal Value2 = 0, decimal Value3 = 0, decimal Value4 = 0, decimal Value5 = 0, decimal Value6 = 0, decimal Value7 = 0, decimal Value8 = 0, decimal Value9 = 0){
            return Value1 > GreaterThan 
                || Value2 > GreaterThan 
                || Value3 > GreaterThan 
                || Value4 > GreaterThan 
                || Value5 > GreaterThan 
                || Value6 > GreaterThan 
                || Value7 > GreaterThan 
                || Value8 > GreaterThan 
                || Value9 > GreaterThan;
        }


        /*
         We used to make the file name static var's in this class, but surpringly static var's appear to be shared across threads (maybe make sense)
         */
        private string fileName = "file.txt";

        #endregion

        #region Formatting Functions


        //defaults to first xml formats had but is overridden per comp
        public XmlExecutor.SsnFormat DefaultSsnFormat { get; set; }

        /// <summary>
        /// Like DefaultSsnFormat, this starts at the enum's zero value until a Set method below or
        /// a derived creator assigns it.
        /// </summary>
        public XmlExecutor.EinFormat DefaultEinFormat { get; set; }

        public XmlExecutor.PhoneFormat DefaultPhoneFormat { get; set; }

        /// <summary>
        /// Goes through the FileName property, so the name is stored as given and the T4A
        /// substitution happens only when FileName is read.
        /// </summary>
        [XmlExecutor.Method("Sets the output File Name for this file.")]
        public void SetFileName(string value)
        {
            FileName = value;
        }

        [XmlExecutor.Method("Sets the Default SSN Format for the file.")]
        public void SetDefaultSsnFormat(XmlExecutor.SsnFormat value)
        {
            DefaultSsnFormat = value;
        }

        [XmlExecutor.Method("Sets the Default EIN Format for the file.")]
        public void SetDefaultEinFormat(XmlExecutor.EinFormat value)
        {
            DefaultEinFormat = value;
        }

        [XmlExecutor.Method("Sets the Default Phone Format for the file.")]
        public void SetDefaultPhoneFormat(XmlExecutor.PhoneFormat value)
        {
            DefaultPhoneFormat = value;
        }

        /// <summary>
        /// Returns a dictionary of all Totals (key is the name, value is the decimal value)
        /// </summary>
        public Dictionary<string, decimal> Totals
        {
            // Builds a fresh copy on every read, so callers cannot change the live totals through
            // it. Per-company keys in validationTotals always begin with a bracket ("[C1] Name" or
            // "[NO COMPANY] Name"), while overallTotals keys are bare enum-derived names. The two
            // Add loops therefore never hit the same key.
            get
            {
                Dictionary<string, decimal> returnDict = new Dictionary<string,decimal>();

                foreach (string key in overallTotals.Keys){
                    returnDict.Add(key, overallTotals[key]);
                }

                foreach (string key1 in validationTotals.Keys){
                    returnDict.Add(key1, validationTotals[key1]);
                }

                return returnDict;
            }
        }

        /// <summary>
        /// Returns a dictionary of all Company Totals, each each company in the return value will only have the totals for that company
        /// To get totals that don't have CompanyID's, you can look in Totals and subtract each set used for this data
        /// </summary>
        public List<EFPTotal> Totals2
        {
            get
            {
                // Lists one EFPTotal per name in overallTotals2, using the value stored under that
                // name in overallTotals. It then lists one EFPTotal per company and name from the
                // nested validationTotals2, passing the company key as a third argument. Those
                // company keys are raw IDs, with an empty string for totals recorded while no
                // company was on the stack.
                List<EFPTotal> returnDict = new List<EFPTotal>();

                foreach (var item in overallTotals2)
                {
                    returnDict.Add(new EFPTotal(item.Key, overallTotals[item.Key]));
                }

                foreach (string item1 in validationTotals2.Keys)
                {
                    foreach (string item2 in validationTotals2[item1].Keys)
                    {
                        returnDict.Add(new EFPTotal(item2, validationTotals2[item1][item2], item1));
                    }
                }

                return returnDict;
            }
        }

        public string FileName
        {
            get{
                // Contains is case-sensitive, so any stored name holding "T4A", such as
                // "T4A_2.txt", reads back as "file.xml". A stored name like "t4a.txt" is returned
                // unchanged.
                if (fileName.Contains("T4A"))
                {
                    return "file.xml";
                }

                return fileName;

            }

            set
            {
                fileName = value;
            }
        }

        [Method("Gets the data (typed) from either our stored variables or from the underlying data stack for the column name defined in the value. If it does not exist at the top of the data stack, it will continue to look into the stack until it finds the data.  If the column exists no where it returns null."), TextMethod]
        public override object Get(string value)
        {
            // Resolves the value through the base lookup first and then applies the extra
            // birth-date check; the value is returned unchanged either way.
            var ret = base.Get(value);

            if (value == "BirthDate")
            {
                // The cast requires the base lookup to yield a DateTime, a nullable DateTime or
                // null for this column; any other boxed type throws InvalidCastException here.
                ValidateBirthDate((DateTime?)ret);
            }

            return ret;
        }

        #region Transmitter Control Code

        [Method("Transmitter Control code for 1099 type filings"), TextMethod, Jurisdiction("US")]
        public string GetTransmitterControlCode(string FilingType)
        {
            // Asks the static web-service client on every call; this class caches nothing.
            return Syvetix.EFP.EFPCommon.EFPWebService.Client.GetTransmitterControlCode(FilingType);
        }

        #endregion



        /// <summary>
        /// Pads a six- or seven-character ID into a 6+1+1+3 layout. For example, "123456" with the
        /// default location gives "123456  000", and "123456A" with "001" gives "123456A 001".
        /// Values of any other length are only trimmed, and the location number is appended as
        /// given, without padding.
        /// </summary>
        [Jurisdiction("US-IN"), Method("Formats the State Suta ID of IN properly (its difficult to do).")]
        public string FormatINSutaID(string value, string LocationNumber = "000")
        {
            //set the default location
            //if no 3 digit location exists then it is reported as 000 (therefore this prevents a parsing error in case the value is null)
            if (string.IsNullOrEmpty(LocationNumber)) LocationNumber = "000";

            // Trim throws on a null value, so callers must pass a string; the null-or-empty guard
            // above only covers LocationNumber.
            value = value.Trim();
            //if the first 6 digits are present with no suffix then add the 2 leading spaces and then the location number
            //000000  001
            if (value.Length == 6)
                value = value + "  " + LocationNumber;
            //if the first 6 digits and one additional character is present then add the 1 leading space and the location number
            //000001 001
            else if (value.Length == 7)
                value = value + " " + LocationNumber;

            // The pattern is not anchored, so it only has to occur somewhere in the value. "12345
            // 001" (five digits) is left as it is by the length rules, fails the pattern and logs
            // a production error, yet the value is still returned.
            if (!Regex.IsMatch(value, @"\d{6}([a-zA-Z]|\s)\s\d{3}"))
            {
                Errors.Add(new EFPError(string.Format("Failed attempting to format the IN Suta ID {0}.  The format must be 6 digits (000000), 6 digits and a letter (000000A), or 6 digits then a letter or space then another space then three more digits.", value), type: EFPErrorType.ProductionError, companyID: GetString("CompanyID"), companyName: GetFriendlyCompanyName(), fieldName: "StateSutaID"));
            }

            return value;
        }

        /// <summary>
        /// Produces at most four characters. The name is upper-cased, question marks and non-ASCII
        /// characters are stripped by the inherited helpers, and each listed punctuation mark is
        /// removed before TINType picks the shortening rule. Spaces, ampersands and hyphens are not
        /// in the list and survive this step. Null becomes an empty string and yields an empty
        /// result.
        /// </summary>
        [Method("Formats the VendorName into a valid VendorNameControl"), Jurisdiction("US")]
        public string FormatVendorNameControl(string TINType, string value)
        {
            value = value ?? string.Empty;
            value = value.ToUpper();
            value = StripCharacters("?", RemoveNonASCII(value));

            List<string> invalidChars = new List<string>(){
                "<", ">", ";", ":", "\"", "'", ",", ".", "+", "~",
                "!", "@", "#", "$", "%", "^", "*", "(", ")", "+",
                "=", "_", "[", "]", "{", "}", "/", "?", "`"
            };

            foreach (string character in invalidChars)
            {
                value = value.Replace(character, string.Empty);
            }

            // For "SSN" the cleaned text is reshaped by the inherited FormatName with
            // NameFormat.TwoNames before the first four characters are taken. Every other TINType
            // value, including null, takes the business-name branch.
            if (TINType == "SSN")
            {
                value.Replace(" ", string.Empty);
                value.Replace("&", string.Empty);
                value.Replace("-", string.Empty);
                value = FormatName(value, NameFormat.TwoNames);
                return value.Substring(0, value.Length < 4 ? value.Length : 4);
            }
            else
            {
                // A leading "THE " is kept when the name has exactly two words, so "THE BAKERY"
                // yields "THE ". With one word, or three or more, every "THE" substring is removed
                // before truncation.
                if (value.StartsWith("THE "))
                {
                    var valueSplitInt = value.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    if (valueSplitInt.Count() != 2)
                    {
                        value = value.Replace("THE", "");
                    }
                }
                // Names shorter than four characters are returned whole, so Substring never runs
                // past the end.
                return value.Substring(0, value.Length < 4 ? value.Length : 4);
            }
        }

        /// <summary>
        /// Starts empty so the StateFipsCodes getter fills it on first read. Because the field is
        /// protected, a derived creator may preload or replace it, and a non-empty table it
        /// supplies is returned as is.
        /// </summary>
        protected Dictionary<string, int> _stateFipsCodes = new Dictionary<string, int>();
        protected Dictionary<string, int> StateFipsCodes
        {
            get
            {
                // Refills when the table is null or empty, so nulling or clearing _stateFipsCodes
                // restores the built-in entries on the next read. Keys are upper-case
                // abbreviations compared with the default case-sensitive comparer.
                if (_stateFipsCodes == null || _stateFipsCodes.Count == 0)
                {
                    _stateFipsCodes = new Dictionary<string,int>();

                    _stateFipsCodes.Add("AL", 1);
                    _stateFipsCodes.Add("AK", 2);
                    _stateFipsCodes.Add("AZ", 4);
                    _stateFipsCodes.Add("AR", 5);
                    _stateFipsCodes.Add("CA", 6);
                    _stateFipsCodes.Add("CO", 8);
                    _stateFipsCodes.Add("CT", 9);
                    _stateFipsCodes.Add("DE", 10);
                    _stateFipsCodes.Add("DC", 11);
                    _stateFipsCodes.Add("FL", 12);
                    _stateFipsCodes.Add("GA", 13);
                    _stateFipsCodes.Add("HI", 15);
                    _stateFipsCodes.Add("ID", 16);
                    _stateFipsCodes.Add("IL", 17);
                    _stateFipsCodes.Add("IN", 18);
                    _stateFipsCodes.Add("IA", 19);
                    _stateFipsCodes.Add("KS", 20);
                    _stateFipsCodes.Add("KY", 21);
                    _stateFipsCodes.Add("LA", 22);
                    _stateFipsCodes.Add("ME", 23);
                    _stateFipsCodes.Add("MD", 24);
                    _stateFipsCodes.Add("MA", 25);
                    _stateFipsCodes.Add("MI", 26);
                    _stateFipsCodes.Add("MN", 27);
                    _stateFipsCodes.Add("MS", 28);
                    _stateFipsCodes.Add("MO", 29);
                    _stateFipsCodes.Add("MT", 30);
                    _stateFipsCodes.Add("NE", 31);
                    _stateFipsCodes.Add("NV", 32);
                    _stateFipsCodes.Add("NH", 33);
                    _stateFipsCodes.Add("NJ", 34);
                    _stateFipsCodes.Add("NM", 35);
                    _stateFipsCodes.Add("NY", 36);
                    _stateFipsCodes.Add("NC", 37);
                    _stateFipsCodes.Add("ND", 38);
                    _stateFipsCodes.Add("OH", 39);
                    _stateFipsCodes.Add("OK", 40);
                    _stateFipsCodes.Add("OR", 41);
                    _stateFipsCodes.Add("PA", 42);
                    _stateFipsCodes.Add("RI", 44);
                    _stateFipsCodes.Add("SC", 45);
                    _stateFipsCodes.Add("SD", 46);
                    _stateFipsCodes.Add("TN", 47);
                    _stateFipsCodes.Add("TX", 48);
                    _stateFipsCodes.Add("UT", 49);
                    _stateFipsCodes.Add("VT", 50);
                    _stateFipsCodes.Add("VA", 51);
                    _stateFipsCodes.Add("WA", 53);
                    _stateFipsCodes.Add("WV", 54);
                    _stateFipsCodes.Add("WI", 55);
                    _stateFipsCodes.Add("WY", 56);
                    _stateFipsCodes.Add("AS", 60);
                    _stateFipsCodes.Add("GU", 66);
                    _stateFipsCodes.Add("MP", 69);
                    _stateFipsCodes.Add("PR", 72);
                    _stateFipsCodes.Add("VI", 78);
                }

                return _stateFipsCodes;
            }
        }

        /// <summary>
        /// Returns 0 for null, empty, lower-case or unknown abbreviations instead of throwing, so
        /// "CA" gives 6 while "ca" gives 0.
        /// </summary>
        [Method("Gets the two digit numerical state code for a 2 character US State Postal Code")]
        public int GetStateFipsCode(string value)
        {
            var key = value ?? string.Empty;
            if(StateFipsCodes.ContainsKey(key))
            {
                return StateFipsCodes[key];
            }
            return 0;
        }

        //In the 2010 specs, they ask for the state FIPS code that was valid in 2010 for the correct states.
        //we already have a dictionary that maps state postal codes to their codes, including California (06) and Virgina (51), but they have extended support to
        //Alaska (2) and Hawai (15). Therefore I will create a new method to call for now.
        [Method("Gets the two digit numerical state code for a 2 character US State Postal Code")]
        public string GetStateFipsCodesFor1099CombinedReporting(string value)
        {
            // Reads the static ValidCombinedReportingStates table rather than StateFipsCodes. It
            // answers only for the states listed there and returns zero-padded two-character
            // strings, such as "06" for "CA".
            var key = value ?? string.Empty;
            if(ValidCombinedReportingStates.ContainsKey(key))
            {
                return ValidCombinedReportingStates[key];
            }
            // Unknown or null keys yield two spaces, which keeps the result two characters wide.
            return "  ";
        } 

        /// <summary>
        /// Instance-level table filled lazily by the getter below. Keys are full jurisdiction
        /// strings, not bare county names, so lookups must use the exact "US-IN-...County" spelling
        /// and case.
        /// </summary>
        Dictionary<string, string> _inCountyCodeMapping;
        Dictionary<string, string> INCountyCodeMapping
        {
            get
            {
                // Rebuilt whenever the table is null or empty. The two spellings
                // "US-IN-HendricksCounty" and "US-IN-HendrickCounty" map to the same code, and
                // "US-IN-St.JosephCounty" keeps its period, so callers must match these strings
                // exactly.
                if (_inCountyCodeMapping == null || _inCountyCodeMapping.Count < 1) 
                {
                    //This mapping data was given to us from somewhere, counties JURISDICTION has been modified to match our proper jurisdiction, but
                    //easier to break this do 1 per line while testing (plus we changed case cause i cant type so easily using QUOTES, sorry :) )  The mapping is the same
                    _inCountyCodeMapping = new Dictionary<string, string>(){
                    {"US-IN-AdamsCounty", "01"},
                    {"US-IN-AllenCounty", "02"},
                    {"US-IN-BartholomewCounty", "03"},
                    {"US-IN-BentonCounty", "04"},
                    {"US-IN-BlackfordCounty", "05"},
                    {"US-IN-BooneCounty", "06"},
                    {"US-IN-BrownCounty", "07"},
                    {"US-IN-CarrollCounty", "08"},
                    {"US-IN-CassCounty", "09"},
                    {"US-IN-ClarkCounty", "10"},
                    {"US-IN-ClayCounty", "11"},
                    {"US-IN-ClintonCounty", "12"},
                    {"US-IN-CrawfordCounty", "13"},
                    {"US-IN-DaviessCounty", "14"},
                    {"US-IN-DearbornCounty", "15"},
                    {"US-IN-DecaturCounty", "16"},
                    {"US-IN-DekalbCounty", "17"},
                    {"US-IN-DelawareCounty", "18"},
                    {"US-IN-DuboisCounty", "19"},
                    {"US-IN-ElkhartCounty", "20"},
                    {"US-IN-FayetteCounty", "21"},
                    {"US-IN-FloydCounty", "22"},
                    {"US-IN-FountainCounty", "23"},
                    {"US-IN-FranklinCounty", "24"},
                    {"US-IN-FultonCounty", "25"},
                    {"US-IN-GibsonCounty", "26"},
                    {"US-IN-GrantCounty", "27"},
                    {"US-IN-GreeneCounty", "28"},
                    {"US-IN-HamiltonCounty", "29"},
                    {"US-IN-HancockCounty", "30"},
                    {"US-IN-HarrisonCounty", "31"},
                    {"US-IN-HendricksCounty", "32"},
                    {"US-IN-HendrickCounty", "32"},
                    {"US-IN-HenryCounty", "33"},
                    {"US-IN-HowardCounty", "34"},
                    {"US-IN-HuntingtonCounty", "35"},
                    {"US-IN-JacksonCounty", "36"},
                    {"US-IN-JasperCounty", "37"},
                    {"US-IN-JayCounty", "38"},
                    {"US-IN-JeffersonCounty", "39"},
                    {"US-IN-JenningsCounty", "40"},
                    {"US-IN-JohnsonCounty", "41"},
                    {"US-IN-KnoxCounty", "42"},
                    {"US-IN-KosciuskoCounty", "43"},
                    {"US-IN-LaGrangeCounty", "44"},
                    {"US-IN-LakeCounty", "45"},
                    {"US-IN-LaPorteCounty", "46"},
                    {"US-IN-LawrenceCounty", "47"},
                    {"US-IN-MadisonCounty", "48"},
                    {"US-IN-MarionCounty", "49"},
                    {"US-IN-MarshallCounty", "50"},
                    {"US-IN-MartinCounty", "51"},
                    {"US-IN-MiamiCounty", "52"},
                    {"US-IN-MonroeCounty", "53"},
                    {"US-IN-MontgomeryCounty", "54"},
                    {"US-IN-MorganCounty", "55"},
                    {"US-IN-NewtonCounty", "56"},
                    {"US-IN-NobleCounty", "57"},
                    {"US-IN-OhioCounty", "58"},
                    {"US-IN-OrangeCounty", "59"},
                    {"US-IN-OwenCounty", "60"},
                    {"US-IN-ParkeCounty", "61"},
                    {"US-IN-PerryCounty", "62"},
                    {"US-IN-PikeCounty", "63"},
                    {"US-IN-PorterCounty", "64"},
                    {"US-IN-PoseyCounty", "65"},
                    {"US-IN-PulaskiCounty", "66"},
                    {"US-IN-PutnamCounty", "67"},
                    {"US-IN-RandolphCounty", "68"},
                    {"US-IN-RipleyCounty", "69"},
                    {"US-IN-RushCounty", "70"},
                    {"US-IN-St.JosephCounty", "71"},
                    {"US-IN-ScottCounty", "72"},
                    {"US-IN-ShelbyCounty", "73"},
                    {"US-IN-SpencerCounty", "74"},
                    {"US-IN-StarkeCounty", "75"},
                    {"US-IN-SteubenCounty", "76"},
                    {"US-IN-SullivanCounty", "77"},
                    {"US-IN-SwitzerlandCounty", "78"},
                    {"US-IN-TippecanoeCounty", "79"},
                    {"US-IN-TiptonCounty", "80"},
                    {"US-IN-UnionCounty", "81"},
                    {"US-IN-VanderburghCounty", "82"},
                    {"US-IN-VermillionCounty", "83"},
                    {"US-IN-VigoCounty", "84"},
                    {"US-IN-WabashCounty", "85"},
                    {"US-IN-WarrenCounty", "86"},
                    {"US-IN-WarrickCounty", "87"},
                    {"US-IN-WashingtonCounty", "88"},
                    {"US-IN-WayneCounty", "89"},
                    {"US-IN-WellsCounty", "90"},
                    {"US-IN-WhiteCounty", "91"},
                    {"US-IN-WhitleyCounty", "92"}
                                            };
                }

                return _inCountyCodeMapping;
            }
        }

        /// <summary>
        /// Null is looked up as an empty string, which is never a key, so it gets the same blank
        /// result as an unknown jurisdiction. A match such as "US-IN-AllenCounty" returns "02".
        /// </summary>
        [Method("Converts the county jurisdiction text to a valid IN county code per the IN W2 spec")]
        public string ConvertINCountyJurisdictionToCountyCode(string value)
        {
            //by update 10/04 if the value isn't mappable, return blank so maybe we can figure out a better fallback mechanism
            if (INCountyCodeMapping.Keys.Contains(value ?? ""))
            {
                return INCountyCodeMapping[value ?? ""];
            }

            return "";
        }

        /// <summary>
        /// Strips trailing suffix words repeatedly until a full pass removes nothing. Each suffix
        /// must be preceded by a space, so a bare "Jr" or "SmithJr" is left alone. Only the listed
        /// casings match, so "jR" stays too.
        /// </summary>
        [Method("Removes the following suffix values (PR, MD, III, JR, SR, DVM, LPN) from the end of the string (likely a Last Name).")]
        public string RemoveNameSuffix(string value)
        {
            // Null is returned as is. An empty string passes through the loop unchanged.
            if (value == null)
            {
                return value;
            }

            List<string> suffix = new List<string>(){ "PR", "Pr", "pr", "MD", "Md", "md", "III", "iii", "JR", "Jr", "jr", "JR.", "Jr.", "jr.", "SR", "Sr", "sr", "SR.", "Sr.", "sr.", "DVM", "Dvm", "dvm", "LPN", "Lpn", "lpn" };

            // Trailing whitespace is trimmed first, so "Smith Jr " still ends with " Jr".
            value = value.TrimEnd();
            bool trimming = true;
            while (trimming)
            {
                trimming = false;
                foreach (var ending in suffix)
                {
                    // Cutting ending.Length characters leaves the separating space, which TrimEnd
                    // then removes. Example: "Smith Jr. III" loses "III" and becomes "Smith Jr.";
                    // later in the same pass "Jr." matches, giving "Smith"; the next pass finds
                    // nothing and the loop stops.
                    if (value.EndsWith(" " + ending))
                    {
                        value = value.Substring(0, value.Length - ending.Length).TrimEnd();
                        trimming = true;
                    }
                }
            }

            return value;
        }

        #endregion

        #region Looping

        /// <summary>
        /// Submitter rows need no current company. Most members below instead pass the CompanyID
        /// found on the data stack when they run.
        /// </summary>
        [LoopingMethod("Retrieves only the submitter company data provider for placement on the stack.")]
        public IEnumerable<Dictionary<string, object>> ForEachSubmitter()
        {
            return dataProvider.Submitter;
        }

        [LoopingMethod("Retrieves only the submitter company data provider for placement on the stack along with the associated state information for the state specified.", LoopingMethod.AvailableFieldType.StateSubmitter)]
        public IEnumerable<Dictionary<string, object>> ForEachStateSubmitter(string State)
        {
            return dataProvider.SubmitterForState(State);
        }

        [LoopingMethod("Retrieves only the submitter company data provider for placement on the stack along with the associated canadian information.", LoopingMethod.AvailableFieldType.CanadaSubmitter)]
        public IEnumerable<Dictionary<string, object>> ForEachCanadaSubmitter()
        {
            return dataProvider.SubmitterForCanada;
        }

        [LoopingMethod("Retrieves only the submitter company data provider for placement on the stack along with the associated state and local information for the state and locality specified.", LoopingMethod.AvailableFieldType.LocalSubmitter)]
        public IEnumerable<Dictionary<string, object>> ForEachLocalSubmitter(string State, string LocalCode)
        {
            return dataProvider.SubmitterForLocal(State, LocalCode);
        }

        [LoopingMethod("Retrieves all of the companies in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Company)]
        public IEnumerable<Dictionary<string, object>> ForEachCompany()
        {
            return dataProvider.Companies;
        }

        [LoopingMethod("Retrieves all of the canadian companies in the data provider for placement on the stack.",
            LoopingMethod.AvailableFieldType.CanadaCompany)]
        public IEnumerable<Dictionary<string, object>> ForEachCanadaCompany()
        {
            return dataProvider.CompaniesForCanada;
        }

        /// <summary>
        /// Filters lazily: a company row is yielded whenever it has a Total941Wages key at all,
        /// even with a null or zero value.
        /// </summary>
        [LoopingMethod("Retrieves all of the companies with 941 data in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Company)]
        public IEnumerable<Dictionary<string, object>> ForEach941Company()
        {
            foreach (var company in dataProvider.Companies)
            {
                if (company.ContainsKey("Total941Wages"))
                {
                    yield return company;
                }
            }
        }

        /// <summary>
        /// Applies the same key-presence filter as ForEach941Company, using TotalPayments.
        /// </summary>
        [LoopingMethod("Retrieves all of the companies with 940 data in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Company)]
        public IEnumerable<Dictionary<string, object>> ForEach940Company()
        {
            foreach (var company in dataProvider.Companies)
            {
                if (company.ContainsKey("TotalPayments"))
                {
                    yield return company;
                }
            }
        }

        /// <summary>
        /// Passes whatever CompanyID the stack currently holds, which may be null when no company
        /// row is in scope; how that is treated is up to the provider. The same holds for the
        /// employee, vendor, form and worksite loops below.
        /// </summary>
        [LoopingMethod("Retrieves all of the 940 state credit reduction information for the current company for placement on the stack.", LoopingMethod.AvailableFieldType.Company940StateCreditReductions)]
        public IEnumerable<Dictionary<string, object>> ForEach940StateCreditReduction()
        {
            return dataProvider.Company940StateCreditReductions(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the 940 schedule R information for the current company for placement on the stack.", LoopingMethod.AvailableFieldType.Company940ScheduleRs)]
        public IEnumerable<Dictionary<string, object>> ForEach940ScheduleR()
        {
            return dataProvider.Company940ScheduleRs(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the companies in the data provider for placement on the stack along with the associated state information for the state specified.", LoopingMethod.AvailableFieldType.StateCompany)]
        public IEnumerable<Dictionary<string, object>> ForEachStateCompany(string State)
        {
            return dataProvider.CompaniesForState(State);
        }

        [LoopingMethod("Retrieves all of the companies in the data provider for placement on the stack along with the associated state and local information for the state and local code specified.", LoopingMethod.AvailableFieldType.LocalCompany)]
        public IEnumerable<Dictionary<string, object>> ForEachLocalCompany(string State, string LocalCode)
        {
            return dataProvider.CompaniesForLocal(State, LocalCode);
        }

        [LoopingMethod("Retrieves all of the employees in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Employee)]
        public IEnumerable<Dictionary<string, object>> ForEachEmployee()
        {
            return dataProvider.Employees(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the employees with federal info in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Employee)]
        public IEnumerable<Dictionary<string, object>> ForEachFederalEmployee()
        {
            return dataProvider.FederalEmployees(GetString("CompanyID"));
        }

        /// <summary>
        /// Because this method is an iterator, both the CompanyID read and the provider call happen
        /// when enumeration starts, not when the method is called. A null or empty WorksiteID keeps
        /// every row. Otherwise a row passes only if its WorksiteID value, converted with ToString,
        /// equals the argument exactly, so rows without that column or with a null value are
        /// dropped.
        /// </summary>
        [LoopingMethod("Retrieves all of the employees with state info in the state specified in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.StatEmployee)]
        public IEnumerable<Dictionary<string, object>> ForEachStateEmployee(string State, string WorksiteID = null)
        {
            var resultEnumerator = dataProvider.EmployeesForState(GetString("CompanyID"), State);

            foreach (var result in resultEnumerator)
            {
                if (string.IsNullOrEmpty(WorksiteID) ||
                    (result.ContainsKey("WorksiteID") && 
                    result["WorksiteID"] != null && 
                    result["WorksiteID"].ToString() == WorksiteID))
                {
                    yield return result;
                }
            }
        }

        [LoopingMethod("Retrieves data for each state that an employee has info for in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.StatEmployee)]
        public IEnumerable<Dictionary<string, object>> ForEachStateForEmployee(string State)
        {
            // Needs both a company and an employee on the stack, because it reads CompanyID and
            // EmployeeID and asks for that one employee's rows in the given State.
            return dataProvider.EmployeeForState(GetString("CompanyID"), GetString("EmployeeID"), State);
        }

        /// <summary>
        /// Applies the same worksite rule as ForEachStateEmployee to the provider's local rows.
        /// </summary>
        [LoopingMethod("Retrieves all of the employees with state and local info in the state and local reporting jurisdiction specified in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.LocalEmployee)]
        public IEnumerable<Dictionary<string, object>> ForEachLocalEmployee(string State, string LocalCode, string MunicipalityCode, string WorksiteID = null)
        {
            var resultEnumerator = dataProvider.EmployeesForLocal(GetString("CompanyID"), State, LocalCode, MunicipalityCode);

            foreach (var result in resultEnumerator)
            {
                if (string.IsNullOrEmpty(WorksiteID) ||
                    (result.ContainsKey("WorksiteID") &&
                    result["WorksiteID"] != null &&
                    result["WorksiteID"].ToString() == WorksiteID))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Adds TaxType to the provider query; worksite filtering matches ForEachLocalEmployee.
        /// </summary>
        [LoopingMethod("Retrieves all of the employees with state and local other info in the state and local reporting jurisdiction specified in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.NumericEmployee)]
        public IEnumerable<Dictionary<string, object>> ForEachLocalOtherEmployee(string State, string LocalCode, string MunicipalityCode, string TaxType, string WorksiteID = null)
        {
            var resultEnumerator = dataProvider.EmployeesForLocalOther(GetString("CompanyID"), State, LocalCode, MunicipalityCode, TaxType);

            foreach (var result in resultEnumerator)
            {
                if (string.IsNullOrEmpty(WorksiteID) ||
                    (result.ContainsKey("WorksiteID") &&
                    result["WorksiteID"] != null &&
                    result["WorksiteID"].ToString() == WorksiteID))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Reads PA local rows and drops any row whose LocalCode is missing, null or listed in
        /// PaAct32ExemptLocals, then applies the worksite filter. Unlike the state loops, only a
        /// null WorksiteID turns that filter off. An empty string keeps just the rows whose
        /// WorksiteID converts to an empty string.
        /// </summary>
        [LoopingMethod("Retrieves all of the employees with state and local info in PA (except Philadelphia because it is exempt from Act 32) in the data provider for placement on the stack (should be used for monthly combined PA Act 32 reports).", LoopingMethod.AvailableFieldType.LocalEmployee)]
        public IEnumerable<Dictionary<string, object>> ForEachLocalCombinedPaAct32Employee(string LocalCode, string MunicipalityCode, string WorksiteID = null)
        {
            var resultEnumerator = dataProvider.EmployeesForLocal(GetString("CompanyID"),"PA", LocalCode, MunicipalityCode);

            foreach (var result in resultEnumerator)
            {
                if (result.ContainsKey("LocalCode") && result["LocalCode"] != null)
                {
                    string localityCode = result["LocalCode"].ToString();
                    //the exempt locals are philadelphia county, philadelphia city, philadelphia city school 
                    if (!PaAct32ExemptLocals.Contains(localityCode))
                    {
                        if (WorksiteID == null ||
                        (result.ContainsKey("WorksiteID") &&
                        result["WorksiteID"] != null &&
                        result["WorksiteID"].ToString() == WorksiteID))
                        {
                            yield return result;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Mirrors ForEachLocalCombinedPaAct32Employee over the local-other rows, with the same
        /// exemption and worksite rules.
        /// </summary>
        [LoopingMethod("Retrieves all of the employees with state and local other info in PA (except Philadelphia because it is exempt from Act 32) in the data provider for placement on the stack (should be used for monthly combined PA Act 32 reports).", LoopingMethod.AvailableFieldType.NumericEmployee)]
        public IEnumerable<Dictionary<string, object>> ForEachLocalOtherCombinedPaAct32Employee(string LocalCode, string MunicipalityCode, string TaxType, string WorksiteID = null)
        {
            var resultEnumerator = dataProvider.EmployeesForLocalOther(GetString("CompanyID"), "PA", LocalCode, MunicipalityCode, TaxType);

            foreach (var result in resultEnumerator)
            {
                if (result.ContainsKey("LocalCode") && result["LocalCode"] != null)
                {
                    string localityCode = result["LocalCode"].ToString();
                    if (!PaAct32ExemptLocals.Contains(localityCode))
                    {
                        if (WorksiteID == null ||
                        (result.ContainsKey("WorksiteID") &&
                        result["WorksiteID"] != null &&
                        result["WorksiteID"].ToString() == WorksiteID))
                        {
                            yield return result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collapses NY local rows into one row per CompanyID, EmployeeID and State.
        /// AnnualLocalTaxWithheld and QuarterlyLocalTaxWithheld are summed across all rows that
        /// share that key. Example: two rows for one employee with quarterly amounts 10 and 15 come
        /// out as a single row holding 25, and its other columns come from the first row seen.
        /// </summary>
        [LoopingMethod("Retrieves data for each NY Unemployment-Withholding filing.  This is special because itneeds to accomodate Locals in NY but only return on record the state with the sum of the local columnsin that single record.", LoopingMethod.AvailableFieldType.StatEmployee)]
        public IEnumerable<Dictionary<string, object>> ForEachSpecialForNyUnemploymentWithholding()
        {
            //we compile the NY local records by primary key (CompanyID, EmployeeID, State),
            //summing the local columns of records that share a key into a single record

            Dictionary<CompanyEmployeeStateKey, Dictionary<string, object>> returnEmployees = new Dictionary<CompanyEmployeeStateKey, Dictionary<string, object>>();

            #region local records

            List<string> columnsToCount = new List<string>();
            columnsToCount.Add("AnnualLocalTaxWithheld");
            columnsToCount.Add("QuarterlyLocalTaxWithheld");

            // Passes null for the local and municipality codes, so whatever the provider returns
            // for those arguments decides which NY rows get merged.
            foreach (var employee in dataProvider.EmployeesForLocal(GetString("CompanyID"), "NY", null, null))
            {
                var stateKey = new CompanyEmployeeStateKey();
                // These casts require string or null values. A missing column throws
                // KeyNotFoundException, so every provider row must carry all three keys.
                stateKey.CompanyID = (string)employee["CompanyID"];
                stateKey.EmployeeID = (string)employee["EmployeeID"];
                stateKey.State = (string)employee["State"];

                // CompanyEmployeeStateKey compares by value, so a new key object with the same
                // three fields finds the existing entry.
                if (returnEmployees.ContainsKey(stateKey))
                {
                    var returnEmployee = returnEmployees[stateKey];

                    foreach (var columnName in columnsToCount)
                    {
                        // When the kept row lacks a column, the later row's value is copied in as
                        // is. When both rows have it, the two values are added.
                        if (!returnEmployee.ContainsKey(columnName))
                        {
                            if (employee.ContainsKey(columnName))
                            {
                                returnEmployee.Add(columnName, employee[columnName]);
                            }
                        }
                        else
                        {
                            if (employee.ContainsKey(columnName))
                            {
                                // Both casts need boxed decimal values. An int or double in either
                                // row makes the unboxing throw InvalidCastException.
                                var retValue = (decimal)returnEmployee[columnName];
                                var addValue = (decimal)employee[columnName];

                                returnEmployee[columnName] = retValue + addValue;
                            }
                        }
                    }
                }
                else
                { 
                    // The first row object for each key is stored itself, so the sums above are
                    // written into that same dictionary object.
                    returnEmployees.Add(stateKey, employee);
                }
            }

            #endregion

            // Rows are yielded only after every local row has been read, because the whole input
            // is merged first.
            foreach (var employee in returnEmployees.Values)
            {
                yield return employee;
            }
        }

        /// <summary>
        /// Static list shared by all instances. ForEachSpecialStateAnnualWithholdingWithLocalInfo
        /// removes these columns from extra local rows, so federal amounts stay only on each
        /// employee's first row.
        /// </summary>
        protected static List<string> FederalWageColumns = new List<string>(){
            "FederalWages", "FederalTaxWithheld", "SocialSecurityWages", "SocialSecurityTaxWithheld", "MedicareWages", "MedicareTaxWithheld",
            "SocialSecurityTips", "AllocatedTips", "DependentCareBenefits", "NonQualifiedPlan457", "NonQualifiedPlanNot457",
            "StatutoryEmployeeIndicator", "RetirementPlanIndicator", "ThirdPartySickPayIndicator",
            "Box12A", "Box12B", "Box12C", "Box12D", "Box12E", "Box12F", "Box12G", "Box12H", "Box12J", "Box12K", "Box12L", "Box12M",
            "Box12N", "Box12P", "Box12Q", "Box12R", "Box12S", "Box12T", "Box12V", "Box12Y", "Box12Z", "Box12AA", "Box12BB", "Box12CC",
            "Box12DD", "Box12W"
        };

        /// <summary>
        /// Also removed from extra local rows. It overlaps FederalWageColumns (AllocatedTips and
        /// several Box12 codes), which does no harm because each Remove is guarded by ContainsKey.
        /// </summary>
        protected static List<string> OptionalFederalEFW2Fields = new List<string>(){
            "AllocatedTips", "Box12A", "Box12B", "Box12R", "Box12S", "Box12T", "Box12M", "Box12N", "Box12Z", "Box12CC", "Box12EE",
            "PuertoRicoWages", "PuertoRicoCommissions", "PuertoRicoAllowances", "PuertoRicoTips", "PuertoRicoTaxWithheld",
            "RetirementFundAnnualContributions", "VIGuamOtherWages", "VIGuamOtherTaxWithheld"
        };

        /// <summary>
        /// Builds a list of rows per EmployeeID. The first row is the state row, or the first local
        /// row when there is no state row, with the first local row's extra columns merged in. Any
        /// further local rows follow, stripped of federal and annual state amounts. Example: a
        /// state row plus locals A and B gives row 1, the state row with A's columns added, and row
        /// 2, B without the wage totals.
        /// </summary>
        [LoopingMethod("Retrieves data for each employee for an Annual State Withholding filing that includes local rows.  This is special because it needs to accomodate multiple locals in the state, as well as locals the state when there is no state withholding information (due to reciprocity.", LoopingMethod.AvailableFieldType.LocalEmployee)]
        public IEnumerable<Dictionary<string, object>> ForEachSpecialStateAnnualWithholdingWithLocalInfo(string State, string LocalCode = null)
        {
            var returnEmployees = new Dictionary<string, List<Dictionary<string, object>>>();

            //first part of this methd just adds all the state records
            foreach (var employee in dataProvider.EmployeesForState(GetString("CompanyID"), State))
            {
                // Keys on EmployeeID alone within the current company. Add throws
                // ArgumentException if the provider returns two state rows for the same employee.
                var id = (string)employee["EmployeeID"];
                // WriteRW is added to the provider's row object itself. Add throws if that row
                // already has a WriteRW key.
                employee.Add("WriteRW", true);
                returnEmployees.Add(id, new List<Dictionary<string, object>>(){ employee });
            }

            //second part of this method ads all the local records
            foreach (var employee in dataProvider.EmployeesForLocal(GetString("CompanyID"), State, LocalCode, null))
            {

                var id = (string)employee["EmployeeID"];

                // An employee with local data but no state row gets a row of their own, flagged as
                // both WriteRW and HasLocal.
                if (!returnEmployees.ContainsKey(id))
                {
                    employee.Add("WriteRW", true);
                    employee["HasLocal"] = true;
                    returnEmployees.Add(id, new List<Dictionary<string, object>>(){ employee });
                }
                else
                {
                    // Merging happens only while the list holds a single row that is not yet
                    // marked HasLocal, that is, a state row that has not absorbed a local row yet.
                    if (returnEmployees[id].Count == 1)
                    {
                        if (!returnEmployees[id][0].ContainsKey("HasLocal") || !(bool)returnEmployees[id][0]["HasLocal"])
                        {
                            // HasLocal is set on the local row before the copy loop, so it is
                            // carried over to the state row and blocks a second merge. Only keys
                            // the state row lacks are copied, so state values win on shared
                            // columns.
                            employee["HasLocal"] = true;
                            foreach (var key in employee.Keys)
                            {
                                if (!returnEmployees[id][0].ContainsKey(key))
                                {
                                    returnEmployees[id][0].Add(key, employee[key]);
                                }
                            }
                            // Skips the stripping below, because the merged local row is not added
                            // as a row of its own.
                            continue;
                        }
                    }

                    // Later local rows keep their local columns but lose federal and annual state
                    // amounts, so summing a column over all rows counts those amounts once per
                    // employee.
                    foreach (var col in FederalWageColumns)
                    {
                        if (employee.ContainsKey(col))
                        {
                            employee.Remove(col);
                        }
                    }

                    foreach (var col in OptionalFederalEFW2Fields)
                    {
                        if (employee.ContainsKey(col))
                        {
                            employee.Remove(col);
                        }
                    }

                    if (employee.ContainsKey("AnnualStateWages"))
                    {
                        employee.Remove("AnnualStateWages");
                    }

                    if (employee.ContainsKey("AnnualStateTaxWithheld"))
                    {
                        employee.Remove("AnnualStateTaxWithheld");
                    }

                    // These extra rows get HasLocal but not WriteRW.
                    employee["HasLocal"] = true;
                    returnEmployees[id].Add(employee);
                }
            }

            foreach (var rows in returnEmployees.Values)
            {
                foreach (var returnRow in rows)
                {
                    // With no LocalCode every row is yielded. With a LocalCode only HasLocal rows
                    // are yielded, so an employee with only a state row is left out.
                    if (string.IsNullOrEmpty(LocalCode) || (returnRow.ContainsKey("HasLocal") && (bool)returnRow["HasLocal"]))
                    {
                        yield return returnRow;
                    }
                }
             }
            
        }

        [LoopingMethod("Retrieves data for each local that an employee has info for in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.LocalEmployee)]
        public IEnumerable<Dictionary<string, object>> ForEachLocalForEmployee(string State, string LocalCode, string MunicipalityCode)
        {
            return dataProvider.EmployeeForLocal(GetString("CompanyID"), GetString("EmployeeID"), State, LocalCode, MunicipalityCode);
        }

        /// <summary>
        /// Passes null as the fourth provider argument, where ForEachPaymentHistory passes SubType.
        /// </summary>
        [LoopingMethod("Retrieves all of the Tax Liabilities in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.TaxLiability)]
        public IEnumerable<Dictionary<string, object>> ForEachTaxLiability(string Jurisdiction, string Type)
        {
            return dataProvider.Liabilities(GetString("CompanyID"), Jurisdiction, Type, null);
        }

        [LoopingMethod("Retrieves all of the previous payments made in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.TaxLiability)]
        public IEnumerable<Dictionary<string, object>> ForEachPaymentHistory(string Jurisdiction, string Type, string SubType)
        {
            return dataProvider.PaymentHistories(GetString("CompanyID"), Jurisdiction, Type, SubType);
        }

        /// <summary>
        /// Month counts from the start of the quarter that ends in the reporting date's month. With
        /// reporting month 12, Month 1 gives i = -2 and a window from the first to the last day of
        /// month 10, and Month 3 gives month 12. Values outside 1 to 3 move the window outside that
        /// quarter.
        /// </summary>
        [LoopingMethod("Retrieves all of the Tax Liabilities for the US Withholding in the Month of the quarter.", LoopingMethod.AvailableFieldType.TaxLiability)]
        public IEnumerable<Dictionary<string, object>> ForEachMonthly941TaxLiability(int Month)
        {
            DateTime dt = GetReportingDate();

            int i = Month - 3;
            DateTime start = new DateTime(dt.Year, dt.Month, 1).AddMonths(i);
            // AddMonths(1).AddDays(-1) lands on the last day of the start month, whatever its
            // length.
            DateTime end = start.AddMonths(1).AddDays(-1);

            var results = new List<Dictionary<string, object>>();
            DateTime curDate = DateTime.MinValue;
            Dictionary<string, object> current = new Dictionary<string, object>();
            // Rows are merged only when consecutive rows share a LiabilityDate, so the result has
            // one row per date only if the provider returns rows grouped by date.
            foreach (var item in dataProvider.LiabilitiesBetweenDates(GetString("CompanyID"), "US", "Withholding", null, start, end))
            {
                // Rows missing either column, or holding null in it, are skipped and leave curDate
                // unchanged.
                if (item.ContainsKey("LiabilityDate") && item.ContainsKey("LiabilityAmount") && item["LiabilityDate"] != null && item["LiabilityAmount"] != null)
                {
                    // When a row has the same date as the previous kept row, its amount is added
                    // into that kept row's own dictionary. Example: rows for day 5 with 100 and
                    // 50, then day 6 with 30, give two rows holding 150 and 30.
                    if (curDate == (DateTime)item["LiabilityDate"])
                    {
                        current["LiabilityAmount"] = (decimal)current["LiabilityAmount"] + (decimal)item["LiabilityAmount"];
                    }
                    else
                    {
                        current = item;
                        results.Add(current);
                    }
                    curDate = (DateTime)item["LiabilityDate"];
                }
            }

            // Returned as a finished list, so all merging is done before the caller sees any row.
            return results;
        }

        [LoopingMethod("Retrieves all of the Vendor information for the current company on the data stack.", LoopingMethod.AvailableFieldType.Vendor1099_BasicColumns)]
        public IEnumerable<Dictionary<string, object>> ForEachVendor()
        {
            return dataProvider.Vendors(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the 1099 Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1099_BasicColumns)]
        public IEnumerable<Dictionary<string, object>> ForEach1099(string Type, string State)
        {
            return dataProvider.Vendor1099s(GetString("CompanyID"), Type, State);
        }

        /// <summary>
        /// Static, unlike the other lookup tables, so every creator instance shares one copy. It is
        /// filled on first use and refilled if emptied.
        /// </summary>
        protected static Dictionary<string, string> _validCombinedReportingStates;
        protected static Dictionary<string, string> ValidCombinedReportingStates
        {
            get
            {
                if (_validCombinedReportingStates == null || _validCombinedReportingStates.Count == 0)
                {
                    _validCombinedReportingStates = new Dictionary<string, string>(){
                    {"AL", "01"},
                    {"GA", "13"},
                    {"MD", "24"},
                    {"NM", "35"},
                    {"AZ", "04"},
                    {"HI", "15"},
                    {"MA", "25"},
                    {"NC", "37"},
                    {"AR", "05"},
                    {"ID", "16"},
                    {"MN", "27"},
                    {"ND", "38"},
                    {"CA", "06"},
                    {"IN", "18"},
                    {"MS", "28"},
                    {"OH", "39"},
                    {"CO", "07"},
                    {"IA", "19"},
                    {"MO", "29"},
                    {"SC", "45"},
                    {"CT", "08"},
                    {"KS", "20"},
                    {"MT", "30"},
                    {"UT", "49"},
                    {"DE", "10"},
                    {"LA", "22"},
                    {"NE", "31"},
                    {"VA", "51"},
                    {"DC", "11"},
                    {"ME", "23"},
                    {"NJ", "34"},
                    {"WI", "55"} 
                    };
                }

                return _validCombinedReportingStates;
            }
        }

        /// <summary>
        /// Only the five listed form types are recognised; any other Type, including null, produces
        /// no rows. Each state is yielded once, in order of first appearance, and only if it is a
        /// key of ValidCombinedReportingStates. Example: 1099-MISC rows in CA, CA and TX yield a
        /// single row, State "CA" with FipsCode "06", because TX is not in the table.
        /// </summary>
        [LoopingMethod("Retrieves all of the valid Combined Federal State Program States that were reported for the current company, and type.", LoopingMethod.AvailableFieldType.Vendor1099_BasicColumns)]
        public IEnumerable<Dictionary<string, object>> ForEach1099State(string Type)
        {
            //Get all 1099's of the type
            IEnumerable<Dictionary<string, object>> ten99s;
            switch (Type)
            {
                case "1099-MISC":
                    ten99s = ForEach1099Misc(null);
                    break;
                case "1099-DIV":
                    ten99s = ForEach1099Div(null);
                    break;
                case "1099-INT":
                    ten99s = ForEach1099Int(null);
                    break;
                case "1099-OID":
                    ten99s = ForEach1099Oid(null);
                    break;
                case "1099-R":
                    ten99s = ForEach1099R(null);
                    break;
                default:
                    ten99s = new List<Dictionary<string, object>>();
                    break;
            }

            //get state codes as possible values
            var states = new List<string>();

            //get states from 1099's and check to make sure they intersect with the possible combined reporting states

            foreach (var ten99 in ten99s)
            {
                if (ten99.ContainsKey("State"))
                {
                    var state = (string)ten99["State"];
                    if (ValidCombinedReportingStates.Keys.Contains(state) && !states.Contains(state))
                    {
                        states.Add(state);
                    }
                }
            }

            //return states
            foreach (var state in states)
            {
                // Each yielded row is a new dictionary holding only State and FipsCode.
                yield return new Dictionary<string, object>(){
                {"State",state},
                {"FipsCode",ValidCombinedReportingStates[state]}
                };
            }
        }

        [LoopingMethod("Retrieves all of the 1099Misc Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1099Misc)]
        public IEnumerable<Dictionary<string, object>> ForEach1099Misc(string State)
        {
            return dataProvider.Vendor1099Miscs(GetString("CompanyID"), State);
        }

        [LoopingMethod("Retrieves all of the 1099Div Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1099Div)]
        public IEnumerable<Dictionary<string, object>> ForEach1099Div(string State)
        {
            return dataProvider.Vendor1099Divs(GetString("CompanyID"), State);
        }

        [LoopingMethod("Retrieves all of the 1099Int Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1099Int)]
        public IEnumerable<Dictionary<string, object>> ForEach1099Int(string State)
        {
            return dataProvider.Vendor1099Ints(GetString("CompanyID"), State);
        }

        [LoopingMethod("Retrieves all of the 1099Oid Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1099Oid)]
        public IEnumerable<Dictionary<string, object>> ForEach1099Oid(string State)
        {
            return dataProvider.Vendor1099Oids(GetString("CompanyID"), State);
        }

        [LoopingMethod("Retrieves all of the 1099Patr Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1099Patr)]
        public IEnumerable<Dictionary<string, object>> ForEach1099Patr(string State)
        {
            return dataProvider.Vendor1099Patrs(GetString("CompanyID"), State);
        }

        [LoopingMethod("Retrieves all of the 1099B Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1099B)]
        public IEnumerable<Dictionary<string, object>> ForEach1099B(string State)
        {
            return dataProvider.Vendor1099Bs(GetString("CompanyID"), State);
        }

        [LoopingMethod("Retrieves all of the 1099R Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1099R)]
        public IEnumerable<Dictionary<string, object>> ForEach1099R(string State)
        {
            return dataProvider.Vendor1099Rs(GetString("CompanyID"), State);
        }

        [LoopingMethod("Retrieves all of the 1099S Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1099S)]
        public IEnumerable<Dictionary<string, object>> ForEach1099S()
        {
            return dataProvider.Vendor1099Ss(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the 1099K Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1099K)]
        public IEnumerable<Dictionary<string, object>> ForEach1099K(string State)
        {
            return dataProvider.Vendor1099Ks(GetString("CompanyID"), State);
        }

        [LoopingMethod("Retrieves all of the 1098C Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1098C)]
        public IEnumerable<Dictionary<string, object>> ForEach1098C()
        {
            return dataProvider.Vendor1098Cs(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the 1098E Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1098E)]
        public IEnumerable<Dictionary<string, object>> ForEach1098E()
        {
            return dataProvider.Vendor1098Es(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the 1098T Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1098T)]
        public IEnumerable<Dictionary<string, object>> ForEach1098T()
        {
            return dataProvider.Vendor1098Ts(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the W2G Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.VendorW2G)]
        public IEnumerable<Dictionary<string, object>> ForEachW2G(string State)
        {
            return dataProvider.VendorW2Gs(GetString("CompanyID"), State);
        }

        [LoopingMethod("Retrieves all of the 1042S Forms in the data provider for placement on the stack.", LoopingMethod.AvailableFieldType.Vendor1042S)]
        public IEnumerable<Dictionary<string, object>> ForEach1042S()
        {
            return dataProvider.Vendor1042Ss(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the Canadian T4 information for the current company on the stack.", LoopingMethod.AvailableFieldType.RecipientT4)]
        public IEnumerable<Dictionary<string, object>> ForEachCanadaT4()
        {
            return dataProvider.RecipientT4s(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the Canadian T4A information for the current company on the stack.", LoopingMethod.AvailableFieldType.RecipientT4A)]
        public IEnumerable<Dictionary<string, object>> ForEachCanadaT4A()
        {
            return dataProvider.RecipientT4As(GetString("CompanyID"));
        }

        [LoopingMethod("Retrieves all of the Canadian T5 information for the current company on the stack.", LoopingMethod.AvailableFieldType.RecipientT5)]
        public IEnumerable<Dictionary<string, object>> ForEachCanadaT5()
        {
            return dataProvider.RecipientT5s(GetString("CompanyID"));
        }


        [LoopingMethod("Retrieves all of the Worksite information for the current company on the data stack.", LoopingMethod.AvailableFieldType.Worksite)]
        public IEnumerable<Dictionary<string, object>> ForEachWorksite()
        {
            return dataProvider.Worksites(GetString("CompanyID"));
        }

        /// <summary>
        /// Yields a worksite when at least one non-exempt PA local employee assigned to it
        /// qualifies. If OnlyIncludeWorksitesWithLocalCode is set, the employee's LocalCode must
        /// equal it. Then, if both column names are empty, any such employee is enough; otherwise
        /// column 1 or column 2 must hold a decimal above 0. Example: column names "A" and empty,
        /// with an employee whose A is 12.00, include the worksite.
        /// </summary>
        [LoopingMethod("Retrieves all of the Worksite information for the current company on the data stack only if the workspace has employees with positive values in the specified columns", LoopingMethod.AvailableFieldType.Worksite)]
        public IEnumerable<Dictionary<string, object>> ForEachPAAct32Worksite(string NumericEmployeeColumnToCheckFor1, string NumericEmployeeColumnToCheckFor2, string OnlyIncludeWorksitesWithLocalCode)
        {
            foreach (var worksite in dataProvider.Worksites(GetString("CompanyID")))
            {
                bool hasPAEmployees = false;
              
                // Worksites without a WorksiteID key are never yielded. The cast needs the value
                // to be a string or null.
                if (worksite.ContainsKey("WorksiteID"))
                {

                    var worksiteID = (string)worksite["WorksiteID"];

                    // Passes null local and municipality codes plus this worksite's ID, so that
                    // loop's exemption and worksite rules apply here. A null worksiteID turns its
                    // worksite filter off.
                    foreach (var employee in ForEachLocalCombinedPaAct32Employee(null,null,worksiteID))
                    {
                        // Despite its name, this flag means the employee passes the local-code
                        // test. It starts true when no code was requested and becomes true when
                        // the requested code matches.
                        bool OnlyIncludeRecordWithSpecifiedLocalCode = string.IsNullOrEmpty(OnlyIncludeWorksitesWithLocalCode);
                        if (!OnlyIncludeRecordWithSpecifiedLocalCode && employee.ContainsKey("LocalCode") && ((string)employee["LocalCode"] == OnlyIncludeWorksitesWithLocalCode))
                        {
                            OnlyIncludeRecordWithSpecifiedLocalCode = true;
                        }

                        if (OnlyIncludeRecordWithSpecifiedLocalCode)
                        {
                            // The checks run in order and the first success ends the employee loop
                            // through break, so each worksite is yielded at most once. The casts
                            // require decimal values in the named columns.
                            if (string.IsNullOrEmpty(NumericEmployeeColumnToCheckFor1) && string.IsNullOrEmpty(NumericEmployeeColumnToCheckFor2))
                            {
                                hasPAEmployees = true;
                                break;
                            }
                            else if (!string.IsNullOrEmpty(NumericEmployeeColumnToCheckFor1) && employee.ContainsKey(NumericEmployeeColumnToCheckFor1) && (decimal)employee[NumericEmployeeColumnToCheckFor1] > 0)
                            {
                                hasPAEmployees = true;
                                break;
                            }
                            else if (!string.IsNullOrEmpty(NumericEmployeeColumnToCheckFor2) && employee.ContainsKey(NumericEmployeeColumnToCheckFor2) && (decimal)employee[NumericEmployeeColumnToCheckFor2] > 0)
                            {
                                hasPAEmployees = true;
                                break;
                            }
                        }
                    }
                }

                if (hasPAEmployees)
                {
                    yield return worksite;
                }
            }
        }

        #endregion

        #region Totals

        /// <summary>
        /// The employee loops match against these strings with exact, case-sensitive List.Contains.
        /// The combined totals and counts pass the same strings as LocalCode to the provider when
        /// they subtract exempt amounts.
        /// </summary>
        internal List<string> PaAct32ExemptLocals = new List<string>(){"US-PA-Philadelphia","US-PA-Philadelphia(PhilCounty)","US-PA-PhiladelphiaCitySchoolDistrict/PhiladlephiaCity" };

        [Method("Returns the total number of companies in the file.")]
        public int TotalCompanies()
        {
            return dataProvider.TotalCompanies();
        }

        #region GA Special Handling

        /// <summary>
        /// Maps the liability SubType names used in provider queries to the codes GaBestCreditCode
        /// returns. The getter fills it once when it is empty, and nothing in this class clears it
        /// afterwards.
        /// </summary>
        private Dictionary<string, string> _gaCreditCodes = new Dictionary<string, string>();
        private Dictionary<string, string> GaCreditCodes
        {
            get
            {
                if (!_gaCreditCodes.Any())
                {
                    _gaCreditCodes.Add("Clean Energy Credit", "CLNNRGCRD");
                    _gaCreditCodes.Add("Film Credit", "FLMTAXCRD");
                    _gaCreditCodes.Add("Headquarters Credit", "HDQTRSCRD");
                    _gaCreditCodes.Add("Job Tax Credit", "JOBTAXCRD");
                    _gaCreditCodes.Add("Quality Jobs Tax Credit", "QLJOBSCRD");
                    _gaCreditCodes.Add("Research Tax Credit", "RSCHTXCRD");

                }

                return _gaCreditCodes;
            }
        }

        public enum GaBestCreditType
        {
            Code,
            Amount
        }

        /// <summary>
        /// Totals each of the six credit subtypes for the chosen month of the quarter and orders
        /// them by amount, largest first. It returns the code at position Index, or an empty string
        /// when that amount is zero. Example: Film 500, Job 200 and the rest 0 give "FLMTAXCRD" for
        /// Index 1 and "JOBTAXCRD" for Index 2. If only Film is non-zero, Index 2 returns empty.
        /// </summary>
        [Jurisdiction("US-GA"), Method("Returns the code of the largest GA special liability credit for the month of the quarter (if you want second best pass Index = 2")]
        public string GaBestCreditCode(int Month, int Index = 1)
        {
            // Only 1 or 2 is accepted. Anything else logs framework error 5003 and returns empty
            // without querying the provider.
            if (Index < 1 || Index > 2)
            {
                Errors.Add(new EFPError("You passed an invalid value for Index.  This is a 1 based index.  You must pass either a 1 or a 2", type: EFPErrorType.FrameworkError, companyID: GetString("CompanyID"), employeeID: GetString("EmployeeID"), companyName: GetFriendlyCompanyName(), errorID: 5003));
                return string.Empty;
            }

            Dictionary<string, decimal> tempValues = new Dictionary<string, decimal>();

            const string JURISDICTION = "US-GA";
            const string TYPE = "Withholding";

            DateTime dt = GetReportingDate();

            // Uses the same window as ForEachMonthly941TaxLiability: Month 1 to 3 picks a month of
            // the quarter that ends in the reporting month.
            int i = Month - 3;
            DateTime start = new DateTime(dt.Year, dt.Month, 1).AddMonths(i);
            DateTime end = start.AddMonths(1).AddDays(-1);

            foreach (var subType in GaCreditCodes.Keys)
            {
                tempValues.Add(subType, dataProvider.TotalLiabilityBetweenDates(GetString("CompanyID"), JURISDICTION, TYPE, subType, start, end));
            }

            // Index minus one converts to the array's zero-based position. OrderByDescending is
            // stable, so equal amounts keep the dictionary's enumeration order.
            var topValue = (from a in tempValues
                        orderby a.Value descending
                        select a).ToArray()[Index - 1].Value;
                        
                        // Only an exact zero returns empty; a negative total at that position
                        // still returns its code.
                        if (topValue != 0){
                var topKey = (from a in tempValues
                              orderby a.Value descending
                              select a).ToArray()[Index - 1].Key;


                            return GaCreditCodes[topKey];
                        }
                        else
                        {
                            return string.Empty;
                        }

        }

        /// <summary>
        /// Runs the same query and ordering as GaBestCreditCode but returns the amount itself,
        /// including 0 when that position has no credit. An invalid Index logs error 5003 and
        /// returns 0.
        /// </summary>
        [Jurisdiction("US-GA"), Method("Returns the amount of the largest GA special liability credit for the month of the quarter (if you want second best pass Index = 2")]
        public decimal GaTotalBestCreditAmount(int Month, int Index = 1)
        {
            if (Index < 1 || Index > 2)
            {
                Errors.Add(new EFPError("You passed an invalid value for Index.  This is a 1 based index.  You must pass either a 1 or a 2", type: EFPErrorType.FrameworkError, companyID: GetString("CompanyID"), employeeID: GetString("EmployeeID"), companyName: GetFriendlyCompanyName(), errorID: 5003));
                return 0;
            }

            Dictionary<string, decimal> tempValues = new Dictionary<string, decimal>();

            const string JURISDICTION = "US-GA";
            const string TYPE = "Withholding";

            DateTime dt = GetReportingDate();

            int i = Month - 3;
            DateTime start = new DateTime(dt.Year, dt.Month, 1).AddMonths(i);
            DateTime end = start.AddMonths(1).AddDays(-1);

            foreach (var subType in GaCreditCodes.Keys)
            {
                tempValues.Add(subType, dataProvider.TotalLiabilityBetweenDates(GetString("CompanyID"), JURISDICTION, TYPE, subType, start, end));
            }

            var topValue = (from a in tempValues
                            orderby a.Value descending
                            select a).ToArray()[Index - 1].Value;
                            return topValue;
                            

        }

        #endregion

        /// <summary>
        /// Sums the current company's liabilities inside the one-month window. Unlike
        /// TotalTaxLiabilityOnDayInQuarter, this method checks neither the Month range nor whether
        /// the reporting date ends a quarter.
        /// </summary>
        [Method("Returns the total tax liability for the jur/type/subtype in the Month of the quarter."), TextMethod]
        public decimal TotalMonthlyTaxLiabilityInQuarter(int Month, string Jurisdiction, string Type, string SubType)
        {
            DateTime dt = GetReportingDate();

            int i = Month - 3;
            DateTime start = new DateTime(dt.Year, dt.Month, 1).AddMonths(i);
            DateTime end = start.AddMonths(1).AddDays(-1);
            return dataProvider.TotalLiabilityBetweenDates(GetString("CompanyID"), Jurisdiction, Type, SubType, start, end);
        }

        /// <summary>
        /// Uses the same one-month window as TotalMonthlyTaxLiabilityInQuarter but sums payment
        /// history instead of liabilities.
        /// </summary>
        [Method("Returns the total payment history for the jur/type/subtype in the Month of the quarter."), TextMethod]
        public decimal TotalMonthlyPaymentHistoryInQuarter(int Month, string Jurisdiction, string Type, string SubType)
        {
            DateTime dt = GetReportingDate();

            int i = Month - 3;
            DateTime start = new DateTime(dt.Year, dt.Month, 1).AddMonths(i);
            DateTime end = start.AddMonths(1).AddDays(-1);
            return dataProvider.TotalPaymentHistoryBetweenDates(GetString("CompanyID"), Jurisdiction, Type, SubType, start, end);
        }
        /// <summary>
        /// Returns 0 without logging when Month is outside 1 to 3 or Day is outside 1 to 31. A
        /// reporting date whose month is not 3, 6, 9 or 12 logs framework error 5004 and also
        /// returns 0.
        /// </summary>
        [Method("Returns the total tax liability for the jur/type/subtype for a Day in the Month of the quarter."), TextMethod]
        public decimal TotalTaxLiabilityOnDayInQuarter(int Month, int Day, string Jurisdiction, string Type, string SubType)
        {
            if (Month < 1 || Month > 3)
            {
                return 0;
            }

            if (Day < 1 || Day > 31)
            {
                return 0;
            }

            DateTime current = GetReportingDate();

            if (current.Month % 3 != 0)
            {
                Errors.Add(new EFPError("The spec called TotalTaxLiabilityOnDayInQuarter() with a reporting date that was NOT a quarter end.", type: EFPErrorType.FrameworkError, errorID: 5004));
                return 0;
            }

            // Counts the target month back from the quarter-end month: reporting month 6 with
            // Month 2 gives 5.
            int i = current.Month + Month - 3;
            DateTime start = new DateTime(current.Year, i, 1);

            // Adding Day - 1 days to the first of the month may roll into the next month. Example:
            // reporting month 6, Month 2, Day 31 gives the 31st of month 5, which is queried.
            // Month 1, Day 31 starts on the first of month 4, lands on the first of month 5, and
            // the check below returns 0.
            start = start.AddDays(Day - 1);

            if (start.Month != i)
            {
                //the day breaks because it passes the month (Feb 31st cause Day=31)
                return 0;
            }

            // Start and end are the same date, so only liabilities on that single day are
            // totalled.
            return dataProvider.TotalLiabilityBetweenDates(GetString("CompanyID"), Jurisdiction, Type, SubType, start, start);
   
        }

        /// <summary>
        /// This member and the count and total members that follow forward the current CompanyID,
        /// plus their other arguments, to the provider and return its answer unchanged.
        /// </summary>
        [Method("Returns the total number of employees for current company on the data stack (if no company on stack, returns total number of employees)")]
        public int TotalEmployees()
        {
            return dataProvider.TotalEmployees(GetString("CompanyID"));
        }

        [Method("Returns the total number of vendors for current company on the data stack (if no company on stack, returns total number of vendors)")]
        public int TotalVendors()
        {
            return dataProvider.TotalVendors(GetString("CompanyID"));
        }

        [Method("Returns the total number of worksites for current company on the data stack (if no company on stack, returns total number of worksites)")]
        public int TotalWorksites()
        {
            return dataProvider.TotalWorksites(GetString("CompanyID"));
        }

        [Method("Returns the total number of vendors 1099s for current company on the data stack (if no company on stack, returns total number of vendors)")]
        public int TotalVendor1099s(string Type, string State)
        {
            return dataProvider.TotalVendor1099s(GetString("CompanyID"), Type, State);
        }

        [Method("Returns the sum (total) of a numeric column on the vendors table"), TextMethod]
        public decimal TotalVendor1099Column(string Type, string State, string value)
        {
            return dataProvider.TotalVendor1099Column(GetString("CompanyID"), Type, State, value);
        }

        [Method("Returns the total number of 1099Miscs for current company on the data stack."), AtlasType("1099-MISC"), Jurisdiction("US")]
        public int Total1099Miscs(string State)
        {
            return dataProvider.Total1099Miscs(GetString("CompanyID"), State);
        }

        [Method("Returns the total number of 1099Divs for current company on the data stack."), Jurisdiction("US"), AtlasType("1099-DIV")]
        public int Total1099Divs(string State)
        {
            return dataProvider.Total1099Divs(GetString("CompanyID"), State);
        }

        [Method("Returns the total number of 1099Ints for current company on the data stack."), Jurisdiction("US"), AtlasType("1099-INT")]
        public int Total1099Ints(string State)
        {
            return dataProvider.Total1099Ints(GetString("CompanyID"), State);
        }

        [Method("Returns the total number of 1099Patrs for current company on the data stack."), Jurisdiction("US"), AtlasType("1099-PATR")]
        public int Total1099Patrs(string State)
        {
            return dataProvider.Total1099Patrs(GetString("CompanyID"), State);
        }

        [Method("Returns the total number of 1099Oids for current company on the data stack."), Jurisdiction("US"), AtlasType("1099-OID")]
        public int Total1099Oids(string State)
        {
            return dataProvider.Total1099Oids(GetString("CompanyID"), State);
        }

        [Method("Returns the total number of 1099Bs for current company on the data stack."), Jurisdiction("US"), AtlasType("1099-B")]
        public int Total1099Bs(string State)
        {
            return dataProvider.Total1099Bs(GetString("CompanyID"), State);
        }

        [Method("Returns the total number of 1099Rs for current company on the data stack."), Jurisdiction("US"), AtlasType("1099-R")]
        public int Total1099Rs(string State)
        {
            return dataProvider.Total1099Rs(GetString("CompanyID"), State);
        }

        [Method("Returns the total number of 1099Ks for current company on the data stack."), Jurisdiction("US"), AtlasType("1099-K")]
        public int Total1099Ks(string State)
        {
            return dataProvider.Total1099Ks(GetString("CompanyID"), State);
        }

        [Method("Returns the total number of W-2Gs for current company on the data stack."), Jurisdiction("US"), AtlasType("W-2G")]
        public int TotalW2Gs(string State)
        {
            return dataProvider.TotalW2Gs(GetString("CompanyID"), State);
        }

        [Method("Returns the total number of 1099Ss for current company on the data stack."), Jurisdiction("US"), AtlasType("1099-S")]
        public int Total1099Ss()
        {
            return dataProvider.Total1099Ss(GetString("CompanyID"));
        }

        [Method("Returns the total number of 1098Cs for current company on the data stack."), Jurisdiction("US"), AtlasType("1098-C")]
        public int Total1098Cs()
        {
            return dataProvider.Total1098Cs(GetString("CompanyID"));
        }

        [Method("Returns the total number of 1098Es for current company on the data stack."), Jurisdiction("US"), AtlasType("1098-E")]
        public int Total1098Es()
        {
            return dataProvider.Total1098Es(GetString("CompanyID"));
        }

        [Method("Returns the total number of 1098Ts for current company on the data stack."), Jurisdiction("US"), AtlasType("1098-T")]
        public int Total1098Ts()
        {
            return dataProvider.Total1098Ts(GetString("CompanyID"));
        }

        [Method("Returns the total number of 1042Ss for current company on the data stack."), Jurisdiction("US"), AtlasType("1042-S")]
        public int Total1042Ss()
        {
            return dataProvider.Total1042Ss(GetString("CompanyID"));
        }

        [Method("Returns the sum (total) of a numeric column on the 1099Misc table."), Jurisdiction("US"), AtlasType("1099-MISC")]
        public decimal Total1099MiscColumn(string State, string value)
        {
            return dataProvider.Total1099MiscColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1099Div table."), Jurisdiction("US"), AtlasType("1099-DIV")]
        public decimal Total1099DivColumn(string State, string value)
        {
            return dataProvider.Total1099DivColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1099Int table."), Jurisdiction("US"), AtlasType("1099-INT")]
        public decimal Total1099IntColumn(string State, string value)
        {
            return dataProvider.Total1099IntColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1099Oid table."), Jurisdiction("US"), AtlasType("1099-OID")]
        public decimal Total1099OidColumn(string State, string value)
        {
            return dataProvider.Total1099OidColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1099Patr table."), Jurisdiction("US"), AtlasType("1099-PATR")]
        public decimal Total1099PatrColumn(string State, string value)
        {
            return dataProvider.Total1099PatrColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1099R table."), Jurisdiction("US"), AtlasType("1099-R")]
        public decimal Total1099RColumn(string State, string value)
        {
            return dataProvider.Total1099RColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1099K table."), Jurisdiction("US"), AtlasType("1099-K")]
        public decimal Total1099KColumn(string State, string value)
        {
            return dataProvider.Total1099KColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1099S table."), Jurisdiction("US"), AtlasType("1099-S")]
        public decimal Total1099SColumn(string value)
        {
            return dataProvider.Total1099SColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1099B table."), Jurisdiction("US"), AtlasType("1099-B")]
        public decimal Total1099BColumn(string State, string value)
        {
            return dataProvider.Total1099BColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the sum (total) of a numeric column on the W-2G table."), Jurisdiction("US"), AtlasType("W-2G")]
        public decimal TotalW2GColumn(string State, string value)
        {
            return dataProvider.TotalW2GColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1098C table."), Jurisdiction("US"), AtlasType("1098-C")]
        public decimal Total1098CColumn(string value)
        {
            return dataProvider.Total1098CColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1098E table."), Jurisdiction("US"), AtlasType("1098-E")]
        public decimal Total1098EColumn(string value)
        {
            return dataProvider.Total1098EColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1098T table."), Jurisdiction("US"), AtlasType("1098-T")]
        public decimal Total1098TColumn(string value)
        {
            return dataProvider.Total1098TColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the sum (total) of a numeric column on the 1042S table."), Jurisdiction("US"), AtlasType("1042-S")]
        public decimal Total1042SColumn(string value)
        {
            return dataProvider.Total1042SColumn(GetString("CompanyID"), value);
        }


        //Some states could not be used for 1099 combined reporting
        //And now we need to count the states somehow
        [Jurisdiction("US"), Method("Returns the number of distinct 1099 states for combined reporting.")]
        public int Count1099CombinedReportingStates(string ten99Type)
        {
            // Enumerates ForEach1099State in full, so the count is the number of distinct listed
            // states in the current company's forms of that type, and 0 for unrecognised types.
            int counter = 0;
            foreach(var result in ForEach1099State(ten99Type))
            {
                counter++;
            }
            return counter;
        }


        [Method("Returns the count (total) of a numeric column on the 1099Misc table."), Jurisdiction("US"), AtlasType("1099-MISC")]
        public int Count1099MiscColumn(string State, string value)
        {
            return dataProvider.Count1099MiscColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the count (total) of a numeric column on the 1099Div table."), Jurisdiction("US"), AtlasType("1099-DIV")]
        public int Count1099DivColumn(string State, string value)
        {
            return dataProvider.Count1099DivColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the count (total) of a numeric column on the 1099Int table."), Jurisdiction("US"), AtlasType("1099-INT")]
        public int Count1099IntColumn(string State, string value)
        {
            return dataProvider.Count1099IntColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the total number of T4s for current company on the data stack.")]
        public int TotalCanadaT4s()
        {
            return dataProvider.TotalRecipientT4s(GetString("CompanyID"));
        }

        [Method("Returns the total number of T4As for current company on the data stack.")]
        public int TotalCanadaT4As()
        {
            return dataProvider.TotalRecipientT4As(GetString("CompanyID"));
        }

        [Method("Returns the total number of T5s for current company on the data stack.")]
        public int TotalCanadaT5s()
        {
            return dataProvider.TotalRecipientT5s(GetString("CompanyID"));
        }

        [Method("Returns the sum (total) of a numeric column on the T4s table"), TextMethod]
        public decimal TotalCanadaT4Column(string value)
        {
            return dataProvider.TotalRecipientT4Column(GetString("CompanyID"), value);
        }

        [Method("Returns the sum (total) of a numeric column on the T4As table"), TextMethod]
        public decimal TotalCanadaT4AColumn(string value)
        {
            return dataProvider.TotalRecipientT4AColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the sum (total) of a numeric column on the T5s table"), TextMethod]
        public decimal TotalCanadaT5Column(string value)
        {
            return dataProvider.TotalRecipientT5Column(GetString("CompanyID"), value);
        }

        [Method("Returns the count (total) of a column on the T4s table"), TextMethod]
        public decimal CountCanadaT4Column(string value)
        {
            return dataProvider.CountRecipientT4Column(GetString("CompanyID"), value);
        }

        [Method("Returns the count (total) of a column on the T4As table"), TextMethod]
        public decimal CountCanadaT4AColumn(string value)
        {
            return dataProvider.CountRecipientT4AColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the count (total) of a column on the T5s table"), TextMethod]
        public decimal CountCanadaT5Column(string value)
        {
            return dataProvider.CountRecipientT5Column(GetString("CompanyID"), value);
        }

        [Method("Returns the total number of employees  with hire dates between the start and end dates for current company on the data stack (if no company on stack, returns total number of employees)")]
        public int TotalNewHireEmployees(DateTime StartDate, DateTime EndDate)
        {
            return dataProvider.TotalNewHireEmployees(GetString("CompanyID"), StartDate, EndDate);
        }

        [Method("Returns the total number of employees with Federal info for current company on the data stack (if no company on stack, returns total number of employees)")]
        public int TotalFederalEmployees(string filingOrPayment = null)
        {
            return dataProvider.TotalFederalEmployees(GetString("CompanyID"));
        }

        [Method("Returns the total number of employees with state info for current company on the data stack (if no company on stack, returns total number of employees)")]
        public int TotalStateEmployees(string State)
        {
            return dataProvider.TotalEmployeesForState(GetString("CompanyID"), State);
        }

        [Method("Returns the total number of employees with state info for current company on the data stack (if no company on stack, returns total number of employees)")]
        public int TotalLocalEmployees(string State, string LocalCode, string MunicipalityCode)
        {
            return dataProvider.TotalEmployeesForLocal(GetString("CompanyID"), State, LocalCode, MunicipalityCode);
        }

        [Method("Returns the sum (total) of a numeric column on the federal employee table"), TextMethod]
        public decimal TotalFederalEmployeeColumn(string value)
        {
            return dataProvider.TotalFederalEmployeeColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the sum (total) of a numeric column on the state employee table"), TextMethod]
        public decimal TotalStateEmployeeColumn(string State, string value)
        {
            return dataProvider.TotalEmployeesForStateColumn(GetString("CompanyID"), State, value);
        }

        [Method("Returns the sum (total) of a numeric column on the local employee table"), TextMethod]
        public decimal TotalLocalEmployeeColumn(string State, string LocalCode, string MunicipalityCode, string value)
        {
            return dataProvider.TotalEmployeesForLocalColumn(GetString("CompanyID"), State, LocalCode, MunicipalityCode, value);
        }

        [Method("Returns the sum (total) of a numeric column on the local other employee table"), TextMethod]
        public decimal TotalLocalOtherEmployeeColumn(string State, string LocalCode, string MunicipalityCode, string TaxType, string value
            )
        {
            return dataProvider.TotalEmployeesForLocalOtherColumn(GetString("CompanyID"), State, LocalCode, MunicipalityCode, TaxType, value);
        }

        /// <summary>
        /// With no LocalCode, returns the all-PA total minus the totals queried for each exempt
        /// local. With a LocalCode, returns the provider's total for that code as is, even when the
        /// code is one of the exempt locals. Example: a PA total of 1,000 with exempt totals 200,
        /// 50 and 0 gives 750.
        /// </summary>
        [Method("Returns the sum (total) of a numeric column on the local employee table, but it ONLY includes localities that apply to PA Act 32 (exempts Philadelphia amounts)"), TextMethod]
        public decimal TotalLocalCombinedPaAct32Column(string value, string LocalCode, string MunicipaylityCode)
        {
            var paTotal = dataProvider.TotalEmployeesForLocalColumn(GetString("CompanyID"), "PA", LocalCode, MunicipaylityCode, value);

            if (string.IsNullOrEmpty(LocalCode)) 
            {
                decimal philaTotal = 0;
                foreach (var philaLocal in PaAct32ExemptLocals)
                {
                    philaTotal += dataProvider.TotalEmployeesForLocalColumn(GetString("CompanyID"), "PA", philaLocal, MunicipaylityCode, value);
                }

                paTotal -= philaTotal;
            }
            return paTotal;

        }

        /// <summary>
        /// Gets TotalLocalOtherEmployeeColumn for PA, exempting Philadelphia (Philadelphia is exempt from Pennsylvania's combined reportings)
        /// </summary>
        [Method("Returns the sum (total) of a numeric column on the local other employee table, but it ONLY includes localities that apply to PA Act 32 (exempts Philadelphia amounts)"), TextMethod]
        public decimal TotalLocalOtherCombinedPaAct32Column(string value, string LocalCode, string MunicipaylityCode, string TaxType)
        {
            // Applies the same subtraction as TotalLocalCombinedPaAct32Column to the local-other
            // table, passing TaxType through.
            var paTotal = dataProvider.TotalEmployeesForLocalOtherColumn(GetString("CompanyID"), "PA", LocalCode, MunicipaylityCode, TaxType, value);

            if (string.IsNullOrEmpty(LocalCode))
            {
                decimal philaTotal = 0;
                foreach (var philaLocal in PaAct32ExemptLocals)
                {
                    philaTotal += dataProvider.TotalEmployeesForLocalOtherColumn(GetString("CompanyID"), "PA", philaLocal, MunicipaylityCode, TaxType, value);
                }

                paTotal -= philaTotal;
            }
            return paTotal;

        }

        [Method("Returns the sum (total) of a numeric column on the 940StateCreditReductions company table"), TextMethod]
        public decimal Total940StateCreditReductionColumn(string value)
        {
            return dataProvider.Total940StateCreditReductionColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the sum (total) of a numeric column on the 940 schedule R company table"), TextMethod]
        public decimal Total940ScheduleRColumn(string value)
        {
            return dataProvider.Total940ScheduleRColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the Total Tax Liability for the given Jurisdiction and Type."), TextMethod]
        public decimal TotalTaxLiability(string Jurisdiction, string Type, string SubType)
        {
            return dataProvider.TotalLiability(GetString("CompanyID"), Jurisdiction, Type, SubType);
        }

        [Method("Returns the Total Tax Payment for the given Jurisdiction and Type."), TextMethod]
        public decimal TotalTaxPayment(string Jurisdiction, string Type, string SubType)
        {
            return dataProvider.TotalPayment(GetString("CompanyID"), Jurisdiction, Type, SubType);
        }

        [Method("Returns the Total Tax Payment History for the given Jurisdiction and Type."), TextMethod]
        public decimal TotalTaxPaymentHistory(string Jurisdiction, string Type, string SubType)
        {
            return dataProvider.TotalPaymentHistory(GetString("CompanyID"), Jurisdiction, Type, SubType);
        }

        [Method("Returns the Total Tax Liability for the given Jurisdiction and Type between the specified dates (inclusive)."), TextMethod]
        public decimal TotalTaxLiabilityBetween(string Jurisdiction, string Type, string SubType, DateTime StartDate, DateTime EndDate)
        {
            return dataProvider.TotalLiabilityBetweenDates(GetString("CompanyID"), Jurisdiction, Type, SubType, StartDate, EndDate);
        }

        [Method("Returns the count of a column on the federal employee table (we count bool info if true, numeric info > 0, and string info with a value)")]
        public int CountFederalEmployeeColumn(string value)
        {
            return dataProvider.CountFederalEmployeeColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the count of a column on the state employee table (we count bool info if true, numeric info > 0, and string info with a value)")]
        public int CountStateEmployeeColumn(string State, string value, string AdditionalColumn = null)
        {
            return dataProvider.CountEmployeesForStateColumn(GetString("CompanyID"), State, value, AdditionalColumn);
        }

        [Method("Returns the count of a column on the local employee table (we count bool info if true, numeric info > 0, and string info with a value)")]
        public int CountLocalEmployeeColumn(string State, string LocalCode, string MunicipalityCode, string value)
        {
            return dataProvider.CountEmployeesForLocalColumn(GetString("CompanyID"), State, LocalCode, MunicipalityCode, value);
        }

        [Method("Returns the count of a column on the local employee table (we count bool info if true, numeric info > 0, and string info with a value) for only Act 32 localities (not Philadelphia).")]
        public int CountLocalCombinedPaAct32Column(string value, string LocalCode, string MunicipalityCode)
        {
            // Counts follow the same rule: with no LocalCode the exempt counts are subtracted from
            // the all-PA count, so 40 minus 5 and 3 gives 32.
            var paCount = dataProvider.CountEmployeesForLocalColumn(GetString("CompanyID"), "PA", LocalCode, MunicipalityCode, value);

            if (string.IsNullOrEmpty(LocalCode))
            {
                var philaCount = 0;
                foreach (var philaLocal in PaAct32ExemptLocals)
                {
                    philaCount += dataProvider.CountEmployeesForLocalColumn(GetString("CompanyID"), "PA", philaLocal, MunicipalityCode, value);

                }

                paCount -= philaCount;

            }

            return paCount;
        }

        [Method("Returns the count of a column on the 940 credit reductions company table (we count bool info if true, numeric info > 0, and string info with a value)")]
        public int CountCompany940StateCreditReductionColumn(string value)
        {
            return dataProvider.Count940StateCreditReductionColumn(GetString("CompanyID"), value);
        }

        [Method("Returns the count of a column on the 940 schedule R company table (we count bool info if true, numeric info > 0, and string info with a value)")]
        public int CountCompany940ScheduleRColumn(string value)
        {
            return dataProvider.Count940ScheduleRColumn(GetString("CompanyID"), value);
        }

        /// <summary>
        /// Computes the 940 credit-reduction shortfall against a threshold of 5.4 percent of Box7a.
        /// For each credit-reduction row, wages times the state's rate add to
        /// highRateReductionAmounts, and the method returns 0 as soon as that sum reaches the
        /// threshold. Rates below 0.054 also add the rate gap times wages to rateReductionAmounts.
        /// Example: Box7a 100,000 sets the threshold at 5,400; one row at rate 0.03 with 100,000
        /// wages adds 3,000 and 2,400, the credits reach 5,400 and the result is 0.
        /// </summary>
        [Jurisdiction("US"), Method("Calculates the box10 amount for the federal 940")]
        public decimal Calculate940Box10Amount()
        {
            var sutaWithRates = new Dictionary<string, decimal>();
            // Passes null as the state, so the provider decides which company-state rows come
            // back. Rows missing SutaTaxRate or State are ignored, and when a state appears more
            // than once the last rate wins. The SutaTaxRate value must be a boxed decimal.
            foreach (var company in dataProvider.CompaniesForState(null))
            {
                if (company.ContainsKey("SutaTaxRate") && company.ContainsKey("State"))
                {
                    sutaWithRates[(string)company["State"]] = (decimal)company["SutaTaxRate"];
                }
            }

            // Box7a is read through Get, so it may come from a stored variable or the data stack.
            // It must resolve to a boxed decimal; a null or any other type makes this cast throw.
            var box7a = (decimal)Get("Box7a");
            var threshold = box7a * 0.054M;
            var rateReductionAmounts = new decimal(0);
            var highRateReductionAmounts = new decimal(0);

            foreach (var row in dataProvider.Company940StateCreditReductions(GetString("CompanyID")))
            {
                // Each credit-reduction row must carry a State string. A state with no rate above
                // counts as rate 0, which adds its whole wages times 0.054 to
                // rateReductionAmounts.
                var state = (string)row["State"];

                decimal rate = 0;
                if (sutaWithRates.ContainsKey(state))
                {
                    rate = sutaWithRates[state];
                }

                decimal taxableWages = 0;
                if (row.ContainsKey("FutaTaxableWages"))
                {
                    taxableWages = (decimal)row["FutaTaxableWages"];
                }

                // The running sum is compared after each row, so later rows are not read once it
                // reaches the threshold.
                highRateReductionAmounts += taxableWages * rate;
                if (highRateReductionAmounts >= threshold)
                {
                    //nothing to pay
                    return 0;
                }

                if (rate < 0.054M)
                {
                    rateReductionAmounts += (.054M - rate) * taxableWages;
                }
            }

            //Calculate Credit
            decimal regularRateCredit = 0;
            // The rate-gap credit counts only when some company-state rate is below 0.054. When
            // all known rates are at or above it, only highRateReductionAmounts is credited.
            if (sutaWithRates.Any(r => r.Value < 0.054M))
            {
                regularRateCredit = rateReductionAmounts;
            }

            //Add all credits
            var totalCredit = highRateReductionAmounts + regularRateCredit;
            
            if (totalCredit >= threshold)
            {
                //nothing to pay
                return 0;
            }

            //this means we have something to pay!
            var total = threshold - totalCredit;

            //calculate other adjustments (hard coded to 0 at the moment)
            decimal otherAdjustments = 0M;

            // otherAdjustments is 0, so for any positive total min is 0 and the adjustment adds
            // nothing. The result below is then simply threshold minus totalCredit.
            var min = Math.Min(total, otherAdjustments);
            var adjustmentAmount = min * 0.9M; //This is the final Hard coded Department Adjustment used to reduce Taxable Wages
            var combinedTotalAmount = totalCredit + adjustmentAmount;

            if (combinedTotalAmount >= threshold)
            {
                return 0;
            }

            // Reached only when the credits fall short: a threshold of 5,400 with credits of 4,000
            // returns 1,400.
            return threshold - combinedTotalAmount;
            
        }

        /// <summary>
        /// Logs error 5011 whenever exactly one of the two is present: SUTA wages with no
        /// WorkedOn12th counts, or counts with no wages. Example: wages 5,000 with counts 0 logs
        /// the error, and wages 0 with counts 3 logs it too, with the same message. Both zero, or
        /// both present, log nothing.
        /// </summary>
        [Method("Checks to make sure the current company on the data stack doesn't have Suta Wages but is missing all 3 months of worked on the 12th.  If there are wages and no worked on 12th data, an error is is generated.")]
        public void ValidateSutaWagesAndWorkedOn12th(string State)
        {
            var totalSutaWages = TotalStateEmployeeColumn(State, "QuarterlySutaWages");

            var hasWages = totalSutaWages > 0;

            // Adds the counts of the three monthly columns, so a single employee flagged in any
            // one month makes hasWorked true.
            var countWorked = CountStateEmployeeColumn(State, "WorkedOn12th1");
            countWorked += CountStateEmployeeColumn(State, "WorkedOn12th2");
            countWorked += CountStateEmployeeColumn(State, "WorkedOn12th3");

            var hasWorked = countWorked > 0;

            if (hasWages != hasWorked)
            {
                //only valid if there are wages and no employees worked, OR there are no wages but employees are marked, otherwise its wrong.
                Errors.Add(new EFPError("The company has Suta Wages but has no employees marked as worked on the 12th of the month.", type: EFPErrorType.ProductionError, companyID: GetString("CompanyID"), companyName: GetFriendlyCompanyName(), errorID: 5011));
            }
        }

        #endregion

        #region Overall Validation Language

        //logic is rather complex for this one to handle special company/employee wide totals, because at times totals are only on the invididual employee
        //level, or only at the company level, or only on the whole file and not specific to a company.
        //because of this, I track two default values, and one additional method which knows more details
        [Method("OBSELETE - This is no longer used because Validate Total is smart enough to total per CompanyID")]
        public void ResetTotalForValidation(Syvetix.EFP.TotalType value)
        {
            //Don't have to do anything, because validate total is that much smarter now!
        }

        //for backwards compatability reasons, I've removed the reset language above and allowed it to still exist (we only need to reset at the start of a new company)
        //What is no longer required is this elaborat validation name, because we no stuff the total into the company being validated (which is useful
        //especially during output errors!  Its the only way to get out error messages clumped by company message!
        protected Dictionary<string, decimal> validationTotals = new Dictionary<string, decimal>();

        //added to keep totals going no matter what
        protected Dictionary<string, decimal> overallTotals = new Dictionary<string, decimal>();

        /// <summary>
        /// Records the value in both total stores, first through TotalForValidation2 and then here,
        /// and returns it unchanged so a spec can wrap a field and still write it. The enum name
        /// becomes the total name with underscores turned into spaces, and the company key is "[ID]
        /// " or "[NO COMPANY] ". Example: 12.50 for company C1 adds 12.50 under "[C1] " plus the
        /// name in validationTotals, and under the bare name in overallTotals.
        /// </summary>
        [Method("Accumulates the sum of the values passed into the Method over the course of the file creation so that the amount can be checked against a total function at the end of the file creation. If the value is a bool (true), then we will add 1 (can be used for Employees or Worked on 12th).")]
        public object TotalForValidation(Syvetix.EFP.TotalType Name, object value)
        {
            TotalForValidation2(Name, value);

            if (value != null)
            {
                var totalName = Name.ToString().Replace("_", " ");

                //inject our company, a blank is allowed so we can just track everything
                var companyID = GetString("CompanyID");
                if (companyID != null)
                {
                    //this is std convention for our totals stored in the total dictionary
                    companyID = "[" + companyID + "] ";
                }
                else
                {
                    companyID = "[NO COMPANY] ";
                }

                //store if it is there
                decimal returnValue = 0;

                //we do have some bool validations returning true or false to signify they happened (duh, Worked on 12th)
                if (value is bool)
                {
                    // A bool counts as 1 when true and 0 when false, so totals fed with flags
                    // count how many were set.
                    if ((bool)value)
                    {
                        returnValue = 1;
                    }
                }
                else
                {
                    // Other values go through ToString and decimal.TryParse with the current
                    // culture. Text that does not parse adds 0, because TryParse leaves
                    // returnValue at 0 on failure.
                    decimal.TryParse(value.ToString(), out returnValue);
                }

                // Entries are created at 0 on first use, so the additions below never look up a
                // missing key.
                if (!validationTotals.ContainsKey(companyID + totalName))
                {
                    validationTotals.Add(companyID + totalName, 0);
                }

                if (!overallTotals.ContainsKey(totalName))
                {
                    overallTotals.Add(totalName, 0);
                }

                // Every call adds the same amount to the bare name and to the current company's
                // bracketed entry. Each overall value therefore equals the sum of the per-company
                // entries for that name; the zero entries the validators insert do not change
                // that.
                overallTotals[totalName] += returnValue;
                validationTotals[companyID + totalName] = validationTotals[companyID + totalName] + returnValue;
            }

            return value;
        }

        /// <summary>
        /// Returns a boxed decimal. CompanySpecific reads the bracketed per-company key and Overall
        /// reads the bare name; a missing total, or any other classification, gives 0M rather than
        /// an error.
        /// </summary>
        [Method("Gets the current value of the accumulated total specified.")]
        public object GetRunningTotal(Syvetix.EFP.TotalType Name, Syvetix.EFP.TotalClassification TotalType)
        {
            var totalName = Name.ToString().Replace("_", " ");


            if (TotalType == Syvetix.EFP.TotalClassification.CompanySpecific)
            {
                //inject our company, a blank is allowed so we can just track everything
                var companyID = GetString("CompanyID");
                if (companyID != null)
                {
                    //this is std convention for our totals stored in the total dictionary
                    companyID = "[" + companyID + "] ";
                }
                else
                {
                    companyID = "[NO COMPANY] ";
                }

                if (validationTotals.ContainsKey(companyID + totalName))
                {
                    return validationTotals[companyID + totalName];
                }
            }
            else if(TotalType == Syvetix.EFP.TotalClassification.Overall)
            {
                if (overallTotals.ContainsKey(totalName))
                {
                    return overallTotals[totalName];
                }
            }

            return 0M;
        }

        #endregion

        #region Company Specific Validation

        //This add very little benefit, but since some tags do use "company totals" structures (that is they only capture and verify totals for a
        //single company at a time), we've added this second set of methods which ignore cases of no company (but only ones with a company), so
        //that when we need per company tallys AND overall tallys, we can one or the other with out having to add everything to a bunch of totals for 
        //our version of an application
        private class CompanyEmployeeStateKey : IEquatable<CompanyEmployeeStateKey>
        {
            /// <summary>
            /// Value key for ForEachSpecialForNyUnemploymentWithholding. Two keys are equal when
            /// CompanyID, EmployeeID and State all match with ordinal string equality, and the
            /// properties are set after construction.
            /// </summary>
            public CompanyEmployeeStateKey()
            {

            }

            public string CompanyID { get; set; }

            public string EmployeeID { get; set; }

            public string State { get; set; }

            public override string ToString()
            {
                return string.Format("C:{0} E:{1} S:{2}", CompanyID, EmployeeID, State);
            }

            /// <summary>
            /// Hashes the formatted "C:.. E:.. S:.." text, which is identical for keys with equal
            /// fields, so the hash agrees with Equals. Changing a property after the key is stored
            /// in a dictionary changes its hash and hides the entry.
            /// </summary>
            public override int GetHashCode()
            {
                return ToString().GetHashCode();
            }

            public override bool Equals(object obj)
            {
                // Returns false for null or for objects that are not keys before the field
                // comparison runs.
                return (obj is CompanyEmployeeStateKey) && Equals((CompanyEmployeeStateKey)obj);
            }

            public bool Equals(CompanyEmployeeStateKey other)
            {
                return this.CompanyID == other.CompanyID && this.EmployeeID == other.EmployeeID && this.State == other.State;
            }
        }

        /// <summary>
        /// Second store, used by TotalForValidation2. The outer key is the raw CompanyID, or an
        /// empty string when there is none, and the inner key is the total name; overallTotals2
        /// keeps the same names for the whole file.
        /// </summary>
        protected Dictionary<string, Dictionary<string, decimal>> validationTotals2 = new Dictionary<string, Dictionary<string, decimal>>();
        protected Dictionary<string, decimal> overallTotals2 = new Dictionary<string, decimal>();

        private object TotalForValidation2(Syvetix.EFP.TotalType Name, object value)
        {
            if (value != null)
            {
                var totalName = Name.ToString().Replace("_", " ");

                //inject our company, a blank is allowed so we can just track everything
                var companyID = GetString("CompanyID");
                // Unlike TotalForValidation, this uses no brackets and no "[NO COMPANY]" marker,
                // so totals recorded without a company are filed under the empty string.
                companyID = companyID ?? "";

                //store if it is there
                decimal returnValue = 0;

                //we do have some bool validations returning true or false to signify they happened (duh, Worked on 12th)
                if (value is bool)
                {
                    if ((bool)value)
                    {
                        returnValue = 1;
                    }
                }
                else
                {
                    decimal.TryParse(value.ToString(), out returnValue);
                }

                if (!validationTotals2.ContainsKey(companyID))
                {
                    validationTotals2.Add(companyID, new Dictionary<string, decimal>());
                }

                if (!validationTotals2[companyID].ContainsKey(totalName))
                {
                    validationTotals2[companyID].Add(totalName, 0);
                }

                if (!overallTotals2.ContainsKey(totalName))
                {
                    overallTotals2.Add(totalName, 0);
                }

                overallTotals2[totalName] += returnValue;
  
                validationTotals2[companyID][totalName] = validationTotals2[companyID][totalName] + returnValue;
            }

            return value;
        }
        /// <summary>
        /// Reads the nested store. CompanySpecific looks under the raw CompanyID and is skipped
        /// entirely when GetString yields null. Overall reads overallTotals2. Names not found there
        /// return 0M.
        /// </summary>
        private object GetRunningTotal2(Syvetix.EFP.TotalType Name, Syvetix.EFP.TotalClassification TotalType)
        {
            var totalName = Name.ToString().Replace("_", " ");

            if (TotalType == Syvetix.EFP.TotalClassification.CompanySpecific)
            {
                //inject our company, a blank is allowed so we can just track everything
                var companyID = GetString("CompanyID");
                if (companyID != null)
                {
                    if (validationTotals2[companyID].ContainsKey(totalName))
                    {
                        return validationTotals2[companyID][totalName];
                    }
                }
            }
            else if (TotalType == Syvetix.EFP.TotalClassification.Overall)
            {
                if (overallTotals2.ContainsKey(totalName))
                {
                    return overallTotals2[totalName];
                }
            }

            return 0M;
        }

        #endregion

        /// <summary>
        /// Compares the per-company accumulated total with the value the spec is about to write and
        /// logs a production error (ID 5015 by default) when they differ; the value is returned
        /// unchanged either way. Decimal equality ignores trailing zeros, so an accumulated 1234.50
        /// matches "1234.5", while 1234.49 does not.
        /// </summary>
        [Method("Checks the value against the accumulated total for a given company, if different adds a validation error.")]
        public object ValidateTotal(Syvetix.EFP.TotalType Name, object value, int ErrorID = 5015)
        {
            if (value != null)
            {
                var totalName = Name.ToString().Replace("_", " ");

                //inject our company, a blank is allowed so we can just track everything
                var companyID = GetString("CompanyID");
                if (companyID != null)
                {
                    //this is std convention for our totals stored in the total dictionary
                    companyID = "[" + companyID + "] ";
                }
                else
                {
                    //if the companyID wasn't there, we still need to look for our overrall totals with this no companyID bit
                    companyID = "[NO COMPANY] ";
                }




                // A value that does not parse as a decimal is compared as 0, so it passes only
                // when nothing, or only zeros, were accumulated.
                decimal checkValue = 0;
                decimal.TryParse(value.ToString(), out checkValue);

                // Creates a zero entry when nothing was accumulated under this company and name.
                // Checking a total that was never recorded then compares against 0, and the new
                // entry later shows up in Totals.
                if (!validationTotals.ContainsKey(companyID + totalName))
                {
                    validationTotals[companyID + totalName] = 0;
                }

                // The message prints both numbers with two decimals, so amounts that differ only
                // beyond the second decimal look equal in the text even though the comparison is
                // exact.
                if (validationTotals[companyID + totalName] != checkValue)
                {
                    Errors.Add(new EFPError(string.Format("The specification failed to validate its total '{0}'.  The accumulated total {1} in the file was not equal to the total {2}.", totalName, validationTotals[companyID + totalName].ToString("f2"), checkValue.ToString("f2")), type: EFPErrorType.ProductionError, companyID: GetString("CompanyID"), employeeID: GetString("EmployeeID"), companyName: GetFriendlyCompanyName(), errorID: ErrorID));
                }
            }
            return value;
        }

        /// <summary>
        /// Runs the same check against the file-wide total, without the company prefix. A name that
        /// was never accumulated is compared against a new 0 entry in overallTotals.
        /// </summary>
        [Method("Checks the value against the accumulated totals in the file (ignoring totals specific to a company), if different adds a validation error.")]
        public object ValidateOverallTotal(Syvetix.EFP.TotalType Name, object value, int ErrorID = 5015)
        {
            if (value != null)
            {
                var totalName = Name.ToString().Replace("_", " ");

                decimal checkValue = 0;
                decimal.TryParse(value.ToString(), out checkValue);

                if (!overallTotals.ContainsKey(totalName))
                {
                    overallTotals[totalName] = 0;
                }


                if (overallTotals[totalName] != checkValue)
                {
                    Errors.Add(new EFPError(string.Format("The specification failed to validate its overall total '{0}'.  The accumulated overall total {1} in the file was not equal to the total {2}.", totalName, overallTotals[totalName].ToString("f2"), checkValue.ToString("f2")), type: EFPErrorType.ProductionError, companyID: GetString("CompanyID"), employeeID: GetString("EmployeeID"), companyName: GetFriendlyCompanyName(), errorID: ErrorID));
                }
            }
            return value;
        }

        /// <summary>
        /// Private method with the same behaviour as ValidateOverallTotal; it reads overallTotals
        /// rather than overallTotals2.
        /// </summary>
        private object ValidateOverallTotal2(Syvetix.EFP.TotalType Name, object value, int ErrorID = 5015)
        {
            if (value != null)
            {
                var totalName = Name.ToString().Replace("_", " ");

                decimal checkValue = 0;
                decimal.TryParse(value.ToString(), out checkValue);

                if (!overallTotals.ContainsKey(totalName))
                {
                    overallTotals[totalName] = 0;
                }


                if (overallTotals[totalName] != checkValue)
                {
                    Errors.Add(new EFPError(string.Format("The specification failed to validate its overall total '{0}'.  The accumulated overall total {1} in the file was not equal to the total {2}.", totalName, overallTotals[totalName].ToString("f2"), checkValue.ToString("f2")), type: EFPErrorType.ProductionError, companyID: GetString("CompanyID"), employeeID: GetString("EmployeeID"), companyName: GetFriendlyCompanyName(), errorID: ErrorID));
                }
            }
            return value;
        }

        /// <summary>
        /// Runs an unanchored, case-insensitive search, so a match anywhere in Text passes, and the
        /// pattern needs ^ and $ to require a full match. When nothing matches, the value argument
        /// becomes the error message. Text is returned as passed, even when null.
        /// </summary>
        [Method("Validates the string against a regular expression, value is used for the error message if there is no match.  The input text is returned no matter the result of the validation")]
        public string ValidateRegEx(string Text, string RegEx, string value, Severity Severity = Severity.Error, int ErrorID = 5015)
        {
            // An invalid pattern makes the Regex constructor throw ArgumentException instead of
            // logging an error.
            Regex regEx = new Regex(RegEx, RegexOptions.IgnoreCase);

            // Null is searched as an empty string, so a pattern that can match empty text, such as
            // "^$" or ".*", accepts it.
            string TextToSearch = (Text == null ? "" : Text);

            MatchCollection matchCollection = regEx.Matches(TextToSearch);

            if (matchCollection.Count <= 0)
            {
                Errors.Add(new EFPError(value, type: EFPErrorType.ProductionError, companyID: GetString("CompanyID"), employeeID: GetString("EmployeeID"), companyName: GetFriendlyCompanyName(), errorID: ErrorID));
            }

            return Text;
        }

        #endregion

        #region EFP Specific Fields

        protected int specLine = 0;
        protected int specPosition = 0;

        #endregion

    }
}
