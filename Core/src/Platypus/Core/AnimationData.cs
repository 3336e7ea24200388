/*
 * Turns one sprite entry from animations.json into a serializable record of sheet layout,
 * collision, texture and material settings. The constructor reads each field from a JSONObject,
 * using caller-supplied defaults for pixels per unit and low-end scale. If reading fails, it logs
 * the sprite name and rethrows. After parsing, it rescales PixelsPerUnit by two layer scale values
 * from Globals and by the variant scale terms, so the stored value already fits the target layer.
 */
using System;
using Defective.JSON;
using UnityEngine;

namespace Platypus.Core
{
    [Serializable]
    public class AnimationData
    {
        [Serializable]
        public enum Pivot { Center, Bottom, Top }

        public string Sprite;
        public string VariantOf;
        public int VariantSourceLayer;
        public int VariantTargetLayer;
        public float VariantScaleMultiplier;
        public float VariantScaleAddition;
        public float PixelsPerUnit;
        public int StartingIndex;
        public int Rows;
        public int Columns;
        public int UpdateCounter;
        public bool GenerateColliders;
        public bool InvertSheetOrder;
        public string CollisionSprite;
        public float CollisionSpriteScale;
        public bool TextureModeRepeat;
        public bool AllowReduceSize;
        public bool Compress;
        public float MatEmissionPower;
        public float MatDayCycleMultiplier;
        public float MatFogDistanceMultiplier;
        public bool MatOverrideHorizonLine;
        public float MatCustomHorizonLine;
        public bool MatOverrideReflectionPass;
        public bool MatReflectionPass;
        public float LowEndScaleFactor;
        public Pivot SpritePivot;

        /// <summary>
        /// Built from VariantOf rather than Sprite, so a variant entry points at its source sheet's
        /// file. VariantOf falls back to Sprite, which gives Sprite's own path when no variant is
        /// declared.
        /// </summary>
        public string RelPath => "GFX/" + VariantOf + ".png";
        public string RelCollisionSpritePath => "GFX/" + CollisionSprite + ".png";
            
        public AnimationData(JSONObject data, float pixelsPerUnitDefault, float lowEndScaleFactorDefault = 1f)
        {
            try {
            data.GetField(ref this.Sprite, "sprite");
            // Sprite must be read first because it is the fallback for both variantOf here and
            // collisionSprite below.
            data.GetField(out this.VariantOf, "variantOf", this.Sprite);
            data.GetField(out this.VariantSourceLayer, "variantSourceLayer", 0);
            data.GetField(out this.VariantTargetLayer, "variantTargetLayer", 0);
            data.GetField(ref this.VariantScaleMultiplier, "variantScaleMultiplier", 1);
            data.GetField(ref this.VariantScaleAddition, "variantScaleAddition", 0);
            data.GetField(ref this.PixelsPerUnit, "pixelsPerUnit", pixelsPerUnitDefault);
            data.GetField(out this.StartingIndex, "startingIndex", 0);
            data.GetField(out this.Rows, "rows", 1);
            data.GetField(out this.Columns, "columns", 1);
            data.GetField(out this.UpdateCounter, "updateCounter", 1);
            data.GetField(ref this.GenerateColliders, "generateColliders", false);
            data.GetField(ref this.InvertSheetOrder, "invertSheetOrder", false);
            data.GetField(out this.CollisionSprite, "collisionSprite", this.Sprite);
            data.GetField(ref this.CollisionSpriteScale, "collisionSpriteScale", 1f);
            data.GetField(ref this.TextureModeRepeat, "textureModeRepeat", false);
            data.GetField(ref this.AllowReduceSize, "allowReduceSize", true);
            data.GetField(ref this.Compress, "compress", true);
            data.GetField(ref this.MatEmissionPower, "matEmissionPower", 1f);
            data.GetField(ref this.MatDayCycleMultiplier, "matDayCycleMultiplier", 1f);
            data.GetField(ref this.MatFogDistanceMultiplier, "matFogDistanceMultiplier", 1f);
			// The override flag comes from whether the key is present, not from its value, since a
			// fallback of 0 cannot tell an absent field from an explicit 0.
			this.MatOverrideHorizonLine = data.HasField("matCustomHorizonLine");
            data.GetField(ref this.MatCustomHorizonLine, "matCustomHorizonLine", 0);
			// Uses the same presence test as the horizon line, so an explicit false still turns
			// the override on.
			this.MatOverrideReflectionPass = data.HasField("matReflectionPass");
            data.GetField(ref this.MatReflectionPass, "matReflectionPass", false);
            data.GetField(ref this.LowEndScaleFactor, "lowEndScaleFactor", lowEndScaleFactorDefault);
            data.GetField(out string spritePivotStr, "spritePivot", "Center");
            try {
                // Parsing ignores case, so "bottom" matches Bottom; an unknown name is logged, and
                // SpritePivot keeps its zero value, Center.
                this.SpritePivot = Enum.Parse<AnimationData.Pivot>(spritePivotStr, true);
            }
            catch (ArgumentException) {
                Debug.LogError($"Error parsing value \"{spritePivotStr}\" in field \"spritePivot\" for sprite \"{this.Sprite}\" in animations.json. Valid values are \"{string.Join(",", Enum.GetNames(typeof(AnimationData.Pivot)))}\"");
            }
            }
            catch (Exception ex) {
                Debug.LogError($"Error parsing animation data for sprite \"{this.Sprite}\" in animations.json");
                Debug.LogException(ex);
                // Rethrows so a bad entry still aborts construction after its sprite name has been
                // logged.
                throw ex;
            }

            // These lookups run outside the try block, so an out-of-range layer index throws
            // without the sprite-name log.
            float srcLayerMultiplier = Globals.layerScaleValues[VariantSourceLayer];
            float targetLayerMultiplier = Globals.layerScaleValues[VariantTargetLayer];
            // Example: with source layer value 2, target value 1, multiplier 1 and addition 0, the
            // divisor is (1/2)*1*1+0 = 0.5, so a PixelsPerUnit of 100 becomes 200; equal layer
            // values with the default multiplier and addition leave it unchanged.
            PixelsPerUnit /= ( (1f / srcLayerMultiplier) * targetLayerMultiplier * VariantScaleMultiplier + VariantScaleAddition);
        }
    }

}
