/*
 * Extensions that start, fade and clear the trails of a ParticleSystem. FadeTrail hands a
 * coroutine to HelperGameObject. That coroutine lowers the trails module's lifetime by a fixed
 * step each frame until it drops below zero. It then zeroes the remaining lifetime of every live
 * particle and puts the original lifetime value back.
 */
using System.Collections;
using MideRel.Utils.DalbeNia;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class ParticleSystemExtensions
    {
        /// <summary>
        /// Per-frame drop in trail lifetime. A 0.5 lifetime reaches zero after about 200 frames at
        /// this value.
        /// </summary>
        private const float TRAIL_DECAY_SPEED = 0.0025f;

        /// <summary>
        /// Emits trail without lifetime
        /// </summary>
        public static void StartTrail(this ParticleSystem self)
        {
            self.Emit(1);
        }

        /// <summary>
        /// Reads every live particle, sets its remaining lifetime to zero and writes them all back,
        /// so the system removes them on its next update.
        /// </summary>
        public static void NullifyAllParticleLifetimes(this ParticleSystem self)
        {
            // The Unity null check also returns true for a destroyed system, so a system torn down
            // earlier is skipped.
            if (self == null)
            {
                return;
            }

            var particles = new ParticleSystem.Particle[self.particleCount];
            self.GetParticles(particles);

            for (var i = 0; i < self.particleCount; ++i)
            {
                particles[i].remainingLifetime = 0.0f;
            }

            self.SetParticles(particles, particles.Length);
        }

        /// <summary>
        /// Animate trailing particles from there start to 0 lifetime
        /// </summary>
        /// <param name="self"></param>
        public static void FadeTrail(this ParticleSystem self, float decaySpeed = TRAIL_DECAY_SPEED)
        {
            // The coroutine is started through HelperGameObject rather than on the particle
            // system, so the call returns at once.
            HelperGameObject.StartCoroutine(FadeTrailCoroutine(self, decaySpeed));
        }

        private static IEnumerator FadeTrailCoroutine(ParticleSystem particleSystem, float decaySpeed)
        {
            if (particleSystem == null)
            {
                yield break;
            }

            var trailsModule = particleSystem.trails;
            // A disabled trails module has nothing to fade, and its lifetime is left as it is.
            if (!trailsModule.enabled)
            {
                yield break;
            }

            // The whole lifetime value is kept so it can be put back at the end, but the fade
            // starts from its constant part.
            var originalLifetime = trailsModule.lifetime;
            var lifetime = originalLifetime.constant;

            var waitForEndOfFrame = new WaitForEndOfFrame();
            // The loop ends only after lifetime drops below zero. With 0.01 and a step of 0.0025
            // that takes about five frames.
            while (lifetime >= 0)
            {
                lifetime -= decaySpeed;
                trailsModule.lifetime = lifetime;
                yield return waitForEndOfFrame;
            }

            NullifyAllParticleLifetimes(particleSystem);
            trailsModule.lifetime = originalLifetime;
        }
    }
}
