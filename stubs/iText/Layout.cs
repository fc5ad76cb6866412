// Replacement for the few iText 7 layout classes and members (iText.Layout.*) that src/ calls:
// placing one line of text on a page, drawn by the served package iTextSharp.LGPLv2.Core.
using System;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Pdf;
using iText.Layout.Element;
using iText.Layout.Properties;

namespace iText.Layout.Properties
{
    /// <summary>
    /// This stub offers only CENTER, unlike iText 7, which also has LEFT, RIGHT, JUSTIFIED and
    /// JUSTIFIED_ALL.
    /// </summary>
    public enum TextAlignment
    {
        CENTER
    }

    public enum VerticalAlignment
    {
        BOTTOM,
        MIDDLE
    }
}

namespace iText.Layout
{
    public class Style
    {
        internal bool Bold;

        public Style SetBold()
        {
            Bold = true;
            return this;
        }
    }

    public class Document
    {
        private readonly PdfDocument pdfDocument;

        public Document(PdfDocument pdfDoc)
        {
            pdfDocument = pdfDoc;
        }

        /// <summary>Draws the paragraph's text on page pageNumber, anchored at (x, y) as the alignments say.</summary>
        public Document ShowTextAligned(Paragraph p, float x, float y, int pageNumber, TextAlignment textAlign, VerticalAlignment vertAlign, float radAngle)
        {
            Text text = p.Text;
            var font = text.Font.Create(text.Bold);
            float ascent = font.GetAscentPoint(text.Value, text.FontSize);
            float descent = font.GetDescentPoint(text.Value, text.FontSize);
            float baseline = vertAlign == VerticalAlignment.BOTTOM ? y - descent : y - (ascent + descent) / 2;

            var content = pdfDocument.OverContent(pageNumber);
            content.SaveState();
            content.SetColorFill(text.Color.Value);
            content.BeginText();
            content.SetFontAndSize(font, text.FontSize);
            // textAlign is ignored in this stub: the text is always centred on x, unlike iText 7,
            // which places it left, centred or right as textAlign says.
            content.ShowTextAligned(iTextSharp.text.Element.ALIGN_CENTER, text.Value, x, baseline, (float)(radAngle * 180 / Math.PI));
            content.EndText();
            content.RestoreState();
            return this;
        }
    }
}

namespace iText.Layout.Element
{
    public class Text
    {
        internal readonly string Value;
        internal Color Color = ColorConstants.BLACK;
        internal PdfFont Font = PdfFontFactory.CreateFont("Helvetica");
        internal float FontSize = 12;
        internal bool Bold;

        public Text(string text)
        {
            Value = text;
        }

        public Text SetFontColor(Color fontColor)
        {
            Color = fontColor;
            return this;
        }

        public Text SetFont(PdfFont font)
        {
            Font = font;
            return this;
        }

        public Text SetFontSize(float fontSize)
        {
            FontSize = fontSize;
            return this;
        }

        public Text AddStyle(Style style)
        {
            Bold |= style.Bold;
            return this;
        }
    }

    public class Paragraph
    {
        internal readonly Text Text;

        public Paragraph(Text text)
        {
            Text = text;
        }
    }
}
