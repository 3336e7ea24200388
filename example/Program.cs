// Uses the library as a game would: reads a level, builds an enemy with a fire pattern and a
// turret, and keeps high scores. Start it with: dotnet run --project example [level file]
using System;
using System.IO;
using System.Linq;
using Defective.JSON;
using Platypus.Core;
using UnityEngine;

// Level and entity files are read from a data folder beside the built program, not from the
// working directory.
string data = Path.Combine(AppContext.BaseDirectory, "data");

// The host's part: the engine makes the main camera (orthographic, 4:3) and the menu sets the difficulty.
Camera.main = new Camera { orthographicSize = 240f, aspect = 4f / 3f, position = new Vector3(320f, 240f) };
// Set before anything reads it: each saved score records it, and the score table below is chosen
// from it.
Globals.Difficulty = GameDifficulty.Medium;
Console.WriteLine($"Difficulty {Globals.Difficulty}, version {GameUtils.GetGameVersionDetailed()}");

// A level file given on the command line replaces the bundled first stage.
string levelPath = args.Length > 0 ? args[0] : Path.Combine(data, "stage1.txt");
StageData stage = StageData.FromLines(File.ReadAllLines(levelPath));
Console.WriteLine($"\nStage \"{stage.name}\" from {levelPath}");
Console.WriteLine($"  firewait {stage.firewait}, skyRise {stage.skyRise}, skyDayAmount {stage.skyDayAmount}");
Console.WriteLine($"  ground {stage.groundSprite}, sky {stage.skySprite}, tileset {stage.tilesetPath}, dynamic tile scaling {stage.dynamicTileScaling}");
Console.WriteLine($"  clear background {stage.clearBackground}, colour ({stage.clearColor.r:0.##}, {stage.clearColor.g:0.##}, {stage.clearColor.b:0.##})");
Console.WriteLine($"  tile groups front [{Join(stage.tileInitialFrontGroup)}], mid [{Join(stage.tileInitialMidGroup)}], back [{Join(stage.tileInitialBackGroup)}]");
// tileOverrides may be null; the empty list put in its place lets the loop print nothing.
foreach (TileOverride tileOverride in stage.tileOverrides ?? new())
    Console.WriteLine($"  tile override {tileOverride.index}: [{Join(tileOverride.list)}]");
foreach (LevelFileParser.Instruction instruction in stage.instructions)
    Console.WriteLine($"  line {instruction.sourceLine,3}: after {instruction.waitTicks,3} ticks {instruction.command} {instruction.args}");

EntityData saucer = new EntityData(new JSONObject(File.ReadAllText(Path.Combine(data, "entity.json"))));
Console.WriteLine($"\nEntity {saucer.Name} ({saucer.BehaviourName}, {saucer.Points} points)");
FirePattern firePattern = new FirePattern(saucer);
string fired = "";
// Sixty ticks run in the same order the fire-pattern tests use: Tick, then CanFire, then MarkFired
// after each shot. The printed tick numbers are the ones that fired.
for (int tick = 1; tick <= 60; tick++)
{
    firePattern.Tick();
    if (firePattern.CanFire())
    {
        fired += $" {tick}";
        firePattern.MarkFired();
    }
}
Console.WriteLine($"  fires on ticks{fired}");

// The spawn point is given in the original screen coordinates and moved to the wide-screen layout
// before the turret uses it.
Vector2 position = GameUtils.AdjustOriginalPosToWideScreen(new Vector2(400f, 300f));
// Each shot carries its bullet's start velocity in args, under mx and my.
foreach (TurretData.FireParams shot in new TurretData(saucer).CalculateBulletParams(position))
    Console.WriteLine($"  {shot.bulletEntity} at angle {shot.angle:0.#} from ({shot.spawnPosition.x:0.##}, {shot.spawnPosition.y:0.##}), mx {shot.args["mx"].floatValue:0.##}, my {shot.args["my"].floatValue:0.##}");

// Both scores use mod "example" and the current difficulty, which are the mod and table the
// listing below asks for.
Save.SaveScore(new ScoreData { name = "ANN", score = 12500, ship = "beginner", mod = "example", difficulty = Globals.Difficulty, timestamp = GameUtils.UTCNowInMS() });
Save.SaveScore(new ScoreData { name = "BOB", score = 31000, ship = "beginner", mod = "example", difficulty = Globals.Difficulty, timestamp = GameUtils.UTCNowInMS() });
ScoreboardType table = Save.GetScoreboardTypeFromDifficulty(Globals.Difficulty);
Console.WriteLine($"\nHigh scores, {table} table");
foreach (ScoreData score in Save.GetScoresForTable("example", Enumerable.Empty<ScoreData>(), table))
    Console.WriteLine($"  {score.name} {score.score,7} {score.ship}");

// A missing tile group prints as empty brackets.
static string Join(int[] values) => values == null ? "" : string.Join(", ", values);
