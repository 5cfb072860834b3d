// Stand-in for the XNA framework's renderer (see README.md): a plain stand-in that draws nothing;
// it keeps only the sizes and settings that Limit reads back.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteSortMode { Deferred, Immediate, Texture, BackToFront, FrontToBack }
    public enum SpriteEffects { None = 0, FlipHorizontally = 1, FlipVertically = 2 }
    public enum PrimitiveType { TriangleList, TriangleStrip, LineList, LineStrip }

    public class BlendState { public static readonly BlendState AlphaBlend = new BlendState(); }
    public class DepthStencilState { public static readonly DepthStencilState Default = new DepthStencilState(); }
    public class RasterizerState { public static readonly RasterizerState CullNone = new RasterizerState(); }

    public class SamplerState
    {
        public static readonly SamplerState LinearWrap = new SamplerState(), PointWrap = new SamplerState(), PointClamp = new SamplerState();
    }

    public struct Viewport
    {
        public Viewport(int x, int y, int width, int height) : this() { X = x; Y = y; Width = width; Height = height; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
    }

    public class SamplerStateCollection
    {
        readonly SamplerState[] states = new SamplerState[16];
        public SamplerState this[int index] { get { return states[index]; } set { states[index] = value; } }
    }

    public class GraphicsDevice
    {
        public PresentationParameters PresentationParameters { get; } = new PresentationParameters();
        public Viewport Viewport { get; set; }
        public SamplerStateCollection SamplerStates { get; } = new SamplerStateCollection();

        /// <summary>
        /// These three do nothing here; XNA clears the target, switches the render target and draws
        /// the primitives.
        /// </summary>
        public void Clear(Color color) { }
        public void SetRenderTarget(RenderTarget2D target) { }
        public void DrawUserIndexedPrimitives<T>(PrimitiveType type, T[] vertices, int vertexOffset, int vertexCount, int[] indices, int indexOffset, int primitiveCount) { }
    }

    public class Texture2D
    {
        internal Texture2D() { }
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height) { }

        /// <summary>
        /// SetData ignores the data here; XNA copies it into the texture.
        /// </summary>
        public void SetData<T>(T[] data) { }
    }

    public class RenderTarget2D : Texture2D
    {
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height) : base(graphicsDevice, width, height) { }
    }

    /// <summary>A font with XNA's default character region and one fixed advance and line height.</summary>
    public class SpriteFont
    {
        const float Advance = 7, LineSpacing = 14;

        internal SpriteFont()
        {
            var chars = new List<char>();
            for (char c = (char)32; c <= 126; c++) chars.Add(c);
            Characters = chars.AsReadOnly();
        }

        public IList<char> Characters { get; private set; }

        public Vector2 MeasureString(System.Text.StringBuilder text) { return MeasureString(text.ToString()); }

        /// <summary>
        /// Any character, even one outside Characters, counts one fixed advance. XNA measures each
        /// glyph and throws ArgumentException for a character the font lacks and has no default
        /// for.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            var lines = text.Split('\n');
            int longest = 0;
            foreach (var line in lines) longest = Math.Max(longest, line.Length);
            return new Vector2(longest * Advance, lines.Length * LineSpacing);
        }
    }

    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice) { }

        /// <summary>
        /// No sprite is drawn and Begin/End pairing goes unchecked here; XNA throws
        /// InvalidOperationException for a Draw outside Begin and End.
        /// </summary>
        public void Begin(SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState, DepthStencilState depthStencilState, RasterizerState rasterizerState, Effect effect = null, Matrix? transformMatrix = null) { }
        public void End() { }

        public void Draw(Texture2D texture, Vector2 position, Color color) { }
        public void Draw(Texture2D texture, Rectangle destination, Color color) { }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? source, Color color) { }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? source, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth) { }

        public void DrawString(SpriteFont font, string text, Vector2 position, Color color) { }
        public void DrawString(SpriteFont font, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) { }
    }

    public class Effect
    {
        public EffectTechnique CurrentTechnique { get; } = new EffectTechnique();
    }

    public class EffectTechnique
    {
        public EffectPass[] Passes { get; } = { new EffectPass() };
    }

    public class EffectPass
    {
        public void Apply() { }
    }

    public class BasicEffect : Effect
    {
        public BasicEffect(GraphicsDevice device) { }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Vector3 SpecularColor { get; set; }
        public Texture2D Texture { get; set; }
        public bool TextureEnabled { get; set; }
        public bool PreferPerPixelLighting { get; set; }

        public void EnableDefaultLighting() { }
    }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;
    }
}
