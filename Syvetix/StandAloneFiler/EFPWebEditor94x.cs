using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// Advanced mode's editor of a 94x filing snapshot: the maker's editor page in a browser
	/// window over the given part of the screen.
	/// </summary>
	public class EFPWebEditor94x : Form
	{
		public EFPWebEditor94x(string url, Rectangle bounds)
		{
			WebBrowser browser = new WebBrowser { Dock = DockStyle.Fill };
			Controls.Add(browser);
			StartPosition = FormStartPosition.Manual;
			Bounds = bounds;
			Text = "Form 94x Editor";
			browser.Navigate(url);
		}
	}
}
