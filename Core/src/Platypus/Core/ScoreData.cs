/*
 * Holds one high score entry and converts it to and from the JSON object kept in the stored high
 * score array.
 */
using System;
using Defective.JSON;

namespace Platypus.Core
{
    [Serializable]
    public class ScoreData
    {
        public string name = "";
        public int score;
        public long timestamp;
        public string ship = "";
        public string skin = "";
        public string mod = "";
        public GameDifficulty difficulty;
        public bool finalized;
        
        public ScoreData() { }

        public ScoreData(JSONObject data)
        {
            name = "";
            ship = "";
            skin = "";
            mod = "";
            // The fallbacks passed are ??? for name, 0 for score and timestamp, default for ship,
            // and the empty string for skin and mod.
            data.GetField(out name, "name", "???");
            data.GetField(out score, "score", 0);
            data.GetField(ref timestamp, "timestamp", 0L);
            data.GetField(out ship, "ship", "default");
            data.GetField(out skin, "skin", "");
            data.GetField(out mod, "mod", "");
            int diff;
            data.GetField(out diff, "difficulty", 0);
            // Only an integer defined in GameDifficulty is accepted. Any other value leaves
            // difficulty at the enum's zero value.
            if (Enum.IsDefined(typeof(GameDifficulty), diff))
                difficulty = (GameDifficulty)diff;
            finalized = true;
        }

        public JSONObject ToJSON()
        {
            JSONObject jsonObject = new JSONObject();
            jsonObject.AddField("name", name);
            jsonObject.AddField("score", score);
            jsonObject.AddField("timestamp", timestamp);
            jsonObject.AddField("ship", ship);
            jsonObject.AddField("skin", skin);
            jsonObject.AddField("mod", mod);
            jsonObject.AddField("difficulty", (int)difficulty);
            // Serialising marks the entry finalized, as loading does, so every score passed
            // through SaveScore ends up finalized.
            finalized = true;
            return jsonObject;
        }
    }
}
