/*
 * Holds one level panel's settings, read from a JSON object whose keys match the field names.
 */
using System;
using Defective.JSON;

namespace Platypus.Core
{
    [Serializable]
    public struct LevelPanelData
    {
        public string title;
        public string subtitle;
        public string thumbnailSprite;
        public string thumbnailSpriteLocked;
        public string[] practiceCheckpoints;
        public string[] practiceCheckpointNames;
        public bool enabled;
        public bool hideOnVeryEasy;
        public bool hideOnEasy;
        public string mainLevel;
        public string endlessLevel;
        public string requireCompletedLevel;

        public LevelPanelData(JSONObject jnObject)
        {
            // A struct constructor must assign every field before passing any of them by out or
            // ref, so the struct is zeroed first and the GetField calls then overwrite each field.
            this = default;
            // The fallback arguments are stage 1 values for the text and sprite fields, empty
            // arrays for the checkpoint lists, true for enabled, false for the hide flags and the
            // empty string for the three level names.
            jnObject.GetField(out title, "title", "Stage1.Title");
            jnObject.GetField(out subtitle, "subtitle", "Stage1.Subtitle");
            jnObject.GetField(out thumbnailSprite, "thumbnailSprite", "Scenery/Stage 1/thumbnail");
            jnObject.GetField(out thumbnailSpriteLocked, "thumbnailSpriteLocked", "Scenery/Stage 1/thumbnail_locked");
            jnObject.GetField(ref practiceCheckpoints, "practiceCheckpoints", new string[0]);
            jnObject.GetField(ref practiceCheckpointNames, "practiceCheckpointNames", new string[0]);
            jnObject.GetField(ref enabled, "enabled", true);
            jnObject.GetField(ref hideOnVeryEasy, "hideOnVeryEasy", false);
            jnObject.GetField(ref hideOnEasy, "hideOnEasy", false);
            jnObject.GetField(out mainLevel, "mainLevel", "");
            jnObject.GetField(out endlessLevel, "endlessLevel", "");
            jnObject.GetField(out requireCompletedLevel, "requireCompletedLevel", "");
        }
    }
}
