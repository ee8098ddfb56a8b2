/*
 * Declares the kinds of source workspace passed into validators, and the internal totaler
 * contract.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon;
using Syvetix.EFP.EFPCommon.EFPWebServiceW2;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public enum SourceWorkspaceType
    {
        GO,
        GSC,
        GSCUpload,
        DMF,
        ADP,
        Edit,
        BundleWizard,
        At_Work_Station
    }
    internal interface IEFPTotaler
    {
        bool SupportsSubmissionType(SubmissionType submissionType);

        bool SupportsAtlasType(string atlasType);

        bool SupportsJurisdiction(string jurisdiction);

        Int32 Priority { get; }

        /// <summary>
        /// A totaler reports which submission types, atlas types and jurisdictions it handles, and
        /// builds totals from the data provider and filing info alongside the creator's totals.
        /// </summary>
        List<EFPTotal> GetTotals(IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType);
    }
}
