/*
 * Drives one playing sound on its own GameObject. SoundModule calls Init with the arguments, the
 * loaded clip request and two callbacks, then calls Play. Play_internal applies the delay, pitch,
 * volume and fade-in, then ends the sound on a timer, at the clip's end, or never when it loops.
 * Dispose moves the object out of its parent and runs the fade-out. DestroySound then reports back
 * through the dispose callback, unloads the clip and destroys the GameObject. isInit guards that
 * teardown so it runs once, whether it starts from Dispose or from OnDestroy.
 */
using System;
using System.Collections;
using Torrotor.Unity.AssetBundle;
using Core.DataTypes.Id;
using UnityEngine;

namespace Modules.Sound
{
    public class SoundObject : MonoBehaviour
    {
        const string AssertSoundInit = "Sound {0}, is not init";

        SoundId soundId;
        SoundArguments soundArgs;
        Action<SoundObject> onDisposeCallback;
        bool isInit = false;
        Coroutine waitRoutine;

        /// <summary>
        /// Set by FadeSound, running from 0 to 1 on fade-in and from 1 to 0 on fade-out.
        /// </summary>
        float fadeVolumeModifier = 1;
        /// <summary>
        /// An extra factor for callers. It takes effect at the next UpdateSoundVolume.
        /// </summary>
        float externalVolumeFadeModifier = 1;

        Action<SoundObject> parentToContainer;
        bool isDisposed = false;

        IAssetRequest<AudioClip> assetRequest;
        AudioSource source;

        public float ExternalFadeVolumeModifier
        {
            get { return externalVolumeFadeModifier; }
            set { externalVolumeFadeModifier = value; }
        }

        public SoundId SoundId { get { return soundId; } }

        /// <summary>
        /// Invoked in Dispose_internal, after any fade-out and before the object is destroyed.
        /// </summary>
        public Action OnSoundComplete { set { onSoundComplete = value; } }
        Action onSoundComplete = null;

        public SoundArguments SoundArgs { get { return soundArgs; } }

        /// <summary>
        /// Returns -1 before Init has created the source or when there is no clip.
        /// </summary>
        public float ClipDuration
        {
            get
            {
                if (source != null && source.clip != null)
                    return source.clip.length;
                return -1;
            }
        }

        public bool Mute
        {
            get { return source == null ? false : source.mute; }
            set { if (source != null) source.mute = value; }
        }

        public float Pitch
        {
            get { return source == null ? 1 : source.pitch; }
            set { if (source != null) source.pitch = value; }
        }

        bool wasPauseOnAppPaused = false;
        float pauseSeekTime = 0;
        bool isPaused = false;
        /// <summary>
        /// Uses the source created by Init, so it must not be called earlier. isPaused also keeps
        /// WaitForSoundEnd from treating the pause as the end of the clip.
        /// </summary>
        public void Pause(bool pause)
        {
            isPaused = pause;
            if (pause)
            {
                source.Pause();
            }
            else
            {
                source.UnPause();
            }
        }

        public bool IsInit { get { return isInit; } }

        /// <summary>
        /// The position must be set before the AudioSource is set up, and isInit is raised last. A
        /// Dispose_internal waiting on isInit therefore resumes only when the object is complete.
        /// </summary>
        public virtual void Init(
            SoundArguments args,
            SoundId id,
            Action<SoundObject> onDispose,
            Action<SoundObject> parentToContainer,
            IAssetRequest<AudioClip> request)
        {
            assetRequest = request;

            this.parentToContainer = parentToContainer;

            onDisposeCallback = onDispose;
            soundArgs = args;
            soundId = id;

            UpdateSoundSpatialPosition();
            SetupAudioSource();

            isInit = true;
        }

        /// <summary>
        /// With a parent, the offset is local. For example, an offset of (0, 2, 0) under a
        /// character sits 2 units above it. Without a parent, the offset is used as the world
        /// position.
        /// </summary>
        void UpdateSoundSpatialPosition()
        {
            if (transform == null)
                return;

            Transform soundTransform = transform;

            if (soundTransform.parent != null)
            {
                soundTransform.localPosition = soundArgs.positionOffset;
            }
            else
            {
                soundTransform.position = soundArgs.positionOffset;
            }
        }

        /// <summary>
        /// Builds the AudioSource from the item's data and the loaded clip. Distance and linear
        /// rolloff are set only for a non-zero spatial blend.
        /// </summary>
        void SetupAudioSource()
        {
            var data = soundArgs.data;
            source = gameObject.AddComponent<AudioSource>();
            source.loop = data.Loop;
            source.spatialBlend = data.SpatialBlend;
            source.clip = assetRequest.Asset;

            if (source.spatialBlend > 0)
            {
                source.minDistance = data.sourceMinDistance;
                source.maxDistance = data.sourceMaxDistance;
                source.rolloffMode = AudioRolloffMode.Linear;
            }
        }

        /// <summary>
        /// Activates the object, then stops if an inactive ancestor still keeps it inactive in the
        /// hierarchy, because a coroutine cannot start on an inactive object.
        /// </summary>
        public void Play()
        {
            gameObject.SetActive(true);

            if (!gameObject.activeInHierarchy)
                return;

            // Coroutines are started by name so the name-based StopCoroutine calls in
            // Dispose_internal and OnDestroy can stop them.
            StartCoroutine("Play_internal");
        }

        /// <summary>
        /// The delay uses real time, so it still runs when Time.timeScale is 0. A positive duration
        /// wins over looping. A looping sound with no duration plays until it is disposed.
        /// </summary>
        IEnumerator Play_internal()
        {
            if (soundArgs.delayBeforeActivation > 0)
                yield return new WaitForSecondsRealtime(soundArgs.delayBeforeActivation);

            source.pitch = soundArgs.pitch;

            UpdateSoundVolume();

            if (soundArgs.fadeDuration > 0)
            {
                StartCoroutine("FadeSound", 1);
            }

            source.Play();

            if (soundArgs.duration > 0)
            {
                StartCoroutine("TimedPlay");
            }
            else if (!source.loop)
            {
                StartCoroutine("WaitForSoundEnd");
            }
        }

        /// <summary>
        /// Multiplies the item volume, the fade, the external factor and the module percentage. For
        /// example, 0.8 × 0.5 × 1 × (50 / 100) gives 0.2.
        /// </summary>
        public void UpdateSoundVolume()
        {
            var modifier = GameEngine.Module<ISoundModule>().GetVolumeModifier(soundArgs.data.SoundType) / 100f;

            source.volume = soundArgs.data.Volume * fadeVolumeModifier * externalVolumeFadeModifier * modifier;
        }

        IEnumerator TimedPlay()
        {
            if (soundArgs.duration > 0)
            {
                yield return new WaitForSecondsRealtime(soundArgs.duration);
                Dispose();
            }
        }

        IEnumerator WaitForSoundEnd()
        {
            // A paused source reports not playing; only the clip's end ends the sound.
            while (source.isPlaying || isPaused)
            {
                yield return null;
            }

            Dispose();
        }

        /// <summary>
        /// The flag makes repeated calls harmless. The teardown runs on GameEngine.CoroutineRunner
        /// rather than on this component.
        /// </summary>
        public virtual void Dispose(bool isInstant = false)
        {
            if (isDisposed)
                return;

            isDisposed = true;

            // Moving the object into the container stops a parent that is destroyed during the
            // fade-out from taking this sound with it.
            if (parentToContainer != null)
                parentToContainer(this);
            else
                transform.SetParent(null);

            GameEngine.CoroutineRunner.Invoke(Dispose_internal(isInstant));
        }

        /// <summary>
        /// If Init has not run yet, it waits for Init and then ends without a fade-out. isInstant
        /// also skips the fade.
        /// </summary>
        IEnumerator Dispose_internal(bool isInstant)
        {
            StopCoroutine("TimedPlay");
            StopCoroutine("FadeSound");

            if (!isInit)
                while (!isInit) yield return null;
            else if (!isInstant && soundArgs.fadeOutDuration > 0)
            {
                yield return FadeSound(-1);
            }

            if (onSoundComplete != null)
                onSoundComplete();

            DestroySound();
        }

        /// <summary>
        /// The timer counts down in unscaled time, and Lerp(0, 1, t) equals t. With a duration of 2
        /// and a timer of 1.5, the ratio is 0.75, which gives a fade-in factor of 0.25 or a
        /// fade-out factor of 0.75. The last step pins the factor to exactly 1 or 0.
        /// </summary>
        IEnumerator FadeSound(int direction)
        {
            float fadingDuration = direction == 1 ? soundArgs.fadeDuration : soundArgs.fadeOutDuration;

            if (fadingDuration <= 0)
            {
                yield break;
            }

            for (float timer = fadingDuration; timer > 0; timer -= Time.unscaledDeltaTime)
            {
                fadeVolumeModifier = Mathf.Lerp(0, 1, timer / fadingDuration);
                fadeVolumeModifier = direction < 0 ? fadeVolumeModifier : (1 - fadeVolumeModifier);

                UpdateSoundVolume();
                yield return null;
            }

            fadeVolumeModifier = direction > 0 ? 1 : 0;

            UpdateSoundVolume();
        }

        /// <summary>
        /// Calls the dispose callback while soundId is still set, since RemoveSound reads it.
        /// Clearing isInit before Destroy makes the OnDestroy that follows skip this teardown.
        /// </summary>
        void DestroySound()
        {
            if (!isInit)
                return;

            soundArgs = null;
            onDisposeCallback(this);
            assetRequest.Unload();
            isInit = false;
            Destroy(gameObject);
        }

        /// <summary>
        /// Remembers the playback time only for a source that was playing. On resume it restarts
        /// the source if it has stopped, then seeks back to the saved time.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                if ((source != null) && source.isPlaying)
                {
                    source.Pause();
                    pauseSeekTime = source.time;
                    wasPauseOnAppPaused = true;
                    return;
                }
            }
            else if (source != null && wasPauseOnAppPaused)
            {
                source.UnPause();
                wasPauseOnAppPaused = false;

                if (!source.isPlaying)
                {
                    source.Play();
                }
                source.time = pauseSeekTime;
            }
        }

        /// <summary>
        /// Covers destruction that did not start with Dispose, such as a destroyed parent, so the
        /// module count and the clip are still released.
        /// </summary>
        void OnDestroy()
        {
            if (isInit)
            {
                StopCoroutine("TimedPlay");
                StopCoroutine("FadeSound");
                StopCoroutine("WaitForSoundEnd");

                DestroySound();
            }
        }
    }
}
