// Stand-in for Unity's engine (UnityEngine): ParticleSystem, a placeholder that keeps its play state and emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_EmissionEnabled = true;

        /// <summary>
        /// The play and pause flags are kept, but nothing here reads them: Unity's ParticleSystem
        /// exposes them through isPlaying and isPaused, and this stub has neither property.
        /// </summary>
        private bool playing;
        private bool paused;

        public EmissionModule emission => new EmissionModule(this);

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            playing = true;
            paused = false;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            playing = false;
            paused = false;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        public void Pause() => Pause(true);

        public void Pause(bool withChildren)
        {
            if (playing) paused = true;
            if (withChildren) ForChildren(p => p.Pause(false));
        }

        private void ForChildren(System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) action(p);
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get => system.m_EmissionEnabled;
                set => system.m_EmissionEnabled = value;
            }
        }
    }
}
