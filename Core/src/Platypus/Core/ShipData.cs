/*
 * Builds one ship's tuning record (stats, speeds, invincibility tables and per-weapon delays) from
 * a single JSON object. The constructor reads each key into its public field in the order the
 * fields are declared. A missing required key is reported through OnFieldError to Unity's error
 * log, and that field keeps its C# default (0, false or null). The three invincibility entries are
 * nested objects turned into DiffDict<int> values, with fixed fallbacks when absent. The homing
 * missile delay also has a fallback, so none of these optional keys logs an error.
 */
using Defective.JSON;
using System;
using UnityEngine;

namespace Platypus.Core
{
    [Serializable]
    public class ShipData
    {
        /// <summary>
        /// Read first in the constructor so that every later OnFieldError message can include it;
        /// if this key is itself missing, name is still null and the ship part of the message is
        /// empty.
        /// </summary>
        public string name;
        
        public string displayName;

        public string flavourName;

        public int attackStat;

        public int shieldStat;

        public int speedStat;

        public int startLives;

        public bool destroyWeaponAsShield;

        public bool allowSpamFire;

        public int shieldCount;

        public float scoreMultiplier;

        public float damageMultiplier;

        //ship speed when not firing
        public float speed;

        //ship speed when holding down fire
        public float speedWhileFiring;

        public float speedMouse;

        public float speedWhileFiringMouse;

        //seconds
        public int weaponTimeCap;

        /// <summary>
        /// The constructor assigns all three tables in both of its branches, so they are never null
        /// after construction.
        /// </summary>
        public DiffDict<int> invincibilityPowerUp;

        public DiffDict<int> invincibilityRespawn;

        public DiffDict<int> invincibilityPowerDown;

        public int autoFireBurstCount;

        //ms
        public int autoFireDelay;

        /// <summary>
        /// The JSON keys for these delays are lower camel case (bombDelay, tailGunDelay, fishDelay)
        /// even where the field name is capitalised, so renaming a field does not change the key it
        /// reads.
        /// </summary>
        public int basicGunsDelay;
        public int wideShotDelay;
        public int sonicPulseDelay;
        public int rocketDelay;
        public int BombDelay;
        public int TailGunDelay;
        public int HomingMissilesMissileDelay;
        public int HomingMissilesDelay;
        public int FishDelay;
        public int HotdogDelay;
        public int BeansDelay;
        public int RiceBallDelay;
        public int DonutDelay;
        public int SausagesDelay;
        public int BurgersDelay;
        public int CheeseDelay;
        public int PretzelsDelay;
        public int HeartsDelay;

        public float FireballChargeSpeedMultiplier;

        /// <summary>
        /// Each GetField call that takes OnFieldError leaves its field untouched and logs when the
        /// key is absent, so partial JSON still constructs but with zeroed or null values for the
        /// missing stats.
        /// </summary>
        public ShipData(JSONObject data)
        {
            data.GetField(ref name, "name", OnFieldError);
            data.GetField(ref displayName, "displayName", OnFieldError);
            data.GetField(ref flavourName, "flavourName", OnFieldError);
            data.GetField(ref attackStat, "attackStat", OnFieldError);
            data.GetField(ref shieldStat, "shieldStat", OnFieldError);
            data.GetField(ref speedStat, "speedStat", OnFieldError);
            data.GetField(ref startLives, "startLives", OnFieldError);
            data.GetField(ref destroyWeaponAsShield, "destroyWeaponAsShield", OnFieldError);
            data.GetField(ref allowSpamFire, "allowSpamFire", OnFieldError);
            data.GetField(ref shieldCount, "shieldCount", OnFieldError);
            data.GetField(ref scoreMultiplier, "scoreMultiplier", OnFieldError);
            data.GetField(ref damageMultiplier, "damageMultiplier", OnFieldError);
            data.GetField(ref speed, "speed", OnFieldError);
            data.GetField(ref speedWhileFiring, "speedWhileFiring", OnFieldError);
            data.GetField(ref speedMouse, "speedMouse", OnFieldError);
            data.GetField(ref speedWhileFiringMouse, "speedWhileFiringMouse", OnFieldError);
            data.GetField(ref weaponTimeCap, "weaponTimeCap", OnFieldError);

            // GetField with an empty JSONObject fallback returns whether the key exists; only then
            // is the nested object turned into a DiffDict by reading each entry's intValue.
            if (data.GetField(out var invincibilityPowerUpData, "invincibilityPowerUp", new JSONObject()))
            {
                invincibilityPowerUp = new DiffDict<int>(
                    invincibilityPowerUpData,
                    x => x.intValue
                );
            }
            else
            {
                // Fallback when the key is absent: unlike the respawn and power-down tables, the
                // last two of these five values are 0.
                invincibilityPowerUp = new DiffDict<int>(2, 2, 2, 0, 0);
            }

            if (data.GetField(out var invincibilityRespawnData, "invincibilityRespawn", new JSONObject()))
            {
                invincibilityRespawn = new DiffDict<int>(
                    invincibilityRespawnData,
                    x => x.intValue
                );
            }
            else
            {
                invincibilityRespawn = new DiffDict<int>(4, 4, 4, 4, 4);
            }

            if (data.GetField(out var invincibilityPowerDownData, "invincibilityPowerDown", new JSONObject()))
            {
                invincibilityPowerDown = new DiffDict<int>(
                    invincibilityPowerDownData,
                    x => x.intValue
                );
            }
            else
            {
                invincibilityPowerDown = new DiffDict<int>(2, 2, 2, 2, 2);
            }

            data.GetField(ref autoFireBurstCount, "autoFireBurstCount", OnFieldError);
            data.GetField(ref autoFireDelay, "autoFireDelay", OnFieldError);
            data.GetField(ref basicGunsDelay, "basicGunsDelay", OnFieldError);
            data.GetField(ref wideShotDelay, "wideShotDelay", OnFieldError);
            data.GetField(ref sonicPulseDelay, "sonicPulseDelay", OnFieldError);
            data.GetField(ref rocketDelay, "rocketDelay", OnFieldError);
            data.GetField(ref BombDelay, "bombDelay", OnFieldError);
            data.GetField(ref TailGunDelay, "tailGunDelay", OnFieldError);
            // The only delay read with a built-in default (100) instead of an OnFieldError report,
            // so ship files may leave it out.
            data.GetField(out HomingMissilesMissileDelay, "homingMissilesMissileDelay", 100);
            data.GetField(ref HomingMissilesDelay, "homingMissilesDelay", OnFieldError);
            data.GetField(ref FishDelay, "fishDelay", OnFieldError);
            data.GetField(ref HotdogDelay, "hotdogDelay", OnFieldError);
            data.GetField(ref BeansDelay, "beansDelay", OnFieldError);
            data.GetField(ref RiceBallDelay, "riceBallDelay", OnFieldError);
            data.GetField(ref DonutDelay, "donutDelay", OnFieldError);
            data.GetField(ref SausagesDelay, "sausagesDelay", OnFieldError);
            data.GetField(ref BurgersDelay, "burgersDelay", OnFieldError);
            data.GetField(ref CheeseDelay, "cheeseDelay", OnFieldError);
            data.GetField(ref PretzelsDelay, "pretzelsDelay", OnFieldError);
            data.GetField(ref HeartsDelay, "heartsDelay", OnFieldError);
            data.GetField(
                ref FireballChargeSpeedMultiplier, 
                "fireballChargeSpeedMultiplier", 
                OnFieldError
            );
        }

        /// <summary>
        /// Uses name as read so far, which is why name is the first key loaded.
        /// </summary>
        private void OnFieldError(string field) => 
            UnityEngine.Debug.LogError($"ShipData {name}: {field} not defined");
    }
}
