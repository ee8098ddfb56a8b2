using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    /// <summary>
    /// Contract for pre-submission validators. A validator runs only when all three Supports
    /// methods return true for the submission.
    /// </summary>
    internal interface IEFPValidator
    {
        bool SupportsSubmissionType(SubmissionType submissionType);

        bool SupportsAtlasType(string atlasType);

        bool SupportsJurisdiction(string jurisdiction);

        /// <summary>
        /// Returns the errors found, possibly empty. validateAfterFileBuild tells whether the
        /// e-file has already been built.
        /// </summary>
        List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType, string jurisdiction, Int32 atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, String companyID, String companyName, Dictionary<string, object> company, EFPCommon.EFPWebServiceSpace.FilingInfo fileInfo, EFPCommon.EFPWebServiceSpace.PaymentInfo payInfo, bool validateAfterFileBuild);
    }
    /// <summary>
    /// Payment validators accept Payment and FilingAndPayment, and state validators accept Filing
    /// and FilingAndPayment.
    /// </summary>
    public enum SubmissionType
    {
        /// <summary>
        /// Filing Only
        /// </summary>
        Filing = 0,

        /// <summary>
        /// Payment Only
        /// </summary>
        Payment = 1,

        /// <summary>
        /// Filing and Payment
        /// </summary>
        FilingAndPayment = 2,

        // The spellings that the wizards pass: FilingOnly and PaymentOnly (012), and Authorized
        // (013's workstation build of a filing).
        FilingOnly = Filing,
        PaymentOnly = Payment,
        Authorized = Filing,

        // Compared against by totalers, never passed to EFPCore.
        Original = 3,
        Submission = 4,
        Produce = 5
    }


    public enum SubmissionStatus
    {
        /// <summary>
        /// Submission is waiting for payment confirmation
        /// </summary>
        WaitingForPayment,

        /// <summary>
        /// Submission is waiting for one of the filings to build
        /// </summary>
        WaitingForFiling,

        /// <summary>
        /// Submission is waiting for sub mission to GSC
        /// </summary>
        Submitted,

        /// <summary>
        /// Filing is waiting for user approval to submit to state
        /// </summary>
        Approving,

        /// <summary>
        /// Filing has been approved and is waiting for submission to state
        /// </summary>
        Approved,

        /// <summary>
        /// File or Payment information is being built
        /// </summary>
        Building,

        /// <summary>
        /// File of Payment informaiton are ready for submission
        /// </summary>
        Built,

        /// <summary>
        /// While filing is being submitted to state
        /// </summary>
        Submitting,

        /// <summary>
        /// Filing is waiting for state acknowledgment or payment confirmation
        /// </summary>
        Acknowledging,

        /// <summary>
        /// Filing and payment is acknowledged succesfully
        /// </summary>
        Acknowledged,

        /// <summary>
        /// Filing is cancelled by user. GSC doesnt remove canceled submission from queue, but ignores it and doesnt process it
        /// </summary>
        Cancelled,

        /// <summary>
        /// An unknown error has occured with either the filing or the payment
        /// </summary>
        Errored,

        /// <summary>
        /// Filing or payment is rejected by state by a nonconformity error. Clienet has to correct problems and resubmit the filing and payment information again
        /// </summary>
        Rejected,

        /// <summary>
        /// Filing is set to be verified and manually submitted through the state's X304 laws/private key process. 
        /// </summary>
        WaitingManualSubmission,

        /// <summary>
        /// Filing is set to be verified and submitted to GSC according to the state instructions on paper (such as mail, fax, email)
        /// </summary>
        WaitingSnailMailSubmission,

        /// <summary>
        /// Filing is waiting for response from EFPS
        /// </summary>
        Other,

        /// <summary>
        /// There is no filing currently waiting in EFPS
        /// </summary>
        NoResult
    }

}
