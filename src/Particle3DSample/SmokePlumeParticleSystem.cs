/*
 * Sets up the long-lived smoke plume: the InitializeSettings override fills the given
 * ParticleSettings, and the constructor only forwards to the base ParticleSystem.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Particle3DSample
{
    /// <summary>
    /// Slow, long-lived smoke that rises and drifts, trailed by wrecked drones.
    /// </summary>
    public class SmokePlumeParticleSystem : ParticleSystem
    {
        public SmokePlumeParticleSystem(Game game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "smoke";

            settings.MaxParticles = 2400;

            settings.Duration = TimeSpan.FromSeconds(6);

            settings.MinHorizontalVelocity = 0f;
            settings.MaxHorizontalVelocity = 0.5f;

            settings.MinVerticalVelocity = 0.5f;
            settings.MaxVerticalVelocity = 1.5f;

            settings.EmitterVelocitySensitivity = 0f;

            // This is the only gravity with a sideways part, 0.3 along X, which acts over a
            // six-second life; 2400 is the largest particle cap of the five systems.
            settings.Gravity = new Vector3(0.3f, 0.4f, 0f);
        }
    }
}
