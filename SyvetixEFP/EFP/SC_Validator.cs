/*
 * Blocks South Carolina withholding payments made too late for their quarter. It matches
 * jurisdiction "US-SC" for any submission and atlas type. Validate runs the deadline check only
 * for Payment submissions with atlas type "Withholding".
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class SC_Validator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return true;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return true;
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return jurisdiction == "US-SC";
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType,
            string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName,
            Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            var validationErrors = new List<EFPError>();
            if (submissionType == SubmissionType.Payment && atlasType == "Withholding")
            {
                // check global payment quarter acceptability
                CheckIfStateWillStillAcceptThisPayment(reportingPeriodEnd, companyID, companyName, validationErrors);
            }
            return validationErrors;
        }

        /// <summary>
        /// Rounds reportingPeriodEnd up to the last day of its calendar quarter, then takes the
        /// last day of the following month and compares the current local time against the start of
        /// the next day.
        /// </summary>
        private void CheckIfStateWillStillAcceptThisPayment(DateTime reportingPeriodEnd, string companyID, string companyName, List<EFPError> result)
        {
            // if today's date is past the last day of the month after the quarter end, don't allow it
            var lastMonthOfQuarter = ((reportingPeriodEnd.Month + 2) / 3) * 3;
            // For a period ending in month 2, (2 + 2) / 3 * 3 gives month 3, so this is day 31 of
            // month 3; month 12 stays 12.
            var lastDayOfQuarter = new DateTime(reportingPeriodEnd.Year, lastMonthOfQuarter, DateTime.DaysInMonth(reportingPeriodEnd.Year, lastMonthOfQuarter)).Date;
            var dueDateMonth = lastDayOfQuarter.AddMonths(1);
            // Continuing the example, one month on is month 4, whose last day is 30; adding a day
            // puts the deadline at the first instant of month 5, so payments are accepted through
            // all of day 30.
            var dueDate = new DateTime(dueDateMonth.Year, dueDateMonth.Month, DateTime.DaysInMonth(dueDateMonth.Year, dueDateMonth.Month)).Date.AddDays(1);

            if (DateTime.Now > dueDate)
            {
                // This is CannotSubmit with severity Blocker, code 3042, on the
                // ReportingPeriodEndDate field.
                var error = new EFPError("SC Withholding payments can only be made up until the last day of the month after the quarter to which the payment will apply.", EFPErrorType.CannotSubmit, EFPErrorSeverity.Blocker, companyID, null, companyName, "ReportingPeriodEndDate", null, 3042, null);
                result.Add(error);
            }
        }
    }
}
