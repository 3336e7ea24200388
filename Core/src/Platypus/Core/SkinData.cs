/*
 * Builds a ship skin's presentation record from one JSON object: sprite names, colors, three sets
 * of UI color parameters and attachment offsets. The constructor reads each key into the field of
 * the same name. Required keys report an absence through OnFieldError to Unity's error log and
 * keep their default value. The warning, jet and damage entries fall back to fixed defaults
 * without logging.
 */
using System;
using Defective.JSON;
using UnityEngine;

namespace Platypus.Core
{
    [Serializable]
    public class SkinData
    {
        /// <summary>
        /// Read first so that OnFieldError messages for later keys include it.
        /// </summary>
        public string name;
        /// <summary>
        /// Stored as read; nothing in this class checks it against any ship's name.
        /// </summary>
        public string targetShip;

        public string shipSprite;
        public string iconSprite;
        public string previewSprite;
        public Color iconColor;
        public Color backgroundColor;

        /// <summary>
        /// Each of the three UI tiers has a high color, a low color, a midpoint and a smoothness
        /// value, and all four are required keys.
        /// </summary>
        public Color uiPrimaryColorHigh;
        public Color uiPrimaryColorLow;
        public float uiPrimaryColorMidpoint;
        public float uiPrimaryColorSmoothness;

        public Color uiSecondaryColorHigh;
        public Color uiSecondaryColorLow;
        public float uiSecondaryColorMidpoint;
        public float uiSecondaryColorSmoothness;

        public Color uiTertiaryColorHigh;
        public Color uiTertiaryColorLow;
        public float uiTertiaryColorMidpoint;
        public float uiTertiaryColorSmoothness;

        public float weaponOffsetX;
        public float weaponOffsetY;

        public string warningSprite;
        public float warningOffsetX;
        public float warningOffsetY;

        public string jetSprite;
        public float jetOffsetX;
        public float jetOffsetY;

        public string damageEntity;
        public string damageWeaponAsShieldEntity;

        public string wakeSprite;
        public float wakeSpawnHeightOffset;

        public string unlockKey;

        public SkinData(JSONObject data)
        {
            data.GetField(ref name, "name", OnFieldError);
            data.GetField(ref targetShip, "targetShip", OnFieldError);
            data.GetField(ref shipSprite, "shipSprite", OnFieldError);
            data.GetField(ref iconSprite, "iconSprite", OnFieldError);
            data.GetField(ref previewSprite, "previewSprite", OnFieldError);
            data.GetField(ref iconColor, "iconColor", OnFieldError);
            data.GetField(ref backgroundColor, "backgroundColor", OnFieldError);

            data.GetField(ref uiPrimaryColorHigh, "uiPrimaryColorHigh", OnFieldError);
            data.GetField(ref uiPrimaryColorLow, "uiPrimaryColorLow", OnFieldError);
            data.GetField(ref uiPrimaryColorMidpoint, "uiPrimaryColorMidpoint", OnFieldError);
            data.GetField(ref uiPrimaryColorSmoothness, "uiPrimaryColorSmoothness", OnFieldError);

            data.GetField(ref uiSecondaryColorHigh, "uiSecondaryColorHigh", OnFieldError);
            data.GetField(ref uiSecondaryColorLow, "uiSecondaryColorLow", OnFieldError);
            data.GetField(ref uiSecondaryColorMidpoint, "uiSecondaryColorMidpoint", OnFieldError);
            data.GetField(ref uiSecondaryColorSmoothness, "uiSecondaryColorSmoothness", OnFieldError);

            data.GetField(ref uiTertiaryColorHigh, "uiTertiaryColorHigh", OnFieldError);
            data.GetField(ref uiTertiaryColorLow, "uiTertiaryColorLow", OnFieldError);
            data.GetField(ref uiTertiaryColorMidpoint, "uiTertiaryColorMidpoint", OnFieldError);
            data.GetField(ref uiTertiaryColorSmoothness, "uiTertiaryColorSmoothness", OnFieldError);

            data.GetField(ref weaponOffsetX, "weaponOffsetX", OnFieldError);
            data.GetField(ref weaponOffsetY, "weaponOffsetY", OnFieldError);

            // Warning and jet entries are optional: a missing sprite key gives an empty string and
            // missing offsets give 0, with nothing logged.
            data.GetField(out warningSprite, "warningSprite", "");
            data.GetField(ref warningOffsetX, "warningOffsetX", 0f);
            data.GetField(ref warningOffsetY, "warningOffsetY", 0f);

            data.GetField(out jetSprite, "jetSprite", "");
            data.GetField(ref jetOffsetX, "jetOffsetX", 0f);
            data.GetField(ref jetOffsetY, "jetOffsetY", 0f);

            // Both damage entities default to explosionMedium when absent, so they differ only if
            // the JSON sets them.
            data.GetField(out damageEntity, "damageEntity", "explosionMedium");
            data.GetField(out damageWeaponAsShieldEntity, "damageWeaponAsShieldEntity", "explosionMedium");

            // The wake entries and unlockKey are required again and log when missing.
            data.GetField(ref wakeSprite, "wakeSprite", OnFieldError);
            data.GetField(ref wakeSpawnHeightOffset, "wakeSpawnHeightOffset", OnFieldError);

            data.GetField(ref unlockKey, "unlockKey", OnFieldError);
        }

        private void OnFieldError(string field) =>
            UnityEngine.Debug.LogError($"SkinData {name}: {field} not defined");
    }
}
