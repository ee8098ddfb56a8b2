using System;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using Syvetix.EFP.EFPCommon;
using EFPWebService = Syvetix.EFP.EFPCommon.EFPWebService;
using EFPCommon = Syvetix.EFP.EFPCommon;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;
using RegExMatch = System.Text.RegularExpressions.Match;

namespace Syvetix.EFP
{
    /// <summary>
    /// Every member is static, so the parameterless constructor is never needed to use this class;
    /// all state lives in the two static reflection caches and in the objects passed between the
    /// methods.
    /// </summary>
    public class EFPCore
    {
        public enum AtlasType
        {
            Unemployment
        }

        [System.Runtime.InteropServices.DllImport("msvcrt.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        static extern int memcmp(byte[] b1, byte[] b2, IntPtr count);

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public EFPCore()
        { }

        #endregion

        #region Public Build Methods

        /// <summary>
        /// This method is for a provider at their site, to generate the files it returns those in a simple structure, then it puts that data into the EFP's DB
        /// </summary>
        /// <returns>The build result. Will throw exceptions on Error.</returns>
        public static BuildResult BuildForSelfSubmit(IDataProvider dataProvider
                                            , SubmissionType submissionType
                                            , int atlasID
                                            , DateTime reportingPeriodStart
                                            , DateTime reportingPeriodEnd
                                            , SourceWorkspaceType sourceWorkspaceType)
{
// Argument order differs from this method's own signature: sourceWorkspaceType moves ahead of
// atlasID in the BuildEFiles call, and validateOnly is passed as false so the creators build real
// output rather than a validation pass.
return BuildEFiles(dataProvider, submissionType, sourceWorkspaceType, atlasID, reportingPeriodStart, reportingPeriodEnd, false);        }

        /// <summary>
        /// EFP Self Build is where all the generation happens locally at a provider (their datasource/.dll) instead of the build process happening on EFP servers.
        /// 
        /// We start out by going directly to the Services to build the eFiles using a provider, then we pass those files in to EFP submit wrapper to store them in the DB.
        /// BuildForEFPSubmit actually makes the web service calls to store the data, to client EFP Core there's not distiniciton between Build and Store in the DB.
        /// </summary>
        /// <param name="dataProvider"></param>
        /// <param name="friendlySubmissionID"></param>
        public static BuildResult BuildForEFPBuildAndSubmit(string friendlySubmissionID, IDataProvider dataProvider, SourceWorkspaceType sourceWorkspaceType)
        {
            // The friendly ID is the only key the caller supplies; everything else (atlas, dates,
            // companies, workspace type) is read back from the stored submission row, so the
            // rebuild uses the same inputs that were approved.
            SubmissionInfo submissionInfo = EFPWebService.Client.GetSubmissionInfoFromFriendlySubmissionID(friendlySubmissionID);
            // A lookup that returns null stops the whole build before any file is created, so
            // nothing can be stored against a submission that does not exist.
            if(submissionInfo == null){ throw new Exception("You have asked to build something for an EFP Build and Submit, but the friendly submission ID you provided isn't in the submissions table ('"+ friendlySubmissionID +"')"); }

            //Get files from the service
            BuildResult buildResult = BuildForSelfSubmit(dataProvider, GetEFPCoreSubmissionType(submissionInfo.SubmissionType), submissionInfo.AtlasID, submissionInfo.ReportingPeriodStartDate, submissionInfo.ReportingPeriodEndDate, sourceWorkspaceType);

            //Compare the built totals against what was cached on validate
            if (buildResult.Files.Count > 0 || buildResult.Errors.Count > 0)
            {
                // The totals fetched here are the ones CacheBuildResultsFromValidation stored
                // during ValidateForEFPBuildAndSubmit, so this path depends on that validation
                // having run first. If the build produced neither files nor errors, the comparison
                // is skipped entirely.
                SubmissionTotal[] webServicetotalsFromSubmissionInfo = EFPWebService.Client.GetSubmissionTotalsBySubmissionID(submissionInfo.SubmissionID);
                // CompareBuildTotalsVsApprovedTotals throws on any difference, and because it runs
                // before the store calls below, a build whose totals drift from what the user
                // approved never reaches the database.
                CompareBuildTotalsVsApprovedTotals(GetEFPCoreTotals(webServicetotalsFromSubmissionInfo), buildResult.Totals);
            }

            //Build the submission parameters
            List<SubmissionParameterCollector.SubmissionParameterResult> submissionParameters = ValidateSubmissionParameters(dataProvider, buildResult
                , GetEFPCoreSubmissionType(submissionInfo.SubmissionType)
                , submissionInfo.AtlasID
                , submissionInfo.ReportingDate
                , submissionInfo.ReportingPeriodStartDate
                , submissionInfo.ReportingPeriodEndDate
                , submissionInfo.ParentCompanyID
                , submissionInfo.TheirCompanyID
                , GetEFPCoreWorkspaceType(submissionInfo.SourceWorkspaceType)
                , false);
            // Parameter results from the script collector are copied into the build result with
            // their encryption key type, so the store call below sends name, value and key type
            // together.
            foreach (SubmissionParameterCollector.SubmissionParameterResult param in submissionParameters)
            {
                buildResult.SubmissionParameters.Add(new SubmissionParameter(param.Name, param.Value, param.EncryptionKeyType));
            }

            //Store the resulting eFiles in the DB for EFP Submit
            EFPWebService.Client.StoreEFilesForEFPSubmission(submissionInfo.SubmissionID, GetWebServiceEFiles(buildResult.Files));
            EFPWebService.Client.StoreSubmissionParametersForEFPSubmission(submissionInfo.SubmissionID, GetWebServiceSubmissionParameters(buildResult.SubmissionParameters));

            return buildResult;
        }

        #endregion

        #region Web Service Methods

        /// <summary>
        /// Gets EFiles from the provider, Does not write to the DB
        /// </summary>
        /// <param name="dataProvider"></param>
        /// <param name="atlasID"></param>
        /// <returns></returns>
        public static BuildResult BuildForEFPSubmit(IDataProvider dataProvider, SubmissionType submissionType, int atlasID, DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate, DateTime reportingDate, int parentCompanyID, string theirCompanyID, SourceWorkspaceType sourceWorkspaceType)
        {
            // Same build as the self-submit path, but nothing is compared against cached totals
            // and nothing is stored; the caller receives the files and parameters and is left to
            // pass them on, for example to SubmitForEFP.
            BuildResult buildResult = BuildForSelfSubmit(dataProvider, submissionType, atlasID, reportingPeriodStartDate, reportingPeriodEndDate, sourceWorkspaceType);

            // isForValidate is false here, the same value the build-and-submit path uses, while
            // the two Validate methods pass true. Any collector error surfaces as an exception
            // from ValidateSubmissionParameters rather than as an entry in buildResult.Errors.
            List<SubmissionParameterCollector.SubmissionParameterResult> submissionParameters = ValidateSubmissionParameters(dataProvider, buildResult, submissionType, atlasID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, parentCompanyID, theirCompanyID, sourceWorkspaceType, false);
            foreach (SubmissionParameterCollector.SubmissionParameterResult param in submissionParameters)
            {
                buildResult.SubmissionParameters.Add(new SubmissionParameter(param.Name, param.Value, param.EncryptionKeyType));
            }

            //Return a result
            return buildResult;
        }

        /// <summary>
        /// Approves a submission by letting EFP know that it's okay to build it, and inserts it into the DB as APPROVING.  Returns the FriendlySubmissionID of the resulting approved payment.
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="submissionType"></param>
        /// <param name="atlasID"></param>
        /// <param name="reportingDate"></param>
        /// <param name="reportingPeriodStartDate"></param>
        /// <param name="reportingPeriodEndDate"></param>
        /// <returns></returns>
        public static string ApproveForEFPBuildAndSubmit(SubmissionType submissionType, int atlasID, SourceWorkspaceType sourceWorkspaceType
            , int sourceWorkspaceID, int sourceWorkspaceHistoryID, DateTime reportingDate, DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate
            , DateTime? scheduledSubmissionDate, string approvedProcess, string approvedHost, IDataProvider provider, out bool waitingForUserToApproveSpouse, out int spouseAtlasID)
        {
            // Dates in year 1900 or earlier are rejected, which also catches an unset DateTime
            // (default(DateTime) has year 1), so a caller that forgets to fill a date fails here
            // instead of at the service.
            if (reportingPeriodEndDate.Year <= 1900 || reportingPeriodStartDate.Year <= 1900 || reportingDate.Year <= 1900)
            {
                throw new ArgumentOutOfRangeException("Please provide valid reporting dates.");
            }

            // Every submitter row is scanned and a later row overwrites an earlier one, so the
            // last row carrying PaymentFrequency wins; with no such row, null is sent. The cast
            // throws if the stored value is not a string.
            string paymentFrequency = null;
            foreach (var submitter in provider.Submitter)
            {
                if (submitter.ContainsKey("PaymentFrequency"))
                {
                    paymentFrequency = (string)submitter["PaymentFrequency"];
                }
            }
            int tmpSpouseAtlasID;
            bool multiStateStillApproving;
            // The service creates the approving row and reports two extras through out parameters:
            // whether a linked multi-state submission is still waiting for approval and the atlas
            // ID of that linked (spouse) submission.
            string submissionID = EFPWebService.Client.ApproveForEFPBuildAndSubmission(out multiStateStillApproving, out tmpSpouseAtlasID, GetWebServiceSubmissionType(submissionType)
                , atlasID, GetWebServiceWorkspaceType(sourceWorkspaceType), sourceWorkspaceID, sourceWorkspaceHistoryID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, scheduledSubmissionDate
                , approvedProcess, approvedHost, paymentFrequency);


            // Only GO-workspace filings get the extra payment check below; for every other
            // workspace or submission type the service's multiStateStillApproving flag is returned
            // unchanged.
            if (sourceWorkspaceType == SourceWorkspaceType.GO && submissionType == SubmissionType.Filing)
            {
                //need to ensure that we only allow a single payment per filing
                if (multiStateStillApproving)
                {
                    // The payment info is looked up with the spouse atlas ID the service returned,
                    // while the filing info uses this call's own atlas ID; the payment type and
                    // the filing jurisdiction are combined for the liability lookup.
                    var ePayment = EFPWebService.Client.GetPaymentInfo(tmpSpouseAtlasID);
                    var eFiling = EFPWebService.Client.GetFilingInfo(atlasID);
                    // With no payment info for the spouse atlas, the flag is left as the service
                    // reported it.
                    if (ePayment != null)
                    {
                        //first see if the liability amount is zero

                        //if it is not zero then see if another payment has already been made
                        var ePaymentType = ePayment.Type;
                        //Get total liability
                        var liability = provider.TotalLiability(null, eFiling.Jurisdiction, ePayment.Type);
                        // Worked cases: liability 0 clears the flag without reading history;
                        // liability 500 with history 500 (or more) clears it because the payment
                        // is covered; liability 500 with history 300 leaves it set, so the caller
                        // still waits for the payment to be approved.
                        var paymentIsZero = (liability == 0);
                        var paymentAlreadyMade = false;

                        if (!paymentIsZero)
                        {
                            // History is only read when there is a non-zero liability to cover;
                            // the company ID is null, so both figures are the provider's totals
                            // for the jurisdiction and type rather than for one company.
                            var historyAmount = provider.TotalPaymentHistory(null, eFiling.Jurisdiction, ePaymentType);
                            //Compare
                            paymentAlreadyMade = (historyAmount >= liability);
                        }

                        if (paymentIsZero || paymentAlreadyMade)
                        {
                            //payment has been made so we don't want to do anothe payment because we were trying to do a filing and payment
                            multiStateStillApproving = false;
                        }
                    }
                }
            }

            //Set return parameters
            spouseAtlasID = tmpSpouseAtlasID;
            // Out parameters are assigned only at the end, after the GO filing check may have
            // cleared the flag, so the caller sees the adjusted value.
            waitingForUserToApproveSpouse = multiStateStillApproving;

            return submissionID;
        }

        /// <summary>
        /// Submits a filing or payment to EFP.
        /// </summary>
        /// <param name="buildResult"></param>
        /// <param name="submissionType"></param>
        /// <param name="atlasID"></param>
        /// <param name="reportingPeriodStartDate"></param>
        /// <param name="reportingPeriodEndDate"></param>
        /// <returns></returns>
        public static string SubmitForEFP(BuildResult buildResult, SubmissionType submissionType, int atlasID, DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate, DateTime reportingDate, DateTime dueDate, int parentCompanyID, string theirCompanyID, string companyName, int contactID, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, bool isTest = false)
        {
            // Totals, parameters and files are converted to the web service shapes, and the two
            // enums are sent as their names via ToString. The returned string is whatever the
            // service hands back from inserting the submission row as built.
            return EFPWebService.Client.InsertSubmissionRowAsBuilt(GetWebServiceSubmissionTotals(buildResult.Totals), GetWebServiceSubmissionParameters(buildResult.SubmissionParameters), GetWebServiceEFiles(buildResult.Files), submissionType.ToString()
                , parentCompanyID, theirCompanyID, companyName, contactID, atlasID, sourceWorkspaceType.ToString(), sourceWorkspaceID, sourceWorkspaceHistoryID, reportingPeriodStartDate, reportingPeriodEndDate, reportingDate, dueDate, isTest);
        }

        /// <summary>
        /// Actually loops over spec info for a given filing or payment, and creates the eFiles by calling the spec/eFileCreator which does parameter validation
        /// </summary>
        /// <param name="dataProvider"></param>
        /// <param name="submissionType"></param>
        /// <param name="sourceWorkspaceType"></param>
        /// <param name="atlasID"></param>
        /// <param name="reportingPeriodStart"></param>
        /// <param name="reportingPeriodEnd"></param>
        /// <param name="validateOnly"></param>
        /// <returns></returns>
        private static BuildResult BuildEFiles(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType
            , int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, bool validateOnly = false)
        {
            // Starts empty and is replaced, not merged, by each primary (or sole) spec's creator
            // totals, so with several primary specs only the last one's totals reach the DB
            // comparison.
            var totalsFromFile = new Dictionary<string, decimal>();
            var result = new BuildResult();

            // The spec list, selected by atlas ID, submission type name and workspace type name,
            // drives everything below; an empty list produces no files and empty creator totals,
            // but the DB totals are still computed.
            Spec[] specs = EFPWebService.Client.GetSpecsBySourceWorkspaceType(atlasID, submissionType.ToString(), sourceWorkspaceType.ToString());

            FilingInfo eFiling = null;
            PaymentInfo ePayment = null;

            // FilingAndPayment counts as a filing, so only the filing info is loaded; the payment
            // info stays null and only filing totals are computed for that case.
            bool isFiling = (submissionType == SubmissionType.Filing || submissionType == SubmissionType.FilingAndPayment);
            if (isFiling)
            {
                eFiling = EFPWebService.Client.GetFilingInfo(atlasID);
            }
            else
            {
                ePayment = EFPWebService.Client.GetPaymentInfo(atlasID);
            }

            // Each spec produces one main file, plus a detail file for Text and Excel specs when
            // the creator returned detail bytes; CreatorType must be exactly "PDF", "Text" or
            // "Excel".
            foreach (Spec spec in specs)
            {
                if (spec.CreatorType == "PDF")
                {
                    //Produce PDF and attache it.
                    PdfCreator pdf = new PdfCreator();
                    // The PDF creator reads the spec file, the spec's PDF template and the
                    // provider; its own FileName is used because, per the comment below, a spec
                    // may not carry an output file name.
                    byte[] pdfBytes = pdf.CreatePdf(spec.File, spec.PdfTemplate, dataProvider);

                    string fileType = pdf.PDFType.ToString();
                    string subType = "PDF";

                    // For federal (jurisdiction "US") Withholding or Unemployment filings the PDF
                    // is recorded as a DetailFile with no subtype instead of a file typed by
                    // PDFType with subtype "PDF".
                    if (isFiling && ((eFiling.Jurisdiction == "US") && ((eFiling.Type == "Withholding" || eFiling.Type == "Unemployment"))))
                    {
                        fileType = "DetailFile";
                        subType = null;
                    }

                    result.Files.Add(new EFile(fileType)
                    {
                        SpecID = spec.SpecID,
                        FileName = pdf.FileName, //Sometimes the spec doesn't have an OutputFileName.. pdf creators always have a default filename
                        FileBytes = pdfBytes,
                        IsPrimary = spec.IsPrimary,
                        SubType = subType
                    });
                }
                else if (spec.CreatorType == "Text")
                {
                    //Create the creator and eFile
                    EFileCreatorText eFileCreator = new EFileCreatorText();
                    byte[] detailBytes = null;
                    // The creator returns the main file bytes and fills detailBytes through the
                    // ref argument; validateOnly is passed through so validation builds go through
                    // the same creator code as real builds.
                    byte[] resultBytes = eFileCreator.CreateEFile(spec.File, dataProvider, ref detailBytes, validateOnly);

                    // The main output of a Text spec is always typed "EFile", whatever the
                    // jurisdiction.
                    result.Files.Add(new EFile("EFile")
                    {
                        SpecID = spec.SpecID,
                        FileName = eFileCreator.FileName,
                        FileBytes = resultBytes,
                        IsPrimary = spec.IsPrimary
                    });

                    string detailFileType = "DetailFile";
                    // Federal Withholding and Unemployment filings mark the Text detail file "NA",
                    // mirroring the PDF rule above, where the PDF itself takes the DetailFile
                    // type.
                    if (isFiling && ((eFiling.Jurisdiction == "US") && ((eFiling.Type == "Withholding" || eFiling.Type == "Unemployment"))))
                    {
                        detailFileType = "NA";
                    }

                    string detailFileName;
                    // A null or zero-length detail buffer means no detail file is added for this
                    // spec.
                    if (detailBytes != null && detailBytes.Length > 0)
                    {
                        // Fallback name built first so the try below has something to keep if it
                        // fails: for creator FileName "W2.txt" the fallback is "detailW2.txt.tab",
                        // and the try replaces it with "detail_W2.tab"; if
                        // GetFileNameWithoutExtension throws, the fallback stays.
                        detailFileName = "detail" + eFileCreator.FileName + ".tab";
                        try
                        {
                            detailFileName = "detail_" + Path.GetFileNameWithoutExtension(eFileCreator.FileName) + ".tab";
                        }
                        catch
                        { }

                        result.Files.Add(new EFile(detailFileType)
                        {
                            SpecID = spec.SpecID,
                            FileName = detailFileName,
                            FileBytes = detailBytes,
                            IsPrimary = spec.IsPrimary
                        });
                    }

                    //Validate
                    if (spec.IsPrimary || specs.Count() == 1)
                    {
                        // Only the primary spec, or the sole spec when there is just one,
                        // contributes creator errors and totals; errors from secondary specs'
                        // creators are not added to the result.
                        result.Errors.AddRange(eFileCreator.Errors);

                        //Get the totals from the call
                        totalsFromFile = eFileCreator.Totals;

                        // XSD validation runs only when the helper returns a validator for this
                        // spec ID; the schema bytes are fetched from the service each time and the
                        // errors are appended to the result.
                        IEFPXsdValidator validator = EFPXsdValidationHelper.GetXSDValidatorForSpec(spec.SpecID);
                        if (validator != null)
                        {
                            byte[] xsdFile = EFPWebService.Client.GetXSDSchemaForSpec(spec.SpecID);
                            List<EFPError> validationErrors = validator.ValidateFile(spec.SpecID, resultBytes, xsdFile);

                            result.Errors.AddRange(validationErrors);
                        }
                    }
                }
                else if (spec.CreatorType == "Excel")
                {
                    //Create the creator and eFile
                    EFileCreatorExcel eFileCreator = new EFileCreatorExcel();
                    byte[] detailBytes = null;
                    // The Excel branch mirrors the Text branch (main EFile, optional detail file,
                    // primary-only errors and totals) but has no XSD validation step.
                    byte[] resultBytes = eFileCreator.CreateEFile(spec.File, dataProvider, ref detailBytes, validateOnly);

                    result.Files.Add(new EFile("EFile")
                    {
                        SpecID = spec.SpecID,
                        FileName = eFileCreator.FileName,
                        FileBytes = resultBytes,
                        IsPrimary = spec.IsPrimary
                    });

                    string detailFileType = "DetailFile";
                    if (isFiling && ((eFiling.Jurisdiction == "US") && ((eFiling.Type == "Withholding" || eFiling.Type == "Unemployment"))))
                    {
                        detailFileType = "NA";
                    }

                    string detailFileName;
                    if (detailBytes != null && detailBytes.Length > 0)
                    {
                        detailFileName = "detail" + eFileCreator.FileName + ".tab";
                        try
                        {
                            detailFileName = "detail_" + Path.GetFileNameWithoutExtension(eFileCreator.FileName) + ".tab";
                        }
                        catch
                        { }

                        result.Files.Add(new EFile(detailFileType)
                        {
                            SpecID = spec.SpecID,
                            FileName = detailFileName,
                            FileBytes = detailBytes,
                            IsPrimary = spec.IsPrimary
                        });
                    }

                    //Validate
                    if (spec.IsPrimary || specs.Count() == 1)
                    {
                        result.Errors.AddRange(eFileCreator.Errors);

                        //Get the totals from the call
                        totalsFromFile = eFileCreator.Totals;
                    }
                }
                else
                {
                    // An unknown CreatorType aborts the whole build with an exception, discarding
                    // files already produced for earlier specs.
                    throw new Exception("There was no valid EFileCreator for the CreatorType of the Spec you were attempting to Validate.  Missing CreatorType = " + spec.CreatorType);
                }
            }

            Dictionary<string, object> totalsFromDB = new Dictionary<string, object>();
            var dbErrors = new List<EFPError>();

            if (isFiling)
            {
                // The filing path passes the creator totals in so GetEFilingTotals can overlay
                // them and run the payment-versus-liability checks, which append non-blocking
                // errors to dbErrors.
                totalsFromDB = GetEFilingTotals(dataProvider, eFiling, reportingPeriodStart, reportingPeriodEnd, totalsFromFile, dbErrors, submissionType, sourceWorkspaceType);
            }
            else
            {
                // The payment path reads jurisdiction and type from the payment info loaded above;
                // GetPaymentTotals only computes provider totals.
                totalsFromDB = GetPaymentTotals(dataProvider, ePayment.Jurisdiction, ePayment.Type, reportingPeriodStart, reportingPeriodEnd, totalsFromFile, dbErrors, sourceWorkspaceType);
            }

            // DB-side errors are merged before the classification below, so they take part in the
            // error and warning split.
            result.Errors.AddRange(dbErrors);

            #region Create Errors List
            //Add any totals pulled out of the provider that are not in the result yet
            foreach (string key in totalsFromDB.Keys)
            {
                // result.Totals starts empty in this method and the dictionary keys are unique, so
                // in practice every DB-side total is added once, with an empty company ID and
                // NotSelectable type.
                if (!result.Totals.Any(t => t.TotalName == key)) 
                {
                    
                    result.Totals.Add(new EFPTotal(key, totalsFromDB[key], "", TotalType.NotSelectable));
                }
            }

            //Get a list of all the errors that are blockers
            List<EFPError> specErrors = result.Errors.Where(e => e.ErrorType == EFPErrorType.ValidationError && e.Severity == EFPErrorSeverity.Blocking).ToList();
            // UnknownTotal errors whose message contains "You attempted to validate the total" are
            // excluded, so those messages never count as errors here and never trigger the
            // clearing of warnings below.
            List<EFPError> totalErrors = result.Errors.Where(e => e.ErrorType == EFPErrorType.UnknownTotal && !e.Message.Contains("You attempted to validate the total") && e.Severity == EFPErrorSeverity.Blocking).ToList();
            List<EFPError> standardErrors = result.Errors.Where(e => e.ErrorType == EFPErrorType.Standard && e.Severity == EFPErrorSeverity.Blocking).ToList();
            // Only Blocking entries are classified; NonBlocking entries, such as
            // payment-versus-liability mismatches, stay in result.Errors whatever happens below.
            List<EFPError> warnings = result.Errors.Where(e => e.ErrorType == EFPErrorType.ZeroLiability && e.Severity == EFPErrorSeverity.Blocking).ToList();

            //We only want ERRORS if there is an error coming before a warning
            List<EFPError> allErrorsToConsider = specErrors.Union(totalErrors).ToList();
            // Blocking Standard and ZeroLiability entries are treated as warnings: they are
            // removed from the result when a real error exists, and thrown when they are the only
            // blocking entries.
            List<EFPError> allWarnings = standardErrors.Union(warnings).ToList();

            //If there is some sort of error the error logs should be cleared and added onto with errors and not warnings - you won't be able to run this validation any other way!
            if (allErrorsToConsider.Count > 0) { allWarnings.ForEach(e => result.Errors.Remove(e)); }

            //Throw if there are any blocking warnings and no errors to return
            if (allErrorsToConsider.Count == 0 && allWarnings.Count > 0)
            {
                // Reached only when there are blocking warnings and no errors. For example, one
                // blocking ZeroLiability entry with no blocking ValidationError makes this method
                // throw; add one blocking ValidationError and the ZeroLiability entry is removed
                // and the result is returned.
                string errorsFound = "\r\nErrors found:\r\n";
                foreach (EFPError error in allWarnings)
                {
                    errorsFound = errorsFound + error.ToString() + "\r\n";
                }
                // The message lists each warning through its ToString, one per line, after the
                // atlas ID, so the caller sees every blocking warning in a single exception.
                throw new Exception(string.Format("There was an error creating the efile for this submission(AtlasID {0}).{1}", atlasID, errorsFound));
            }
            #endregion

            // The result carries files, all errors left after the classification, and totals;
            // submission parameters are still empty and are filled by the callers.
            return result;
        }

        #endregion

        #region Build Submission Parameters

        /// <summary>
        /// Creates submission parameters by querying the EFP Database for spec scripts.  If those scripts have optional parameters that do not exist in the database, it replaces them with empty strings
        /// </summary>
        /// <param name="dataProvider">DMF for a local provider, DMF.WebServices for a web based provider</param>
        /// <param name="submissionType"></param>
        /// <param name="atlasID"></param>
        /// <param name="reportingDate"></param>
        /// <param name="reportingPeriodStartDate"></param>
        /// <param name="reportingPeriodEndDate"></param>
        /// <param name="parentCompanyID"></param>
        /// <param name="theirCompanyID"></param>
        /// <param name="sourceWorkspaceType"></param>
        /// <param name="errors"></param>
        /// <param name="isForValidate"></param>
        /// <returns></returns>
        private static List<SubmissionParameterCollector.SubmissionParameterResult> BuildSubmissionParameters(IDataProvider dataProvider
            , SubmissionType submissionType, int atlasID
            , DateTime reportingDate, DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate
            , int parentCompanyID, string theirCompanyID
            , SourceWorkspaceType sourceWorkspaceType
            , out List<EFPError> errors
            , bool isForValidate)
        {
            // The list accumulates parameters across all scripts; errors is assigned first so the
            // out parameter is set even if a later call throws.
            var submissionParameters = new List<SubmissionParameterCollector.SubmissionParameterResult>();
            errors = new List<EFPError>();

            //get the payment frequency from the datasource and use that for the marriage info... using a null will get us the same result.
            string paymentFrequency = null;
            // Same last-row-wins scan as ApproveForEFPBuildAndSubmit; a null frequency is sent
            // when no submitter row carries it.
            foreach (var submitter in dataProvider.Submitter)
            {
                if (submitter.ContainsKey("PaymentFrequency"))
                {
                    paymentFrequency = (string)submitter["PaymentFrequency"];
                }
            }

            bool hasSpouses;
            int spouseAtlasID;
            // Only hasSpouses is used afterwards: it decides which script set the service returns.
            // spouseAtlasID is received but not read in this method.
            EFPWebService.Client.GetMarriageInformation(out hasSpouses, out spouseAtlasID, submissionType.ToString(), atlasID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, parentCompanyID, theirCompanyID, sourceWorkspaceType.ToString(), null, paymentFrequency);

            // Each returned script is run independently, and later scripts can overwrite values
            // produced by earlier ones in the merge below.
            Script[] scripts = EFPWebService.Client.GetScripts(atlasID, submissionType.ToString(), hasSpouses);
            foreach (Script script in scripts)
            {
                // A new collector per script keeps parameterCollector.Errors limited to this
                // script's errors.
                SubmissionParameterCollector parameterCollector = new SubmissionParameterCollector();
                // The script file is materialized with ToArray and run against the provider
                // together with the script's own jurisdiction and atlas type, which are also used
                // below to look up optional parameters.
                List<SubmissionParameterCollector.SubmissionParameterResult> results = parameterCollector.GetSubmissionParameterValues(script.File.ToArray(), submissionType.ToString(), dataProvider, script.Jurisdiction, script.AtlasType, isForValidate);
                foreach (EFPError e in parameterCollector.Errors)
                {
                    //notice if a required field is missing, if so we will check to see if it's an optional parameter for the jurisdiction that we're working with...
                    //if it's optional then we will add an empty value and allow the user to move forward.
                    if ((e.ErrorType == EFPErrorType.ValidationError) && (e.Severity == EFPErrorSeverity.Blocking) && (e.Message.Contains("The required field")))
                    {

                        //get rid of the static text and see if we can find the key name.
                        RegExMatch match = Regex.Match(e.Message, "The required field '(?<key>.*)' is missing.");
                        // For the message "The required field 'AccountNumber' is missing." the key
                        // group captures "AccountNumber"; the pattern is greedy, so a name that
                        // itself contains a quote is captured up to the last quote before " is
                        // missing.".
                        if (match.Groups["key"].Success && !string.IsNullOrWhiteSpace(match.Groups["key"].Value))
                        {
                            //get this parameter from the EFP database to see if it is optional
                            EParameter p = EFPWebService.Client.GetEParameter(script.AtlasType, script.Jurisdiction, match.Groups["key"].Value);

                            // An optional parameter gets a default by data type instead of an
                            // error: boolean false, date null, money or numeric 0m, anything else
                            // an empty string. A required or unknown parameter keeps its error.
                            if (p != null && p.IsOptional)
                            {
                                //remove this error and add it as an empty string
                                switch (p.DataType)
                                {
                                    case "boolean":
                                        results.Add(new SubmissionParameterCollector.SubmissionParameterResult(p.Name, false));
                                        break;
                                    case "date":
                                        results.Add(new SubmissionParameterCollector.SubmissionParameterResult(p.Name, null));
                                        break;
                                    case "money":
                                    case "numeric":
                                        results.Add(new SubmissionParameterCollector.SubmissionParameterResult(p.Name, 0m));
                                        break;
                                    default:
                                        results.Add(new SubmissionParameterCollector.SubmissionParameterResult(p.Name, string.Empty));
                                        break;
                                }

                                // Skips errors.Add for this error only; the defaulted parameter is
                                // already in this script's results.
                                continue; //jump out at this point so we don't add this to the errors list.
                            }
                        }
                    }

                    //Add the error if it was cought because it wasn't an optional modification
                    errors.Add(e);

                }
                // Merge by name: a name already collected from an earlier script takes this
                // script's value, and a new name is appended. results.Single throws
                // InvalidOperationException when this script's results hold the same name more
                // than once.
                foreach (var param in results)
                {
                    if (submissionParameters.Select(s => s.Name).Contains(param.Name))
                    {
                        var submissionParamToUpdate = submissionParameters.Single(p => p.Name == param.Name);

                        submissionParamToUpdate.Value = results.Single(p => p.Name == param.Name).Value;
                    }
                    else
                    {
                        submissionParameters.Add(param);
                    }
                }

            }

            // The list keeps first-seen order of names, and each value is the one from the last
            // script that produced that name.
            return submissionParameters;
        }

        #endregion

        #region Build Submission Totals
        /// <summary>
        /// Matched by substring in GetEFilingTotals, so a key such as "[12] Total Employees" or
        /// "Total Employees (Resident)" also counts as an integer total.
        /// </summary>
        private static List<string> TotalsThatShouldBeInts = new List<string>() { "Total Employees", "Total New Hire Employees", "Weeks Worked", "Hours Worked", "Worked On 12th", "Total Vendors", "Total 1099s", "Total 1098s", "Total W2Gs", "Total 1042s", "Total 8027s", "Total T4s", "Total T4As", "Total T5s", "Total RL1s", "Total RL2s" };

        /// <summary>
        /// The file count is compared over all files, but names, lengths and bytes are checked only
        /// for primary files; non-primary files take part only in the count.
        /// </summary>
        public static void CompareBuildEFilesVsApprovedEFiles(Dictionary<string, byte[]> filesCachedFromValidation, BuildResult buildResult)
        {
            // Count is checked first, so an extra or missing file of any kind fails before the
            // per-file checks.
            if (filesCachedFromValidation.Count != buildResult.Files.Count) { throw new Exception("The number of files that were generated during validation of this datasource differs from the number of files generated during the build process.  This build output no longer matches what the user expected, it cannot be built for EFP submission."); }

            foreach (EFile file in buildResult.Files.Where(f => f.IsPrimary))
            {
                // Cached files are keyed by file name, so a renamed primary file fails here even
                // if its bytes are identical.
                if (!filesCachedFromValidation.ContainsKey(file.FileName)) { throw new Exception("When we validated this datasource we generated a file named '"+ file.FileName +"' but that file was not generated during the actual build.  This build output may no longer match what the user expected, it cannot be built for EFP submission."); }
                // The cheap length comparison runs before the byte-by-byte SequenceEqual, giving a
                // distinct message when only the length differs.
                if (file.FileBytes.LongLength != filesCachedFromValidation[file.FileName].LongLength) { throw new Exception("When we validated this datasource we generated a file named '" + file.FileName + "', but that same file was generated with a different length during the build process vs. the length generated during validation.  This should never ever happen and indicates that either the spec or snapshot data has changed since validation.  Since the output of this submission has changed unexpectedly, we cannot continue buliding it for EFP submission."); }
                if (!file.FileBytes.SequenceEqual(filesCachedFromValidation[file.FileName])) { throw new Exception("When we validated this datasource we generated a file named '" + file.FileName + "', but that same file was generated differently during the build process than it was during validation.  This should never ever happen and indicates that either the spec or snapshot data has changed since validation.  Since the output of this submission has changed unexpectedly, we cannot continue buliding it for EFP submission."); }
            }
        }

        /// <summary>
        /// Every cached total is looked up by name in the build totals; build totals absent from
        /// the cache are not searched for, so an added total is caught only through the count
        /// check.
        /// </summary>
        public static void CompareBuildTotalsVsApprovedTotals(List<EFPTotal> totalsCachedFromValidation, List<EFPTotal> buildResultTotals)
        {
            // A changed number of totals fails before any name lookup, including changes caused by
            // payment totals, even though those are exempt from the per-name check below.
            if (totalsCachedFromValidation.Count != buildResultTotals.Count) { throw new Exception("The number of totals that were generated during validation of this datasource differs from the number of totals generated during the build process.  This file may no longer match what the user expected, it cannot be built for EFP submission."); }

            foreach (EFPTotal cachedTotal in totalsCachedFromValidation)
            {
                EFPTotal buildTotal = buildResultTotals.FirstOrDefault(t => t.TotalName == cachedTotal.TotalName);

                //exclude payment totals - a payment total might not exist because it can come from TotalPay or PaymentHistory if there is a zero amount of wages
                if (!cachedTotal.TotalName.Contains("Payments Made") && cachedTotal.TotalName != "Payment Amount")
                {
                    //check to see if we have it at all,
                    if (buildTotal == null) { throw new Exception("The user signed off on a total named '" + cachedTotal.TotalName + "' but that total was not generated during the actual build.  This file may no longer match what the user expected, it cannot be built for EFP submission."); }

                    //Check the formatted strings - we only care if the users see the same output
                    if (buildTotal.FormattedString != cachedTotal.FormattedString) { throw new Exception("The user signed off on a total called '" + cachedTotal.TotalName + "' with a value of [" + cachedTotal.FormattedString + "] but when we built the file we ended up with a value of [" + buildTotal.FormattedString + "] for that same total.  This file does not contain the same information that user signed-off on, it cannot be built for EFP submission."); }
                }
            }
        }

        public static int GetAtlasID(SubmissionType submissionType, string jurisdiction, string type, string paymentFrequency)
        {
            // The cast maps by underlying numeric value, unlike GetWebServiceSubmissionType, which
            // maps by member name; it only gives the right member while both enums keep the same
            // numbering.
            var submissionTypeInt = (Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionType)submissionType;

            return EFPWebService.Client.GetAtlasID(submissionTypeInt, jurisdiction, type, paymentFrequency);
        }

        #endregion

        #region Return Utilized Fields
        public static Dictionary<string, string[]> GetUtilizedFields(int atlasID, SubmissionType submissionType)
        {
            // Returns a fixed map from table name to column names; a null value means no column
            // list is given for that table.
            var result = new Dictionary<string, string[]>
            {
                { "Company", new string[] {"CompanyID","IsSubmitter","EIN","CompanyName","cAddress1","cAddress2","cCity","cState","cZip","ReportingDate","ContactName","ContactTitle","ContactPhone","ContactEmail","cPSDCode","Jurisdiction","Type"}},
                { "Worksite", new string[] {"WorksiteID", "WorksiteName", "wPSDCode", "ReportingUnit", "wAddress1", "wAddress2", "wCity", "wState", "wZip"}},
                { "Employee", new string[] {"EmployeeID","SSN","FirstName","LastName","eAddress1","eAddress2","eCity","eState","eZip","WorksiteID","ePSDCode","State","LocalCode","MunicipalityCode","PSDCode","QuarterlyWages","QuarterlyTaxWithheld"}},
                { "EParameter", new string[] {"Name","DataType","Value"}},
                { "Liability", null },
                { "Payment", null },
                { "PaymentHistory", null },
                { "Liabiltiy", null }
            };

            

            return result;
        }
        #endregion

        #region Validate File Amounts vs DB

        //Note: In this routine, CalculatedTotal = Total from the Database, RecievedTotal = Total that was created when we built the files are trying to put.
        private static Dictionary<string, object> GetEFilingTotals(IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, Dictionary<string, decimal> totalsFromCreator, List<EFPError> additionalErrors, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType)
        {
            #region Get Totals needed for every filing
            // Keys are company-prefixed total names such as "[12] Quarterly State Wages", values
            // are boxed numbers; the same dictionary is later overlaid with the file totals and
            // used for the liability checks.
            var calculatedTotals = new Dictionary<string, object>();
            // Decides at the end whether company prefixes are removed (one company) or replaced by
            // company names (several).
            bool multipleCompanies = (dataProvider.TotalCompanies() > 1);
            // Collected by the totaler or by the branches below, and run only after the file
            // totals are overlaid, so the checks compare the overlaid values.
            List<LiabilityCheckInfo> liabilitiesToCheck = new List<LiabilityCheckInfo>();
            string jurisdiction = eFiling.Jurisdiction;
            string state = "";
            // The state code is taken from characters 3 and 4: "US-CA" gives "CA",
            // "US-PA-Philadelphia" gives "PA", and a short jurisdiction such as "US" leaves state
            // empty.
            if (jurisdiction.Length >= 5)
            {
                state = jurisdiction.Substring(3, 2);
            }

            // Maps each company prefix such as "[12] " to the text that replaces it in the
            // returned keys and in the liability messages.
            Dictionary<string, string> companyChars = new Dictionary<string, string>();

            List<EFPTotal> recievedTotals = new List<EFPTotal>();
            foreach (string key in totalsFromCreator.Keys)
            {
                string companyID = null;
                string totalName = null;
                // Creator keys may start with a company in brackets: "[12] Total Employees" splits
                // into companyID "12" and totalName "Total Employees"; a key with no closing
                // bracket keeps the whole key as its name and no company.
                if (key.StartsWith("["))
                {
                    //If we start with a bracket, then we are providing a companyID
                    try
                    {
                        int bracketIndex = key.IndexOf(']');
                        if (bracketIndex > -1)
                        {
                            /*
                                Get the company ID - must be in the form of "[" + CompanyID + "]"
                                This is to make sure that the user entered CompanyID is binding on some non-alpha characters
                            */
                            companyID = key.Substring(1, bracketIndex - 1);
                            // Trim removes the space after the bracket, so "[12] Wages" and
                            // "[12]Wages" give the same total name.
                            totalName = key.Substring(bracketIndex + 1).Trim();
                        }
                        else
                        {
                            totalName = key;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                        totalName = key;
                    }
                }
                else
                {
                    totalName = key;
                }
                // The received totals are not used by the hard-coded branches; they are handed
                // only to a totaler, if one matches.
                EFPTotal total = new EFPTotal(totalName, totalsFromCreator[key], companyID, TotalType.NotSelectable);
                recievedTotals.Add(total);
            }

            #endregion

            // A matching totaler replaces every hard-coded state and local branch below; only when
            // none matches do the jurisdiction-length branches run.
            IEFPTotaler totaler = GetTotaler(eFiling.Type, eFiling.Jurisdiction, submissionType);
            if (totaler != null)
            {
                // The totaler gets the shared error and liability lists, so it can add its own
                // errors and liability checks the same way the hard-coded branches do.
                List<EFPTotal> totals = totaler.GetTotals(dataProvider, eFiling, reportingPeriodStart, reportingPeriodEnd, recievedTotals, additionalErrors, liabilitiesToCheck, sourceWorkspaceType);
                foreach (EFPTotal calculatedTotal in totals)
                {
                    string prefix = string.Empty;
                    if (calculatedTotal.CompanyID != null)
                    {
                        // Rebuilds the "[id] " prefix from the total's CompanyID so totaler output
                        // matches the key format of the creator totals; a total with a null
                        // CompanyID keeps its bare name.
                        prefix = "[" + calculatedTotal.CompanyID + "] ";
                    }

                    // Dictionary.Add throws ArgumentException if the totaler returns two totals
                    // that produce the same prefixed key.
                    calculatedTotals.Add(prefix + calculatedTotal.TotalName, calculatedTotal.Value);
                }

                // In the totaler path every company, not just those for the state, is mapped, and
                // each prefix maps to the bracketed name with a trailing space, such as "[12] " to
                // "[Acme] ".
                foreach (var company in dataProvider.Companies)
                {
                    var id = company["CompanyID"].ToString();
                    var name = company["CompanyName"].ToString();
                    var companyPrefix = "[" + id + "] ";
                    var companyName = "[" + name + "] ";
                    companyChars[companyPrefix] = companyName;
                }
            }
            else
            {
                #region Add totals for this Other US States
                // Exactly five characters, such as "US-OH", is a state jurisdiction; longer ones
                // are local, and shorter ones add no totals at all.
                if (jurisdiction.Length == 5)
                {
                    foreach (var company in dataProvider.CompaniesForState(state))
                    {
                        string companyID = (string)company["CompanyID"];
                        string companyName = (string)company["CompanyName"];
                        string companyPrefix = "[" + companyID + "] ";
                        // In this state path the prefix maps to the bare company name, and the
                        // indexer assignment lets a repeated company overwrite instead of
                        // throwing.
                        companyChars[companyPrefix] = companyName;

                        // Fetched for every company whatever the filing type, but only the
                        // Unemployment-Withholding case below uses it.
                        decimal taxableWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "AnnualTaxableWages");

                        // A company with no SutaTaxRate entry gets a rate of 0; the unboxing cast
                        // throws if the stored value is not a boxed decimal.
                        decimal suta = company.ContainsKey("SutaTaxRate") ? (decimal)(company["SutaTaxRate"]) : 0;


                        // Types not listed here add no totals and no liability checks for the
                        // company.
                        switch (eFiling.Type)
                        {

                            case "New Hire":
                                calculatedTotals.Add(companyPrefix + "Total Employees", dataProvider.TotalNewHireEmployees(companyID, reportingPeriodStart, reportingPeriodEnd));
                                break;
                            case "Withholding":

                                string[] quarterlyStates = new string[] { "US-IL", "US-MD", "US-NC" };
                                // isQuarterly is true for every jurisdiction not in the list:
                                // "US-OH" gives true, "US-IL" gives false. When true, the annual
                                // state totals are added further down.
                                bool isQuarterly = (!quarterlyStates.Contains(jurisdiction));

                                // "Calculated" is replaced on the shared FilingInfo object itself,
                                // so later companies and the "Period" renaming at the end see the
                                // derived frequency.
                                if (eFiling.DefaultFrequency == "Calculated") { eFiling.DefaultFrequency = GetFilingFrequencyFromReportingDates(reportingPeriodStart, reportingPeriodEnd); }

                                decimal qWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "QuarterlyStateWages");
                                decimal qTaxWith = dataProvider.TotalEmployeesForStateColumn(companyID, state, "QuarterlyStateTaxWithheld");

                                #region Generic totals and liabilities for every filing

                                // The frequency only chooses the key names; the values are always
                                // the provider's quarterly state columns. Semi-Monthly and
                                // Quarter-Monthly add no payments and no liability check.
                                if(eFiling.DefaultFrequency == "Semi-Monthly")
{
calculatedTotals.Add(companyPrefix + "Semi-Monthly State Wages", qWages); 
calculatedTotals.Add(companyPrefix + "Semi-Monthly State Tax Withheld", qTaxWith);
                                }
else if(eFiling.DefaultFrequency == "Quarter-Monthly")
{
                                    calculatedTotals.Add(companyPrefix + "Quarter-Monthly State Wages", qWages); 
calculatedTotals.Add(companyPrefix + "Quarter-Monthly State Tax Withheld", qTaxWith);
                                }
else if(eFiling.DefaultFrequency == "Monthly")
{
                                    calculatedTotals.Add(companyPrefix + "Monthly State Wages", qWages); 
calculatedTotals.Add(companyPrefix + "Monthly State Tax Withheld", qTaxWith);

// Missouri's monthly check treats a compensation deduction as part of the payments: with 1,000
// withheld, history 1,020 and a deduction of 20, payments are 1,020 + (−20) = 1,000 and no
// mismatch is reported.
if (jurisdiction == "US-MO")
{
    //Get payment histories between the reporting period dates
    decimal historyAmount = dataProvider.TotalPaymentHistoryBetweenDates(companyID, jurisdiction, "Withholding", null, reportingPeriodStart, reportingPeriodEnd);
    calculatedTotals.Add(companyPrefix + "Monthly State Payments Made", historyAmount);


    //Get Monthly Timely Comp Deduction from history, if none, get the current payment amount...
    decimal currentCompAmt = dataProvider.TotalPaymentHistory(companyID, "US-MO", "Withholding", "Timely Compensation Deduction");
    // A zero from payment history falls back to the current payment amount for the same deduction
    // component.
    if (currentCompAmt == 0)
    {
        currentCompAmt = dataProvider.TotalPayment(companyID, "US-MO", "Withholding", "Timely Compensation Deduction");
    }
    calculatedTotals.Add(companyPrefix + "Compensation Deduction", -currentCompAmt);

    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName, new List<string>() { companyPrefix + "Monthly State Tax Withheld" }, new List<string>() { companyPrefix + "Monthly State Payments Made", companyPrefix + "Compensation Deduction" }));
}
else
{
    // Payment history is limited to the reporting period dates, so payments outside the period do
    // not count toward the check.
    decimal historyAmount = dataProvider.TotalPaymentHistoryBetweenDates(companyID, jurisdiction, "Withholding", null, reportingPeriodStart, reportingPeriodEnd);
    calculatedTotals.Add(companyPrefix + "Monthly State Payments Made", historyAmount);

                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName, companyPrefix + "Monthly State Tax Withheld", companyPrefix + "Monthly State Payments Made"));
                                }
}
else if(eFiling.DefaultFrequency == "Quarterly")
{
                                    calculatedTotals.Add(companyPrefix + "Quarterly State Wages", qWages); 
calculatedTotals.Add(companyPrefix + "Quarterly State Tax Withheld", qTaxWith);
                                    // Quarterly payments are also limited to the reporting period
                                    // dates.
                                    calculatedTotals.Add(companyPrefix + "Quarterly State Payments Made", dataProvider.TotalPaymentHistoryBetweenDates(companyID, jurisdiction, "Withholding", null, reportingPeriodStart, reportingPeriodEnd));

                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName, companyPrefix + "Quarterly State Tax Withheld", companyPrefix + "Quarterly State Payments Made"));
                                }
else if(eFiling.DefaultFrequency == "Annual")
{
// Annual adds payments and a check but no "Annual State Tax Withheld" here; that total exists only
// when isQuarterly is true, and a missing name adds nothing to the liability sum.
calculatedTotals.Add(companyPrefix + "Annual State Payments Made", dataProvider.TotalPaymentHistoryBetweenDates(companyID, jurisdiction, "Withholding", null, reportingPeriodStart, reportingPeriodEnd));
                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName, companyPrefix + "Annual State Tax Withheld", companyPrefix + "Annual State Payments Made"));
                                }

                                #endregion

                                #region Extra Totals that would only apply in certain situations

                                //UT has a federal tax withheld field that is not in the EFiling Amount table, add it to the calulated totals
                                if (jurisdiction == "US-UT")
                                {
                                    // Utah gets an extra federal withholding total read from the
                                    // state column data.
                                    calculatedTotals.Add(companyPrefix + "Quarterly Federal Tax Withheld", dataProvider.TotalEmployeesForStateColumn(companyID, state, "FederalTaxWithheld"));
                                }

                                if (isQuarterly)
{
                                    // Annual state wages and withholding are added for
                                    // jurisdictions outside the three listed above, whatever their
                                    // frequency.
                                    decimal annualSWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "AnnualStateWages");
                                    decimal annualSTaxWithheld = dataProvider.TotalEmployeesForStateColumn(companyID, state, "AnnualStateTaxWithheld");
                                    calculatedTotals.Add(companyPrefix + "Annual State Wages", annualSWages);
                                    calculatedTotals.Add(companyPrefix + "Annual State Tax Withheld", annualSTaxWithheld);
                                }
                                #endregion

                                break;
                            case "Annual Withholding":
                                // Annual filings count the company's employees for the state
                                // rather than summing a wages column.
                                calculatedTotals.Add(companyPrefix + "Total Employees", dataProvider.TotalEmployeesForState(companyID, state));

                                #region Local totals

                                // Indiana also reports local wages and tax, both summed across all
                                // localities in the state (locality arguments null).
                                if (jurisdiction == "US-IN")
                                {
                                    decimal localYWages = dataProvider.TotalEmployeesForLocalColumn(companyID, state, null, null, "AnnualLocalWages");
                                    decimal localYTaxWithheld = dataProvider.TotalEmployeesForLocalColumn(companyID, state, null, null, "AnnualLocalTaxWithheld");
                                    calculatedTotals.Add(companyPrefix + "Annual Local Wages", localYWages);
                                    calculatedTotals.Add(companyPrefix + "Annual Local Tax Withheld", localYTaxWithheld);
                                }

                                #endregion

                                #region State totals

                                decimal yWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "AnnualStateWages");
                                decimal yTaxWithheld = dataProvider.TotalEmployeesForStateColumn(companyID, state, "AnnualStateTaxWithheld");
                                calculatedTotals.Add(companyPrefix + "Annual State Wages", yWages);
                                calculatedTotals.Add(companyPrefix + "Annual State Tax Withheld", yTaxWithheld);
                                #endregion

                                // DMF workspaces skip the annual payments and liability checks, so
                                // no mismatch warning is produced for them.
                                if (sourceWorkspaceType != SourceWorkspaceType.DMF)
                                {
                                                            #region Liabilities To Check

                                if (jurisdiction == "US-IN") 
                                {
                                    // Indiana pays state and local withholding together, so one
                                    // payment total is checked against the sum of both
                                    // liabilities.
                                    calculatedTotals.Add(companyPrefix + "Annual State & Local Payments Made", dataProvider.TotalPaymentHistory(companyID, jurisdiction, "Withholding"));

                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName, new List<string>() { companyPrefix + "Annual State Tax Withheld", companyPrefix + "Annual Local Tax Withheld" }, new List<string>() { companyPrefix + "Annual State & Local Payments Made" }));
                                }
                                else
                                {
                                    // Payment history here has no date range, unlike the monthly
                                    // and quarterly withholding cases.
                                    calculatedTotals.Add(companyPrefix + "Annual State Payments Made", dataProvider.TotalPaymentHistory(companyID, jurisdiction, "Withholding"));

                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName, companyPrefix + "Annual State Tax Withheld", companyPrefix + "Annual State Payments Made"));
                                }
                                                                #endregion
                                }


                                break;
                            case "Unemployment-Withholding":
                                //total of Employees in the state
                                var numEmployees = dataProvider.TotalEmployees(companyID);

                                #region Generic totals and liabilities for every filing

                                calculatedTotals.Add(companyPrefix + "Total Employees", numEmployees);
                                // The rate read from the company row (0 when absent) is reported
                                // as a total alongside the amounts.
                                calculatedTotals.Add(companyPrefix + "Unemployment Tax Rate", suta);

                                #endregion

                                #region Quarterly totals/liabilities

                                decimal qtrSutaWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "QuarterlySutaWages");
                                calculatedTotals.Add(companyPrefix + "Quarterly Suta Wages", qtrSutaWages);

                                decimal qtrTaxableWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "QuarterlyTaxableWages");
                                calculatedTotals.Add(companyPrefix + "Quarterly Suta Taxable Wages", qtrTaxableWages);

                                decimal qtrExcessWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "QuarterlySutaExcessWages");
                                calculatedTotals.Add(companyPrefix + "Quarterly Suta Excess Wages", qtrExcessWages);

                                // Unemployment liability and payment history are read for the
                                // whole quarter without a date range; the pair feeds the Suta
                                // liability check below.
                                decimal qtrTaxLiability = dataProvider.TotalLiability(companyID, jurisdiction, "Unemployment");
                                calculatedTotals.Add(companyPrefix + "Quarterly Suta Tax Liability", qtrTaxLiability);

                                decimal qtrPaymentHistoryAmt = dataProvider.TotalPaymentHistory(companyID, jurisdiction, "Unemployment");
                                calculatedTotals.Add(companyPrefix + "Quarterly Suta Payments Made", qtrPaymentHistoryAmt);

                                #endregion

                                #region Annual totals/liabilities

                                decimal annualSutaWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "AnnualSutaWages");
                                calculatedTotals.Add(companyPrefix + "Annual Suta Wages", annualSutaWages);

                                // Reuses the annual taxable wages read before the switch.
                                calculatedTotals.Add(companyPrefix + "Annual Suta Taxable Wages", taxableWages);

                                decimal annualExcessWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "AnnualSutaExcessWages");
                                calculatedTotals.Add(companyPrefix + "Annual Suta Excess Wages", annualExcessWages);

                                // The cast truncates toward zero, so a provider sum of 40.75 hours
                                // becomes 40.
                                int hoursWorked = (int)dataProvider.TotalEmployeesForStateColumn(companyID, state, "HoursWorked");
                                calculatedTotals.Add(companyPrefix + "Hours Worked", hoursWorked);

                                int weeksWorked = (int)dataProvider.TotalEmployeesForStateColumn(companyID, state, "WeeksWorked");
                                calculatedTotals.Add(companyPrefix + "Weeks Worked", weeksWorked);

                                // Each month flag is counted, not summed, giving the number of
                                // employees marked for that month.
                                calculatedTotals.Add(companyPrefix + "Worked On 12th 1", dataProvider.CountEmployeesForStateColumn(companyID, state, "WorkedOn12th1"));
                                calculatedTotals.Add(companyPrefix + "Worked On 12th 2", dataProvider.CountEmployeesForStateColumn(companyID, state, "WorkedOn12th2"));
                                calculatedTotals.Add(companyPrefix + "Worked On 12th 3", dataProvider.CountEmployeesForStateColumn(companyID, state, "WorkedOn12th3"));
                                #endregion

                                #region IL Specific Information

                                // Unemployment-Withholding filings also carry the state
                                // withholding figures, so one filing produces both a withholding
                                // check and an unemployment check.
                                decimal qtrSWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "QuarterlyStateWages");
                                decimal qtrSTaxWithheld = dataProvider.TotalEmployeesForStateColumn(companyID, state, "QuarterlyStateTaxWithheld");
                                calculatedTotals.Add(companyPrefix + "Quarterly State Wages", qtrSWages);
                                calculatedTotals.Add(companyPrefix + "Quarterly State Tax Withheld", qtrSTaxWithheld);
                                calculatedTotals.Add(companyPrefix + "Quarterly State Payments Made", dataProvider.TotalPaymentHistory(companyID, jurisdiction, "Withholding"));

                                decimal annualStateWages = dataProvider.TotalEmployeesForStateColumn(companyID, state, "AnnualStateWages");
                                decimal annualStateTaxWithheld = dataProvider.TotalEmployeesForStateColumn(companyID, state, "AnnualStateTaxWithheld");
                                calculatedTotals.Add(companyPrefix + "Annual State Wages", annualStateWages);
                                calculatedTotals.Add(companyPrefix + "Annual State Tax Withheld", annualStateTaxWithheld);

                                #endregion

                                #region Liabilities To Check
                                // California adds disability withholding to the state liability
                                // and the training-tax liability to the Suta liability; each group
                                // is checked against a single payment total.
                                if (state == "CA")
                                {
                                    decimal qtrDisabilityTaxWithheld = dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "Disability");
                                    calculatedTotals.Add(companyPrefix + "Quarterly Disability Tax Withheld", qtrDisabilityTaxWithheld);

                                    decimal qtrDisabilityWages = dataProvider.TotalSubjectWages(companyID, jurisdiction, "Withholding", "Disability");
                                    calculatedTotals.Add(companyPrefix + "Quarterly Disability Wages", qtrDisabilityWages);

                                    decimal qtrEttTax = dataProvider.TotalLiability(companyID, jurisdiction, "Unemployment", "Employment Training Tax");
                                    calculatedTotals.Add(companyPrefix + "Quarterly ETT Tax Liability", qtrEttTax);

                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName
                                        , new List<string>() { companyPrefix + "Quarterly State Tax Withheld", companyPrefix + "Quarterly Disability Tax Withheld" }
                                        , new List<string>() { companyPrefix + "Quarterly State Payments Made" }));

                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName
                                        , new List<string>() { companyPrefix + "Quarterly Suta Tax Liability", companyPrefix + "Quarterly ETT Tax Liability" }
                                        , new List<string>() { companyPrefix + "Quarterly Suta Payments Made" }));
                                }
                                else if (state == "NY")
                                {
                                    // New York adds city and Yonkers withholding to the state
                                    // liability and the re-employment fund liability to the Suta
                                    // liability.
                                    decimal qtrNYWithheld = dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "New York City");
                                    calculatedTotals.Add(companyPrefix + "Quarterly NY City Tax Withheld", qtrNYWithheld);

                                    decimal qtrYonkersWithheld = dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "Yonkers");
                                    calculatedTotals.Add(companyPrefix + "Quarterly Yonkers Tax Withheld", qtrYonkersWithheld);

                                    decimal qtrReserviceFundLiability = dataProvider.TotalLiability(companyID, jurisdiction, "Unemployment", "Re-employment Service Fund");
                                    calculatedTotals.Add(companyPrefix + "Quarterly Reemployment Service Fund Liability", qtrReserviceFundLiability);

                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName
                                        , new List<string>() { companyPrefix + "Quarterly State Tax Withheld", companyPrefix + "Quarterly NY City Tax Withheld", companyPrefix + "Quarterly Yonkers Tax Withheld" }
                                        , new List<string>() { companyPrefix + "Quarterly State Payments Made" }));

                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName
                                        , new List<string>() { companyPrefix + "Quarterly Suta Tax Liability", companyPrefix + "Quarterly Reemployment Service Fund Liability" }
                                        , new List<string>() { companyPrefix + "Quarterly Suta Payments Made" }));
                                }
                                else
                                {
                                    // Other states check state withholding and Suta liability
                                    // separately against their own payment totals.
                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName, companyPrefix + "Quarterly State Tax Withheld", companyPrefix + "Quarterly State Payments Made"));
                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName, companyPrefix + "Quarterly Suta Tax Liability", companyPrefix + "Quarterly Suta Payments Made"));
                                }

                                #endregion

                                break;

                        }
                    }
                }
                else if (jurisdiction.Length > 5)
                {
                    //this indicates a US-PA-City
                    var companyIDs = new List<string>();

                    // Derived once before the company loop, so every local company uses the same
                    // frequency.
                    if (eFiling.DefaultFrequency == "Calculated") { eFiling.DefaultFrequency = GetFilingFrequencyFromReportingDates(reportingPeriodStart, reportingPeriodEnd); }

                    // A company that appears more than once in the local list is totalled only
                    // once, which also keeps the companyChars.Add below from throwing on a
                    // repeated prefix.
                    foreach (var company in dataProvider.CompaniesForLocal(state, null))
                    {
                        var companyID = company["CompanyID"].ToString();
                        var companyName = company["CompanyName"].ToString();
                        var companyPrefix = "[" + companyID + "] ";
                        var companyNamePrefix = "[" + companyName + "] ";

                        //check that we haven't already added the totals for this company
                        if (!companyIDs.Contains(companyID))
                        {
                            companyIDs.Add(companyID);

                            // Maps the prefix to the bracketed name, as the totaler path does,
                            // unlike the bare name used by the state path.
                            companyChars.Add(companyPrefix, companyNamePrefix);


                            switch (eFiling.Type)
                            {
                                case "Withholding":
                                    #region Quarterly vs. Monthly

                                    // Quarterly local figures are the default; only "Monthly"
                                    // switches to the monthly columns, so any other frequency
                                    // keeps the quarterly values.
                                    var numEmployeesFederal = dataProvider.CountEmployeesForLocalColumn(companyID, state, null, null, "QuarterlyLocalWages");

                                    var wagesFederal = dataProvider.TotalEmployeesForLocalColumn(companyID, state, null, null, "QuarterlyLocalWages");
                                    var taxFederal = dataProvider.TotalEmployeesForLocalColumn(companyID, state, null, null, "QuarterlyLocalTaxWithheld");

                                    if (eFiling.DefaultFrequency == "Monthly")
                                    {
                                            numEmployeesFederal = dataProvider.CountEmployeesForLocalColumn(companyID, state, null, null, "MonthlyLocalWages");

                                            wagesFederal = dataProvider.TotalEmployeesForLocalColumn(companyID, state, null, null, "MonthlyLocalWages");
                                            taxFederal = dataProvider.TotalEmployeesForLocalColumn(companyID, state, null, null, "MonthlyLocalTaxWithheld");
                                    }

                                    // Payment history is read with a null jurisdiction rather than
                                    // the local jurisdiction.
                                    var historyAmount = dataProvider.TotalPaymentHistory(companyID, null, "Withholding");

                                    // Philadelphia splits resident and non-resident figures, so it
                                    // is handled by AddPhiladelphiaTotals instead of the
                                    // single-total keys below.
                                    if (jurisdiction != "US-PA-Philadelphia")
                                    {   
                                        calculatedTotals.Add(companyPrefix + "Total Employees", numEmployeesFederal);
                                        // Key names carry the frequency: "Quarterly" gives "[12]
                                        // Quarterly Local Wages". With "Semi-Monthly" the key
                                        // becomes "[12] Semi-Monthly Local Wages" but the value is
                                        // still the quarterly sum.
                                        calculatedTotals.Add(companyPrefix + eFiling.DefaultFrequency + " Local Wages", wagesFederal);
                                        calculatedTotals.Add(companyPrefix + eFiling.DefaultFrequency + " Local Tax Withheld", taxFederal);
                                        calculatedTotals.Add(companyPrefix + eFiling.DefaultFrequency + " Local Payments Made", historyAmount);

                                        liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName, companyPrefix + eFiling.DefaultFrequency + " Local Tax Withheld", companyPrefix + eFiling.DefaultFrequency + " Local Payments Made"));
                                    }
                                    else
                                    {
                                        AddPhiladelphiaTotals(calculatedTotals, dataProvider, companyID, companyName, liabilitiesToCheck);
                                    }

                                    #endregion
                                    break;

                                case "Annual Withholding":
                                    #region Annual Local Totals
                                    // Annual local filings count employees for the locality rather
                                    // than counting a wages column.
                                    var numEmployeesLocal = dataProvider.TotalEmployeesForLocal(companyID, state, null, null);
                                    var annualLocalWages = dataProvider.TotalEmployeesForLocalColumn(companyID, state, null, null, "AnnualLocalWages");
                                    var annualLocalTaxWithheld = dataProvider.TotalEmployeesForLocalColumn(companyID, state, null, null, "AnnualLocalTaxWithheld");
                                    var annualHistoryAmount = dataProvider.TotalPaymentHistory(companyID, null, "Withholding");

                                    calculatedTotals.Add(companyPrefix + "Total Employees", numEmployeesLocal);
                                    calculatedTotals.Add(companyPrefix + "Annual Local Wages", annualLocalWages);
                                    calculatedTotals.Add(companyPrefix + "Annual Local Tax Withheld", annualLocalTaxWithheld);
                                    calculatedTotals.Add(companyPrefix + "Annual Local Payments Made", annualHistoryAmount);

                                    liabilitiesToCheck.Add(new LiabilityCheckInfo(companyName, companyPrefix + "Annual Local Tax Withheld", companyPrefix + "Annual Local Payments Made"));
                                    #endregion
                                    break;

                                default:
                                    #region Annual Totals
                                    // Other local types use the "other local" columns; the monthly
                                    // override switches to the local-column methods with monthly
                                    // other-local column names.
                                    var numEmployeesAnnual = dataProvider.CountEmployeesForLocalOtherColumn(companyID, state, null, null, null, "QuarterlyOtherLocalWages");
                                    var taxAnnual = dataProvider.TotalEmployeesForLocalOtherColumn(companyID, state, null, null, null, "QuarterlyOtherLocalTaxWithheld");
                                    if (eFiling.DefaultFrequency == "Monthly") {
                                        numEmployeesAnnual = dataProvider.CountEmployeesForLocalColumn(companyID, state, null, null, "MonthlyOtherLocalWages");
                                        taxAnnual = dataProvider.TotalEmployeesForLocalColumn(companyID, state, null, null, "MonthlyOtherLocalTaxWithheld");
                                    }

                                    calculatedTotals.Add(companyPrefix + "Total Employees", numEmployeesAnnual);
                                    // Only employees and tax are added for these types, with no
                                    // payments and no liability check.
                                    calculatedTotals.Add(companyPrefix + eFiling.DefaultFrequency + " Local Tax Withheld", taxAnnual);
                                    #endregion
                                    break;
                            }
                        }

                    }
                }
                #endregion
            }

            #region Update Totals to Ensure We are Returning proper totals to the UI
            //The Calculated Totals contains 'Period' as the second word in the Key.  This really isn't all that
            //helpful, so if we realized a certain frequency we want to use that frequency in place of 'Period'.

            foreach (string key in totalsFromCreator.Keys)
            {
                // Creator keys that say "Period" are renamed to the derived frequency, for example
                // "[12] Period Local Wages" becomes "[12] Quarterly Local Wages"; string.Replace
                // with a null frequency would delete "Period" instead.
                string searchKey= key.Replace("Period", eFiling.DefaultFrequency);
                object receivedValue = totalsFromCreator[key];

                // Creator values are decimals, so a count total is converted to int when its text
                // parses: 12m becomes 12, but 12.0m prints "12.0", fails int.TryParse and stays a
                // decimal.
                foreach (var vale in TotalsThatShouldBeInts)
                {
                    if (key.Contains(vale) && !(receivedValue is int))
                    {
                        int val;
                        if (int.TryParse(receivedValue.ToString(), out val))
                        {
                            receivedValue = val;
                        }
                    }
                }

                // A file value replaces the computed value only when the key already exists; file
                // totals with no computed counterpart are dropped here, and the returned totals
                // show file values wherever both exist.
                if (calculatedTotals.ContainsKey(searchKey))
                {
                    calculatedTotals[searchKey] = receivedValue;
                }
            }


            // Runs after the overlay, so each liability check compares the file's figures wherever
            // the file supplied a matching total.
            foreach (LiabilityCheckInfo info in liabilitiesToCheck)
            {
                CheckPaymentsEqualLiability(info, calculatedTotals, additionalErrors, companyChars, multipleCompanies);
            }
            #endregion

            //Swap the company prefixes for company names (or drop them for a single company) before returning
            var returnedTotals = new Dictionary<string, object>();
            // Prefixes are removed for one company and replaced by the mapped names for several:
            // "[12] Total Employees" becomes "Total Employees", or "[Acme] Total Employees" with
            // the totaler or local mapping.
            foreach (KeyValuePair<string, object> pair in calculatedTotals)
            {
                string totalKey = pair.Key;
                foreach (string ccKey in companyChars.Keys)
                {
                    if (!multipleCompanies)
                    {
                        totalKey = totalKey.Replace(ccKey, "");
                    }
                    else
                    {
                        totalKey = totalKey.Replace(ccKey, companyChars[ccKey]);
                    }
                    // The taxable-wage renames sit inside the company loop, so they run only when
                    // at least one company prefix was recorded.
                    totalKey = totalKey.Replace("Quarterly Taxable Wages", "Quarterly Suta Taxable Wages");
                    totalKey = totalKey.Replace("Annual Taxable Wages", "Annual Suta Taxable Wages");
                }
                // Add throws ArgumentException if two keys become identical after the prefix swap.
                returnedTotals.Add(totalKey, pair.Value);
            }
            // Keys returned here become EFPTotal names in BuildEFiles and, after validation, the
            // cached totals compared on rebuild.
            return returnedTotals;
        }

        //Note: In this routine, CalculatedTotal = Total from the Database, RecievedTotal = Total that was created when we built the files are trying to put.
        public static Dictionary<string, object> GetPaymentTotals(IDataProvider dataProvider, string jurisdiction, string type, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, Dictionary<string, decimal> totalsFromCreator, List<EFPError> additionalErrors, SourceWorkspaceType sourceWorkspaceType)
        {
            // Payment totals come only from the provider's payments within the reporting dates;
            // the creator totals and error list passed in are not consulted here.
            var calculatedTotals = new Dictionary<string, object>();
            // Federal withholding payments are broken into their five tax components, each summed
            // over all companies (company ID null).
            if (jurisdiction == "US" && type == "Withholding")
            {
                calculatedTotals.Add("Federal Income Tax", dataProvider.TotalPaymentBetweenDates(null, jurisdiction, type, "Federal Income Tax", reportingPeriodStart, reportingPeriodEnd));
                calculatedTotals.Add("Social Security", dataProvider.TotalPaymentBetweenDates(null, jurisdiction, type, "Social Security", reportingPeriodStart, reportingPeriodEnd));
                calculatedTotals.Add("Employer Social Security", dataProvider.TotalPaymentBetweenDates(null, jurisdiction, type, "Employer Social Security", reportingPeriodStart, reportingPeriodEnd));
                calculatedTotals.Add("Medicare", dataProvider.TotalPaymentBetweenDates(null, jurisdiction, type, "Medicare", reportingPeriodStart, reportingPeriodEnd));
                calculatedTotals.Add("Employer Medicare", dataProvider.TotalPaymentBetweenDates(null, jurisdiction, type, "Employer Medicare", reportingPeriodStart, reportingPeriodEnd));
            }

            // A null component sums every component, so for federal withholding this total equals
            // the component amounts combined whenever the provider holds no other components.
            decimal paymentAmount = dataProvider.TotalPaymentBetweenDates(null, jurisdiction, type, null, reportingPeriodStart, reportingPeriodEnd);
            calculatedTotals.Add("Payment Amount", paymentAmount);

            return calculatedTotals;
        }

        /// <summary>
        /// Philadelphia always reports quarterly keys, whatever the filing's frequency, with
        /// resident figures from the school district locality and non-resident figures from the
        /// city locality.
        /// </summary>
        private static void AddPhiladelphiaTotals(Dictionary<string, object> totals, IDataProvider dataProvider, string companyID, string companyName, List<LiabilityCheckInfo> liabilitiesToVerify)
        {
            var companyPrefix = "[" + companyID + "] ";
            var state = "PA";

            // The employee count uses the quarterly local wages column across all Pennsylvania
            // localities, not just the two Philadelphia ones.
            var numEmployeesFederal = dataProvider.CountEmployeesForLocalColumn(companyID, state, null, null, "QuarterlyLocalWages");

            var wagesSchoolDistrict = dataProvider.TotalEmployeesForLocalColumn(companyID, state, "US-PA-PhiladelphiaCitySchoolDistrict/PhiladlephiaCity", null, "QuarterlyLocalWages");
            var wagesCity = dataProvider.TotalEmployeesForLocalColumn(companyID, state, "US-PA-Philadelphia(PhilCounty)", null, "QuarterlyLocalWages");

            var taxSchoolDistrict = dataProvider.TotalEmployeesForLocalColumn(companyID, state, "US-PA-PhiladelphiaCitySchoolDistrict/PhiladlephiaCity", null, "QuarterlyLocalTaxWithheld");
            var taxCity = dataProvider.TotalEmployeesForLocalColumn(companyID, state, "US-PA-Philadelphia(PhilCounty)", null, "QuarterlyLocalTaxWithheld");

            var historyAmount = dataProvider.TotalPaymentHistory(companyID, null, "Withholding");

            totals.Add(companyPrefix + "Total Employees", numEmployeesFederal);
            totals.Add(companyPrefix + "Quarterly Local Wages (Resident)", wagesSchoolDistrict);
            totals.Add(companyPrefix + "Quarterly Local Wages (Non-Resident)", wagesCity);
            totals.Add(companyPrefix + "Quarterly Local Tax Withheld (Resident)", taxSchoolDistrict);
            totals.Add(companyPrefix + "Quarterly Local Tax Withheld (Non-Resident)", taxCity);
            totals.Add(companyPrefix + "Quarterly Local Payments Made", historyAmount);

            // Resident and non-resident tax are summed and checked against one payment total for
            // the company.
            liabilitiesToVerify.Add(new LiabilityCheckInfo(companyName, new List<string> { companyPrefix + "Quarterly Local Tax Withheld (Resident)", companyPrefix + "Quarterly Local Tax Withheld (Non-Resident)" }, new List<string> { companyPrefix + "Quarterly Local Payments Made" }));
        }

        /// <summary>
        /// Filled once by reflection on first use and shared by all calls; once created, the list
        /// is never rebuilt, even when empty.
        /// </summary>
        private static List<IEFPValidator> _validators = null;

        /// <summary>
        /// Rebuilt whenever it is null or empty, so an assembly with no totalers is rescanned on
        /// every call.
        /// </summary>
        private static List<IEFPTotaler> _totalers;

        /// <summary>
        /// Gets total classes if these exist for the specified atlas type.
        /// </summary>
        /// <param name="atlasType"></param>
        /// <returns></returns>
        private static IEFPTotaler GetTotaler(string atlasType, string jurisdiction, SubmissionType submissionType)
        {
            if (_totalers == null || _totalers.Count == 0) 
            {
                _totalers = new List<IEFPTotaler>();

                Type iTotalerType = typeof(IEFPTotaler);

                // Every class type in the executing assembly that implements the interface is
                // created with its parameterless constructor and kept for the life of the process.
                var types = Assembly.GetExecutingAssembly().GetTypes().Where(t => iTotalerType.IsAssignableFrom(t) && t.IsClass);
                foreach (Type t in types)
                {
                    _totalers.Add((IEFPTotaler)Activator.CreateInstance(t));
                }
            }
            // Ascending Priority, so the matching totaler with the lowest Priority value wins and
            // later matches are ignored.
            foreach (IEFPTotaler t in _totalers.OrderBy(t => t.Priority))
            {
                if (t.SupportsSubmissionType(submissionType) && t.SupportsAtlasType(atlasType) && t.SupportsJurisdiction(jurisdiction)) 
                {
                    return t;
                }
            }
            return null;
        }
        #endregion
        /// <summary>
        /// Checks to make sure the payments are equal to the liabilities, if not it adds a non-blocking error
        /// </summary>
        /// <param name="liabilityAmount"></param>
        /// <param name="paymentAmount"></param>
        /// <param name="errorList"></param>
        /// <param name="companyName"></param>
        public static void ValidatePaymentsEqualLiabilities(decimal liabilityAmount, decimal paymentAmount, List<EFPError> errorList, string companyName)
        {
            // Any difference, even a single cent, adds a non-blocking PaymentLiabilityMismatch
            // error; amounts are formatted with the current culture's currency format.
            if (liabilityAmount != paymentAmount)
            {
                string message = string.Format("The return that is being filed for {0} is reporting total liabilities in the amount of {1:c}, but it appears that the total payments made are {2:c}.", companyName, liabilityAmount, paymentAmount);
                errorList.Add(new EFPError(message, EFPErrorType.ValidationError, EFPErrorSeverity.NonBlocking, null, null, companyName, "Payment", "PaymentLiabilityMismatch"));
            }
        }

        /// <summary>
        /// Sums the named liability totals and the named payment totals; names missing from the
        /// dictionary add nothing, and the unboxing casts expect boxed decimals.
        /// </summary>
        private static void CheckPaymentsEqualLiability(LiabilityCheckInfo info, Dictionary<string, object> totals, List<EFPError> errorList, Dictionary<string, string> companyIDToCompanyName, bool multipleCompanies)
        {
            decimal liabilityAmount = 0;
            decimal paymentAmount = 0;
            string liabilityAmt;
            string paymentAmt;
            string liabilityAmounts = "";
            string paymentAmounts = "";
            // The flag stays false for the first name found and is true afterwards, so " and "
            // goes before every later name.
            bool isFirst = false;
            foreach (string liabilityTotalName in info.LiabilityTotalNames)
            {
                if(totals.ContainsKey(liabilityTotalName))
                {
                liabilityAmount += (decimal)totals[liabilityTotalName];
                liabilityAmt = ((decimal)totals[liabilityTotalName]).ToString("c");
                // Liability names carry their amounts while payment names below do not; only the
                // payment sum is printed.
                liabilityAmounts += (isFirst ? " and " : "") + liabilityTotalName + " as " + liabilityAmt;
                isFirst = true;
                }
            }
            isFirst = false;
            foreach (string paymentTotalName in info.PaymentTotalNames)
            {
                if (totals.ContainsKey(paymentTotalName) )
                {
                    paymentAmount += (decimal)totals[paymentTotalName];
                    paymentAmt = ((decimal)totals[paymentTotalName]).ToString("c");
                    paymentAmounts +=  (isFirst ? " and " : "") + paymentTotalName.Replace("Made", "made");
                    isFirst = true;
                }
            }
            // Example for a single company: liabilities 100 and payments 80 give "…is reporting
            // Quarterly State Tax Withheld as $100.00, but it appears that there are Quarterly
            // State Payments made in the amount of $80.00." in an en-US culture.
            if (paymentAmount != liabilityAmount)
            {
                foreach (var ccKey in companyIDToCompanyName.Keys)
                {
                    // Prefixes are removed or replaced only once a mismatch is found, using the
                    // same rule as the returned totals.
                    if (!multipleCompanies)
                    {
                        liabilityAmounts = liabilityAmounts.Replace(ccKey, "");
                        paymentAmounts = paymentAmounts.Replace(ccKey, "");
                    }
                    else
                    {
                        liabilityAmounts = liabilityAmounts.Replace(ccKey, companyIDToCompanyName[ccKey]);
                        paymentAmounts = paymentAmounts.Replace(ccKey, companyIDToCompanyName[ccKey]);
                    }
                }

                string message = string.Format("The return that is being filed for {0} is reporting {1}, but it appears that there are {2} in the amount of {3:c}.", info.CompanyName, liabilityAmounts, paymentAmounts, paymentAmount);
                errorList.Add(new EFPError(message, EFPErrorType.ValidationError, EFPErrorSeverity.NonBlocking, null, null, info.CompanyName, "Payment", "PaymentLiabilityMismatch"));
            }
        }
        #region Convert Submission Object Types and SubmissionStatus
        /// <summary>
        /// Maps by member name; a core value without a web service counterpart throws instead of
        /// being cast.
        /// </summary>
        private static EFPCommon.EFPWebServiceSpace.SubmissionType GetWebServiceSubmissionType(SubmissionType coreSubmissionType)
        {
            switch (coreSubmissionType)
            {
                case SubmissionType.Filing:
                    return EFPCommon.EFPWebServiceSpace.SubmissionType.Filing;
                case SubmissionType.Payment:
                    return EFPCommon.EFPWebServiceSpace.SubmissionType.Payment;
                case SubmissionType.FilingAndPayment:
                    return EFPCommon.EFPWebServiceSpace.SubmissionType.FilingAndPayment;
                default:
                    throw new Exception("EFP core did not convert the core submission type of " + coreSubmissionType.ToString() + " to an efpWebService submissionType");
            }
        }

        private static SubmissionType GetEFPCoreSubmissionType(string submissionType)
        {
            // Case-insensitive through ToUpper, so "filing" and "FILING" both work; a null string
            // throws NullReferenceException.
            switch (submissionType.ToUpper())
            {
                case "FILING":
                    return SubmissionType.Filing;
                case "PAYMENT":
                    return SubmissionType.Payment;
                case "FILINGANDPAYMENT":
                    return SubmissionType.FilingAndPayment;
            }

            throw new Exception("EFP core did not convert the string submission type of " + submissionType + " to an efpCore submissionType");
        }

        /// <summary>
        /// Same name-by-name mapping for workspace types; an unmapped value throws.
        /// </summary>
        private static EFPCommon.EFPWebServiceSpace.SourceWorkspaceType GetWebServiceWorkspaceType(SourceWorkspaceType coreWorkspaceType)
        {
            switch (coreWorkspaceType)
            {
                case SourceWorkspaceType.GO:
                    return EFPCommon.EFPWebServiceSpace.SourceWorkspaceType.GO;
                case SourceWorkspaceType.GSC:
                    return EFPCommon.EFPWebServiceSpace.SourceWorkspaceType.GSC;
                case SourceWorkspaceType.GSCUpload:
                    return EFPCommon.EFPWebServiceSpace.SourceWorkspaceType.GSCUpload;
                case SourceWorkspaceType.DMF:
                    return EFPCommon.EFPWebServiceSpace.SourceWorkspaceType.DMF;
                case SourceWorkspaceType.ADP:
                    return EFPCommon.EFPWebServiceSpace.SourceWorkspaceType.ADP;
                default:
                    throw new Exception("EFP core did not convert the core workspace type of " + coreWorkspaceType.ToString() + " to an efpWebService workspaceType");
            }
        }

        private static EFPCommon.EFPWebServiceSpace.SubmissionTotal[] GetWebServiceSubmissionTotals(List<EFPTotal> coreTotals)
        {
            // A null list passes through as null; null elements become null entries in the array.
            if (coreTotals == null) { return null; }

            // The array keeps the list's order and length.
            EFPCommon.EFPWebServiceSpace.SubmissionTotal[] webServiceTotals = new EFPCommon.EFPWebServiceSpace.SubmissionTotal[coreTotals.Count];
            for (int i = 0; i < coreTotals.Count; i++)
            {
                webServiceTotals[i] = GetWebServiceSubmissionTotal(coreTotals[i]);
            }
            return webServiceTotals;
        }

        private static EFPCommon.EFPWebServiceSpace.SubmissionTotal GetWebServiceSubmissionTotal(EFPTotal coreTotal)
        {
            if (coreTotal == null) { return null; }

            // Only name and value are sent; the company ID and total type stay on the core object.
            return new EFPCommon.EFPWebServiceSpace.SubmissionTotal
            {
                TotalName = coreTotal.TotalName,
                TotalValue = coreTotal.Value
            };
        }

        private static List<EFPTotal> GetEFPCoreTotals(EFPCommon.EFPWebServiceSpace.SubmissionTotal[] webServiceTotals)
        {
            // The service's array becomes a list of the same length and order, and null entries
            // stay null.
            if (webServiceTotals == null) { return null; }

            List<EFPTotal> coreTotals = new List<EFPTotal>();
            foreach (EFPCommon.EFPWebServiceSpace.SubmissionTotal webServiceTotal in webServiceTotals)
            {
                coreTotals.Add(GetEFPCoreTotal(webServiceTotal));
            }
            return coreTotals;
        }

        private static EFPTotal GetEFPCoreTotal(EFPCommon.EFPWebServiceSpace.SubmissionTotal webServiceTotal)
        {
            if (webServiceTotal == null) { return null; }

            // Only name and value are filled, which is all CompareBuildTotalsVsApprovedTotals
            // needs to look a total up and read its formatted form.
            return new EFPTotal()
            {
                TotalName = webServiceTotal.TotalName,
                Value = webServiceTotal.TotalValue,
            };
        }

        private static EFPCommon.EFPWebServiceSpace.SubmissionParameter[] GetWebServiceSubmissionParameters(List<SubmissionParameter> coreSubmissionParameters)
        {
            // Null list gives null; otherwise one converted parameter per entry, in order.
            if (coreSubmissionParameters == null) { return null; }

            EFPCommon.EFPWebServiceSpace.SubmissionParameter[] webServiceSubmissionParameters = new EFPCommon.EFPWebServiceSpace.SubmissionParameter[coreSubmissionParameters.Count];
            for (int i = 0; i < coreSubmissionParameters.Count; i++)
            {
                webServiceSubmissionParameters[i] = GetWebServiceSubmissionParameter(coreSubmissionParameters[i]);
            }
            return webServiceSubmissionParameters;
        }

        private static EFPCommon.EFPWebServiceSpace.SubmissionParameter GetWebServiceSubmissionParameter(SubmissionParameter coreSubmissionParameter)
        {
            if (coreSubmissionParameter == null) { return null; }

            // Values travel as text plus the runtime type's full name: 0m gives "0" and
            // "System.Decimal", false gives "False" and "System.Boolean", and null gives null for
            // both.
            return new EFPCommon.EFPWebServiceSpace.SubmissionParameter
            {
                Name = coreSubmissionParameter.Name,
                Value = coreSubmissionParameter.Value == null ? null : coreSubmissionParameter.Value.ToString(),
                Type = coreSubmissionParameter.Value == null ? null : coreSubmissionParameter.Value.GetType().FullName,
                EncryptionKeyType = coreSubmissionParameter.EncryptionKeyType
            };
        }

        private static EFPCommon.EFPWebServiceSpace.SubmissionFile[] GetWebServiceEFiles(List<EFile> coreFiles)
        {
            // Null list gives null; otherwise one converted file per entry, in order.
            if (coreFiles == null) { return null; }

            EFPCommon.EFPWebServiceSpace.SubmissionFile[] webServiceEFiles = new EFPCommon.EFPWebServiceSpace.SubmissionFile[coreFiles.Count];
            for (int i = 0; i < coreFiles.Count; i++)
            {
                webServiceEFiles[i] = GetWebServiceEFile(coreFiles[i]);
            }
            return webServiceEFiles;
        }

        private static EFPCommon.EFPWebServiceSpace.SubmissionFile GetWebServiceEFile(EFile coreFile)
        {
            if (coreFile == null) { return null; }

            // Five fields are sent; IsPrimary stays on the core EFile.
            return new EFPCommon.EFPWebServiceSpace.SubmissionFile
            {
                FileBytes = coreFile.FileBytes,
                FileName = coreFile.FileName,
                FileType = coreFile.FileType,
                SpecID = coreFile.SpecID,
                SubType = coreFile.SubType,
            };
        }

        private static SubmissionStatus GetEFPCoreSubmissionStatus(string submissionStatus)
        {
            // Exact, case-sensitive matching, unlike the other string converters; "AwaitingFiling"
            // and "AwaitingPayment" map to the Waiting members, and any unknown status becomes
            // Other rather than throwing.
            switch (submissionStatus)
            {
                case "Approving":
                    return SubmissionStatus.Approving;
                case "Approved":
                    return SubmissionStatus.Approved;
                case "Building":
                    return SubmissionStatus.Building;
                case "Built":
                    return SubmissionStatus.Built;
                case "Submitting":
                    return SubmissionStatus.Submitting;
                case "Submitted":
                    return SubmissionStatus.Submitted;
                case "Acknowledging":
                    return SubmissionStatus.Acknowledging;
                case "Acknowledged":
                    return SubmissionStatus.Acknowledged;
                case "Cancelled":
                    return SubmissionStatus.Cancelled;
                case "Errored":
                    return SubmissionStatus.Errored;
                case "Rejected":
                    return SubmissionStatus.Rejected;
                case "AwaitingFiling":
                    return SubmissionStatus.WaitingForFiling;
                case "AwaitingPayment":
                    return SubmissionStatus.WaitingForPayment;
                case "WaitingManualSubmission":
                    return SubmissionStatus.WaitingManualSubmission;
                case "WaitingSnailMailSubmission":
                    return SubmissionStatus.WaitingSnailMailSubmission;
                default:
                    return SubmissionStatus.Other;
            }
        }

        private static SourceWorkspaceType GetEFPCoreWorkspaceType(string workspaceType)
        {
            // Case-insensitive, as with submission types; an unknown or null name throws.
            switch (workspaceType.ToUpper())
            {
                case "GO":
                    return SourceWorkspaceType.GO;
                case "GSC":
                    return SourceWorkspaceType.GSC;
                case "GSCUPLOAD":
                    return SourceWorkspaceType.GSCUpload;
                case "DMF":
                    return SourceWorkspaceType.DMF;
                case "ADP":
                    return SourceWorkspaceType.ADP;
            }

            throw new Exception("EFP core did not convert the string workspace type of " + workspaceType + " to an efpCore workspaceType");
        }

        public static SubmissionStatus GetSubmissionStatus(string friendlySubmissionID)
        {
            // A friendly ID with no submission row gives NoResult instead of an exception.
            SubmissionInfo info = EFPWebService.Client.GetSubmissionInfoFromFriendlySubmissionID(friendlySubmissionID);

            if (info != null)
            {
                SubmissionStatus status = GetEFPCoreSubmissionStatus(info.SubmissionStatus);
                return status;
            }

            return SubmissionStatus.NoResult;
        }

        //This overload supports DMF's and the web services that call into DMF, because DMF instanciates it's DAL's differently for Local vs.
        //Web Services.
        public static SubmissionStatus GetSubmissionStatus(int parentCompanyID, string theirCompanyID, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, SubmissionType submissionType, int atlasID, DateTime reportingDate)
        {
            // Looks the submission up by company, workspace, type, atlas and reporting date, with
            // enums sent as their names; no row gives NoResult.
            SubmissionInfo info = EFPWebService.Client.GetSubmissionInfoFromOtherInfo(parentCompanyID, theirCompanyID, sourceWorkspaceType.ToString(), sourceWorkspaceID, sourceWorkspaceHistoryID, submissionType.ToString(), atlasID, reportingDate);

            if (info != null)
            {
                SubmissionStatus status = GetEFPCoreSubmissionStatus(info.SubmissionStatus);
                return status;
            }

            return SubmissionStatus.NoResult;
        }

        #endregion

        #region Cancel Submission

        public static bool CancelSubmission(string friendlySubmissionID, string reasongForCancellation)
        {
            // The service's boolean result is returned unchanged.
            bool status = EFPWebService.Client.CancelSubmission(friendlySubmissionID, reasongForCancellation);
            return status;
        }

        #endregion

        #region Misc
        private static string GetCompanyName(IDataProvider dataProvider)
        {
            // Returns the first submitter row's CompanyName, or an empty string when no row
            // carries one.
            foreach (var row in dataProvider.Submitter)
            {
                if (row.ContainsKey("CompanyName"))
                {
                    return (string)row["CompanyName"];
                }
            }
            return "";
        }

        public static string GetFilingFrequencyFromReportingDates(DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate)
        {
            // Strict thresholds: Jan 1 to Jan 31 (30 days) and Jan 1 to Feb 1 (exactly 31) give
            // Monthly, Jan 1 to Mar 31 (89) gives Quarterly, Jan 1 to Dec 31 (364) gives Annual.
            // Reversed dates give a negative span, hence Monthly.
            if (reportingPeriodEndDate - reportingPeriodStartDate > new TimeSpan(92, 0, 0, 0))
            {
                return "Annual";
            }
            else if (reportingPeriodEndDate - reportingPeriodStartDate > new TimeSpan(31, 0, 0, 0))
            {
                return "Quarterly";
            }
            else
            {
                return "Monthly";
            }

        }

        /// <summary>
        /// Return an individual company by id for a state
        /// </summary>
        /// <param name="dataProvider"></param>
        /// <param name="companyID"></param>
        /// <param name="state"></param>
        /// <returns></returns>

        public static Dictionary<string, object> GetStateCompany(IDataProvider dataProvider, string companyID, string state)
        {
            Dictionary<string, object> company = null;
            // Compares the CompanyID's string form, so an int ID of 12 matches "12"; the first
            // match wins and null is returned when none matches.
            foreach (var provCompany in dataProvider.CompaniesForState(state))
            {
                if (provCompany["CompanyID"].ToString() == companyID)
                {
                    company = provCompany;
                    break;
                }
            }
            return company;
        }
        #endregion


        /// <summary>
        /// Checks whether any of the given payroll columns hold data for the company.
        /// 
        /// If none do, it adds a non-blocking error when a zero wage report is required,
        /// otherwise a blocking error that the form does not need to be filed.
        /// </summary>
        /// <param name="companyID"></param>
        /// <param name="companyName"></param>
        /// <param name="state"></param>
        /// <param name="jurisdictionType"></param>
        /// <param name="dataProvider"></param>
        /// <param name="payrollColumnsToCheck"></param>
        public static List<EFPError> CheckPayrollColumns(string companyID, string companyName, string state, string jurisdictionType, IDataProvider dataProvider, List<string> payrollColumnsToCheck, bool zeroWageFilingRequired)
        {
            var errorList = new List<EFPError>();

            var valueEncountered = false;
            // Any column with at least one matching employee in any checked scope counts as
            // payroll found; an unrecognized jurisdiction type checks nothing and so reports no
            // data.
            foreach (var pc in payrollColumnsToCheck)
            {
                var encounteredData = false;

                if (jurisdictionType == "Federal")
                {
                    encounteredData = dataProvider.CountFederalEmployeeColumn(companyID, pc) > 0;
                }
                else if (jurisdictionType == "State")
                {
                    encounteredData = dataProvider.CountEmployeesForStateColumn(companyID, state, pc) > 0;
                }
                else if (jurisdictionType == "Local")
                {
                    encounteredData = dataProvider.CountEmployeesForLocalColumn(companyID, state, null, null, pc) > 0;
                }

                // Once a column has data, the flag stays true for the rest of the loop.
                valueEncountered = valueEncountered ? valueEncountered : encounteredData;
            }

            if (!valueEncountered)
            {
                if (zeroWageFilingRequired)
                {
                    // When zero-wage reports are required the message is non-blocking, so
                    // validation continues with an empty report.
                    errorList.Add(new EFPError(string.Format("Unable to find any payroll information that would apply to this filing, however this state ({0}) requires the submission of a zero wage report.", state), 
                        EFPErrorType.ValidationError, 
                        EFPErrorSeverity.NonBlocking, 
                        companyID, 
                        null, 
                        companyName, 
                        null,
                        null));
                }
                else
                {
                    // Without that requirement the error is blocking and tagged NoPayrollData,
                    // which stops ValidateForSelfSubmit right after PreValidate.
                    errorList.Add(new EFPError("Because the total wages equal zero, the jurisdiction does not require that you file the form at this time.", 
                        EFPErrorType.ValidationError,
                        EFPErrorSeverity.Blocking, 
                        companyID, 
                        null, 
                        companyName, 
                        null, 
                        null,
                        EFPValidationTypes.NoPayrollData));
                }
            }

            return errorList;
        }

        /// <summary>
        /// Both lists are created empty by the constructor, so callers can add to them without null
        /// checks.
        /// </summary>
        public class ValidationResult
        {
            public ValidationResult()
            {
                Errors = new List<EFPError>();
                Totals = new List<EFPTotal>();
            }

            public List<EFPError> Errors { get; set; }
            public List<EFPTotal> Totals { get; set; }
        }

        /// <summary>
        /// Adds the produced files and submission parameters to the validation errors and totals;
        /// both new lists also start empty.
        /// </summary>
        public class BuildResult : ValidationResult
        {
            public BuildResult()
                : base()
            {
                Files = new List<EFile>();
                SubmissionParameters = new List<SubmissionParameter>();
            }

            public List<EFile> Files { get; set; }
            public List<SubmissionParameter> SubmissionParameters { get; set; }
        }

        #region Efile Only Validation

        /// <summary>
        /// A missing filing or payment record throws; blocking PreValidate errors return a plain
        /// ValidationResult with no build. Otherwise the files are built in validate-only mode, and
        /// BuildEFiles may throw on blocking warnings, then PostValidate errors are appended.
        /// </summary>
        public static ValidationResult ValidateForSelfSubmit(IDataProvider dataProvider, SubmissionType submissionType, int atlasID, DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID = -1)
        {
            FilingInfo fileInfo = null;
            PaymentInfo payInfo = null;

            string atlasType = "";
            string jurisdiction = "";

            if (submissionType == SubmissionType.Filing || submissionType == SubmissionType.FilingAndPayment)
            {
                fileInfo = EFPWebService.Client.GetFilingInfo(atlasID);
                if (fileInfo == null) { throw new Exception("Unable to process this filing. Cannot find EFiling with Atlas ID: " + atlasID); }
                atlasType = fileInfo.Type;
                jurisdiction = fileInfo.Jurisdiction;
            }
            else
            {
                payInfo = EFPWebService.Client.GetPaymentInfo(atlasID);
                if (payInfo == null) { throw new Exception("Unable to process this payment. Cannot find EPayment with Atlas ID: " + atlasID); }
                atlasType = payInfo.Type;
                jurisdiction = payInfo.Jurisdiction;
            }

            // Blocking entries from PreValidate stop the flow before BuildEFiles, so checks such
            // as a missing submitter company are reported without running any creator.
            var result = PreValidate(dataProvider, submissionType, sourceWorkspaceType, sourceWorkspaceID, atlasID, reportingPeriodStartDate, reportingPeriodEndDate, atlasType, jurisdiction, fileInfo, payInfo);

            //if there were blocking errors we don't want to proceed, return result
            if (result.Errors.Where(e => e.Severity == EFPErrorSeverity.Blocking).Any())
            {
                //assume that validation failed and return the errors
                return result;
            }

            //Build the files, throwing a warning 'severity' error on if the build process finds anything funny that can't
            //be found during spec/eParameter scanning - here validateOnly flag is true so we validate everything before the user
            //can click on the 'build' button.
            var buildResult = BuildEFiles(dataProvider, submissionType, sourceWorkspaceType, atlasID, reportingPeriodStartDate, reportingPeriodEndDate, true);

            //Remember the base errors that we encountered during PreValidation.
            buildResult.Errors.AddRange(result.Errors);


            //Execute the post validation method to look for anything bad in there.
            var postValidateResult = PostValidate(dataProvider, submissionType, sourceWorkspaceType, sourceWorkspaceID, atlasID, reportingPeriodStartDate, reportingPeriodEndDate, atlasType, jurisdiction, fileInfo, payInfo);

            //Put it in the build result so the user can see it...
            buildResult.Errors.AddRange(postValidateResult.Errors);

            // The returned object is the BuildResult, so callers receive the validation totals
            // too, which ValidateForEFPBuildAndSubmit caches.
            return buildResult;
        }

        #endregion

        #region EFP Submit

        /// <summary>
        /// Validate Files and Submission Parameters that will end up stored in the EFP database.
        /// </summary>
        /// <param name="submissionType"></param>
        /// <param name="atlasID"></param>
        /// <returns></returns>
        public static ValidationResult ValidateForEFPSubmit(IDataProvider dataProvider, SubmissionType submissionType, int atlasID
            , DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate, DateTime reportingDate
            , int parentCompanyID, string theirCompanyID
            , SourceWorkspaceType sourceWorkspaceType)
        {
            //1) Validate files and return the validation result.
            var validationResult = ValidateForSelfSubmit(dataProvider, submissionType, atlasID, reportingPeriodStartDate, reportingPeriodEndDate, sourceWorkspaceType);

            //If there were no errors we want to continue with the EFP build/submit/etc
            if (validationResult.Errors.Any(e => e.Severity == EFPErrorSeverity.Blocking))
            {
                //return early because the presence of blocking errors indicates that validation was unsuccessful
                return validationResult;
            }

            //Validate Submission Parameters
            ValidateSubmissionParameters(dataProvider, validationResult, submissionType, atlasID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, parentCompanyID, theirCompanyID, sourceWorkspaceType, true);

            // The parameter list returned by ValidateSubmissionParameters is discarded; the call
            // matters only because it throws on the first parameter error. sourceWorkspaceID keeps
            // its default of −1 in the call to ValidateForSelfSubmit.
            return validationResult;
        }

        #endregion

        #region EFP Build And Submit
        public static ValidationResult ValidateForEFPBuildAndSubmit(IDataProvider dataProvider, SubmissionType submissionType, int atlasID
            , DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate, DateTime reportingDate
            , int parentCompanyID, int CRMContactID, string theirCompanyID
            , SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, DateTime syvetixDueDateUTC)
        {
            //Validate files and return the validation result.
            var validationResult = ValidateForSelfSubmit(dataProvider, submissionType, atlasID, reportingPeriodStartDate, reportingPeriodEndDate, sourceWorkspaceType, sourceWorkspaceID);

            //If there were no errors we want to continue with the EFP build/submit/etc
            if (validationResult.Errors.Any(e => e.Severity == EFPErrorSeverity.Blocking))
            {
                //return early because the presence of blocking errors indicates that validation was unsuccessful
                return validationResult;
            }

            //Validate Submission Parameters
            ValidateSubmissionParameters(dataProvider, validationResult, submissionType, atlasID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, parentCompanyID, theirCompanyID, sourceWorkspaceType, true);

            //If there were no errors, and the validation was successful, put an entry in the DB for Approving status
            InsertRowInSubmissionsTableIfValid(validationResult, submissionType, atlasID, parentCompanyID, CRMContactID, theirCompanyID, dataProvider, sourceWorkspaceType, sourceWorkspaceID, sourceWorkspaceHistoryID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, syvetixDueDateUTC);

            // The row is cached only when no blocking error is present; the returned result is the
            // same object whether or not it was cached.
            return validationResult;
        }
        #endregion

        #region Helpers
        private static List<SubmissionParameterCollector.SubmissionParameterResult> ValidateSubmissionParameters(IDataProvider dataProvider, ValidationResult validationResult, SubmissionType submissionType
            , int atlasID, DateTime reportingDate, DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate
            , int parentCompanyID, string theirCompanyID
            , SourceWorkspaceType sourceWorkspaceType, bool isForValidate)
        {
            //Build Submission Parameters - static submission parameters need to go into the DB too so we can submit them to the client.
            List<EFPError> buildErrors = null;
            // isForValidate comes from the caller: true from the two Validate methods, false from
            // the build paths.
            List<SubmissionParameterCollector.SubmissionParameterResult> submissionParameters = BuildSubmissionParameters(dataProvider, submissionType, atlasID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, parentCompanyID, theirCompanyID, sourceWorkspaceType, out buildErrors, isForValidate);
            if(buildErrors != null && buildErrors.Any())
            {
                // Only the first error is reported, with the message's fixed text removed: "The
                // required field 'AccountNumber' is missing." becomes the exception message
                // "AccountNumber".
                throw new ArgumentNullException(buildErrors[0].Message.Replace("The required field '", "").Replace("' is missing.", ""));
            }

            return submissionParameters;
        }

        private static void InsertRowInSubmissionsTableIfValid(ValidationResult validationResult, SubmissionType submissionType
            , int atlasID, int parentCompanyID, int CRMContactID, string theirCompanyID
            , IDataProvider dataProvider, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, DateTime reportingDate, DateTime reportingPeriodStartDate, DateTime reportingPeriodEndDate, DateTime syvetixDueDateUTC)
        {
            // Checked again here, so this method caches nothing unless there are no blocking
            // errors.
            if (!validationResult.Errors.Any(e => e.Severity == EFPErrorSeverity.Blocking))
            {
                //Make into DB Parameters
                EFPCommon.EFPWebServiceSpace.SubmissionTotal[] webServiceTotals = GetWebServiceSubmissionTotals(validationResult.Totals);

                string companyName = "";

                foreach (var row in dataProvider.Submitter)
                {
                    // Each submitter row first sets the name to its CompanyID and then to its
                    // CompanyName when present, so the last row decides; the casts throw if the
                    // values are not strings.
                    companyName = (string)row["CompanyID"];
                    if (row.ContainsKey("CompanyName"))
                    {
                        companyName = (string)row["CompanyName"];
                    }
                }

                // The cached totals are the ones BuildForEFPBuildAndSubmit later fetches through
                // GetSubmissionTotalsBySubmissionID and compares against the rebuilt totals.
                EFPWebService.Client.CacheBuildResultsFromValidation(webServiceTotals, submissionType.ToString(), atlasID, parentCompanyID, CRMContactID, theirCompanyID, companyName, sourceWorkspaceType.ToString(), sourceWorkspaceID, sourceWorkspaceHistoryID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, syvetixDueDateUTC);
            }
        }

        #endregion

        #region Validate
        private static ValidationResult PreValidate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID,
            int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            string atlasType, string jurisdiction,
            FilingInfo fileInfo, PaymentInfo payInfo)
        {

            var start = DateTime.Now;

            var validationResult = new ValidationResult();
            validationResult.Errors = new List<EFPError>();

            #region Check that there is a submitter company
            // The provider's TotalCompanies count is used as the submitter check; zero companies
            // returns a blocking error at once, and no validator runs.
            var submitter = dataProvider.TotalCompanies();

            if (submitter < 1) 
            { 
                validationResult.Errors.Add(new EFPError("There was no submitter company found for this " + (submissionType == SubmissionType.Payment ? "payment" : "filing") + ".", EFPErrorType.ValidationError, EFPErrorSeverity.Blocking, null, null, null, "IsSubmitter"));
                return validationResult;
            }
            #endregion

            var getValidatorsTime = DateTime.Now - start;
            start = DateTime.Now;

            List<IEFPValidator> validators = GetValidators(submissionType, atlasType, jurisdiction);
            var getValidatorTime = DateTime.Now - start;
            start = DateTime.Now;

            // Every matching validator runs once per company with the company row, its ID and its
            // name; a missing ID or name is passed as an empty string. The final false marks this
            // as the pre-build pass.
            foreach (var company in dataProvider.Companies)
            {
                string companyID = company.ContainsKey("CompanyID") ? (string) company["CompanyID"] : string.Empty;
                string companyName = company.ContainsKey("CompanyName") ? (string) company["CompanyName"] : string.Empty;
                foreach (IEFPValidator validator in validators)
                {
                    // Errors from all validators and companies are gathered in one list, in
                    // company order and then validator order.
                    var results = validator.Validate(dataProvider, submissionType, sourceWorkspaceType, sourceWorkspaceID, atlasType, jurisdiction, atlasID, reportingPeriodStart, reportingPeriodEnd, companyID, companyName, company, fileInfo, payInfo, false);
                    validationResult.Errors.AddRange(results);
                }
            }

            var validatorTime = DateTime.Now - start;
            validatorTime.ToString();

            return validationResult;
        }

        private static ValidationResult PostValidate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID,
            int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            string atlasType, string jurisdiction,
            FilingInfo fileInfo, PaymentInfo payInfo)
        {
            var start = DateTime.Now;

            var validationResult = new ValidationResult();
            validationResult.Errors = new List<EFPError>();

            var getValidatorsTime = DateTime.Now - start;
            start = DateTime.Now;

            List<IEFPValidator> validators = GetValidators(submissionType, atlasType, jurisdiction);
            var getValidatorTime = DateTime.Now - start;
            start = DateTime.Now;

            foreach (var company in dataProvider.Companies)
            {
                string companyID = company.ContainsKey("CompanyID") ? (string)company["CompanyID"] : string.Empty;
                string companyName = company.ContainsKey("CompanyName") ? (string)company["CompanyName"] : string.Empty;
                foreach (IEFPValidator validator in validators)
                {
                    // Same validators as PreValidate, run again after the build with the final
                    // argument true so each validator can do its post-build checks; there is no
                    // submitter check in this pass.
                    var results = validator.Validate(dataProvider, submissionType, sourceWorkspaceType, sourceWorkspaceID, atlasType, jurisdiction, atlasID, reportingPeriodStart, reportingPeriodEnd, companyID, companyName, company, fileInfo, payInfo, true);

                    validationResult.Errors.AddRange(results);
                }
            }

            var validatorTime = DateTime.Now - start;
            validatorTime.ToString();

            return validationResult;
        }

        private static List<IEFPValidator> GetValidators(SubmissionType submissionType, string atlasType, string jurisdiction)
        {
            // The reflection scan happens once per process; later calls only filter the cached
            // list.
            if (_validators == null)
            {
                _validators = new List<IEFPValidator>();

                Type iValidatorType = typeof (IEFPValidator);

                // Every class type assignable to IEFPValidator is created through its
                // parameterless constructor and kept.
                var types = Assembly.GetExecutingAssembly().GetTypes().Where(t => iValidatorType.IsAssignableFrom(t) && t.IsClass);
                foreach(Type t in types)
                {
                    _validators.Add((IEFPValidator)Activator.CreateInstance(t));
                }
            }

            //make a list of the validators that support the given parameters
            List<IEFPValidator> filteredValidators = new List<IEFPValidator>();
            // Unlike GetTotaler, every validator supporting the submission type, atlas type and
            // jurisdiction is returned, in reflection order, not just the first match.
            foreach (IEFPValidator validator in _validators)
            {
                if (validator.SupportsSubmissionType(submissionType) 
                    && validator.SupportsAtlasType(atlasType)
                    && validator.SupportsJurisdiction(jurisdiction))
                {
                    filteredValidators.Add(validator);
                }
            }


            //return the filtered list
            return filteredValidators;
        }
        #endregion
    }
}
