using Xunit;

public class AppTests
{
    [Fact]
    public void Start() { }
}
