/*
 * A wizard page that lets the user pick a removable or recordable CD drive and write the filing's
 * output file onto it. WizSetupPage reads the shared wizard state, picks the wording for the media
 * and fills the drive list. The Save button then goes by mediatype to DisketteSave, a blocking
 * copy that may zip the file first and empties the target drive, or to CDSave, whose result
 * arrives later through burner_BurnComplete. The saved flag is set only by a finished copy or a
 * zero burn status, and WizLeavingPage checks it before letting the user move on without
 * confirming.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Syvetix.WizardControl;
using Syvetix.WizardControl.Pages;
using Syvetix.StandAloneFiler;

using Syvetix.GSUtils;

namespace Syvetix.Diskette
{
	public class SaveMedia : WizardPage
	{
		private System.Windows.Forms.Label labInstructions;
		private System.Windows.Forms.ComboBox cbDrives;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button bSave;

		/// <summary>
		/// Cast from State in WizSetupPage and bSave_Click; WizGetHelp and WizLeavingPage read it
		/// without casting again, so setup must have run first.
		/// </summary>
		private DisktetteSubmitterWizState ws;
		private bool saved = false;
		private System.Windows.Forms.ProgressBar pbSaved;
		/// <summary>
		/// Created by GetAllCDDrives while the page is set up for CD, and reused by CDSave for the
		/// same media.
		/// </summary>
		private XPBurn.XPBurnCD burner = null;
		/// <summary>
		/// Holds the directory that burner_BurnComplete restores after CDSave has changed the
		/// process-wide current directory.
		/// </summary>
		private string currentDir = null;
		public SaveMedia()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Picks a help topic key by case-insensitive substring match: "Tape" and "Diskette" give
		/// "SaveDiskette", "CD" gives "BurnCD", and a null or unmatched mediatype gives
		/// "NoDriveToSave".
		/// </summary>
		public override string WizGetHelp()
		{

			if(ws.mediatype != null)
			{
				if (ws.mediatype.ToUpper().IndexOf("DISKETTE") != -1 || ws.mediatype.ToUpper().IndexOf("TAPE") != -1)
				{
					return "SaveDiskette";
				}
				else if (ws.mediatype.ToUpper().IndexOf("CD") != -1)
				{
					return "BurnCD";
				}
			}
			return "NoDriveToSave";
		}

		#region internal
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern long GetDriveType(string driveLetter);

		/// <summary>
		/// The values match the Win32 drive-type codes returned by GetDriveType; only REMOVABLE is
		/// checked in this code.
		/// </summary>
		private enum DriveNumbers : int
		{
			CD = 5,
			FIXED = 3,
			REMOVABLE = 2,
			REMOTE = 4,
			RAM = 6
		}
		#endregion
		
		public override void WizSetupPage(Syvetix.WizardControl.NavigationDirection nd)
		{
			ws = (DisktetteSubmitterWizState)this.State;

			// mediatext is the wording shown to the user; tape is shown as "Diskette" because a
			// tape filing goes to diskette first. These comparisons are exact and case-sensitive,
			// unlike those in WizGetHelp.
			ws.mediatext = ws.mediatype;
			this.labInstructions.Text = "";
			if(ws.mediatype == "Tape")
			{
				ws.mediatext = "Diskette";
				this.labInstructions.Text = "To save your E-File onto tape, you must first save it to diskette and then have it transferred onto a tape drive at a later time.";
			}
			if (ws.mediatype == "CD")
				ws.mediatext = "Recordable CD";
			this.labInstructions.Text += "Please select your " + ws.mediatext + " drive from the list of drives below:";

			// The list is cleared before it is filled so that coming back to this page does not
			// list drives twice.
			cbDrives.Items.Clear();
			if (ws.mediatype != "CD")
				GetAllLogicalDrives();
			else
				GetAllCDDrives();

			// With no drives, Save is disabled, so bSave_Click never runs with an empty selection.
			if (cbDrives.Items.Count == 0)
			{
				System.Windows.Forms.MessageBox.Show("The " + GeneralProperties.GlobalThemeInfo.ProductName + " was unable to detect any " + ws.mediatext + " drives in your computer.", "No Diskette Drives", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
				this.bSave.Enabled = false;
			}
			else
			{
				this.cbDrives.SelectedIndex = 0;
				this.bSave.Enabled = true;
			}
		}

		/// <summary>
		/// Any exception from the burner is swallowed. The list then stays empty, and WizSetupPage
		/// shows its no-drive message.
		/// </summary>
		private void GetAllCDDrives()
		{
			try
			{
				burner = new XPBurn.XPBurnCD();
				foreach (string s in burner.RecorderDrives)
				{
					cbDrives.Items.Add(s);
				}
			}
			catch (Exception exc)
			{
				exc.ToString();
			}
		}

		/// <summary>
		/// Adds only drives reported as removable, with " Drive" appended, e.g. "A:\ Drive".
		/// DisketteSave and CDSave strip that suffix to get back "A:\".
		/// </summary>
		private void GetAllLogicalDrives()
		{
			string[] drives = Directory.GetLogicalDrives();
			foreach (string drive in drives)
			{
				int driveType = (int)GetDriveType(drive);
				if(driveType == (int)DriveNumbers.REMOVABLE)
				{
					cbDrives.Items.Add(drive + " Drive");
				}
			}
		}

		private void bSave_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			this.pbSaved.Visible = true;
			// Lets the wait cursor and progress bar paint before the copy blocks the UI thread.
			Application.DoEvents();

			ws = (DisktetteSubmitterWizState)this.State;

			// The cursor is reset here only for diskette or tape. For CD it is reset in
			// burner_BurnComplete once the burn finishes.
			if(ws.mediatype.ToUpper().IndexOf("DISKETTE") != -1 || ws.mediatype.ToUpper().IndexOf("TAPE") != -1)
			{
				this.DisketteSave();
				this.pbSaved.Visible = false;
				this.Cursor = Cursors.Default;
			}
			else if(ws.mediatype == "CD")
			{
				this.CDSave();
			}
		}
		
		private void DisketteSave()
		{
			string inpath = Path.GetDirectoryName(ws.FilingInfo.OutputFileName) + "\\";
			string infile = Path.GetFileName(ws.FilingInfo.OutputFileName);
			string outpath = cbDrives.Text.Replace("Drive", "").Trim();
            bool bMustZip = false;

            #region Determine the filesize
            using (StreamReader sr = new StreamReader(inpath + infile))
            {
                // If the file is over 1,400,000 bytes, the user must agree to zipping; answering
                // No returns before anything on the drive is touched.
                if (sr.BaseStream.Length > 1400000) // about 1.4M
                {
                    if (DialogResult.No == MessageBox.Show("The size of your electronic file is greater than the capacity of a floppy disk.  If you do not zip up this file, you will need to return to the build screen and choose to submit your file through a CD or the internet.  Would you like to zip up this file and save to a diskette?", "File too large", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return;
                    }
                    bMustZip = true;
                }
            }
            #endregion

            #region Required to zip
            // Georgia and Hawaii SUTA filings are always zipped, whatever their size; the
            // comparison ignores case.
            if (String.Compare(ws.FilingInfo.JurisdictionAbbr, "GA", true) == 0 && String.Compare(ws.FilingInfo.TaxType, "SUTA", true) == 0) // needs a .zip file
            {
                bMustZip = true;
            }
            if (String.Compare(ws.FilingInfo.JurisdictionAbbr, "HI", true) == 0 && String.Compare(ws.FilingInfo.TaxType, "SUTA", true) == 0) // needs a .zip file
            {
                bMustZip = true;
            }

            if (bMustZip)
            {
                // The archive is written next to the source and infile gets ".zip" appended, e.g.
                // "efile.txt" becomes "efile.txt.zip", so every later step copies the archive.
                Crypto.ZipFile(inpath + infile, inpath + infile + ".zip", null);
                infile += ".zip";
            }

            #endregion

			this.pbSaved.Value = 0;
			try
			{
				// GetFiles throws when the drive has no readable media, which leads to the "Media
				// Not Found" message. The erase warning appears only when files are present.
				int i = System.IO.Directory.GetFiles(outpath).Length;
				if(i > 0 && ws.mediatext == "Diskette")
				{
					if(DialogResult.Cancel == MessageBox.Show("One or more files were found on the " + ws.mediatext + " in the " + outpath + 
						" drive.  If you choose to continue, all of these files will be erased before your E-File is saved.", "Files Found on " + ws.mediatext, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
					{
						return;
					}
				}
			}
			catch (Exception exx)
			{
				exx.ToString();
				MessageBox.Show("Syvetix was unable to find a " + ws.mediatext + 
					" in your drive.  Please ensure that you have placed a properly formatted " + ws.mediatext + " into your " + 
					outpath + " drive.", "Media Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Removes every top-level file and, recursively, every folder on the target drive.
			// Each failure is ignored on its own, so the copy is still tried.
			foreach(string stemp in System.IO.Directory.GetFiles(outpath))
			{
				try
				{
					System.IO.File.Delete(stemp);
				}
				catch
				{}
			}
			foreach(string stemp in System.IO.Directory.GetDirectories(outpath))
			{
				try
				{
					System.IO.Directory.Delete(stemp, true);
				}
				catch
				{}
			}
			try
			{
				CopyFile(inpath + infile, outpath + infile);
			}
			catch (Exception excopy)
			{
				MessageBox.Show("Your file could not be saved to " + ws.mediatext + ".  Please ensure that a properly formatted " + ws.mediatext + " with enough free space is in your " +
					outpath + " drive and try again.  More information: " + excopy.Message, "Save Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			this.saved = true;
			MessageBox.Show("Your files were successfully saved to Diskette", "Save Successful", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}


		/// <summary>
		/// Copies in 25 KB chunks and advances the progress bar by the bytes written. For example,
		/// 60,000 bytes go as 25,600, 25,600 and 8,800. The loop ends once the output length
		/// reaches the input length.
		/// </summary>
		private void CopyFile(string frompath, string topath)
		{
			this.pbSaved.Value = 0;
			using (FileStream fsin = new FileStream(frompath, FileMode.Open))
			{
				using (FileStream fsout = new FileStream(topath, FileMode.Create))
				{
					// The progress maximum is the file length in bytes, cast to int.
					this.pbSaved.Maximum = (int)fsin.Length;
					byte[] data = new byte[1024 * 25];
					int dataread = 0;

					while(fsout.Length < fsin.Length)
					{
						dataread = fsin.Read(data, 0, 1024 * 25);
						fsout.Write(data, 0, dataread);
						this.pbSaved.Value += dataread;
						Application.DoEvents();
					}
				}
			}
			this.pbSaved.Value = this.pbSaved.Maximum;
		}

		/// <summary>
		/// Sets the current directory to the output file's folder so the burner can be given the
		/// bare file name. Throws if the media is not writable; the catch logs and reports every
		/// failure.
		/// </summary>
		private void CDSave()
		{
			string outpath = cbDrives.Text.Replace("Drive", "").Trim();
			try
			{
				currentDir = GeneralProperties.GSCDataDirectory;
				Directory.SetCurrentDirectory(Path.GetDirectoryName(ws.FilingInfo.OutputFileName));
				if(!burner.MediaInfo.isWritable)
				{
					throw new Exception("Could not find writable media in the CD drive");
				}
				burner.FilesToBrun.Clear();
				burner.AddFile(Path.GetFileName(ws.FilingInfo.OutputFileName),
					 Path.GetFileName(ws.FilingInfo.OutputFileName));
				burner.BurnerDrive = outpath;
				burner.BlockProgress += new XPBurn.NotifyCDProgress(this.CDProgress);
				burner.BurnComplete += new XPBurn.NotifyCompletionStatus(this.burner_BurnComplete);
				Logger.WriteToLog("Burning data to CD (" + ws.FilingInfo.OutputFileName + ", " + outpath + ")...");
				// The outcome is reported through BurnComplete, which clears the progress bar,
				// restores the directory and resets the cursor.
				burner.RecordDisc(false, true);
			}
			catch(Exception ex)
			{
				Logger.WriteToLog("error writing to burner", ex);
				MessageBox.Show("Your file could not be burned to CD.  An unexpected error occured while copying.  Please ensure that you have a blank, recordable CD-ROM in your drive and try again.  More information: " + ex.Message, "Could not burn CD", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}


		}

		/// <summary>
		/// A status of 0 means success and sets saved. Any other value is logged and shown as a
		/// failure. Exceptions in here are only logged.
		/// </summary>
		private void burner_BurnComplete(uint status)
		{
			try
			{
				if (status != 0)
				{
					Logger.WriteToLog("Burn to CD completed with status " + status.ToString());
					MessageBox.Show("Your file could not be burned to CD.  Please ensure that you have a blank, recordable CD-ROM in your drive and try again.", "Could not burn CD", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
				else
				{
					MessageBox.Show("Your files were successfully burned to CD", "Burn Successful", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					this.saved = true;
				}
				this.pbSaved.Visible = false;
				Directory.SetCurrentDirectory(currentDir);
				this.Cursor = Cursors.Default;
			}
			catch(Exception ex)
			{
				Logger.WriteToLog("error getting complete message from burner", ex);
			}
		}

		/// <summary>
		/// Uses the burner's total block count as the bar maximum, so block 50 of 200 fills a
		/// quarter of the bar.
		/// </summary>
		private void CDProgress(int block, int total)
		{
			try
			{
				this.pbSaved.Visible = true;
				this.pbSaved.Maximum = total;
				this.pbSaved.Value = block;
				this.pbSaved.Refresh();
				Application.DoEvents();
			}
			catch(Exception ex)
			{
				Logger.WriteToLog("error getting cd progress message from burner", ex);
			}
		}

		/// <summary>
		/// Returning false keeps the wizard on this page when the user declines to leave without
		/// saving.
		/// </summary>
		public override bool WizLeavingPage(Syvetix.WizardControl.NavigationDirection nd)
		{
			if(!this.saved)
			{
				if(DialogResult.Yes != MessageBox.Show("You have not yet saved your file to " + ws.mediatype + ".  Are you sure you wish to continue?", "Confirm Next", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Layout for the page; the progress bar starts hidden and sits to the right of the Save
		/// button.
		/// </summary>
		private void InitializeComponent()
		{
			this.labInstructions = new System.Windows.Forms.Label();
			this.cbDrives = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.bSave = new System.Windows.Forms.Button();
			this.pbSaved = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// labInstructions
			// 
			this.labInstructions.Location = new System.Drawing.Point(8, 8);
			this.labInstructions.Name = "labInstructions";
			this.labInstructions.Size = new System.Drawing.Size(400, 40);
			this.labInstructions.TabIndex = 0;
			this.labInstructions.Text = "Diskette Filing Here";
			// 
			// cbDrives
			// 
			this.cbDrives.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDrives.Location = new System.Drawing.Point(16, 56);
			this.cbDrives.Name = "cbDrives";
			this.cbDrives.Size = new System.Drawing.Size(121, 21);
			this.cbDrives.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 88);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(400, 40);
			this.label1.TabIndex = 2;
			this.label1.Text = "When ready, press \'Save\' to save your E-File to the selected drive.";
			// 
			// bSave
			// 
			this.bSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bSave.Location = new System.Drawing.Point(16, 128);
			this.bSave.Name = "bSave";
			this.bSave.TabIndex = 3;
			this.bSave.Text = "Save";
			this.bSave.Click += new System.EventHandler(this.bSave_Click);
			// 
			// pbSaved
			// 
			this.pbSaved.Location = new System.Drawing.Point(104, 130);
			this.pbSaved.Name = "pbSaved";
			this.pbSaved.Size = new System.Drawing.Size(328, 16);
			this.pbSaved.TabIndex = 4;
			this.pbSaved.Visible = false;
			// 
			// SaveMedia
			// 
			this.Controls.Add(this.pbSaved);
			this.Controls.Add(this.bSave);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbDrives);
			this.Controls.Add(this.labInstructions);
			this.Name = "SaveMedia";
			this.WizDescription = "Now you must actually save your E-File onto electronic media.";
			this.WizTitle = "Save E-File";
			this.ResumeLayout(false);

		}
	}
}
