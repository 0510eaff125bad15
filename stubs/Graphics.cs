// Stand-in for XNA Framework 3.1's renderer (Microsoft.Xna.Framework.Graphics). Nothing is
// rendered: the screen is the terminal. What a frame draws to the screen (not to a render target)
// is noted, textures by asset name and strings in quotes, and one line is printed after the
// frame's Draw when that list differs from the last one shown.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { None }
    public enum SpriteSortMode { Deferred }
    public enum SaveStateMode { None }
    public enum SpriteEffects { None }
    public enum SurfaceFormat { Color }
    public enum RenderTargetUsage { DiscardContents }

    public class GraphicsDevice
    {
        RenderTarget2D target;
        readonly List<string> screen = new List<string>();
        string shown;

        public void Clear(Color color)
        {
        }

        /// <summary>Null draws to the screen again.</summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            target = renderTarget;
        }

        internal void Note(string item)
        {
            if (target == null && !screen.Contains(item)) screen.Add(item);
        }

        /// <summary>Shows the frame: prints its list when it differs from the last one shown.</summary>
        internal void Present()
        {
            string line = string.Join(" ", screen);
            if (line != shown) Console.WriteLine(Terminal.Frame + " " + line);
            shown = line;
            screen.Clear();
        }
    }

    public class Texture2D
    {
        internal Texture2D(string name, int width, int height)
        {
            Name = name;
            Width = width;
            Height = height;
        }

        /// <summary>The asset name the texture was loaded under.</summary>
        internal string Name { get; }
        public int Width { get; }
        public int Height { get; }
    }

    public class RenderTarget2D
    {
        readonly Texture2D texture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, RenderTargetUsage usage)
        {
            texture = new Texture2D("rendertarget", width, height);
        }

        public Texture2D GetTexture() => texture;
    }

    /// <summary>Fixed-width metrics: each character is half the font's Size wide and Size high.</summary>
    public class SpriteFont
    {
        readonly float size;

        internal SpriteFont(float size)
        {
            this.size = size;
        }

        public Vector2 MeasureString(string text) => new Vector2(text.Length * size / 2, size);
    }

    public class EffectPass
    {
        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public class EffectTechnique
    {
        public EffectPass[] Passes { get; } = { new EffectPass() };
    }

    /// <summary>The shader source is never compiled; its pass changes nothing.</summary>
    public class Effect
    {
        internal Effect()
        {
        }

        public EffectTechnique CurrentTechnique { get; } = new EffectTechnique();

        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public class SpriteBatch
    {
        readonly GraphicsDevice device;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        public void Begin()
        {
        }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
        }

        public void End()
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            device.Note(texture.Name);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            device.Note(texture.Name);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            device.Note(texture.Name);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            device.Note("\"" + text + "\"");
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            device.Note("\"" + text + "\"");
        }
    }
}
