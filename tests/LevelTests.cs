/*
 * Checks how level scripts become instructions and stage settings. LevelFileParser turns lines
 * into commands: it drops comments, joins instructions that span several lines, and folds waits
 * into the next command. StageData.FromLines then takes its fields from the first metadata
 * command, with defaults for missing keys. If there is no metadata, it logs a message and leaves
 * those fields unset.
 */
using System.Linq;
using Platypus.Core;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void StageReadsMetadataAndInstructions()
    {
        // The metadata call counts as instruction 0, and the wait(5) is folded into spawn rather
        // than kept as its own instruction, which gives a length of 2.
        StageData stage = StageData.FromLines(new[] { "metadata(\"name\": \"Test\", \"firewait\": 60);", "wait(5); spawn(\"entity\": \"plane\");" });

        Assert.Equal("Test", stage.name);
        Assert.Equal(60, stage.firewait);
        Assert.Equal(2, stage.instructions.Length);
        Assert.Equal("spawn", stage.instructions[1].command);
        Assert.Equal(5, stage.instructions[1].waitTicks);
    }

    [Fact]
    public void ParserDropsCommentsJoinsLinesAddsWaitsAndDropsAnUnfinishedInstruction()
    {
        LevelFileParser.Instruction[] instructions = LevelFileParser.Parse(new[]
        {
            "// a comment line",
            "wait(2); wait(3); // waits in a row add up",
            "spawn(\"x\": 1,",
            "\"y\": 2);",
            "end();",
            "unfinished(\"x\": 1)"
        }).ToArray();

        // The comment line is dropped, and so is the last call, which lacks a closing semicolon.
        Assert.Equal(new[] { "spawn", "end" }, instructions.Select(i => i.command));
        // wait(2) and wait(3) in a row add up to 5 ticks on the next command.
        Assert.Equal(5, instructions[0].waitTicks);
        Assert.Equal(4, instructions[0].sourceLine);
        Assert.Equal(2, instructions[0].args["y"].intValue);
        // The wait count starts again at zero after each command.
        Assert.Equal(0, instructions[1].waitTicks);
        Assert.Equal(5, instructions[1].sourceLine);
    }

    [Fact]
    public void EmptyMetadataGivesDefaultsAndTheFirstMetadataWins()
    {
        // The first metadata sets the fields; the second one is kept only as an instruction, so
        // the name stays empty.
        StageData stage = StageData.FromLines(new[] { "metadata();", "metadata(\"name\": \"Second\");" });

        Assert.Equal("", stage.name);
        Assert.Equal(80, stage.firewait);
        Assert.Equal("BG Gradient/Ground/ground", stage.groundSprite);
        Assert.Equal("Scenery/Stage 1/Tiles", stage.tilesetPath);
        Assert.Equal(Color.white, stage.clearColor);
        Assert.Equal(new[] { 1 }, stage.tileInitialMidGroup);
        Assert.Empty(stage.tileOverrides);
        Assert.Equal(2, stage.instructions.Length);
    }

    [Fact]
    public void TileOverridesAreKeyedByIndexAndANonNumericKeyBecomesZero()
    {
        // Color "#FF0000" parses to opaque red. Override keys are parsed as numbers in the order
        // written, so "12" gives 12 and "x" gives 0.
        StageData stage = StageData.FromLines(new[] { "metadata(\"clearColor\": \"#FF0000\", \"tileOverrides\": {\"12\": [3, 4], \"x\": [5]});" });

        Assert.Equal(new Color(1f, 0f, 0f, 1f), stage.clearColor);
        Assert.Equal(new[] { 12, 0 }, stage.tileOverrides.Select(o => o.index));
        Assert.Equal(new[] { 3, 4 }, stage.tileOverrides[0].list);
        Assert.Equal(new[] { 5 }, stage.tileOverrides[1].list);
    }

    [Fact]
    public void AScriptWithoutMetadataKeepsOnlyItsInstructions()
    {
        StageData stage = default;
        // The stage is set inside the lambda so the log can be captured around the call.
        string log = Log.Of(() => stage = StageData.FromLines(new[] { "spawn(\"x\": 1);" }));

        Assert.Contains("Unable to find metadata", log);
        Assert.Single(stage.instructions);
        // With no metadata the fields keep null instead of the defaults shown in the earlier test.
        Assert.Null(stage.name);
        Assert.Null(stage.tileOverrides);
    }
}
