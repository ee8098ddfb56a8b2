using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP {
    /// <summary>
    /// An <see cref="IEFPValidator"/> used for jurisdictions that have no custom validation logic
    /// and instead are validated by the generic validation logic found in 
    /// <see cref="EFPCore.Instance.Validate"/>.
    /// </summary>
    public class AllValidator : IEFPValidator {
        public bool SupportsSubmissionType(SubmissionType submissionType){
            return true;
        }

        public bool SupportsAtlasType(string atlasType) {
            return true;
        }

        public bool SupportsJurisdiction(string jurisdiction) {
            return true;
        }

        /// <summary>
        /// Always returns an empty list, so it adds no errors of its own.
        /// </summary>
        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType, string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName, Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild) {
            List<EFPError> errors = new List<EFPError>();
            return errors;
        }
    }
}
