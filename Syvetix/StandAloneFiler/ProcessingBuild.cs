/*
 * A wizard page shows a summary of the selected return and disables navigation. It then builds the
 * return off the UI thread and writes the results as tab-separated text files, plus the built
 * files, into the folder that holds the return's XML file. wizardState is set in WizLoadState and
 * read by every later step, so it must be loaded before WizSetupPage or the build run. After the
 * build, control returns to the UI thread, which re-enables Next and moves the wizard on. A
 * private routine can also copy the built files into a FilingInfo output folder and write a
 * tot.tmp totals file, using company IDs and names read from the XML into XmlCompanies and
 * SubmitterCompanyID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Syvetix.EFP;

using Syvetix.GSUtils;
using Syvetix.WizardControl;

namespace Syvetix.StandAloneFiler
{
    /// <summary>
    /// Wizard page that starts the build from WizPerformDelayedAction and advances itself once the
    /// worker thread reports back.
    /// </summary>
    public class ProcessingBuild : WizardControl.WizardPage
    {
        #region Fields
        /// <summary>
        /// Assigned in WizLoadState; every other method dereferences it without a null check.
        /// </summary>
        private StandAloneFilerWizardState wizardState;
        /// <summary>
        /// Set by GetCompanyNamesFromXml only when a Company element has IsSubmitter="1"; that
        /// method clears XmlCompanies but not this field.
        /// </summary>
        private string SubmitterCompanyID = String.Empty;
        /// <summary>
        /// Maps CompanyID to company name; a company with no CompanyName element keeps the
        /// placeholder value "CompanyName".
        /// </summary>
        private Dictionary<string, string> XmlCompanies = new Dictionary<string, string>();
        #endregion

        #region Constructor
        public ProcessingBuild()
        {
            InitializeComponent();

            // Matches the type name of the state object that WizLoadState casts to.
            base.StateName = "StandAloneFilerWizardState";
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Load the state object from the wizard
        /// </summary>
        public override void WizLoadState(Syvetix.WizardControl.WizardState state)
        {
            try 
            {
                base.WizLoadState(state);

                // Any other state type makes this cast throw; the catch only logs, so wizardState
                // stays unset and later steps fail on first use.
                wizardState = (StandAloneFilerWizardState)state;
            }
            catch(Exception ex)
            {
                Syvetix.GSUtils.Logger.WriteToLog(ex, "Error in WizLoadState of StandaloneFiler ProcessingBuild");
            }
        }

        public override void WizSetupPage(NavigationDirection nd)
        {
            base.WizSetupPage(nd);

            // Convert, if necessary
            var type = wizardState.SubmissionType.ToLower();
            // Compares the original value, not the lowered copy: "FilingAndPayment" would lower to
            // "filingandpayment", so it is replaced with readable words, while e.g. "Payment"
            // simply becomes "payment".
            if (wizardState.SubmissionType == "FilingAndPayment")
            {
                type = "filing and payment";
            }

            WizTitle = wizardState.ReturnName;
            // Dates use the current culture's short date format.
            lblDesc.Text = String.Format("This {0} has a reporting period of {1} to {2} and must be submitted to {3} by {4}.",
                type,
                wizardState.ReportingPeriodBeginDate.ToShortDateString(),
                wizardState.ReportingPeriodEndDate.ToShortDateString(),
                wizardState.AgencyName,
                wizardState.DueDate.ToShortDateString());

            // Disable the buttons
            WizButtonsDisableNext();
            // Both buttons stay off while the build runs;
            // UpdateUiAfterBuildEfpCoreAndWriteOutputFiles re-enables only Next.
            WizButtonsDisablePrev();            
        }

        /// <summary>
        /// Runs the build on a separate thread so the UI thread stays free to show the wait cursor
        /// and processing image.
        /// </summary>
        public override void WizPerformDelayedAction()
        {
            // Show the Butterfly Cursor
            this.Cursor = Cursors.WaitCursor;

            // Now let's go start processing!!! For the life of me I can't figure out 
            // how to get the background worker to do this stuff, so we'll just start a thread!
            System.Threading.Thread thread = new System.Threading.Thread(this.BuildEfpCoreAndWriteOutputFiles);
            // A new Thread is a foreground thread by default, so the process keeps running until
            // the build finishes.
            thread.Start();
        }

        /// <summary>
        /// Do the actual work here!
        /// </summary>
        private void BuildEfpCoreAndWriteOutputFiles()
        {
            // Every output file goes next to the XML file; a bare file name gives an empty
            // directory, and Path.Combine then yields paths relative to the current directory.
            var outputDirectory = Path.GetDirectoryName(wizardState.XmlFile);
            // Build the stuff
            try
            {
                // The whole return is read into memory and handed to the data provider as bytes.
                byte[] returnFileAsBytes = System.IO.File.ReadAllBytes(wizardState.XmlFile);
                XmlDataProvider dataProvider = new XmlDataProvider(returnFileAsBytes);
                Syvetix.EFP.SubmissionType submissionTypeEnum = default(Syvetix.EFP.SubmissionType);

                // Case-sensitive mapping: "Payment" gives PaymentOnly, "FilingAndPayment" gives
                // FilingAndPayment, and any other string, including an unknown one, gives
                // FilingOnly.
                if (wizardState.SubmissionType == "Payment")
                {
                    submissionTypeEnum = Syvetix.EFP.SubmissionType.PaymentOnly;
                }
                else if (wizardState.SubmissionType == "FilingAndPayment")
                {
                    submissionTypeEnum = Syvetix.EFP.SubmissionType.FilingAndPayment;
                }
                else
                {
                    submissionTypeEnum = Syvetix.EFP.SubmissionType.FilingOnly;
                }

                EFPCore.BuildResult buildResult = EFPCore.BuildForSelfSubmit(dataProvider, submissionTypeEnum, wizardState.AtlasID, wizardState.ReportingPeriodBeginDate, wizardState.ReportingPeriodEndDate, SourceWorkspaceType.BundleWizard);

                // Write the output files
                // First let's see if everything passed, if not, stop here!
                bool isBuildError = false;
                // Errors.txt is written only when the build reports errors, with a header row and
                // then one tab-separated row per error.
                if (buildResult.Errors.Count > 0)
                {
                    using (StreamWriter outputFile = new StreamWriter(Path.Combine(outputDirectory, "Errors.txt")))
                    {
                        outputFile.WriteLine("Severity\tErrorType\tErrorID\tMessage\tCompanyID\tEmployeeID\tDataColumn\tAgencyErrorID");
                        foreach (EFPError error in buildResult.Errors)
                        {
                            // Only BuildError severity stops the output below; errors of any other
                            // severity are still listed but the built files are still written.
                            if (error.Severity == EFPErrorSeverity.BuildError)
                            {
                                isBuildError = true;
                            }
                            outputFile.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", error.Severity, error.ErrorType, error.ErrorID, error.Message, error.CompanyID, error.EmployeeID, error.DataColumn, error.AgencyErrorID);
                        }
                    }
                }

                if (!isBuildError)
                {

                    // Write files to output directory
                    using (StreamWriter buildInfoFile = new StreamWriter(Path.Combine(outputDirectory, "BuiltFiles.txt")))
                    {
                        buildInfoFile.WriteLine("FileName\tFileType\tSubType\tSpecID\tIsPrimary");
                        // Each built file is saved under its own FileName, replacing any existing
                        // file of that name, and gets one row in BuiltFiles.txt.
                        foreach (EFile eFile in buildResult.Files)
                        {
                            buildInfoFile.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}", eFile.FileName, eFile.FileType, eFile.SubType, eFile.SpecID, eFile.IsPrimary);
                            System.IO.File.WriteAllBytes(Path.Combine(outputDirectory, eFile.FileName), eFile.FileBytes);

                            // A DetailFile's bytes are written a second time as "Excel
                            // Output.xls"; with several detail files the last one wins.
                            if (eFile.FileType == "DetailFile")
                            {
                                System.IO.File.WriteAllBytes(Path.Combine(outputDirectory, "Excel Output.xls"), eFile.FileBytes);
                            }
                        }
                    }

                    // Write submission parameters to file
                    using (StreamWriter submissionParameterFile = new StreamWriter(Path.Combine(outputDirectory, "SubmissionParameters.txt")))
                    {
                        submissionParameterFile.WriteLine("Name\tValue\tEncryptionKeyType");
                        // One row per submission parameter, in the order the build returned them.
                        foreach (SubmissionParameter submissionParameter in buildResult.SubmissionParameters)
                        {
                            submissionParameterFile.WriteLine("{0}\t{1}\t{2}", submissionParameter.Name, submissionParameter.Value, submissionParameter.EncryptionKeyType);
                        }
                    }

                    // Write Totals
                    using (StreamWriter totalFile = new StreamWriter(Path.Combine(outputDirectory, "Totals.txt")))
                    {
                        totalFile.WriteLine("TotalName\tFormattedString\tUnformattedString");
                        // Totals are written as returned, with no aggregation, unlike the tot.tmp
                        // routine below.
                        foreach (EFPTotal total in buildResult.Totals)
                        {
                            totalFile.WriteLine("{0}\t{1}\t{2}", total.TotalName, total.FormattedString, total.UnformattedString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Write the output files
                using (StreamWriter outputFile = new StreamWriter(Path.Combine(outputDirectory, "Errors.txt")))
                {
                    // Any exception from reading, building or writing ends up as a single
                    // headerless row with BuildError severity, General type and ID 0; creating the
                    // writer truncates any Errors.txt already written above.
                    outputFile.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", EFPErrorSeverity.BuildError, EFPErrorType.General, 0, "Unexpected Build Error: " + ex.Message + " Stack: " + ex.StackTrace, String.Empty, String.Empty, String.Empty, String.Empty);
                }
            }

            // Controls may only be touched on the thread that created them, so Invoke runs the UI
            // update there and blocks this worker until it returns; it runs after both success and
            // failure.
            Invoke(new Action(UpdateUiAfterBuildEfpCoreAndWriteOutputFiles));                
        }

        /// <summary>
        /// Next is enabled before the page clicks it, because WizSetupPage left it disabled.
        /// </summary>
        private void UpdateUiAfterBuildEfpCoreAndWriteOutputFiles()
        {
            // Set the Cursor back to normal (i.e. no more butterflies)
            this.Cursor = Cursors.Default;

            // Enable the buttons again
            WizButtonsEnableNext();

            // Go away
            WizardControl.ClickNextButton();
        }

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override bool WizLeavingPage(NavigationDirection nd)
        {
            return base.WizLeavingPage(nd);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// We need to process totals from the buildResult so that we can store it in an old 
        /// FilingInfo.xml so that we can retain the EmployeeCount and also to support
        /// total information on BCF reports!  yeah!
        /// </summary>
        /// <param name="buildResult">The buildResult object</param>
        /// <param name="xmlPath">path to the xml file</param>
        private void WriteOldFileStuffForHistory(EFPCore.BuildResult buildResult, string xmlPath)
        {
            // We need a FilingInfo to store the old information in!
            FilingInfo oldFilingInfo = new FilingInfo();

            // Let's get a list of all the companies in the return file
            GetCompanyNamesFromXml(xmlPath);

            #region older file checks (not necessary anymore, but leaving code in case we expand and disregard.  Also, things are changing after 
            // 4300 is introduced to the process so be careful changing things!
            if (XmlCompanies.Count == 0)
            {
                // Also reached when GetCompanyNamesFromXml failed before finding any company,
                // since that method logs instead of throwing.
                Logger.WriteToLog("Processing new build, writing old file stuff, we found no companies in the XmlFile.  This should never happen.");
                return;
            }
            else if (SubmitterCompanyID == null)
            {
                Logger.WriteToLog("Processing new build, writing old file stuff, we found no submitter in the XmlFile.  This should never happen.");
                return;
            }
            #endregion 

            // Set the properties in the FilingInfo
            oldFilingInfo.ActualCompanyName = XmlCompanies[SubmitterCompanyID];
            oldFilingInfo.AdvancedMode = false;
            oldFilingInfo.CombinedReporting = false;
            SpecGroup currentSpecGroup = new SpecGroup(wizardState.Type, null, wizardState.Jurisdiction);
            oldFilingInfo.SpecGroup = currentSpecGroup;
            oldFilingInfo.RepDate = wizardState.ReportingPeriodEndDate;
            oldFilingInfo.RegistrationInfo = wizardState.RegistrationInfo;
            // Starts as the XML path and is replaced below by the primary built file's path when
            // there is one.
            oldFilingInfo.OutputFile = xmlPath;
            oldFilingInfo.ErrorCount = buildResult.Errors.Count;
            oldFilingInfo.TotalEmployees = 0;
            oldFilingInfo.FromHistory = false;

            // Write the files to the output directory
            if (System.IO.Directory.Exists(oldFilingInfo.OutputDirectory))
            {
                // remove all files first
                foreach (string file in System.IO.Directory.GetFiles(oldFilingInfo.OutputDirectory))
                {
                    // Directory.GetFiles returns only top-level files, so subfolders and their
                    // contents stay in place.
                    System.IO.File.Delete(file);
                }
            }
            else
            {
                // Created when missing so the file writes below have a target.
                System.IO.Directory.CreateDirectory(oldFilingInfo.OutputDirectory);
            }

            // Same copy as the main build output: every file under its own name, and a DetailFile
            // also as "Excel Output.xls".
            foreach (EFile eFile in buildResult.Files)
            {
                System.IO.File.WriteAllBytes(Path.Combine(oldFilingInfo.OutputDirectory, eFile.FileName), eFile.FileBytes);
                if (eFile.IsPrimary)
                {
                    // With several primary files, the last one in the list wins.
                    oldFilingInfo.OutputFile = Path.Combine(oldFilingInfo.OutputDirectory, eFile.FileName);
                }

                if (eFile.FileType == "DetailFile")
                {
                    System.IO.File.WriteAllBytes(Path.Combine(oldFilingInfo.OutputDirectory, "Excel Output.xls"), eFile.FileBytes);
                }
            }

            // Write the totals
            using (StreamWriter totFile = new StreamWriter(System.IO.Path.Combine(oldFilingInfo.OutputDirectory, "tot.tmp")))
            {
                // Write something to the file!
                totFile.WriteLine("<Totals>");

                // keep track of the number of employers
                List<string> companyList = new List<string>();
                // Sums NumericValue per bare total name across all companies, with a null value
                // counted as 0.
                Dictionary<string, decimal> totalMap = new Dictionary<string, decimal>();
                foreach (EFPTotal total in buildResult.Totals)
                {
                    bool companyTotal = false;

                    // Here we need to check if this total is for a company...
                    if (total.TotalName.StartsWith("["))
                    {
                        // Example: "[12]Total Wages" gives pos 3, CompanyID "12" and TotalName
                        // "Total Wages". A name starting with "[" but lacking "]" gives pos -1,
                        // and Substring then throws ArgumentOutOfRangeException out of this
                        // method.
                        int pos = total.TotalName.IndexOf(']');
                        // The total object itself is changed, so buildResult.Totals keeps the
                        // stripped names after this loop.
                        total.CompanyID = total.TotalName.Substring(1, pos - 1);
                        total.TotalName = total.TotalName.Substring(pos + 1).Trim();
                        companyTotal = true;
                    }

                    if (totalMap.ContainsKey(total.TotalName))
                    {
                        // Example: "[1]Total Wages" at 100 and "[2]Total Wages" at 250 leave
                        // "Total Wages" mapped to 350.
                        totalMap[total.TotalName] = totalMap[total.TotalName] + (total.NumericValue ?? 0);
                    }
                    else
                    {
                        totalMap.Add(total.TotalName, total.NumericValue ?? 0);
                    }

                    string displayTotalName = total.TotalName;
                    if (companyTotal)
                    {
                        // With the example above this writes "(12) Total Wages".
                        displayTotalName = string.Format("({0}) {1}", total.CompanyID, total.TotalName);
                    }

                    // Nullable ToString gives an empty string when NumericValue is null, so such
                    // totals get Value="".
                    totFile.WriteLine("  <Total Name=\"{0}\" Value=\"{1}\" />", displayTotalName, total.NumericValue.ToString());

                    // get total employee stuff
                    if (oldFilingInfo.TotalEmployees == 0)
                    {
                        // Substring match on the stripped name; since it is only tried while the
                        // count is still 0, the first matching total with a non-zero whole value
                        // sets it, and a 0 or null match leaves it open for later totals.
                        if (total.TotalName.Contains(@"Total Employees") ||
                            total.TotalName.Contains(@"Total Vendors") ||
                            total.TotalName.Contains(@"Total Recipients"))
                        {
                            // The cast truncates any fractional part, e.g. 12.7 becomes 12.
                            oldFilingInfo.TotalEmployees = (int)(total.NumericValue ?? 0);
                        }
                    }
                }

                // Summed rows follow the per-total rows, so every name appears at least twice:
                // once per source total and once as its sum.
                foreach (var key in totalMap.Keys)
                {
                    totFile.WriteLine("  <Total Name=\"{0}\" Value=\"{1}\" />", key, totalMap[key].ToString());
                }

                oldFilingInfo.TotalEmployers = companyList.Count;
                totFile.WriteLine("</Totals>");
            }

            oldFilingInfo.GetTotalsFile();
        }

        /// <summary>
        /// Get a list of all the companies in the current xml file, stash them
        /// in a dictionary - really just saves us a few steps because then we don't
        /// need to search through the xml every time
        /// </summary>
        /// <param name="xmlPath">path to the xml file, it's in the state</param>
        private void GetCompanyNamesFromXml(string xmlPath)
        {
            // XmlTextReader streams the file, so the whole document is never loaded into memory.
            try
            {
                // First, you need to clear this out in case you've done multiple builds!
                XmlCompanies.Clear();

                string companyID = null;

                using (XmlTextReader xr = new XmlTextReader(xmlPath))
                {
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched.
                    xr.XmlResolver = null;
                    while (xr.Read())
                    {
                        if (xr.Name == "Company" && xr.NodeType == XmlNodeType.Element)
                        {
                            // A missing CompanyID gives null and a repeated one a duplicate key;
                            // either makes the Add below throw, and the catch then leaves only the
                            // companies read before that point.
                            companyID = xr.GetAttribute("CompanyID");

                            // Check if this is the submitter
                            String isSubmitter = xr.GetAttribute("IsSubmitter");
                            // Only the exact string "1" marks the submitter; any other value, or
                            // none, leaves SubmitterCompanyID unchanged.
                            if (isSubmitter == "1")
                            {
                                SubmitterCompanyID = companyID;
                            }

                            // Add in the company ID
                            XmlCompanies.Add(companyID, "CompanyName");
                        }

                        if (xr.Name == "Company" && xr.NodeType == XmlNodeType.EndElement)
                        {
                            // Cleared at the end of each Company so a CompanyName outside any
                            // company cannot be credited to the previous one.
                            companyID = null;
                        }

                        if (xr.Name == "CompanyName")
                        {
                            String companyName = xr.GetAttribute("Value");
                            // With companyID null the indexer throws ArgumentNullException, ending
                            // the read in the catch below.
                            XmlCompanies[companyID] = companyName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and not rethrown, so the caller continues with whatever was collected.
                Logger.WriteToLog("The StandAloneFiler failed attempting to get companies from the xml file.", ex);
            }
        }

        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureProcessing = new System.Windows.Forms.PictureBox();
            this.lblProcessing = new System.Windows.Forms.Label();
            this.lblDesc = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureProcessing)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureProcessing
            // 
            this.pictureProcessing.BackColor = System.Drawing.Color.Transparent;
            this.pictureProcessing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureProcessing.Image = global::Syvetix.StandAloneFiler.Properties.Resources.Processing;
            this.pictureProcessing.InitialImage = global::Syvetix.StandAloneFiler.Properties.Resources.Processing;
            this.pictureProcessing.Location = new System.Drawing.Point(56, 32);
            this.pictureProcessing.Name = "pictureProcessing";
            this.pictureProcessing.Size = new System.Drawing.Size(56, 49);
            this.pictureProcessing.TabIndex = 4;
            this.pictureProcessing.TabStop = false;
            // 
            // lblProcessing
            // 
            this.lblProcessing.AutoSize = true;
            this.lblProcessing.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProcessing.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(82)))), ((int)(((byte)(148)))));
            this.lblProcessing.Location = new System.Drawing.Point(118, 44);
            this.lblProcessing.Name = "lblProcessing";
            this.lblProcessing.Size = new System.Drawing.Size(119, 24);
            this.lblProcessing.TabIndex = 5;
            this.lblProcessing.Text = "Processing...";
            // 
            // lblDesc
            // 
            this.lblDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(82)))), ((int)(((byte)(148)))));
            this.lblDesc.Location = new System.Drawing.Point(53, 104);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new System.Drawing.Size(386, 124);
            this.lblDesc.TabIndex = 6;
            this.lblDesc.Text = "Processing the return in preparation for submission.";
            // 
            // ProcessingBuild
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureProcessing);
            this.Controls.Add(this.lblProcessing);
            this.Controls.Add(this.lblDesc);
            this.Name = "ProcessingBuild";
            this.WizDescription = "Processing and creating any and all necessary files, totals, and information for " +
                "your return.";
            this.WizTitle = "Processing...";
            ((System.ComponentModel.ISupportInitialize)(this.pictureProcessing)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureProcessing;
        private System.Windows.Forms.Label lblProcessing;
        private System.Windows.Forms.Label lblDesc;
    }
}
