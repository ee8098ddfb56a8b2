/*
 * Shows the service's status for the filing in the wizard state as the wizard's last page.
 * WizSetupPage asks the status service for parallel name and value arrays for the filing's EFileID
 * and pairs them into a lookup table. It then fills the labels on a panel that starts hidden and
 * is shown only after the service reports success. If the lookup returns false or anything throws,
 * the user sees a message pointing to confirmation emails or support instead.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syvetix.GSUtils;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.WizardControl;

namespace Syvetix.Submitter.S94x
{
  /// <summary>
  /// Final page that shows the service's status fields for FilingInfo.EFileID.
  /// </summary>
  public class Status : WizardPage
  {
    private System.Windows.Forms.Label labWhat;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label labStatus;
    private System.Windows.Forms.Label labAckID;
    private System.Windows.Forms.Label labEFileID;
    private System.Windows.Forms.Label labAcknowledged;
    private System.Windows.Forms.Label labSubmitted;
    private System.Windows.Forms.RichTextBox richErrors;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.ComponentModel.Container components;

    public override String WizGetHelp()
    {
      return "94xStatus";
    }

    public Status()
    {
      InitializeComponent();
    }

    public override void WizSetupPage(NavigationDirection nd)
    {
      base.WizSetupPage(nd);

      try
      {
        // This runs before the service call, so Finish is offered however the lookup ends.
        DisplayButtons = WizardButtonSets.StandardButtonsWithFinish;

        // If State is some other type, this cast throws and the catch shows the fallback message.
        Submitter94xWizardState state = (Submitter94xWizardState)base.State;
        PeldaRel service = new Syvetix.StandAloneFiler.com.syvetix.www2.PeldaRel();

        string[] fieldNames;
        string[] fieldValues;

        // On false the panel stays hidden and only the fallback text shows.
        if (service.GetGenericEFileStatus(state.FilingInfo.EFileID, out fieldNames, out fieldValues))
        {
          // The panel is made visible before any field is read, so a later throw leaves it showing
          // only the labels filled so far.
          panel1.Visible = true;

          // A Hashtable returns null for a missing name, so a missing field fails only when its
          // value is used, not when it is looked up.
          Hashtable results = new Hashtable();
          // Names and values are paired by index, so fieldValues must be at least as long as
          // fieldNames. A repeated name keeps its last value.
          for (int i = 0; i < fieldNames.Length; i++)
          {
            results[fieldNames[i]] = fieldValues[i];
          }

          // A missing CompanyName or TransmittedTime throws here. The catch then shows the
          // fallback text.
          this.labWhat.Text = "Status for " + state.FilingInfo.SubType + " submission for '" + results["CompanyName"].ToString() + "' made at " + results["TransmittedTime"].ToString() + " EST.";
          this.labStatus.Text = (string)results["Status"];
          this.labEFileID.Text = (string)results["EFileID"];

          this.labSubmitted.Text = (string)results["TransmittedTime"];
          this.labSubmitted.Text += " EST";

          // If AcknowledgedTime is missing, the cast yields null and the Length check below
          // throws. The catch then replaces labWhat while the panel stays visible.
          this.labAcknowledged.Text = (string)results["AcknowledgedTime"];
          // An empty AcknowledgedTime means no acknowledgement yet, so a pending note is shown in
          // place of a time.
          if (this.labAcknowledged.Text.Length > 0)
            this.labAcknowledged.Text += " EST";
          else this.labAcknowledged.Text = "Pending Acknowledgement";

          this.labAckID.Text = (string)results["GTXKey"];
          this.labStatus.Text = (string)results["Status"];
          // Drops the leading word, so "Acknowledged Accepted" shows as "Accepted".
          this.labStatus.Text = this.labStatus.Text.Replace("Acknowledged ", "");

          string errors = (string)results["ErrorString"];
          this.richErrors.Text = errors;

          // The error box appears, and the status turns red, only when ErrorString is non-empty.
          this.richErrors.Visible = this.richErrors.Text.Length > 0;
          this.labStatus.ForeColor = (this.richErrors.Text.Length > 0 ? Color.Red : Color.Black);
        }
        else
          this.labWhat.Text = "Please refer to your confirmation emails or contact " + GeneralProperties.GlobalThemeInfo.SupportName + " for status on your filing.";
      }
      catch (Exception ex)
      {
        Logger.WriteToLog(ex, "Error getting 94x status.");
        // This is the same text as the false branch, so a thrown error and a refused lookup look
        // the same to the user.
        this.labWhat.Text = "Please refer to your confirmation emails or contact " + GeneralProperties.GlobalThemeInfo.SupportName + " for status on your filing.";
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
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
      this.labWhat = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.labStatus = new System.Windows.Forms.Label();
      this.labAckID = new System.Windows.Forms.Label();
      this.labEFileID = new System.Windows.Forms.Label();
      this.labAcknowledged = new System.Windows.Forms.Label();
      this.labSubmitted = new System.Windows.Forms.Label();
      this.richErrors = new System.Windows.Forms.RichTextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // labWhat
      // 
      this.labWhat.Location = new System.Drawing.Point(8, 8);
      this.labWhat.Name = "labWhat";
      this.labWhat.Size = new System.Drawing.Size(456, 32);
      this.labWhat.TabIndex = 0;
      this.labWhat.Text = "941 Submission for [kidname] submitted at [yadda]";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.labSubmitted);
      this.panel1.Controls.Add(this.label1);
      this.panel1.Controls.Add(this.labStatus);
      this.panel1.Controls.Add(this.labAckID);
      this.panel1.Controls.Add(this.labEFileID);
      this.panel1.Controls.Add(this.labAcknowledged);
      this.panel1.Controls.Add(this.richErrors);
      this.panel1.Controls.Add(this.label5);
      this.panel1.Controls.Add(this.label4);
      this.panel1.Controls.Add(this.label3);
      this.panel1.Controls.Add(this.label2);
      this.panel1.Location = new System.Drawing.Point(16, 40);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(464, 288);
      this.panel1.TabIndex = 12;
      this.panel1.Visible = false;
      // 
      // labStatus
      // 
      this.labStatus.Location = new System.Drawing.Point(136, 88);
      this.labStatus.Name = "labStatus";
      this.labStatus.Size = new System.Drawing.Size(304, 23);
      this.labStatus.TabIndex = 22;
      // 
      // labAckID
      // 
      this.labAckID.Location = new System.Drawing.Point(136, 68);
      this.labAckID.Name = "labAckID";
      this.labAckID.Size = new System.Drawing.Size(304, 23);
      this.labAckID.TabIndex = 21;
      // 
      // labEFileID
      // 
      this.labEFileID.Location = new System.Drawing.Point(136, 8);
      this.labEFileID.Name = "labEFileID";
      this.labEFileID.Size = new System.Drawing.Size(280, 23);
      this.labEFileID.TabIndex = 20;
      // 
      // labAcknowledged
      // 
      this.labAcknowledged.Location = new System.Drawing.Point(136, 48);
      this.labAcknowledged.Name = "labAcknowledged";
      this.labAcknowledged.Size = new System.Drawing.Size(280, 23);
      this.labAcknowledged.TabIndex = 19;
      // 
      // labSubmitted
      // 
      this.labSubmitted.Location = new System.Drawing.Point(136, 28);
      this.labSubmitted.Name = "labSubmitted";
      this.labSubmitted.Size = new System.Drawing.Size(280, 22);
      this.labSubmitted.TabIndex = 18;
      // 
      // richErrors
      // 
      this.richErrors.Location = new System.Drawing.Point(16, 112);
      this.richErrors.Name = "richErrors";
      this.richErrors.Size = new System.Drawing.Size(440, 84);
      this.richErrors.TabIndex = 17;
      this.richErrors.Text = "";
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(16, 89);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(119, 23);
      this.label5.TabIndex = 16;
      this.label5.Text = "Status:";
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(16, 68);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(119, 23);
      this.label4.TabIndex = 15;
      this.label4.Text = "Acknowledgment ID:";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(16, 8);
      this.label3.Name = "label3";
      this.label3.TabIndex = 14;
      this.label3.Text = "IRS File ID:";
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(16, 48);
      this.label2.Name = "label2";
      this.label2.TabIndex = 13;
      this.label2.Text = "Acknowledged:";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(16, 28);
      this.label1.Name = "label1";
      this.label1.TabIndex = 12;
      this.label1.Text = "Submitted:";
      // 
      // Status
      // 
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.labWhat);
      this.Name = "Status";
      this.WizDescription = "Checking the status on your 940/941 submission";
      this.WizTitle = "EFile Submission Status";
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

  }
}
