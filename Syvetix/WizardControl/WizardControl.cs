using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syvetix.GSUtils;
using Syvetix.WizardControl.WizardFactories;

namespace Syvetix.WizardControl
{
	/// <summary>
	/// Shows the pages of a wizard: a header with the page's title and description, the page
	/// itself, and a button bar (Back, Next, Finish, Cancel, Help). The pages come from the
	/// IWizardFactory given to Init; the first one is shown once the control is loaded, so the
	/// host may fill the factory's state between Init and showing the form.
	/// </summary>
	public class WizardControl : UserControl
	{
		private readonly Panel header = new Panel();
		private readonly Label titleLabel = new Label();
		private readonly Label descriptionLabel = new Label();
		private readonly PictureBox thumbnail = new PictureBox();
		private readonly Panel headerLine = new Panel();
		private readonly Panel content = new Panel();
		private readonly Panel bottomLine = new Panel();
		private readonly Panel navigation = new Panel();
		private readonly Button bBack = new Button();
		private readonly Button bNext = new Button();
		private readonly Button bFinish = new Button();
		private readonly Button bCancel = new Button();
		private readonly Button bHelp = new Button();

		private IWizardFactory factory;
		private WizardPage current;
		private readonly Stack<WizardPage> history = new Stack<WizardPage>();
		private readonly List<WizardPage> shownPages = new List<WizardPage>();
		private bool loaded;

		private Color buttonBackColor = SystemColors.Control;
		private Color buttonTextColor = SystemColors.ControlText;
		private Color contentColor = SystemColors.Control;
		private Color descriptionFontColor = SystemColors.ControlText;
		private Color headingColor = Color.White;
		private Color navigationColor = SystemColors.Control;
		private Color splitBottomColor = SystemColors.ControlDark;
		private Color splitTopColor = SystemColors.ControlDark;
		private Color titleFontColor = SystemColors.ControlText;
		private Font descriptionFont = SystemFonts.DefaultFont;
		private Font titleFont = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
		private WizardButton[] displayButtons = { WizardButton.Back, WizardButton.Next };
		private WizardPageLayout pageLayout = WizardPageLayout.Description;
		private Image thumbnailImage;
		private Image titleImage;
		private Image topImage;
		private Orientation thumbnailOrientation = Orientation.TopRight;
		private bool splitBottomVisible = true;
		private bool allowQuit = true;
		private bool flatButtons;
		private bool helpAvailable;
		private bool topBarVisible = true;

		public WizardControl()
		{
			SuspendLayout();
			titleLabel.Dock = DockStyle.Top;
			titleLabel.Padding = new Padding(8, 0, 0, 0);
			titleLabel.TextAlign = ContentAlignment.BottomLeft;
			titleLabel.BackColor = Color.Transparent;
			descriptionLabel.Dock = DockStyle.Fill;
			descriptionLabel.Padding = new Padding(24, 4, 4, 0);
			descriptionLabel.BackColor = Color.Transparent;
			thumbnail.Width = 64;
			thumbnail.SizeMode = PictureBoxSizeMode.Zoom;
			thumbnail.BackColor = Color.Transparent;
			header.Dock = DockStyle.Top;
			header.Height = 64;
			header.BackgroundImageLayout = ImageLayout.Stretch;
			header.Controls.Add(descriptionLabel);
			header.Controls.Add(titleLabel);
			header.Controls.Add(thumbnail);
			headerLine.Dock = DockStyle.Top;
			headerLine.Height = 1;
			content.Dock = DockStyle.Fill;
			bottomLine.Dock = DockStyle.Bottom;
			bottomLine.Height = 1;
			navigation.Dock = DockStyle.Bottom;
			navigation.Height = 44;

			SetupButton(bBack, "< &Back", WizardButton.Back, delegate { GoBack(); });
			SetupButton(bNext, "&Next >", WizardButton.Next, delegate { GoNext(WizardButton.Next); });
			SetupButton(bFinish, "&Finish", WizardButton.Finish, delegate { Finish(); });
			SetupButton(bCancel, "Cancel", WizardButton.Cancel, delegate { Cancel(); });
			SetupButton(bHelp, "&Help", WizardButton.Help, delegate { ShowHelp(); });
			navigation.Layout += delegate { RefreshButtons(); };

			// Docking runs from the last control added to the first, so the content fills what
			// the bars leave.
			Controls.Add(content);
			Controls.Add(headerLine);
			Controls.Add(header);
			Controls.Add(bottomLine);
			Controls.Add(navigation);
			Size = new Size(540, 380);
			ApplyLook();
			ResumeLayout(false);
		}

		/// <summary>
		/// Raised when the wizard ends: after the last page (its state saved by the factory), or
		/// by Cancel.
		/// </summary>
		public event WizardFinishDelegate OnWizardQuit;

		/// <summary>Raised by SuccessfulSubmissionCompleted, on the caller's thread.</summary>
		public event SuccessfulSubmissionDelegate OnSuccessfulSubmission;

		#region Look

		public Color DefaultButtonBackColor { get { return buttonBackColor; } set { buttonBackColor = value; ApplyLook(); } }
		public Color DefaultButtonTextColor { get { return buttonTextColor; } set { buttonTextColor = value; ApplyLook(); } }
		public Color DefaultContentColor { get { return contentColor; } set { contentColor = value; ApplyLook(); } }
		public Color DefaultDescriptionFontColor { get { return descriptionFontColor; } set { descriptionFontColor = value; ApplyLook(); } }
		public Color DefaultHeadingColor { get { return headingColor; } set { headingColor = value; ApplyLook(); } }
		public Color DefaultNavigationColor { get { return navigationColor; } set { navigationColor = value; ApplyLook(); } }
		public Color DefaultSplitBottomColor { get { return splitBottomColor; } set { splitBottomColor = value; ApplyLook(); } }
		public Color DefaultSplitTopColor { get { return splitTopColor; } set { splitTopColor = value; ApplyLook(); } }
		public Color DefaultTitleFontColor { get { return titleFontColor; } set { titleFontColor = value; ApplyLook(); } }
		public Font DefaultDescriptionFont { get { return descriptionFont; } set { descriptionFont = value ?? SystemFonts.DefaultFont; ApplyLook(); } }
		public Font DefaultTitleFont { get { return titleFont; } set { titleFont = value ?? SystemFonts.DefaultFont; ApplyLook(); } }

		/// <summary>The buttons shown with a page whose DisplayButtons is null.</summary>
		public WizardButton[] DefaultDisplayButtons { get { return displayButtons; } set { displayButtons = value; RefreshButtons(); } }
		public WizardPageLayout DefaultPageLayout { get { return pageLayout; } set { pageLayout = value; ApplyLook(); } }

		/// <summary>Shown in the header, placed by DefaultThumbnailOrientation.</summary>
		public Image DefaultThumbnail { get { return thumbnailImage; } set { thumbnailImage = value; ApplyLook(); } }

		/// <summary>Shown in the header's thumbnail place when there is no DefaultThumbnail.</summary>
		public Image DefaultTitleImage { get { return titleImage; } set { titleImage = value; ApplyLook(); } }

		/// <summary>The header's background, stretched.</summary>
		public Image DefaultTopImage { get { return topImage; } set { topImage = value; ApplyLook(); } }
		public Orientation DefaultThumbnailOrientation { get { return thumbnailOrientation; } set { thumbnailOrientation = value; ApplyLook(); } }

		/// <summary>Whether the line above the button bar is shown.</summary>
		public bool DefaultSplitBottomVisible { get { return splitBottomVisible; } set { splitBottomVisible = value; ApplyLook(); } }
		public bool FlatButtons { get { return flatButtons; } set { flatButtons = value; ApplyLook(); } }

		/// <summary>Whether the header is shown (with DefaultPageLayout Description).</summary>
		public bool TopBarVisible { get { return topBarVisible; } set { topBarVisible = value; ApplyLook(); } }

		// Kept for the hosts that set them; this control draws no gradients, secondary area or
		// section list.
		public Color DefaultNavigationFadeColor { get; set; }
		public Color DefaultSecondaryColor { get; set; }
		public Color DefaultSplitFadeColor { get; set; }
		public Image DefaultSecondaryImage { get; set; }
		public double DefaultPercentSplit { get; set; }
		public bool IndentSections { get; set; }
		public bool UseOldHelp { get; set; }

		/// <summary>The section names given to Init.</summary>
		public string[] Sections { get; private set; }

		/// <summary>The header's title; showing a page sets it to the page's WizTitle.</summary>
		public string WizTitle { get { return titleLabel.Text; } set { titleLabel.Text = value ?? ""; } }

		/// <summary>
		/// The header's description; showing a page sets it to the page's WizDescription.
		/// </summary>
		public string WizDescription { get { return descriptionLabel.Text; } set { descriptionLabel.Text = value ?? ""; } }

		/// <summary>Flat white look with Segoe UI text and light grey lines.</summary>
		public void LookLikeDynamics2013()
		{
			headingColor = Color.White;
			contentColor = Color.White;
			navigationColor = Color.FromArgb(242, 242, 242);
			buttonBackColor = Color.White;
			buttonTextColor = Color.FromArgb(51, 51, 51);
			titleFont = new Font("Segoe UI", 14F, FontStyle.Regular);
			titleFontColor = Color.FromArgb(0, 114, 198);
			descriptionFont = new Font("Segoe UI", 9F, FontStyle.Regular);
			descriptionFontColor = Color.FromArgb(102, 102, 102);
			splitTopColor = Color.FromArgb(217, 217, 217);
			splitBottomColor = Color.FromArgb(217, 217, 217);
			splitBottomVisible = true;
			flatButtons = true;
			ApplyLook();
		}

		#endregion

		/// <summary>Whether the Cancel button is shown and ends the wizard.</summary>
		public bool AllowQuit { get { return allowQuit; } set { allowQuit = value; RefreshButtons(); } }

		/// <summary>Whether the Help button is shown (when the page's buttons include it).</summary>
		public bool HelpAvailable { get { return helpAvailable; } set { helpAvailable = value; RefreshButtons(); } }

		/// <summary>The folder of the help files named by the pages' WizGetHelp.</summary>
		public string HelpPath { get; set; }

		public IWizardFactory WizardFactory { get { return factory; } }

		/// <summary>The page on screen, or null.</summary>
		public WizardPage CurrentPage { get { return current; } }

		public void Init(IWizardFactory factory)
		{
			Init(factory, null);
		}

		/// <summary>
		/// Starts the wizard over with the factory: its first page is shown at once if the
		/// control is loaded, else when it loads.
		/// </summary>
		public void Init(IWizardFactory factory, string[] sections)
		{
			this.factory = factory;
			Sections = sections;
			history.Clear();
			if (current != null)
			{
				content.Controls.Remove(current);
				current = null;
			}
			RefreshPage();
			if (loaded)
			{
				Start();
			}
		}

		/// <summary>Moves on as if the user clicked Next (whether or not the button is enabled).</summary>
		public void ClickNextButton()
		{
			GoNext(WizardButton.Next);
		}

		/// <summary>
		/// Lets a page tell the host that a submission succeeded: raises OnSuccessfulSubmission.
		/// </summary>
		public void SuccessfulSubmissionCompleted(object sender, string atlasJurisdiction, string atlasType,
			DateTime periodBegin, DateTime periodEnd, string submissionType, bool flag)
		{
			SuccessfulSubmissionDelegate handler = OnSuccessfulSubmission;
			if (handler != null)
			{
				handler(sender, atlasJurisdiction, atlasType, periodBegin, periodEnd, submissionType, flag);
			}
		}

		#region Navigation

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			loaded = true;
			Start();
		}

		private void Start()
		{
			if (factory == null || current != null)
			{
				return;
			}
			Guard(delegate
			{
				WizardPage first = factory.GetFirst();
				if (first != null)
				{
					ShowPage(first, NavigationDirection.Next);
				}
			});
		}

		private void GoNext(WizardButton pressed)
		{
			Guard(delegate
			{
				WizardPage page = current;
				if (page == null || !page.WizLeavingPage(NavigationDirection.Next))
				{
					return;
				}
				WizardPage next = factory.GetNext(PageId(page));
				if (next == null)
				{
					EndWizard(pressed);
					return;
				}
				history.Push(page);
				try
				{
					ShowPage(next, NavigationDirection.Next);
				}
				catch
				{
					history.Pop();
					throw;
				}
			});
		}

		private void GoBack()
		{
			Guard(delegate
			{
				if (current == null || history.Count == 0 || !current.WizLeavingPage(NavigationDirection.Back))
				{
					return;
				}
				WizardPage previous = history.Pop();
				try
				{
					ShowPage(previous, NavigationDirection.Previous);
				}
				catch
				{
					history.Push(previous);
					throw;
				}
			});
		}

		private void Finish()
		{
			Guard(delegate
			{
				if (current == null || current.WizLeavingPage(NavigationDirection.Next))
				{
					EndWizard(WizardButton.Finish);
				}
			});
		}

		private void Cancel()
		{
			Guard(delegate
			{
				if (allowQuit && (current == null || current.WizLeavingPage(NavigationDirection.Back)))
				{
					RaiseQuit(WizardButton.Cancel);
				}
			});
		}

		private void EndWizard(WizardButton last)
		{
			BaseWizardFactory saving = factory as BaseWizardFactory;
			if (saving != null)
			{
				saving.SaveState();
			}
			RaiseQuit(last);
		}

		private void RaiseQuit(WizardButton last)
		{
			WizardFinishDelegate handler = OnWizardQuit;
			if (handler != null)
			{
				handler(this, last);
			}
		}

		private void ShowPage(WizardPage page, NavigationDirection nd)
		{
			WizardPage previous = current;
			current = page;
			try
			{
				page.Attach(this);
				page.WizLoadState(StateFor(page));
				ResetButtons();
				page.WizSetupPage(nd);
			}
			catch
			{
				current = previous;
				RefreshPage();
				throw;
			}
			content.SuspendLayout();
			if (previous != null && previous != page)
			{
				content.Controls.Remove(previous);
			}
			page.Dock = DockStyle.Fill;
			if (page.Parent != content)
			{
				content.Controls.Add(page);
			}
			page.Visible = true;
			content.ResumeLayout();
			if (!shownPages.Contains(page))
			{
				shownPages.Add(page);
			}
			RefreshPage();

			// The page's actions run once it is on screen.
			if (IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(delegate { RunPageActions(page, nd); }));
			}
			else
			{
				RunPageActions(page, nd);
			}
		}

		private void RunPageActions(WizardPage page, NavigationDirection nd)
		{
			if (page != current || IsDisposed)
			{
				return;
			}
			Guard(delegate
			{
				page.WizPerformPageAction(nd);
				if (page == current)
				{
					page.WizPerformDelayedAction();
				}
			});
		}

		/// <summary>
		/// The factory's state named by the page's StateName (its type's or a base type's name),
		/// else the factory's main state.
		/// </summary>
		private WizardState StateFor(WizardPage page)
		{
			BaseWizardFactory known = factory as BaseWizardFactory;
			if (known != null)
			{
				return known.FindState(page.StateName);
			}
			return factory.GetState();
		}

		private void ShowHelp()
		{
			string target = HelpPath ?? "";
			try
			{
				string topic = current != null ? current.WizGetHelp() : null;
				if (!string.IsNullOrEmpty(topic))
				{
					target = Path.Combine(target, Path.HasExtension(topic) ? topic : topic + ".htm");
				}
				if (target.Length > 0)
				{
					Process.Start(target);
				}
			}
			catch (Exception ex)
			{
				Logger.WriteToLog(ex, "Unable to open the wizard help " + target);
			}
		}

		/// <summary>
		/// Runs a user action; an error is logged and shown, and the wizard stays where it is.
		/// </summary>
		private void Guard(MethodInvoker action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				Logger.WriteToLog(ex, "Error in the wizard" + (current != null ? " on page " + PageId(current) : ""));
				MessageBox.Show("The wizard could not continue: " + ex.Message, "Wizard",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private static string PageId(WizardPage page)
		{
			return page.GetType().Name;
		}

		#endregion

		internal void SetButtonEnabled(WizardPage page, WizardButton button, bool enabled)
		{
			if (page == current)
			{
				ButtonFor(button).Enabled = enabled;
			}
		}

		internal void PageChanged(WizardPage page)
		{
			if (page == current)
			{
				RefreshPage();
			}
		}

		private void ResetButtons()
		{
			bBack.Enabled = history.Count > 0;
			bNext.Enabled = true;
			bFinish.Enabled = true;
			bCancel.Enabled = true;
			bHelp.Enabled = true;
		}

		private void RefreshPage()
		{
			WizTitle = current != null ? current.WizTitle : "";
			WizDescription = current != null ? current.WizDescription : "";
			RefreshButtons();
		}

		/// <summary>
		/// Shows the page's buttons (else the default ones), right-aligned in the order Back,
		/// Next, Finish, Cancel, with Help at the left.
		/// </summary>
		private void RefreshButtons()
		{
			WizardButton[] shown = (current != null ? current.DisplayButtons : null) ?? displayButtons ?? new WizardButton[0];
			int top = (navigation.ClientSize.Height - bNext.Height) / 2;
			int right = navigation.ClientSize.Width - 10;
			foreach (Button b in new Button[] { bCancel, bFinish, bNext, bBack })
			{
				bool visible = Array.IndexOf(shown, (WizardButton)b.Tag) >= 0 && (b != bCancel || allowQuit);
				b.Visible = visible;
				if (visible)
				{
					right -= b.Width;
					b.Location = new Point(right, top);
					right -= b == bNext ? 2 : 8;
				}
			}
			bHelp.Visible = helpAvailable && Array.IndexOf(shown, WizardButton.Help) >= 0;
			bHelp.Location = new Point(10, top);
		}

		private void ApplyLook()
		{
			header.Visible = topBarVisible && pageLayout == WizardPageLayout.Description;
			headerLine.Visible = header.Visible;
			header.BackColor = headingColor;
			header.BackgroundImage = topImage;
			titleLabel.Font = titleFont;
			titleLabel.ForeColor = titleFontColor;
			titleLabel.Height = titleFont.Height + 10;
			descriptionLabel.Font = descriptionFont;
			descriptionLabel.ForeColor = descriptionFontColor;
			thumbnail.Image = thumbnailImage ?? titleImage;
			thumbnail.Visible = thumbnail.Image != null;
			thumbnail.Dock = thumbnailOrientation == Orientation.Horizontal ? DockStyle.Left : DockStyle.Right;
			headerLine.BackColor = splitTopColor;
			bottomLine.BackColor = splitBottomColor;
			bottomLine.Visible = splitBottomVisible;
			content.BackColor = contentColor;
			navigation.BackColor = navigationColor;
			foreach (Button b in new Button[] { bBack, bNext, bFinish, bCancel, bHelp })
			{
				b.FlatStyle = flatButtons ? FlatStyle.Flat : FlatStyle.Standard;
				b.BackColor = buttonBackColor.IsEmpty ? SystemColors.Control : buttonBackColor;
				b.ForeColor = buttonTextColor.IsEmpty ? SystemColors.ControlText : buttonTextColor;
			}
			RefreshButtons();
		}

		private void SetupButton(Button button, string text, WizardButton kind, EventHandler click)
		{
			button.Text = text;
			button.Tag = kind;
			button.Size = new Size(80, 25);
			button.Click += click;
			navigation.Controls.Add(button);
		}

		private Button ButtonFor(WizardButton button)
		{
			switch (button)
			{
				case WizardButton.Back: return bBack;
				case WizardButton.Next: return bNext;
				case WizardButton.Finish: return bFinish;
				case WizardButton.Cancel: return bCancel;
				default: return bHelp;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Pages shown earlier are no longer children of the content panel.
				foreach (WizardPage page in shownPages)
				{
					if (page.Parent != content && !page.IsDisposed)
					{
						page.Dispose();
					}
				}
				shownPages.Clear();
			}
			base.Dispose(disposing);
		}
	}
}
