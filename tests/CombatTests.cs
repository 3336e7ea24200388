/*
 * Checks difficulty tables, fire patterns and turret bullet spreads. Each entity is built from
 * JSON text through the Entity and Turret helpers, which nest the given text under
 * customBehaviourData and then turretData. Tests whose results depend on the static
 * Globals.Difficulty set it themselves first. That way their outcome does not hang on the order in
 * which xUnit runs them.
 */
using System.Collections.Generic;
using System.Linq;
using Defective.JSON;
using Platypus.Core;
using UnityEngine;
using Xunit;

public class CombatTests
{
    private static EntityData Entity(string customBehaviourData) =>
        new EntityData(new JSONObject("{\"name\": \"enemy\", \"customBehaviourData\": " + customBehaviourData + "}"));

    private static TurretData Turret(string turretData) => new TurretData(Entity("{\"turretData\": " + turretData + "}"));

    [Fact]
    public void DiffDictGetUsesTheGlobalDifficulty()
    {
        Globals.Difficulty = GameDifficulty.Hard;

        // The five values run from VeryEasy to Nasty, so Hard picks the fourth, 4. The JSON keys
        // call Medium "normal", which is why Medium reads [10, 20].
        Assert.Equal(4, new DiffDict<int>(1, 2, 3, 4, 5).Get());
        Assert.Equal(new[] { 10, 20 }, DiffDict.GetFirePattern(new JSONObject("{\"normal\": [10, 20], \"nasty\": [1]}")).Get(GameDifficulty.Medium));
    }

    /// <summary>
    /// The cases pin down the search order, not plain distance. Medium, with veryEasy and hard
    /// defined, expects veryEasy's 1 even though hard is one step nearer. Hard, with normal and
    /// nasty defined, expects nasty's 5 over normal's 3.
    /// </summary>
    [Theory]
    [InlineData("{\"veryEasy\": 1, \"hard\": 4}", GameDifficulty.Medium, 1)]
    [InlineData("{\"veryEasy\": 1, \"hard\": 4}", GameDifficulty.Nasty, 4)]
    [InlineData("{\"veryEasy\": 1, \"normal\": 3}", GameDifficulty.Easy, 1)]
    [InlineData("{\"veryEasy\": 1, \"normal\": 3}", GameDifficulty.Hard, 3)]
    [InlineData("{\"easy\": 2, \"normal\": 3}", GameDifficulty.VeryEasy, 2)]
    [InlineData("{\"easy\": 2, \"normal\": 3}", GameDifficulty.Nasty, 3)]
    [InlineData("{\"normal\": 3, \"nasty\": 5}", GameDifficulty.Hard, 5)]
    public void DiffDictFallsBackToTheNearestDefinedLevel(string json, GameDifficulty difficulty, int expected)
    {
        Assert.Equal(expected, new DiffDict<int>(new JSONObject(json), x => x.intValue).Get(difficulty));
    }

    [Fact]
    public void DiffDictWithNoLevelDefinedGivesDefault()
    {
        // With no level defined, the test expects the type's default: 0 for int and null for
        // int[]. Each case expects a different log line, and the array table must not log the int
        // one.
        string log = Log.Of(() => Assert.Equal(0, new DiffDict<int>(new JSONObject("{}"), x => x.intValue).Get(GameDifficulty.Hard)));
        Assert.Contains("Had no usable patterns", log);

        log = Log.Of(() => Assert.Null(new DiffDict<int[]>(new JSONObject("{}"), x => new int[0]).Get(GameDifficulty.Hard)));
        Assert.Contains("No values defined", log);
        Assert.DoesNotContain("Had no usable patterns", log);
    }

    [Fact]
    public void FirePatternFromEntityLoopsItsDelays()
    {
        Globals.Difficulty = GameDifficulty.Medium;
        // Medium reads the normal delays [3, 5]. The first shot is on tick 1; waiting 3 gives 4, 5
        // gives 9, 3 gives 12, 5 gives 17 and 3 gives 20. After tick 20 the next delay is 5, which
        // the last assert checks.
        FirePattern pattern = new FirePattern(Entity("{\"firePattern\": {\"normal\": [3, 5], \"hard\": [1]}}"));

        List<int> fired = new List<int>();
        for (int tick = 1; tick <= 20; tick++)
        {
            pattern.Tick();
            if (pattern.CanFire())
            {
                fired.Add(tick);
                pattern.MarkFired();
            }
        }

        Assert.Equal(new[] { 1, 4, 9, 12, 17, 20 }, fired);
        Assert.Equal(5, pattern.GetTicksTillFire());
    }

    [Fact]
    public void FirePatternClampsTicksTillFireAtZero()
    {
        // Every difficulty holds the single delay 4, and the second argument is 1. After three
        // ticks the count must read 0, not below, and MarkFired must restart it at 4.
        FirePattern pattern = new FirePattern(new DiffDict<int[]>(new[] { 4 }, new[] { 4 }, new[] { 4 }, new[] { 4 }, new[] { 4 }), 1);

        Assert.False(pattern.CanFire());
        pattern.Tick();
        pattern.Tick();
        pattern.Tick();
        Assert.True(pattern.CanFire());
        Assert.Equal(0, pattern.GetTicksTillFire());
        pattern.MarkFired();
        Assert.Equal(4, pattern.GetTicksTillFire());
    }

    [Fact]
    public void TurretFiresOneBulletAtTheOffsetWithSpeedAndSpawnOffset()
    {
        Globals.Difficulty = GameDifficulty.Medium;
        // Speed 2 times multiplier 1.5 gives 3. At the default angle of 180 that is mx -3 and my
        // 0, and the spawn is (100, 50) plus offset (1, 2) plus 10 back along x, giving (91, 52).
        // At 90 degrees it is my 3 and (101, 62). A single bullet sits on the aim and ignores the
        // 90 degree spread.
        Globals.enemyShotSpeedMultiplier = 1.5f;
        TurretData turret = Turret("{\"bulletCount\": {\"normal\": 1}, \"bulletSpeed\": {\"normal\": 2}, \"bulletSpreadAngle\": 90, " +
            "\"bulletSpawnDistance\": 10, \"bulletOriginOffX\": 1, \"bulletOriginOffY\": 2, \"bulletEntity\": \"shot\"}");

        TurretData.FireParams shot = Assert.Single(turret.CalculateBulletParams(new Vector2(100f, 50f)));
        TurretData.FireParams up = Assert.Single(turret.CalculateBulletParams(new Vector2(100f, 50f), 90f));
        // Reset before the asserts, so a failing one cannot leave the multiplier raised for later
        // tests.
        Globals.enemyShotSpeedMultiplier = 1f;

        Assert.Equal(180f, shot.angle, 3);
        Assert.Equal("shot", shot.bulletEntity);
        Assert.Equal(-3f, shot.args["mx"].floatValue, 3);
        Assert.Equal(0f, shot.args["my"].floatValue, 3);
        Assert.Equal(91f, shot.spawnPosition.x, 3);
        Assert.Equal(52f, shot.spawnPosition.y, 3);
        Assert.Equal(3f, up.args["my"].floatValue, 3);
        Assert.Equal(101f, up.spawnPosition.x, 3);
        Assert.Equal(62f, up.spawnPosition.y, 3);
    }

    /// <summary>
    /// Three bullets over 90 degrees reach both edges, with a step of 90 / 2 = 45. Four bullets
    /// over the full 360 use a step of 360 / 4 = 90, so no two land on -180 and 180, which are the
    /// same direction.
    /// </summary>
    [Theory]
    [InlineData(3, 90f, new[] { -45f, 0f, 45f })]
    [InlineData(4, 360f, new[] { -180f, -90f, 0f, 90f })]
    public void TurretSpreadsBulletsOverTheAngle(int count, float spread, float[] expected)
    {
        Globals.Difficulty = GameDifficulty.Hard;
        TurretData turret = Turret("{\"bulletCount\": {\"hard\": " + count + "}, \"bulletSpeed\": {\"hard\": 1}, \"bulletSpreadAngle\": " + spread + "}");

        // Aiming at angle 0 makes the angles equal to the offsets themselves, in the order the
        // turret returns them.
        float[] angles = turret.CalculateBulletParams(new Vector2(0f, 0f), 0f).Select(shot => shot.angle).ToArray();

        Assert.Equal(expected.Length, angles.Length);
        for (int i = 0; i < expected.Length; i++)
            Assert.Equal(expected[i], angles[i], 3);
    }
}
