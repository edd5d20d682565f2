/*
 * Sets up smoke for missile trails: the InitializeSettings override fills the given
 * ParticleSettings, and the constructor only forwards to the base ParticleSystem.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Particle3DSample
{
    /// <summary>
    /// Smoke trailed by flying missiles: like the plume, but shorter-lived.
    /// </summary>
    public class MissileSmokePlumeParticleSystem : ParticleSystem
    {
        public MissileSmokePlumeParticleSystem(Game game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "smoke";

            settings.MaxParticles = 2000;

            // Two seconds against the plume's six, on the same smoke texture, with vertical speed
            // 0.2 to 0.6 instead of 0.5 to 1.5.
            settings.Duration = TimeSpan.FromSeconds(2);

            settings.MinHorizontalVelocity = 0f;
            settings.MaxHorizontalVelocity = 0.2f;

            settings.MinVerticalVelocity = 0.2f;
            settings.MaxVerticalVelocity = 0.6f;

            settings.EmitterVelocitySensitivity = 0f;

            settings.Gravity = new Vector3(0f, 0.3f, 0f);
        }
    }
}
