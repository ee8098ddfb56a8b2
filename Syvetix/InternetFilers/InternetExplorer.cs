using System;

namespace Syvetix.InternetFilers
{
	/// <summary>
	/// The browser that an automatic upload drives through an agency's web pages: the document it
	/// shows now, and the page state (__VIEWSTATE) that the page's form posts back. It shows no
	/// page until one is loaded into Document.
	/// </summary>
	public class InternetExplorer
	{
		public mshtml.IHTMLDocument2 Document { get; set; }

		/// <summary>
		/// The value of the document's __VIEWSTATE input, or null when there is none (or no
		/// document); encoded, the value as a form posts it.
		/// </summary>
		public string GetViewState(bool encoded)
		{
			if (Document == null || Document.body == null)
			{
				return null;
			}
			foreach (mshtml.IHTMLElement node in Document.body.all)
			{
				if (node.tagName.ToLower() == "input" && node.id == "__VIEWSTATE")
				{
					string value = (string)node.getAttribute("value", 0);
					return encoded ? Uri.EscapeDataString(value ?? "") : value;
				}
			}
			return null;
		}
	}
}
