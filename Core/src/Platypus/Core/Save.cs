/*
 * Keeps progress, unlocks, achievements, high scores, snapshots and menu choices as int and string
 * entries in the platform cloud store. Each entry sits under a key built from a fixed prefix plus
 * the mod name, level, area, player index or difficulty number. Most unlock and completion checks
 * also return true when the mod's UnlockAllContent entry is 1. All high scores live in one JSON
 * array string that SaveScore rewrites whole and GetScoresForTable merges, filters and ranks. Only
 * SaveSnapshot calls Store.Save after writing.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Torveria.Platforms;
using UnityEngine;
using Defective.JSON;

namespace Platypus.Core
{
    public static class Save
    {
        public static bool considerEverythingUnlocked;

        /// <summary>
        /// Reads Platform.Instance.CloudStore on every access instead of caching it, so each call
        /// uses whatever store the platform exposes at that moment.
        /// </summary>
        private static PlatformStore Store { get { return Platform.Instance.CloudStore; } }

        #region Level Completion

        public static bool IsLevelCompleted(string mod, string level, GameDifficulty difficulty)
        {
            // For mod M and level stage1, the key is Completed_M_stage1_ followed by the
            // difficulty's integer value. Only the key's presence is checked; the stored number is
            // never read.
            string key = String.Format("Completed_{0}_{1}_{2}", mod, level, (int)difficulty);
            return Store.HasKey(key) || IsAllContentUnlocked(mod);
        }

        public static void SaveLevelCompleted(string mod, string level, GameDifficulty difficulty)
        {
            // Completing a level marks every easier difficulty through recursion. Medium marks
            // Easy, whose own call marks VeryEasy, then marks VeryEasy directly, and finally
            // writes Medium itself. Nasty and Hard repeat some of these writes, and each repeat
            // just stores 1 again.
            if (difficulty == GameDifficulty.Nasty)
            {
                SaveLevelCompleted(mod, level, GameDifficulty.Hard);
                SaveLevelCompleted(mod, level, GameDifficulty.Medium);
                SaveLevelCompleted(mod, level, GameDifficulty.Easy);
                SaveLevelCompleted(mod, level, GameDifficulty.VeryEasy);
            }
            if (difficulty == GameDifficulty.Hard)
            {
                SaveLevelCompleted(mod, level, GameDifficulty.Medium);
                SaveLevelCompleted(mod, level, GameDifficulty.Easy);
                SaveLevelCompleted(mod, level, GameDifficulty.VeryEasy);
            }
            if (difficulty == GameDifficulty.Medium)
            {
                SaveLevelCompleted(mod, level, GameDifficulty.Easy);
                SaveLevelCompleted(mod, level, GameDifficulty.VeryEasy);
            }
            if (difficulty == GameDifficulty.Easy)
            {
                SaveLevelCompleted(mod, level, GameDifficulty.VeryEasy);
            }

            // This key is written after the recursive calls, so the easier difficulties are set
            // before this one.
            string key = String.Format("Completed_{0}_{1}_{2}", mod, level, (int)difficulty);
            Store.SetInt(key, 1);
        }

        public static bool IsAreaCompleted(string mod, string level, int area, GameDifficulty difficulty)
        {
            // Area keys put the area number before the difficulty, so area 2 gives
            // Completed_M_stage1_2_ followed by the difficulty's integer value.
            string key = String.Format("Completed_{0}_{1}_{2}_{3}", mod, level, area, (int)difficulty);
            return Store.HasKey(key) || IsAllContentUnlocked(mod);
        }

        public static void SaveAreaCompleted(string mod, string level, int area, GameDifficulty difficulty)
        {
            // Uses the same downward cascade as SaveLevelCompleted, applied to one area.
            if (difficulty == GameDifficulty.Nasty)
            {
                SaveAreaCompleted(mod, level, area, GameDifficulty.Hard);
                SaveAreaCompleted(mod, level, area, GameDifficulty.Medium);
                SaveAreaCompleted(mod, level, area, GameDifficulty.Easy);
                SaveAreaCompleted(mod, level, area, GameDifficulty.VeryEasy);
            }
            if (difficulty == GameDifficulty.Hard)
            {
                SaveAreaCompleted(mod, level, area, GameDifficulty.Medium);
                SaveAreaCompleted(mod, level, area, GameDifficulty.Easy);
                SaveAreaCompleted(mod, level, area, GameDifficulty.VeryEasy);
            }
            if (difficulty == GameDifficulty.Medium)
            {
                SaveAreaCompleted(mod, level, area, GameDifficulty.Easy);
                SaveAreaCompleted(mod, level, area, GameDifficulty.VeryEasy);
            }
            if (difficulty == GameDifficulty.Easy)
            {
                SaveAreaCompleted(mod, level, area, GameDifficulty.VeryEasy);
            }

            string key = String.Format("Completed_{0}_{1}_{2}_{3}", mod, level, area, (int)difficulty);
            Store.SetInt(key, 1);
        }

        public static void SaveLevelScore(string mod, string level, int score, GameDifficulty difficulty)
        {
            string key = String.Format("LevelScore_{0}_{1}_{2}", mod, level, (int)difficulty);
            // Keeps only the best score. A missing key reads as 0, so a first score of 0 or less
            // is never written, and a score equal to the stored one is skipped. With 1200 stored,
            // 900 returns early and 1500 overwrites it.
            int existingScore = GetLevelScore(mod, level, difficulty);
            if (existingScore >= score)
                return;

            Store.SetInt(key, score);
        }

        public static int GetLevelScore(string mod, string level, GameDifficulty difficulty)
        {
            string key = String.Format("LevelScore_{0}_{1}_{2}", mod, level, (int)difficulty);
            return Store.GetInt(key, 0);
        }

        public static bool IsAllContentUnlocked(string mod)
        {
            string key = "UnlockAllContent_" + mod;
            // Only a stored 1 counts. Both a missing key and the 0 written by
            // SaveAllContentUnlocked read as locked.
            return Store.GetInt(key, 0) == 1;
        }

        public static void SaveAllContentUnlocked(string mod, bool isAllUnlocked)
        {
            string key = "UnlockAllContent_" + mod;
            Store.SetInt(key, isAllUnlocked ? 1 : 0);
        }

        public static bool IsNastyUnlocked(string mod)
        {
            string key = "Nasty_Unlocked_" + mod;
            return Store.GetInt(key, 0) == 1 || IsAllContentUnlocked(mod);
        }

        public static void SaveNastyUnlocked(string mod, bool isUnlocked)
        {
            string key = "Nasty_Unlocked_" + mod;
            Store.SetInt(key, isUnlocked ? 1 : 0);
        }

        #endregion

        #region Achievements

        public static bool GetAchievementStatus(string name)
        {
            // Achievement flags are not scoped by mod, and the unlock-all entry does not affect
            // them.
            return Store.GetInt("Achievements." + name, 0) == 1;
        }

        public static void SaveAchievementStatus(string name, bool unlocked)
        {
            Store.SetInt("Achievements." + name, unlocked ? 1 : 0);
        }

        #endregion

        #region Weapons

        public static bool IsWeaponPodsUnlocked(string mod)
        {
            string key = "Pods_Unlocked_" + mod;
            return Store.GetInt(key, 0) == 1 || IsAllContentUnlocked(mod);
        }

        public static void SavePodsUnlocked(string mod, bool isUnlocked)
        {
            string key = "Pods_Unlocked_" + mod;
            Store.SetInt(key, isUnlocked ? 1 : 0);
        }

        public static bool IsDoublerUnlocked(string mod)
        {
            string key = "Doubler_Unlocked_" + mod;
            return Store.GetInt(key, 0) == 1 || IsAllContentUnlocked(mod);
        }

        public static void SaveDoublerUnlocked(string mod, bool isUnlocked)
        {
            string key = "Doubler_Unlocked_" + mod;
            Store.SetInt(key, isUnlocked ? 1 : 0);
        }

        public static PlayerWeaponType[] GetUnlockedWeapons(string mod)
        {
            // Enum.GetValues orders members by their underlying value, and the result keeps that
            // order. BasicGuns is always included, and the unlock-all entry adds every member.
            PlayerWeaponType[] allWeapons = Enum.GetValues(typeof(PlayerWeaponType)).Cast<PlayerWeaponType>().ToArray();
            List<PlayerWeaponType> weapons = new List<PlayerWeaponType>();
            for (int i = 0; i < allWeapons.Length; i++)
            {
                // String.Format writes the enum member's name, giving keys such as
                // UnlockedWeapon_BasicGuns_M, with the weapon before the mod.
                if (Store.GetInt(String.Format("UnlockedWeapon_{0}_{1}", allWeapons[i], mod), 0) == 1 || allWeapons[i] == PlayerWeaponType.BasicGuns || IsAllContentUnlocked(mod))
                    weapons.Add(allWeapons[i]);
            }
            return weapons.ToArray();
        }

        public static PlayerWeaponType[] GetUnlockedWeaponsForAchievement()
        {
            PlayerWeaponType[] allWeapons = Enum.GetValues(typeof(PlayerWeaponType)).Cast<PlayerWeaponType>().ToArray();
            List<PlayerWeaponType> weapons = new List<PlayerWeaponType>();
            for (int i = 0; i < allWeapons.Length; i++)
            {
                // Always checks the fixed mod name Platypus Reclayed and skips the unlock-all
                // entry, so only weapons unlocked under that name, plus BasicGuns, are returned.
                if (Store.GetInt(String.Format("UnlockedWeapon_{0}_{1}", allWeapons[i], "Platypus Reclayed"), 0) == 1 || allWeapons[i] == PlayerWeaponType.BasicGuns)
                    weapons.Add(allWeapons[i]);
            }
            return weapons.ToArray();
        }

        public static void UnlockWeapon(string mod, PlayerWeaponType type)
        {
            Store.SetInt(String.Format("UnlockedWeapon_{0}_{1}", type, mod), 1);
        }

        #endregion

        #region High Scores

        public static ScoreData[] LoadScores()
        {
            JSONObject data;
            // A missing key and an empty string both become an empty array. A stored array with no
            // entries also returns empty before any mapping.
            var json = Store.GetString("HighScores", "");
            if (json == "")
                data = new JSONObject(JSONObject.Type.Array);
            else
                data = new JSONObject(json);
            if (data.count == 0)
                return new ScoreData[0];

            return data.list.Select(entry => new ScoreData(entry)).ToArray();
        }

        public static void SaveScore(ScoreData newScore)
        {
            // Rebuilds the array from LoadScores, appends the new entry and writes it all back.
            // Nothing is sorted or trimmed, so the stored list grows by one with each call, and
            // ranking happens in GetScoresForTable.
            JSONObject json = new JSONObject(JSONObject.Type.Array);
            foreach (var scoreData in LoadScores())
                json.Add(scoreData.ToJSON());
            json.Add(newScore.ToJSON());
            Store.SetString("HighScores", json.ToString());
        }

        #endregion

        #region Mod Save

        public static void SaveMod(string mod)
        {
            Store.SetString("Mod", mod);
        }

        public static string GetMod(string defaultMod)
        {
            return Store.GetString("Mod", defaultMod);
        }

        #endregion

        #region Leaderboards

        public static ScoreboardType GetScoreboardTypeFromDifficulty(GameDifficulty difficulty)
		{
			switch (difficulty)
			{
				case GameDifficulty.VeryEasy:
                    return ScoreboardType.VeryEasy;

                case GameDifficulty.Easy:
                    return ScoreboardType.Easy;

                case GameDifficulty.Medium:
                    return ScoreboardType.Medium;

                case GameDifficulty.Hard:
                    return ScoreboardType.Hard;

                case GameDifficulty.Nasty:
                    return ScoreboardType.Nasty;

                // Any value outside the five listed difficulties is logged and mapped to the
                // combined All board.
                default:
                    Debug.Log($"Unknown Difficulty {difficulty}");
                    return ScoreboardType.All;
            }
		}

        /// <summary>
        /// Merges saved scores with the supplied defaults, keeps those for this mod, filters them
        /// by board and returns the top count by score. LoadScores and defaultScores are read
        /// immediately, but the filter and the sort run only when the result is enumerated, and
        /// again on each later enumeration.
        /// </summary>
        public static IEnumerable<ScoreData> GetScoresForTable(string mod, IEnumerable<ScoreData> defaultScores, ScoreboardType scoreboardType, int count = 9)
        {
            // Extract scores by difficulty
            IEnumerable<ScoreData> FilterScores(IEnumerable<ScoreData> scores)
            {
                // All passes scores through unchanged, and each difficulty board keeps only its
                // own entries. An unknown board type logs an error and also passes everything
                // through.
                switch (scoreboardType)
                {
                    case ScoreboardType.All:
                        return scores;
                    case ScoreboardType.VeryEasy:
                        return scores.Where(score => score.difficulty == GameDifficulty.VeryEasy);
                    case ScoreboardType.Easy:
                        return scores.Where(score => score.difficulty == GameDifficulty.Easy);
                    case ScoreboardType.Medium:
                        return scores.Where(score => score.difficulty == GameDifficulty.Medium);
                    case ScoreboardType.Hard:
                        return scores.Where(score => score.difficulty == GameDifficulty.Hard);
                    case ScoreboardType.Nasty:
                        return scores.Where(score => score.difficulty == GameDifficulty.Nasty);

                    default:
                        Debug.LogError($"Unknown scoreboardType {scoreboardType}");
                        return scores;
                }
            }

            // Actual Logic
            var allScores = LoadScores().ToList();
            allScores.AddRange(defaultScores);
            // The mod must match exactly, using case-sensitive string equality.
            var moddedScores = allScores.Where(score => score.mod == mod);
            moddedScores = FilterScores(moddedScores);
            // OrderByDescending is stable, so equal scores keep list order, with saved scores
            // ahead of defaults. A saved 5000 and a default 5000 list the saved one first. With
            // count 9 and 12 matches, the lowest 3 are dropped.
            return moddedScores.OrderByDescending(score => score.score).Take(count);
        }

        #endregion

        #region Debug

        public static void ClearHighScores()
        {
            // Deletes the single key that holds every mod's saved scores. Default scores still
            // appear through GetScoresForTable afterwards.
            Store.DeleteKey("HighScores");
        }

        #endregion

        #region Snapshot

        public static bool HasSnapshot(string name)
        {
            // Snapshot names are used as raw keys with no prefix, so they share the store's key
            // space with every other entry here.
            return Store.HasKey(name);
        }

        public static void DeleteSnapshot(string name)
        {
            Store.DeleteKey(name);
        }

        public static string GetSnapshot(string name)
        {
            return Store.GetString(name, "");
        }

        public static void SaveSnapshot(string name, string json)
        {
            Store.SetString(name, json);
            // Writes to the store right away; no other method in this class calls Store.Save.
            Store.Save();
        }

        #endregion

        #region High Score Name

        /// <summary>
        /// Sets the last high score name
        /// </summary>
        /// <param name="playerIndex">The index of the player</param>
        /// <param name="name">The name</param>
        public static void SetLastHighScoreName(int playerIndex, string name)
        {
            // Uses one key per player index, such as LastHighScoreName_p0, not scoped by mod.
            Store.SetString(String.Format("LastHighScoreName_p{0}", playerIndex), name);
        }

        public static string GetLastHighScoreName(int playerIndex)
        {
            return Store.GetString(String.Format("LastHighScoreName_p{0}", playerIndex), "");
        }

        #endregion

        #region Player Ship Selection

        public static string GetPlayerShipSelection(string mod, int playerIndex, string defaultValue)
        {
            // A missing key gives defaultValue, and a null or empty result, whether stored or
            // defaulted, becomes beginner.
            var ship = Store.GetString(String.Format("reclayedShipSelection_{0}_{1}", mod, playerIndex), defaultValue);
            if (string.IsNullOrEmpty(ship))
                return "beginner";
            return ship; 
        }

        public static string GetPlayerSkinSelection(string mod, int playerIndex, string defaultvalue)
        {
            // Uses the same double fallback as the ship selection, ending at beginnerYellow.
            var skin = Store.GetString(String.Format("reclayedSkinSelection_{0}_{1}", mod, playerIndex), defaultvalue);
            if (string.IsNullOrEmpty(skin))
                return "beginnerYellow";
            return skin;
        }

        /// <summary>
        /// Stores the selected player ship
        /// </summary>
        public static void StorePlayerShipSelection(string mod, int playerIndex, string ship)
        {
            // An empty string can be stored, and the getter then reads it back as beginner.
            Store.SetString(String.Format("reclayedShipSelection_{0}_{1}", mod, playerIndex), ship);
        }

        /// <summary>
        /// Stores the selected player skin
        /// </summary>
        public static void StorePlayerSkinSelection(string mod, int playerIndex, string skin)
        {
            Store.SetString(String.Format("reclayedSkinSelection_{0}_{1}", mod, playerIndex), skin);
        }
        #endregion

        #region Achievements

        /// <summary>
        /// Saves a achievement best
        /// </summary>
        /// <param name="achievement">The achievement</param>
        /// <param name="value">The value</param>
        public static void SaveAchievementBest(string achievement, int value)
        {
            string key = "AchievementBest_" + achievement;
            // Overwrites the entry unconditionally, unlike SaveLevelScore, so any comparison with
            // the previous best happens in the caller.
            Store.SetInt(key, value);
        }

        /// <summary>
        /// Gets an achievement best
        /// </summary>
        public static int GetAchievementBest(string achievement)
        {
            string key = "AchievementBest_" + achievement;
            // Returns 0 when nothing has been stored.
            return Store.GetInt(key, 0);
        }

        #endregion
    }
}
