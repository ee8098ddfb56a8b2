// Stand-in for the browser engine's document object model (the COM library mshtml), which can't
// be had here: the interfaces with the members the suite calls. No browser implements them on
// this machine.
using System.Collections;

namespace mshtml
{
	public interface IHTMLDocument2
	{
		IHTMLElement body { get; }
	}

	public interface IHTMLElement
	{
		string tagName { get; }
		string id { get; }
		/// <summary>Every element inside this one.</summary>
		ICollection all { get; }
		object getAttribute(string strAttributeName, int lFlags);
	}
}
