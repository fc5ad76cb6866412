// Replacement for the few iText 7 kernel classes and members (iText.Kernel.*) that src/ calls.
// Reading, copying pages and stamping are done by the served package iTextSharp.LGPLv2.Core.
using System;
using System.IO;
using iTextSharp.text.pdf;

namespace iText.Kernel.Exceptions
{
    public class BadPasswordException : Exception
    {
        public BadPasswordException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}

namespace iText.Kernel.Colors
{
    public class Color
    {
        internal readonly iTextSharp.text.BaseColor Value;

        internal Color(iTextSharp.text.BaseColor value)
        {
            Value = value;
        }
    }

    public static class ColorConstants
    {
        public static readonly Color BLACK = new Color(iTextSharp.text.BaseColor.Black);
    }
}

namespace iText.Kernel.Font
{
    public class PdfFont
    {
        internal readonly string Name;

        internal PdfFont(string name)
        {
            Name = name;
        }

        internal BaseFont Create(bool bold)
        {
            return BaseFont.CreateFont(bold ? Name + "-Bold" : Name, BaseFont.WINANSI, false);
        }
    }

    public static class PdfFontFactory
    {
        /// <summary>Takes the name of one of the standard fonts, such as "Helvetica".</summary>
        public static PdfFont CreateFont(string fontProgram)
        {
            // Only keeps the name, and no font program is loaded or checked until Create. An
            // unknown name therefore fails later than in iText 7, which loads the font here.
            return new PdfFont(fontProgram);
        }
    }
}

namespace iText.Kernel.Geom
{
    public class Rectangle
    {
        private readonly float x, y, width, height;

        public Rectangle(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float GetWidth() => width;

        public float GetHeight() => height;

        public float GetTop() => y + height;
    }
}

namespace iText.Kernel.Pdf
{
    public class ReaderProperties
    {
        internal byte[] Password;

        public ReaderProperties SetPassword(byte[] password)
        {
            Password = password;
            return this;
        }
    }

    /// <summary>Holds the file's bytes; the PdfDocument built on it parses them.</summary>
    public class PdfReader : IDisposable
    {
        private readonly byte[] bytes;
        private readonly byte[] password;
        private iTextSharp.text.pdf.PdfReader opened;

        public PdfReader(string filename) : this(filename, new ReaderProperties())
        {
        }

        public PdfReader(string filename, ReaderProperties properties)
        {
            bytes = File.ReadAllBytes(filename);
            password = properties.Password;
        }

        public PdfReader(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            bytes = copy.ToArray();
        }

        /// <summary>A missing or wrong password throws BadPasswordException here, as iText 7 does.</summary>
        internal iTextSharp.text.pdf.PdfReader Open()
        {
            try
            {
                opened = new iTextSharp.text.pdf.PdfReader(bytes, password);
                return opened;
            }
            catch (iTextSharp.text.pdf.BadPasswordException e)
            {
                throw new Exceptions.BadPasswordException(e.Message, e);
            }
        }

        public void Close()
        {
            opened?.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class PdfWriter
    {
        internal readonly Stream Stream;

        public PdfWriter(Stream stream)
        {
            Stream = stream;
        }

        public PdfWriter(string filename) : this(new FileStream(filename, FileMode.Create))
        {
        }

        public void Close()
        {
            Stream.Close();
        }
    }

    /// <summary>
    /// Built on a reader it reads, on a writer it receives copied pages, on both it stamps the
    /// reader's pages into the writer.
    /// </summary>
    public class PdfDocument : IDisposable
    {
        private readonly iTextSharp.text.pdf.PdfReader reader;
        private readonly PdfWriter writer;
        private readonly PdfStamper stamper;
        private iTextSharp.text.Document document;
        private PdfCopy copy;
        private bool closed;

        public PdfDocument(PdfReader reader)
        {
            this.reader = reader.Open();
        }

        public PdfDocument(PdfWriter writer)
        {
            this.writer = writer;
        }

        public PdfDocument(PdfReader reader, PdfWriter writer)
        {
            this.reader = reader.Open();
            stamper = new PdfStamper(this.reader, writer.Stream);
        }

        /// <summary>
        /// On a document built on a writer alone, the reader is null and this throws, whereas iText
        /// 7 counts the pages written so far.
        /// </summary>
        public int GetNumberOfPages() => reader.NumberOfPages;

        public PdfPage GetPage(int pageNum) => new PdfPage(this, pageNum, reader.GetPageSize(pageNum));

        public int GetPageNumber(PdfPage page) => page.Number;

        /// <summary>Copies pages pageFrom to pageTo (1-based, inclusive) to the end of toDocument.</summary>
        public void CopyPagesTo(int pageFrom, int pageTo, PdfDocument toDocument)
        {
            if (toDocument.copy == null)
            {
                toDocument.document = new iTextSharp.text.Document();
                toDocument.copy = new PdfCopy(toDocument.document, toDocument.writer.Stream);
                toDocument.document.Open();
            }
            for (int i = pageFrom; i <= pageTo; i++)
            {
                toDocument.copy.AddPage(toDocument.copy.GetImportedPage(reader, i));
            }
        }

        internal PdfContentByte OverContent(int pageNum) => stamper.GetOverContent(pageNum);

        public void Close()
        {
            if (closed)
            {
                return;
            }
            closed = true;
            stamper?.Close();
            document?.Close();
            writer?.Close();
            reader?.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class PdfPage
    {
        internal readonly PdfDocument Document;
        internal readonly int Number;
        private readonly iTextSharp.text.Rectangle size;

        internal PdfPage(PdfDocument document, int number, iTextSharp.text.Rectangle size)
        {
            Document = document;
            Number = number;
            this.size = size;
        }

        public Geom.Rectangle GetPageSize() => new Geom.Rectangle(size.Left, size.Bottom, size.Width, size.Height);
    }
}

namespace iText.Kernel.Pdf.Canvas
{
    /// <summary>Draws over the content of one page of a PdfDocument opened for stamping.</summary>
    public class PdfCanvas
    {
        private readonly PdfContentByte content;

        public PdfCanvas(PdfPage page)
        {
            // Only a document built on both a reader and a writer has a stamper, and on any other
            // this throws, unlike iText 7, where a canvas can be made on a page of any writable
            // document.
            content = page.Document.OverContent(page.Number);
        }

        public PdfCanvas SaveState()
        {
            content.SaveState();
            return this;
        }

        public PdfCanvas RestoreState()
        {
            content.RestoreState();
            return this;
        }
    }
}
