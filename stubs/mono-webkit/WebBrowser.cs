// Stand-in for a browser engine (a renderer), which Mono lacks: the engine that Mono's
// System.Windows.Forms.WebBrowser loads from the assembly "mono-webkit" when MONO_BROWSER_ENGINE
// is "webkit". It keeps the document's text and draws no HTML: going to a local file (a path or a
// file: address) loads that file's text, any other address an empty document; Write appends to
// it; the document element's OuterHTML is the text. The text, without its tags, is shown in a
// read-only text box filling the browser's control. Every other member does nothing or throws
// NotSupportedException.
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
	public class WebBrowser : IWebBrowser, INavigation
	{
		private RichTextBox view;
		private Document document;

		public bool Load(IntPtr handle, int width, int height)
		{
			Control control = Control.FromHandle(handle);
			if (control == null)
				return false;
			view = new RichTextBox { ReadOnly = true, Dock = DockStyle.Fill };
			control.Controls.Add(view);
			return true;
		}

		public void Go(string url)
		{
			string path = url;
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
				path = uri.LocalPath;
			bool local = File.Exists(path);
			document = new Document(this, local ? File.ReadAllText(path) : "", local ? new Uri(Path.GetFullPath(path)).AbsoluteUri : url);
			Show();
			if (LoadFinished != null)
				LoadFinished(this, new LoadFinishedEventArgs(document.Url));
		}

		/// <summary>
		/// Shows the document's text without its tags, styles and scripts: a line for each paragraph,
		/// break, heading and row, a tab after each cell.
		/// </summary>
		internal void Show()
		{
			string text = Regex.Replace(document.OuterHTML, @"<(style|script)\b.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace(text, @"<(/td|td\s*/)\s*>", "\t", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<(br|/p|/li|/tr|/div|/h\d)\b[^>]*>", "\r\n", RegexOptions.IgnoreCase);
			view.Text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
		}

		public IDocument Document { get { return document; } }
		public INavigation Navigation { get { return this; } }
		public bool Initialized { get { return view != null; } }

		public void Activate() { }
		public void Deactivate() { }
		public void FocusIn(FocusOption focus) { }
		public void FocusOut() { }
		public void Resize(int width, int height) { }
		public void Shutdown() { }
		public void Stop() { }
		public void Reload() { }
		public void Reload(ReloadOption option) { }

		public void ExecuteScript(string script) { throw new NotSupportedException(); }
		public void Render(byte[] data) { throw new NotSupportedException(); }
		public void Render(string html) { throw new NotSupportedException(); }
		public void Render(string html, string uri, string contentType) { throw new NotSupportedException(); }
		public bool Offline { get { return false; } set { throw new NotSupportedException(); } }
		public IWindow Window { get { throw new NotSupportedException(); } }

		public bool Back() { throw new NotSupportedException(); }
		public bool Forward() { throw new NotSupportedException(); }
		public void Go(int index) { throw new NotSupportedException(); }
		public void Go(int index, bool relative) { throw new NotSupportedException(); }
		public void Go(string url, LoadFlags flags) { Go(url); }
		public void Home() { throw new NotSupportedException(); }
		public bool CanGoBack { get { return false; } }
		public bool CanGoForward { get { return false; } }
		public int HistoryCount { get { return 0; } }

		public event AlertEventHandler Alert;
		public event ContextMenuEventHandler ContextMenuShown;
		public event CreateNewWindowEventHandler CreateNewWindow;
		public event EventHandler Focus;
		public event NodeEventHandler KeyDown;
		public event NodeEventHandler KeyPress;
		public event NodeEventHandler KeyUp;
		public event LoadCommitedEventHandler LoadCommited;
		public event LoadFinishedEventHandler LoadFinished;
		public event LoadStartedEventHandler LoadStarted;
		public event NodeEventHandler MouseClick;
		public event NodeEventHandler MouseDoubleClick;
		public event NodeEventHandler MouseDown;
		public event NodeEventHandler MouseEnter;
		public event NodeEventHandler MouseLeave;
		public event NodeEventHandler MouseMove;
		public event NodeEventHandler MouseUp;
		public event NavigationRequestedEventHandler NavigationRequested;
		public event ProgressChangedEventHandler ProgressChanged;
		public event SecurityChangedEventHandler SecurityChanged;
		public event StatusChangedEventHandler StatusChanged;
	}
}
