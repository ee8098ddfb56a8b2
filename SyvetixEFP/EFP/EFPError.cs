/*
 * Describes one error: its message, type, severity, the company or employee it concerns, an
 * optional agency ID and an attached object. The constructor fills a display name for who the
 * error concerns, and ToString renders a one-line summary.
 */
namespace Syvetix.EFP
{
    public class EFPError
    {
        public EFPError()
        { }

        public EFPError(string error, EFPErrorType type = EFPErrorType.Other, EFPErrorSeverity severity = EFPErrorSeverity.Error, string companyID = null, string employeeID = null, string companyName = null, string fieldName = null, string agencyErrorID = null, int errorID = 0, object errorObject = null)
        {
            Message = error;
            ErrorType = type;
            CompanyID = companyID;
            EmployeeID = employeeID;
            DataColumn = fieldName;
            Severity = severity;

            FriendlyWho = companyName;
            // FriendlyWho falls back only when no company name is given: with employeeID "42" it
            // becomes "Employee ID# 42", and with no employee it is "Company". An empty employeeID
            // still takes the employee branch.
            if (FriendlyWho == null)
            {
                if (employeeID == null)
                {
                    FriendlyWho = "Company";
                }
                else
                {
                    FriendlyWho = "Employee ID# " + employeeID;
                }
            }

            ErrorID = errorID;
            AgencyErrorID = agencyErrorID;
            ErrorObject = errorObject;
        }

        public string CompanyID { get; set; }
        public string EmployeeID { get; set; }
        public string DataColumn { get; set; }
        public EFPErrorSeverity Severity { get; set; }
        public EFPErrorType ErrorType { get; set; }
        public string Message { get; set; }
        public string ErrorCode { get; set; }
        public int ErrorID { get; set; }
        public string AgencyErrorID { get; set; }
        public string FriendlyWho { get; set; }
        public object ErrorObject { get; set; }

        /// <summary>
        /// Example: message "Bad SSN" with the default severity and type and employee "42" gives
        /// "Bad SSN (Error) (Other) E:42"; null or empty IDs add nothing.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} ({1}) ({2}){3}{4}",
            Message
            , Severity.ToString()
            , ErrorType.ToString()
            , (CompanyID != null && CompanyID.Length > 0 ? " C:" + CompanyID : "")
            , (EmployeeID != null && EmployeeID.Length > 0 ? " E:" + EmployeeID : "")) ;
        }
    }
}
