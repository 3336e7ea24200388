/*
 * Builds a fruit-set record from JSON through the static FromJSON factory rather than a
 * constructor, reading an offset, velocity ranges and a bonus type.
 */
using Defective.JSON;
using UnityEngine;

namespace Platypus.Core
{
    public class FruitSetData
    {
        public float offX;
        public float offY;
        public float minVelX;
        public float maxVelX;
        public float minVelY;
        public float maxVelY;
        public int bonusType;

        public static FruitSetData FromJSON(JSONObject data)
        {
            // All seven fields share this callback, so each missing key is logged by name with the
            // FruitSetData prefix.
            void OnFieldError(string field) { Debug.LogError($"FruitSetData: {field} not defined"); }
            
            FruitSetData ret = new FruitSetData();
            data.GetField(ref ret.offX, "offX", OnFieldError);
            data.GetField(ref ret.offY, "offY", OnFieldError);
            data.GetField(ref ret.minVelX, "minVelX", OnFieldError);
            data.GetField(ref ret.maxVelX, "maxVelX", OnFieldError);
            data.GetField(ref ret.minVelY, "minVelY", OnFieldError);
            data.GetField(ref ret.maxVelY, "maxVelY", OnFieldError);
            data.GetField(ref ret.bonusType, "bonusType", OnFieldError);
            return ret;
        }
    }
}
