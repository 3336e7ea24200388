/*
 * Checks the Save layer: high-score tables, score JSON, completion and unlock flags keyed by mod
 * and difficulty, settings, ship choices and snapshots. Most tests write through Save and read
 * back through it, and a few tests look at the stored PlayerPrefs key or the cloud store directly.
 * Every test uses its own mod or key name because PlayerPrefs is shared by the whole run. Only the
 * high-score test clears its data before and after.
 */
using System.Linq;
using Defective.JSON;
using Platypus.Core;
using Torveria.Platforms;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Builds a score with only the fields the table filters and sorts on.
    /// </summary>
    private static ScoreData Score(string name, int score, string mod, GameDifficulty difficulty) =>
        new ScoreData { name = name, score = score, mod = mod, difficulty = difficulty };

    [Fact]
    public void HighScoresAreFilteredByModAndDifficultySortedAndCut()
    {
        // Clears any scores left by earlier tests so the counts below are exact.
        Save.ClearHighScores();
        Save.SaveScore(Score("A", 100, "scores", GameDifficulty.Hard));
        Save.SaveScore(Score("B", 300, "scores", GameDifficulty.Hard));
        Save.SaveScore(Score("C", 900, "other", GameDifficulty.Hard));
        Save.SaveScore(Score("D", 800, "scores", GameDifficulty.Easy));
        ScoreData[] defaults = { Score("X", 200, "scores", GameDifficulty.Hard) };

        // LoadScores returns every stored score, whatever its mod or difficulty.
        Assert.Equal(4, Save.LoadScores().Length);
        Assert.True(Platform.Instance.CloudStore.HasKey("HighScores"));
        // For mod "scores" on Hard, the stored A(100) and B(300) join the default X(200). Sorted
        // by score from high to low this gives B, X, A, and the limit of 2 keeps B and X.
        Assert.Equal(new[] { "B", "X" }, Save.GetScoresForTable("scores", defaults, ScoreboardType.Hard, 2).Select(s => s.name));
        // All ignores difficulty but still filters by mod, so D(800, Easy) leads and C (mod
        // "other") is left out.
        Assert.Equal(new[] { "D", "B", "X", "A" }, Save.GetScoresForTable("scores", defaults, ScoreboardType.All).Select(s => s.name));

        Save.ClearHighScores();
        Assert.Empty(Save.LoadScores());
    }

    [Fact]
    public void ScoreboardTypeFollowsDifficultyAndFallsBackToAll()
    {
        Assert.Equal(ScoreboardType.VeryEasy, Save.GetScoreboardTypeFromDifficulty(GameDifficulty.VeryEasy));
        Assert.Equal(ScoreboardType.Nasty, Save.GetScoreboardTypeFromDifficulty(GameDifficulty.Nasty));
        // A difficulty value with no name falls back to the All table.
        Assert.Equal(ScoreboardType.All, Save.GetScoreboardTypeFromDifficulty((GameDifficulty)7));
    }

    [Fact]
    public void ScoreRoundTripsThroughJsonText()
    {
        // The timestamp is larger than int.MaxValue, so the round trip also checks that JSON keeps
        // the full 64-bit value.
        ScoreData score = new ScoreData { name = "ANN", score = 1234, timestamp = 1700000000123, ship = "fast", skin = "red", mod = "m", difficulty = GameDifficulty.VeryEasy };

        ScoreData loaded = new ScoreData(new JSONObject(score.ToJSON().ToString()));

        // finalized is never set on the source, yet it is true after loading, so a score read from
        // JSON counts as finalized.
        Assert.Equal(new object[] { "ANN", 1234, 1700000000123L, "fast", "red", "m", GameDifficulty.VeryEasy, true },
            new object[] { loaded.name, loaded.score, loaded.timestamp, loaded.ship, loaded.skin, loaded.mod, loaded.difficulty, loaded.finalized });
    }

    [Fact]
    public void ScoreWithMissingFieldsAndAnUnknownDifficultyGetsDefaults()
    {
        // An unknown difficulty value, 9, becomes the enum's default, and missing fields get
        // placeholder values.
        ScoreData loaded = new ScoreData(new JSONObject("{\"difficulty\": 9}"));

        Assert.Equal("???", loaded.name);
        Assert.Equal("default", loaded.ship);
        Assert.Equal(0, loaded.score);
        Assert.Equal(default(GameDifficulty), loaded.difficulty);
    }

    [Fact]
    public void CompletionCascadesToEasierLevelsOnly()
    {
        // Completing on Nasty marks every easier difficulty as done as well.
        Save.SaveLevelCompleted("cascade", "s1", GameDifficulty.Nasty);
        Save.SaveLevelCompleted("cascade", "s2", GameDifficulty.Easy);
        Save.SaveAreaCompleted("cascade", "s3", 2, GameDifficulty.Medium);

        // A level completion is stored under a PlayerPrefs key whose last part is -1, in place of
        // an area number.
        Assert.Equal(1, PlayerPrefs.GetInt("Completed_cascade_s1_-1", 0));
        GameDifficulty[] all = { GameDifficulty.VeryEasy, GameDifficulty.Easy, GameDifficulty.Medium, GameDifficulty.Hard, GameDifficulty.Nasty };
        Assert.All(all, d => Assert.True(Save.IsLevelCompleted("cascade", "s1", d)));
        // Easy completes only VeryEasy and Easy; harder difficulties stay incomplete.
        Assert.Equal(new[] { true, true, false, false, false }, all.Select(d => Save.IsLevelCompleted("cascade", "s2", d)));
        Assert.Equal(new[] { true, true, true, false, false }, all.Select(d => Save.IsAreaCompleted("cascade", "s3", 2, d)));
        // Area completion counts only for that area number, and completing an area does not mark
        // the whole level as done.
        Assert.False(Save.IsAreaCompleted("cascade", "s3", 1, GameDifficulty.VeryEasy));
        Assert.False(Save.IsLevelCompleted("cascade", "s3", GameDifficulty.VeryEasy));
    }

    [Fact]
    public void LevelScoreKeepsOnlyTheBest()
    {
        Save.SaveLevelScore("best", "s1", 100, GameDifficulty.Hard);
        // A lower score does not replace the stored best.
        Save.SaveLevelScore("best", "s1", 50, GameDifficulty.Hard);
        Assert.Equal(100, Save.GetLevelScore("best", "s1", GameDifficulty.Hard));

        Save.SaveLevelScore("best", "s1", 200, GameDifficulty.Hard);
        Assert.Equal(200, Save.GetLevelScore("best", "s1", GameDifficulty.Hard));
        // Best scores are stored for each difficulty, and one never set reads as 0.
        Assert.Equal(0, Save.GetLevelScore("best", "s1", GameDifficulty.Easy));
    }

    [Fact]
    public void UnlockAllMakesEveryUnlockTrue()
    {
        Assert.False(Save.IsNastyUnlocked("unlockall"));
        // Before any unlock, Nasty is locked and BasicGuns is the only weapon.
        Assert.Equal(new[] { PlayerWeaponType.BasicGuns }, Save.GetUnlockedWeapons("unlockall"));

        Save.SaveAllContentUnlocked("unlockall", true);

        Assert.True(Save.IsAllContentUnlocked("unlockall"));
        Assert.True(Save.IsNastyUnlocked("unlockall"));
        Assert.True(Save.IsWeaponPodsUnlocked("unlockall"));
        Assert.True(Save.IsDoublerUnlocked("unlockall"));
        Assert.True(Save.IsLevelCompleted("unlockall", "any", GameDifficulty.Nasty));
        Assert.True(Save.IsAreaCompleted("unlockall", "any", 3, GameDifficulty.Nasty));
        // With everything unlocked, every check passes for any level or area, and 21 weapons are
        // returned.
        Assert.Equal(21, Save.GetUnlockedWeapons("unlockall").Length);
        // Unlocks are stored per mod, so another mod name is unaffected.
        Assert.False(Save.IsNastyUnlocked("unlockall-other"));
    }

    [Fact]
    public void SingleUnlocksAndWeaponsAlwaysIncludeBasicGuns()
    {
        Save.SaveNastyUnlocked("unlocks", true);
        Save.SavePodsUnlocked("unlocks", true);
        // Only Rockets is stored; BasicGuns is added in front when the list is read.
        Save.UnlockWeapon("unlocks", PlayerWeaponType.Rockets);

        Assert.True(Save.IsNastyUnlocked("unlocks"));
        Assert.True(Save.IsWeaponPodsUnlocked("unlocks"));
        // Unlocking Nasty and pods leaves the doubler locked.
        Assert.False(Save.IsDoublerUnlocked("unlocks"));
        Assert.Equal(new[] { PlayerWeaponType.BasicGuns, PlayerWeaponType.Rockets }, Save.GetUnlockedWeapons("unlocks"));
    }

    [Fact]
    public void SettingsAndAchievementsAreKept()
    {
        Save.SaveMod("kept-mod");
        Save.SetLastHighScoreName(1, "ZED");
        Save.SaveAchievementStatus("kept.first", true);
        Save.SaveAchievementBest("kept.combo", 42);

        // The saved mod wins over the default that is passed in.
        Assert.Equal("kept-mod", Save.GetMod("base"));
        Assert.Equal("ZED", Save.GetLastHighScoreName(1));
        // A slot with no saved name returns an empty string.
        Assert.Equal("", Save.GetLastHighScoreName(2));
        Assert.True(Save.GetAchievementStatus("kept.first"));
        Assert.False(Save.GetAchievementStatus("kept.second"));
        Assert.Equal(42, Save.GetAchievementBest("kept.combo"));
    }

    [Fact]
    public void ShipAndSkinFallBackToBeginner()
    {
        // With nothing stored, an empty default becomes "beginner", and a null skin default
        // becomes "beginnerYellow".
        Assert.Equal("beginner", Save.GetPlayerShipSelection("ships", 0, ""));
        Assert.Equal("fast", Save.GetPlayerShipSelection("ships", 0, "fast"));
        Assert.Equal("beginnerYellow", Save.GetPlayerSkinSelection("ships", 0, null));

        Save.StorePlayerShipSelection("ships", 0, "heavy");
        Save.StorePlayerSkinSelection("ships", 0, "heavyBlue");
        Save.StorePlayerShipSelection("ships", 1, "");

        Assert.Equal("heavy", Save.GetPlayerShipSelection("ships", 0, "fast"));
        Assert.Equal("heavyBlue", Save.GetPlayerSkinSelection("ships", 0, ""));
        // A stored empty string is returned instead of the default "fast", then replaced by
        // "beginner".
        Assert.Equal("beginner", Save.GetPlayerShipSelection("ships", 1, "fast"));
    }

    [Fact]
    public void SnapshotsAreSavedReadAndDeleted()
    {
        Assert.False(Save.HasSnapshot("snap"));
        // A missing snapshot reads as an empty string.
        Assert.Equal("", Save.GetSnapshot("snap"));

        Save.SaveSnapshot("snap", "{\"a\":1}");
        Assert.True(Save.HasSnapshot("snap"));
        Assert.Equal("{\"a\":1}", Save.GetSnapshot("snap"));

        Save.DeleteSnapshot("snap");
        Assert.False(Save.HasSnapshot("snap"));
    }
}
