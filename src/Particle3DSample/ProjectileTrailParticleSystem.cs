/*
 * Sets up a projectile's trail: the InitializeSettings override fills the given ParticleSettings,
 * and the constructor only forwards to the base ParticleSystem.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Particle3DSample
{
    /// <summary>
    /// A short, slow trail.
    /// </summary>
    public class ProjectileTrailParticleSystem : ParticleSystem
    {
        public ProjectileTrailParticleSystem(Game game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "smoke";

            settings.MaxParticles = 500;

            settings.Duration = TimeSpan.FromSeconds(0.5);

            settings.MinHorizontalVelocity = 0f;
            settings.MaxHorizontalVelocity = 0.3f;

            settings.MinVerticalVelocity = -0.3f;
            settings.MaxVerticalVelocity = 0.3f;

            settings.EmitterVelocitySensitivity = 0.1f;

            // No gravity and a half-second life; besides the explosion's 0.5, its 0.1 is the only
            // EmitterVelocitySensitivity here that is not zero.
            settings.Gravity = new Vector3(0f, 0f, 0f);
        }
    }
}
