/*
 * Shows the user an error or an information message in a modal box with a single OK button.
 */
using System.Windows.Forms;

namespace Syvetix.GSUtils
{
	public class VisualUtils
	{
		public static void ShowError(string message, string title)
		{
			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowInfo(string message, string title)
		{
			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
