// Stand-in for XNA Game Studio 3.1, which can't be had here: the renderer's settings, named as
// the game names them. The renderer is not rebuilt, so they are only kept.

using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SurfaceFormat
    {
        Color
    }

    public enum TextureUsage
    {
        None
    }

    public enum BufferUsage
    {
        None,
        WriteOnly
    }

    public enum PrimitiveType
    {
        PointList,
        TriangleList,
        TriangleStrip
    }

    public enum Blend
    {
        One,
        SourceAlpha,
        InverseSourceAlpha
    }

    public enum CompareFunction
    {
        Always,
        Less,
        GreaterEqual
    }

    [Flags]
    public enum ClearOptions
    {
        Target = 1,
        DepthBuffer = 2
    }

    public enum SpriteBlendMode
    {
        AlphaBlend
    }

    public enum SpriteSortMode
    {
        Deferred,
        Texture
    }

    public enum SaveStateMode
    {
        None,
        SaveState
    }

    public enum SpriteEffects
    {
        None
    }

    public enum VertexElementFormat
    {
        Single,
        Vector2,
        Vector3,
        Vector4
    }

    public enum VertexElementMethod
    {
        Default
    }

    public enum VertexElementUsage
    {
        Position,
        Normal,
        TextureCoordinate,
        PointSize
    }
}
