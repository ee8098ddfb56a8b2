/*
 * Runs an e-file wizard window that can start from several inputs: an extracted XML file, a forms
 * stream, a saved history directory, an edit file or a plain XML file. Each entry point fills a
 * StandAloneFilerWizardState with one or more FilingInfo objects, then either returns the
 * factory's first wizard page to a host or shows the form as a modal dialog. The filings offered
 * are chosen by scanning the XML for known element names into a SpecGroupFilters, asking PeldaRel
 * for the company's authorized SpecInfos, pruning that list against the filters and fetching
 * SpecGroups in batches of 25. InitWizard must run before the wizard state is touched, because it
 * creates the factory and the state object. A static PeldaRel instance is shared by every form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Security.Cryptography;
using System.Resources;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Services.Protocols;

using Syvetix.WizardControl;
using Syvetix.WizardControl.WizardFactories;

using Syvetix.GSUtils;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// Summary description for StandAloneFiler.
	/// </summary>
	public class StandAloneFiler : System.Windows.Forms.Form
	{
		#region Fields (5) 

		/// <summary>
		/// Shared by every instance of the form. The background thread started in the static
		/// constructor fills it, or the peldaRel property does so on demand if it is still null.
		/// </summary>
		private static com.syvetix.www2.PeldaRel _peldaRel = null;
		private Syvetix.WizardControl.WizardControl wizardControl;
		private StandAloneFilerFactory standAloneFactory;
		private StandAloneFilerWizardState standAloneWizardState;
		private System.ComponentModel.Container components;
		/// <summary>
		/// Starts at 10.0; the ArchiveCutOff setter stores negative values as 0.
		/// </summary>
		private static double archiveCutOff = 10.0;
		/// <summary>
		/// InitWizard sets this from PeldaRel when the wizard state already holds registration
		/// info; otherwise it keeps its previous value, since it is static.
		/// </summary>
		public static string AdvancedPassword = null;

		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Starts building the PeldaRel instance on a separate thread so first use of the type does
		/// not wait for it; the try covers only starting the thread, not the work InitPeldaRel does
		/// on it.
		/// </summary>
		static StandAloneFiler()
		{
			try
			{
				Thread t = new Thread(new ThreadStart(InitPeldaRel));
				t.Start();
			}
			catch (Exception ex)
			{
				Syvetix.GSUtils.Logger.WriteToLog("Error trying to init PeldaRel", ex);
			}
		}

		/// <summary>
		/// HelpPath points to a "Help Files" folder beside the executable; it must be set after
		/// InitializeComponent, which assigns null to it.
		/// </summary>
		public StandAloneFiler()
		{
			InitializeComponent();
			wizardControl.HelpPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\Help Files";
		}

		/// <summary>
		/// constructor for other applications to pass us some required reporting info
		/// </summary>
		public StandAloneFiler(string jurisdiction, string type, string returnName,
			DateTime beginDate, DateTime endDate)
		{

		}

		#endregion Constructors 

		#region Properties (2) 

		public static double ArchiveCutOff
		{
			get
			{
				return archiveCutOff;
			}
			set
			{
				// Negative input is clamped: setting -3 stores 0, while setting 2.5 stores 2.5.
				if (value < 0)
				{
					archiveCutOff = 0;
				}
				else
				{
					archiveCutOff = value;
				}
			}
		}

		public static Syvetix.StandAloneFiler.com.syvetix.www2.PeldaRel peldaRel
		{
			get
			{
				// Creates the instance if the background initializer has not assigned it yet;
				// later calls reuse the same object.
				if (_peldaRel == null)
				{
					_peldaRel = new com.syvetix.www2.PeldaRel();

				}
				return _peldaRel;
			}
		}

		/// <summary>
		/// Null until InitWizard has run, either directly or through GetState.
		/// </summary>
		public StandAloneFilerFactory StandAloneFilerFactory
		{
			get
			{
				return standAloneFactory;
			}
		}

		#endregion Properties 

		#region Methods (23) 

		// Private Methods (15) 

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on an explicit Dispose, not from a finalizer;
			// base.Dispose then releases the form's own resources.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Reads directory + "fi.dat" with BinaryFormatter, so directory must already end in a
		/// backslash. A first failure whose message contains "Version" leads to a retry with a
		/// binder mapped to OldFilingInfo, and if that fails the same way, one more retry mapped to
		/// OlderFilingInfo; the legacy object is converted with a FilingInfo constructor. A failure
		/// without "Version" in its message ends the attempts quietly, an exception from the last
		/// attempt is logged by the outer handler, and in every failing case null is returned.
		/// </summary>
		private static FilingInfo GetSerializedFilingInfo(string directory)
		{
			FilingInfo fi = null;
			try
			{
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				try
				{
					using (FileStream f = File.OpenRead(directory + "fi.dat"))
					{
						object s = bf.Deserialize(f);
						fi = (FilingInfo)s;
					}
				}
				catch (Exception ex)
				{
					// Only version mismatches lead to the legacy fallback, and the match is a
					// plain substring test on the exception message.
					if (ex.Message.IndexOf("Version") != -1)
					{
						Logger.WriteToLog("Incompatible history version.  Trying to serialize it into the old filing/registration objects.", ex);
						System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf2 =
							new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
						try
						{
							using (FileStream f = File.OpenRead(directory + "fi.dat"))
							{
								// The binder is told which legacy type the stored FilingInfo
								// should bind to.
								VersionConfigToNamespaceAssemblyObjectBinder bin = new VersionConfigToNamespaceAssemblyObjectBinder();
								bin.FilingInfoType = typeof(OldFilingInfo);
								bf2.Binder = bin;
								object s = bf2.Deserialize(f);
								OldFilingInfo ofi = (OldFilingInfo)s;
								fi = new FilingInfo(ofi);
								// Legacy data gets its company name from the path. For directory
								// C:\Root\123456789\Run1\, the first GetDirectoryName drops the
								// trailing separator and gives C:\Root\123456789\Run1, the second
								// gives C:\Root\123456789, and GetFileName yields 123456789.
								string reportingEntityID = Path.GetDirectoryName(Path.GetDirectoryName(directory));
								string ein = Path.GetFileName(reportingEntityID);
								fi.RegistrationInfo.TheirCompanyName = ein;
							}
						}
						catch (Exception ex2)
						{
							if (ex2.Message.IndexOf("Version") != -1)
							{
								Logger.WriteToLog("Incompatible history version again.  Trying to serialize it into the older filing/registration objects.", ex2);
								// The file is opened again because the previous using block closed
								// the stream; bf2 is reused with a new binder.
								using (FileStream f = File.OpenRead(directory + "fi.dat"))
								{
									VersionConfigToNamespaceAssemblyObjectBinder bin = new VersionConfigToNamespaceAssemblyObjectBinder();
									bin.FilingInfoType = typeof(OlderFilingInfo);
									bf2.Binder = bin;
									object s = bf2.Deserialize(f);
									OlderFilingInfo ofi = (OlderFilingInfo)s;
									fi = new FilingInfo(ofi);
									string reportingEntityID = Path.GetDirectoryName(Path.GetDirectoryName(directory));
									string ein = Path.GetFileName(reportingEntityID);
									fi.RegistrationInfo.TheirCompanyName = ein;
								}
							}
						}
					}
				}

			}
			catch (Exception ex)
			{
				Logger.WriteToLog(ex, "An error occurred deserializing the history file in " + directory);
			}
			return fi;

		}

		/// <summary>
		/// Runs on the thread started by the static constructor and assigns _peldaRel without
		/// checking whether the property already created one.
		/// </summary>
		private static void InitPeldaRel()
		{
			_peldaRel = new com.syvetix.www2.PeldaRel();
		}

		/// <summary>
		/// InitializeComponent
		/// Creates the wizard control and applies the form settings.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new ResourceManager(typeof(StandAloneFiler));
			this.wizardControl = new Syvetix.WizardControl.WizardControl();
			this.SuspendLayout();
			// 
			// wizardControl
			// 
			wizardControl.DefaultButtonBackColor = System.Drawing.SystemColors.Control;
			wizardControl.DefaultButtonTextColor = System.Drawing.Color.Black;
			wizardControl.DefaultContentColor = System.Drawing.Color.White;
			wizardControl.DefaultDescriptionFont = new Font("Microsoft Sans Serif", 8F);
			wizardControl.DefaultDescriptionFontColor = System.Drawing.Color.Black;
			wizardControl.DefaultDisplayButtons = new WizardButton[] {
																		 WizardButton.Back,
																		 WizardButton.Next,
                                                                         WizardButton.Help
																	 };
			wizardControl.DefaultHeadingColor = System.Drawing.Color.White;
			wizardControl.DefaultNavigationColor = System.Drawing.SystemColors.Control;
			wizardControl.DefaultPageLayout = WizardPageLayout.Description;
			wizardControl.DefaultPercentSplit = 0.77;
			wizardControl.DefaultSecondaryColor = System.Drawing.Color.Empty;
			wizardControl.DefaultSecondaryImage = null;
			wizardControl.DefaultSplitBottomColor = System.Drawing.SystemColors.Control;
			wizardControl.DefaultSplitFadeColor = System.Drawing.Color.Empty;
			wizardControl.DefaultSplitTopColor = System.Drawing.SystemColors.Control;
			wizardControl.DefaultThumbnail = null;
			wizardControl.DefaultThumbnailOrientation = Syvetix.WizardControl.Orientation.TopRight;
			wizardControl.DefaultTitleFont = new Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			wizardControl.DefaultTitleFontColor = System.Drawing.Color.Black;
			wizardControl.DefaultTitleImage = null;
			wizardControl.DefaultTopImage = null;
			wizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
            wizardControl.HelpAvailable = true;
			wizardControl.HelpPath = null;
			wizardControl.IndentSections = true;
			wizardControl.Location = new System.Drawing.Point(0, 0);
			wizardControl.Name = "wc";
			wizardControl.Size = new System.Drawing.Size(542, 386);
			wizardControl.TabIndex = 0;
			wizardControl.TopBarVisible = true;
			wizardControl.UseOldHelp = false;
			wizardControl.WizDescription = "label1";
			wizardControl.WizTitle = "label1";
			wizardControl.OnWizardQuit += new Syvetix.WizardControl.WizardFinishDelegate(wizardControl_OnWizardQuit);
			// 
			// StandAloneFiler
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(542, 386);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						  this.wizardControl});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "StandAloneFiler";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "E-File Wizard";

			this.ResumeLayout(false);

		}

		/// <summary>
		/// Builds the wizard on first use, so a caller can get the state before calling any Init
		/// method; the result is whatever the factory reports as its state.
		/// </summary>
		public WizardState GetState()
		{
			if (standAloneFactory == null)
			{
				InitWizard();
			}
			return standAloneFactory.GetState();
		}

		/// <summary>
		/// Can be called more than once. The factory and state are created only while null, but the
		/// password lookup, wizardControl.Init, the current-directory change and the theme images
		/// run on every call.
		/// </summary>
		private void InitWizard()
		{
			if (standAloneFactory == null)
			{
				standAloneFactory = new StandAloneFilerFactory();
			}
			if (standAloneWizardState == null)
			{
				standAloneWizardState = (StandAloneFilerWizardState)standAloneFactory.GetState();
			}
			// Init methods assign RegistrationInfo only after calling InitWizard, so this lookup
			// uses whatever registration the state already held.
			if (standAloneWizardState.RegistrationInfo != null)
			{
				StandAloneFiler.AdvancedPassword = StandAloneFiler.peldaRel.GetCompanyAdvancedPassword("YOUR-SERVICE-KEY", standAloneWizardState.RegistrationInfo.ParentCompanyID);
			}
			wizardControl.Init(standAloneFactory);
            wizardControl.LookLikeDynamics2013();
			// Changes the process-wide current directory, which affects every relative path opened
			// afterwards in the process.
			Directory.SetCurrentDirectory(Syvetix.GSUtils.GeneralProperties.GSCCorePath);

			// Set thumbnail
			if (Syvetix.GSUtils.GeneralProperties.GlobalThemeInfo.ThumbnailLocation != null)
			{
				// A non-null but empty ThumbnailLocation clears the thumbnail; a null one leaves
				// the current thumbnail as it is.
				if (Syvetix.GSUtils.GeneralProperties.GlobalThemeInfo.ThumbnailLocation == string.Empty)
				{
					wizardControl.DefaultThumbnail = null;
				}
				else
				{
					try
					{
						// The loaded image is copied into a new Bitmap. If loading fails, the
						// error is logged and the previous thumbnail stays.
						wizardControl.DefaultThumbnail = (Bitmap)(new System.Drawing.Bitmap(Bitmap.FromFile(Syvetix.GSUtils.GeneralProperties.GlobalThemeInfo.ThumbnailLocation)));
					}
					catch (Exception ex)
					{
						Logger.WriteToLog(ex, "Error while setting the forms wizard's thumbnail.");
					}
				}
			}

			// Set top image
			if (Syvetix.GSUtils.GeneralProperties.GlobalThemeInfo.BackgroundImage != null &&
				Syvetix.GSUtils.GeneralProperties.GlobalThemeInfo.BackgroundImage != string.Empty)
			{
				// A top image also switches the split colors to white over black. If loading the
				// image throws, none of the color changes are applied.
				try
				{
					wizardControl.DefaultTopImage = (Bitmap)(new System.Drawing.Bitmap(Bitmap.FromFile(Syvetix.GSUtils.GeneralProperties.GlobalThemeInfo.BackgroundImage)));
					wizardControl.DefaultSplitTopColor = Color.White;
					wizardControl.DefaultSplitBottomColor = Color.Black;
					wizardControl.DefaultSplitFadeColor = Color.Empty;
				}
				catch (Exception x)
				{
					Logger.WriteToLog(x, "Error while setting the forms wizard's background image.");
				}
			}

		}

		/// <summary>
		/// Prepares the wizard for an existing extracted XML file and returns the first page for
		/// the host to show. It builds one FilingInfo for each non-null SpecGroupWS from
		/// GetFilteredSpecGroups, and all of them share the same input file, registration, date and
		/// company name. If that lookup returns null, FilingInfos becomes an empty list rather than
		/// null.
		/// </summary>
		public WizardPage InitFromEFile(string inputXML, SelectedReports userSelected, DateTime repDate, string companyName, Syvetix.Registration.RegistrationInfo ri)
		{
			InitWizard();
			// InitWizard has already run when ri is checked, so a null ri still leaves the wizard
			// initialized.
			if (ri == null)
			{
				throw new System.ArgumentNullException("Parameters cannot be null when initializing from the E-File Wizard.");
			}
			if (!File.Exists(inputXML))
			{
				throw new FileNotFoundException("The input XML file does not exist.", inputXML);
			}
			// These flags separate the entry points: InitFromForms sets FromForm to true and
			// InitForNewBuild sets NewWizard to true.
			standAloneWizardState.FromForm = false;
			standAloneWizardState.NewWizard = false;
			Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS[] filteredSpecGroups = GetFilteredSpecGroups(inputXML, userSelected, ri.ParentCompanyID);
			ArrayList fis = new ArrayList();
			if (filteredSpecGroups != null)
			{
				foreach (Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS sg in filteredSpecGroups)
				{
					if (sg != null)
					{
						FilingInfo f = new FilingInfo(sg);
						f.InputXML = inputXML;
						f.RegistrationInfo = ri;
						f.RepDate = repDate;
						f.ActualCompanyName = companyName;
						fis.Add(f);
					}
				}
			}
			standAloneWizardState.FilingInfos = fis;
			standAloneWizardState.RegistrationInfo = ri;
			// InitWizard always leaves the factory set, so the null return is reached only if that
			// changes.
			if (this.standAloneFactory != null)
			{

				return this.standAloneFactory.GetFirst();
			}
			return null;
		}

		/// <summary>
		/// Same as the full overload, with otherInfo passed as null.
		/// </summary>
		public WizardPage InitForNewBuild(string inputXml, int atlasID, string submissionType, string jurisdiction, string type, string returnName, string agencyName, DateTime dueDate, DateTime reportingBeginDate, DateTime reportingEndDate, string companyName, Syvetix.Registration.RegistrationInfo ri)
		{
			return InitForNewBuild(inputXml, atlasID, submissionType, jurisdiction, type, returnName, agencyName, dueDate, reportingBeginDate, reportingEndDate, companyName, ri, null);
		}

		/// <summary>
		/// Copies every argument into the wizard state and makes no file or PeldaRel calls.
		/// inputXml is stored as XmlFile without checking that it exists, and no FilingInfo list is
		/// built here.
		/// </summary>
		public WizardPage InitForNewBuild(string inputXml, int atlasID, string submissionType, string jurisdiction, string type, string returnName, string agencyName, DateTime dueDate, DateTime reportingBeginDate, DateTime reportingEndDate, string companyName, Syvetix.Registration.RegistrationInfo ri, object[] otherInfo)
		{
			InitWizard();
			if (ri == null)
			{
				throw new System.ArgumentNullException("Parameters cannot be null when initializing from the E-File Wizard.");
			}
			standAloneWizardState.FromForm = false;
			standAloneWizardState.NewWizard = true;
			standAloneWizardState.XmlFile = inputXml;
			standAloneWizardState.AtlasID = atlasID;
			standAloneWizardState.SubmissionType = submissionType;
			standAloneWizardState.Jurisdiction = jurisdiction;
			standAloneWizardState.Type = type;
			standAloneWizardState.ReturnName = returnName;
			standAloneWizardState.AgencyName = agencyName;
			standAloneWizardState.DueDate = dueDate;
			standAloneWizardState.ReportingPeriodBeginDate = reportingBeginDate;
			standAloneWizardState.ReportingPeriodEndDate = reportingEndDate;
			standAloneWizardState.CompanyName = companyName;
			standAloneWizardState.RegistrationInfo = ri;
			standAloneWizardState.OtherSubmissionInfo = otherInfo;
			if (standAloneFactory != null)
			{

				return standAloneFactory.GetFirst();
			}
			return null;
		}

		/// <summary>
		/// Shows the history wizard without a registration override, so the SubmitterWizard
		/// receives null for it.
		/// </summary>
		public static void DisplaySubmissionWizardFrom(string directory)
		{
			DisplaySubmissionWizardFrom(directory, null);
		}

		/// <summary>
		/// Opens a SubmitterWizard over a saved history directory, reading the FilingInfo from its
		/// fi.dat.
		/// </summary>
		public static void DisplaySubmissionWizardFrom(string directory, Syvetix.Registration.RegistrationInfo ri)
		{
			if (directory == null || !Directory.Exists(directory))
			{
				throw new UserFriendlyException("The directory specified to view history from does not exist.  Unable to continue.");
			}
			// The trailing backslash is needed because file names are appended directly:
			// "C:\Hist\Run1" becomes "C:\Hist\Run1\", and the file read is "C:\Hist\Run1\fi.dat".
			if (!directory.Trim().EndsWith(@"\"))
			{
				directory = directory.Trim() + @"\";
			}
			FilingInfo fi = null;
			if (!File.Exists(directory + "fi.dat"))
			{
				Logger.WriteToLog("No serialized history file found for " + directory);
				throw new UserFriendlyException("Information required to view history could not be found.  Unable to continue.");
			}
			fi = GetSerializedFilingInfo(directory);
			FileBuilder.FillMediaLabel(fi);
			FileBuilder.FillTransmittalInfos(fi);
			if (fi == null)
			{
				Logger.WriteToLog("Unable to deserialize the history file in " + directory + ".");
				throw new UserFriendlyException("History information can not be displayed.  No valid history information was found.");
			}
			fi.FromHistory = true;

			SubmitterWizard swizard = new SubmitterWizard(fi, ri);
            swizard.LookLikeDynamics2013();
			// ShowDialog blocks until the submitter wizard closes; any exception it throws is
			// logged and rethrown wrapped in a UserFriendlyException.
			try
			{
				swizard.ShowDialog();
			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Error displaying Submitter Wizard.", ex);
				throw new UserFriendlyException("An unexpected error occurred displaying the Submitter Wizard.", ex);
			}
		}

		/// <summary>
		/// Restores an earlier run for rebuilding. Both fi.dat and the compressed data file xml.tmp
		/// must be in the directory. xml.tmp is decompressed to out.xml, the FilingInfo is pointed
		/// at that file, and a new StandAloneFiler is shown modally with that single filing.
		/// defaultRegistrationInfo is used only when the history carries no registration.
		/// </summary>
		public static void RebuildFrom(string directory, Syvetix.Registration.RegistrationInfo defaultRegistrationInfo)
		{
			if (directory == null || !Directory.Exists(directory))
			{
				throw new UserFriendlyException("The directory specified to view history from does not exist.  Unable to continue.");
			}
			if (!directory.Trim().EndsWith(@"\"))
			{
				directory = directory.Trim() + @"\";
			}
			if (!File.Exists(directory + "fi.dat"))
			{
				Logger.WriteToLog("No serialized history file found for " + directory);
				throw new UserFriendlyException("Information required to view history could not be found.  Unable to continue.");
			}
			if (!File.Exists(directory + "xml.tmp"))
			{
				Logger.WriteToLog("No out.xml file found in " + directory);
				throw new UserFriendlyException("Unable to rebuild from a previous session.  The information extracted in a previous run could not be found.");
			}
			FilingInfo fi = GetSerializedFilingInfo(directory);
			FileBuilder.FillMediaLabel(fi);
			FileBuilder.FillTransmittalInfos(fi);
			if (fi == null)
			{
				Logger.WriteToLog("Unable to deserialize the history file in " + directory + ".");
				throw new UserFriendlyException("History information can not be displayed.  No valid history information was found.");
			}
			fi.FromHistory = true;
			if (fi.RegistrationInfo == null)
			{
				fi.RegistrationInfo = defaultRegistrationInfo;
			}
			try
			{
				Syvetix.GSUtils.Crypto.DeCompRess(directory + "xml.tmp", directory + "out.xml");
				try
				{
					// Decompressed XML should start with '<'. Any other first byte is taken as a
					// second layer of compression, and the file is decompressed once more in
					// place. An empty out.xml leaves the byte at 0 and so also gets the second
					// pass. Only one extra pass is tried, and an error in this check is logged
					// without stopping the rebuild.
					byte[] bits = new byte[1];
					using (FileStream f = new FileStream(directory + "out.xml", System.IO.FileMode.Open))
					{
						f.Read(bits, 0, 1);
					}
					if (bits[0] != '<')
					{
						Logger.WriteToLog("Dual Compression detected.");
						Syvetix.GSUtils.Crypto.DeCompRess(directory + "out.xml", directory + "out.xml");

					}
				}
				catch (Exception ex)
				{
					Logger.WriteToLog(ex, "Error while checking for dual-compression.");
				}
			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Unable to unzip the out.xml file in " + directory + ".", ex);
				throw new UserFriendlyException("The previously extracted data could not be uncompressed in order to rebuild.  Unable to continue.");
			}
			fi.InputXML = directory + "out.xml";
			// A new form instance gives the rebuilt filing its own factory and state. InitWizard
			// is called explicitly so the control binding and theme images are applied before the
			// state is filled.
			StandAloneFiler saf = new StandAloneFiler();
			saf.InitWizard();
			StandAloneFilerWizardState sstate = (StandAloneFilerWizardState)saf.GetState();
			sstate.FromForm = false;
			// The state ends up with exactly one FilingInfo, assigned as a new list.
			sstate.FilingInfos = new ArrayList();
			sstate.FilingInfos.Add(fi);
			try
			{
				saf.ShowDialog();
			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Error displaying SAF Wizard.", ex);
				throw new UserFriendlyException("An unexpected error occurred displaying the Submitter Wizard.", ex);
			}
        }

        /// <summary>
        /// constructs the SAF wizard screen from data in a saved .emrge file
        /// </summary>
        /// <param name="file">path of the .emrge file</param>
        /// <param name="regInfo">used to decrypt file</param>
		public static void BuildEditFile(string file, Syvetix.Registration.RegistrationInfo regInfo)
		{
			if (file == null || !File.Exists(file))
			{
				throw new UserFriendlyException("The specified edit file to view history from does not exist.  Unable to continue.");
			}
			if (regInfo == null)
			{
				throw new UserFriendlyException("No registration information was specified in order to view history from the specified edit file.  Unable to continue.");
			}
            // The decrypted content goes to a new temporary file, which the rest of the method
            // reads.
            string tempFile = Path.GetTempFileName();

            //first we are going to try and read the data from the emrge file
            try
            {
                // Decryption is tried in three steps: the file bytes with the registration key,
                // then the path overload with an empty key string, and finally a plain copy if the
                // file's first byte is '<', which treats it as unencrypted XML. An exception is
                // thrown only when all three fail.
                byte[] b = File.ReadAllBytes(file);
                SyveTix.Utils.Decrypt64(b, regInfo.RegistrationKey, tempFile);
            }
            catch (Exception)
            {
                try
                {
                    SyveTix.Utils.Decrypt64(file, "", tempFile);
                }
                catch (Exception ex2)
                {
                    byte[] bits = new byte[1];
					using (FileStream f = new FileStream(file, System.IO.FileMode.Open))
					{
						f.Read(bits, 0, 1);
					}
					if (bits[0] == '<')
					{
						File.Copy(file, tempFile, true);
						Logger.WriteToLog(ex2, "I believe this merged file is non-encrypted");
					}
					else
					{	
						Logger.WriteToLog(ex2, "Error decrypting merged file: " + file);
						throw new System.Exception("Unable to decrypt the specified merged file.", ex2);						
					}
				}
			}
			// The FilingInfo is built from scratch; FillFromEdit adds contact details, company
			// name, reporting date and SpecId from the file's first node, and relies on
			// ContactInfo having been created just above.
			FilingInfo fi = new FilingInfo();
			fi.FromHistory = true;
			fi.AdvancedMode = true;
			fi.EditFile = file;
			fi.RegistrationInfo = regInfo;
			fi.ContactInfo = new ContactInfo();
			// FillFromEdit leaves -1 when it finds no SpecId it can parse, and that ends the
			// method before any PeldaRel call.
			int specID = -1;
			FillFromEdit(tempFile, fi, out specID);
			if (specID == -1)
			{
				Logger.WriteToLog("No spec id found in merged file.");
				throw new System.Exception("Required information was not found in the saved edit file.");
			}
			try
			{
				// A SpecInfoWS carrying only the SpecID is used to request its groups. Only the
				// first group returned is used; a null or empty answer leaves SpecGroup null
				// instead of failing.
				Syvetix.StandAloneFiler.com.syvetix.www2.SpecInfoWS assm = new com.syvetix.www2.SpecInfoWS();
				assm.SpecID = specID;
				Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS[] fgroups = peldaRel.GetSpecGroups("YOUR-SERVICE-KEY", new Syvetix.StandAloneFiler.com.syvetix.www2.SpecInfoWS[] { assm });
				fi.SpecGroup = (fgroups != null && fgroups.Length > 0) ? new SpecGroup(fgroups[0]) : null;


			}
			catch (Exception ex)
			{
				Logger.WriteToLog(ex, "Error retrieving grouping information for Spec ID:" + specID.ToString());
				throw new System.Exception("Unable to retrieve required information from Syvetix' servers.", ex);
			}
			// As in RebuildFrom, a new form is shown modally with the single filing; FromForm is
			// not set here, so it keeps the value the new state starts with.
			StandAloneFiler saf = new StandAloneFiler();
			saf.InitWizard();
			StandAloneFilerWizardState sstate = (StandAloneFilerWizardState)saf.GetState();
			sstate.RegistrationInfo = regInfo;
			sstate.FilingInfos = new ArrayList();
			sstate.FilingInfos.Add(fi);
			try
			{
				saf.ShowDialog();
			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Error displaying SAF Wizard.", ex);
				throw new UserFriendlyException("An unexpected error occurred displaying the Submitter Wizard.", ex);
			}
		}

		/// <summary>
		/// Rebuilds filings from a plain XML file with no report selection. Passing null for
		/// userSelected lets GetSpecGroupFilters accept every recognized element. Contact details,
		/// reporting date and company name are read once from the submitter company and copied into
		/// each filing before a new form is shown modally.
		/// </summary>
		public static void ReBuildFromXML(string file, Syvetix.Registration.RegistrationInfo regInfo)
		{
			if (file == null || !File.Exists(file))
			{
				throw new UserFriendlyException("The file specified to does not exist.  Unable to rebuild data.");
			}
			Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS[] filteredSpecGroups = GetFilteredSpecGroups(file, null, regInfo.ParentCompanyID);
			FilingInfo origFi = new FilingInfo();
			// origFi only holds values read from the file; it is not added to the list itself.
			FillFromXML(file, origFi);
			ArrayList fis = new ArrayList();
			if (filteredSpecGroups != null)
			{
				foreach (Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS sg in filteredSpecGroups)
				{
					if (sg != null)
					{
						FilingInfo f = new FilingInfo(sg);
						f.InputXML = file;
						f.RegistrationInfo = regInfo;
						f.RepDate = origFi.RepDate;
						f.ContactInfo = origFi.ContactInfo;
						f.ActualCompanyName = origFi.ActualCompanyName;
						fis.Add(f);
					}
				}
			}
			StandAloneFiler saf = new StandAloneFiler();
			saf.InitWizard();
			StandAloneFilerWizardState sstate = (StandAloneFilerWizardState)saf.GetState();
			sstate.FromForm = false;
			sstate.FilingInfos = fis;
			sstate.RegistrationInfo = regInfo;
			try
			{
				saf.ShowDialog();
			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Error displaying SAF Wizard.", ex);
				throw new UserFriendlyException("An unexpected error occurred displaying the Submitter Wizard.", ex);
			}
		}

		/// <summary>
		/// Prepares a single filing from a forms stream. The tax type selects one SpecGroup through
		/// GetFormSpecGroup, and WriteXml copies the stream to out.xml, collecting reporting date
		/// and company name along the way. The stream is checked before InitWizard runs, so a null
		/// stream leaves the wizard untouched.
		/// </summary>
		public WizardPage InitFromForms(string taxtype, string subtype, DateTime repDate, Stream memsource, Syvetix.Registration.RegistrationInfo ri)
		{
			if (memsource == null)
			{
				throw new System.ArgumentNullException("The input stream cannot be null.  Please provide a valid stream containing an unencrypted FormsLite GSF file.");
			}
			InitWizard();
			standAloneWizardState.FromForm = true;
			standAloneWizardState.RegistrationInfo = ri;
			FilingInfo fi = new FilingInfo();
			fi.RegistrationInfo = ri;
			fi.RepDate = repDate;
			try
			{
				// A failure here is rethrown with the original as its inner exception, after the
				// state has already been marked FromForm and given the registration.
				fi.SpecGroup = new SpecGroup(peldaRel.GetFormSpecGroup("YOUR-SERVICE-KEY", taxtype));
			}
			catch (Exception x)
			{
				throw new System.Exception("Unable to retrieve data from Syvetix servers.  Try again and if the problem persists, please contact technical support.", x);
			}
			// The path WriteXml returns, OutputDirectory + "out.xml", becomes the filing's input
			// file.
			fi.InputXML = WriteXml(memsource, fi);
			standAloneWizardState.FilingInfos = new ArrayList();
			standAloneWizardState.FilingInfos.Add(fi);
			if (standAloneFactory != null)
			{

				return standAloneFactory.GetFirst();
			}
			return null;
		}

		/// <summary>
		/// Builds filings the same way as ReBuildFromXML, but fills this instance's state and
		/// returns without showing anything, so the caller decides when to display the form.
		/// </summary>
		public void InitForGeneric(string file, Syvetix.Registration.RegistrationInfo regInfo)
		{
			if (file == null || !File.Exists(file))
			{
				throw new UserFriendlyException("The file specified to does not exist.  Unable to rebuild data.");
			}
			Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS[] filteredSpecGroups = GetFilteredSpecGroups(file, null, regInfo.ParentCompanyID);
			FilingInfo origFi = new FilingInfo();
			FillFromXML(file, origFi);
			ArrayList fis = new ArrayList();
			if (filteredSpecGroups != null)
			{
				foreach (Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS sg in filteredSpecGroups)
				{
					if (sg != null)
					{
						FilingInfo f = new FilingInfo(sg);
						f.InputXML = file;
						f.RegistrationInfo = regInfo;
						f.RepDate = origFi.RepDate;
						f.ContactInfo = origFi.ContactInfo;
						f.ActualCompanyName = origFi.ActualCompanyName;
						fis.Add(f);
					}
				}
			}
			InitWizard();
			StandAloneFilerWizardState sstate = (StandAloneFilerWizardState)GetState();
			sstate.FromForm = false;
			sstate.FilingInfos = fis;
			sstate.RegistrationInfo = regInfo;
		}

		/// <summary>
		/// Used to grab the first page of the other grouping for transmission
		/// </summary>
		public WizardPage GetNextPageOfPortion(string curpageid)
		{
			// Returns null until an Init method has created the factory; otherwise the factory
			// supplies the page after curpageid.
			if (standAloneFactory == null)
			{
				return null;
			}
			WizardPage returnPage = standAloneFactory.GetNext(curpageid);
			return returnPage;
		}

		/// <summary>
		/// Copies the input XML node by node, as ASCII, into OutputDirectory + "out.xml", creating
		/// the directory if needed. While copying, the ReportingDate and CompanyName attributes of
		/// a FORMSET element (in any letter case) are stored on fi, and a date that fails to parse
		/// is ignored. xmlns attributes are dropped, and node types not listed in the switch, such
		/// as whitespace and the XML declaration, are not copied.
		/// </summary>
		private string WriteXml(Stream input, FilingInfo fi)
		{
			string sretVal = fi.OutputDirectory + "out.xml";
			if (!Directory.Exists(fi.OutputDirectory))
			{
				try
				{
					Directory.CreateDirectory(fi.OutputDirectory);
				}
				catch (UnauthorizedAccessException uex)
				{
					Logger.WriteToLog(uex, "No permissions to create the directory " + fi.OutputDirectory);
					throw new UserFriendlyException("The user currently logged in does not have the required permissions in order to create directories.  Please contact your IT Director to enable these permissions before continuing.");
				}
				catch (Exception ex)
				{
					Logger.WriteToLog(ex, "Could not create output directory " + fi.OutputDirectory);
					throw new UserFriendlyException("Unable to create the directory structure necessary to continue.");
				}
			}
			System.Xml.XmlTextReader xReader = new XmlTextReader(input);
			xReader.XmlResolver = null;
			System.Xml.XmlTextWriter tw = new XmlTextWriter(sretVal, System.Text.Encoding.ASCII);
			// The declaration is written by hand because the reader's own declaration node falls
			// into the default case and is skipped.
			tw.WriteRaw("<?xml version=\"1.0\" encoding=\"us-ascii\"?>");
			bool isForm = false;
			while (xReader.Read())
			{
				switch (xReader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						// isForm is recomputed for every element, so only the attributes of the
						// FORMSET element itself are checked, not those of its children.
						if (xReader.Name.ToUpper() == "FORMSET")
						{
							isForm = true;
						}
						else
						{
							isForm = false;
						}
						tw.WriteStartElement(xReader.Name);
						// IsEmptyElement has to be read before moving to the attributes, because
						// once the reader sits on an attribute node the property no longer
						// describes the element.
						bool isEmptyElement = xReader.IsEmptyElement;
						if (xReader.MoveToFirstAttribute())
						{
							do
							{
								if (xReader.Name == "xmlns")
								{
									// Inside a do-while, continue jumps to the while test, so only
									// the xmlns attribute is skipped and the loop moves on to the
									// next attribute.
									continue;
								}
								if (isForm)
								{
									if (xReader.Name.ToUpper() == "REPORTINGDATE")
									{
										try
										{
											fi.RepDate = DateTime.Parse(xReader.Value);
										}
										catch
										{
										}
									}
									else if (xReader.Name.ToUpper() == "COMPANYNAME")
									{
										fi.ActualCompanyName = xReader.Value;
									}
								}
								tw.WriteAttributeString(xReader.Name, xReader.Value);
							}
							while (xReader.MoveToNextAttribute());
						}
						// An element written like <a/> has no EndElement node, so it is closed
						// here; a non-empty element is closed when its EndElement node arrives.
						if (isEmptyElement)
						{
							tw.WriteEndElement();
							continue;
						}
						continue;
					case System.Xml.XmlNodeType.CDATA:
						tw.WriteCData(xReader.Value);
						continue;
					case System.Xml.XmlNodeType.Comment:
						tw.WriteComment(xReader.Value);
						continue;
					case System.Xml.XmlNodeType.EndElement:
						tw.WriteEndElement();
						continue;
					case System.Xml.XmlNodeType.EntityReference:
						tw.WriteEntityRef(xReader.Name);
						continue;
					case System.Xml.XmlNodeType.ProcessingInstruction:
						tw.WriteProcessingInstruction(xReader.Name, xReader.Value);
						continue;
					case System.Xml.XmlNodeType.Text:
						tw.WriteString(xReader.Value);
						continue;
					default:
						continue;
				}
			}
			tw.Close();
			xReader.Close();
			return sretVal;
		}

		/// <summary>
		/// Closes the form whichever button ended the wizard.
		/// </summary>
		private void wizardControl_OnWizardQuit(object sender, Syvetix.WizardControl.WizardButton lastbutton)
		{
			this.Close();
        }

		#endregion Methods

		#region Static Methods (8) 

		// Private Static Methods (8) 

		private static SpecGroupFilters GetSpecGroupFilters(string inputXML, SelectedReports userSelected)
		{
			// Builds filters as pairs of a tax type and a jurisdiction or subtype from element
			// names in the input XML, and returns null if the file does not exist. With
			// userSelected null, every case adds its filter except PERIODSUTAWAGES, which still
			// needs a positive Value. With a selection, most cases also need their flag, and the
			// wage elements need a Value above zero. CANADAT4 and CANADAT4A add filters only when
			// userSelected is null.
			if (!File.Exists(inputXML))
			{
				return null;
			}
			SpecGroupFilters fp = new SpecGroupFilters();
			System.Xml.XmlTextReader reader = new XmlTextReader(inputXML);
			reader.XmlResolver = null;
			// tempState carries context between elements: STATEW2 and SUTA set it from their State
			// attribute, and later wage elements use the last value seen. For example, StateW2
			// State="OH" followed by AnnualStateWages Value="100" adds W2/OH and
			// OtherDeduction/OH. 401k and local elements also overwrite tempState, so document
			// order matters.
			string tempState = null;
			while (reader.Read())
			{
				if (reader.NodeType != System.Xml.XmlNodeType.Element)
				{
					continue;
				}
				switch (reader.Name.ToUpper())
				{
					case "FEDERALWAGES":
						try
						{
							if (userSelected == null || (ValueGreaterZero(reader.GetAttribute("Value")) && userSelected.FederalW2))
							{
								fp.AddFilter("W2", "US");
							}
						}
						catch { }
						break;
					case "STATEW2":
						// When StateW2 is not selected, tempState keeps its earlier value, and the
						// state wage elements that follow skip themselves through their own
						// StateW2 check.
						if (userSelected != null && !userSelected.StateW2)
						{
							break;
						}
						tempState = (reader.GetAttribute("State"));
						break;
					case "CANADAT4":
						if (userSelected != null)
						{
							break;
						}
						fp.AddFilter("T4", "CAN");
						break;
					case "CANADAT4A":
						if (userSelected != null)
						{
							break;
						}
						fp.AddFilter("T4A", "CAN");
						break;
					case "PUERTORICOWAGES":
					case "PEURTORICOCOMMISIONS":
					case "PUERTORICOALLOWANCES":
					case "PUERTORICOTIPS":
						if (userSelected != null && !userSelected.FederalW2)
						{
							break;
						}
						fp.AddFilter("W2", "PR");
						break;
					case "ANNUALSTATEWAGES":
					case "QUARTERLYSTATEWAGES":
						if (userSelected != null && (!ValueGreaterZero(reader.GetAttribute("Value")) || !userSelected.StateW2))
						{
							break;
						}
						fp.AddFilter("W2", tempState);
						fp.AddFilter("OtherDeduction", tempState);
						break;
					case "COMPANY8027INFO":
						fp.AddFilter("8027", "US");
						break;
					case "SUTA":
						// Selecting either SUTA or MonthlySUTA records the state and adds both
						// Misc filters; the wage elements that follow decide between a SUTA and a
						// MonthlySUTA filter.
						if (userSelected != null && !(userSelected.SUTA || userSelected.MonthlySUTA))
						{
							break;
						}
						tempState = (reader.GetAttribute("State"));
						fp.AddFilter("SUTA", tempState);
						fp.AddFilter("Misc", "CER");
						fp.AddFilter("Misc", "ADP");
						break;
					case "PERIODSUTAWAGES":
						if (!ValueGreaterZero(reader.GetAttribute("Value")) || (userSelected != null && !userSelected.MonthlySUTA))
						{
							break;
						}
						fp.AddFilter("MonthlySUTA", tempState);
						break;
					case "QUARTERLYSUTAWAGES":
					case "ANNUALSUTAWAGES":
					case "QUARTERLYTAXABLEWAGES":
					case "ANNUALTAXABLEWAGES":
						if (userSelected != null && (!ValueGreaterZero(reader.GetAttribute("Value")) || !userSelected.SUTA))
						{
							break;
						}
						fp.AddFilter("SUTA", tempState);
						break;
					case "COMPANYCONTRIBUTION401KINFO":
					case "CONTRIBUTION401K":
						if (userSelected != null && !userSelected._401K)
						{
							break;
						}
						tempState = (reader.GetAttribute("Type"));
						fp.AddFilter("401k", tempState);
						break;
					case "LOCALW2":
						if (userSelected != null && !userSelected.LocalW2)
						{
							break;
						}
						tempState = (reader.GetAttribute("LocalCode"));
						fp.AddFilter("LocalW2", tempState);
						break;
					case "LOCALOTHER":
						if (userSelected != null && !userSelected.LocalOther)
						{
							break;
						}
						tempState = (reader.GetAttribute("LocalCode"));
						fp.AddFilter("LocalOther", tempState);
						break;
					case "COMPANYLOCALW2INFO":
						if (userSelected != null && !userSelected.LocalW2)
						{
							break;
						}
						tempState = (reader.GetAttribute("LocalCode"));
						fp.AddFilter("LocalW2", tempState);
						break;
					case "COMPANY941INFO":
						if (userSelected != null && !userSelected._941)
						{
							break;
						}
						fp.AddFilter("94x", "941");
						fp.AddFilter("94x", "US");
						break;
					case "COMPANY940INFO":
						if (userSelected != null && !userSelected._940)
						{
							break;
						}
						fp.AddFilter("94x", "940");
						fp.AddFilter("94x", "US");
						break;
					case "COMPANYNEWHIREINFO":
						if (userSelected != null && !userSelected.NewHire)
						{
							break;
						}
						fp.AddFilter("NewHire", "ALL");
						break;
					case "COMPANYSSNVINFO":
						if (userSelected != null && !userSelected.SSNV)
						{
							break;
						}
						fp.AddFilter("EVS", "ALL");
						break;
					case "FORM1099":
						if (userSelected != null && !userSelected._1099)
						{
							break;
						}
						fp.AddFilter("1099", reader.GetAttribute("Type"));
						break;
					case "COMPANYMULTIWORKSITEINFO":
					case "COMPANYWORKSITEINFO":
					case "WORKSITE":
						if (userSelected != null && !userSelected.MultipleWorksite)
						{
							break;
						}
						fp.AddFilter("MultipleWorksite", "BLS");
						break;
					case "CURRENTEMPLOYMENTSTATISTICS":
						fp.AddFilter("CES", "BLS");
						break;
					case "OTHERDEDUCTION":
						fp.AddFilter("OtherDeduction", reader.GetAttribute("OtherDeductionCode"));
						break;
					case "CONTRACT":
						fp.AddFilter("Contractors", reader.GetAttribute("State"));
						break;
					case "EMPLOYEES":
						fp.AddFilter("EEO", "US");
						break;
					case "EMPLOYEE":
						// Only the employee row whose EmployeeID is "PeriodicTotals" adds a
						// filter.
						if (reader.GetAttribute("EmployeeID") == "PeriodicTotals")
						{
							fp.AddFilter("Misc", "ADP");
						}
						break;
					default:
						break;
				}
			}

			reader.Close();

			return fp;
		}

		/// <summary>
		/// Reads only the first node of the decrypted edit file and, if that node has attributes,
		/// takes the contact fields, company name, reporting date and SpecId from it. specID stays
		/// -1 when the file is missing, the node has no attributes, or SpecId is absent or does not
		/// parse. A bad date is ignored. fi.ContactInfo must be non-null beforehand. A read error
		/// closes the reader, is logged and is rethrown.
		/// </summary>
		private static void FillFromEdit(string outputFile, FilingInfo fi, out int specID)
		{
			specID = -1;
			if (!File.Exists(outputFile))
			{
				return;
			}
			System.Xml.XmlTextReader r = null;
			try
			{
				r = new XmlTextReader(outputFile);
				r.XmlResolver = null;
				if (r.Read() && r.HasAttributes)
				{
					fi.ContactInfo.Email = r.GetAttribute("ContactEmail");
					fi.ContactInfo.Fax = r.GetAttribute("ContactFax");
					fi.ContactInfo.Name = r.GetAttribute("ContactName");
					fi.ContactInfo.Phone = r.GetAttribute("ContactPhone");
					fi.ActualCompanyName = r.GetAttribute("CompanyName");
					try
					{
						fi.RepDate = DateTime.Parse(r.GetAttribute("ReportingDate"));
					}
					catch { }
					try
					{
						specID = int.Parse(r.GetAttribute("SpecId"));
					}
					catch { }
				}
				r.Close();
			}
			catch (Exception ex)
			{
				try
				{
					if (r != null)
					{
						r.Close();
					}
				}
				catch { }
				Logger.WriteToLog("Error reading data from XML file.", ex);
				throw new System.Exception("Unable to read data from XML file.", ex);
			}
		}

		/// <summary>
		/// Collects contact details, company name and reporting date from the elements that follow
		/// the first Company element whose trimmed IsSubmitter attribute is "1". Reading stops at
		/// the next Company element that is not a submitter. For Company IsSubmitter="0", then
		/// Company IsSubmitter="1", then a Company with no attribute, the first is skipped, the
		/// elements after the second are read, and the third ends the loop. A date that fails to
		/// parse is skipped.
		/// </summary>
		private static void FillFromXML(string outputFile, FilingInfo fi)
		{
			if (!File.Exists(outputFile))
			{
				return;
			}
			try
			{
				System.Xml.XmlTextReader r = new XmlTextReader(outputFile);
				r.XmlResolver = null;
				bool foundTheRightEin = false;
				bool startReadingEin = false;
				while (r.Read())
				{
					if (r.NodeType == System.Xml.XmlNodeType.Element)
					{
						if (string.Compare(r.Name, "Company", true) == 0)
						{
							string theAttribute = r.GetAttribute("IsSubmitter");
							foundTheRightEin = theAttribute != null && theAttribute.Trim() == "1";
							if (!startReadingEin)
							{
								if (foundTheRightEin)
								{
									startReadingEin = true;
								}
							}
							if (startReadingEin && !foundTheRightEin)
							{
								break;
							}
						}
						if (foundTheRightEin)
						{
							switch (r.Name.ToUpper().Trim())
							{
								case "CONTACTNAME":
									fi.ContactInfo.Name = r.GetAttribute("Value");
									break;
								case "CONTACTPHONE":
									fi.ContactInfo.Phone = r.GetAttribute("Value");
									break;
								case "CONTACTFAX":
									fi.ContactInfo.Fax = r.GetAttribute("Value");
									break;
								case "CONTACTEMAIL":
									fi.ContactInfo.Email = r.GetAttribute("Value");
									break;
								case "COMPANYNAME":
									fi.ActualCompanyName = r.GetAttribute("Value");
									break;
								case "REPORTINGDATE":
									try
									{
										fi.RepDate = DateTime.Parse(r.GetAttribute("Value"));
									}
									catch
									{
									}
									break;
								default:
									break;
							}
						}
					}
				}
				r.Close();
			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Error reading data from XML file.", ex);
				throw new System.Exception("Unable to read data from XML file.", ex);
			}
		}

		/// <summary>
		/// Turns the input XML into SpecGroupWS objects in five steps: build the filters, fetch the
		/// company's authorized SpecInfos, keep those that match the filters, request their
		/// SpecGroups in batches, then drop PA local specs of the frequency the user did not pick.
		/// If the authorization call fails, the user sees a message and null is returned; a failed
		/// group call also shows a message.
		/// </summary>
		private static Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS[]
			GetFilteredSpecGroups(string inputXML, SelectedReports userSelected, int companyID)
		{
			SpecGroupFilters fp = GetSpecGroupFilters(inputXML, userSelected);
			// Get the authorized SpecInfos
			Syvetix.StandAloneFiler.com.syvetix.www2.SpecInfoWS[] sinfos = null;
			try
			{
				sinfos = peldaRel.GetAuthorizedSpecInfos("YOUR-SERVICE-KEY", companyID.ToString());
			}
			catch (Exception ex)
			{
				Logger.WriteToLog(ex, "Error getting authorized SpecInfos.");
				MessageBox.Show("An error occurred retrieving the list of your authorized specifications.  Back up and try again.  If the problem persists, contact " + GeneralProperties.GlobalThemeInfo.SupportName);
				return null;
			}
			ArrayList alsi = sinfos != null ? new ArrayList(sinfos) : new ArrayList();
			if (sinfos != null)
			{
				// Removing while walking forward needs i-- after each RemoveAt, so the item that
				// slides into position i is checked next.
				for (int i = 0; i < alsi.Count; i++)
				{
					Syvetix.StandAloneFiler.com.syvetix.www2.SpecInfoWS si = (Syvetix.StandAloneFiler.com.syvetix.www2.SpecInfoWS)alsi[i];
					// The rules apply in order. A spec whose SubType contains "FROM FORM" is
					// removed unless its TaxType is 94x. When a MONTHLYSUTA filter exists for a
					// SUTA spec's jurisdiction, only the Monthly subtype is kept. When only a SUTA
					// filter exists, the Monthly subtype is dropped. Any other spec with no
					// matching filter, and every 94x spec, is removed unless it is a NewHire or
					// EVS spec whose filter exists, or a 1099 or 94x spec whose TaxType and
					// SubType filter exists. For example, a 94x spec with SubType 941 survives
					// after COMPANY941INFO added 94x/941.
					if (si.SubType != null &&
						si.SubType.ToUpper().IndexOf("FROM FORM") != -1 &&
						si.TaxType != null && string.Compare(si.TaxType, "94x", true) != 0)
					{

						alsi.RemoveAt(i);
						i--;
					}
					else if (si.TaxType.ToUpper() == "SUTA" &&
						fp.Exists("MONTHLYSUTA", si.JurisdictionAbbr))
					{
						if (si.SubType.ToUpper() != "MONTHLY")
						{
							alsi.RemoveAt(i);
							i--;
						}
					}
					else if (si.TaxType.ToUpper() == "SUTA" &&
						fp.Exists("SUTA", si.JurisdictionAbbr) &&
						si.SubType.ToUpper() == "MONTHLY")
					{
						alsi.RemoveAt(i);
						i--;
					}
					else if (!fp.Exists(si.TaxType, si.JurisdictionAbbr) || string.Compare(si.TaxType, "94x", true) == 0)
					{
						if (!fp.Exists("NewHire") || string.Compare(si.TaxType, "NewHire", true) != 0)
						{
							if (!fp.Exists("EVS") || string.Compare(si.TaxType, "EVS", true) != 0)
							{
								if ((si.TaxType != "1099" && string.Compare(si.TaxType, "94x", true) != 0) || !fp.Exists(si.TaxType, si.SubType))
								{

									alsi.RemoveAt(i);
									i--;
								}
							}
						}
					}
				}
			}

			// Get the SpecGroups from the authorized SpecInfos
			Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS[] retVal = null;
			try
			{
				// Specs are requested in batches of at most 25. For 60 specs the loop runs for i =
				// 0, 1 and 2 with GetRange(0,25), GetRange(25,25) and GetRange(50,10): the count
				// is 25 while items remain past the batch, otherwise it is the remainder.
				int rangeSize = 25;
				ArrayList finalResults = new ArrayList();
				ArrayList rangeValues = new ArrayList();
				for (int i = 0; (i * rangeSize) < alsi.Count; i++)
				{
					rangeValues = alsi.GetRange(i * rangeSize, ((alsi.Count - (rangeSize * (i + 1))) > 0) ? rangeSize : (alsi.Count - (rangeSize * i)));
					retVal = peldaRel.GetSpecGroups("YOUR-SERVICE-KEY", (Syvetix.StandAloneFiler.com.syvetix.www2.SpecInfoWS[])rangeValues.ToArray(typeof(Syvetix.StandAloneFiler.com.syvetix.www2.SpecInfoWS)));
					if (retVal != null && retVal.Length > 0)
					{
						finalResults.AddRange(retVal);
					}
				}
				// When no authorized specs remain, the loop never runs, and an empty array rather
				// than null is returned.
				retVal = (Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS[])finalResults.ToArray(typeof(Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS));
			}
			catch (Exception ex)
			{
				Logger.WriteToLog(ex, "Error retrieving SpecGroups.");
				MessageBox.Show("An error occurred retrieving groupings from Syvetix" + (char)39 + "s servers.  Back up and try again.  If the problem persists, contact " + GeneralProperties.GlobalThemeInfo.SupportName);
			}
			if (retVal == null)
			{
				return null;
			}
			List<Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS> finalList = new List<Syvetix.StandAloneFiler.com.syvetix.www2.SpecGroupWS>();
			// The list is walked from the end, so the result is in reverse order of the collected
			// groups.
			for (int i = retVal.Length - 1; i >= 0; i--)
			{
				// Only abbreviations longer than five characters can carry the six-character
				// "US-PA-" prefix, and the length check also keeps Substring(0, 6) in range.
				if (userSelected != null && retVal[i].JurisdictionAbbr.Length > 5)
				{
					//Skip the PA local specs of the frequency the user did not pick.
                    //Monthly selected, so the quarterly spec is not wanted
                    if (userSelected.MonthlyAct32 && retVal[i].JurisdictionAbbr.Substring(0, 6) == "US-PA-" &&
                        retVal[i].TaxType == "LocalW2" && retVal[i].SubType == "Quarterly")
                    {
                        continue;
                    }
                    //Quarterly selected, so the monthly spec is not wanted
                    if (userSelected.QuarterlyAct32 && retVal[i].JurisdictionAbbr.Substring(0, 6) == "US-PA-" &&
                        retVal[i].TaxType == "LocalW2" && retVal[i].SubType == "Monthly")
                    {
                        continue;
                    }
                }
				// Every other group is kept, and when userSelected is null, all groups are kept.
				finalList.Add(retVal[i]);
			}
			return finalList.ToArray();
		}

		/// <summary>
		/// Null, unparsable and non-positive values all give false. For example, "12.50" gives true
		/// while "0" and "abc" give false; parsing uses the current culture.
		/// </summary>
		private static bool ValueGreaterZero(string sval)
		{
			if (sval == null)
			{
				return false;
			}
			try
			{
				if (decimal.Parse(sval) > 0)
				{
					return true;
				}
			}
			catch { }
			return false;
		}

		#endregion Static Methods 
	}
}
