/*
 * Checks merging in trial mode through Program.Run: into a new PDF under a chosen destination,
 * with and without page ranges and size-based parts, and into an existing PDF. Marked builds the
 * expected page texts, adding the trial stamp to every page that comes from a merged input. Pages
 * already in an existing PDF carry no stamp. Each Run is a new process, but runs inside one test
 * share the same home folder, so earlier outputs stay on disk.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Merging into a new and into an existing PDF, in trial mode.</summary>
public class MergeTests
{
    /// <summary>
    /// E.g. "a page 1" becomes "a page 1 BELVOTO BELVOTO BELVOTO".
    /// </summary>
    private static string[] Marked(params string[] pages) => pages.Select(page => page + Program.Mark).ToArray();

    [Fact]
    public void MergesIntoANewPdf()
    {
        using var program = new Program();
        string a = program.Pdf("a.pdf", 2), b = program.Pdf("b.pdf", 3), big = program.Pdf("big.pdf", 2, big: true);
        string whole = Path.Combine(program.Home, "whole"), ranges = Path.Combine(program.Home, "ranges"), sized = Path.Combine(program.Home, "sized");
        // One script makes three merges: a whole merge into whole; an empty range that raises an
        // alert; range 2-2 with parts of 10 into ranges; then big and b with the range box clicked
        // again and parts of 1 into sized; and finally an empty destination, which is refused.
        string output = program.Run("click addFilesBtn", $"{a};{b}", "click mergeradioButton", "click nextButton",
            "set mergedestinationPathTextBox " + whole, "click mergeBtn", "show mergeBtn",
            "click mergePDFPageRange", "click mergeBtn", "set mergePdfPageRangeTextbox 2-2", "click splitMergedPDF", "set splitmergedTextBox 10",
            "set mergedestinationPathTextBox " + ranges, "click mergeBtn",
            "click removeallButton", "click backButton", "click addFilesBtn", $"{big};{b}", "click nextButton", "click mergePDFPageRange",
            "set splitmergedTextBox 1", "set mergedestinationPathTextBox " + sized, "click mergeBtn",
            "set mergedestinationPathTextBox", "click mergeBtn");

        // Output(whole) finds the single time-stamped folder the run created inside the chosen
        // destination.
        Assert.Equal(Marked("a page 1", "a page 2", "b page 1", "b page 2", "b page 3"), Program.Pages(Path.Combine(program.Output(whole), "MergedPDF.pdf")));
        // No progress from the finished merge comes after its completion to hide the Merge button.
        Assert.Contains("mergeBtn: button \"Merge\"\n", output);
        Assert.Contains("alert (Informational): Please enter a value for Merge PDF by Page Range.", output);
        // With range 2-2, a contributes only its page 2, yet all three of b's pages appear, and a
        // part size of 10 keeps everything in Part_1.
        Assert.Equal(Marked("a page 2", "b page 1", "b page 2", "b page 3"), Program.Pages(Path.Combine(program.Output(ranges), "MergedPDF_Part_1.pdf")));
        // big's first page holds over 1 MB of incompressible data, so a part size of 1 gives it a
        // part of its own and the remaining pages go to Part_2.
        Assert.Equal(Marked("big page 1"), Program.Pages(Path.Combine(program.Output(sized), "MergedPDF_Part_1.pdf")));
        Assert.Equal(Marked("big page 2", "b page 1", "b page 2", "b page 3"), Program.Pages(Path.Combine(program.Output(sized), "MergedPDF_Part_2.pdf")));
        Assert.Contains("alert (Informational): Please choose a destination path.", output);
    }

    [Fact]
    public void MergesIntoAnExistingPdfAfterItsPages()
    {
        using var program = new Program();
        string a = program.Pdf("a.pdf", 1), b = program.Pdf("b.pdf", 2), existing = program.Pdf("existing.pdf", 2);
        // Merging into existing.pdf writes existing_MergedPDF.pdf beside it in in/, not in a
        // time-stamped folder, with the existing pages first and unstamped.
        program.Run("click addFilesBtn", $"{a};{b}", "click mergeradioButton", "click nextButton", "click mergeintoExistingChkBox",
            "click mergedestChangeBtn", existing, "click mergeBtn");
        Assert.Equal(new[] { "existing page 1", "existing page 2" }.Concat(Marked("a page 1", "b page 1", "b page 2")),
            Program.Pages(Path.Combine(program.Home, "in", "existing_MergedPDF.pdf")));
    }

    [Fact]
    public void AsksForTheExistingPdfsPassword()
    {
        using var program = new Program();
        string a = program.Pdf("a.pdf", 1), b = program.Pdf("b.pdf", 1), secret = program.Pdf("secret.pdf", 1, "pw");
        string merged = Path.Combine(program.Home, "in", "secret_MergedPDF.pdf");
        // Shared opening of both runs: pick the inputs, choose merge into the protected
        // secret.pdf, then click Merge, which asks for its password.
        string[] start = { "click addFilesBtn", $"{a};{b}", "click mergeradioButton", "click nextButton", "click mergeintoExistingChkBox",
            "click mergedestChangeBtn", secret, "click mergeBtn" };

        // Trace: the label names the file; OK with no password asks for one; a wrong one is
        // rejected; Skip closes the prompt and no merged file is written.
        string output = program.Run(start.Concat(new[] { "show pdfFileLbl", "click okButtonClick:", "set passwordTextBox wrong", "click okButtonClick:", "click skipButton", "show mergeBtn" }).ToArray());
        Assert.Contains($"pdfFileLbl: text \"{secret}\"", output);
        Assert.Contains($"alert (Informational): Please enter password for {secret} file.", output);
        Assert.Contains("alert (Informational): Password is invalid, enter correct password.", output);
        Assert.Contains("window closed: BelvoTo PDF Split and Merge for Mac\nmergeBtn: button \"Merge\"\n", output);
        Assert.False(File.Exists(merged));

        // The same script with the right password now writes secret_MergedPDF.pdf, which the first
        // run did not create.
        program.Run(start.Concat(new[] { "set passwordTextBox pw", "click okButtonClick:" }).ToArray());
        Assert.Equal(new[] { "secret page 1" }.Concat(Marked("a page 1", "b page 1")), Program.Pages(merged));
    }
}
