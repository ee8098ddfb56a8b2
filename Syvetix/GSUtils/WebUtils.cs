using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syvetix.GSUtils
{
	public class WebUtils
	{
		/// <summary>
		/// Shows the page in a browser window of its own, until the user closes it.
		/// </summary>
		public static void ShowWebPopup(string url, string title)
		{
			using (Form popup = new Form { Text = title, ClientSize = new Size(640, 480), StartPosition = FormStartPosition.CenterParent })
			{
				WebBrowser browser = new WebBrowser { Dock = DockStyle.Fill };
				popup.Controls.Add(browser);
				browser.Navigate(url);
				popup.ShowDialog();
			}
		}
	}
}
