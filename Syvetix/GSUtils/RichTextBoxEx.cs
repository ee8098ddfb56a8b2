using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Syvetix.GSUtils
{
	/// <summary>
	/// A rich text box whose text can hold links: InsertLink writes the link's text at the
	/// selection, and a click on it raises LinkClicked with "text#url".
	/// </summary>
	public class RichTextBoxEx : RichTextBox
	{
		public enum AdvRichTextBulletType
		{
			None,
			Normal,
			Number
		}

		public enum AdvRichTextBulletStyle
		{
			Plain,
			Period
		}

		private class Link
		{
			public int Start;
			public string Text;
			public string Url;
		}

		private readonly List<Link> links = new List<Link>();

		public int BulletNumberStart { get; set; }
		public AdvRichTextBulletStyle BulletStyle { get; set; }
		public AdvRichTextBulletType BulletType { get; set; }

		public void InsertLink(string text, string url)
		{
			links.Add(new Link { Start = SelectionStart, Text = text, Url = url });
			SelectedText = text;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			int at = GetCharIndexFromPosition(e.Location);
			foreach (Link link in links)
			{
				if (at >= link.Start && at < link.Start + link.Text.Length)
				{
					OnLinkClicked(new LinkClickedEventArgs(link.Text + "#" + link.Url));
					return;
				}
			}
		}
	}
}
