// Stand-in for XNA Game Studio 3.1, which can't be had here: vertex and index buffers keep their
// size and data; vertex declarations keep their elements.

using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A buffer of sizeInBytes bytes of vertices. SetData keeps a copy of the vertices.
    /// </summary>
    public class VertexBuffer
    {
        int sizeInBytes;
        Array data;

        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage)
        {
            this.sizeInBytes = sizeInBytes;
        }

        public int SizeInBytes
        {
            get { return sizeInBytes; }
        }

        public void SetData<T>(T[] data) where T : struct
        {
            if (data.Length * Marshal.SizeOf(typeof(T)) > sizeInBytes)
            {
                throw new ArgumentException("The data is larger than the vertex buffer.");
            }
            this.data = (T[])data.Clone();
        }
    }

    /// <summary>
    /// A buffer of elementCount indices of the given type (short or int).
    /// </summary>
    public class IndexBuffer
    {
        int indexCount;
        int sizeInBytes;
        Array data;

        public IndexBuffer(GraphicsDevice graphicsDevice, Type indexType, int elementCount, BufferUsage usage)
        {
            indexCount = elementCount;
            sizeInBytes = elementCount * Marshal.SizeOf(indexType);
        }

        public int SizeInBytes
        {
            get { return sizeInBytes; }
        }

        internal int IndexCount
        {
            get { return indexCount; }
        }

        public void SetData<T>(T[] data) where T : struct
        {
            if (data.Length > indexCount)
            {
                throw new ArgumentException("The data is larger than the index buffer.");
            }
            this.data = (T[])data.Clone();
        }
    }

    public class VertexDeclaration
    {
        VertexElement[] elements;

        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
            this.elements = (VertexElement[])elements.Clone();
        }
    }

    /// <summary>
    /// One field of a vertex: where it lies in the vertex and what it means to the shader.
    /// </summary>
    public struct VertexElement
    {
        short stream;
        short offset;
        VertexElementFormat format;
        VertexElementMethod method;
        VertexElementUsage usage;
        byte usageIndex;

        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
        {
            this.stream = stream;
            this.offset = offset;
            format = elementFormat;
            method = elementMethod;
            usage = elementUsage;
            this.usageIndex = usageIndex;
        }
    }

    /// <summary>
    /// A vertex with a position and one texture coordinate.
    /// </summary>
    public struct VertexPositionTexture
    {
        public Vector3 Position;
        public Vector2 TextureCoordinate;

        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate)
        {
            Position = position;
            TextureCoordinate = textureCoordinate;
        }

        public const int SizeInBytes = 5 * sizeof(float);

        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, sizeof(float) * 3, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)
        };
    }
}
