/*
 * Shows, for each state, the SUTA wages for the three months that end on the wizard's reporting
 * date, and lets the user correct each state's SUTA ID. WizSetupPage fetches the expected wage
 * bases from the PeldaRel web service into wageBases. It then loads rows from the GSSUTATOTALS
 * stored procedure into sutaInfo, binds them to the grid and flags rows whose wage base differs
 * from the expected one. Starting an edit in the Suta ID column records the row index in
 * editedRows, and WizLeavingPage writes the IDs of those rows to PAYROLLTAXCODEDETAIL. aws is
 * assigned only in WizSetupPage, so the other handlers depend on the page having been set up
 * first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syvetix.DAClassStructure;
using Syvetix.GSUtils;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.WizardControl;

namespace Syvetix
{
	public class SutaTotals : WizardPage
	{
		#region Member Variables
		/// <summary>
		/// The shared wizard state, cast again from State each time the page is set up.
		/// </summary>
		AXWizardState
			aws;

		private System.ComponentModel.IContainer components;
		private LinkLabel llCorrectWagebases;
		private Label lError;
		private DataGridView dgvSutaInfo;
		private DataGridViewTextBoxColumn SutaState;
		private DataGridViewTextBoxColumn ESTIDNBR;
		private DataGridViewTextBoxColumn SutaWageBase;
		private DataGridViewTextBoxColumn SutaWages;
		private DataGridViewTextBoxColumn TaxableWages;
		private DataGridViewTextBoxColumn WageBase;
		private DataGridViewTextBoxColumn SutaWagesDec;
		private DataGridViewTextBoxColumn TaxableWagesDec;

		/// <summary>
		/// States whose wage base was flagged, in grid order; the link handler reads this list to
		/// show the expected amounts.
		/// </summary>
		List<string>
			incorrectWageBases =
			new List<string>();

		/// <summary>
		/// Indexes of grid rows whose Suta ID cell entered edit mode, each stored once; the list is
		/// cleared on setup and after leaving the page.
		/// </summary>
		List<int>
			editedRows =
			new List<int>();

		/// <summary>
		/// Expected wage base per state abbreviation for ReportingYear, as returned by the web
		/// service; empty when the call fails.
		/// </summary>
		readonly Dictionary<string, decimal>
			wageBases =
			new Dictionary<string, decimal>();

		/// <summary>
		/// Bound directly as the grid's data source, so the DataBoundItem of each grid row is one
		/// of these entries.
		/// </summary>
		readonly List<SutaInfo>
			sutaInfo =
			new List<SutaInfo>();

		#endregion

		public SutaTotals ( )
		{
			InitializeComponent ();
		}

		#region WizardPage Implementation

		public override void WizSetupPage ( NavigationDirection nd )
		{
			// The warning label, the link, the flagged states and the edited rows are reset on
			// each entry, so results from a previous visit don't carry over.
			lError.Visible = false;
			llCorrectWagebases.Visible = false;
			incorrectWageBases = new List<string> ();
			editedRows.Clear ();
			// This cast is outside the try blocks, so a State that is not an AXWizardState throws
			// here.
			aws = (AXWizardState)State;
			Logger.WriteToLog ( "Grabbing wagebases from peldarel" );
			try
			{
				var client = new PeldaRel ();
				wageBases.Clear ();
				// If this call throws, wageBases has already been cleared and stays empty, which
				// turns off the wage-base check below. A duplicate abbr makes Add throw and keeps
				// only the entries read before it.
				WageBase[] wbs = client.GetWageBases ( AXWizardState.WebKey, aws.ReportingYear );
				foreach ( WageBase wb in wbs )
					wageBases.Add ( wb.abbr, wb.amount );
			}
			catch ( Exception ex )
			{
				Logger.WriteToLog ( "Error grabbing wagebases", ex );
			}
			// Taking the day after the reporting date and moving back three months gives the first
			// day of the period: a quarter ending 30 June gives 1 July, then 1 April. These are
			// locals and leave aws.BeginningDate unchanged.
			DateTime BaseDate = aws.ReportingDate.AddDays ( 1 );
			DateTime BeginningDate = BaseDate.AddMonths ( -3 );
			const string SprocName = "GSSUTATOTALS";
			sutaInfo.Clear ();
			try
			{
				using ( var sc = new System.Data.SqlClient.SqlConnection ( aws.ConnectionString ) )
				{
					sc.Open ();
					using ( var cmd = new System.Data.SqlClient.SqlCommand ( SprocName, sc ) )
					{
						// Going forward three months from the quarter start and then back one day
						// lands on the period end. For example, 1 January becomes 1 April, then
						// 31 March. For a yearly filing this covers only the last quarter.
						DateTime dtEnding = BeginningDate.AddMonths ( 3 ).AddDays ( -1 );
						cmd.CommandType = System.Data.CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue ( "@BeginDate", BeginningDate );
						cmd.Parameters.AddWithValue ( "@EndDate", dtEnding );
						cmd.Parameters.AddWithValue ( "@CompanyID", aws.CompanyID );
						cmd.Parameters.AddWithValue ( "@Partition", aws.Partition );
						// Each result row becomes one SutaInfo, read by column name; SutaIdRecId
						// is kept for the write-back in WizLeavingPage.
						using ( GSSqlDataReader dr = (GSSqlDataReader)cmd.ExecuteReader () )
							while ( dr.Read () )
								sutaInfo.Add ( new SutaInfo ( dr.GetString ( "SUTASTATE" ),
															  dr.GetString ( "SutaID" ),
															  dr.GetDecimal ( "WageBase" ),
															  dr.GetDecimal ( "SutaWages" ),
															  dr.GetDecimal ( "TaxableWages" ),
															  dr.GetLong ( "SutaIdRecId" ) ) );
					}
				}
				// Clearing DataSource first makes the grid rebind, even though the same sutaInfo
				// list, now refilled, is assigned again.
				dgvSutaInfo.DataSource = null;
				dgvSutaInfo.DataSource = sutaInfo;
				// Runs after binding because it walks the grid's rows rather than sutaInfo.
				CheckAndHighlightIncorrectWageBases ();
			}
			catch ( Exception ex )
			{
				// When the query fails, this handler is reached before the wage-base check runs,
				// so no rows are flagged.
				Logger.WriteToLog ( "Error loading suta totals grid", ex );
				VisualUtils.ShowError ( "An error occurred while loading your state unemployment information. If you continue to receive this message, please contact Syvetix Support.",
										"Error Loading Totals" );
			}
		}

		public override bool WizLeavingPage ( NavigationDirection nd )
		{
			try
			{
				var failedUpdates = new List<string> ();
				// Only rows whose Suta ID edit began are written; if there are none, no connection
				// is opened.
				if ( editedRows.Count > 0 )
				{
					using ( var conn = new System.Data.SqlClient.SqlConnection ( aws.ConnectionString ) )
					{
						conn.Open ();
						// One command is reused for every edited row, and its parameters are
						// cleared before each row's values are bound.
						using ( System.Data.SqlClient.SqlCommand sc = new System.Data.SqlClient.SqlCommand ( "UPDATE PAYROLLTAXCODEDETAIL SET ACCOUNTNUMBER = @sutaid WHERE RECID = @recid", conn ) )
						{
							foreach ( int rowIndex in editedRows )
							{
								// The value written is whatever the bound SutaInfo's SutaID holds
								// at this point.
								var si = (SutaInfo)dgvSutaInfo.Rows[rowIndex].DataBoundItem;
								// A record id of zero or less has no PAYROLLTAXCODEDETAIL row to
								// update, so the state is collected and reported instead.
								if ( si.GetSutaRecId () > 0 )
								{
									sc.Parameters.Clear ();
									sc.Parameters.AddWithValue ( "@sutaid", si.SutaID );
									sc.Parameters.AddWithValue ( "@recid", si.GetSutaRecId () );
									sc.ExecuteNonQuery ();
								}
								else
								{
									failedUpdates.Add ( si.SutaState );
								}
							}
						}
					}
					if ( failedUpdates.Count > 0 )
					{
						// Failed states are joined with commas; for example, two failures give
						// "CA,NY".
						string failedStates = string.Join ( ",", failedUpdates.ToArray () );
						Logger.WriteToLog ( "Unable to update the following state suta Ids because we couldn't find a valid row in the tax detail table: " + failedStates );
						VisualUtils.ShowInfo ( string.Format ( "The Syvetix Center was unable to update the state suta Id of the following states: ({0}).\r\nPlease update these values within Dynamics AX.", failedStates ), "Unable To Update" );
					}
				}
			}
			catch ( Exception ex )
			{
				// An exception stops the remaining updates; rows already executed stay updated,
				// because no transaction wraps them.
				Logger.WriteToLog ( "Error occurred while updating state suta id", ex );
				VisualUtils.ShowInfo ( "An error occurred while updating your state suta id. Please update this value via Dynamics AX.", "Unable To Update" );
			}
			// The edited list is cleared and navigation goes ahead in every case, whether the
			// updates succeeded, partly failed or threw.
			editedRows.Clear ();
			return base.WizLeavingPage ( nd );
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Compares each row's wage base with the wageBases entry for its state and marks
		/// mismatches, showing the warning label and the link. States missing from wageBases are
		/// left unmarked, and nothing happens when wageBases is empty. Example: an expected 7000
		/// against a row value of 9000 turns that row's Wage Base text red and adds the state to
		/// incorrectWageBases.
		/// </summary>
		private void CheckAndHighlightIncorrectWageBases ( )
		{
			if ( wageBases.Count > 0 )
			{
				DataGridViewSelectedCellCollection cells = dgvSutaInfo.SelectedCells;
				lError.Visible = false;
				foreach ( DataGridViewRow row in dgvSutaInfo.Rows )
				{
					SutaInfo si = (SutaInfo)row.DataBoundItem;
					string st = si.SutaState;
					decimal wb = si.WageBase;
					if ( wageBases.ContainsKey ( st ) )
					{
						if ( wageBases[st] != wb )
						{
							row.Cells[SutaWageBase.Index].Style.ForeColor = Color.Red;
							lError.Visible = true;
							llCorrectWagebases.Visible = true;
							incorrectWageBases.Add ( st );
							// With exactly one cell selected, selecting the first cell of a
							// flagged row moves the selection there because MultiSelect is off;
							// when several rows are flagged, the last one ends up selected.
							if ( cells.Count == 1 )
								row.Cells[0].Selected = true;
						}
						else
						{
							row.Cells[SutaWageBase.Index].Style.BackColor = row.Cells[0].Style.BackColor;
						}
					}
				}
			}
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Lists each flagged state with its expected wage base in currency format; every flagged
		/// state is a key of wageBases, because only states found there are added.
		/// </summary>
		private void llCorrectWagebases_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e )
		{
			var sb = new System.Text.StringBuilder ();
			sb.Append ( "These are the correct wage bases for the reporting year " + aws.ReportingYear + ".\r\n" );
			sb.Append ( "\r\n" );
			foreach ( string st in incorrectWageBases )
				sb.Append ( st + " - " + wageBases[st].ToString ( "c" ) + "\r\n" );
			sb.Append ( "\r\n" );
			sb.Append ( "To change your wage base, you must change it in Dynamics AX \r\n" );
			sb.Append ( "(CompanyId > Payroll > Setup > Taxes > Tax Codes > SUTA Tax Code > Wage Base) \r\n" );
			sb.Append ( "and then reopen this wizard to confirm your changes have been applied correctly.\r\n" );
			MessageBox.Show ( sb.ToString (), "Correct Wage Bases", MessageBoxButtons.OK, MessageBoxIcon.Information );
		}

		/// <summary>
		/// The row is recorded when an edit starts, not when it ends, so a row whose edit is
		/// cancelled is still written back with its unchanged ID. The row comes from the first
		/// selected cell. Column 1 is ESTIDNBR, the Suta ID column, and it is the only column whose
		/// edits are tracked.
		/// </summary>
		private void dgvSutaInfo_CellBeginEdit ( object sender, DataGridViewCellCancelEventArgs e )
		{
			DataGridViewCell cell = dgvSutaInfo.SelectedCells[0];
			if ( cell.ColumnIndex == 1 && !editedRows.Contains ( cell.RowIndex ) )
				editedRows.Add ( cell.RowIndex );
		}

		#endregion

		#region Windows Designer Generated Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose ();
			}
			base.Dispose ( disposing );
		}

		private void InitializeComponent ( )
		{
			var dataGridViewCellStyle5 =
				new DataGridViewCellStyle ();
			var dataGridViewCellStyle1 =
				new DataGridViewCellStyle ();
			var dataGridViewCellStyle6 =
				new DataGridViewCellStyle ();
			var dataGridViewCellStyle7 =
				new DataGridViewCellStyle ();
			this.llCorrectWagebases =
				new LinkLabel ();
			this.lError =
				new Label ();
			this.dgvSutaInfo =
				new DataGridView ();
			this.SutaState =
				new DataGridViewTextBoxColumn ();
			this.ESTIDNBR =
				new DataGridViewTextBoxColumn ();
			this.SutaWageBase =
				new DataGridViewTextBoxColumn ();
			this.SutaWages =
				new DataGridViewTextBoxColumn ();
			this.TaxableWages =
				new DataGridViewTextBoxColumn ();
			this.WageBase =
				new DataGridViewTextBoxColumn ();
			this.SutaWagesDec =
				new DataGridViewTextBoxColumn ();
			this.TaxableWagesDec =
				new DataGridViewTextBoxColumn ();
			( (System.ComponentModel.ISupportInitialize)( this.dgvSutaInfo ) ).BeginInit ();
			this.SuspendLayout ();
			// 
			// llCorrectWagebases
			// 
			this.llCorrectWagebases.AutoSize = true;
			this.llCorrectWagebases.Location = new Point ( 15, 256 );
			this.llCorrectWagebases.Name = "llCorrectWagebases";
			this.llCorrectWagebases.Size = new Size ( 355, 13 );
			this.llCorrectWagebases.TabIndex = 12;
			this.llCorrectWagebases.TabStop = true;
			this.llCorrectWagebases.Text = "Click here to view the correct wage bases for the states that are incorrect.";
			this.llCorrectWagebases.Visible = false;
			this.llCorrectWagebases.LinkClicked += new LinkLabelLinkClickedEventHandler ( this.llCorrectWagebases_LinkClicked );
			// 
			// lError
			// 
			this.lError.ForeColor = Color.Red;
			this.lError.Location = new Point ( 15, 239 );
			this.lError.Name = "lError";
			this.lError.Size = new Size ( 515, 17 );
			this.lError.TabIndex = 11;
			this.lError.Text = "The Wage Bases above that are highlighted in red do not match our records and may be incorrect.";
			this.lError.Visible = false;
			// 
			// dgvSutaInfo
			// 
			this.dgvSutaInfo.AllowUserToAddRows = false;
			this.dgvSutaInfo.AllowUserToDeleteRows = false;
			this.dgvSutaInfo.AllowUserToResizeRows = false;
			dataGridViewCellStyle5.BackColor = Color.AliceBlue;
			dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
			this.dgvSutaInfo.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle5;
			this.dgvSutaInfo.Anchor = ( (AnchorStyles)( ( ( ( AnchorStyles.Top | AnchorStyles.Bottom )
				| AnchorStyles.Left )
				| AnchorStyles.Right ) ) );
			this.dgvSutaInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvSutaInfo.BackgroundColor = Color.White;
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = Color.AliceBlue;
			dataGridViewCellStyle1.Font = new Font ( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (Byte)( 0 ) ) );
			dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
			this.dgvSutaInfo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvSutaInfo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			// The order of columns fixes the indexes used in code: index 1 is ESTIDNBR, the column
			// that dgvSutaInfo_CellBeginEdit tracks.
			this.dgvSutaInfo.Columns.AddRange ( new DataGridViewColumn[] { this.SutaState,
													this.ESTIDNBR,
													this.SutaWageBase,
													this.SutaWages,
													this.TaxableWages,
													this.WageBase,
													this.SutaWagesDec,
													this.TaxableWagesDec } );
			dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = SystemColors.Window;
			dataGridViewCellStyle6.Font = new Font ( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (Byte)( 0 ) ) );
			dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle6.SelectionBackColor = Color.White;
			dataGridViewCellStyle6.SelectionForeColor = Color.Black;
			dataGridViewCellStyle6.WrapMode = DataGridViewTriState.False;
			this.dgvSutaInfo.DefaultCellStyle = dataGridViewCellStyle6;
			this.dgvSutaInfo.Location = new Point ( 16, 18 );
			// With MultiSelect off and cell selection mode, at most one cell is selected; the edit
			// handler and the highlight check rely on this.
			this.dgvSutaInfo.MultiSelect = false;
			this.dgvSutaInfo.Name = "dgvSutaInfo";
			this.dgvSutaInfo.RowHeadersVisible = false;
			dataGridViewCellStyle7.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = SystemColors.HighlightText;
			this.dgvSutaInfo.RowsDefaultCellStyle = dataGridViewCellStyle7;
			this.dgvSutaInfo.SelectionMode = DataGridViewSelectionMode.CellSelect;
			this.dgvSutaInfo.Size = new Size ( 514, 213 );
			this.dgvSutaInfo.TabIndex = 10;
			this.dgvSutaInfo.CellBeginEdit += new DataGridViewCellCancelEventHandler ( this.dgvSutaInfo_CellBeginEdit );
			// 
			// SutaState
			// 
			this.SutaState.DataPropertyName = "SutaState";
			this.SutaState.FillWeight = 10F;
			this.SutaState.HeaderText = "State";
			this.SutaState.Name = "SutaState";
			this.SutaState.ReadOnly = true;
			// 
			// ESTIDNBR
			// 
			this.ESTIDNBR.AutoSizeMode =
				DataGridViewAutoSizeColumnMode.None;
			// Bound to SutaInfo.SutaID and not read-only, so edits here change the bound SutaInfo
			// directly.
			this.ESTIDNBR.DataPropertyName = "SutaID";
			this.ESTIDNBR.FillWeight = 20F;
			this.ESTIDNBR.HeaderText = "Suta ID";
			this.ESTIDNBR.Name = "ESTIDNBR";
			this.ESTIDNBR.Width = 95;
			// 
			// SutaWageBase
			// 
			this.SutaWageBase.DataPropertyName = "WageBaseString";
			// Shows the wage base as currency text; CheckAndHighlightIncorrectWageBases colours
			// the cells of this column.
			this.SutaWageBase.FillWeight = 20F;
			this.SutaWageBase.HeaderText = "Wage Base";
			this.SutaWageBase.Name = "SutaWageBase";
			// 
			// SutaWages
			// 
			this.SutaWages.DataPropertyName = "SutaWagesString";
			this.SutaWages.FillWeight = 25F;
			this.SutaWages.HeaderText = "Suta Wages";
			this.SutaWages.Name = "SutaWages";
			// 
			// TaxableWages
			// 
			this.TaxableWages.DataPropertyName = "TaxableWagesString";
			this.TaxableWages.FillWeight = 25F;
			this.TaxableWages.HeaderText = "Taxable Wages";
			this.TaxableWages.Name = "TaxableWages";
			// 
			// WageBase
			//
			this.WageBase.DataPropertyName = "WageBase";
			// A hidden column bound to the raw decimal, like the two below, while the visible
			// columns show the "C"-formatted strings.
			this.WageBase.HeaderText = "WageBaseDec";
			this.WageBase.Name = "WageBase";
			this.WageBase.Visible = false;
			// 
			// SutaWagesDec
			//
			this.SutaWagesDec.DataPropertyName = "SutaWages";
			this.SutaWagesDec.HeaderText = "SutaWagesDec";
			this.SutaWagesDec.Name = "SutaWagesDec";
			this.SutaWagesDec.Visible = false;
			// 
			// TaxableWagesDec
			//
			this.TaxableWagesDec.DataPropertyName = "TaxableWages";
			this.TaxableWagesDec.HeaderText = "TaxableWagesDec";
			this.TaxableWagesDec.Name = "TaxableWagesDec";
			this.TaxableWagesDec.Visible = false;
			// 
			// SutaTotals
			// 
			this.AutoScaleDimensions = new SizeF ( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add ( this.llCorrectWagebases );
			this.Controls.Add ( this.lError );
			this.Controls.Add ( this.dgvSutaInfo );
			this.Name = "SutaTotals";
			this.Size = new Size ( 544, 321 );
			this.WizDescription = "Verify SUTA information for the filing quarter that you have chosen. ";
			this.WizTitle = "Verify SUTA Report Information";
			( (System.ComponentModel.ISupportInitialize)( this.dgvSutaInfo ) ).EndInit ();
			this.ResumeLayout ( false );
			this.PerformLayout ();
		}

		#endregion
	}
}
