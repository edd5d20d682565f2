/*
 * Sets up fire particles by filling the ParticleSettings given to the InitializeSettings override;
 * the constructor passes the game and content manager straight to the base ParticleSystem.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Particle3DSample
{
    /// <summary>
    /// Flames that rise quickly and die out.
    /// </summary>
    public class FireParticleSystem : ParticleSystem
    {
        public FireParticleSystem(Game game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "fire";

            settings.MaxParticles = 1200;

            settings.Duration = TimeSpan.FromSeconds(1.5);

            settings.MinHorizontalVelocity = 0f;
            settings.MaxHorizontalVelocity = 0.5f;

            settings.MinVerticalVelocity = -0.5f;
            settings.MaxVerticalVelocity = 0.5f;

            settings.EmitterVelocitySensitivity = 0f;

            // Upward gravity of 1.5 is the strongest of the five systems, and
            // EmitterVelocitySensitivity stays at 0.
            settings.Gravity = new Vector3(0f, 1.5f, 0f);
        }
    }
}
