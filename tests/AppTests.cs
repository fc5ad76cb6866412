/*
 * Drives the built program end to end through Program.Run and checks what it prints and what it
 * leaves on disk. The checks cover the main window's file list (adding, deduplicating, folders,
 * removing), the Next button's per-step file count, stopping a run, the activation window and the
 * About window. Each test builds its own Program, so it gets a fresh temporary home folder that is
 * deleted when the using scope ends. Assertions match exact fragments of the printed transcript,
 * so the order and wording of printed lines matter.
 */
using System.IO;
using Xunit;

/// <summary>The main window's file list and steps, and the small windows.</summary>
public class AppTests
{
    [Fact]
    public void StartsAsTheTrialWithoutALicence()
    {
        using var program = new Program();
        Assert.Contains("window title: BelvoTo PDF Split and Merge for Mac - Demo Version", program.Run());
        // A plain start leaves no settings folder under the fresh home.
        Assert.False(Directory.Exists(Path.Combine(program.Home, ".config", "BelvoToPDFSplitMerge")));
    }

    [Fact]
    public void AddsFilesWithTheirSizesOnce()
    {
        using var program = new Program();
        string a = program.Pdf("a.pdf", 3), b = program.Pdf("b.pdf", 2);
        // a is picked a second time, but the table still holds two rows, so a path already listed
        // is not added again.
        string output = program.Run("click addFilesBtn", a + ";" + b, "click addFilesBtn", a, "show FileList");
        Assert.Contains("table of 2 rows", output);
        // The size column is bytes / 1024 with integer division, e.g. 1500 bytes shows as 1; the
        // trailing " | " leaves the rest of the row unchecked.
        Assert.Contains($"0: {a} | {new FileInfo(a).Length / 1024} | ", output);
        Assert.Contains($"1: {b} | {new FileInfo(b).Length / 1024} | ", output);
    }

    [Fact]
    public void AddsAFolderWithItsSubfoldersAndSplitsThem()
    {
        using var program = new Program();
        string x = program.Pdf("docs/x.pdf", 2), y = program.Pdf("docs/sub/y.pdf", 2);
        // Only the folder is picked, yet y.pdf from its subfolder is listed too; with no split
        // mode chosen, each two-page file yields a file holding just its first page.
        string output = program.Run("click addFolders_Click:", Path.GetDirectoryName(x), "show FileList", "click nextButton", "click splitBtn");
        Assert.Contains("table of 2 rows", output);
        Assert.Contains(x + " | ", output);
        Assert.Contains(y + " | ", output);
        // Both outputs land directly in a folder named after the picked folder, so y.pdf is not
        // placed under sub/.
        string folder = Path.Combine(program.Output(), "docs");
        Assert.Equal(new[] { "x page 1 BELVOTO BELVOTO BELVOTO" }, Program.Pages(Path.Combine(folder, "x.pdf")));
        Assert.Equal(new[] { "y page 1 BELVOTO BELVOTO BELVOTO" }, Program.Pages(Path.Combine(folder, "y.pdf")));
    }

    [Fact]
    public void RemovesSelectedRowsThenAll()
    {
        using var program = new Program();
        string a = program.Pdf("a.pdf", 1), b = program.Pdf("b.pdf", 1), c = program.Pdf("c.pdf", 1);
        // Selecting rows 0 and 2 removes a and c, leaving b; after remove-all, a last remove with
        // nothing selected raises the informational alert.
        string output = program.Run("click addFilesBtn", $"{a};{b};{c}", "show FileList", "select FileList 0,2", "click removeButton", "show FileList",
            "click removeallButton", "show FileList", "click removeButton");
        Assert.Contains($"table of 1 rows", output);
        // The table reuses the cell views it showed: each keeps to its column and shows the new row.
        Assert.Contains($"0: {b} | {new FileInfo(b).Length / 1024} | \n", output);
        Assert.Contains("table of 0 rows", output);
        Assert.Contains("alert (Informational): You have not selected any files or folders to remove", output);
    }

    [Fact]
    public void NextChecksTheFileCountForTheChosenStep()
    {
        using var program = new Program();
        string a = program.Pdf("a.pdf", 1), b = program.Pdf("b.pdf", 1);
        // Trace: Next with no files asks for 1; with merge chosen, Next with 0 and then 1 file
        // asks for 2 twice; with b added Merge shows; back, split and Next show Split; back shows
        // Select.
        string output = program.Run("click nextButton", "click mergeradioButton", "click nextButton", "click addFilesBtn", a,
            "click nextButton", "show tabView", "click addFilesBtn", b, "click nextButton", "show tabView",
            "click backButton", "click splitRadioButton", "click nextButton", "show tabView", "click backButton", "show tabView");
        Assert.Contains("Please select atleast 1 PDF file to proceed.", output);
        // Splitting on the message gives one more piece than it has occurrences, so this counts
        // exactly two.
        Assert.Equal(2, output.Split("Please select atleast 2 PDF file to proceed.").Length - 1);
        Assert.Matches("(?s)showing \"Select\".*showing \"Merge\".*showing \"Split\".*showing \"Select\"", output);
    }

    [Fact]
    public void ConfirmedStopAbortsTheNextRun()
    {
        using var program = new Program();
        string a = program.Pdf("a.pdf", 2);
        // The "1" line is fed as the reply to the prompt the stop click raises; once it is
        // confirmed, the following split writes no PDF at all.
        string output = program.Run("click addFilesBtn", a, "click nextButton", "click stopButton", "1", "click splitBtn");
        Assert.Contains("alert (Informational): You have aborted the splitting process.", output);
        Assert.Empty(Directory.GetFiles(program.Output(), "*.pdf", SearchOption.AllDirectories));
    }

    [Fact]
    public void ActivationRefusesMissingAndWrongDetails()
    {
        using var program = new Program();
        // Each Apply click meets the next missing piece: first the email, then the key, and
        // finally a wrong key fails; cancel then closes the window before the toolbar is shown.
        string output = program.Run("click activateToolBar", "click applubuttonClick:", "set emailAddress user@mail.example",
            "click applubuttonClick:", "set licenseKey 0123456789ABCDEF", "click applubuttonClick:", "click cancelButtonClick:", "show activateToolBar");
        Assert.Contains("window title: Activate - BelvoTo PDF Split and Merge for Mac", output);
        Assert.Contains("alert (Warning): Email Address is missing.", output);
        Assert.Contains("alert (Warning): License Key is missing.", output);
        Assert.Contains("alert (Warning): Activation Failed", output);
        Assert.Contains("window closed: Activate - BelvoTo PDF Split and Merge for Mac\nactivateToolBar: button \"Activate License\"\n", output);
        // A failed activation still writes no settings folder.
        Assert.False(Directory.Exists(Path.Combine(program.Home, ".config", "BelvoToPDFSplitMerge")));
    }

    [Fact]
    public void AboutOpensAndCloses()
    {
        using var program = new Program();
        string output = program.Run("click aboutToolbarClick:", "click closeBtn", "show nextButton");
        // The exact sequence proves the About window closed before the next command's output was
        // printed.
        Assert.Contains("window title: About BelvoTo PDF Split & Merge for Mac\nwindow closed: About BelvoTo PDF Split & Merge for Mac\nnextButton:", output);
    }
}
