/*
 * Loads the sound configuration and database through the asset bundle module, then spawns one
 * GameObject with a SoundObject for each play request. Initialize_Internal must finish before any
 * PlaySound call, because playback reads soundDatabase. The PlaySound overloads all end in the
 * Transform overload, which checks the id and the instance limit, reserves a slot in soundGroups
 * and starts InstantiateNewSound. That coroutine loads a clip, initializes the SoundObject and
 * plays it. SoundObject hands RemoveSound and ParentToContainer back as callbacks, so each
 * disposed sound releases its slot. Volume modifiers are integer percentages per sound type that
 * SoundObject reads when it computes its volume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torrotor.Unity.AssetBundle;
using Core.DataTypes.Id;
using Core.Interface;
using UnityEngine;

namespace Modules.Sound
{
    sealed internal class SoundModule : BaseModule, ISoundModule
    {
        /// <summary>
        /// soundCount counts every reserved instance, including ones still loading. soundObjects
        /// only holds instances whose clip has loaded and whose Init has run.
        /// </summary>
        public class SoundGroupEntry
        {
            public int soundCount;
            public List<SoundObject> soundObjects = new List<SoundObject>();
        }

        const string AssertDatabaseExist = "SoundModule.SoundExist: soundDatabase not loaded.";
        const string AssertSoundExist = "SoundModule.SoundExist: soundDatabase does not contain id {0} (parent = {1})";
        const string AssertBankExist = "SoundModule.PreloadSoundBank: bank database does not contain id {0}";
        const string AssertBankAlreadypreloaded = "SoundModule.PreloadSoundBank: bank is already pre-loaded {0}";
        const string AssertBankNotpreloaded = "SoundModule.UnloadSoundBank: bank is not pre-loaded {0}";
        const string AssertTransformIsNull = "SoundModule.SpawnSound: parent transform cannot be null \nSound = {0}";
        const string AssertChildExist = "SoundModule.SpawnSound: Could not find child {0}\nParent = {1}\nSound = {2}";
        const string AssertSoundNull = "SoundModule.InstantiateNewSound: trying to instantiate a null sound.\nSound = {0}\nLoadingComplete = {1}";

        /// <summary>
        /// Maps a bank id to the clip requests held for it. UnloadSoundBank releases those requests
        /// and removes the entry.
        /// </summary>
        readonly Dictionary<SoundBankId, IAssetRequest<AudioClip>[]> preloadedDatabanks = new Dictionary<SoundBankId, IAssetRequest<AudioClip>[]>();
        readonly Dictionary<SoundId, SoundGroupEntry> soundGroups = new Dictionary<SoundId, SoundGroupEntry>();
        /// <summary>
        /// Percentages, where 100 means unchanged. GetVolumeModifier returns 100 for a type that
        /// has no entry.
        /// </summary>
        readonly Dictionary<ESoundType, int> volumeModifiers = new Dictionary<ESoundType, int>();

        /// <summary>
        /// Default parent for sounds that have no other parent. Disposed sounds are also moved here
        /// so they outlive their old parent.
        /// </summary>
        Transform container;

        IAssetRequest<SoundModuleConfig> configRequest;
        IAssetRequest<SoundDatabase> databaseRequest;

        Dictionary<SoundId, SoundItem> soundDatabase;
        Dictionary<SoundBankId, BankEntry> bankDatabase;

        public SoundModule(AssetPath moduleConfigPath) : base(moduleConfigPath)
        {
        }

        /// <summary>
        /// Each step needs the one before it: the config has to finish loading before its database
        /// path can be read, and the database has to load before its banks can be merged.
        /// </summary>
        protected override IEnumerator Initialize_Internal()
        {
            container = new GameObject("SoundAssetContainer").transform;
            // Keeps the container and its child sounds alive across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(container);

            configRequest = AssetBundleModule.GetAsset<SoundModuleConfig>(moduleConfigPath);
            yield return configRequest;
            databaseRequest = AssetBundleModule.GetAsset<SoundDatabase>(configRequest.Asset.SoundDatabase);

            yield return databaseRequest;

            ComputeDatabases(databaseRequest.Asset.Banks);
            // Stored values are read from PlayerPrefs keyed by the type name, with 100 when no
            // value has been saved.
            volumeModifiers[ESoundType.Sfx] = PlayerPrefs.GetInt(ESoundType.Sfx.ToString(), 100);
            volumeModifiers[ESoundType.Ambiance] = PlayerPrefs.GetInt(ESoundType.Sfx.ToString(), 100);
            volumeModifiers[ESoundType.Music] = PlayerPrefs.GetInt(ESoundType.Music.ToString(), 100);
        }

        /// <summary>
        /// Flattens every bank's sounds into one id lookup. Dictionary.Add throws if two banks
        /// share an id, which stops initialization.
        /// </summary>
        void ComputeDatabases(IEnumerable<BankEntry> banks)
        {
            soundDatabase = new Dictionary<SoundId, SoundItem>();

            // Merge the sound bank into one dictionary for faster sound lookup.
            var soundEntries = banks.SelectMany(bank => bank.SoundBank.Sounds);
            foreach (var entry in soundEntries)
            {
                soundDatabase.Add(entry.Id, entry.SoundItem);
            }

        }

        /// <summary>
        /// Returns a percentage. SoundObject divides it by 100, so a stored 50 halves the volume.
        /// </summary>
        public int GetVolumeModifier(ESoundType type)
        {
            if (!volumeModifiers.ContainsKey(type))
                return 100;
            return volumeModifiers[type];
        }

        public void SetVolumeModifier(ESoundType type, int modifier)
        {
            volumeModifiers[type] = modifier;
        }

        /// <summary>
        /// Registers the bank with an empty request array. Dictionary.Add throws if the bank id is
        /// already registered.
        /// </summary>
        public IEnumerator PreloadSoundBank(SoundBankId bankId)
        {
            List<IAssetRequest<AudioClip>> clips = new List<IAssetRequest<AudioClip>>();

            preloadedDatabanks.Add(bankId, clips.ToArray());

            yield return null;
        }

        /// <summary>
        /// Does nothing for an unknown bank. Otherwise it unloads each held request before
        /// forgetting the bank.
        /// </summary>
        public void UnloadSoundBank(SoundBankId bankId)
        {
            if (!preloadedDatabanks.ContainsKey(bankId))
                return;

            foreach (var request in preloadedDatabanks[bankId])
                request.Unload();

            preloadedDatabanks.Remove(bankId);
        }

        public SoundObject PlaySound(string soundId,
            Action<SoundObject> onSoundReady = null)
        {
            return PlaySound(container, new SoundId(soundId), null, onSoundReady);
        }

        public SoundObject PlaySound(Transform parent, string childName,
            string soundId, SoundArguments args = null,
            Action<SoundObject> onSoundReady = null)
        {
            return PlaySound(parent, childName, new SoundId(soundId), args, onSoundReady);
        }
        /// <summary>
        /// Searches the parent and all its descendants, active or not. The loop does not break, so
        /// the last match wins. With no match, child stays null and the sound is spawned at the
        /// scene root.
        /// </summary>
        public SoundObject PlaySound(Transform parent, string childName,
            SoundId soundId, SoundArguments args = null,
            Action<SoundObject> onSoundReady = null)
        {
            var descendants = parent.GetComponentsInChildren<Transform>();
            Transform child = null;

            foreach (var descendant in descendants)
            {
                if (descendant.gameObject.name == childName)
                    child = descendant;
            }

            return PlaySound(child, soundId, args, onSoundReady);
        }

        /// <summary>
        /// Changes the caller's args in place, so passing the same instance again adds the position
        /// a second time. The offset is applied relative to the container.
        /// </summary>
        public SoundObject PlaySound(Vector3 position,
            SoundId soundId, SoundArguments args = null,
            Action<SoundObject> onSoundReady = null)
        {
            if (args == null)
                args = new SoundArguments();

            args.positionOffset = args.positionOffset + position;

            return PlaySound(container, soundId, args, onSoundReady);
        }

        public SoundObject PlaySound(
            SoundId soundId, SoundArguments args = null,
            Action<SoundObject> onSoundReady = null)
        {
            if (args == null)
                args = new SoundArguments();

            return PlaySound(container, soundId, args, onSoundReady);
        }


        /// <summary>
        /// Rejects invalid or unknown ids with null before anything is reserved. After that it
        /// returns a SoundObject at once, while the clip loads in the background. IsInit stays
        /// false until InstantiateNewSound calls Init.
        /// </summary>
        public SoundObject PlaySound(Transform parent,
            SoundId soundId, SoundArguments args = null, 
            Action<SoundObject> onSoundReady = null)
        {
            if (args == null)
                args = new SoundArguments();

            if (!soundId.IsValid)
            {
                Debug.LogError("Cannot play sound. Id is invalid");
                return null;
            }

            if (!soundDatabase.ContainsKey(soundId))
            {
                Debug.LogError($"Cannot play sound. Missing in database: {soundId}");
                return null;
            }

            // The limit counts sounds that are still loading, because soundCount is raised here
            // before the load starts.
            if (IsAtMaxInstances(soundId, soundDatabase[soundId].maxInstanceCount))
                return null;

            RegisterNewSoundGroup(soundId);

            soundGroups[soundId].soundCount++;

            // The GameObject is named after the sound id so it can be found in the hierarchy.
            GameObject instance = new GameObject(soundId.ToString());
            instance.transform.SetParent(parent);
            SoundObject soundObject = instance.AddComponent<SoundObject>();

            StartCoroutine(InstantiateNewSound(soundObject, soundId, args, onSoundReady));

            return soundObject;
        }

        /// <summary>
        /// Chooses a sub-item once for each playback and loads its clip. After the clip loads, it
        /// records the object, fills args from the sound data, calls Init and the ready callback,
        /// then Play.
        /// </summary>
        IEnumerator InstantiateNewSound(SoundObject soundObject, 
            SoundId soundId, SoundArguments args, 
            Action<SoundObject> onSoundReady)
        {
            var randomSound = soundDatabase[soundId].GetRandomSound();
            var request = AssetBundleModule.GetAsset<AudioClip>(randomSound.clipPath);

            yield return request;

            // Destroyed with its parent while the clip loaded: release the reserved count and clip.
            if (soundObject == null)
            {
                soundGroups[soundId].soundCount--;
                request.Unload();
                yield break;
            }

            // Objects are added to the group only now, so UpdatePlayingSounds and StopSoundGroup
            // never reach an object whose AudioSource does not exist yet.
            soundGroups[soundId].soundObjects.Add(soundObject);

            // Overwrites any data or fade values the caller put in args with the database item and
            // the chosen sub-item's fades.
            args.data = soundDatabase[soundId];
            args.fadeDuration = randomSound.fadeIn;
            args.fadeOutDuration = randomSound.fadeOut;

            soundObject.Init(args, soundId,
                RemoveSound, ParentToContainer,
                request);

            // Runs after Init and before Play, so the callback sees a fully set-up object that has
            // not started playing.
            if (onSoundReady != null)
                onSoundReady(soundObject);

            soundObject.Play();
        }

        /// <summary>
        /// Called by SoundObject when it is destroyed. It returns early when the group is gone,
        /// which happens after Dispose has cleared soundGroups before Unity's deferred destruction
        /// runs.
        /// </summary>
        void RemoveSound(SoundObject soundObj)
        {
            var soundId = soundObj.SoundId;
            if (!soundGroups.ContainsKey(soundId))
                return;

            var soundGroup = soundGroups[soundId];

            soundGroup.soundObjects.Remove(soundObj);
            soundGroup.soundCount--;
        }

        /// <summary>
        /// Returns true only when there is a positive limit and the group has reached it. For
        /// example, a limit of 2 with soundCount 2 refuses a new sound, while soundCount 1 allows
        /// one.
        /// </summary>
        bool IsAtMaxInstances(SoundId soundId, int maxInstance)
        {
            if (maxInstance <= 0)
                return false;

            if (!soundGroups.ContainsKey(soundId))
                return false;

            var soundGroupEntry = soundGroups[soundId];
            if (soundGroupEntry.soundCount < maxInstance)
                return false;

            return true;
        }

        void RegisterNewSoundGroup(SoundId soundId)
        {
            if (!soundGroups.ContainsKey(soundId))
                soundGroups.Add(soundId, new SoundGroupEntry());
        }

        public void StopSoundGroup(SoundId soundId)
        {
            if (!soundGroups.ContainsKey(soundId))
                return;

            // Walks backwards so that a removal from the list during the loop does not skip
            // entries. Dispose(false) lets each sound run its fade-out.
            for (int i = soundGroups[soundId].soundObjects.Count - 1; i >= 0; i--)
            {
                if (soundGroups[soundId].soundObjects[i] != null)
                {
                    // Dispose reaches RemoveSound through the callback, which lowers the count.
                    soundGroups[soundId].soundObjects[i].Dispose(false);
                }
            }
        }

        /// <summary>
        /// Passed to SoundObject.Init and called from its Dispose.
        /// </summary>
        void ParentToContainer(SoundObject sound)
        {
            sound.transform.SetParent(container);
        }

        /// <summary>
        /// Reapplies volume to every playing sound after the modifiers change. Each list only holds
        /// initialized objects, so each one has an AudioSource.
        /// </summary>
        public void UpdatePlayingSounds()
        {
            foreach (var entry in soundGroups)
            {
                for (int i = entry.Value.soundObjects.Count - 1; i >= 0; i--)
                {
                    entry.Value.soundObjects[i].UpdateSoundVolume();
                }
            }
        }

        /// <summary>
        /// The sfx value drives both Ambiance and Sfx.
        /// </summary>
        public void InitializeFromSaveGame(int musicVolume, int sfxVolume)
        {
            SetVolumeModifier(ESoundType.Music, musicVolume);
            SetVolumeModifier(ESoundType.Ambiance, sfxVolume);
            SetVolumeModifier(ESoundType.Sfx, sfxVolume);
            UpdatePlayingSounds();
        }

        /// <summary>
        /// Unloads the config and database, then destroys the container together with the sounds
        /// parented under it.
        /// </summary>
        public override void Dispose()
        {
            configRequest.Unload();
            databaseRequest.Unload();
            UnityEngine.Object.Destroy(container.gameObject);
            configRequest = null;
            databaseRequest = null;

            foreach (var group in soundGroups)
            {
                for (int i = group.Value.soundObjects.Count - 1; i >= 0; i--)
                {
                    // Unity defers Destroy, so the destroyed sounds' OnDestroy and RemoveSound run
                    // after the groups are cleared below.
                    UnityEngine.Object.Destroy(group.Value.soundObjects[i].gameObject);
                    group.Value.soundCount--;
                }
            }
            soundGroups.Clear();

            // Iterates over a copy, because UnloadSoundBank removes keys and changing a dictionary
            // while enumerating it throws.
            foreach (var pair in preloadedDatabanks.ToList())
                UnloadSoundBank(pair.Key);

            base.Dispose();
        }
    }
}
