/*
 * Reads one sound definition from a JSONObject into a serializable record, logging an error for
 * each missing required field and filling optional fields with fixed defaults.
 */
using System;
using Defective.JSON;
using UnityEngine;

namespace Platypus.Core
{
    [Serializable]
    public class AudioData
    {
        public string Name;
        public string AudioPath;
        public string AnnouncerVariant;
        public string AudioBus;
        public float Volume;
        public float MinPitch;
        public float MaxPitch;
        public int Priority;
        public int CooldownFrames;
        public string CopyrightFallback;
        
        /// <summary>
        /// Resolves under SFX with an .ogg extension, so audioFile is given without folder or
        /// extension.
        /// </summary>
        public string RelPath => "SFX/" + AudioPath + ".ogg";

        public AudioData(JSONObject data)
        {
            // Passed only for name, audioFile and audioBus, which have no fallback; the other
            // fields take a default instead of logging.
            void OnFieldError(string field) { Debug.LogError($"AudioData: {field} not defined"); }
            data.GetField(ref this.Name, "name", OnFieldError);
            data.GetField(ref this.AudioPath, "audioFile", OnFieldError);
            data.GetField(out this.AnnouncerVariant, "announcerVariant", "");
            data.GetField(ref this.AudioBus, "audioBus", OnFieldError);
            data.GetField(ref this.Volume, "defaultVolume", 1);
            data.GetField(ref this.MinPitch, "minPitch", 1);
            data.GetField(ref this.MaxPitch, "maxPitch", 1);
            data.GetField(out this.Priority, "priority", 128);
            data.GetField(out this.CooldownFrames, "cooldownFrames", 2);
            data.GetField(out this.CopyrightFallback, "copyrightFallback", "");
        }
    }

}
