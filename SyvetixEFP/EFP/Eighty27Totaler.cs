/*
 * Declares a totaler for original US filings of atlas type "8027" with Priority 1. Its GetTotals
 * walks the companies from the data provider but adds no entries, so the list it returns has none.
 */
using System;
using System.Collections.Generic;

namespace Syvetix.EFP
{
	public class Eighty27Totaler : IEFPTotaler
	{
		public bool SupportsSubmissionType(SubmissionType submissionType)
		{
			return (submissionType == SubmissionType.Original);
		}

		public bool SupportsAtlasType(string atlasType)
		{
			// String == is an ordinal, case-sensitive match, so the caller must pass exactly
			// "8027". A null argument yields false.
			return (atlasType == "8027");
		}

		public bool SupportsJurisdiction(string jurisdiction)
		{
			return (jurisdiction == "US");
		}

		public int Priority => 1;

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
        {
			List<EFPTotal> totals = new List<EFPTotal>();
			
			foreach (Dictionary<string, object> company in dataProvider.Companies)
			{
				string companyId = (string) company["CompanyID"];
			}

			return totals;
		}
    }
}
