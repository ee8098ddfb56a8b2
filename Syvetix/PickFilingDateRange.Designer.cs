namespace Syvetix
{
    partial class PickFilingDateRange
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.labReturnDescription = new System.Windows.Forms.Label();
            this.cbReturnType = new System.Windows.Forms.ComboBox();
            this.gpLabel3 = new Syvetix.Controls.GPLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.rbLastPayPeriod = new System.Windows.Forms.RadioButton();
            this.rbFirstHalfMonth = new System.Windows.Forms.RadioButton();
            this.rbLastHalfPriorMonth = new System.Windows.Forms.RadioButton();
            this.rbCustomRange = new System.Windows.Forms.RadioButton();
            this.lbNewHireDetails = new System.Windows.Forms.Label();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labReturnDescription
            // 
            this.labReturnDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labReturnDescription.Location = new System.Drawing.Point(23, 56);
            this.labReturnDescription.Name = "labReturnDescription";
            this.labReturnDescription.Size = new System.Drawing.Size(426, 50);
            this.labReturnDescription.TabIndex = 41;
            // 
            // cbReturnType
            // 
            this.cbReturnType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReturnType.Location = new System.Drawing.Point(143, 21);
            this.cbReturnType.Name = "cbReturnType";
            this.cbReturnType.Size = new System.Drawing.Size(214, 21);
            this.cbReturnType.TabIndex = 40;
            this.cbReturnType.SelectedIndexChanged += new System.EventHandler(this.cbReturnType_SelectedIndexChanged);
            // 
            // gpLabel3
            // 
            this.gpLabel3.Location = new System.Drawing.Point(23, 26);
            this.gpLabel3.Name = "gpLabel3";
            this.gpLabel3.Size = new System.Drawing.Size(124, 16);
            this.gpLabel3.TabIndex = 39;
            this.gpLabel3.Text = "Type of Return:";
            this.gpLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 108);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 13);
            this.label1.TabIndex = 42;
            this.label1.Text = "Choose Reporting Period:";
            // 
            // rbLastPayPeriod
            // 
            this.rbLastPayPeriod.AutoSize = true;
            this.rbLastPayPeriod.Location = new System.Drawing.Point(49, 129);
            this.rbLastPayPeriod.Name = "rbLastPayPeriod";
            this.rbLastPayPeriod.Size = new System.Drawing.Size(142, 17);
            this.rbLastPayPeriod.TabIndex = 43;
            this.rbLastPayPeriod.TabStop = true;
            this.rbLastPayPeriod.Text = "Last Pay Period: {0} - {1}";
            this.rbLastPayPeriod.UseVisualStyleBackColor = true;
            this.rbLastPayPeriod.CheckedChanged += new System.EventHandler(this.rbLastPayPeriod_CheckedChanged);
            // 
            // rbFirstHalfMonth
            // 
            this.rbFirstHalfMonth.AutoSize = true;
            this.rbFirstHalfMonth.Location = new System.Drawing.Point(49, 152);
            this.rbFirstHalfMonth.Name = "rbFirstHalfMonth";
            this.rbFirstHalfMonth.Size = new System.Drawing.Size(179, 17);
            this.rbFirstHalfMonth.TabIndex = 44;
            this.rbFirstHalfMonth.TabStop = true;
            this.rbFirstHalfMonth.Text = "First Half Of This Month: {0} - {1}";
            this.rbFirstHalfMonth.UseVisualStyleBackColor = true;
            this.rbFirstHalfMonth.CheckedChanged += new System.EventHandler(this.rbFirstHalfMonth_CheckedChanged);
            // 
            // rbLastHalfPriorMonth
            // 
            this.rbLastHalfPriorMonth.AutoSize = true;
            this.rbLastHalfPriorMonth.Location = new System.Drawing.Point(49, 175);
            this.rbLastHalfPriorMonth.Name = "rbLastHalfPriorMonth";
            this.rbLastHalfPriorMonth.Size = new System.Drawing.Size(181, 17);
            this.rbLastHalfPriorMonth.TabIndex = 45;
            this.rbLastHalfPriorMonth.TabStop = true;
            this.rbLastHalfPriorMonth.Text = "Last Half Of Prior Month: {0} - {1}";
            this.rbLastHalfPriorMonth.UseVisualStyleBackColor = true;
            this.rbLastHalfPriorMonth.CheckedChanged += new System.EventHandler(this.rbLastHalfPriorMonth_CheckedChanged);
            // 
            // rbCustomRange
            // 
            this.rbCustomRange.AutoSize = true;
            this.rbCustomRange.Location = new System.Drawing.Point(49, 198);
            this.rbCustomRange.Name = "rbCustomRange";
            this.rbCustomRange.Size = new System.Drawing.Size(124, 17);
            this.rbCustomRange.TabIndex = 46;
            this.rbCustomRange.TabStop = true;
            this.rbCustomRange.Text = "Custom Date Range:";
            this.rbCustomRange.UseVisualStyleBackColor = true;
            this.rbCustomRange.CheckedChanged += new System.EventHandler(this.rbCustomRange_CheckedChanged);
            // 
            // lbNewHireDetails
            // 
            this.lbNewHireDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbNewHireDetails.ForeColor = System.Drawing.Color.Green;
            this.lbNewHireDetails.Location = new System.Drawing.Point(23, 248);
            this.lbNewHireDetails.Name = "lbNewHireDetails";
            this.lbNewHireDetails.Size = new System.Drawing.Size(426, 33);
            this.lbNewHireDetails.TabIndex = 47;
            // 
            // dtpFrom
            // 
            this.dtpFrom.Enabled = false;
            this.dtpFrom.Location = new System.Drawing.Point(72, 216);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(196, 20);
            this.dtpFrom.TabIndex = 48;
            this.dtpFrom.ValueChanged += new System.EventHandler(this.dtpFrom_ValueChanged);
            // 
            // dtpTo
            // 
            this.dtpTo.Enabled = false;
            this.dtpTo.Location = new System.Drawing.Point(298, 216);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(196, 20);
            this.dtpTo.TabIndex = 49;
            this.dtpTo.ValueChanged += new System.EventHandler(this.dtpTo_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Enabled = false;
            this.label2.Location = new System.Drawing.Point(275, 219);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 13);
            this.label2.TabIndex = 50;
            this.label2.Text = "to";
            // 
            // PickFilingDateRange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtpTo);
            this.Controls.Add(this.dtpFrom);
            this.Controls.Add(this.lbNewHireDetails);
            this.Controls.Add(this.rbCustomRange);
            this.Controls.Add(this.rbLastHalfPriorMonth);
            this.Controls.Add(this.rbFirstHalfMonth);
            this.Controls.Add(this.rbLastPayPeriod);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labReturnDescription);
            this.Controls.Add(this.cbReturnType);
            this.Controls.Add(this.gpLabel3);
            this.Name = "PickFilingDateRange";
            this.Size = new System.Drawing.Size(503, 300);
            this.WizDescription = "Please choose a type of report and a reporting period using the controls below.";
            this.WizTitle = "File a Non-Tax Return";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labReturnDescription;
        private System.Windows.Forms.ComboBox cbReturnType;
        private Syvetix.Controls.GPLabel gpLabel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbLastPayPeriod;
        private System.Windows.Forms.RadioButton rbFirstHalfMonth;
        private System.Windows.Forms.RadioButton rbLastHalfPriorMonth;
        private System.Windows.Forms.RadioButton rbCustomRange;
        private System.Windows.Forms.Label lbNewHireDetails;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.Label label2;
    }
}
