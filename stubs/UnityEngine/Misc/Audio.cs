// Stand-in for Unity's engine (UnityEngine): AudioClip, AudioSource, AudioRolloffMode. No sound is made: AudioSource writes one line when it starts, stops, pauses or unpauses playing.
using System.Globalization;

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1
    }

    public class AudioClip : Object
    {
        // Length in seconds of the (blank) clip.
        [SerializeField] private float m_Length = 1f;

        /// <summary>
        /// Unity takes this from the clip's audio data; here it is the serialized field.
        /// </summary>
        public float length => m_Length;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_SpatialBlend;
        [SerializeField] private float m_MinDistance = 1f;
        [SerializeField] private float m_MaxDistance = 500f;
        [SerializeField] private AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;

        private bool playing;
        private bool paused;
        private float position;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }
        public float minDistance { get => m_MinDistance; set => m_MinDistance = value; }
        public float maxDistance { get => m_MaxDistance; set => m_MaxDistance = value; }
        public AudioRolloffMode rolloffMode { get => m_RolloffMode; set => m_RolloffMode = value; }

        public bool isPlaying => playing && !paused;

        // Playback position in seconds.
        public float time
        {
            get => position;
            set => position = value < 0f ? 0f : value;
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_Clip == null) return;
            playing = true;
            paused = false;
            position = 0f;
            Debug.Log("[sound] play " + m_Clip.name + " volume " + FormatVolume(m_Volume));
        }

        public void Stop()
        {
            if (!playing) return;
            playing = false;
            paused = false;
            position = 0f;
            Debug.Log("[sound] stop " + (m_Clip != null ? m_Clip.name : "(none)"));
        }

        public void Pause()
        {
            if (!playing) return;
            paused = true;
            Debug.Log("[sound] pause " + m_Clip.name + " at " + FormatTime(position));
        }

        public void UnPause()
        {
            if (!playing) return;
            paused = false;
            Debug.Log("[sound] unpause " + m_Clip.name + " at " + FormatTime(position));
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null && !playing) Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        // A non-looping clip ends by itself once its length has played (audio ignores timeScale).
        private void Update()
        {
            if (!playing || paused || m_Clip == null) return;
            // A negative pitch still moves the position forward by its size here, where Unity
            // plays the clip backwards.
            position += Time.unscaledDeltaTime * System.Math.Abs(m_Pitch);
            float length = m_Clip.length;
            // Unity ends playback when the audio itself runs out; here each frame's step decides,
            // with 1e-4 s slack: a 1 s looping clip at position 1.02 wraps to 0.02.
            if (position < length - 1e-4f) return;
            if (m_Loop)
                position = length > 0f ? position % length : 0f;
            else
                Stop();
        }

        private static string FormatVolume(float v) => v.ToString("0.00", CultureInfo.InvariantCulture);
        private static string FormatTime(float t) => t.ToString("0.00", CultureInfo.InvariantCulture) + " s";
    }
}
