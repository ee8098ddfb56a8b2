/*
 * Produces a PDF by running a spec against a document held for the run. CreatePdf opens the
 * template, or starts an empty document when there is none. Execute then drives Field, which sets
 * form fields, and Text, which draws strings on pages. Afterwards CreatePdf adds a page if none
 * exist, flags form appearances for redrawing and saves to bytes. The private font resolver maps
 * the family names drawn by Text to TrueType files found on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.AcroForms;
using PdfSharp.Pdf.IO;

namespace Syvetix.EFP
{
    /// <summary>
    /// Fills a PDF template as its spec says: Field sets a form field of the template, Text writes
    /// at a position of a page (points from the top left). Without a template it writes on blank
    /// letter-size pages. The spec's loops and totals are those of every e-file creator.
    /// </summary>
    public class PdfCreator : EFileCreator
    {
        /// <summary>
        /// What the PDF is filed as.
        /// </summary>
        public enum PDFTypes
        {
            Form,
            DetailFile,
            Instructions
        }

        /// <summary>
        /// Set by CreatePdf before Execute. Field and Text rely on it, so they only work while a
        /// spec runs through CreatePdf.
        /// </summary>
        private PdfDocument document;

        public PdfCreator()
        {
            FileName = "file.pdf";
        }

        public PDFTypes PDFType { get; private set; }

        public override string CreatorType
        {
            get { return "PDF"; }
        }

        public override byte[] CreateEFile(byte[] spec, IDataProvider dataProvider, ref byte[] friendlyEFile, bool validateOnly = false)
        {
            // No template is passed. friendlyEFile is left unchanged and validateOnly is not used.
            return CreatePdf(spec, null, dataProvider);
        }

        public byte[] CreatePdf(byte[] spec, byte[] pdfTemplate, IDataProvider dataProvider)
        {
            // The resolver is process-wide, so it is set only when no resolver is set yet, and an
            // existing one is kept.
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new SystemFontResolver();
            }
            this.dataProvider = dataProvider;
            // A template is opened in Modify mode so its fields and pages can be changed and
            // saved.
            document = pdfTemplate == null ? new PdfDocument() : PdfReader.Open(new MemoryStream(pdfTemplate), PdfDocumentOpenMode.Modify);
            Execute(spec);
            // Guarantees the saved document has at least one page, even when the spec drew nothing
            // on a blank document.
            if (document.PageCount == 0)
            {
                document.AddPage();
            }
            if (document.AcroForm != null)
            {
                // Asks PDF viewers to draw the form fields from the values set by Field.
                document.AcroForm.Elements["/NeedAppearances"] = new PdfBoolean(true);
            }
            using (MemoryStream stream = new MemoryStream())
            {
                // false leaves the MemoryStream open so ToArray can read it afterwards.
                document.Save(stream, false);
                return stream.ToArray();
            }
        }

        [Method("Sets what the PDF is filed as: Form, DetailFile or Instructions.")]
        public void SetPDFType(PDFTypes value)
        {
            PDFType = value;
        }

        [Method("Sets the form field Name of the template to the value.")]
        public void Field(string Name, string value)
        {
            // A template without a form and a missing field name both end in the
            // ArgumentException.
            PdfAcroField field = document.AcroForm == null ? null : document.AcroForm.Fields[Name];
            if (field == null)
            {
                throw new ArgumentException("The template has no field " + Name + ".");
            }
            // Only "true", "True" and "1" check the box. Any other value, including null, unchecks
            // it.
            if (field is PdfCheckBoxField)
            {
                ((PdfCheckBoxField)field).Checked = value == "true" || value == "True" || value == "1";
            }
            else
            {
                field.Value = new PdfString(value ?? "");
            }
        }

        [Method("Writes the value at X, Y (points from the top left) of Page (1 is the first; a page past the last is added).")]
        public void Text(string value, double X, double Y, int Page = 1, double Size = 10, string Align = "Left")
        {
            // Example: Page 3 on a one-page document adds two blank pages. A Page below 1 fails at
            // the page index.
            while (document.PageCount < Page)
            {
                document.AddPage();
            }
            using (XGraphics graphics = XGraphics.FromPdfPage(document.Pages[Page - 1]))
            {
                // The family name is resolved to a file by SystemFontResolver unless another
                // resolver was set first.
                XFont font = new XFont("DejaVu Sans", Size);
                // With Right alignment, X marks the right edge of the text.
                XStringFormat format = Align == "Right" ? XStringFormats.TopRight : XStringFormats.TopLeft;
                graphics.DrawString(value ?? "", font, XBrushes.Black, new XPoint(X, Y), format);
            }
        }

        /// <summary>
        /// Finds every font in the system's TrueType fonts (DejaVu Sans where the family is missing).
        /// </summary>
        private class SystemFontResolver : IFontResolver
        {
            private static readonly string[] folders = { "/usr/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) };

            private static IEnumerable<string> Fonts
            {
                get
                {
                    // Empty paths, such as a missing special folder, are skipped. The folders are
                    // scanned again on every read of Fonts.
                    return folders.Where(f => f.Length > 0 && Directory.Exists(f)).SelectMany(f => Directory.GetFiles(f, "*.ttf", SearchOption.AllDirectories));
                }
            }

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                // Example: "DejaVu Sans" in bold looks for a file named DejaVuSans-Bold. Italic is
                // not used in the name.
                string name = familyName.Replace(" ", "") + (bold ? "-Bold" : "");
                string file = Fonts.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase))
                    ?? Fonts.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals("DejaVuSans", StringComparison.OrdinalIgnoreCase))
                    ?? Fonts.First();
                return new FontResolverInfo(file);
            }

            public byte[] GetFont(string faceName)
            {
                // faceName is the file path that ResolveTypeface put into FontResolverInfo.
                return File.ReadAllBytes(faceName);
            }
        }
    }
}
