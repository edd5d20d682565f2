using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particle3DSample
{
    /// <summary>
    /// A set of particles drawn as point sprites through the "particle" effect. Each kind fills
    /// in its ParticleSettings. A particle keeps its start position, velocity and birth time,
    /// and the shader moves it from those, so the system only stores particles and retires them
    /// after their lifetime.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        static Random random = new Random();

        ParticleSettings settings = new ParticleSettings();
        ContentManager content;
        Effect particleEffect;
        Texture2D texture;
        VertexDeclaration vertexDeclaration;

        List<ParticleVertex> particles = new List<ParticleVertex>();

        /// <summary>
        /// The system's clock, in seconds, moved on by Update.
        /// </summary>
        float currentTime;

        Matrix view;
        Matrix projection;

        protected ParticleSystem(Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
        }

        /// <summary>
        /// Has the kind fill in the settings, then loads content.
        /// </summary>
        public override void Initialize()
        {
            InitializeSettings(settings);
            base.Initialize();
        }

        /// <summary>
        /// Fills in the settings of this kind of particle.
        /// </summary>
        protected abstract void InitializeSettings(ParticleSettings settings);

        protected override void LoadContent()
        {
            particleEffect = content.Load<Effect>("particle");
            texture = content.Load<Texture2D>(settings.TextureName);
            vertexDeclaration = new VertexDeclaration(GraphicsDevice, ParticleVertex.VertexElements);
        }

        /// <summary>
        /// Moves the clock on and retires the particles older than their lifetime.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            float duration = (float)settings.Duration.TotalSeconds;
            particles.RemoveAll(delegate(ParticleVertex particle) { return currentTime - particle.Time >= duration; });
        }

        /// <summary>
        /// Draws the live particles as a point list.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (particles.Count == 0)
            {
                return;
            }
            GraphicsDevice device = GraphicsDevice;
            particleEffect.CurrentTechnique = particleEffect.Techniques["Particles"];
            particleEffect.Parameters["View"].SetValue(view);
            particleEffect.Parameters["Projection"].SetValue(projection);
            particleEffect.Parameters["CurrentTime"].SetValue(currentTime);
            particleEffect.Parameters["Duration"].SetValue((float)settings.Duration.TotalSeconds);
            particleEffect.Parameters["Gravity"].SetValue(settings.Gravity);
            particleEffect.Parameters["Texture"].SetValue(texture);

            // Particles blend over the scene without hiding each other.
            device.RenderState.PointSpriteEnable = true;
            device.RenderState.AlphaBlendEnable = true;
            device.RenderState.SourceBlend = Blend.SourceAlpha;
            device.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            device.RenderState.DepthBufferWriteEnable = false;

            particleEffect.Begin();
            foreach (EffectPass pass in particleEffect.CurrentTechnique.Passes)
            {
                pass.Begin();
                device.VertexDeclaration = vertexDeclaration;
                device.DrawUserPrimitives(PrimitiveType.PointList, particles.ToArray(), 0, particles.Count);
                pass.End();
            }
            particleEffect.End();

            device.RenderState.PointSpriteEnable = false;
            device.RenderState.AlphaBlendEnable = false;
            device.RenderState.DepthBufferWriteEnable = true;
        }

        /// <summary>
        /// The camera the particles are drawn with.
        /// </summary>
        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        /// <summary>
        /// Adds a particle at position. It keeps the settings' share of velocity plus a random
        /// horizontal and vertical speed. When the system is full, the particle is dropped.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            if (particles.Count >= settings.MaxParticles)
            {
                return;
            }
            velocity *= settings.EmitterVelocitySensitivity;

            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            double horizontalAngle = random.NextDouble() * Math.PI * 2;
            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble());

            particles.Add(new ParticleVertex(position, velocity, currentTime));
        }
    }
}
