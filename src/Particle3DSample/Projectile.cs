using System;
using Microsoft.Xna.Framework;

namespace Particle3DSample
{
    /// <summary>
    /// A fragment thrown out of an explosion. It flies from its start with a random velocity
    /// under gravity for a short life, then bursts into the explosion particle system.
    /// </summary>
    public class Projectile
    {
        const float projectileLifespan = 0.75f;
        const float sidewaysVelocityRange = 4f;
        const float verticalVelocityRange = 4f;
        const float gravity = 8f;
        const int numExplosionParticles = 10;

        static Random random = new Random();

        ParticleSystem explosionParticles;
        Vector3 position;
        Vector3 velocity;
        float age;

        public Projectile(ParticleSystem explosionParticles, Vector3 position)
        {
            this.explosionParticles = explosionParticles;
            this.position = position;

            velocity.X = (float)(random.NextDouble() - 0.5) * sidewaysVelocityRange;
            velocity.Y = (float)(random.NextDouble() + 0.5) * verticalVelocityRange;
            velocity.Z = (float)(random.NextDouble() - 0.5) * sidewaysVelocityRange;
        }

        /// <summary>
        /// Moves the projectile on. Returns false once it has burst and should be dropped.
        /// </summary>
        public bool Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            position += velocity * elapsedTime;
            velocity.Y -= elapsedTime * gravity;
            age += elapsedTime;

            if (age > projectileLifespan)
            {
                for (int i = 0; i < numExplosionParticles; i++)
                {
                    explosionParticles.AddParticle(position, velocity);
                }
                return false;
            }
            return true;
        }
    }
}
