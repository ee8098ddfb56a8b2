/*
 * Runs pre-build checks for one company's e-filing and appends each problem as an EFPError to a
 * list the caller supplies; the list is only added to, never cleared or returned. ValidateStateEIN
 * matches each state company's unemployment and withholding account numbers against a pattern that
 * IsValidStateEIN fetches per jurisdiction and type. CheckW2sEqualLiabilities compares payroll
 * liabilities with W-2 withheld columns. CheckSSNVerifications turns each employee's stored
 * verification result into a coded error. The methods share no state and can run in any order,
 * reading data only through the IDataProvider they are given.
 */
using Syvetix.EFP.EFPCommon;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;
using Syvetix.EFP.EFPCommon.EFPWebServiceW2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Syvetix.EFP
{
    /// <summary>
    /// These numeric values are cast directly from employee["SSNVResult"]. A value outside the list
    /// falls to the default case.
    /// </summary>
    public enum SSNVValidationResult
    {
        Unverified = -1,
        OK = 0,
        SSNInvalid = 1,
        GenderIncorrect = 2,
        DOBIncorrect = 3,
        DOBAndGenderIncorrect = 4,
        NameIncorrect = 5
    }

    /// <summary>
    /// Holds only static methods, so nothing is created or kept between calls.
    /// </summary>
    public class ValidationHelper
    {
        /// <summary>
        /// All companies for the state are checked, and any single bad account number fails the
        /// whole type. At most one error is added per type, with the same code 3044 for both.
        /// </summary>
        public static void ValidateStateEIN(IDataProvider dataprovider, string jurisdiction, string atlasType, string companyID, string companyName, List<EFPError> errorList)
        {
            
            // Only five-character jurisdictions such as "US-TX" are checked here; "US" and any
            // other length add no error.
            if (jurisdiction.Length == 5)
            {
                // Substring(3, 2) gives the two-letter state used to list companies, while the
                // full jurisdiction string goes to the pattern lookup.
                string state = jurisdiction.Substring(3, 2);
                // Both flags start true, so a type not named in atlasType, or a state with no
                // companies, never produces an error.
                bool validUnempEIN = true;
                
                bool validWithholdingEIN = true;
                // Contains is a case-sensitive substring test, so an atlasType that names both
                // types runs both loops.
                if (atlasType.Contains("Unemployment"))
                {
                    foreach (var company in dataprovider.CompaniesForState(state))
                    {
                        // A missing ID is tested as an empty string, so it passes only if the
                        // regex matches an empty input.
                        var EIN = "";
                        if (company.ContainsKey("StateSutaID"))
                            EIN = (String)company["StateSutaID"];

                        // Because && short-circuits, once one company fails, IsValidStateEIN is no
                        // longer called for the rest, so no more pattern lookups are made for that
                        // type.
                        validUnempEIN = validUnempEIN && IsValidStateEIN(EIN, jurisdiction, "Unemployment");
                    }
                    
                }

                if (atlasType.Contains("Withholding"))
                {
                    foreach (var company in dataprovider.CompaniesForState(state))
                    {
                        var EIN = "";
                        if (company.ContainsKey("StateW2ID"))
                            EIN = (String)company["StateW2ID"];

                        // Same short-circuit as the unemployment loop: the first bad withholding
                        // number stops further lookups.
                        validWithholdingEIN = validWithholdingEIN && IsValidStateEIN(EIN, jurisdiction, "Withholding");
                    }
                        
                }

                // Errors go in withholding first, then unemployment. Both carry the caller's
                // companyID and companyName, not the company whose number failed.
                if (!validWithholdingEIN)
                {
                    errorList.Add(new EFPError("An invalid withholding account number was submitted. Please review the information carefully and ensure that a valid withholding account number has been provided.", EFPErrorType.Error,
                     EFPErrorSeverity.Serious, companyID, null, companyName, "StateW2ID", null, 3044));
                }

                if (!validUnempEIN)
                {
                    errorList.Add(new EFPError("An invalid unemployment account number was submitted. Please review the information carefully and ensure that a valid unemployment account number has been provided.", EFPErrorType.Error,
                     EFPErrorSeverity.Serious, companyID, null, companyName, "StateSutaID", null, 3044));
                }
            }
        }

        private static bool IsValidStateEIN(string EIN, string jurisdiction, string stateEINType)
        {
            bool isValid = true;
            // The pattern is requested on every call, so there is one lookup for each company that
            // is checked.
            String stateEINRegex = Syvetix.EFP.EFPCommon.EFPWebService.Client.GetRegExForEIN(jurisdiction, stateEINType);
            // When the service returns no pattern for the state and type, every value is accepted.
            if (!string.IsNullOrEmpty(stateEINRegex))
            {
                // Regex.Match searches the whole input, so a pattern without ^ and $ accepts any
                // value that merely contains a match.
                Match match = Regex.Match(EIN, stateEINRegex);
                isValid = match.Success;
            }
            return isValid;
        }

        /// <summary>
        /// Compares withholding liabilities with the W-2 withheld totals. DMF workspaces and
        /// jurisdictions that are neither "US" nor five characters skip it, since both totals then
        /// stay zero.
        /// </summary>
        public static void CheckW2sEqualLiabilities(IDataProvider dataProvider, String companyID, String companyName, String jurisdiction, SourceWorkspaceType sourceWorkspaceType, List<EFPError> errorList)
        {
            // Both totals start at zero, so a jurisdiction that takes neither branch compares 0
            // with 0 and adds no warning.
            decimal withholdingLiabilitiesTotal = 0;
            decimal w2FieldsTotal = 0;
            if (sourceWorkspaceType == SourceWorkspaceType.DMF)
            {
                return;
            }
            if (jurisdiction.Length == 5)
            {
                // For a state, only the "State Income Tax" liability is compared, and only against
                // the AnnualStateTaxWithheld column.
                withholdingLiabilitiesTotal = dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "State Income Tax");                
                // Substring(3) gives the state code, for example "TX" from "US-TX".
                w2FieldsTotal = dataProvider.TotalEmployeesForStateColumn(companyID, jurisdiction.Substring(3), "AnnualStateTaxWithheld");
            }
            else if (jurisdiction == "US")
            {
                // The federal total is the sum of income tax, Medicare and Social Security. The
                // W-2 side sums the matching three columns.
                withholdingLiabilitiesTotal = dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "Federal Income Tax");
                withholdingLiabilitiesTotal += dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "Medicare");
                withholdingLiabilitiesTotal += dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "Social Security");
                w2FieldsTotal = dataProvider.TotalFederalEmployeeColumn(companyID, "FederalTaxWithheld");
                w2FieldsTotal += dataProvider.TotalFederalEmployeeColumn(companyID, "SocialSecurityTaxWithheld");
                w2FieldsTotal += dataProvider.TotalFederalEmployeeColumn(companyID, "MedicareTaxWithheld");                
            }

            // This is an exact decimal comparison. A liability of 1000.00 against W-2s of 999.99
            // differs by one cent and still raises warning 3046.
            if (withholdingLiabilitiesTotal != w2FieldsTotal)
            {
                // The {0:c} and {1:c} formats show both amounts as currency in the current
                // culture. The entry is a Warning type even though its severity is Serious.
                errorList.Add(new EFPError(string.Format("The Annual Employee Tax Liability of {0:c} in your payroll system does not match the Annual Employee Tax Withheld of {1:c} on your W-2 forms.",
                    withholdingLiabilitiesTotal, w2FieldsTotal), EFPErrorType.Warning,
                     EFPErrorSeverity.Serious, companyID, null, companyName, "LiabilityAmount", null, 3046));                
            }
        }

        /// <summary>
        /// Every employee must carry a verification result. A missing result is an error with
        /// severity Stopper.
        /// </summary>
        public static void CheckSSNVerifications(IDataProvider dataProvider, String companyID, List<EFPError> preBuildValidationErrors)
        {
            // Each employee adds at most one error, because every path below adds once or not at
            // all.
            foreach (var employee in dataProvider.Employees(companyID))
            {
                String employeeID = (String)employee["EmployeeID"];
                String firstName = (string)employee["FirstName"];
                String lastName = (string)employee["LastName"];
                String SSN = (String)employee["SSN"];

                // If either the first or last name is blank, the label falls back to the ID, for
                // example "Employee ID #42".
                var employeeName = "Employee ID #" + employeeID;
                if (!firstName.IsNullOrWhiteSpace() && !lastName.IsNullOrWhiteSpace())
                {
                    employeeName = firstName + " " + lastName;
                }

                // An all-zero SSN skips verification entirely.
                if (SSN == "000000000")
                {
                    continue;
                }
                // The key check separates a missing result, which gets the plain 3015 message
                // below, from a stored but unrecognized one, which gets the longer 3015 message in
                // the default case.
                if (employee.ContainsKey("SSNVResult"))
                {
                    SSNVValidationResult result = (SSNVValidationResult)employee["SSNVResult"];
                    switch (result)
                    {
                        // Unverified and OK add no error.
                        case SSNVValidationResult.Unverified:
                            break;
                        case SSNVValidationResult.OK:
                            break;
                        case SSNVValidationResult.SSNInvalid:
                            // Each known failure has its own code from 3010 to 3014, and all of
                            // them use severity Stopper with field "SSN".
                            preBuildValidationErrors.Add(new EFPError("SSN found invalid found during SSN Verification.", EFPErrorType.Error,
                                EFPErrorSeverity.Stopper, companyID, employeeID, employeeName, "SSN"
                                , null, 3010));
                            break;
                        case SSNVValidationResult.NameIncorrect:
                            preBuildValidationErrors.Add(new EFPError("Incorrect Name found during SSN Verification.", EFPErrorType.Error,
                                EFPErrorSeverity.Stopper, companyID, employeeID, employeeName, "SSN"
                                , null, 3011));
                            break;
                        case SSNVValidationResult.DOBIncorrect:
                            preBuildValidationErrors.Add(new EFPError("Incorrect DOB found during SSN Verification.", EFPErrorType.Error,
                                EFPErrorSeverity.Stopper, companyID, employeeID, employeeName, "SSN"
                                , null, 3012));
                            break;
                        case SSNVValidationResult.GenderIncorrect:
                            preBuildValidationErrors.Add(new EFPError("Incorrect Gender found during SSN Verification.", EFPErrorType.Error,
                                EFPErrorSeverity.Stopper, companyID, employeeID, employeeName, "SSN"
                                , null, 3013));
                            break;
                        case SSNVValidationResult.DOBAndGenderIncorrect:
                            preBuildValidationErrors.Add(new EFPError("Incorrect DOB and Gender found during SSN Verification.", EFPErrorType.Error,
                                EFPErrorSeverity.Stopper, companyID, employeeID, employeeName, "SSN"
                                , null, 3014));
                            break;
                        default:
                            // Values outside the enum reach this case, for example a stored 6. It
                            // shares code 3015 with the missing-result error, and only the message
                            // tells the two apart.
                            preBuildValidationErrors.Add(new EFPError("Unable to obtain SSN Verification result.  Unable to interpret SSN Verification status.", EFPErrorType.Error,
                                EFPErrorSeverity.Stopper, companyID, employeeID, employeeName, "SSN"
                                , null, 3015));
                            break;
                    }
                }
                else
                {
                    // No SSNVResult key at all counts as a blocking error, the same as an
                    // unreadable result.
                    preBuildValidationErrors.Add(new EFPError("Unable to obtain SSN Verification result.", EFPErrorType.Error,
                                EFPErrorSeverity.Stopper, companyID, employeeID, employeeName, "SSN"
                                , null, 3015));
                }

            }            
        }
    }
}
