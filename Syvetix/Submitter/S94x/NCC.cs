/*
 * Shows a wizard page that collects a four-character Name Control Code for each company in a
 * 940/941 filing and writes those codes into the filing. When the page is set up, it builds one
 * row per company: a label and an upper-case text box. The companies come either from the
 * BusinessName1 elements of the filing's output XML file or, for a 941/940 whose output path has
 * no file name, from the 94x web service. Empty boxes are then pre-filled from codes saved in a
 * local XML data file, keyed by registration ID and company. When the page is left, the codes are
 * checked and either spliced into the XML text or sent back to the web service. On success, they
 * are saved locally. Each text box's Tag is the company key: a name string on the file route, or
 * an UpdatedBusinessNameControlCode record on the web service route.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Syvetix.GSUtils;
using XMLIntegration.Form94xServiceSpace;
using Syvetix.WizardControl;

namespace Syvetix.Submitter.S94x
{
  public class NCC : WizardPage
  {
    /// <summary>
    /// Service key passed as the first argument of every Form94xWebService call in this class.
    /// </summary>
    private const string EFP94xWebKey = "YOUR_94X_WEB_SERVICE_KEY";
    private System.Windows.Forms.Label lbDesc;
    private System.Windows.Forms.Label lbError;
    private System.Windows.Forms.LinkLabel linkNCC;
    private System.Windows.Forms.Panel panMultiCompanyNCC;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Filled by MultiSetupFromSnapShot from the web service and sent back whole by
    /// InjectNCCsIntoSnapShot. It is reset to an empty array when loading fails.
    /// </summary>
    private UpdatedBusinessNameControlCode[] BNCsForUpdate;
    private Hashtable StoredNCCs = new Hashtable();

    // It is a dictionary whose key is the normal EFile Username, and whose value
    // is another dictionary.  That dictionary's key is the company ID (it will match the text of the text boxes tag), and
    // it's value is the NCC.  When we save NCCs, we only save this one.
    private Dictionary<string, Dictionary<string, string>> NCCs = new Dictionary<string, Dictionary<string, string>>();
    private const string oldnccs = @"\nccs.dat";
    /// <summary>
    /// Appended directly to GeneralProperties.GSCDataDirectory, so the leading backslash supplies
    /// the path separator. GetNCCs reads this file and StoreNCCs rewrites it.
    /// </summary>
    private const string newNCCsFileName = @"\nccs2.dat";
    /// <summary>
    /// Set in WizSetupPage. Every other method reads filing and registration details from it, so
    /// setup must run before the leave handler.
    /// </summary>
    private Submitter94xWizardState ws;
    private System.Windows.Forms.LinkLabel ll_IRS_Info;

    public override string WizGetHelp()
    {
      return "BusinessNameControl";
    }

    public NCC()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(NCC));
      this.lbDesc = new System.Windows.Forms.Label();
      this.lbError = new System.Windows.Forms.Label();
      this.linkNCC = new System.Windows.Forms.LinkLabel();
      this.panMultiCompanyNCC = new System.Windows.Forms.Panel();
      this.ll_IRS_Info = new System.Windows.Forms.LinkLabel();
      this.SuspendLayout();
      // 
      // lbDesc
      // 
      this.lbDesc.Location = new System.Drawing.Point(8, 16);
      this.lbDesc.Name = "lbDesc";
      this.lbDesc.Size = new System.Drawing.Size(472, 72);
      this.lbDesc.TabIndex = 11;
      this.lbDesc.Text = resources.GetString("lbDesc.Text");
      // 
      // lbError
      // 
      this.lbError.ForeColor = System.Drawing.Color.Red;
      this.lbError.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
      this.lbError.Location = new System.Drawing.Point(16, 192);
      this.lbError.Name = "lbError";
      this.lbError.Size = new System.Drawing.Size(472, 56);
      this.lbError.TabIndex = 12;
      // 
      // linkNCC
      // 
      this.linkNCC.Location = new System.Drawing.Point(329, 53);
      this.linkNCC.Name = "linkNCC";
      this.linkNCC.Size = new System.Drawing.Size(52, 23);
      this.linkNCC.TabIndex = 16;
      this.linkNCC.TabStop = true;
      this.linkNCC.Text = "click here";
      this.linkNCC.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkNCC_LinkClicked);
      // 
      // panMultiCompanyNCC
      // 
      this.panMultiCompanyNCC.AutoScroll = true;
      this.panMultiCompanyNCC.Location = new System.Drawing.Point(8, 101);
      this.panMultiCompanyNCC.Name = "panMultiCompanyNCC";
      this.panMultiCompanyNCC.Size = new System.Drawing.Size(480, 98);
      this.panMultiCompanyNCC.TabIndex = 17;
      this.panMultiCompanyNCC.Visible = false;
      // 
      // ll_IRS_Info
      // 
      this.ll_IRS_Info.AutoSize = true;
      this.ll_IRS_Info.Location = new System.Drawing.Point(8, 205);
      this.ll_IRS_Info.Name = "ll_IRS_Info";
      this.ll_IRS_Info.Size = new System.Drawing.Size(254, 13);
      this.ll_IRS_Info.TabIndex = 18;
      this.ll_IRS_Info.TabStop = true;
      this.ll_IRS_Info.Text = "Click here for Important Tax Information from the IRS";
      this.ll_IRS_Info.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ll_IRS_Info_LinkClicked);
      // 
      // NCC
      // 
      this.Controls.Add(this.ll_IRS_Info);
      this.Controls.Add(this.panMultiCompanyNCC);
      this.Controls.Add(this.linkNCC);
      this.Controls.Add(this.lbError);
      this.Controls.Add(this.lbDesc);
      this.Name = "NCC";
      this.Size = new System.Drawing.Size(500, 375);
      this.StateName = "Submitter94xWizardState";
      this.WizDescription = "Is the contact information below correct?";
      this.WizTitle = "Verify Contact Information";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// Rebuilds the rows each time the page is shown. Clearing the panel first keeps re-entry from
    /// duplicating rows. Next is enabled up front so a setup failure can disable it again.
    /// </summary>
    public override void WizSetupPage(NavigationDirection nd)
    {
      ws = (Submitter94xWizardState)State;
      lbError.Text = "";
      panMultiCompanyNCC.Visible = false;
      WizButtonsEnableNext();

      panMultiCompanyNCC.Controls.Clear();
      // The returned bool only says whether more than one company was found, and it is ignored
      // here. GetNCCs must follow this call because it fills boxes that exist only after the rows
      // are built.
      MultiCompanySetup();//also populates BNCsForUpdate
      GetNCCs();
      panMultiCompanyNCC.Visible = true;

      ll_IRS_Info.Visible = true; // Should always be visible, as the wizard includes Companies not set up for BNCs
    }

    /// <summary>
    /// Chooses where the company list comes from. For example, subtype "941" with OutputFileName
    /// ending in a backslash gives an empty file name, so the web service route is taken. Any other
    /// subtype, or a path that names a file, reads the XML file instead.
    /// </summary>
    private bool MultiCompanySetup()
    {
      //This value signifies that we are filing this 941 through GreenService and our 941.xml file may
      //possibly not exist.
      if ((ws.FilingInfo.SubType == "941" || ws.FilingInfo.SubType == "940"))
      {
        if (Path.GetFileName(ws.FilingInfo.OutputFileName) == String.Empty)
        {
          return MultiSetupFromSnapShot();
        }
      }

      return MultiSetupFromEFile();
    }

    /// <summary>
    /// Reads the whole output file and makes a row for each BusinessName1 match. The lazy .*? makes
    /// each match stop at the nearest closing tag. A read or parse exception is only logged, and
    /// false is returned, with any rows already added left in place.
    /// </summary>
    private bool MultiSetupFromEFile()
    {
      Hashtable companyList = new Hashtable();

      try
      {
        //Read in the data from the 941.xml
        string EFileSeriesOutput = null;
        using (StreamReader sr = new StreamReader(ws.FilingInfo.OutputFileName))
        {
          EFileSeriesOutput = sr.ReadToEnd();
        }

        //Iterate through the 941.xml and pull out all of the companies.
        string pattern = "<BusinessName1>(?<Name>.*?)</BusinessName1>";
        MatchCollection companyMatchCollection = Regex.Matches(EFileSeriesOutput, pattern);

        //Set up the UI for multi-company NCCs.
        foreach (Match m in companyMatchCollection)
        {
          Panel multiPanel = new Panel();
          // With Dock Top, the last panel added is laid out topmost. Companies read from the file
          // therefore appear bottom-up in file order.
          multiPanel.Dock = DockStyle.Top;
          multiPanel.Height = 30;

          Label multiLabel = new Label();
          multiLabel.Width = 220;
          multiLabel.Text = m.Groups["Name"].Value;
          multiLabel.TextAlign = ContentAlignment.MiddleLeft;
          multiLabel.Dock = DockStyle.Left;

          TextBox multiPanelTextBox = new TextBox();
          // The company name serves both as the key for saved codes and as the text anchor that
          // InjectNCCsIntoEFile searches for.
          multiPanelTextBox.Tag = multiLabel.Text;
          multiPanelTextBox.Width = 80;
          multiPanelTextBox.CharacterCasing = CharacterCasing.Upper;
          multiPanelTextBox.MaxLength = 4;
          multiPanelTextBox.Dock = DockStyle.Left;

          // The text box is added before the label. Because docking is applied from the last-added
          // control first, the label sits at the left with the box to its right.
          multiPanel.Controls.Add(multiPanelTextBox);
          multiPanel.Controls.Add(multiLabel);

          // The injection step finds each company by its name text, so two companies with the same
          // name could not get separate codes. On a duplicate, Next is disabled and setup stops,
          // keeping only the rows added so far.
          if (companyList.Contains(multiLabel.Text))
          {
            lbError.Text = "You may not have more than one company named '" + multiLabel.Text + "'.  Please correct this problem before continuing.";
            WizButtonsDisableNext();
            return false;
          }
          else
          {
            companyList.Add(multiLabel.Text, null);
            panMultiCompanyNCC.Controls.Add(multiPanel);
          }
        }
        // True only when two or more companies were found.
        return (companyMatchCollection.Count > 1);
      }
      catch (Exception e)
      {
        Logger.WriteToLog(e, "Error getting companies for NCC stuff with multi-company.");
      }
      return false;
    }

    private bool MultiSetupFromSnapShot()
    {
      int parentCompanyId = ws.RegistrationInfo.ParentCompanyID;
      string depId = ws.RegistrationInfo.TheirID;
      DateTime endDate = ws.FilingInfo.RepDate;

      // 941\3rd Quarter
      int quarter = 12;
      // 940\Annual
      if (ws.FilingInfo.SubType == "940")
      {
        quarter = 5;
      }

      try
      {
        XMLIntegration.Form94xServiceSpace.Form94xWebService eFilerWebService = new XMLIntegration.Form94xServiceSpace.Form94xWebService();
        // The snapshot ID is looked up first because the list of codes to update is fetched for
        // that snapshot.
        int exsitingSnapShotID = eFilerWebService.GetExistingFilingSnapshotID(EFP94xWebKey, parentCompanyId, depId, quarter, endDate);
        BNCsForUpdate = eFilerWebService.GetBusinessNameControlCodesToUpdate(EFP94xWebKey, exsitingSnapShotID, parentCompanyId, depId, quarter, endDate);

        SuspendLayout();

        // Iterates backward so that, with Dock Top placing the last-added panel on top,
        // BNCsForUpdate[0] ends up as the top row.
        for (int i = BNCsForUpdate.Length - 1; i > -1; i--)
        {
          UpdatedBusinessNameControlCode bnc = BNCsForUpdate[i];

          Panel multiPanel = new Panel();
          multiPanel.Dock = DockStyle.Top;
          multiPanel.Height = 30;
          // For the record at index 0, the panel gets TabIndex 30 and its text box 40.
          multiPanel.TabIndex = i + 30;

          Label multiLabel = new Label();
          multiLabel.Width = 220;
          multiLabel.Text = bnc.CompanyName;
          multiLabel.TextAlign = ContentAlignment.MiddleLeft;
          multiLabel.Dock = DockStyle.Left;

          TextBox multiPanelTextBox = new TextBox();
          // The whole record is stored so that its CompanyID can key saved codes and the
          // write-back, and its CompanyName can appear in error messages.
          multiPanelTextBox.Tag = bnc;
          multiPanelTextBox.Width = 80;
          multiPanelTextBox.CharacterCasing = CharacterCasing.Upper;
          multiPanelTextBox.MaxLength = 4;
          multiPanelTextBox.Dock = DockStyle.Left;
          multiPanelTextBox.TabIndex = i + 40;
          multiPanelTextBox.TabStop = true;

          multiPanel.Controls.Add(multiPanelTextBox);
          multiPanel.Controls.Add(multiLabel);

          panMultiCompanyNCC.Controls.Add(multiPanel);
        }
        ResumeLayout();
        return (BNCsForUpdate.Length > 1);
      }
      catch (Exception e)
      {
        Logger.WriteToLog(e, "Error getting companies for NCC stuff with multi-company.");
        // An empty array keeps the injection loop over BNCsForUpdate from meeting a null.
        // Disabling Next keeps the user on the page.
        BNCsForUpdate = new UpdatedBusinessNameControlCode[0];
        lbError.Text = "The companies for your Name Control Codes could not be loaded.  Please try again later.";
        WizButtonsDisableNext();
      }
      return false;
    }

    /// <summary>
    /// Takes NCCs from the user and writes them into the filing.
    /// </summary>
    private bool InjectNCCs()
    {
      //This value signifies that we are filing this 941 through GreenService and our 941.xml file may
      //possibly not exist.
      if ((ws.FilingInfo.SubType == "941" || ws.FilingInfo.SubType == "940"))
      {
        // This is the same test as in MultiCompanySetup, so codes are injected by the same route
        // the rows were built from.
        if (Path.GetFileName(ws.FilingInfo.OutputFileName) == String.Empty)
        {
          return InjectNCCsIntoSnapShot();
        }
      }
      return InjectNCCsIntoEFile();
    }

    /// <summary>
    /// Works on the file as plain text rather than parsed XML, then writes the text back to the
    /// same path. It returns true only when every box passed the checks. Any exception is logged
    /// and rethrown as a UserFriendlyException.
    /// </summary>
    private bool InjectNCCsIntoEFile()
    {
      try
      {
        string sEFileSeriesOutput = null;
        using (StreamReader sr = new StreamReader(ws.FilingInfo.OutputFileName))
        {
          sEFileSeriesOutput = sr.ReadToEnd();
        }

        // Strips every existing BusinessNameControl element so that leaving the page repeatedly
        // does not stack codes. For example,
        // "</BusinessName1><BusinessNameControl>ABCD</BusinessNameControl>" becomes
        // "</BusinessName1>". The loop ends once no opening tag remains.
        while (true)
        {
          int index1 = sEFileSeriesOutput.IndexOf("<BusinessNameControl");
          if (index1 == -1) break;
          int index2 = sEFileSeriesOutput.IndexOf("/BusinessNameControl>") + "/BusinessNameControl>".Length;

          sEFileSeriesOutput = sEFileSeriesOutput.Remove(index1, index2 - index1);
        }

        // Iterate over panels for multicompany EFile
        int errors = 0;
        foreach (Panel multiPanel in panMultiCompanyNCC.Controls)
        {
          foreach (Control panelChild in multiPanel.Controls)
          {
            // Only handle TextBox, which holds a BNC
            TextBox multiPanelTextBox = panelChild as TextBox;
            if (multiPanelTextBox != null)
            {
              // Empty codes and codes containing a space are counted as errors. lbError shows only
              // the message for the last failing box.
              if (multiPanelTextBox.Text == null || multiPanelTextBox.Text.Length == 0)
              {
                lbError.Text = "Please enter your Name Control Code " + ((multiPanelTextBox.Tag != null) ? " for " + multiPanelTextBox.Tag.ToString() : "") + " before continuing.";
                errors++;
              }
              else if (multiPanelTextBox.Text.IndexOf(" ") != -1)
              {
                lbError.Text = "Your Name Control Code " + ((multiPanelTextBox.Tag != null) ? " for " + multiPanelTextBox.Tag.ToString() : "") + " must not contain any spaces.";
                errors++;
              }
              else
              {
                string oldString = "</BusinessName1>";
                string replaceString = "</BusinessName1><BusinessNameControl>" + multiPanelTextBox.Text + "</BusinessNameControl>";
                if (multiPanelTextBox.Tag != null)
                {
                  // Prefixing ">" ties the match to one company's name. For example, Tag "Acme"
                  // with code "WXYZ" turns ">Acme</BusinessName1>" into
                  // ">Acme</BusinessName1><BusinessNameControl>WXYZ</BusinessNameControl>".
                  // Replace changes every occurrence of that text.
                  oldString = ">" + multiPanelTextBox.Tag.ToString() + oldString;
                  replaceString = ">" + multiPanelTextBox.Tag.ToString() + replaceString;
                }
                sEFileSeriesOutput = sEFileSeriesOutput.Replace(oldString, replaceString);
              }
            }
          }
        }

        using (StreamWriter writer = new StreamWriter(ws.FilingInfo.OutputFileName))
        {
          writer.Write(sEFileSeriesOutput);
        }

        return (errors == 0);
      }
      catch (Exception e)
      {
        Logger.WriteToLog(e, "Error adding NCC to 941.xml for submission.");
        throw new UserFriendlyException("Your 941 could not be submitted because the " + GeneralProperties.GlobalThemeInfo.ProductName + " encountered a problem while finalizing your submission.");
      }
    }

    /// <summary>
    /// Validates each box, writes its code onto the record with the same CompanyID, and then sends
    /// the full BNCsForUpdate array to the service in a single update call. Failures inside the try
    /// are logged and rethrown as a UserFriendlyException.
    /// </summary>
    private bool InjectNCCsIntoSnapShot()
    {
      int parentCompanyId = ws.RegistrationInfo.ParentCompanyID;
      string depId = ws.RegistrationInfo.TheirID;
      DateTime endDate = ws.FilingInfo.RepDate;

      // 941\3rd Quarter
      int quarter = 12;
      // 940\Annual
      if (ws.FilingInfo.SubType == "940")
      {
        quarter = 5;
      }

      Dictionary<string,UpdatedBusinessNameControlCode> BNCs = new Dictionary<string,UpdatedBusinessNameControlCode>();
      foreach (UpdatedBusinessNameControlCode bnc in BNCsForUpdate)
      {
        // Dictionary.Add throws on a repeated CompanyID. This loop sits outside the try, so such
        // an exception is not converted into the user-friendly message.
        BNCs.Add(bnc.CompanyID, bnc);
      }

      try
      {
        XMLIntegration.Form94xServiceSpace.Form94xWebService eFilerWebService = new XMLIntegration.Form94xServiceSpace.Form94xWebService();
        // The snapshot ID is fetched again rather than kept from setup, using the same parent
        // company, ID, quarter and end date.
        int snapShotId = eFilerWebService.GetExistingFilingSnapshotID(EFP94xWebKey, parentCompanyId, depId, quarter, endDate);

        int errors = 0;
        // Iterate over panels for multicompany snapshot
        foreach (Panel multiPanel in panMultiCompanyNCC.Controls)
        {
          foreach (Control panelChild in multiPanel.Controls)
          {
            // Only handle TextBox, which holds a BNC
            TextBox multiPanelTextBox = panelChild as TextBox;
            if (multiPanelTextBox != null)
            {
              if (multiPanelTextBox.Text == null || multiPanelTextBox.Text.Length == 0)
              {
                lbError.Text = "Please enter your Name Control Code " + ((multiPanelTextBox.Tag != null) ? " for " + ((UpdatedBusinessNameControlCode)multiPanelTextBox.Tag).CompanyName : "") + " before continuing.";
                errors++;
              }
              else if (multiPanelTextBox.Text.IndexOf(" ") != -1)
              {
                lbError.Text = "Your Name Control Code " + ((multiPanelTextBox.Tag != null) ? " for " + ((UpdatedBusinessNameControlCode)multiPanelTextBox.Tag).CompanyName : "") + " must not contain any spaces.";
                errors++;
              }
              else
              {
                // The Tag's CompanyID selects the record, so the code lands on the BNCsForUpdate
                // entry for that company.
                BNCs[((UpdatedBusinessNameControlCode)multiPanelTextBox.Tag).CompanyID].BusinessNameControlCode = multiPanelTextBox.Text;
              }
            }
          }
        }

        eFilerWebService.UpdateBusinessNameControlCodes(EFP94xWebKey, snapShotId, parentCompanyId, depId, quarter, endDate, BNCsForUpdate);

        return (errors == 0);
      }
      catch (Exception e)
      {
        Logger.WriteToLog(e, "Error adding NCC to 941.xml for submission.");
        throw new UserFriendlyException("Your 941 could not be submitted because the " + GeneralProperties.GlobalThemeInfo.ProductName + " encountered a problem while finalizing your submission.");
      }
    }

    /// <summary>
    /// Codes are saved locally only when injection reports no errors. The bool is returned to the
    /// wizard framework.
    /// </summary>
    public override bool WizLeavingPage(NavigationDirection nd)
    {
      lbError.Text = String.Empty;
      bool toReturn = InjectNCCs();
      if (toReturn)
        StoreNCCs();
      return toReturn;
    }

    /// <summary>
    /// Launches a browser process on a documentation PDF. A launch failure is only logged.
    /// </summary>
    private void linkNCC_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        System.Diagnostics.Process.Start("iexplore.exe", "http://www.taxfilingvendor.example/pub/downloads/documentation/NameControlCode.pdf");
      }
      catch (Exception ex)
      {
        Logger.WriteToLog(ex, "Error launching NCC pdf.");
      }
    }

    /// <summary>
    /// Loads saved codes from an XML file laid out as a root holding User elements (ID attribute),
    /// each holding NCC elements (Company and Code attributes). NCCs is replaced only after the
    /// whole file parses. A missing ID or Company attribute gives a null key, which the dictionary
    /// rejects, so the load falls into the catch and the in-memory codes stay as they were.
    /// </summary>
    private void GetNCCs()
    {
      try
      {
        if (File.Exists(GeneralProperties.GSCDataDirectory+newNCCsFileName))
        {
          using (FileStream fs = new FileStream(GeneralProperties.GSCDataDirectory + newNCCsFileName, FileMode.Open))
          {
            Dictionary<string, Dictionary<string, string>> loaded = new Dictionary<string, Dictionary<string, string>>();
            XDocument doc = XDocument.Load(fs);
            foreach (XElement user in doc.Root.Elements("User"))
            {
              Dictionary<string, string> codes = new Dictionary<string, string>();
              foreach (XElement code in user.Elements("NCC"))
              {
                // The indexer lets a later duplicate Company entry overwrite an earlier one
                // instead of throwing.
                codes[(string)code.Attribute("Company")] = (string)code.Attribute("Code");
              }
              loaded[(string)user.Attribute("ID")] = codes;
            }
            NCCs = loaded;
          }
        }
      }
      catch (Exception e)
      {
        Logger.WriteToLog(e, "Error serializing the BNCs");
      }

      foreach (Panel panel in panMultiCompanyNCC.Controls)
      {
        foreach (Control c in panel.Controls)
        {
          TextBox t = c as TextBox;
          // Only empty boxes with a Tag are filled, so codes the user already typed are never
          // overwritten.
          if (t != null && t.Text == "" && t.Tag != null)
          {
            string key = String.Empty;
            if (t.Tag is UpdatedBusinessNameControlCode)
            {
              key = ((UpdatedBusinessNameControlCode)t.Tag).CompanyID;
            }
            else
            {
              key = t.Tag.ToString();
            }

            // The current registration ID's own saved code wins. Otherwise the first other user
            // holding a code for the same company key, in dictionary enumeration order, supplies
            // it.
            if (NCCs.ContainsKey(ws.RegistrationInfo.TheirID) && NCCs[ws.RegistrationInfo.TheirID].ContainsKey(key))
            {
              t.Text = NCCs[ws.RegistrationInfo.TheirID][key];
            }
            else
            {
              foreach (string entry in NCCs.Keys)
              {
                if (entry != ws.RegistrationInfo.TheirID) // We really don't care about who this matched last time, because we have no NCC for this user matching by depID
                {
                  if (NCCs[entry].ContainsKey(key)) // Got em
                  {
                    t.Text = NCCs[entry][key];
                    break;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Merges the current text of every tagged box into NCCs under the current registration ID,
    /// overwriting older codes for the same company. Entries for other users are kept. The whole
    /// file is then rewritten.
    /// </summary>
    private void StoreNCCs()
    {
      foreach (Panel panel in panMultiCompanyNCC.Controls)
      {
        foreach (Control c in panel.Controls)
        {
          TextBox t = c as TextBox;
          if (t != null && t.Tag != null)
          {
            // Make sure the current EFile is in File
            if (!NCCs.ContainsKey(ws.RegistrationInfo.TheirID))
            {
              NCCs.Add(ws.RegistrationInfo.TheirID , new Dictionary<string,string>());
            }

            string key = String.Empty;
            if (t.Tag is UpdatedBusinessNameControlCode)
            {
              key = ((UpdatedBusinessNameControlCode)t.Tag).CompanyID;
            }
            else
            {
              key = t.Tag.ToString();
            }

            // See if an NCC is already stored for the companyID      
            if (!NCCs[ws.RegistrationInfo.TheirID].ContainsKey(key))
            {
              // Nope.  Add it.
              NCCs[ws.RegistrationInfo.TheirID].Add(key, t.Text);
            }
            else
            {
              // Yup, replace it with the latest and greatest.
              NCCs[ws.RegistrationInfo.TheirID][key] = t.Text;
            }
          }
        }
      }

      try
      {
        XElement root = new XElement("NCCs");
        foreach (KeyValuePair<string, Dictionary<string, string>> user in NCCs)
        {
          XElement userElement = new XElement("User", new XAttribute("ID", user.Key));
          foreach (KeyValuePair<string, string> code in user.Value)
          {
            // A null code is written as an empty Code attribute so that the element still
            // serializes.
            userElement.Add(new XElement("NCC", new XAttribute("Company", code.Key), new XAttribute("Code", code.Value ?? "")));
          }
          root.Add(userElement);
        }
        // FileMode.Create truncates any existing file, so the saved file holds exactly the
        // in-memory NCCs. A write failure is only logged.
        using (FileStream fs = new FileStream(GeneralProperties.GSCDataDirectory + newNCCsFileName, FileMode.Create))
        {
          new XDocument(root).Save(fs);
        }
      }
      catch (Exception e)
      {
        Logger.WriteToLog(e, "Error serializing the BCC");
      }
    }

    /// <summary>
    /// Opens a web popup titled "IRS Information".
    /// </summary>
    private void ll_IRS_Info_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      WebUtils.ShowWebPopup("http://www.taxfilingvendor.example/IRS_Compliance/IRSComplianceMessage.htm", "IRS Information");
    }
  }
}
