/*
 * Holds the game's shared run state as public static fields: per-player maps keyed by an int
 * index, per-stage and per-area tallies, scoring tables, layer and scroll tables, debug switches
 * and many counters that other code reads and writes. There is no locking here, and each field
 * exists once for the whole program. ResetAll returns a chosen subset of these fields to starting
 * values. The others keep whatever they last held until code outside this class changes them.
 */
using System;
using System.Collections.Generic;
using Defective.JSON;

namespace Platypus.Core
{
    public class Globals
    {
        public static string modProject;

        /// <summary>
        /// Static initialisers run once, when the class is first used, so the build hash is read a
        /// single time and never refreshed.
        /// </summary>
        public static string videoGameVersion = Torveria.BuildInfo.HashShort;

        public static string[] modAddons = new string[0];

        /// <summary>
        /// Both start at Hard. ResetAll copies Difficulty into startingDifficulty, so whatever
        /// Difficulty holds when ResetAll runs becomes the starting difficulty.
        /// </summary>
        public static GameDifficulty Difficulty = GameDifficulty.Hard;
        public static GameDifficulty startingDifficulty = GameDifficulty.Hard;
        public static string currentLevel = "";
        public static int currentArea = 1;
        public static string targetCheckpoint = string.Empty;
        [DontSnapshot]
        public static bool recordStartingSnapshot = false;
        [DontSnapshot]
        public static bool haveShownSaveWarning = false;
        [DontSnapshot]
        public static bool haveShownMouseHint = false;

        /// <summary>
        /// These maps start empty, and indexing a key that was never added throws
        /// KeyNotFoundException. ResetAll clears every map from here through
        /// playerControllerPriority.
        /// </summary>
        public static Dictionary<int, string> playerShips = new Dictionary<int, string>() { };
        public static Dictionary<int, string> playerSkin = new Dictionary<int, string>() { };
        public static Dictionary<int, int> playerScore = new Dictionary<int, int>() { };
        public static Dictionary<int, int> playerStageScore = new Dictionary<int, int>() { };
        public static Dictionary<int, int> playerScoreBeforeContinue = new Dictionary<int, int>() { };
        public static Dictionary<int, int> playerStageScoreBeforeContinue = new Dictionary<int, int>() { };
        public static Dictionary<int, int> playerLives = new Dictionary<int, int>() { };
        public static Dictionary<int, bool> playerCreditStatus = new Dictionary<int, bool>() { };
        public static Dictionary<int, bool> playerActiveEver = new Dictionary<int, bool>() { };
        [DontSnapshot]
        public static Dictionary<int, Guid> playerControllerPriority = new Dictionary<int, Guid>() { };
        public static bool shipsSelected = false;
        public static string forceShipChoice = "";
        /// <summary>
        /// ResetAll clears none of these four tallies, nor fishFighterScripts or fruitSets, so
        /// their contents survive a reset unless other code clears them.
        /// </summary>
        public static Dictionary<string, int> stageSpawnedEnemies = new Dictionary<string, int>() { };
        public static Dictionary<string, int> stageKilledEnemies = new Dictionary<string, int>() { };
        public static Dictionary<string, int> areaSpawnedEnemies = new Dictionary<string, int>() { };
        public static Dictionary<string, int> areaKilledEnemies = new Dictionary<string, int>() { };
        public static Dictionary<string, int[]> tileGroups = new Dictionary<string, int[]>() { };
        public static Dictionary<int, float> layerOffsetY = new Dictionary<int, float>() { };
        public static Dictionary<string, int[]> starOrders = new Dictionary<string, int[]>() { };
        public static Dictionary<int, int[]> fishFighterScripts = new Dictionary<int, int[]>() { };
        public static Dictionary<int, int> maxShields = new Dictionary<int, int>() { };
        public static Dictionary<int, int> shields = new Dictionary<int, int>() { };
        public static Dictionary<int, bool> doublers = new Dictionary<int, bool>() { };
        public static Dictionary<int, int> bonusCounter = new Dictionary<int, int>() { };
        [DontSnapshot]
        public static Dictionary<int, int> bonusRewardScore = new Dictionary<int, int>() { };
        [DontSnapshot]
        public static Dictionary<int, string> bonusRewardStar = new Dictionary<int, string>() { };
        [DontSnapshot]
        public static Dictionary<int, FruitSetData[]> fruitSets = new Dictionary<int, FruitSetData[]>() { };
        public static Dictionary<int, bool> waterfaller = new Dictionary<int, bool>() { };
        public static Dictionary<int, bool> hillpop = new Dictionary<int, bool>() { };
        public static Dictionary<int, int> lightning = new Dictionary<int, int>() { };
        public static Dictionary<int, int> playerWeaponPodCount = new Dictionary<int, int>() { };
        public static Dictionary<int, int> playerWeaponTimer = new Dictionary<int, int>() { };
        public static Dictionary<int, bool> playerWeaponPermanent = new Dictionary<int, bool>() { };
        public static Dictionary<int, int> playerWeaponType = new Dictionary<int, int>() { };
        public static Dictionary<int, bool> playerResetWeaponDelay = new Dictionary<int, bool>() { };

        public static JSONObject customData = new JSONObject();
        public static int mountedGunsSpawnPattern = 0;
        public static int mountedGunsSpawnTile = 51;
        public static float mountedGunsXOffset = 0;
        public static float mountedGunsYOffset = 0;

        public static bool showHUD = true;
        public static bool showAchievementBestDebug = false;
        public static bool showInputDebug = false;
        public static bool showAudioDebug = false;

        public static int bossKillSpeedTimerStart = -1;
        public static int bossKillSpeedTimer = 0;
        /// <summary>
        /// Fifteen steps, falling from 25000 to a final 0.
        /// </summary>
        public static readonly int[] bossKillBonusValues = { 25000, 10000, 7500, 5000, 4000, 3500, 3000, 2500, 2000, 1500, 1200, 1000, 800, 500, 0 };
        public static int bossKillBonus = 0;
        public static int boxingGlovePointsEarned = 0;

        public static int buildingDestructionCount = 0;
        public static int fruitCollectionCount = 0;
        public static int foodLaunchedCount = 0;
        public static int fishLaunchedCount = 0;
        public static int safeKillCount = 0;
        public static int starDestructionsSinceLastDeath = 0;

        public static int continues = 0;

        public static PlayMode currentPlayMode = PlayMode.None;

        /// <summary>
        /// Starts at 3, and ResetAll sets it back to 3.
        /// </summary>
        public static int credits = 3;
        public static bool freeMultiplayerCreditUsed = false;

        public static bool isPassiveResistance = false;

        public static int passiveResistancePickupCount = 0;

        public static bool special = false;

        public static int forcePlayerWarningTicks = 0;

        public static int fastShipCommandCount = 0;
        public static bool fishFire = false;
        public static float enemyShotSpeedMultiplier = 1.0f;
        public static bool hasCollectedStar = false;
        public static int firewait = 80;
        public static bool godMode = false;
        public static bool AllowBonusLives = true;
        public static int wireSlam = 0;
        public static bool nuffz = true;
        public static bool createSplashes = false;
        public static bool spawnDeathBullets = false;

        public static bool fastForwardSkipWaits = false;
        public static bool attractSequenceActive = false;

        /// <summary>
        /// -1 is both the initial value and the value ResetAll restores.
        /// </summary>
        public static int awaitingPlayerAssignment = -1;

        /// <summary>
        /// Nine values in falling order, selected by currentTimeCheatIndex. The default index 4
        /// picks 0.01666667, and any index outside 0 to 8 throws when used on this array.
        /// </summary>
        public static readonly float[] timeCheats = { 0.3f, 0.12f, 0.06f, 0.03f, 0.01666667f, 0.01f, 0.005f, 0.002f, 0.001f };

        public const int DefaultTimeCheatIndex = 4;

        [DontSnapshot]
        public static int currentTimeCheatIndex = DefaultTimeCheatIndex;

        /// <summary>
        /// The same first fourteen values as bossKillBonusValues, followed by seven zeros, for 21
        /// entries. Every index from 14 to 20 gives 0.
        /// </summary>
        public static readonly int[] bonusScores = {
            25000, 10000, 7500, 5000, 4000, 3500, 3000, 2500, 2000, 1500, 1200, 1000, 800, 500,
            0, 0, 0, 0, 0, 0, 0
        };

        /// <summary>
        /// Ten scale factors for layer indexes 0 to 9. They shrink from 1.5 at index 0 to 0 at
        /// indexes 8 and 9.
        /// </summary>
        public static readonly float[] layerScaleValues = {
            1.5f, 1f, 0.74f, 0.56f, 0.42f, 0.30f, 0.21f, 0.14f, 0f, 0f
        };
        /// <summary>
        /// Ten speeds written as value/100: layer 0 gives 4.3, layer 3 gives 1.6 and layer 9 gives
        /// 0. The array is private and is read only through ScrollingSpeed.
        /// </summary>
        private static readonly float[] layerScrollingSpeedValues = {
            430f/100f, 285f/100f, 210f/100f, 160f/100f, 120f/100f, 90f/100f, 60f/100f, 40f/100f, 10f/100f, 0f
        };

        /// <summary>
        /// These arrays have nine entries, one fewer than the ten-entry layer tables above, so
        /// index 9 is valid there but not here.
        /// </summary>
        public static float[] horizonLevels = new float[9];
        public static float[] layerReflections = new float[9];

        [DontSnapshot]
        public static DiffDict<int> firingChanceSaucer = new DiffDict<int>(0, 0, 0, 0, 0);
        [DontSnapshot]
        public static DiffDict<int> firingChanceRandomFishFighter = new DiffDict<int>(0, 0, 0, 0, 0);

        public static float skyDayAmount = 0.0f;

        public static string[] trainEntities = new string[0];
        public static int[] trainbonus = new int[0];
        public static bool moveplane = false;

        public static int bigPlaneLifetime = 0;

        public static float frontFadeoutStartPos = 70f;
        public static float frontFadeoutEndPos = 100f;
        public static float frontFadeoutStartAlpha = 1f;
        public static float frontFadeoutEndAlpha = 0.5f;

        public static float smokScrollMultiplier = 1.0f;
        public static float smokLayerOffset = 0.0f;
        public static float smokConstantOffset = 0.0f;

        public static int erupt = 0;

        public static int endBonus = 0;
        public static int bonus = 0;
        public static int bonusCredits = 0;

        public static int levelLifetime = 0;

        public static int deathCounter = 0;
        public static int deathCounterIncrementSpeed;

        public static float skyrise = 0f;

        public static int trainCounter = 0;
        public static bool killThrusters = false;

        public static int planeCounter = 0;
        public static bool firstPlane = false;

        public static bool paused = false;

        public static float vertscroll = 0f;

        /// <summary>
        /// Indexes the table directly with no bounds check. Layers 0 to 9 return a value, and any
        /// other layer throws IndexOutOfRangeException.
        /// </summary>
        public static float ScrollingSpeed(int layer)
        {
            return layerScrollingSpeedValues[layer];
        }

        public static float backgroundSpeedMultiplier;

        public static int monorailTargetHeight = 0;

        /// <summary>
        /// Resets credits, the player maps, counters, scores, ship choice, tile and star data,
        /// shields, bonus tracking and a few flags. It leaves untouched the enemy tallies,
        /// fishFighterScripts, fruitSets, customData, the mountedGuns values, the layer arrays, the
        /// debug switches, the time cheat index and most per-stage scalars such as levelLifetime or
        /// trainCounter.
        /// </summary>
        public static void ResetAll()
        {
            startingDifficulty = Difficulty;
            // Sets null and area 0 rather than the initialisers' empty string and 1, so code
            // reading currentLevel right after a reset sees null.
            currentLevel = null;
            currentArea = 0;
            targetCheckpoint = string.Empty;
            // Set true here although its initialiser is false, so after a reset this flag stays
            // raised until something lowers it.
            recordStartingSnapshot = true;
            haveShownSaveWarning = false;
            haveShownMouseHint = false;

            credits = 3;
            freeMultiplayerCreditUsed = false;
            AllowBonusLives = true;
            playerLives.Clear();
            playerWeaponPodCount.Clear();
            playerWeaponTimer.Clear();
            playerWeaponPermanent.Clear();
            playerWeaponType.Clear();
            playerResetWeaponDelay.Clear();
            playerCreditStatus.Clear();
            playerActiveEver.Clear();
            playerControllerPriority.Clear();

            bossKillBonus = 0;
            boxingGlovePointsEarned = 0;
            buildingDestructionCount = 0;
            fruitCollectionCount = 0;
            foodLaunchedCount = 0;
            fishLaunchedCount = 0;
            safeKillCount = 0;
            starDestructionsSinceLastDeath = 0;

            continues = 0;
            currentPlayMode = PlayMode.None;

            // Also set true on reset while the field starts false.
            isPassiveResistance = true;
            passiveResistancePickupCount = 0;

            fastShipCommandCount = 0;
            hasCollectedStar = false;

            awaitingPlayerAssignment = -1;

            // Only deathCounter is zeroed; deathCounterIncrementSpeed keeps its value.
            deathCounter = 0;
            erupt = 0;
            AllowBonusLives = true;
            endBonus = 0;
            bonus = 0;
            fastForwardSkipWaits = false;
            attractSequenceActive = false;

            playerShips.Clear();
            playerSkin.Clear();
            playerScore.Clear();
            playerStageScore.Clear();
            playerScoreBeforeContinue.Clear();
            playerStageScoreBeforeContinue.Clear();

            shipsSelected = false;
            forceShipChoice = "";

            tileGroups.Clear();
            layerOffsetY.Clear();
            starOrders.Clear();

            maxShields.Clear();
            shields.Clear();
            doublers.Clear();

            bonusCounter.Clear();
            bonusRewardStar.Clear();
            bonusRewardScore.Clear();

            waterfaller.Clear();
            hillpop.Clear();
            lightning.Clear();
        }
    }
}
