// Stand-in for the Unity engine: ParticleSystem (play state, emitted particles, bursts and trail
// settings kept; nothing simulates or draws them).
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private readonly List<Particle> _particles = new List<Particle>();
        private readonly List<Burst> _bursts = new List<Burst>();
        private bool _trailsEnabled;
        private MinMaxCurve _trailLifetime = 1f;

        public float startLifetime { get; } = 5f;
        public bool isPlaying { get; private set; }
        public int particleCount => _particles.Count;
        public EmissionModule emission => new EmissionModule(this);
        public TrailModule trails => new TrailModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public void Emit(int count)
        {
            for (var i = 0; i < count; i++)
            {
                _particles.Add(new Particle { remainingLifetime = startLifetime, startLifetime = startLifetime });
            }
        }

        public int GetParticles(Particle[] particles)
        {
            var count = Mathf.Min(particles.Length, _particles.Count);
            _particles.CopyTo(0, particles, 0, count);
            return count;
        }

        // Particles set with no lifetime left die at once, as they would on the next update.
        public void SetParticles(Particle[] particles, int size)
        {
            _particles.Clear();
            for (var i = 0; i < size; i++)
            {
                if (particles[i].remainingLifetime > 0)
                {
                    _particles.Add(particles[i]);
                }
            }
        }

        public struct Particle
        {
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
        }

        public struct Burst
        {
            public Burst(float time, short count)
            {
                this.time = time;
                this.count = count;
                cycleCount = 1;
            }

            public float time { get; set; }
            public MinMaxCurve count { get; set; }
            public int cycleCount { get; set; }
        }

        /// <summary>
        /// It holds only a constant here; Unity's MinMaxCurve can also hold curves and random
        /// ranges, chosen by its mode.
        /// </summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public Burst GetBurst(int index) => _system._bursts[index];

            public void SetBurst(int index, Burst burst)
            {
                while (_system._bursts.Count <= index)
                {
                    _system._bursts.Add(new Burst(0, 30));
                }
                _system._bursts[index] = burst;
            }
        }

        public struct TrailModule
        {
            private readonly ParticleSystem _system;

            internal TrailModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get => _system._trailsEnabled;
                set => _system._trailsEnabled = value;
            }

            public MinMaxCurve lifetime
            {
                get => _system._trailLifetime;
                set => _system._trailLifetime = value;
            }
        }
    }
}
