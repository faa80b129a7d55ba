/*
 * Describes one playable sound as a Unity asset: which mixer category it uses, its volume, its
 * looping and instance limits, and the clip variants in subItems. SoundModule indexes these assets
 * by SoundId, checks maxInstanceCount before spawning, and calls GetRandomSound to choose the clip
 * it loads. SoundObject reads Loop, SpatialBlend, SoundType, Volume and the source distances when
 * it builds its AudioSource. LoadFromJson overwrites only the fields whose keys appear in a parsed
 * JSON dictionary.
 */
using Core.DataTypes.Id;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.Sound
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Sound/Sound Item", fileName = "SoundItem")]
    public class SoundItem : ScriptableObject
    {
        /// <summary>
        /// Cache behind the name property; an empty value means the Unity object name has not been
        /// copied in yet.
        /// </summary>
        string internalName = "";

        /// <summary>
        /// Hides UnityEngine.Object.name. The first read copies base.name into internalName, and
        /// later reads return that copy. The setter writes both, so the two only differ after
        /// LoadFromJson sets internalName.
        /// </summary>
        public new string name { get { if (string.IsNullOrEmpty(internalName)) internalName = base.name; return internalName; } set { base.name = value; internalName = value; } }
        public ESoundType soundType = ESoundType.Sfx;
        public float volume = 1;
        public AudioPickSubItemMode pickMode = AudioPickSubItemMode.RandomNotSameTwice;
        public float minTimeBetweenPlay = .1f;
        public AudioLoopMode loopMode;
        /// <summary>
        /// A value of zero or less means no limit, because IsAtMaxInstances returns false for it.
        /// </summary>
        public int maxInstanceCount;
        public float delay; 
        public bool use3DForGaplessLoop = true;
        public bool destroyOnLoad = true;
        public bool overrideSourceSettings = false;
        public float sourceMinDistance = 1;
        public float sourceMaxDistance = 500;
        internal bool persistent = false;
        public SoundSubItem[] subItems = new SoundSubItem[] { };
        [SerializeField] string category = "";
        public string Category { get => category; set => category = value; }

        // For the implementation of sound picking.
        internal int lastChosen = -1;
        // For the implementation of minTimeBetweenPlay.
        internal double lastPlayedTime = -1;

        /// <summary>
        /// Picks a uniform index, because Random.Range(int, int) excludes its upper bound. With
        /// three sub-items the index is 0, 1 or 2. An empty array gives Range(0, 0), which returns
        /// 0, so the indexing throws.
        /// </summary>
        public SoundSubItem GetRandomSound()
        {
            var index = UnityEngine.Random.Range(0, subItems.Length);
            return subItems[index];
        }

        /// <summary>
        /// SoundObject copies this value to its AudioSource, and it applies the min and max
        /// distances only when the value is above zero.
        /// </summary>
        public float SpatialBlend { get { return 0; } }
        /// <summary>
        /// Every loop mode other than Single makes the AudioSource loop.
        /// </summary>
        public bool Loop { get { return loopMode != AudioLoopMode.Single; } }
        public ESoundType SoundType { get { return soundType; } }
        public float Volume { get { return volume; } }

        /// <summary>
        /// Leaves a field unchanged when its key is absent, so a partial dictionary only patches
        /// this item. Unboxing needs the exact boxed type: double for float fields, long for int
        /// and enum fields, bool and string as named. Any other boxed type throws
        /// InvalidCastException. Sub-items are not read here.
        /// </summary>
        public void LoadFromJson(
            Dictionary<string, object> data)
        {
            if (data == null)
            {
                Debug.Log("Data is null");
                return;
            }

            // Sets only the cached name. The Unity object name keeps its old value, but the name
            // getter now returns this one.
            if (data.ContainsKey("internalName"))
            {
                internalName = (string)data["internalName"];
            }

            if (data.ContainsKey("volume"))
            {
                volume = (float)(double)data["volume"];
            }

            if (data.ContainsKey("loopMode"))
            {
                // Two casts are needed because a boxed long cannot be unboxed straight to int. For
                // example, 2L becomes 2 and then the enum value 2.
                loopMode = (AudioLoopMode)(int)(long)data["loopMode"];
            }

            if (data.ContainsKey("pickMode"))
            {
                pickMode = (AudioPickSubItemMode)(int)(long)data["pickMode"];
            }

            if (data.ContainsKey("minTimeBetweenPlay"))
            {
                minTimeBetweenPlay = (float)(double)data["minTimeBetweenPlay"];
            }

            if (data.ContainsKey("maxInstanceCount"))
            {
                maxInstanceCount = (int)(long)data["maxInstanceCount"];
            }

            if (data.ContainsKey("delay"))
            {
                delay = (float)(double)data["delay"];
            }

            if (data.ContainsKey("use3DForGaplessLoop"))
            {
                use3DForGaplessLoop = (bool)data["use3DForGaplessLoop"];
            }

            if (data.ContainsKey("destroyOnLoad"))
            {
                destroyOnLoad = (bool)data["destroyOnLoad"];
            }

            if (data.ContainsKey("overrideSourceSettings"))
            {
                overrideSourceSettings = (bool)data["overrideSourceSettings"];
            }

            if (data.ContainsKey("sourceMinDistance"))
            {
                sourceMinDistance = (float)(double)data["sourceMinDistance"];
            }

            if (data.ContainsKey("sourceMaxDistance"))
            {
                sourceMaxDistance = (float)(double)data["sourceMaxDistance"];
            }

            if (data.ContainsKey("persistent"))
            {
                persistent = (bool)data["persistent"];
            }

            if (data.ContainsKey("lastChosen"))
            {
                lastChosen = (int)(long)data["lastChosen"];
            }

            if (data.ContainsKey("lastPlayedTime"))
            {
                lastPlayedTime = (double)data["lastPlayedTime"];
            }

            if (data.ContainsKey("category"))
            {
                category = (string)data["category"];
            }
        }
    }
}
