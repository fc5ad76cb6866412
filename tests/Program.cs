using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

/// <summary>
/// Runs the built program as the user does, in a fresh home folder, with commands on standard input.
/// </summary>
public sealed class Program : IDisposable
{
    /// <summary>What the trial stamps on each page, after the page's own text.</summary>
    public const string Mark = " BELVOTO BELVOTO BELVOTO";

    public readonly string Home = Directory.CreateTempSubdirectory("pdfsplitmerge-").FullName;

    public string Desktop => Path.Combine(Home, "Desktop");

    public Program()
    {
        Directory.CreateDirectory(Desktop);
        Directory.CreateDirectory(Path.Combine(Home, ".config"));
        Directory.CreateDirectory(Path.Combine(Home, "tmp"));
    }

    /// <summary>Feeds the lines to the program and returns what it printed; it must exit cleanly.</summary>
    public string Run(params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "PDFSplitMerge.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Home
        };
        start.Environment["HOME"] = Home;
        start.Environment["TMPDIR"] = Path.Combine(Home, "tmp");
        start.Environment.Remove("XDG_CONFIG_HOME");
        using var process = Process.Start(start);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(string.Join("\n", lines) + "\nquit\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(120000), output);
        Assert.True(process.ExitCode == 0, output + error.Result);
        return output;
    }

    /// <summary>
    /// Writes a PDF under in/ whose page i shows "name page i"; with a password it is protected by
    /// it; a big first page holds over 1 MB of incompressible data.
    /// </summary>
    public string Pdf(string relativePath, int pages, string password = null, bool big = false)
    {
        string path = Path.Combine(Home, "in", relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        var document = new Document();
        var writer = PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));
        if (password != null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(password);
            writer.SetEncryption(bytes, bytes, PdfWriter.AllowPrinting, PdfWriter.STRENGTH128BITS);
        }
        document.Open();
        for (int i = 1; i <= pages; i++)
        {
            document.NewPage();
            document.Add(new Paragraph(Path.GetFileNameWithoutExtension(path) + " page " + i));
            if (big && i == 1)
            {
                var noise = new byte[1200 * 1024];
                new Random(1).NextBytes(noise);
                writer.DirectContent.SetLiteral("% " + Convert.ToBase64String(noise) + "\n");
            }
        }
        document.Close();
        return path;
    }

    /// <summary>The one time-stamped output folder under the given folder (the Desktop by default).</summary>
    public string Output(string under = null) => Directory.GetDirectories(under ?? Desktop, "BelvoTo_*").Single();

    /// <summary>The text shown on each page, watermark included, e.g. "a page 2 BELVOTO BELVOTO BELVOTO".</summary>
    public static string[] Pages(string path, string password = null)
    {
        var reader = new PdfReader(path, password == null ? null : Encoding.UTF8.GetBytes(password));
        return Enumerable.Range(1, reader.NumberOfPages).Select(page =>
            string.Join(" ", System.Text.RegularExpressions.Regex.Matches(Encoding.Latin1.GetString(reader.GetPageContent(page)), @"\(([^)]*)\)\s*Tj")
                .Select(m => m.Groups[1].Value))).ToArray();
    }

    public void Dispose() => Directory.Delete(Home, true);
}
