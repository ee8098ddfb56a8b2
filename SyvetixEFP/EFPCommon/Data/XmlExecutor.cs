using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Syvetix.EFP;

namespace Syvetix.EFPCommon.Data
{
    /*
     * THE SPEC GRAMMAR
     *
     * A spec is an XML document. The children of its root element (of any name) are the steps,
     * run in document order. Each element names a public method of the executor (the creator)
     * that carries one of these attributes:
     *   [Method]            called once. Its result goes to the enclosing element's value; at the
     *                       top, in a loop or in a condition, it goes to the creator's output
     *                       (Write). A void method is a side effect only.
     *   [LoopingMethod]     returns rows. Each row is pushed on the data stack, the children run,
     *                       and the row is popped, so inner loops and Get read the outer rows.
     *   [ConditionalMethod] returns bool. The children run only when it is true.
     * A loop or a condition passes its children's results on to where its own would go.
     *
     * Arguments bind by parameter name:
     *   Name="text"          an attribute. Text in braces, Name="{Get SSN}", is an inline call of a
     *                        [TextMethod]: its first word names the method, a word Param=text binds
     *                        that parameter and a bare word binds value.
     *   <Name>...</Name>     a child element named as a parameter of its parent: its content.
     *   value                the element's own content: its text, or the results of its child
     *                        elements. One result is passed as it is; several are joined as text.
     *   missing              an enum parameter T takes the executor's Default{T} property when it
     *                        has one (DefaultSsnFormat); any other takes its default value.
     * Text converts to the parameter's type: int, decimal, bool, DateTime (invariant culture),
     * enums by member name, char (its first character); string and object take it as it is.
     *
     * Get reads the variables that SetVariable stores, then the data stack from the top down.
     *
     * An element that names no such method, an argument that does not convert, or an exception in
     * a method adds an EFPError of type FrameworkError naming the spec line and position; that step
     * is skipped and the run goes on.
     */

    /// <summary>
    /// The interpreter of specs: runs a spec over an IDataProvider by calling the spec-callable
    /// methods of the class that derives from it.
    /// </summary>
    public abstract class XmlExecutor
    {
        #region Attributes

        [AttributeUsage(AttributeTargets.Method)]
        public class Method : Attribute
        {
            public Method(string description)
            {
                Description = description;
            }

            public string Description { get; private set; }
        }

        /// <summary>
        /// The method may also be called inline, in braces, in an attribute value.
        /// </summary>
        [AttributeUsage(AttributeTargets.Method)]
        public class TextMethod : Attribute
        {
        }

        [AttributeUsage(AttributeTargets.Method)]
        public class ConditionalMethod : Attribute
        {
            public ConditionalMethod(string description)
            {
                Description = description;
            }

            public string Description { get; private set; }
        }

        [AttributeUsage(AttributeTargets.Method)]
        public class LoopingMethod : Attribute
        {
            /// <summary>
            /// The set of data fields that a loop puts on the stack, for the spec editor.
            /// </summary>
            public enum AvailableFieldType
            {
                None,
                CanadaCompany,
                CanadaSubmitter,
                Company,
                Company940ScheduleRs,
                Company940StateCreditReductions,
                Employee,
                LocalCompany,
                LocalEmployee,
                LocalSubmitter,
                NumericEmployee,
                RecipientT4,
                RecipientT4A,
                RecipientT5,
                StatEmployee,
                StateCompany,
                StateSubmitter,
                TaxLiability,
                Vendor1042S,
                Vendor1098C,
                Vendor1098E,
                Vendor1098T,
                Vendor1099B,
                Vendor1099Div,
                Vendor1099Int,
                Vendor1099K,
                Vendor1099Misc,
                Vendor1099Oid,
                Vendor1099Patr,
                Vendor1099R,
                Vendor1099S,
                Vendor1099_BasicColumns,
                VendorW2G,
                Worksite
            }

            public LoopingMethod(string description, AvailableFieldType fieldType = AvailableFieldType.None)
            {
                Description = description;
                FieldType = fieldType;
            }

            public string Description { get; private set; }
            public AvailableFieldType FieldType { get; private set; }
        }

        /// <summary>
        /// The jurisdiction ("US", "US-IN") a method serves, for the spec editor.
        /// </summary>
        [AttributeUsage(AttributeTargets.Method)]
        public class Jurisdiction : Attribute
        {
            public Jurisdiction(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }

        /// <summary>
        /// The form ("1099-MISC", "W-2G") a method serves, for the spec editor.
        /// </summary>
        [AttributeUsage(AttributeTargets.Method)]
        public class AtlasType : Attribute
        {
            public AtlasType(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }

        #endregion

        #region Formats

        public enum SsnFormat
        {
            NoDashes,
            Dashes
        }

        public enum EinFormat
        {
            NoDashes,
            Dash
        }

        public enum PhoneFormat
        {
            NoDashes,
            Dashes,
            Parentheses
        }

        public enum NameFormat
        {
            /// <summary>Surname first, then the given names.</summary>
            TwoNames
        }

        public enum Severity
        {
            Error,
            Warning
        }

        #endregion

        protected IDataProvider dataProvider;

        public List<EFPError> Errors { get; private set; }

        private readonly List<Dictionary<string, object>> dataStack = new List<Dictionary<string, object>>();
        private readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        protected XmlExecutor()
        {
            Errors = new List<EFPError>();
        }

        #region Running a spec

        /// <summary>
        /// Runs the spec over dataProvider, which the caller has set.
        /// </summary>
        protected void Execute(byte[] spec)
        {
            XDocument document;
            using (MemoryStream stream = new MemoryStream(spec))
            {
                document = XDocument.Load(stream, LoadOptions.SetLineInfo);
            }
            foreach (XElement step in document.Root.Elements())
            {
                Run(step, null);
            }
        }

        /// <summary>
        /// Receives a result that reaches the top of the spec, a loop or a condition.
        /// </summary>
        protected virtual void Write(object value)
        {
        }

        // Runs one element. Its results go to sink, or to Write when sink is null.
        private void Run(XElement element, List<object> sink)
        {
            MethodInfo method = GetType().GetMethod(element.Name.LocalName, BindingFlags.Public | BindingFlags.Instance);
            if (method == null || !(IsDefined<Method>(method) || IsDefined<LoopingMethod>(method) || IsDefined<ConditionalMethod>(method)))
            {
                AddFrameworkError(element, "The spec element '" + element.Name.LocalName + "' is not a method of the " + GetType().Name + ".");
                return;
            }
            object result;
            try
            {
                result = Invoke(element, method);
            }
            catch (Exception err)
            {
                if (err is TargetInvocationException && err.InnerException != null)
                {
                    err = err.InnerException;
                }
                AddFrameworkError(element, "The spec element '" + element.Name.LocalName + "' failed: " + err.Message);
                return;
            }
            if (IsDefined<LoopingMethod>(method))
            {
                foreach (Dictionary<string, object> row in (IEnumerable<Dictionary<string, object>>)result ?? new Dictionary<string, object>[0])
                {
                    dataStack.Add(row);
                    RunBody(element, sink);
                    dataStack.RemoveAt(dataStack.Count - 1);
                }
            }
            else if (IsDefined<ConditionalMethod>(method))
            {
                if ((bool)result)
                {
                    RunBody(element, sink);
                }
            }
            else if (method.ReturnType != typeof(void))
            {
                if (sink != null)
                {
                    sink.Add(result);
                }
                else
                {
                    Write(result);
                }
            }
        }

        private void RunBody(XElement element, List<object> sink)
        {
            foreach (XElement child in element.Elements().Where(c => !IsParameterElement(c)))
            {
                Run(child, sink);
            }
        }

        private static bool IsDefined<T>(MethodInfo method) where T : Attribute
        {
            return method.IsDefined(typeof(T), true);
        }

        private bool IsParameterElement(XElement element)
        {
            MethodInfo parent = GetType().GetMethod(element.Parent.Name.LocalName, BindingFlags.Public | BindingFlags.Instance);
            return parent != null && parent.GetParameters().Any(p => p.Name == element.Name.LocalName);
        }

        private object Invoke(XElement element, MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo p = parameters[i];
                XAttribute attribute = element.Attribute(p.Name);
                XElement parameterElement = element.Elements(p.Name).FirstOrDefault();
                object given = null;
                bool isGiven = true;
                if (attribute != null)
                {
                    given = TextArgument(element, attribute.Value);
                }
                else if (parameterElement != null)
                {
                    given = Content(parameterElement);
                }
                else if (p.Name == "value" && !IsBodyOf(method))
                {
                    given = Content(element);
                    isGiven = given != null;
                }
                else
                {
                    isGiven = false;
                }
                args[i] = isGiven ? ConvertTo(given, p.ParameterType, p.Name) : MissingArgument(p);
            }
            return method.Invoke(this, args);
        }

        // The children of a loop or a condition are its body, not its value.
        private static bool IsBodyOf(MethodInfo method)
        {
            return IsDefined<LoopingMethod>(method) || IsDefined<ConditionalMethod>(method);
        }

        // The value of an element's content: its text and the results of its child elements.
        private object Content(XElement element)
        {
            List<object> values = new List<object>();
            foreach (XNode node in element.Nodes())
            {
                if (node is XText)
                {
                    if (((XText)node).Value.Trim().Length > 0)
                    {
                        values.Add(((XText)node).Value);
                    }
                }
                else if (node is XElement && !IsParameterElement((XElement)node))
                {
                    Run((XElement)node, values);
                }
            }
            if (values.Count == 0)
            {
                return null;
            }
            return values.Count == 1 ? values[0] : string.Concat(values.Select(ToText));
        }

        private object TextArgument(XElement element, string text)
        {
            if (!(text.StartsWith("{") && text.EndsWith("}")))
            {
                return text;
            }
            string[] words = text.Substring(1, text.Length - 2).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            MethodInfo method = words.Length == 0 ? null : GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance);
            if (method == null || !IsDefined<TextMethod>(method))
            {
                throw new ArgumentException("'" + text + "' does not call a text method.");
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo p = parameters[i];
                string word = words.Skip(1).FirstOrDefault(w => w.StartsWith(p.Name + "="));
                if (word == null && p.Name == "value")
                {
                    word = words.Skip(1).FirstOrDefault(w => !w.Contains("="));
                }
                args[i] = word == null ? MissingArgument(p) : ConvertTo(word.Substring(word.IndexOf('=') + 1), p.ParameterType, p.Name);
            }
            return method.Invoke(this, args);
        }

        private object MissingArgument(ParameterInfo p)
        {
            if (p.ParameterType.IsEnum)
            {
                PropertyInfo defaultProperty = GetType().GetProperty("Default" + p.ParameterType.Name);
                if (defaultProperty != null && defaultProperty.PropertyType == p.ParameterType)
                {
                    return defaultProperty.GetValue(this, null);
                }
            }
            if (p.HasDefaultValue)
            {
                return p.DefaultValue;
            }
            return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
        }

        private static object ConvertTo(object value, Type type, string name)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || target.IsInstanceOfType(value))
            {
                return value;
            }
            string text = ToText(value);
            try
            {
                if (target == typeof(string))
                {
                    return text;
                }
                if (target.IsEnum)
                {
                    return Enum.Parse(target, text.Trim(), true);
                }
                if (target == typeof(char))
                {
                    return text.Length == 0 ? ' ' : text[0];
                }
                if (text.Trim().Length == 0 && type != target)
                {
                    return null;
                }
                return Convert.ChangeType(text.Trim(), target, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                throw new ArgumentException("The value '" + text + "' of " + name + " is not a " + target.Name + ".");
            }
        }

        /// <summary>
        /// The text form of a value: numbers in the invariant culture, dates as yyyy-MM-dd.
        /// </summary>
        protected static string ToText(object value)
        {
            if (value == null)
            {
                return "";
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private void AddFrameworkError(IXmlLineInfo at, string message)
        {
            Errors.Add(new EFPError(message + " (spec line " + at.LineNumber + ", position " + at.LinePosition + ")", type: EFPErrorType.FrameworkError, companyID: GetString("CompanyID"), employeeID: GetString("EmployeeID"), companyName: GetFriendlyCompanyName()));
        }

        #endregion

        #region Data

        [Method("Gets the data (typed) from either our stored variables or from the underlying data stack for the column name defined in the value. If it does not exist at the top of the data stack, it will continue to look into the stack until it finds the data.  If the column exists no where it returns null."), TextMethod]
        public virtual object Get(string value)
        {
            if (value == null)
            {
                return null;
            }
            if (variables.ContainsKey(value))
            {
                return variables[value];
            }
            for (int i = dataStack.Count - 1; i >= 0; i--)
            {
                if (dataStack[i].ContainsKey(value))
                {
                    return dataStack[i][value];
                }
            }
            return null;
        }

        /// <summary>
        /// Get as text; null when the column is nowhere.
        /// </summary>
        public string GetString(string col)
        {
            object value = Get(col);
            return value == null ? null : ToText(value);
        }

        [Method("Stores the value under the name, for Get to read.")]
        public void SetVariable(string Name, object value)
        {
            variables[Name] = value;
        }

        /// <summary>
        /// The name of the company on the stack for error messages: its CompanyName, else its CompanyID.
        /// </summary>
        public string GetFriendlyCompanyName()
        {
            return GetString("CompanyName") ?? GetString("CompanyID");
        }

        [Method("Returns the ReportingDate of the data on the stack.")]
        public DateTime GetReportingDate()
        {
            object date = Get("ReportingDate");
            if (date is DateTime)
            {
                return (DateTime)date;
            }
            DateTime parsed;
            if (date != null && DateTime.TryParse(date.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            {
                return parsed;
            }
            throw new InvalidOperationException("The data has no ReportingDate.");
        }

        /// <summary>
        /// Adds an error for a birth date that is in the future or before 1900; a missing one passes.
        /// </summary>
        public void ValidateBirthDate(DateTime? birthDate)
        {
            if (birthDate.HasValue && (birthDate.Value.Year < 1900 || birthDate.Value > DateTime.Today))
            {
                Errors.Add(new EFPError("The birth date " + birthDate.Value.ToString("d", CultureInfo.InvariantCulture) + " is not valid.", type: EFPErrorType.ProductionError, companyID: GetString("CompanyID"), employeeID: GetString("EmployeeID"), companyName: GetFriendlyCompanyName(), fieldName: "BirthDate"));
            }
        }

        #endregion

        #region Formatting

        private static string Digits(string value)
        {
            return new string((value ?? "").Where(char.IsDigit).ToArray());
        }

        [Method("Formats a social security number: NoDashes 123456789, Dashes 123-45-6789.")]
        public string FormatSSN(string value, SsnFormat Format)
        {
            string digits = Digits(value);
            return Format == SsnFormat.Dashes && digits.Length == 9 ? digits.Substring(0, 3) + "-" + digits.Substring(3, 2) + "-" + digits.Substring(5) : digits;
        }

        [Method("Formats an employer identification number: NoDashes 123456789, Dash 12-3456789.")]
        public string FormatEIN(string value, EinFormat Format)
        {
            string digits = Digits(value);
            return Format == EinFormat.Dash && digits.Length == 9 ? digits.Substring(0, 2) + "-" + digits.Substring(2) : digits;
        }

        [Method("Formats a 10 digit phone number: NoDashes 5551234567, Dashes 555-123-4567, Parentheses (555)123-4567.")]
        public string FormatPhone(string value, PhoneFormat Format)
        {
            string digits = Digits(value);
            if (digits.Length != 10 || Format == PhoneFormat.NoDashes)
            {
                return digits;
            }
            return (Format == PhoneFormat.Parentheses ? "(" + digits.Substring(0, 3) + ")" : digits.Substring(0, 3) + "-") + digits.Substring(3, 3) + "-" + digits.Substring(6);
        }

        [Method("Formats a person's name: TwoNames puts the surname (the last word) first, e.g. SMITH JOHN.")]
        public string FormatName(string value, NameFormat Format)
        {
            string[] words = (value ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2)
            {
                return string.Join(" ", words);
            }
            return words[words.Length - 1] + " " + string.Join(" ", words.Take(words.Length - 1));
        }

        [Method("Removes each of the Characters from the value.")]
        public string StripCharacters(string Characters, string value)
        {
            return new string((value ?? "").Where(c => !(Characters ?? "").Contains(c)).ToArray());
        }

        [Method("Removes the characters that are not ASCII.")]
        public string RemoveNonASCII(string value)
        {
            return new string((value ?? "").Where(c => c < 128).ToArray());
        }

        [Method("Formats a number with a .NET format (0.00, 000000); ImpliedDecimal writes cents without the point (12.34 gives 1234).")]
        public string FormatNumber(decimal value, string Format = "0.00", bool ImpliedDecimal = false)
        {
            if (ImpliedDecimal)
            {
                value = Math.Round(value * 100, MidpointRounding.AwayFromZero);
                return value.ToString(Format.Contains(".") ? "0" : Format, CultureInfo.InvariantCulture);
            }
            return value.ToString(Format, CultureInfo.InvariantCulture);
        }

        [Method("Formats a date with a .NET format (MMddyyyy); no date gives an empty text.")]
        public string FormatDate(DateTime? value, string Format = "MMddyyyy")
        {
            return value.HasValue ? value.Value.ToString(Format, CultureInfo.InvariantCulture) : "";
        }

        #endregion
    }
}
