using System.IO;
using Xunit;

public class AppTests
{
    [Fact]
    public void StartsAsTheTrialWithoutALicence()
    {
        using var program = new Program();
        Assert.Contains("window title: BelvoTo PDF Split and Merge for Mac - Demo Version", program.Run());
        Assert.False(Directory.Exists(Path.Combine(program.Home, ".config", "BelvoToPDFSplitMerge")));
    }
}
