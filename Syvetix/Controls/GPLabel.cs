using System.Windows.Forms;

namespace Syvetix.Controls
{
	/// <summary>
	/// A label in the look of the accounting package's windows.
	/// </summary>
	public class GPLabel : Label
	{
	}
}
