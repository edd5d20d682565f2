// Stand-in for XNA Game Studio 3.1, which can't be had here: the renderer is not rebuilt. The
// device makes no pixels; it keeps what is set on it and checks that each draw call fits the
// data it was given.

using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The graphics device: back buffer size, render states, clip planes, render targets and
    /// the vertex and index sources of the next draw.
    /// </summary>
    public class GraphicsDevice
    {
        Viewport viewport;
        PresentationParameters presentationParameters = new PresentationParameters();
        DisplayMode displayMode = new DisplayMode();
        RenderState renderState = new RenderState();
        ClipPlane[] clipPlanes = new ClipPlane[] { new ClipPlane(), new ClipPlane() };
        VertexStream[] vertices = new VertexStream[] { new VertexStream() };
        RenderTarget2D[] renderTargets = new RenderTarget2D[4];

        public IndexBuffer Indices;
        public VertexDeclaration VertexDeclaration;

        internal GraphicsDevice(int backBufferWidth, int backBufferHeight)
        {
            SetBackBufferSize(backBufferWidth, backBufferHeight);
        }

        internal void SetBackBufferSize(int width, int height)
        {
            presentationParameters.BackBufferWidth = width;
            presentationParameters.BackBufferHeight = height;
            viewport = new Viewport(width, height);
        }

        public Viewport Viewport
        {
            get { return viewport; }
        }

        public PresentationParameters PresentationParameters
        {
            get { return presentationParameters; }
        }

        public DisplayMode DisplayMode
        {
            get { return displayMode; }
        }

        public RenderState RenderState
        {
            get { return renderState; }
        }

        public ClipPlane[] ClipPlanes
        {
            get { return clipPlanes; }
        }

        public VertexStream[] Vertices
        {
            get { return vertices; }
        }

        /// <summary>
        /// Does nothing in this stub, whereas XNA clears the current render target to the color.
        /// </summary>
        public void Clear(Color color)
        {
        }

        /// <summary>
        /// Also empty here, whereas XNA clears the buffers chosen by options to the color, depth
        /// and stencil values given.
        /// </summary>
        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
        }

        /// <summary>
        /// Draws into the target from now on; null goes back to the back buffer.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            // Only stored, and nothing is ever drawn into it here, unlike XNA.
            renderTargets[renderTargetIndex] = renderTarget;
        }

        /// <summary>
        /// Draws nothing in this stub, where XNA renders the primitives: the draw methods only
        /// check the declaration and counts and throw InvalidOperationException when the data is
        /// too short.
        /// </summary>
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
            CheckDeclaration();
            Check(startVertex + VertexCount(primitiveType, primitiveCount) <= vertices[0].VertexCount, "more vertices than the vertex stream holds");
        }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
            CheckDeclaration();
            Check(Indices != null, "no index buffer is set");
            Check(startIndex + VertexCount(primitiveType, primitiveCount) <= Indices.IndexCount, "more indices than the index buffer holds");
            Check(baseVertex + minVertexIndex + numVertices <= vertices[0].VertexCount, "more vertices than the vertex stream holds");
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
        {
            CheckDeclaration();
            Check(vertexOffset + VertexCount(primitiveType, primitiveCount) <= vertexData.Length, "more vertices than the array holds");
        }

        static int VertexCount(PrimitiveType primitiveType, int primitiveCount)
        {
            switch (primitiveType)
            {
                case PrimitiveType.TriangleList:
                    return primitiveCount * 3;
                case PrimitiveType.TriangleStrip:
                    return primitiveCount + 2;
                default:
                    return primitiveCount;
            }
        }

        void CheckDeclaration()
        {
            Check(VertexDeclaration != null, "no vertex declaration is set");
        }

        static void Check(bool condition, string problem)
        {
            if (!condition)
            {
                throw new InvalidOperationException("Draw call: " + problem + ".");
            }
        }
    }

    public struct Viewport
    {
        int width;
        int height;

        internal Viewport(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }

        public float AspectRatio
        {
            get { return (float)width / height; }
        }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth;
        public int BackBufferHeight;
    }

    public class DisplayMode
    {
        /// <summary>
        /// Fixed at Color in this stub, whereas XNA reports the format of the adapter's current
        /// display mode.
        /// </summary>
        public SurfaceFormat Format
        {
            get { return SurfaceFormat.Color; }
        }
    }

    /// <summary>
    /// The render states the game sets; they are kept, not applied.
    /// </summary>
    public class RenderState
    {
        public bool PointSpriteEnable;
        public bool DepthBufferWriteEnable = true;
        public bool AlphaBlendEnable;
        public Blend SourceBlend = Blend.One;
        public Blend DestinationBlend = Blend.One;
        public bool AlphaTestEnable;
        public CompareFunction AlphaFunction = CompareFunction.Always;
        public int ReferenceAlpha;
    }

    public class ClipPlane
    {
        public Plane Plane;
        public bool IsEnabled;
    }

    /// <summary>
    /// Where the next draw takes its vertices from.
    /// </summary>
    public class VertexStream
    {
        VertexBuffer vertexBuffer;
        int offsetInBytes;
        int vertexStride;

        public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride)
        {
            this.vertexBuffer = vertexBuffer;
            this.offsetInBytes = offsetInBytes;
            this.vertexStride = vertexStride;
        }

        internal int VertexCount
        {
            get { return vertexBuffer == null ? 0 : (vertexBuffer.SizeInBytes - offsetInBytes) / vertexStride; }
        }
    }
}
