/*
 * Builds entity, animation, audio, ship, skin, menu and fruit definitions from JSON text. The
 * tests check the defaults these fill in, the paths and numbers they derive, and which missing
 * fields they log. Log.Of runs the given action, and the tests search the string it returns. That
 * lets a test require both that a missing required field is named and that a missing optional one
 * is not.
 */
using System.Runtime.CompilerServices;
using Defective.JSON;
using Platypus.Core;
using UnityEngine;
using Xunit;

public class DefinitionTests
{
    [Fact]
    public void EntityGetsDefaultsAndTheBehaviourSuffix()
    {
        // Only a name is given, so every other value is a default. The behaviour name gets a
        // Behaviour suffix, as "Boss" becomes "BossBehaviour" below. Absent custom data is held as
        // the compact text of an empty object.
        EntityData entity = new EntityData(new JSONObject("{\"name\": \"plane\"}"));

        Assert.Equal("BaseEntityBehaviour", entity.BehaviourName);
        Assert.Equal(500, entity.SortOrder);
        Assert.Equal(1, entity.DefaultLayer);
        Assert.Equal(-1f, entity.MovementX);
        Assert.Equal(9999999f, entity.MaxHitPoints);
        Assert.Equal("", entity.MainDebrisEntity);
        Assert.Empty(entity.damageEffects);
        Assert.Empty(entity.turrets);
        Assert.Equal("{}", entity._customBehaviourSerializableData);
        Assert.Equal("BossBehaviour", new EntityData(new JSONObject("{\"behaviour\": \"Boss\"}")).BehaviourName);
    }

    [Fact]
    public void EntityReadsDamageEffectsWithShardsAndTurrets()
    {
        // Holds one damage effect with one shard, and one turret. The shard's seven fields come
        // back in order, and turretEntity, turretX and turretY land in entity, x and y.
        EntityData entity = new EntityData(new JSONObject("{\"damageEffects\": [{\"frame\": 2, \"parachuterChance\": 0.5, " +
            "\"shards\": [{\"entity\": \"bit\", \"x\": 1, \"y\": 2, \"mx\": 3, \"my\": 4, \"frame\": 5, \"type\": 6}]}], " +
            "\"turrets\": [{\"turretEntity\": \"gun\", \"turretX\": 1.5, \"turretY\": -2}]}"));

        DamageEffectData effect = Assert.Single(entity.damageEffects);
        Assert.Equal(2, effect.frame);
        Assert.Equal(0.5f, effect.parachuterChance);
        ShardData shard = Assert.Single(effect.shards);
        Assert.Equal(new object[] { "bit", 1, 2, 3, 4, 5, 6 }, new object[] { shard.entity, shard.x, shard.y, shard.mx, shard.my, shard.frame, shard.type });
        ChildTurretData turret = Assert.Single(entity.turrets);
        Assert.Equal("gun", turret.entity);
        Assert.Equal(1.5f, turret.x);
        Assert.Equal(-2f, turret.y);
        // An effect without shards must give an empty list rather than null, since Assert.Empty
        // throws on null.
        Assert.Empty(Assert.Single(new EntityData(new JSONObject("{\"damageEffects\": [{\"frame\": 1}]}")).damageEffects).shards);
    }

    [Fact]
    public void CustomBehaviourDataIsRebuiltFromTheSerialisedCopy()
    {
        EntityData original = new EntityData(new JSONObject("{\"customBehaviourData\": {\"speed\": 3, \"path\": [1, 2]}}"));
        // A deserialised copy has only the serialisable fields, as Unity leaves it.
        EntityData copy = (EntityData)RuntimeHelpers.GetUninitializedObject(typeof(EntityData));
        // No constructor ran, so the serialised text is the only state. The asserts expect
        // CustomBehaviourData to be parsed from it when read, giving speed 3 and the two-entry
        // path.
        copy._customBehaviourSerializableData = original._customBehaviourSerializableData;
        // Even with that text left null, the property must still give an empty object, not null.
        EntityData empty = (EntityData)RuntimeHelpers.GetUninitializedObject(typeof(EntityData));

        Assert.Equal(3, copy.CustomBehaviourData["speed"].intValue);
        Assert.Equal(2, copy.CustomBehaviourData["path"].count);
        Assert.True(empty.CustomBehaviourData.isObject);
        Assert.Equal(0, empty.CustomBehaviourData.count);
    }

    [Fact]
    public void AnimationDefaultsToItsOwnSprite()
    {
        // With no collision sprite or variant, both paths are GFX/ + sprite + .png.
        // matCustomHorizonLine holds 0, yet the override reads true, so the key's presence turns
        // it on, not its value. The absent reflection key leaves that override false.
        AnimationData animation = new AnimationData(new JSONObject("{\"sprite\": \"ship\", \"matCustomHorizonLine\": 0}"), 100f);

        Assert.Equal(100f, animation.PixelsPerUnit, 3);
        Assert.Equal("GFX/ship.png", animation.RelPath);
        Assert.Equal("GFX/ship.png", animation.RelCollisionSpritePath);
        Assert.Equal(1f, animation.LowEndScaleFactor);
        Assert.True(animation.AllowReduceSize);
        Assert.True(animation.MatOverrideHorizonLine);
        Assert.False(animation.MatOverrideReflectionPass);
        Assert.Equal(AnimationData.Pivot.Center, animation.SpritePivot);
    }

    [Fact]
    public void AnimationDividesPixelsPerUnitByTheLayerScales()
    {
        // variantOf replaces the sprite in the path, giving GFX/bush.png for sprite tree. The
        // third argument, 0.5, becomes LowEndScaleFactor, which the default case leaves at 1. The
        // divisor of 4 worked out below turns 100 pixels per unit into 25.
        AnimationData animation = new AnimationData(new JSONObject("{\"sprite\": \"tree\", \"variantOf\": \"bush\", \"variantSourceLayer\": 1, " +
            "\"variantTargetLayer\": 0, \"variantScaleMultiplier\": 2, \"variantScaleAddition\": 1}"), 100f, 0.5f);

        // (1 / 1) * 1.5 * 2 + 1 = 4
        Assert.Equal(25f, animation.PixelsPerUnit, 3);
        Assert.Equal("GFX/bush.png", animation.RelPath);
        Assert.Equal(0.5f, animation.LowEndScaleFactor);
    }

    [Theory]
    [InlineData("bottom", AnimationData.Pivot.Bottom, false)]
    [InlineData("TOP", AnimationData.Pivot.Top, false)]
    [InlineData("sideways", AnimationData.Pivot.Center, true)]
    public void AnimationPivotIgnoresCaseAndABadOneKeepsCenter(string pivot, AnimationData.Pivot expected, bool logged)
    {
        AnimationData animation = null;
        string log = Log.Of(() => animation = new AnimationData(new JSONObject("{\"sprite\": \"s\", \"spritePivot\": \"" + pivot + "\"}"), 100f));

        Assert.Equal(expected, animation.SpritePivot);
        Assert.Equal(logged, log.Contains("spritePivot"));
    }

    [Fact]
    public void AudioGetsDefaultsAndLogsMissingRequiredFields()
    {
        // The path is SFX/ + audioFile + .ogg. Volume 1, priority 128 and two cooldown frames are
        // defaults. MinPitch is compared to 3 places because 0.9 has no exact float.
        AudioData audio = new AudioData(new JSONObject("{\"name\": \"boom\", \"audioFile\": \"fx/boom\", \"audioBus\": \"sfx\", \"minPitch\": 0.9}"));
        Assert.Equal("SFX/fx/boom.ogg", audio.RelPath);
        Assert.Equal(1f, audio.Volume);
        Assert.Equal(0.9f, audio.MinPitch, 3);
        Assert.Equal(128, audio.Priority);
        Assert.Equal(2, audio.CooldownFrames);

        // Each of the three required fields is logged on its own line, and a missing name is left
        // null.
        string log = Log.Of(() => audio = new AudioData(new JSONObject("{}")));
        Assert.Contains("AudioData: name not defined", log);
        Assert.Contains("AudioData: audioFile not defined", log);
        Assert.Contains("AudioData: audioBus not defined", log);
        Assert.Null(audio.Name);
    }

    [Fact]
    public void ShipInvincibilityHasDefaultsWhenAbsentAndATableWhenPresent()
    {
        ShipData ship = null;
        // Absent invincibility tables get defaults with no log: power-up 2 at Medium but 0 at
        // Hard, and power-down 2 at Nasty. The respawn table defines only normal, yet Nasty reads
        // 7 from it. A missing displayName is logged with the ship's name.
        string log = Log.Of(() => ship = new ShipData(new JSONObject("{\"name\": \"fast\", \"speed\": 5, \"invincibilityRespawn\": {\"normal\": 7}}")));

        Assert.Equal(5f, ship.speed);
        Assert.Equal(100, ship.HomingMissilesMissileDelay);
        Assert.Equal(2, ship.invincibilityPowerUp.Get(GameDifficulty.Medium));
        Assert.Equal(0, ship.invincibilityPowerUp.Get(GameDifficulty.Hard));
        Assert.Equal(2, ship.invincibilityPowerDown.Get(GameDifficulty.Nasty));
        Assert.Equal(7, ship.invincibilityRespawn.Get(GameDifficulty.Nasty));
        Assert.Contains("ShipData fast: displayName not defined", log);
        Assert.DoesNotContain("invincibility", log);
    }

    [Fact]
    public void SkinReadsColoursAndOptionalDefaults()
    {
        SkinData skin = null;
        // #00FF0080 has alpha 0x80 = 128, so the alpha is 128 / 255. A missing jetSprite defaults
        // to empty without a log line, while a missing uiPrimaryColorHigh is logged with the
        // skin's name.
        string log = Log.Of(() => skin = new SkinData(new JSONObject("{\"name\": \"red\", \"iconColor\": \"#FF0000\", \"backgroundColor\": \"#00FF0080\"}")));

        Assert.Equal(new Color(1f, 0f, 0f, 1f), skin.iconColor);
        Assert.Equal(new Color(0f, 1f, 0f, 128 / 255f), skin.backgroundColor);
        Assert.Equal("explosionMedium", skin.damageEntity);
        Assert.Equal("", skin.jetSprite);
        Assert.Contains("SkinData red: uiPrimaryColorHigh not defined", log);
        Assert.DoesNotContain("jetSprite", log);
    }

    [Fact]
    public void MenuEntriesGetDefaultsAndStringArrays()
    {
        // Without a title or thumbnail, the panel gets stage 1's. Absent checkpoint names give an
        // empty array, not null. enabled defaults to true, and requireCompletedLevel defaults to
        // empty.
        LevelPanelData panel = new LevelPanelData(new JSONObject("{\"practiceCheckpoints\": [\"a\", \"b\"], \"hideOnEasy\": true}"));
        Assert.Equal("Stage1.Title", panel.title);
        Assert.Equal("Scenery/Stage 1/thumbnail_locked", panel.thumbnailSpriteLocked);
        Assert.Equal(new[] { "a", "b" }, panel.practiceCheckpoints);
        Assert.Empty(panel.practiceCheckpointNames);
        Assert.True(panel.enabled);
        Assert.True(panel.hideOnEasy);
        Assert.Equal("", panel.requireCompletedLevel);

        // A menu entry with only a level is enabled and needs no completed level.
        MenuLevelData menu = new MenuLevelData(new JSONObject("{\"level\": \"stage2\"}"));
        Assert.True(menu.enabled);
        Assert.Equal("stage2", menu.level);
        Assert.Equal("", menu.requireCompletedLevel);
    }

    [Fact]
    public void FruitSetReadsEveryFieldAndLogsMissingOnes()
    {
        FruitSetData set = null;
        // All six numbers are given. The missing bonusType reads 0 and must be the only logged
        // line, since the trimmed log splits into a single line.
        string log = Log.Of(() => set = FruitSetData.FromJSON(new JSONObject("{\"offX\": 1.5, \"offY\": 2, \"minVelX\": -1, \"maxVelX\": 1, \"minVelY\": 3, \"maxVelY\": 4}")));

        Assert.Equal(new[] { 1.5f, 2f, -1f, 1f, 3f, 4f }, new[] { set.offX, set.offY, set.minVelX, set.maxVelX, set.minVelY, set.maxVelY });
        Assert.Equal(0, set.bonusType);
        Assert.Contains("FruitSetData: bonusType not defined", log);
        Assert.Single(log.Trim().Split('\n'));
    }
}
