/*
 * Checks shared game helpers: resetting Globals for a new run, table lookups, random numbers,
 * trigonometry, camera-border and wide-screen maths, JSON conversion, closest-match search, file
 * loading and colour parsing. Several tests set shared state first, such as Globals or
 * Camera.main, and then read the helper's result. Failure paths are checked through Log.Of, which
 * captures what the engine writes to standard error. In those failure cases the helpers log a
 * message and return an empty or fallback value rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Defective.JSON;
using Platypus.Core;
using Torveria;
using UnityEngine;
using Xunit;

public class UtilTests
{
    [Fact]
    public void ResetAllResetsTheRunAndKeepsTheRest()
    {
        Globals.Difficulty = GameDifficulty.Nasty;
        Globals.currentLevel = "stage3";
        Globals.currentArea = 3;
        Globals.credits = 0;
        Globals.isPassiveResistance = false;
        Globals.playerScore[0] = 500;
        Globals.stageSpawnedEnemies["plane"] = 2;
        Globals.fishFighterScripts[1] = new[] { 1 };

        // ResetAll copies the current difficulty into startingDifficulty and resets the fields for
        // a run.
        Globals.ResetAll();

        Assert.Equal(GameDifficulty.Nasty, Globals.startingDifficulty);
        Assert.Equal(GameDifficulty.Nasty, Globals.Difficulty);
        Assert.Null(Globals.currentLevel);
        Assert.Equal(0, Globals.currentArea);
        Assert.Equal(3, Globals.credits);
        Assert.True(Globals.isPassiveResistance);
        Assert.True(Globals.recordStartingSnapshot);
        Assert.Empty(Globals.playerScore);
        // Per-stage enemy counts and fish-fighter scripts survive the reset.
        Assert.Equal(2, Globals.stageSpawnedEnemies["plane"]);
        Assert.True(Globals.fishFighterScripts.ContainsKey(1));
    }

    [Fact]
    public void ScrollingSpeedReadsTheLayerTableAndBossBonusesFallWithTime()
    {
        // The boss bonus values must already be in order from high to low.
        Assert.Equal(Globals.bossKillBonusValues.OrderByDescending(value => value), Globals.bossKillBonusValues);
        Assert.Equal(4.3f, Globals.ScrollingSpeed(0), 3);
        Assert.Equal(1.6f, Globals.ScrollingSpeed(3), 3);
        Assert.Equal(0f, Globals.ScrollingSpeed(9));
        // The layer table ends at index 9, so index 10 throws.
        Assert.Throws<IndexOutOfRangeException>(() => Globals.ScrollingSpeed(10));
    }

    [Theory]
    [InlineData(5, 2)]
    [InlineData(2, 5)]
    public void RandomIncludesBothBoundsInEitherOrder(int a, int b)
    {
        HashSet<int> seen = new HashSet<int>();
        // 500 draws give every value in a range of four a very high chance of appearing.
        for (int i = 0; i < 500; i++)
            seen.Add(GameUtils.Random(a, b));

        // Both bounds are included, and they may be given in either order.
        Assert.Equal(new[] { 2, 3, 4, 5 }, seen.OrderBy(x => x));
    }

    [Fact]
    public void TablesTrigAndSmallHelpers()
    {
        Assert.Equal(0f, GameUtils.Cost(90), 4);
        Assert.Equal(1f, GameUtils.Sint(90), 4);
        Assert.Equal(-1f, GameUtils.Cos(180f), 4);
        Assert.Equal(0.5f, GameUtils.Sin(30f), 4);
        // Fract of -1.25 is 0.75, i.e. x minus floor(x): -1.25 - (-2) = 0.75.
        Assert.Equal(0.75f, GameUtils.Fract(-1.25f), 4);
        Assert.False(GameUtils.RandomChance(0f));
        Assert.True(GameUtils.RandomChance(1f));
        Assert.Equal(25, GameUtils.GetFinalSortingOrder(10, 5, 3));
        Assert.Equal(0, GameUtils.GetDifficultyModifier(GameDifficulty.Nasty));
        Assert.Equal(1.4f, GameUtils.GetDifficultyDamageMultiplier(GameDifficulty.VeryEasy));
        // Two players give 0.7 and nine give 0.3.
        Assert.Equal(0.7f, GameUtils.GetPlayerCountDamageMultiplier(2));
        Assert.Equal(0.3f, GameUtils.GetPlayerCountDamageMultiplier(9));
        Assert.Equal("UI/difficulty_very_easy", GameUtils.GetDifficultySprite(GameDifficulty.VeryEasy));
        // An unknown difficulty logs a message and falls back to the normal sprite.
        Assert.Contains("Unknown difficulty", Log.Of(() => Assert.Equal("UI/difficulty_normal", GameUtils.GetDifficultySprite((GameDifficulty)9))));
        Assert.InRange(GameUtils.UTCNowInMS(), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 1000, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        Assert.Contains("careful", Log.Of(() => GameUtils.AssertWarning(false, "careful")));
        // A true condition writes nothing to the log.
        Assert.Equal("", Log.Of(() => GameUtils.AssertWarning(true, "careful")));
    }

    [Fact]
    public void VersionStartsWithTheProjectVersionAndTheBuildHash()
    {
        Assert.StartsWith("1.4.0 " + BuildInfo.HashShort + " (", GameUtils.GetGameVersionDetailed());
        Assert.StartsWith(BuildInfo.HashShort, BuildInfo.Hash);
        // Every locale name must be two lowercase letters, an underscore, then two lowercase
        // letters.
        Assert.All(Enum.GetNames(typeof(Torveria.Util.Locale)), name => Assert.Matches("^[a-z]{2}_[a-z]{2}$", name));
    }

    [Fact]
    public void CircleCenterLiesOnEitherSideOfTheChord()
    {
        // For the chord (0,0)-(2,0) the half-chord is 1, so the distance from the midpoint is
        // sqrt(2 - 1) = 1. This gives centres at (1, 1) by default and at (1, -1) when the flag is
        // set.
        Vector2 center = GameUtils.FindCircleCenter(new Vector2(0f, 0f), new Vector2(2f, 0f), MathF.Sqrt(2f));
        Vector2 other = GameUtils.FindCircleCenter(new Vector2(0f, 0f), new Vector2(2f, 0f), MathF.Sqrt(2f), true);

        Assert.Equal(1f, center.x, 4);
        Assert.Equal(1f, center.y, 4);
        Assert.Equal(1f, other.x, 4);
        Assert.Equal(-1f, other.y, 4);
        // A radius of 0.5 is shorter than the half-chord of 1, so no circle fits, and a message is
        // logged.
        Assert.Contains("No circle", Log.Of(() => GameUtils.FindCircleCenter(new Vector2(0f, 0f), new Vector2(2f, 0f), 0.5f)));
    }

    [Fact]
    public void CameraBordersAndWideScreenAdjustment()
    {
        // Half-height 240 at 4:3 gives a half-width of 320. Centred on (320, 240), the borders are
        // 0..640 across and 0..480 up.
        Camera.main = new Camera { orthographicSize = 240f, aspect = 4f / 3f, position = new Vector3(320f, 240f) };
        GameUtils.GetCameraBorderWorldSpace(out float left, out float right, out float top, out float bottom);
        Assert.Equal(new[] { 0f, 640f, 480f, 0f }, new[] { left, right, top, bottom });
        // At 4:3 both adjustments leave x unchanged.
        Assert.Equal(300f, GameUtils.AdjustOriginalPosToWideScreen(new Vector2(300f, 5f)).x);
        Assert.Equal(400f, GameUtils.AdjustXToWideScreen(400f));

        Camera.main.aspect = 16f / 9f;
        Vector2 leftPoint = GameUtils.AdjustOriginalPosToWideScreen(new Vector2(300f, 5f));
        // At 16:9, x = 300 (left of centre 320) moves to 200, x = 400 moves to 500, and y is
        // unchanged.
        Assert.Equal(200f, leftPoint.x);
        Assert.Equal(5f, leftPoint.y);
        Assert.Equal(500f, GameUtils.AdjustOriginalPosToWideScreen(new Vector2(400f, 5f)).x);
        Assert.Equal(500f, GameUtils.AdjustXToWideScreen(400f));
        // AdjustXToWideScreen adds 100 on both sides of the centre: 320 gives 420.
        Assert.Equal(420f, GameUtils.AdjustXToWideScreen(320f));

        string log = Log.Of(() => GameUtils.DebugDrawBounds(0f, 640f, 480f, 0f, Color.white));
        // Counting occurrences of "DrawLine" shows that the bounds are drawn as four lines.
        Assert.Equal(4, log.Split("DrawLine").Length - 1);
    }

    [Fact]
    public void DictionaryRoundTripsThroughJsonTextAndANonObjectGivesAnEmptyOne()
    {
        Dictionary<int, string> dict = new Dictionary<int, string> { { 1, "one" }, { 7, "seven" } };
        JSONObject json = GameUtils.SerializeDictionary(dict, key => new JSONObject(key.ToString()), value => new JSONObject("\"" + value + "\""));

        // Converting to text and back checks the round trip; keys are read back as integers.
        Dictionary<int, string> loaded = GameUtils.DeserializeDictionary(new JSONObject(json.ToString()), key => key.intValue, value => value.ToString().Trim('"'));

        Assert.Equal(dict, loaded);
        Dictionary<int, int> empty = null;
        // A JSON array is not an object, so a message is logged and an empty dictionary is
        // returned.
        Assert.Contains("not an object", Log.Of(() => empty = GameUtils.DeserializeDictionary(new JSONObject("[1]"), k => k.intValue, v => v.intValue)));
        Assert.Empty(empty);
    }

    [Fact]
    public void ArrayKeepsNullEntries()
    {
        JSONObject json = GameUtils.SerializeArray(new int?[] { 1, null, 3 }, value => new JSONObject(value.ToString()));
        // A null entry is written as JSON null, so positions are kept.
        Assert.Equal("[1,null,3]", json.ToString());

        Assert.Equal(new int?[] { 1, null, 3 }, GameUtils.DeserializeArray(new JSONObject(json.ToString()), entry => (int?)entry.intValue));
        // A JSON string is not an array, so a message is logged and the result is empty.
        Assert.Contains("not an array", Log.Of(() => Assert.Empty(GameUtils.DeserializeArray(new JSONObject("\"text\""), entry => entry.intValue))));
    }

    [Fact]
    public void ClosestMatchKeepsTheFirstOnATieAndRejectsAnEmptyList()
    {
        // 2 is equally far from 1 and 3, and the first index wins.
        Assert.Equal(0, GameUtils.IndexOfClosestMatch(new List<float> { 1f, 3f }, 2f));
        Assert.Equal(2, GameUtils.IndexOfClosestMatch(new List<float> { 1f, 3f, 5f }, 4.9f));
        // Assert.Throws needs the exact type, so an empty list throws a plain Exception.
        Assert.Throws<Exception>(() => GameUtils.IndexOfClosestMatch(new List<float>(), 1f));

        Resolution[] resolutions = { new Resolution { width = 800, height = 600 }, new Resolution { width = 1920, height = 1080 } };
        // 1900x1000 is closer to 1920x1080 than to 800x600.
        Assert.Equal(1, GameUtils.IndexOfClosestMatch(resolutions, new Resolution { width = 1900, height = 1000 }));
        Assert.Throws<Exception>(() => GameUtils.IndexOfClosestMatch(new Resolution[0], new Resolution()));
    }

    [Fact]
    public void FilesLoadAndAMissingOneGivesEmptyResults()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "[{\"a\": 1}, {\"a\": 2}]");
        // The file holds a JSON array, and each element comes back as its own object.
        Assert.Equal(new[] { 1, 2 }, GameUtils.LoadJsonData(path).Select(entry => entry["a"].intValue));
        Assert.StartsWith("[{", GameUtils.LoadTextFile(path));
        File.Delete(path);

        List<JSONObject> missing = null;
        // A missing file logs "does not exist" and returns an empty list.
        Assert.Contains("does not exist", Log.Of(() => missing = GameUtils.LoadJsonData(path)));
        Assert.Empty(missing);
        // Passing false silences the log for a missing file.
        Assert.Equal("", Log.Of(() => GameUtils.LoadJsonData(path, false)));
        Assert.Equal("", GameUtils.LoadTextFile(path));
    }

    [Fact]
    public void HtmlColourParsesAndABadOneIsMagenta()
    {
        Assert.Equal(new Color(0f, 1f, 0f, 1f), GameUtils.ParseHTMLColor("#00FF00"));
        // Text that cannot be parsed gives magenta.
        Assert.Equal(Color.magenta, GameUtils.ParseHTMLColor("green-ish"));
    }
}
