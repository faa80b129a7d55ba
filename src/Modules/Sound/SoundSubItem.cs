/*
 * Describes one clip variant of a SoundItem. SoundModule loads clipPath when this variant is
 * picked and copies fadeIn and fadeOut into the sound's arguments. The other fields are serialized
 * values that LoadFromJson can overwrite from a parsed JSON dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Torrotor.Unity.AssetBundle;

namespace Modules.Sound
{
    [Serializable]
    public class SoundSubItem
    {
        public AudioSubItemType subItemType;
        /// <summary>
        /// Loaded again through the asset bundle module on each playback that picks this variant.
        /// </summary>
        public AssetPath clipPath;
        public float probability = 1;
        public float volume = 1;
        public float pitchShift;
        public float pan2D;
        public float spatialBlend;
        public float delay;
        public float randomPitch;
        public float randomVolume;
        public float randomDelay;
        public float clipStopTime;
        public float clipStartTime;
        /// <summary>
        /// Durations in seconds. A value of zero or less makes SoundObject skip that fade.
        /// </summary>
        public float fadeIn;
        public float fadeOut;
        public bool randomStartPosition = false;

        /// <summary>
        /// Only keys that are present overwrite their fields, and clipPath is never read here.
        /// Floats must be boxed as double and enums as long, otherwise unboxing throws
        /// InvalidCastException. For example, a boxed 0.5 double becomes the float 0.5.
        /// </summary>
        public void LoadFromJson(Dictionary<string, object> data)
        {
            if (data == null)
            {
                Debug.Log("Data is null");
                return;
            }

            if (data.ContainsKey("subItemType"))
            {
                // A boxed long cannot be unboxed straight to int, so it goes through long first.
                // For example, 1L becomes 1 and then the enum value 1.
                subItemType = (AudioSubItemType)(int)(long)data["subItemType"];
            }

            if (data.ContainsKey("probability"))
            {
                probability = (float)(double)data["probability"];
            }

            if (data.ContainsKey("volume"))
            {
                volume = (float)(double)data["volume"];
            }

            if (data.ContainsKey("pitchShift"))
            {
                pitchShift = (float)(double)data["pitchShift"];
            }

            if (data.ContainsKey("pan2D"))
            {
                pan2D = (float)(double)data["pan2D"];

            }

            if (data.ContainsKey("spatialBlend"))
            {
                spatialBlend = (float)(double)data["spatialBlend"]; 
            }

            if (data.ContainsKey("delay"))
            {
                delay = (float)(double)data["delay"];
            }

            if (data.ContainsKey("randomPitch"))
            {
                randomPitch = (float)(double)data["randomPitch"];
            }

            if (data.ContainsKey("randomVolume"))
            {
                randomVolume = (float)(double)data["randomVolume"];
            }

            if (data.ContainsKey("randomDelay"))
            {
                randomDelay = (float)(double)data["randomDelay"];
            }

            if (data.ContainsKey("clipStopTime"))
            {
                clipStopTime = (float)(double)data["clipStopTime"];
            }

            if (data.ContainsKey("clipStartTime"))
            {
                clipStartTime = (float)(double)data["clipStartTime"];
            }

            if (data.ContainsKey("fadeIn"))
            {
                fadeIn = (float)(double)data["fadeIn"];
            }

            if (data.ContainsKey("fadeOut"))
            {
                fadeOut = (float)(double)data["fadeOut"];
            }

            if (data.ContainsKey("randomStartPosition"))
            {
                randomStartPosition = (bool) data["randomStartPosition"];
            }
        }
    }
}
