// Part of the browser engine stand-in (see WebBrowser.cs): the document, which is also its own
// document element. It holds the document's text; its other members throw NotSupportedException.
using System;
using System.IO;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
	public class Document : IDocument, IElement
	{
		private readonly WebBrowser browser;
		private string text;

		public Document(WebBrowser browser, string text, string url)
		{
			this.browser = browser;
			this.text = text;
			Url = url;
		}

		public string Url { get; private set; }

		public void Write(string text)
		{
			this.text += text;
			browser.Show();
		}

		public string OuterHTML
		{
			get { return text; }
			set
			{
				text = value;
				browser.Show();
			}
		}

		/// <summary>
		/// Gives the document itself, unlike a browser DOM, where the document element is the root
		/// element and a node apart from the document, so here callers reach the same object
		/// through both interfaces.
		/// </summary>
		public IElement DocumentElement { get { return this; } }
		public IDocument Owner { get { return this; } }

		public IAttribute CreateAttribute(string name) { throw new NotSupportedException(); }
		public IElement CreateElement(string tagName) { throw new NotSupportedException(); }
		public IElement GetElement(int x, int y) { throw new NotSupportedException(); }
		public IElement GetElementById(string id) { throw new NotSupportedException(); }
		public IElementCollection GetElementsByTagName(string id) { throw new NotSupportedException(); }
		public string InvokeScript(string script) { throw new NotSupportedException(); }
		public IElement Active { get { throw new NotSupportedException(); } }
		public string ActiveLinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IElementCollection Anchors { get { throw new NotSupportedException(); } }
		public IElementCollection Applets { get { throw new NotSupportedException(); } }
		public string BackColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string Background { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IElement Body { get { throw new NotSupportedException(); } }
		public string Charset { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string Cookie { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IDocumentType DocType { get { throw new NotSupportedException(); } }
		public string Domain { get { throw new NotSupportedException(); } }
		public string ForeColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IElementCollection Forms { get { throw new NotSupportedException(); } }
		public IElementCollection Images { get { throw new NotSupportedException(); } }
		public IDOMImplementation Implementation { get { throw new NotSupportedException(); } }
		public string LinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IElementCollection Links { get { throw new NotSupportedException(); } }
		public IStylesheetList Stylesheets { get { throw new NotSupportedException(); } }
		public string Title { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string VisitedLinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IWindow Window { get { throw new NotSupportedException(); } }
		public event EventHandler LoadStopped;

		public IElement AppendChild(IElement child) { throw new NotSupportedException(); }
		/// <summary>
		/// Blur, Focus and ScrollIntoView do nothing in this stub, where a real engine would move
		/// the focus or scroll the view.
		/// </summary>
		public void Blur() { }
		public void Focus() { }
		public string GetAttribute(string name) { throw new NotSupportedException(); }
		public bool HasAttribute(string name) { throw new NotSupportedException(); }
		public void ScrollIntoView(bool alignWithTop) { }
		public void SetAttribute(string name, string value) { throw new NotSupportedException(); }
		public IElementCollection All { get { throw new NotSupportedException(); } }
		public IElementCollection Children { get { throw new NotSupportedException(); } }
		public int ClientHeight { get { throw new NotSupportedException(); } }
		public int ClientWidth { get { throw new NotSupportedException(); } }
		public Stream ContentStream { get { throw new NotSupportedException(); } }
		public bool Disabled { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string InnerHTML { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string InnerText { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public int OffsetHeight { get { throw new NotSupportedException(); } }
		public int OffsetLeft { get { throw new NotSupportedException(); } }
		public IElement OffsetParent { get { throw new NotSupportedException(); } }
		public int OffsetTop { get { throw new NotSupportedException(); } }
		public int OffsetWidth { get { throw new NotSupportedException(); } }
		public string OuterText { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public int ScrollHeight { get { throw new NotSupportedException(); } }
		public int ScrollLeft { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public int ScrollTop { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public int ScrollWidth { get { throw new NotSupportedException(); } }
		public string Style { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public int TabIndex { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string TagName { get { throw new NotSupportedException(); } }

		public INode AppendChild(INode child) { throw new NotSupportedException(); }
		/// <summary>
		/// The handlers are dropped without being stored, so they are never called, unlike a real
		/// engine, which calls them when the named event fires.
		/// </summary>
		public void AttachEventHandler(string eventName, Delegate handler) { }
		public void AttachEventHandler(string eventName, EventHandler handler) { }
		public void DetachEventHandler(string eventName, Delegate handler) { }
		public void DetachEventHandler(string eventName, EventHandler handler) { }
		public void FireEvent(string eventName) { throw new NotSupportedException(); }
		public INode InsertBefore(INode newChild, INode refChild) { throw new NotSupportedException(); }
		public INode RemoveChild(INode child) { throw new NotSupportedException(); }
		public INode ReplaceChild(INode newChild, INode oldChild) { throw new NotSupportedException(); }
		public IntPtr AccessibleObject { get { throw new NotSupportedException(); } }
		public IAttributeCollection Attributes { get { throw new NotSupportedException(); } }
		public INodeList ChildNodes { get { throw new NotSupportedException(); } }
		public INode FirstChild { get { throw new NotSupportedException(); } }
		public INode LastChild { get { throw new NotSupportedException(); } }
		public string LocalName { get { throw new NotSupportedException(); } }
		public INode Next { get { throw new NotSupportedException(); } }
		public INode Parent { get { throw new NotSupportedException(); } }
		public INode Previous { get { throw new NotSupportedException(); } }
		public NodeType Type { get { return NodeType.Document; } }
		public string Value { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

		/// <summary>
		/// This stub never raises these events or LoadStopped, though a real engine raises them on
		/// user input and when loading ends.
		/// </summary>
		public event NodeEventHandler Click;
		public event NodeEventHandler DoubleClick;
		public event NodeEventHandler KeyDown;
		public event NodeEventHandler KeyPress;
		public event NodeEventHandler KeyUp;
		public event NodeEventHandler MouseDown;
		public event NodeEventHandler MouseEnter;
		public event NodeEventHandler MouseLeave;
		public event NodeEventHandler MouseMove;
		public event NodeEventHandler MouseOver;
		public event NodeEventHandler MouseUp;
		public event NodeEventHandler OnBlur;
		public event NodeEventHandler OnFocus;
	}
}
