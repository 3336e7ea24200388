using System;
using Defective.JSON;

namespace Platypus.Core
{
    [Serializable]
    public struct MenuLevelData
    {
        /// <summary>
        /// Indicates whether the stage has been enabled
        /// </summary>
        public bool enabled;

        /// <summary>
        /// The stage name as in stageX level
        /// </summary>
        public string level;

        public string requireCompletedLevel;

        /// <summary>
        /// Missing keys leave the entry enabled, with an empty level name and no required completed
        /// level.
        /// </summary>
        public MenuLevelData(JSONObject jnObject)
        {
            this = default;
            jnObject.GetField(ref enabled, "enabled", true);
            jnObject.GetField(out level, "level", "");
            jnObject.GetField(out requireCompletedLevel, "requireCompletedLevel", "");
        }
    }
}
