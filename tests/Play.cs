using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void Starts()
    {
        var output = new StringWriter();
        Game.Start(output);
        Assert.Contains("CrackJam Progress: 0%", output.ToString());
    }
}
