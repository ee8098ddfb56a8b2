/*
 * Runs pre-build checks for state unemployment filings. It applies to Filing and FilingAndPayment
 * submissions, to atlas types containing Unemployment but not Annual, and to five-character
 * jurisdictions. Validate takes the state code from the jurisdiction and loads the state company
 * record. It then checks the required payroll columns, compares the stored SUTA wage base with the
 * one the web service returns, and adds an Illinois monthly-filer notice. When called after the
 * file is built it returns no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syvetix.EFP.EFPCommon;

namespace Syvetix.EFP
{
    public class StateUIValidator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            if (submissionType == SubmissionType.Filing || submissionType ==
                SubmissionType.FilingAndPayment)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SupportsAtlasType(string atlasType)
        {
            //Just Unemployment, not Annual Unemployment nor Withholding
            if (atlasType.Contains("Unemployment") && !atlasType.Contains("Annual"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            //jurisdiction string format is "US-TX"
            if (jurisdiction.Length == 5)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType ,int sourceWorkspaceID, string atlasType, string jurisdiction, Int32 atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, String companyID, String companyName, Dictionary<string, object> company, EFPCommon.EFPWebServiceSpace.FilingInfo fileInfo, EFPCommon.EFPWebServiceSpace.PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            List<EFPError> preBuildValidationErrors = new List<EFPError>();
            

            // Takes characters 3 and 4 of the jurisdiction; for example, US-TX gives TX.
            string state = jurisdiction.Substring(3, 2);

            var stateCompany = EFPCore.GetStateCompany(dataProvider, companyID, state);

            // All checks run only before the file build; with validateAfterFileBuild true, an
            // empty list is returned.
            if (!validateAfterFileBuild)
            {
                List<String> payrollColumnsToVerify = new List<string>()
                        { "QuarterlySutaWages", "MonthlySutaWages" };
                if (atlasType.Contains("Withholding"))
                {
                    payrollColumnsToVerify.Add("QuarterlyStateWages");
                }
                // fileInfo must not be null here, since its ZeroWageFilingRequired flag is passed
                // to the column check.
                preBuildValidationErrors.AddRange(EFPCore.CheckPayrollColumns(companyID, companyName, state, "State", dataProvider, payrollColumnsToVerify, fileInfo.ZeroWageFilingRequired));

                // The flag is passed by value, so the non-profit decision made in
                // CheckSutaWageBase does not come back to this method.
                bool isNonProfit = false;
                CheckSutaWageBase(jurisdiction, reportingPeriodStart, isNonProfit, stateCompany, companyID, companyName, preBuildValidationErrors);

                // A period ending in month 3, 6, 9 or 12 passes the modulo test. For example, June
                // gives 6 % 3 == 0, so a monthly Illinois unemployment filer gets this cautionary
                // notice.
                if (jurisdiction == "US-IL" && atlasType == "Unemployment" && reportingPeriodEnd.Month % 3 == 0 && company.ContainsKey("PaymentFrequency") &&
                    (String)company["PaymentFrequency"] == "Monthly")
                {
                    preBuildValidationErrors.Add(new EFPError("These totals represent the full quarter's data because Illinois requires that monthly filers include the full quarter's information when reporting the last month in the quarter", EFPErrorType.Error,
                        EFPErrorSeverity.Cautionary, companyID, null, companyName));
                }
            }           
           
            return preBuildValidationErrors;
        }

        /// <summary>
        /// Adds at most one wage-base warning: 3008 when no stored wage base exists, or 3007 when
        /// it differs from the derived one. Non-profits and a missing state company get none.
        /// </summary>
        private static void CheckSutaWageBase(string jurisdiction, DateTime reportingPeriodStart, bool isNonProfit,
            Dictionary<string, object> stateCompany, String companyID, String companyName, List<EFPError> preBuildValidationErrors)
        {
            if (stateCompany == null)
            {
                return;
            }
            // The non-profit flag, and the EIN override below, apply only when IsNonProfit holds a
            // non-null value.
            if (stateCompany.ContainsKey("IsNonProfit") && stateCompany["IsNonProfit"] != null)
            {
                isNonProfit = (bool)stateCompany["IsNonProfit"];
                //This EIN belongs to a non-profit that isn't correctly marked as one.
                if (stateCompany.ContainsKey("EIN") && (string)stateCompany["EIN"] == "77-0166289")
                {
                    isNonProfit = true;
                }
            }
            // The wage base is fetched before the non-profit test, so the web service is called
            // even for non-profits.
            decimal wageBase = EFPWebService.Client.GetWageBaseForJurisdicationAndStartDate(jurisdiction,
                reportingPeriodStart);
            if (!isNonProfit) //If Non-Profit Org., then ignores the SutaWageBase retrieved from the StateCompany
            {
                if (stateCompany.ContainsKey("SutaWageBase") && stateCompany["SutaWageBase"] != null)
                {
                    if ((decimal)stateCompany["SutaWageBase"] != wageBase)
                    {
                        // Built as 2170000 with scale 2, which is 21700.00; for US-RI, a stored
                        // value equal to it passes.
                        decimal rhodeIsland1ForMostEmployers =
                            new decimal(2170000, 0, 0, false, 2);
                        String riExceptionMessage = "";
                        if (jurisdiction == "US-RI")
                        {
                            //Just output a warning for employers with an experience rate >= 9.79 instead of have to change that value every year
                            if ((decimal)stateCompany["SutaWageBase"] == rhodeIsland1ForMostEmployers)
                            {
                                return; //allow to pass validation if wage base 1, even though it doesn't match what we'd derive
                            }
                            else
                            {
                                // Otherwise the suffix gives this constant, formatted as currency
                                // in the current culture, as the alternative to the derived base.
                                riExceptionMessage = " for most employers or " + rhodeIsland1ForMostEmployers.ToString("c") +
                                    " for employers with an experience rate of 9.79 or higher";
                            }
                        }
                        String localJurdName = EFPWebService.Client.GetLocalJurisdictionNameFromLocalJurisdiction(jurisdiction);
                        String[] vowelArray = { "A", "E", "I", "O", "U" };
                        String article;
                        if (vowelArray.Contains(localJurdName[0].ToString().ToUpper()))
                        {
                            article = "an";
                        }
                        else
                        {
                            article = "a";
                        }
                        // The placeholders are {0} article, {4} local name, {5} stored wage base,
                        // {1} reporting year, {2} derived base, and {3} the Rhode Island suffix or
                        // empty. Example: a stored 9000 against a derived 9500 gives a 3007
                        // warning quoting both amounts.
                        String wageBaseErrorMessage = string.Format("Syvetix Online found {0} {4} unemployment wagebase of {5:C} within your payroll system but the {4} wagebase for {1} is actually {2:C}{3}.  Please either correct the wagebase within your accounting package and re-run any applicable SUTA report or else click \"View\" to directly alter the wagebase that will be included in your return without adjusting any other data.", article, reportingPeriodStart.Year.ToString(), wageBase, riExceptionMessage, localJurdName, stateCompany["SutaWageBase"]);
                        preBuildValidationErrors.Add(new EFPError(wageBaseErrorMessage, EFPErrorType.Warning,
                            EFPErrorSeverity.Serious, companyID, null, companyName, "SutaWageBase"
                            , null, 3007));
                    }
                }
                else
                {
                    // For a company that is not a non-profit, a missing or null SutaWageBase is
                    // reported rather than compared.
                    preBuildValidationErrors.Add(new EFPError("No wage base was found for this state filing.",
                        EFPErrorType.Warning,
                        EFPErrorSeverity.Serious, companyID, null, companyName, "SutaWageBase"
                        , null, 3008));
                }
            }
        }
    }
}
