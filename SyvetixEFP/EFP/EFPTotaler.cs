/*
 * Builds the state-form totals for e-filing, one jurisdiction and tax type at a time: Florida,
 * Minnesota and Michigan unemployment, Oregon combined unemployment and withholding, and Alabama
 * and Ohio withholding. Each totaler answers its support checks on submission type, Atlas type and
 * jurisdiction and reports a fixed priority of 1. Its GetTotals then walks every company the data
 * provider lists for the state. For each company it reads liability, payment-history and
 * employee-column sums from the provider, derives amounts due, and appends labelled EFPTotal rows
 * tagged with the company ID to one list returned for all companies. The caller's additionalErrors
 * list is shared: Florida adds a warning to it, and each unemployment totaler hands it to
 * EFPCore.ValidatePaymentsEqualLiabilities; the withholding totalers instead write a filing
 * frequency onto the FilingInfo before their loop.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
	/// <summary>
	/// Totals for Florida unemployment filings on "US-FL", plus an educational-wages line and check
	/// when the edition parameters turn that on.
	/// </summary>
	internal class FL_UnemploymentTotaler
		:IEFPTotaler
	{
		/// <summary>
		/// Only SubmissionType.Filing is accepted here, so a FilingAndPayment submission is not
		/// matched by this totaler.
		/// </summary>
		public bool SupportsSubmissionType(SubmissionType submissionType)
		{
			if (submissionType == SubmissionType.Filing)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Exact, case-sensitive string comparison, so a value in other letter case or with
		/// surrounding spaces does not match, and a null argument returns false.
		/// </summary>
		public bool SupportsAtlasType(string atlasType)
		{
			if (atlasType == "Unemployment")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Jurisdiction must equal "US-FL" by ordinal comparison, with no trimming or case folding.
		/// </summary>
		public bool SupportsJurisdiction(string jurisdiction)
		{
			if (jurisdiction == "US-FL")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Fixed at 1, the same value each totaler here returns.
		/// </summary>
		public int Priority
		{
			get { return 1; }
		}

		public List<EFPTotal> GetTotals(IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
		{
			// Holds the jurisdiction code passed as the second argument of every TotalLiability
			// and TotalPaymentHistory call below; the two-letter code on the next line instead
			// scopes the company list and the employee-column counts and sums.
			var atlasType = "US-FL";
			var alabamaStateAbbreviation = "FL";
			var rtnVal = new List<EFPTotal>();
			// One pass per company the provider returns for the state; with no companies the
			// method returns an empty list and adds no errors.
			foreach (var company in dataProvider.CompaniesForState(alabamaStateAbbreviation))
			{
				var companyId = (string)company["CompanyID"];
				var companyName = (string)company["CompanyName"];
				// The four liability categories fetched here are each emitted as their own line
				// and also summed into the amount due.
				var unemploymentTaxLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Employer");
				var unemploymentPenaltyLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Penalty");
				var unemploymentInterestLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Interest");
				var unemploymentInstallmentLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Installment Fee");
				// Example: tax 1,000, penalty 25, interest 5 and installment fee 10 give a total
				// due of 1,040.
				var totalAmountDue = unemploymentTaxLiability + unemploymentPenaltyLiability + unemploymentInterestLiability + unemploymentInstallmentLiability;
				// Payment history is read with a null sub-category, while each liability above
				// names one; this figure is compared with the amount due at the end of the pass.
				var totalPaymentsMadeDuringPeriod = dataProvider.TotalPaymentHistory(companyId, atlasType, "Unemployment", null);
				// Employee lines are counts over a state column and the wage lines further down
				// are sums over one; the employee total counts on the QuarterlySutaWages column.
				rtnVal.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlySutaWages"), companyId, TotalType.TotalEmployees));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "WorkedOn12th1"), companyId, TotalType.WorkedOn12th1));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "WorkedOn12th2"), companyId, TotalType.WorkedOn12th2));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "WorkedOn12th3"), companyId, TotalType.WorkedOn12th3));
				rtnVal.Add(new EFPTotal("Gross Wages Paid", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlySutaWages"), companyId, TotalType.GrossWages));
				rtnVal.Add(new EFPTotal("Excess Wages Paid", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlySutaExcessWages"), companyId, TotalType.ExcessWages));
				rtnVal.Add(new EFPTotal("Taxable Wages Paid", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlyTaxableWages"), companyId, TotalType.TaxableWages));
				// The rate comes straight from the company row rather than from the provider's
				// liability data, so it is reported as stored.
				rtnVal.Add(new EFPTotal("Reemployment Tax Rate", company.GetDecimal("SutaTaxRate"), companyId, TotalType.SutaTaxRate));
				rtnVal.Add(new EFPTotal("Reemployment Tax Due", unemploymentTaxLiability, companyId, TotalType.SutaTax));
				rtnVal.Add(new EFPTotal("Penalty", unemploymentPenaltyLiability, companyId, TotalType.Penalty));
				rtnVal.Add(new EFPTotal("Interest", unemploymentInterestLiability, companyId, TotalType.Interest));
				// These two lines use the constructor without a TotalType, unlike the lines above.
				rtnVal.Add(new EFPTotal("Installment Fee", unemploymentInstallmentLiability, companyId));
				rtnVal.Add(new EFPTotal("Total Amount Due", totalAmountDue, companyId));

				// Edition parameters are read inside the company loop, so they are scanned again
				// for each company; only the educational-wages sum they may trigger is
				// company-specific.
				var atlasEditionParameters = dataProvider.EParameters;
				var atlasEdititonHasEducation = false;
				decimal totalQuarterlyEducationalWages = 0;

				// An entry counts only if it carries both Name and Value keys; bool.TryParse
				// accepts "true" or "false" in any letter case with surrounding whitespace, and
				// any other text leaves the flag unchanged.
				foreach (var atlasEditionParameter in atlasEditionParameters)
				{
					if (atlasEditionParameter.ContainsKey("Name") && atlasEditionParameter.ContainsKey("Value"))
					{
						if ((string)atlasEditionParameter["Name"] == "EducationalWagesIndicator")
						{
							bool education;

							if (bool.TryParse((string)atlasEditionParameter["Value"], out education))
							{
								// Only a parsed true sets the flag; a later matching entry that
								// parses false does not clear it, and each true entry re-reads the
								// same company total.
								if (education)
								{
									atlasEdititonHasEducation = true;
									totalQuarterlyEducationalWages = dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlyEducationalWages");
								}
							}
						}
					}
				}
				// When the flag is set, the educational wages line is emitted even at zero, and a
				// zero or negative total also adds a medium-severity business-rule error with code
				// 3025 against the QuarterlyEducationalWages field.
				if (atlasEdititonHasEducation)
				{
					if (totalQuarterlyEducationalWages <= 0)
					{
						additionalErrors.Add(new EFPError("You have indicated that your organization is a for-profit company that has employees currently contracting with educational not-for-profit organizations.  Accordingly, it is likely that some of your employees should have educational wages to report.  Currently no employees are being reported with educational wages.", EFPErrorType.BusinessRule, EFPErrorSeverity.Medium, companyId, null, companyName, "QuarterlyEducationalWages", null, 3025, null));
					}

					rtnVal.Add(new EFPTotal("Quarterly Educational Wages", totalQuarterlyEducationalWages, companyId));
				}

				// Runs after all lines for the company are added, receiving the amount due, the
				// period's unemployment payments, the shared error list and the company name.
				EFPCore.ValidatePaymentsEqualLiabilities(totalAmountDue, totalPaymentsMadeDuringPeriod, additionalErrors, companyName);
			}
			return rtnVal;
		}
	}

	/// <summary>
	/// Totals for Minnesota unemployment filings on "US-MN"; besides tax, it reports
	/// workforce-enhancement and additional-assessment rates and amounts, prior-quarter balances
	/// and account credit.
	/// </summary>
	internal class MN_UnemploymentTotaler
		:IEFPTotaler
	{
		public bool SupportsSubmissionType(SubmissionType submissionType)
		{
			if (submissionType == SubmissionType.Filing)
			{
				return true;
			}
			return false;
		}

		public bool SupportsAtlasType(string atlasType)
		{
			if (atlasType == "Unemployment")
			{
				return true;
			}
			return false;
		}

		public bool SupportsJurisdiction(string jurisdiction)
		{
			if (jurisdiction == "US-MN")
			{
				return true;
			}
			return false;
		}

		public int Priority
		{
			get { return 1; }
		}

		public List<EFPTotal> GetTotals(IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
		{
			var atlasType = "US-MN";
			var alabamaStateAbbreviation = "MN";
			var rtnVal = new List<EFPTotal>();
			foreach (var company in dataProvider.CompaniesForState(alabamaStateAbbreviation))
			{
				var companyId = (string)company["CompanyID"];
				var companyName = (string)company["CompanyName"];
				// The tax rate comes from the company row while both assessment rates come from
				// edition parameters, so the assessment rates are the same for every company in
				// the pass.
				var sutaTaxRate = company.GetDecimal("SutaTaxRate");
				var workforceEnhancementAssessmentRate = dataProvider.GetEParameterDecimal("WorkforceEnhancementRate");
				var additionalAssessmentRate = dataProvider.GetEParameterDecimal("AdditionalAssessmentRate");
				var isWorkforceEnhancementRateIncludedInSutaRate = dataProvider.GetEParameterBoolean("IsWFRateIncludedInSutaRate");
				// Example: a stored rate of 0.031 with a workforce enhancement rate of 0.001 and
				// the flag true reports 0.030; with any other flag value the stored rate is
				// reported as is. Only the reported rate changes, since the liabilities below are
				// read separately.
				if (isWorkforceEnhancementRateIncludedInSutaRate == true)
				{
					sutaTaxRate -= workforceEnhancementAssessmentRate; //reemployment taxRate does not include WFAssessment rate.  Should be backed out.
				}
				var unemploymentTaxLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Employer");
				var workForceEnhancementLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Workforce Enhancement Fee");
				var additionalAssessmentLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Additional Assessment");
				var penaltyLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Penalty");
				var interestLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Interest");
				// Prior underpayment and credit come from payment history under their own type
				// names rather than from liability categories.
				var previousUnderpaymentLiability = dataProvider.TotalPaymentHistory(companyId, atlasType, "Previous Underpayment", null);
				// The negation gives the credit the opposite sign of its payment-history total;
				// that signed value is both reported and used in the sum below.
				var creditLiability = -dataProvider.TotalPaymentHistory(companyId, atlasType, "Credit", null);
				// The additional assessment liability is in this sum. It is also reported as
				// its own line below.
				var totalAmountDue = unemploymentTaxLiability + workForceEnhancementLiability + additionalAssessmentLiability + penaltyLiability + interestLiability + previousUnderpaymentLiability - creditLiability;
				// This total of Unemployment payments is what the validation at the end compares
				// with the amount due.
				var totalPaymentsMadeDuringPeriod = dataProvider.TotalPaymentHistory(companyId, atlasType, "Unemployment", null);
				rtnVal.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlySutaWages"), companyId, TotalType.TotalEmployees));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "WorkedOn12th1"), companyId, TotalType.WorkedOn12th1));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "WorkedOn12th2"), companyId, TotalType.WorkedOn12th2));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "WorkedOn12th3"), companyId, TotalType.WorkedOn12th3));
				rtnVal.Add(new EFPTotal("Total Gross Wages Paid", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlySutaWages"), companyId, TotalType.GrossWages));
				rtnVal.Add(new EFPTotal("Non-Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlySutaExcessWages"), companyId, TotalType.ExcessWages));
				rtnVal.Add(new EFPTotal("Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlyTaxableWages"), companyId, TotalType.TaxableWages));
				// Reports the rate after any workforce-enhancement adjustment above, not the
				// stored company rate.
				rtnVal.Add(new EFPTotal("Unemployment Tax Rate", sutaTaxRate, companyId, TotalType.SutaTaxRate));
				rtnVal.Add(new EFPTotal("Unemployment Tax Due", unemploymentTaxLiability, companyId, TotalType.SutaTax));
				rtnVal.Add(new EFPTotal("Workforce Enhancement Assessment Rate", workforceEnhancementAssessmentRate, companyId));
				rtnVal.Add(new EFPTotal("Workforce Enhancement Fee Due", workForceEnhancementLiability, companyId));
				rtnVal.Add(new EFPTotal("Additional Assessment Rate", additionalAssessmentRate, companyId));
				rtnVal.Add(new EFPTotal("Additional Assessment Due", additionalAssessmentLiability, companyId));
				rtnVal.Add(new EFPTotal("Interest", interestLiability, companyId, TotalType.Interest));
				rtnVal.Add(new EFPTotal("Penalty", penaltyLiability, companyId, TotalType.Penalty));
				rtnVal.Add(new EFPTotal("Amount Due On Prior Quarters", previousUnderpaymentLiability, companyId, TotalType.PreviousUnderpayment));
				rtnVal.Add(new EFPTotal("Available Credit On Account", creditLiability, companyId, TotalType.Credit));
				// Unlike the Florida totaler, this total is tagged TotalType.TotalAmountDue.
				rtnVal.Add(new EFPTotal("Total Amount Due", totalAmountDue, companyId, TotalType.TotalAmountDue));
				EFPCore.ValidatePaymentsEqualLiabilities(totalAmountDue, totalPaymentsMadeDuringPeriod, additionalErrors, companyName);
			}
			return rtnVal;
		}
	}

	/// <summary>
	/// Totals for Michigan unemployment filings on "US-MI", adding the obligation assessment rate
	/// and amount and a prior balance.
	/// </summary>
	internal class MI_UnemploymentTotaler
		:IEFPTotaler
	{
		public bool SupportsSubmissionType(SubmissionType submissionType)
		{
			if (submissionType == SubmissionType.Filing)
			{
				return true;
			}
			return false;
		}

		public bool SupportsAtlasType(string atlasType)
		{
			if (atlasType == "Unemployment")
			{
				return true;
			}
			return false;
		}

		public bool SupportsJurisdiction(string jurisdiction)
		{
			if (jurisdiction == "US-MI")
			{
				return true;
			}
			return false;
		}

		public int Priority
		{
			get { return 1; }
		}

		public List<EFPTotal> GetTotals(IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
		{
			var atlasType = "US-MI";
			var alabamaStateAbbreviation = "MI";
			var rtnVal = new List<EFPTotal>();
			foreach (var company in dataProvider.CompaniesForState(alabamaStateAbbreviation))
			{
				var companyId = (string)company["CompanyID"];
				var companyName = (string)company["CompanyName"];
				var sutaTaxRate = company.GetDecimal("SutaTaxRate");
				// The obligation assessment rate is an edition parameter, so it is the same for
				// every company in the pass.
				var obligationAssesmentRate = dataProvider.GetEParameterDecimal("ObligationAssessmentRate");
				var isObligationRateIncludedInSutaTaxRate = dataProvider.GetEParameterBoolean("IsObligationRateIncludedInSutaTaxRate");
				// Example: a stored rate of 0.027 with an obligation rate of 0.005 and the flag
				// true reports 0.022; only the reported rate changes.
				if (isObligationRateIncludedInSutaTaxRate == true)
				{
					sutaTaxRate -= obligationAssesmentRate; //reemployment taxRate does not include Obligation Rate.  Should be backed out.
				}
				var unemploymentTaxLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Employer");
				var obligationAssessmentLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Obligation Assessment");
				// Here the prior balance is read as a liability category; it enters the total
				// payment due but not the UI/OA subtotal.
				var previousUnderpaymentLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Previous Underpayment");
				// Example: tax 500, obligation assessment 20 and prior balance 30 give a UI/OA
				// subtotal of 520 and a total payment due of 550.
				var totalAmountDue = unemploymentTaxLiability + obligationAssessmentLiability + previousUnderpaymentLiability;
				var totalPaymentsMadeDuringPeriod = dataProvider.TotalPaymentHistory(companyId, atlasType, "Unemployment", null);
				rtnVal.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlySutaWages"), companyId, TotalType.TotalEmployees));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "WorkedOn12th1"), companyId, TotalType.WorkedOn12th1));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "WorkedOn12th2"), companyId, TotalType.WorkedOn12th2));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "WorkedOn12th3"), companyId, TotalType.WorkedOn12th3));
				rtnVal.Add(new EFPTotal("Total Gross Wages Wages", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlySutaWages"), companyId, TotalType.GrossWages));
				rtnVal.Add(new EFPTotal("Excess Wages", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlySutaExcessWages"), companyId, TotalType.ExcessWages));
				rtnVal.Add(new EFPTotal("Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlyTaxableWages"), companyId, TotalType.TaxableWages));
				rtnVal.Add(new EFPTotal("UI Tax Rate", sutaTaxRate, companyId, TotalType.SutaTaxRate));
				rtnVal.Add(new EFPTotal("UI Tax Due", unemploymentTaxLiability, companyId, TotalType.SutaTax));
				rtnVal.Add(new EFPTotal("Obligation Assessment Rate", obligationAssesmentRate, companyId));
				rtnVal.Add(new EFPTotal("Obligation Assessment Due", obligationAssessmentLiability, companyId));
				// Computed inline and not stored, so the validation at the end sees only the full
				// total that includes the prior balance.
				rtnVal.Add(new EFPTotal("Total UI/OA Amount Due", unemploymentTaxLiability + obligationAssessmentLiability, companyId));
				rtnVal.Add(new EFPTotal("Prior Balance", previousUnderpaymentLiability, companyId, TotalType.PreviousUnderpayment));
				rtnVal.Add(new EFPTotal("Total Payment Due", totalAmountDue, companyId, TotalType.TotalAmountDue));
				EFPCore.ValidatePaymentsEqualLiabilities(totalAmountDue, totalPaymentsMadeDuringPeriod, additionalErrors, companyName);
			}

			return rtnVal;
		}
	}

	/// <summary>
	/// Totals for Oregon's combined form: matches the "Unemployment-Withholding" Atlas type for
	/// "US-OR" and covers unemployment insurance, state withholding, two transit district taxes and
	/// the Workers Benefit Fund in one set of lines per company.
	/// </summary>
	internal class OR_UnemploymentWithholdingTotaler
		:IEFPTotaler
	{
		public bool SupportsSubmissionType(SubmissionType submissionType)
		{
			if (submissionType == SubmissionType.Filing)
			{
				return true;
			}
			return false;
		}

		public bool SupportsAtlasType(string atlasType)
		{
			if (atlasType == "Unemployment-Withholding")
			{
				return true;
			}
			return false;
		}

		public bool SupportsJurisdiction(string jurisdiction)
		{
			if (jurisdiction == "US-OR")
			{
				return true;
			}
			return false;
		}

		public int Priority
		{
			get { return 1; }
		}

		public List<EFPTotal> GetTotals(IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
		{
			var atlasType = "US-OR";
			var oregonStateAbbreviation = "OR";
			var rtnVal = new List<EFPTotal>();
			foreach (var company in dataProvider.CompaniesForState(oregonStateAbbreviation))
			{
				var companyId = (string)company["CompanyID"];
				var companyName = (string)company["CompanyName"];
				var sutaTaxRate = company.GetDecimal("SutaTaxRate");
				// These three rates are edition parameters and are only reported; the liabilities
				// below are read on their own and are not recomputed from them.
				var wbfRate = dataProvider.GetEParameterDecimal("WBFAssessmentRate");
				var tmtRate = dataProvider.GetEParameterDecimal("TriMetTransitTaxRate");
				var ltdRate = dataProvider.GetEParameterDecimal("LaneTransitTaxRate");
				var unemploymentTaxLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Employer");
				var unemploymentPenaltyLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Penalty");
				var unemploymentInterestLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Interest");
				var wbfLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Workers Benefit Fund");
				var tmtLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "TriMet Transit District");
				var ltdLiability = dataProvider.TotalLiability(companyId, atlasType, "Unemployment", "Lane Transit District");
				// State withholding tax is summed from an employee column rather than from
				// liabilities, yet it enters the same grand total as the unemployment amounts.
				var stateWithholdingTaxLiability = dataProvider.TotalEmployeesForStateColumn(companyId, oregonStateAbbreviation, "QuarterlyStateTaxWithheld");
				// Each prepayment total pairs with the liability of the same sub-category, so each
				// section's amount due below is its liability minus its prepayments; withholding
				// prepayments use a separate Withholding type with a null sub-category.
				var unemploymentPrepaymentLiability = dataProvider.TotalPaymentHistory(companyId, atlasType, "Unemployment", "Employer");
				var tmtPrepaymentLiability = dataProvider.TotalPaymentHistory(companyId, atlasType, "Unemployment", "TriMet Transit District");
				var ltdPrepaymentLiability = dataProvider.TotalPaymentHistory(companyId, atlasType, "Unemployment", "Lane Transit District");
				var wbfPrepaymentLiability = dataProvider.TotalPaymentHistory(companyId, atlasType, "Unemployment", "Workers Benefit Fund");
				var unemploymentLiabilityPenaltyPrepaymentLiability = dataProvider.TotalPaymentHistory(companyId, atlasType, "Unemployment", "Penalty");
				var unemploymentLiabilityInterestPrepaymentLiability = dataProvider.TotalPaymentHistory(companyId, atlasType, "Unemployment", "Interest");
				var stateWithholdingTaxPrepaymentLiability = dataProvider.TotalPaymentHistory(companyId, atlasType, "Withholding", null);
				// Both grand totals add the same seven components. Example: liabilities summing to
				// 1,200 and prepayments summing to 900 give a Total Payment Due of 300.
				var unemploymentTotal = unemploymentTaxLiability + unemploymentPenaltyLiability + unemploymentInterestLiability + stateWithholdingTaxLiability + tmtLiability + ltdLiability + wbfLiability;
				var unemploymentPrepaymentTotal = wbfPrepaymentLiability + ltdPrepaymentLiability + tmtPrepaymentLiability + stateWithholdingTaxPrepaymentLiability + unemploymentPrepaymentLiability + unemploymentLiabilityPenaltyPrepaymentLiability + unemploymentLiabilityInterestPrepaymentLiability;
				rtnVal.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, oregonStateAbbreviation, "QuarterlySutaWages"), companyId, TotalType.TotalEmployees));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, oregonStateAbbreviation, "WorkedOn12th1"), companyId, TotalType.WorkedOn12th1));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, oregonStateAbbreviation, "WorkedOn12th2"), companyId, TotalType.WorkedOn12th2));
				rtnVal.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, oregonStateAbbreviation, "WorkedOn12th3"), companyId, TotalType.WorkedOn12th3));
				rtnVal.Add(new EFPTotal("Unemployment Insurance Subject Wages", dataProvider.TotalEmployeesForStateColumn(companyId, oregonStateAbbreviation, "QuarterlySutaWages"), companyId, TotalType.GrossWages));
				rtnVal.Add(new EFPTotal("Unemployment Insurance Excess Wages", dataProvider.TotalEmployeesForStateColumn(companyId, oregonStateAbbreviation, "QuarterlySutaExcessWages"), companyId, TotalType.ExcessWages));
				rtnVal.Add(new EFPTotal("Unemployment Insurance Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, oregonStateAbbreviation, "QuarterlyTaxableWages"), companyId, TotalType.TaxableWages));
				rtnVal.Add(new EFPTotal("Unemployment Insurance Tax Rate", sutaTaxRate, companyId, TotalType.SutaTaxRate));
				rtnVal.Add(new EFPTotal("Unemployment Insurance Tax", unemploymentTaxLiability, companyId, TotalType.SutaTax));
				// The unemployment section folds penalty and interest into both its prepayments
				// and its total due. Example: tax 800, penalty 20 and interest 5 with prepayments
				// of 600, 20 and 0 give a total due of 205.
				rtnVal.Add(new EFPTotal("Unemployment Insurance Pre-Payments", unemploymentPrepaymentLiability + unemploymentLiabilityPenaltyPrepaymentLiability + unemploymentLiabilityInterestPrepaymentLiability, companyId));
				rtnVal.Add(new EFPTotal("Unemployment Insurance Penalty and Interest", unemploymentPenaltyLiability + unemploymentInterestLiability, companyId));
				rtnVal.Add(new EFPTotal("Unemployment Insurance Total Tax Due", unemploymentTaxLiability + unemploymentPenaltyLiability + unemploymentInterestLiability - unemploymentPrepaymentLiability - unemploymentLiabilityPenaltyPrepaymentLiability - unemploymentLiabilityInterestPrepaymentLiability, companyId));
				rtnVal.Add(new EFPTotal("State Withholding Subject Wages", dataProvider.TotalEmployeesForStateColumn(companyId, oregonStateAbbreviation, "QuarterlySutaWages"), companyId, TotalType.WithholdingWages));
				rtnVal.Add(new EFPTotal("State Withholding Tax", stateWithholdingTaxLiability, companyId, TotalType.WithholdingTax));
				rtnVal.Add(new EFPTotal("State Withholding Pre-Payments", stateWithholdingTaxPrepaymentLiability, companyId, TotalType.WithholdingPrepayments));
				rtnVal.Add(new EFPTotal("State Withholding Total Tax Due", stateWithholdingTaxLiability - stateWithholdingTaxPrepaymentLiability, companyId));
				// Transit district wages come from TotalSubjectWages under the district
				// sub-category, not from an employee column.
				rtnVal.Add(new EFPTotal("TriMet Transit District Wages", dataProvider.TotalSubjectWages(companyId, atlasType, "Unemployment", "TriMet Transit District"), companyId));
				rtnVal.Add(new EFPTotal("TriMet Transit District Tax Rate", tmtRate, companyId));
				rtnVal.Add(new EFPTotal("TriMet Transit District Liability", tmtLiability, companyId));
				rtnVal.Add(new EFPTotal("TriMet Transit District Pre-Payments", tmtPrepaymentLiability, companyId));
				rtnVal.Add(new EFPTotal("TriMet Transit District Total Tax Due", tmtLiability - tmtPrepaymentLiability, companyId));
				rtnVal.Add(new EFPTotal("Lane Transit District Wages", dataProvider.TotalSubjectWages(companyId, atlasType, "Unemployment", "Lane Transit District"), companyId));
				rtnVal.Add(new EFPTotal("Lane Transit District Tax Rate", ltdRate, companyId));
				rtnVal.Add(new EFPTotal("Lane Transit District Liability", ltdLiability, companyId));
				rtnVal.Add(new EFPTotal("Lane Transit District Pre-Payments", ltdPrepaymentLiability, companyId));
				rtnVal.Add(new EFPTotal("Lane Transit District Total Tax Due", ltdLiability - ltdPrepaymentLiability, companyId));
				// The cast to int drops any fractional hours, so a sum of 1,234.75 is reported as
				// 1,234.
				rtnVal.Add(new EFPTotal("Hours Worked", (int)dataProvider.TotalEmployeesForStateColumn(companyId, oregonStateAbbreviation, "HoursWorked"), companyId, TotalType.HoursWorked));
				rtnVal.Add(new EFPTotal("Workers Benefit Fund Assessment Tax Rate", wbfRate, companyId));
				rtnVal.Add(new EFPTotal("Workers Benefit Fund Assessment Liability", wbfLiability, companyId));
				rtnVal.Add(new EFPTotal("Workers Benefit Fund Pre-Payments", wbfPrepaymentLiability, companyId));
				rtnVal.Add(new EFPTotal("Workers Benefit Fund Total Assessment Due", wbfLiability - wbfPrepaymentLiability, companyId));
				rtnVal.Add(new EFPTotal("Total Payment Due", unemploymentTotal - unemploymentPrepaymentTotal, companyId));
				// The validation receives the combined liability and prepayment totals, so all
				// seven components are checked together.
				EFPCore.ValidatePaymentsEqualLiabilities(unemploymentTotal, unemploymentPrepaymentTotal, additionalErrors, companyName);
			}
			return rtnVal;
		}
	}

	/// <summary>
	/// Totals for Alabama withholding returns, accepting both Filing and FilingAndPayment
	/// submissions; the lines emitted depend on whether the reporting dates yield a quarterly
	/// frequency.
	/// </summary>
	public class AL_WithholdingTotaler
		:IEFPTotaler
	{
		public bool SupportsSubmissionType(SubmissionType submissionType)
		{
			if (submissionType == SubmissionType.Filing || submissionType == SubmissionType.FilingAndPayment)
			{
				return true;
			}

			return false;
		}

		public bool SupportsAtlasType(string atlasType)
		{
			return atlasType == "Withholding";
		}

		public bool SupportsJurisdiction(string jurisdiction)
		{
			return jurisdiction == "US-AL";
		}

		public int Priority
		{
			get { return 1; }
		}

		public List<EFPTotal> GetTotals(IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
		{
			var rtnVal = new List<EFPTotal>();
			// Must run before the loop: the frequency written onto eFiling here is read back for
			// each company to choose between quarterly and monthly lines, and it stays on the
			// FilingInfo after return.
			eFiling.DefaultFrequency = EFPCore.GetFilingFrequencyFromReportingDates(reportingPeriodStart, reportingPeriodEnd);
			var atlasType = "US-AL";
			var alabamaStateAbbreviation = "AL";
			foreach (var company in dataProvider.CompaniesForState(alabamaStateAbbreviation))
			{
				var companyId = (string)company["CompanyID"];
				var numberOfEmployees = dataProvider.CountEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "QuarterlyStateWages");
				var incomeTaxWithheld = dataProvider.TotalLiability(companyId, atlasType, "Withholding", "State Income Tax");
				// Stays 0 on non-quarterly filings, so the total due below then subtracts nothing
				// for earlier remittances.
				var taxPreviouslyPaid = 0M;
				// Credit is the negated Credit liability, and the total due subtracts this signed
				// value.
				var creditForOverpaymentOfPriorPeriods = -dataProvider.TotalLiability(companyId, atlasType, "Withholding", "Credit");
				var delinquentPenalty = dataProvider.TotalLiability(companyId, atlasType, "Withholding", "Penalty");
				var interest = dataProvider.TotalLiability(companyId, atlasType, "Withholding", "Interest");
				rtnVal.Add(new EFPTotal("Number Of Employees", numberOfEmployees, companyId));
				// Only the exact string "Quarterly" takes this branch; any other frequency text
				// gets the monthly line.
				if (eFiling.DefaultFrequency == "Quarterly")
				{
					rtnVal.Add(new EFPTotal("Alabama Income Tax Withheld This Quarter", incomeTaxWithheld, companyId));
					// The payment window runs from the period start to the last day of the month
					// after it. Example: a period starting on the first of its first month gives
					// an end on the last day of the second month, so payments in the first two
					// months are counted.
					var startOfQuarter = reportingPeriodStart.AddMonths(1);
					var endOfQuarter = new DateTime(startOfQuarter.Year, startOfQuarter.Month, DateTime.DaysInMonth(startOfQuarter.Year, startOfQuarter.Month));
					taxPreviouslyPaid = dataProvider.TotalPaymentHistoryBetweenDates(companyId, atlasType, "Withholding", null, reportingPeriodStart, endOfQuarter);
					rtnVal.Add(new EFPTotal("Less Alabama Tax Remitted First 2 Months Of Quarter", taxPreviouslyPaid, companyId));
				}
				else
				{
					rtnVal.Add(new EFPTotal("Alabama Income Tax Withheld This Month", incomeTaxWithheld, companyId));
				}
				rtnVal.Add(new EFPTotal("Credit for Overpayment of Prior Periods", creditForOverpaymentOfPriorPeriods, companyId));
				rtnVal.Add(new EFPTotal("Delinquent Penalty", delinquentPenalty, companyId));
				rtnVal.Add(new EFPTotal("Interest", interest, companyId));
				// Example on a quarterly return: withheld 3,000, penalty 50, interest 10, credit
				// 100 and remitted 2,000 give 960.
				rtnVal.Add(new EFPTotal("Total Amount Due With This Return", incomeTaxWithheld + delinquentPenalty + interest - creditForOverpaymentOfPriorPeriods - taxPreviouslyPaid, companyId));
				// Annual wage and tax lines are sums over employee columns and are added for every
				// frequency.
				rtnVal.Add(new EFPTotal("Annual State Wages", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "AnnualStateWages"), companyId));
				rtnVal.Add(new EFPTotal("Annual State Tax Withheld", dataProvider.TotalEmployeesForStateColumn(companyId, alabamaStateAbbreviation, "AnnualStateTaxWithheld"), companyId));
			}
			return rtnVal;
		}
	}

	/// <summary>
	/// Totals for Ohio withholding returns on "US-OH", accepting Filing and FilingAndPayment; it
	/// reports a balance due and adds a refund line only when payments and credit exceed the tax.
	/// </summary>
	public class OH_WithholdingTotaler
		: IEFPTotaler
	{
		public bool SupportsSubmissionType(SubmissionType submissionType)
		{
			if (submissionType == SubmissionType.Filing || submissionType == SubmissionType.FilingAndPayment)
			{
				return true;
			}

			return false;
		}

		public bool SupportsAtlasType(string atlasType)
		{
			return atlasType == "Withholding";
		}

		public bool SupportsJurisdiction(string jurisdiction)
		{
			return jurisdiction == "US-OH";
		}

		public int Priority
		{
			get { return 1; }
		}

		public List<EFPTotal> GetTotals(IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
		{
			var rtnVal = new List<EFPTotal>();
			// Sets the filing frequency on eFiling from the reporting dates; nothing in this
			// method reads it back.
			eFiling.DefaultFrequency = EFPCore.GetFilingFrequencyFromReportingDates(reportingPeriodStart, reportingPeriodEnd);
			foreach (var company in dataProvider.CompaniesForState("OH"))
			{
				var companyId = (string)company["CompanyID"];
				var incomeTax = dataProvider.TotalLiability(companyId, "US-OH", "Withholding", "State Income Tax");
				// Previous payments are limited to the reporting period's own start and end dates.
				var previousPayments = dataProvider.TotalPaymentHistoryBetweenDates(companyId, "US-OH", "Withholding", null, reportingPeriodStart, reportingPeriodEnd);
				// The negated Credit liability is reported as Credit and subtracted in the refund
				// test below, while Balance Due leaves it out.
				var credit = -dataProvider.TotalLiability(companyId, "US-OH", "Withholding", "Credit");
				rtnVal.Add(new EFPTotal("Ohio Income Tax Withheld", incomeTax, companyId));
				rtnVal.Add(new EFPTotal("Previous Payments", previousPayments, companyId));
				rtnVal.Add(new EFPTotal("Balance Due", incomeTax - previousPayments, companyId));
				rtnVal.Add(new EFPTotal("Credit", credit, companyId));
				// A refund line appears only when the result is negative and is emitted as a
				// positive amount. Example: tax 100, payments 80 and credit 30 give -10, so Refund
				// is 10; a result of zero or more adds no refund line.
				if ((incomeTax - previousPayments - credit) < 0)
				{
					rtnVal.Add(new EFPTotal("Refund", (incomeTax - previousPayments - credit) * -1, companyId));
				}

				rtnVal.Add(new EFPTotal("Annual State Wages", dataProvider.TotalEmployeesForStateColumn(companyId, "OH", "AnnualStateWages"), companyId));
				rtnVal.Add(new EFPTotal("Annual State Tax Withheld", dataProvider.TotalEmployeesForStateColumn(companyId, "OH", "AnnualStateTaxWithheld"), companyId));
			}
			return rtnVal;
		}
	}
}
