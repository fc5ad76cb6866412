/*
 * Runs each split mode and the checks around splitting through Program.Run, in trial mode.
 * SplitsByEachMode reads its expected result from a compact string and compares every listed
 * output file page by page, then checks that no other PDF was written. The other tests cover a
 * page number that is refused or out of range, the five-file trial limit, and protected files
 * whose password is typed into the file list. Every page written carries the trial stamp.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Each split mode, the trial limit and protected files, in trial mode.</summary>
public class SplitTests
{
    /// <summary>
    /// Expected format: files separated by "|", each "path=pages", with pages separated by ",";
    /// e.g. "a.pdf/Part_1.pdf=a page 1|a.pdf/Part_2.pdf=…" means two parts under folder a.pdf,
    /// while a bare "a.pdf" is one output file.
    /// </summary>
    [Theory]
    [InlineData("set splitbyPageTextBox 2", "a.pdf=a page 2")]
    [InlineData("click splitbyPageRange;set fromPage 2;set toStepper 4;click toStepper", "a.pdf=a page 2,a page 3,a page 4")]
    [InlineData("click splitintoSinglePagesAction:", "a.pdf/PageNo1.pdf=a page 1|a.pdf/PageNo2.pdf=a page 2|a.pdf/PageNo3.pdf=a page 3|a.pdf/PageNo4.pdf=a page 4")]
    [InlineData("click splitbyEvenPages", "a.pdf=a page 2,a page 4")]
    [InlineData("click splitbyOddPages", "a.pdf=a page 1,a page 3")]
    [InlineData("click splitbySize;set splitsizeTextBox 1", "a.pdf/Part_1.pdf=a page 1|a.pdf/Part_2.pdf=a page 2,a page 3,a page 4")]
    public void SplitsByEachMode(string commands, string expected)
    {
        using var program = new Program();
        // big makes page 1 exceed 1 MB, so a split by size of 1 puts that page alone in Part_1.
        string a = program.Pdf("a.pdf", 4, big: true);
        // Each case's commands are joined with ";" and become separate input lines here.
        program.Run(new[] { "click addFilesBtn", a, "click nextButton" }.Concat(commands.Split(';')).Append("click splitBtn").ToArray());
        string output = program.Output();
        foreach (string file in expected.Split('|'))
        {
            string[] parts = file.Split('=');
            Assert.Equal(parts[1].Split(',').Select(page => page + Program.Mark), Program.Pages(Path.Combine(output, parts[0])));
        }
        // The count catches any PDF written beyond those listed.
        Assert.Equal(expected.Split('|').Length, Directory.GetFiles(output, "*.pdf", SearchOption.AllDirectories).Length);
    }

    [Fact]
    public void SplitByPageChecksItsNumber()
    {
        using var program = new Program();
        string a = program.Pdf("a.pdf", 2);
        // Page 0 is refused with a warning, and no output folder is created.
        string output = program.Run("click addFilesBtn", a, "click nextButton", "set splitbyPageTextBox 0", "click splitBtn");
        Assert.Contains("alert (Warning): Please enter a value greater than zero for Split by Page.", output);
        Assert.Empty(Directory.GetDirectories(program.Desktop, "BelvoTo_*"));

        // Page 3 of a two-page file still reports success but writes no PDF; the first run made no
        // output folder, so Output() finds just this one.
        output = program.Run("click addFilesBtn", a, "click nextButton", "set splitbyPageTextBox 3", "click splitBtn");
        Assert.Contains("Process Completed Successfully", output);
        Assert.Empty(Directory.GetFiles(program.Output(), "*.pdf", SearchOption.AllDirectories));
    }

    [Fact]
    public void TrialSplitsFiveFiles()
    {
        using var program = new Program();
        string[] files = Enumerable.Range(1, 6).Select(i => program.Pdf($"f{i}.pdf", 1)).ToArray();
        string output = program.Run("click addFilesBtn", string.Join(";", files), "click nextButton", "click splitBtn", "show itemCountLbl");
        // Only f1 to f5 are split, and f6 is skipped; each output sits directly in the output
        // folder under its input's name.
        Assert.Equal(new[] { "f1.pdf", "f2.pdf", "f3.pdf", "f4.pdf", "f5.pdf" }, Directory.GetFiles(program.Output()).Select(Path.GetFileName).OrderBy(f => f));
        Assert.Contains("Trial edition will split upto 5 PDF files per folder", output);
        // The progress shown while the files were split, before the run completed.
        Assert.Contains("itemCountLbl: text \"5/6\"", output);
    }

    [Fact]
    public void SplitsAProtectedFileWithThePasswordTypedInTheList()
    {
        using var program = new Program();
        string a = program.Pdf("a.pdf", 1), secret = program.Pdf("secret.pdf", 2, "pw");
        string without = Path.Combine(program.Home, "without"), with = Path.Combine(program.Home, "with");
        // The first split runs without the password, so secret.pdf fails; the edit then types pw
        // into column 2 of row 1, and a second split into single pages succeeds.
        string output = program.Run("click addFilesBtn", $"{a};{secret}", "click nextButton", "click splitintoSinglePages",
            "set savingLocationbox " + without, "click splitBtn", "edit FileList 1 2 pw", "show FileList", "set savingLocationbox " + with, "click splitBtn");

        // secret.pdf's output folder exists but stays empty after the failed split.
        Assert.Empty(Directory.GetFiles(Path.Combine(program.Output(without), "secret.pdf")));
        // The saving log on the Desktop records the failure, with 1 of the 2 files done.
        string log = File.ReadAllText(Path.Combine(program.Desktop, "BelvoToPDFSplitMerge_Logs", "SavingLog.txt"));
        Assert.Contains("Status: Failed", log);
        Assert.Contains("Success Count: 1/2", log);
        // The password cell prints "**", not the typed text.
        Assert.Contains($"1: {secret} | {new FileInfo(secret).Length / 1024} | **\n", output);
        Assert.Equal(new[] { "secret page 2" + Program.Mark }, Program.Pages(Path.Combine(program.Output(with), "secret.pdf", "PageNo2.pdf")));
    }

    [Fact]
    public void SplitsAProtectedFileBySizeWithItsPassword()
    {
        using var program = new Program();
        string secret = program.Pdf("secret.pdf", 2, "pw");
        // Here the password is typed before Next; the two small pages together stay under size 1,
        // so both land in Part_1.
        program.Run("click addFilesBtn", secret, "edit FileList 0 2 pw", "click nextButton", "click splitbySize", "set splitsizeTextBox 1", "click splitBtn");
        Assert.Equal(new[] { "secret page 1" + Program.Mark, "secret page 2" + Program.Mark }, Program.Pages(Path.Combine(program.Output(), "secret.pdf", "Part_1.pdf")));
    }
}
