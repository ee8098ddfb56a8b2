/*
 * Lays out one PillBoxControl2 per FilingInfo in a scrolling panel, lets the caller show or hide
 * them by tax type or by checked state, and builds the checked ones. Init must run first. It fills
 * Controls with the pill boxes, which Filter, SetHolderCheckState, Build and HaveBeenSubmitted all
 * walk. The watermark picture and two notice labels are swapped in and out of the same Controls
 * collection depending on what is shown. Check changes on any pill box are rolled up into
 * Buildable and re-raised as PillBoxCheckChanged with the all-checked and all-unchecked state of
 * the visible boxes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syvetix.StandAloneFiler;
using Syvetix.Registration;
using Syvetix.Other;

namespace Syvetix
{
	/// <summary>
	/// This is a holder for PillBoxControl2 objects.  Not particularly interesting other than
	/// the good old panel like arrangent etc,
	/// </summary>
	public class PillBoxHolder : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Anchored bottom-right and hidden by default; the Watermark properties below pass
		/// straight through to it.
		/// </summary>
		private System.Windows.Forms.PictureBox watermark;

		private bool buildCancelled = false;

		/// <summary>
		/// Maps a filter string to the last check state applied through SetHolderCheckState for
		/// that filter.
		/// </summary>
		private Hashtable checkState = null;
        /// <summary>
        /// Neither notice label is added in the constructor; filter and Init add or remove them
        /// from Controls as needed.
        /// </summary>
        private Label lbNoneSelected;
        private Label lbNoData;
		private System.ComponentModel.Container components = null;
		
        public Point WatermarkLocation
        {
            get { return watermark.Location; }
            set { watermark.Location = value; }
        }

        public Size WatermarkSize
        {
            get { return watermark.Size; }
            set { watermark.Size = value; }
        }

        public bool WatermarkVisible
        {
            get { return watermark.Visible; }
            set { watermark.Visible = value; }
        }

        public Image WatermarkImage
        {
            get { return watermark.Image; }
            set { watermark.Image = value; }
        }


		/// <summary>
		/// Set by Init and passed to each PillBoxControl2 it creates.
		/// </summary>
		private bool forsubmit = true;
		public PillBoxHolder()
		{
			InitializeComponent();

            this.BackColor = Color.White;
			
			checkState = new Hashtable();

            lbNoneSelected = new Label();
            lbNoneSelected.BackColor = Color.Transparent;
            lbNoneSelected.Font = new Font("Arial", 9.75f, FontStyle.Bold);
            lbNoneSelected.Text = String.Format("No files have been selected to be built.  Please use the Filter option above in order to view files which can be built.");
            lbNoneSelected.Size = new Size(528, 32);
            lbNoneSelected.Location = new Point(0, 80);

            lbNoData = new Label();
            lbNoData.BackColor = Color.Transparent;
            lbNoData.Font = new Font("Arial", 9.75f, FontStyle.Bold);
            lbNoData.Text = String.Format("We were unable to find any data in your system that you are authorized to e-file.");
            lbNoData.Size = new Size(400, 48);
            // Centred on the panel height as it is at construction, so a later resize does not
            // move it.
            lbNoData.Location = new Point(0, (Size.Height - 48) / 2);

		}

		/// <summary>
		/// Returns the non-null results in processing order; on cancel or a No answer it returns
		/// what was built so far.
		/// </summary>
		public FilingInfo[] Build()
		{
			Cursor = Cursors.WaitCursor;

				
			ArrayList ret = new ArrayList();
			bool asked = false;
			buildCancelled = false;
			int totalFiles = 0;
			// Counts checked boxes first so the error prompt below can tell whether any files are
			// still left to build.
			for(int i = Controls.Count-1;i >= 0; i--)
			{
				PillBoxControl2 pbc = Controls[i] as PillBoxControl2;
				if(pbc != null && pbc.CheckedForBuild)
				{
					totalFiles++;
				}
			}
			
			for(int i = Controls.Count-1;i >= 0; i--)
			{
				if(buildCancelled)
					break;
				PillBoxControl2 pbc = Controls[i] as PillBoxControl2;
				if(pbc != null)
				{
					
					// A hidden checked box is made visible so ScrollControlIntoView can bring it
					// on screen while it builds.
					if(!pbc.Visible && pbc.CheckedForBuild)
					{
						pbc.Visible = true;
					}
					ScrollControlIntoView(pbc);
					// Called on every pill box, checked or not; only non-null results are kept.
					FilingInfo fi = pbc.Build();
					
					if(fi != null)
					{
						totalFiles--;
						ret.Add(fi);
						// The prompt is skipped when nothing remains. For example, with 3 checked
						// files and errors in the first, totalFiles is 2, so the user is asked;
						// errors in the last leave totalFiles at 0 and no prompt appears. Once
						// answered Yes, later errors never ask again.
						if(fi.ErrorCount > 0 && pbc.CheckedForBuild && totalFiles > 0)
						{
							if(!asked && DialogResult.No == MessageBox.Show(String.Format("Errors were encountered while building {0}.  Continue processing?", fi.FullTaxType), "Continue?",MessageBoxButtons.YesNo, MessageBoxIcon.Information))
								break;
                            asked = true;
						}
						// Lets pending UI messages run between builds, which is how a click wired
						// to CancelBuild can set buildCancelled mid-loop.
						Application.DoEvents();
						Application.DoEvents();
					}
				}
			}
			Cursor = Cursors.Default;
			return (FilingInfo[])ret.ToArray(typeof(FilingInfo));
		}

		/// <summary>
		/// Any tax type containing "SELECTED" in any case switches to showing only checked boxes.
		/// </summary>
		public void Filter(string taxtype)
		{
			if(taxtype != null && taxtype.ToUpper().IndexOf("SELECTED") != -1)
			{
				FilterOnlySelected();
				return;
			}
			this.filter(taxtype, false);
		}

		public void FilterOnlySelected()
		{
			this.filter(null, true);
		}

		/// <summary>
		/// Hidden with layout suspended and AutoScroll off while visibility changes, then restored
		/// in reverse.
		/// </summary>
		private void filter(string taxtype, bool onlySelected)
		{
			Visible = false;
			SuspendLayout();
			AutoScroll = false;
		    int shownOfTaxType = 0;
			for(int i = 0; i < Controls.Count; i++)
			{
				PillBoxControl2 pbc = Controls[i] as PillBoxControl2;
				if(pbc != null)
				{
					// Null or any string containing "ALL" shows everything; otherwise a box shows
					// only when its TaxType matches exactly, case-sensitively.
					bool matchAll = taxtype == null || taxtype.ToUpper().IndexOf("ALL") != -1;
					bool matchExact = string.Compare(pbc.FilingInfo.TaxType, taxtype) == 0;
					
					if(onlySelected)
					{
						pbc.Visible = (pbc.CheckedForBuild);
                        if (pbc.CheckedForBuild)
                            shownOfTaxType++;
					}
					else
						pbc.Visible = (matchAll) ? true : matchExact;
				}
			}

            // shownOfTaxType is only counted in selected-only mode, so the "none selected" notice
            // appears only there; every other case restores the watermark behind the pill boxes.
            if (shownOfTaxType == 0 && onlySelected != false)
            {
                Controls.Remove(watermark);
                Controls.Remove(lbNoData);
                Controls.Add(lbNoneSelected);
                lbNoneSelected.BringToFront();
            }
            else
            {
                Controls.Remove(lbNoData);
                Controls.Remove(lbNoneSelected);
                Controls.Add(watermark);
                watermark.SendToBack();
            }

			ResumeLayout();
			AutoScroll = true;
			Visible = true;
		}
		
		/// <summary>
		/// True only if every pill box has been submitted, and also true when there are none.
		/// </summary>
		public bool HaveBeenSubmitted()
		{
			bool ret = true;
			foreach(Control ctl in Controls)
			{
				if(ctl is PillBoxControl2)
				{
					PillBoxControl2 pbc = (PillBoxControl2)ctl;
					if(!pbc.BeenSubmitted)
						ret = false;
				}
			}
			return ret;
		}

		/// <summary>
		/// Sets CheckedForBuild on matching boxes: all boxes for a null or "ALL" filter, exact
		/// TaxType matches, or visible boxes when the filter contains "SELECTED".
		/// </summary>
		public void SetHolderCheckState(bool selected, string filter)
		{
            bool bMatchAll = filter == null || filter.ToUpper().IndexOf("ALL") != -1;
			// we only manipulate what we see...
			foreach(Control ctrl in Controls)
			{
				PillBoxControl2 pbc = ctrl as PillBoxControl2;
				if(pbc != null)
				{
					bool realMatch = false;
					if(string.Compare(pbc.FilingInfo.TaxType, filter) == 0 || (filter != null && filter.ToUpper().IndexOf("SELECTED") != -1 && pbc.Visible))
						realMatch = true;
					if(bMatchAll || realMatch)
						pbc.CheckedForBuild = selected;
				}
			}
			// On match-all, every key already recorded is set to the same value in a fresh table,
			// so a caller holding the old CheckState table keeps the stale one.
			if(bMatchAll)
			{
				Hashtable newCheckState = new Hashtable();
				foreach(string key in checkState.Keys)
					newCheckState[key] = selected;
				checkState = newCheckState;
			}
			else
				checkState[filter] = selected;
		}

		public Hashtable CheckState
		{
			get { return checkState; }
		}

		/// <summary>
		/// Replaces all pill boxes with new ones, every box unchecked; any exception is rethrown
		/// wrapped, and the cursor is always reset.
		/// </summary>
		public void Init(FilingInfo [] fis, RegistrationInfo ri, bool forsubmit)
		{
			try
			{	
				Cursor = Cursors.WaitCursor;
				
				this.forsubmit = forsubmit;
				Visible = false;
				SuspendLayout();
				AutoScroll = false;
                Controls.Clear(); // Remove controls from the holder.

                // Load the controls into a list for sorting
                List<Control> toSort = new List<Control>();

                SyveTix.InternalDll idll = new SyveTix.InternalDll();
                for (int j = 0; j < fis.Length; j++)
                {
                    FilingInfo fi = fis[j];
                    PillBoxControl2 pbc = new PillBoxControl2(fi, ri, forsubmit);
                    pbc.Dock = DockStyle.Top;
                    pbc.CheckedForBuild = false;
                    pbc.BuildCheckChanged += new EventHandler(pbc_BuildCheckChanged);
                    toSort.Add(pbc);
                }
                // if there's a mismatch between prepared and submitted, 
                // order things so our percentage complete MIGHT display,
                // otherwise a previously submitted file will display at the end of our
                // list of files
                toSort.Sort();

                // Added in sorted order; the last sorted box is the one scrolled into view at the
                // end.
                Controls.AddRange(toSort.ToArray());
	
				if(fis == null || fis.Length == 0) //Remove watermark if there are no files.
				{
					Controls.Remove(lbNoneSelected);
                    Controls.Add(lbNoData); //Add No Data notice
				}
				else //Otherwise add the watermark back.
				{
					Controls.Add(watermark);
					watermark.SendToBack();
				}

				AutoScroll = true;
				ResumeLayout();
				Visible = true;
				// Buildable turns true here whenever there are files, even though none are checked
				// yet.
				if(fis.Length > 0)
					buildable = true;

                if (toSort.Count > 0)
                    ScrollControlIntoView(toSort[toSort.Count - 1]);
			}
			catch(Exception e)
			{
				throw new Exception("An error occurred during initialization of the file listings.",e);
			}
			finally { Cursor = Cursors.Default; }
		}

		/// <summary>
		/// Shaped as an event handler so it can be wired to a cancel control; Build checks the flag
		/// before each box.
		/// </summary>
		public void CancelBuild(object sender, EventArgs ea)
		{
			buildCancelled = true;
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
			this.watermark = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.watermark)).BeginInit();
			this.SuspendLayout();
			// 
			// watermark
			// 
			this.watermark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.watermark.Location = new System.Drawing.Point(17, 17);
			this.watermark.Name = "watermark";
			this.watermark.Size = new System.Drawing.Size(32, 32);
			this.watermark.TabIndex = 0;
			this.watermark.TabStop = false;
			this.watermark.Visible = false;
			// 
			// PillBoxHolder
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.watermark);
			((System.ComponentModel.ISupportInitialize)(this.watermark)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// isChecked is the changed box's state; allChecked and allUnchecked cover only visible
		/// boxes and are both true when none are visible.
		/// </summary>
		public delegate void PillBoxDelegate(PillBoxHolder sender, bool isChecked, bool allChecked, bool allUnchecked);
		public event PillBoxDelegate PillBoxCheckChanged;
		
		private bool buildable = false;
		public bool Buildable
		{
			get { return buildable; }
		}

		/// <summary>
		/// Rescans the visible boxes on every change, so Buildable is true only while at least one
		/// visible box is checked.
		/// </summary>
		private void pbc_BuildCheckChanged(object sender, EventArgs e)
		{
			PillBoxControl2 pbc = (PillBoxControl2)sender;
			buildable = false;
			bool allChecked = true;
			bool allUnchecked = true;
			foreach(Control ctrl in Controls)
			{
				if(ctrl is PillBoxControl2 && ctrl.Visible)
				{
					PillBoxControl2 pbc2 = (PillBoxControl2)ctrl;
					if(pbc2.CheckedForBuild)
					{
						buildable = true;
						allUnchecked = false;
					}
					else
					{
						allChecked = false;
					}
				}
			}
			if(PillBoxCheckChanged != null)
				PillBoxCheckChanged(this, pbc.CheckedForBuild, allChecked, allUnchecked);
		}
	}
}
