using Platypus.Core;
using Xunit;

public class LevelTests
{
    [Fact]
    public void StageReadsMetadataAndInstructions()
    {
        StageData stage = StageData.FromLines(new[] { "metadata(\"name\": \"Test\", \"firewait\": 60);", "wait(5); spawn(\"entity\": \"plane\");" });

        Assert.Equal("Test", stage.name);
        Assert.Equal(60, stage.firewait);
        Assert.Equal(2, stage.instructions.Length);
        Assert.Equal("spawn", stage.instructions[1].command);
        Assert.Equal(5, stage.instructions[1].waitTicks);
    }
}
