/*
 * Declares shared game enums and the per-stage record loaded from a level file.
 * StageData.FromLines parses the file's lines into LevelFileParser instructions. It then builds
 * the record from the JSON arguments of the first instruction whose command is metadata, and keeps
 * the full instruction array alongside. Every metadata key is optional: an absent key takes the
 * default written in the private constructor. Tile overrides come from an object whose keys are
 * parsed as integers.
 */
using Defective.JSON;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Declared in the global namespace, unlike the other types in this file, so it is used without the
/// Platypus.Core qualifier.
/// </summary>
public enum PlayMode
{
    None,
    Campaign,
    FreePlay,
    Endless,
    Practice
}

namespace Platypus.Core
{
    public enum BuildScenes
    {
        SplashScreen,
        MainMenu,
        ClassicLevelSelect,
        ReclayedLevelSelect,
        ReclayedShipSelect,
        Gameplay,
        Score,
        LoadModScreen,
        AttractScreen,
        DemoEndSlide,
        AchievementScene,
        WeaponSelectScene,
        Credits,
        Gallery
    }

    [LuaDefine]
    public enum GameDifficulty : int
    {
        VeryEasy = -1,
        Easy,
        Medium,
        Hard,
        Nasty
    }

    public struct LocalizedStringData
    {
        public string key;
        public string locale;
        public string value;
    }

    /// <summary>
    /// Values are explicit and skip 9, so casting 9 to this type gives a value with no name.
    /// </summary>
    public enum PlayerWeaponType : int
    {
        BasicGuns = 1,
        WideShot = 2,
        AutoFire = 3,
        SonicPulse = 4,
        Rockets = 5,
        Lightning = 6,
        Fireball = 7,
        Bomb = 8,
        TailGun = 10,
        BoxingGlove = 11,
        HomingMissiles = 12,
        Fish = 13,
        Sausages = 14,
        Hotdog = 15,
        RiceBall = 16,
        Hearts = 17,
        Pretzels = 18,
        Beans = 19,
        Burgers = 20,
        Donut = 21,
        Cheese = 22
    }

    [LuaDefine]
    public enum ScoreSource : int
    {
        Unknown,
        AreaBonus,
        EndBonus,
        Kill,
        KillGroupBonus,
        Pickup,
        SpeedBonus
    }

    /// <summary>
    /// Numbered from All = 0, so each difficulty name here is one higher than in GameDifficulty:
    /// Easy is 2 here but 0 there, and a plain int cast between the two enums shifts the difficulty
    /// by one.
    /// </summary>
    public enum ScoreboardType : int
    {
        All,
        VeryEasy,
        Easy,
        Medium,
        Hard,
        Nasty
    }
}

namespace Platypus.Core
{
    [System.Serializable]
    public class TileOverride
    {
        public int index;
        public int[] list;
    }

    [System.Serializable]
    public struct StageData
    {
        public string name;

        public bool hackStage3Clouds;

        public bool enableWaterfalls;

        public int firewait;

        public float skyRise;

        public float skyDayAmount;

        public string groundSprite;
        public string skySprite;

        public bool clearBackground;
        public Color clearColor;

        public int[] tileInitialFrontGroup;
        public int[] tileInitialMidGroup;
        public int[] tileInitialBackGroup;
        public List<TileOverride> tileOverrides;

        public bool dynamicTileScaling;
        public string tilesetPath;

        public LevelFileParser.Instruction[] instructions;

        public static StageData FromLines(string[] lines)
        {
            LevelFileParser.Instruction[] instructions = LevelFileParser.Parse(lines).ToArray();

            foreach (LevelFileParser.Instruction inst in instructions)
            {
                // Only the first metadata instruction is used; any later ones are ignored.
                if (inst.command == "metadata")
                    return new StageData(instructions, inst.args);
            }

            // Without metadata only instructions is set, and every other field stays at its struct
            // default: null strings and tileOverrides, and firewait 0 rather than the
            // constructor's 80.
            UnityEngine.Debug.LogError("Unable to find metadata in level file, resulting in invalid level file");
            return new StageData
            {
                instructions = instructions
            };
        }

        private StageData(LevelFileParser.Instruction[] instructions, JSONObject jnObject)
        {
            // Gives every field a value first, because a struct constructor must assign all fields
            // before passing them by ref to GetField. Fields not read below, such as instructions
            // until the last line, start at their defaults.
            this = default;
            jnObject.GetField(out name, "name", "");
            jnObject.GetField(ref hackStage3Clouds, "hackStage3Clouds", false);
            jnObject.GetField(ref enableWaterfalls, "enableWaterfalls", false);
            jnObject.GetField(out firewait, "firewait", 80);
            jnObject.GetField(ref skyRise, "skyRise", 0f);
            jnObject.GetField(ref skyDayAmount, "skyDayAmount", 0f);
            jnObject.GetField(out groundSprite, "groundSprite", "BG Gradient/Ground/ground");
            jnObject.GetField(out skySprite, "skySprite", "BG Gradient/Sky/sky");
            jnObject.GetField(ref clearBackground, "clearBackground", false);
            jnObject.GetField(ref clearColor, "clearColor", Color.white);
            jnObject.GetField(ref tileInitialFrontGroup, "tileInitialFrontGroup", new[] { 1 });
            jnObject.GetField(ref tileInitialMidGroup, "tileInitialMidGroup", new[] { 1 });
            jnObject.GetField(ref tileInitialBackGroup, "tileInitialBackGroup", new[] { 1 });

            // Always a list, empty when the key is absent, unlike the no-metadata path in
            // FromLines, where it stays null.
            tileOverrides = new List<TileOverride>();
            if (jnObject.HasField("tileOverrides"))
            {
                var tileOverridesSet = jnObject.GetField("tileOverrides");
                foreach (string key in tileOverridesSet.keys)
                {
                    var values = tileOverridesSet[key].list;
                    var array = new int[values.Count];
                    for (int i = 0; i < values.Count; i++)
                        array[i] = values[i].intValue;

                    // A key that is not an integer leaves index at 0. For example, {"12": [3, 4]}
                    // gives index 12 with list [3, 4], while a key "x" holding [5] gives index 0
                    // with list [5].
                    int.TryParse(key, out int index);

                    tileOverrides.Add(new TileOverride
                    {
                        index = index,
                        list = array
                    });
                }
            }

            jnObject.GetField(ref dynamicTileScaling, "dynamicTileScaling", false);
            jnObject.GetField(out tilesetPath, "tilesetPath", "Scenery/Stage 1/Tiles");

            this.instructions = instructions;
        }
    }
}
