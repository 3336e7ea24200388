/*
 * Reads an entity definition from JSON into serializable records, including nested arrays of
 * damage effects, their shards, and child turrets. Each nested array is sized to the JSON array's
 * count and filled with one element per item. An empty JSON array is the fallback, so a missing
 * key yields a zero-length array rather than null. The custom behaviour JSON is kept both as a
 * non-serialized object and as a string, so the object can be rebuilt from the string after Unity
 * serialization drops it.
 */
using System;
using Defective.JSON;

namespace Platypus.Core
{
    [Serializable]
    public class ShardData
    {
        public string entity;
        public int x;
        public int y;
        public int mx;
        public int my;
        public int frame;
        public int type;

        public ShardData(JSONObject data)
        {
            // Every shard field is read without a fallback value, so a shard entry is expected to
            // supply all seven keys.
            data.GetField(ref entity, "entity");
            data.GetField(ref x, "x");
            data.GetField(ref y, "y");
            data.GetField(ref mx, "mx");
            data.GetField(ref my, "my");
            data.GetField(ref frame, "frame");
            data.GetField(ref type, "type");
        }
    }

    [Serializable]
    public class ChildTurretData
    {
        public string entity;
        public float x;
        public float y;

        public ChildTurretData(JSONObject data)
        {
            // Turret entries use the prefixed keys turretEntity, turretX and turretY rather than
            // entity, x and y.
            data.GetField(ref entity, "turretEntity");
            data.GetField(ref x, "turretX");
            data.GetField(ref y, "turretY");
        }
    }
    [Serializable]
    public class DamageEffectData
    {
        public int frame;
        public float parachuterChance;
        public int parachuterX;
        public int parachuterY;
        public ShardData[] shards;

        public DamageEffectData(JSONObject data)
        {
            data.GetField(ref frame, "frame");
            data.GetField(ref parachuterChance, "parachuterChance");
            data.GetField(ref parachuterX, "parachuterX");
            data.GetField(ref parachuterY, "parachuterY");

            // A damage effect without a "shards" array keeps this empty array and has no shards.
            JSONObject shardDataJson = new JSONObject(JSONObject.Type.Array);
            data.GetField(ref shardDataJson, "shards");

            // Sized from count, so a JSON array of three shards yields exactly three ShardData
            // entries, and zero when the key is absent.
            shards = new ShardData[shardDataJson.count];
            for (int i = 0; i < shardDataJson.count; i++)
            {
                shards[i] = new ShardData(shardDataJson[i]);
            }
        }
    }

    [Serializable]
    public class EntityData
    {
        public string Name;
        public string SpriteName;
        public string BehaviourName;
        public string SmokeTrailName;
        public string ExplosionEntity;
        public float ExplosionX;
        public float ExplosionY;
        public DamageEffectData[] damageEffects;
        public int SortOrder = 500;
        public int DefaultLayer = 1;
        public string MainDebrisEntity;
        public string SecondaryDebrisEntity;
        public string deathBulletEntity;
        public string SoundOnSpawn;
        public bool IsPrimaryTarget;
        public int Points;
        public bool HighlightPoints;
        public float Speed;
        public float MovementX;
        public float MovementY;
        public int SortOrderSiblingBuffer;
        public int PrimaryTargetValue;
        public int SecondaryTargetValue;
        public bool IsEnemy;
        public bool IsBuilding;
        public bool shieldPenetrating;
        public bool StopEvaluation;
        public float MaxHitPoints;
        public int SpeedKillTimer;
        public bool EndKillTimerOnDeath;
        public bool SmallAndFastMoving;
        public bool NudgeOnHit;
        public ChildTurretData[] turrets;
        /// <summary>
        /// Unity does not serialize this field; after deserialization it starts null, and the
        /// getter rebuilds it from the string field below.
        /// </summary>
        [NonSerialized] private JSONObject _customBehaviourData;
        public string _customBehaviourSerializableData;
        public JSONObject CustomBehaviourData {
            get {
                if (_customBehaviourData == null) {
                    // An empty or missing string yields a fresh empty object; edits made to the
                    // returned object are not written back to the string.
                    if (!string.IsNullOrEmpty(_customBehaviourSerializableData)) {
                        this._customBehaviourData = new JSONObject(_customBehaviourSerializableData);
                    }
                    else {
                        this._customBehaviourData = new JSONObject(JSONObject.Type.Object);
                    }
                }
                return _customBehaviourData;
            }
        }

        public EntityData(JSONObject data)
        {
            data.GetField(ref Name, "name");
            data.GetField(ref SpriteName, "sprite");
            data.GetField(out BehaviourName, "behaviour", "BaseEntity");
            data.GetField(ref SmokeTrailName, "smokeTrail");
            data.GetField(ref ExplosionEntity, "explosionEntity");
            data.GetField(ref ExplosionX, "explosionX", 0);
            data.GetField(ref ExplosionY, "explosionY", 0);

            JSONObject damageEffectsJson;
            // Defaults to an empty array, so an entity without damageEffects gets a zero-length
            // array instead of null.
            data.GetField(out damageEffectsJson, "damageEffects", new JSONObject(JSONObject.Type.Array));
            this.damageEffects = new DamageEffectData[damageEffectsJson.count];
            for (int i = 0; i < damageEffectsJson.count; i++) {
                this.damageEffects[i] = new DamageEffectData(damageEffectsJson[i]);
            }

            data.GetField(out MainDebrisEntity, "mainDebrisEntity", "");
            data.GetField(out SecondaryDebrisEntity, "secondaryDebrisEntity", "");
            data.GetField(ref deathBulletEntity, "deathBulletEntity");
            data.GetField(out SoundOnSpawn, "soundOnSpawn", "");
            data.GetField(ref IsPrimaryTarget, "isPrimaryTarget", false);
            data.GetField(out Points, "points", 0);
            data.GetField(ref HighlightPoints, "highlightPoints", false);
            data.GetField(ref Speed, "speed", 0);
            // Movement defaults to (-1, 0) when neither key is given.
            data.GetField(ref MovementX, "movementX", -1);
            data.GetField(ref MovementY, "movementY", 0);
            data.GetField(out SortOrder, "sortOrder", 500);
            data.GetField(out SortOrderSiblingBuffer, "sortOrderSiblingBuffer", 0);
            data.GetField(out PrimaryTargetValue, "primaryTargetValue", 0);
            data.GetField(out SecondaryTargetValue, "secondaryTargetValue", 0);
            data.GetField(ref IsEnemy, "isEnemy", false);
            data.GetField(ref IsBuilding, "isBuilding", false);
            data.GetField(ref shieldPenetrating, "shieldPenetrating", false);
            data.GetField(ref StopEvaluation, "stopEvaluation", false);
            data.GetField(ref MaxHitPoints, "maxHitPoints", 9999999);
            data.GetField(out SpeedKillTimer, "speedKillTimer", 0);
            data.GetField(ref EndKillTimerOnDeath, "endKillTimerOnDeath", false);
            data.GetField(out DefaultLayer, "defaultLayer", 1);
            data.GetField(ref SmallAndFastMoving, "smallAndFastMoving", false);
            data.GetField(ref NudgeOnHit, "nudgeOnHit", false);
            // Read as an object, then stored as a string right away so the serialized copy matches
            // what the getter returns.
            data.GetField(out _customBehaviourData, "customBehaviourData", new JSONObject(JSONObject.Type.Object));
            this._customBehaviourSerializableData = _customBehaviourData.ToString();

            JSONObject turretsJson;
            data.GetField(out turretsJson, "turrets", new JSONObject(JSONObject.Type.Array));
            this.turrets = new ChildTurretData[turretsJson.count];
            for (int i = 0; i < turretsJson.count; i++) {
                this.turrets[i] = new ChildTurretData(turretsJson[i]);
            }


            // The suffix is appended after reading, so the default BaseEntity becomes
            // BaseEntityBehaviour, and a JSON value must omit the suffix.
            BehaviourName = BehaviourName + "Behaviour";
        }
    }

}
