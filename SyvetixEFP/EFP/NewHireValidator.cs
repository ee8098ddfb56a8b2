/*
 * Reports when a new hire filing has no employees to cover. It matches Filing submissions with
 * atlas type "New Hire" in any jurisdiction.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class NewHireValidator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return submissionType == SubmissionType.Filing;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return atlasType == "New Hire";
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return true;
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType,
            string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName,
            Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            var validationErrors = new List<EFPError>();
            // The count is requested for companyID over the reporting period; any result below one
            // adds a single error.
            if (dataProvider.TotalNewHireEmployees(companyID, reportingPeriodStart, reportingPeriodEnd) < 1)
            {
                // The error has type Error but severity Informational, code 3009, with no field
                // name.
                validationErrors.Add(new EFPError("Unable to find any payroll information that would apply to this filing.", EFPErrorType.Error, EFPErrorSeverity.Informational, companyID, null, companyName, null, null, 3009, null));
            }
            return validationErrors;
        }
    }
}
