/*
 * Sets up explosion particles: the InitializeSettings override fills the given ParticleSettings,
 * and the constructor only hands the game and content manager to the base ParticleSystem.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Particle3DSample
{
    /// <summary>
    /// Fast, short-lived bursts, fed by projectiles as they burst.
    /// </summary>
    public class ExplosionParticleSystem : ParticleSystem
    {
        public ExplosionParticleSystem(Game game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "explosion";

            settings.MaxParticles = 1000;

            settings.Duration = TimeSpan.FromSeconds(1);

            settings.MinHorizontalVelocity = 1f;
            settings.MaxHorizontalVelocity = 4f;

            // Vertical speed runs from -2 to 4, so bursts go both down and up, unlike the two
            // smoke systems, whose minimum is positive.
            settings.MinVerticalVelocity = -2f;
            settings.MaxVerticalVelocity = 4f;

            settings.EmitterVelocitySensitivity = 0.5f;

            // The only downward gravity among these five systems.
            settings.Gravity = new Vector3(0f, -2f, 0f);
        }
    }
}
