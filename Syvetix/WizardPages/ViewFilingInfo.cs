/*
 * Shows the result of checking a filing before submission in an embedded browser: the messages
 * file when errors exist, and the totals file otherwise. The page title, link captions and Next
 * button are set to match. The link handlers work on the same FilingInfo: they open a details
 * spreadsheet in Excel, print the browser content, and save copies of the e-file or of the totals
 * or errors file. WizSetupPage must run before any link is clicked, because it loads ws, which
 * every handler reads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Syvetix.WizardControl;
using Syvetix.StandAloneFiler;
using WizardGeneral = Syvetix.WizardGeneral;
using GSUtil=Syvetix.GSUtils;
using GenDataProvider=Syvetix.GridCommon;
using Syvetix.GSUtils.IO;
using Excel = Microsoft.Office.Interop.Excel;

namespace Syvetix.WizardPages
{
	public class ViewFilingInfo : Syvetix.WizardControl.WizardPage
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.LinkLabel lkDetails;
		private System.Windows.Forms.LinkLabel lkPrint;
		private System.Windows.Forms.LinkLabel lkSave;
		private System.Windows.Forms.SaveFileDialog sfd;
		private System.Windows.Forms.LinkLabel lksaveTotals;
		private System.Windows.Forms.WebBrowser ie;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set by WizSetupPage and used by WizGetHelp to choose between the two help topics.
		/// </summary>
		private bool isError = false;
		private SubmitterWizardState ws;

		public ViewFilingInfo()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewFilingInfo));
			this.lkDetails = new System.Windows.Forms.LinkLabel();
			this.lkPrint = new System.Windows.Forms.LinkLabel();
			this.lkSave = new System.Windows.Forms.LinkLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lksaveTotals = new System.Windows.Forms.LinkLabel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.sfd = new System.Windows.Forms.SaveFileDialog();
			this.ie = new System.Windows.Forms.WebBrowser();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lkDetails
			// 
			this.lkDetails.Image = ((System.Drawing.Image)(resources.GetObject("lkDetails.Image")));
			this.lkDetails.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lkDetails.Location = new System.Drawing.Point(8, 8);
			this.lkDetails.Name = "lkDetails";
			this.lkDetails.Size = new System.Drawing.Size(112, 23);
			this.lkDetails.TabIndex = 0;
			this.lkDetails.TabStop = true;
			this.lkDetails.Text = "View Details";
			this.lkDetails.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lkDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkDetails_LinkClicked);
			// 
			// lkPrint
			// 
			this.lkPrint.Image = ((System.Drawing.Image)(resources.GetObject("lkPrint.Image")));
			this.lkPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lkPrint.Location = new System.Drawing.Point(128, 8);
			this.lkPrint.Name = "lkPrint";
			this.lkPrint.Size = new System.Drawing.Size(104, 23);
			this.lkPrint.TabIndex = 1;
			this.lkPrint.TabStop = true;
			this.lkPrint.Text = "Print Totals";
			this.lkPrint.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lkPrint.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkPrint_LinkClicked);
			// 
			// lkSave
			// 
			this.lkSave.Image = ((System.Drawing.Image)(resources.GetObject("lkSave.Image")));
			this.lkSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lkSave.Location = new System.Drawing.Point(352, 8);
			this.lkSave.Name = "lkSave";
			this.lkSave.Size = new System.Drawing.Size(100, 23);
			this.lkSave.TabIndex = 2;
			this.lkSave.TabStop = true;
			this.lkSave.Text = "Save E-File";
			this.lkSave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lkSave.Visible = false;
			this.lkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkSave_LinkClicked);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.lksaveTotals);
			this.panel1.Controls.Add(this.lkSave);
			this.panel1.Controls.Add(this.lkDetails);
			this.panel1.Controls.Add(this.lkPrint);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(500, 32);
			this.panel1.TabIndex = 3;
			// 
			// lksaveTotals
			// 
			this.lksaveTotals.Image = ((System.Drawing.Image)(resources.GetObject("lksaveTotals.Image")));
			this.lksaveTotals.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lksaveTotals.Location = new System.Drawing.Point(240, 8);
			this.lksaveTotals.Name = "lksaveTotals";
			this.lksaveTotals.Size = new System.Drawing.Size(100, 23);
			this.lksaveTotals.TabIndex = 3;
			this.lksaveTotals.TabStop = true;
			this.lksaveTotals.Text = "Save Totals";
			this.lksaveTotals.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lksaveTotals.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lksaveTotals_LinkClicked);
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.Color.Navy;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Enabled = false;
			this.splitter1.Location = new System.Drawing.Point(0, 372);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(500, 3);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			this.splitter1.Visible = false;
			// 
			// sfd
			// 
			this.sfd.Filter = "All Files (*.*) | *.*";
			this.sfd.Title = "Save File";
			// 
			// ie
			// 
			this.ie.AllowNavigation = false;
			this.ie.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ie.Location = new System.Drawing.Point(0, 35);
			this.ie.MinimumSize = new System.Drawing.Size(20, 20);
			this.ie.Name = "ie";
			this.ie.ScriptErrorsSuppressed = true;
			this.ie.Size = new System.Drawing.Size(497, 331);
			this.ie.TabIndex = 5;
			// 
			// ViewFilingInfo
			// 
			this.Controls.Add(this.ie);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Name = "ViewFilingInfo";
			this.Size = new System.Drawing.Size(500, 375);
			this.StateName = "SubmitterWizardState";
			this.WizDescription = "";
			this.WizTitle = "";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region WizardGeneral.WizardPage Members
		public override string WizGetHelp()
		{
			if (!isError)
			{
				return "ViewDetails";
			}
			else
			{
				return "ViewErrors";
			}

		}

		/// <summary>
		/// A non-null messages file path means the filing has errors: Next stays disabled and that
		/// file is shown. A null path switches to totals mode, which enables Next and shows the
		/// totals file instead. The details and save links start disabled and stay that way in
		/// error mode.
		/// </summary>
		public override void WizSetupPage(NavigationDirection nd)
		{
			
        this.ws = (SubmitterWizardState)this.State;
        GSUtil.Logger.WriteToLog("WIzSetupPage-- about to call getmessagesfile.");
        this.lkDetails.Enabled = false;
        this.lkSave.Enabled = false;
        string filename = this.ws.FilingInfo.GetMessagesFile();

        this.WizButtonsDisableNext();
        this.WizDescription = "Please correct the errors listed below prior to submission.";
        if (filename == null)
        {
            this.isError = false;
            filename = this.ws.FilingInfo.GetTotalsFile();
            this.lkPrint.Text = "Print Totals";
            this.lksaveTotals.Text = "Save Totals";

            // Details need at least one employee. With zero employees the link is hidden, not just
            // disabled.
            if (((SubmitterWizardState)this.State).FilingInfo.TotalEmployees > 0)
            {
                this.lkDetails.Enabled = true;
            }
            else
            {
                this.lkDetails.Visible = false;
            }

            // Saving the e-file is offered for every subtype except 941 and 940.
            if (this.ws.FilingInfo.SubType == "941" || this.ws.FilingInfo.SubType == "940")
            {
                this.lkSave.Visible = false;
            }
            else
            {
                this.lkSave.Visible = true;
                this.lkSave.Enabled = true;
            }

            this.WizButtonsEnableNext();
            this.WizTitle = "View Totals";
            this.WizDescription = "Please check the accuracy of the totals found below.";
        }
        else
        {
            this.isError = true;
            this.lkPrint.Text = "Print Errors";
            this.lksaveTotals.Text = "Save Errors";
            this.WizTitle = "View Errors";
        }
        this.ie.Navigate(filename);
    }

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			return true;
		}
		#endregion


		#region Link Label Handling
		/// <summary>
		/// Works in three stages. First it deletes an Excel Output.xls that has no data rows. Next,
		/// if the spreadsheet is missing or empty, it falls back to a copy of the e-file. Last, it
		/// opens the result in Excel, or with the shell's default program if Excel fails.
		/// </summary>
		private void lkDetails_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Built by plain concatenation, so OutputDirectory must end with a path separator; for
			// example C:\Out\ gives C:\Out\Excel Output.xls.
			string excelOutFile = this.ws.FilingInfo.OutputDirectory+ @"Excel Output.xls";

		    try
		    {
		        if (File.Exists(excelOutFile))
		        {
		            using (TableFileReader2 tfr = TableFileReader2.GetTableFileReader(excelOutFile))
		            {
		                string x = tfr.ToString(); //just testing to see if an exception is thrown for rows not found
		            }
		        }
		    }
		    catch (Exception ex)
		    {
		        GSUtil.Logger.WriteToLog("Error while reading Excel Output.xls to determine if data exists", ex);
		        // Only this exact reader message counts as an empty sheet; any other read error
		        // leaves the file in place.
		        if (ex.Message.Contains("Syvetix Software was unable to find the top row of information in your Excel worksheet."))
		        {
		            try
		            {
		                GSUtil.Logger.WriteToLog("Appears output xls is empty. Deleting the xls to grab it data from the actual file");
		                File.Delete(excelOutFile);
		            }
		            catch (Exception exn)
		            {
		                GSUtil.Logger.WriteToLog("Error deleting Output Excel with no data", exn);
		            }
		        }
		    }

		    try
		    {
                // The e-file qualifies only if its third line splits on tabs into at least five
                // fields; a line with four tabs gives exactly five. The first two lines are
                // skipped. Any error in this block is ignored, and the size check below decides
                // what happens next.
                if (!File.Exists(excelOutFile) || new FileInfo(excelOutFile).Length == 0)
                {
                    if (File.Exists(this.ws.FilingInfo.OutputFileName))
                    {
                        using (StreamReader sr = new StreamReader(this.ws.FilingInfo.OutputFileName))
                        {
                            sr.ReadLine();
                            sr.ReadLine();
                            string line = sr.ReadLine();
                            if (line != null && (line.Split('\t').Length >= 5))
                            {
                                // The copy overwrites any zero-length spreadsheet at that path.
                                File.Copy(this.ws.FilingInfo.OutputFileName, excelOutFile, true);
                            }    
                        }
                    }
                }
		    }
		    catch
		    {
		    }

		    // Reached when neither the spreadsheet nor the fallback copy produced a non-empty
		    // file.
		    if (!File.Exists(excelOutFile) || new FileInfo(excelOutFile).Length == 0)
			{
				MessageBox.Show("A details report is not available for the current electronic file.", "No Details Available", 
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			try
			{
				//load file in new instance of excel
				try
				{
					this.Cursor=Cursors.WaitCursor;
					//open Excel using GUIDs
					Excel.Application excelX =new Excel.Application();

					// Opens the file as delimited text with double-quote text qualifiers. Every
					// other OpenText argument is left at its default by passing Missing.Value.
					excelX.Workbooks.OpenText(excelOutFile, Excel.XlTextParsingType.xlDelimited, 
						System.Reflection.Missing.Value, System.Reflection.Missing.Value, Excel.XlTextQualifier.xlTextQualifierDoubleQuote, 
						System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, 
						System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
						System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, 
						System.Reflection.Missing.Value);
					//now the files should be visible
					excelX.Visible=true;
				}
				catch(Exception ex)
				{
					GSUtil.Logger.WriteToLog("Failed to open excel via 'view details' the new way(Microsoft.Office.Interop.Excel.Application xlApp), going to try the old way" );
					// The second attempt hands the path to the shell. If that also fails, the
					// first exception is logged and the user is told to open the file by hand.
					try
					{
						System.Diagnostics.Process.Start(excelOutFile);
					} catch
					{	//if all else fails...
						GSUtil.Logger.WriteToLog(ex,"Error opening XLS details file");
						MessageBox.Show("Unable to open the details file.  Please manually open the file: "+excelOutFile, "Error Opening File",
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
			}
			finally
			{
				// Restores the cursor however the attempts ended.
				this.Cursor=Cursors.Default;
			}
		}

		/// <summary>
		/// Opens the browser's print dialog for whichever page WizSetupPage loaded, totals or
		/// errors.
		/// </summary>
		private void lkPrint_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				this.ie.ShowPrintDialog();
			}
			catch(Exception ex)
			{
				GSUtil.Logger.WriteToLog(ex,"Error printing report");
				MessageBox.Show("Unable to print the report.  Please manually open the file "+ (string)this.ie.Url.AbsolutePath+" and print it using the default application which opened the file.", "Error Printing",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Copies the e-file to a path the user chooses, suggesting the e-file's own name and
		/// overwriting any existing file there. Returns without a dialog if the e-file does not
		/// exist.
		/// </summary>
		private void lkSave_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(!System.IO.File.Exists(ws.FilingInfo.OutputFileName)) return;
			sfd.FileName = System.IO.Path.GetFileName(ws.FilingInfo.OutputFileName);
			if(sfd.ShowDialog()==DialogResult.OK)
			{
				try
				{
					System.IO.File.Copy(ws.FilingInfo.OutputFileName, sfd.FileName, true);
				} 
				catch (Exception ex)
				{
					GSUtil.Logger.WriteToLog(ex,"Error saving electronic file");
					MessageBox.Show("Unable to save a copy of your electronic file.  Please manually copy the file "+ws.FilingInfo.OutputFileName+" to the desired location.", "Error Saving File",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}			
		}

		private void lksaveTotals_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string fileName=string.Empty;
			// The link caption set by WizSetupPage decides which file is saved, so the strings
			// compared here must match those captions exactly.
			if (this.lksaveTotals.Text=="Save Totals")
			{
				fileName=ws.FilingInfo.GetTotalsFile();
			}
			else if(this.lksaveTotals.Text=="Save Errors")
			{
				GSUtil.Logger.WriteToLog("About to call getmessages file from Save Totals");
				fileName=ws.FilingInfo.GetMessagesFile();
			}
			
            // Also covers a null path from GetTotalsFile or GetMessagesFile, for which File.Exists
            // returns false.
            if (!System.IO.File.Exists(fileName)) return;

			sfd.FileName = System.IO.Path.GetFileName(fileName);
			if(sfd.ShowDialog()==DialogResult.OK)
			{
				try
				{
					System.IO.File.Copy(fileName, sfd.FileName, true);
				} 
				catch (Exception ex)
				{
					GSUtil.Logger.WriteToLog(ex,"Error saving totals file");
					MessageBox.Show("Unable to save a copy of your totals file.  Please manually copy the file "+fileName+" to the desired location.", "Error Saving File",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}						
		}
		#endregion
	}
}
