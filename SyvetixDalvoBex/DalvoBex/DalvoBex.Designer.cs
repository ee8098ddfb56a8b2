namespace Syvetix.DalvoBex
{
	partial class DalvoBex
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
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
			this.lblStatus = new System.Windows.Forms.Label();
			this.lvUpdates = new System.Windows.Forms.ListView();
			this.colFile = new System.Windows.Forms.ColumnHeader();
			this.colVersion = new System.Windows.Forms.ColumnHeader();
			this.colDescription = new System.Windows.Forms.ColumnHeader();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.btnInstall = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(12, 9);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(460, 36);
			this.lblStatus.TabIndex = 0;
			this.lblStatus.Text = "Checking for updates...";
			// 
			// lvUpdates
			// 
			this.lvUpdates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colFile,
			this.colVersion,
			this.colDescription});
			this.lvUpdates.FullRowSelect = true;
			this.lvUpdates.Location = new System.Drawing.Point(12, 48);
			this.lvUpdates.Name = "lvUpdates";
			this.lvUpdates.Size = new System.Drawing.Size(460, 160);
			this.lvUpdates.TabIndex = 1;
			this.lvUpdates.UseCompatibleStateImageBehavior = false;
			this.lvUpdates.View = System.Windows.Forms.View.Details;
			// 
			// colFile
			// 
			this.colFile.Text = "Update";
			this.colFile.Width = 130;
			// 
			// colVersion
			// 
			this.colVersion.Text = "Version";
			this.colVersion.Width = 70;
			// 
			// colDescription
			// 
			this.colDescription.Text = "Description";
			this.colDescription.Width = 255;
			// 
			// progress
			// 
			this.progress.Location = new System.Drawing.Point(12, 216);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(460, 16);
			this.progress.TabIndex = 2;
			// 
			// btnInstall
			// 
			this.btnInstall.Location = new System.Drawing.Point(316, 240);
			this.btnInstall.Name = "btnInstall";
			this.btnInstall.Size = new System.Drawing.Size(75, 23);
			this.btnInstall.TabIndex = 3;
			this.btnInstall.Text = "Install";
			this.btnInstall.UseVisualStyleBackColor = true;
			this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(397, 240);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// DalvoBex
			// 
			this.AcceptButton = this.btnInstall;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(484, 275);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.lvUpdates);
			this.Controls.Add(this.progress);
			this.Controls.Add(this.btnInstall);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "DalvoBex";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Updates";
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.ListView lvUpdates;
		private System.Windows.Forms.ColumnHeader colFile;
		private System.Windows.Forms.ColumnHeader colVersion;
		private System.Windows.Forms.ColumnHeader colDescription;
		private System.Windows.Forms.ProgressBar progress;
		private System.Windows.Forms.Button btnInstall;
		private System.Windows.Forms.Button btnCancel;
	}
}
