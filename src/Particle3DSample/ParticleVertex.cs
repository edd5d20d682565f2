using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Particle3DSample
{
    /// <summary>
    /// A particle as the shader gets it: where and how fast it started, and when it was born.
    /// The shader moves it from these and the current time.
    /// </summary>
    public struct ParticleVertex
    {
        public Vector3 Position;
        public Vector3 Velocity;
        /// <summary>
        /// The particle system's clock at the particle's birth, in seconds.
        /// </summary>
        public float Time;

        public ParticleVertex(Vector3 position, Vector3 velocity, float time)
        {
            Position = position;
            Velocity = velocity;
            Time = time;
        }

        /// <summary>
        /// Position, velocity as the normal, and birth time as texture coordinate 0.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3,
                VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, sizeof(float) * 3, VertexElementFormat.Vector3,
                VertexElementMethod.Default, VertexElementUsage.Normal, 0),
            new VertexElement(0, sizeof(float) * 6, VertexElementFormat.Single,
                VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)
        };
    }
}
