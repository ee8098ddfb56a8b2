/*
 * Builds a plain-text e-file by running a spec. Field shapes each field's text and keeps a trimmed
 * copy in friendlyFields. Write appends each top-level result to output as one CRLF line and
 * flushes the collected fields as one tab-separated friendly line. Both buffers are encoded once
 * Execute returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Syvetix.EFP
{
    /// <summary>
    /// Writes a text e-file: each result that reaches the top of the spec (a Record) is one line.
    /// The friendly detail holds a line per record too: its fields, trimmed and tab-separated.
    /// </summary>
    public class EFileCreatorText : EFileCreator
    {
        private readonly StringBuilder output = new StringBuilder();
        private readonly StringBuilder friendly = new StringBuilder();
        /// <summary>
        /// Trimmed field values gathered since the last Write, which joins and then clears them.
        /// </summary>
        private readonly List<string> friendlyFields = new List<string>();

        public override string CreatorType
        {
            get { return "Text"; }
        }

        public override byte[] CreateEFile(byte[] spec, IDataProvider dataProvider, ref byte[] friendlyEFile, bool validateOnly = false)
        {
            this.dataProvider = dataProvider;
            Execute(spec);
            // Encoding.ASCII turns any non-ASCII character into '?'.
            friendlyEFile = Encoding.ASCII.GetBytes(friendly.ToString());
            return Encoding.ASCII.GetBytes(output.ToString());
        }

        protected override void Write(object value)
        {
            output.Append(ToText(value)).Append("\r\n");
            // A top-level value written without Field calls adds no friendly line, so the friendly
            // text can have fewer lines than the e-file.
            if (friendlyFields.Count > 0)
            {
                friendly.Append(string.Join("\t", friendlyFields)).Append("\r\n");
                friendlyFields.Clear();
            }
        }

        [Method("A record of the file: its fields, written as one line.")]
        public string Record(string value)
        {
            return value ?? "";
        }

        [Method("A field of a record: the value cut or padded to Length (0 keeps it as it is), aligned Left or Right and padded with Pad.")]
        public string Field(string value, int Length = 0, string Align = "Left", char Pad = ' ')
        {
            value = value ?? "";
            // The friendly copy is taken before cutting or padding, so it holds the whole value.
            friendlyFields.Add(value.Trim());
            if (Length <= 0)
            {
                return value;
            }
            if (value.Length > Length)
            {
                // Example: "12345" with Length 3 gives "345" when Right and "123" when Left.
                return Align == "Right" ? value.Substring(value.Length - Length) : value.Substring(0, Length);
            }
            // Example: "7" with Length 3, Pad '0' and Right gives "007".
            return Align == "Right" ? value.PadLeft(Length, Pad) : value.PadRight(Length, Pad);
        }
    }
}
