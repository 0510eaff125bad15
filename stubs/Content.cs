// Stand-in for XNA Framework 3.1's content pipeline (Microsoft.Xna.Framework.Content): assets
// are read from the placeholder files in the content folder beside the program, not from built
// .xnb files.
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message)
        {
        }
    }

    public class ContentManager
    {
        /// <summary>Relative to the program's folder.</summary>
        public string RootDirectory { get; set; } = "";

        /// <summary>
        /// Reads RootDirectory/assetName.(any extension): a texture or the video's frame from a
        /// PNG's header, the font from its description's Size, the effect from its source.
        /// </summary>
        public T Load<T>(string assetName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName);
            string folder = Path.GetDirectoryName(path);
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) throw new ContentLoadException("File not found: " + assetName);
            object asset;
            if (typeof(T) == typeof(Texture2D)) asset = Picture(assetName, file);
            else if (typeof(T) == typeof(Video)) asset = new Video(Picture(assetName, file));
            else if (typeof(T) == typeof(SpriteFont)) asset = new SpriteFont(float.Parse(XDocument.Load(file).Descendants("Size").First().Value, CultureInfo.InvariantCulture));
            else if (typeof(T) == typeof(Effect)) asset = new Effect();
            else throw new ContentLoadException("Cannot load " + assetName + " as " + typeof(T).Name);
            return (T)asset;
        }

        /// <summary>A PNG's width and height stand big-endian at bytes 16 and 20 of its header.</summary>
        static Texture2D Picture(string assetName, string file)
        {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file)) stream.ReadExactly(header);
            return new Texture2D(assetName, BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)));
        }
    }
}
