// Stand-in for Excel's automation library (Microsoft.Office.Interop.Excel), which no package
// registry serves here and which needs Excel itself: the members the suite calls. There is no
// Excel on this machine, so starting it fails as it does where Excel is not installed, and the
// callers' own fallback runs.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlTextParsingType
	{
		xlDelimited = 1,
		xlFixedWidth = 2
	}

	public enum XlTextQualifier
	{
		xlTextQualifierDoubleQuote = 1,
		xlTextQualifierNone = -4142,
		xlTextQualifierSingleQuote = 2
	}

	public class Application
	{
		public Application()
		{
			throw new COMException("Excel is not installed on this machine.");
		}

		public Workbooks Workbooks { get; private set; }

		public bool Visible { get; set; }
	}

	public class Workbooks
	{
		public void OpenText(object Filename, object Origin, object StartRow, object DataType, object TextQualifier,
			object ConsecutiveDelimiter, object Tab, object Semicolon, object Comma, object Space, object Other,
			object OtherChar, object FieldInfo, object TextVisualLayout, object DecimalSeparator,
			object ThousandsSeparator, object TrailingMinusNumbers, object Local)
		{
		}
	}
}
