using System;
using Microsoft.Xna.Framework;

namespace Particle3DSample
{
    /// <summary>
    /// How a kind of particle looks and moves. Each particle system fills these in
    /// InitializeSettings.
    /// </summary>
    public class ParticleSettings
    {
        /// <summary>
        /// The texture each particle is drawn with.
        /// </summary>
        public string TextureName = null;

        /// <summary>
        /// The most particles alive at once; further ones are dropped until some retire.
        /// </summary>
        public int MaxParticles = 100;

        /// <summary>
        /// How long a particle lives.
        /// </summary>
        public TimeSpan Duration = TimeSpan.FromSeconds(1);

        /// <summary>
        /// The range of the random speed a particle gets in a random horizontal direction, in
        /// world units a second.
        /// </summary>
        public float MinHorizontalVelocity = 0;
        public float MaxHorizontalVelocity = 0;

        /// <summary>
        /// The range of the random upward speed a particle gets.
        /// </summary>
        public float MinVerticalVelocity = 0;
        public float MaxVerticalVelocity = 0;

        /// <summary>
        /// How much of the velocity given to AddParticle a particle keeps.
        /// </summary>
        public float EmitterVelocitySensitivity = 1;

        /// <summary>
        /// The pull on every particle, in world units a second squared; upward for rising
        /// smoke and fire.
        /// </summary>
        public Vector3 Gravity = Vector3.Zero;
    }
}
