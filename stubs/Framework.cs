// Stand-in for XNA Framework 3.1 (Microsoft.Xna.Framework): the game loop, its components and
// the terminal that serves as the console's window, screen and first pad.
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    public class GameTime
    {
    }

    public class GameComponent
    {
        public GameComponent(Game game)
        {
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }

    public class GameComponentCollection : Collection<GameComponent>
    {
    }

    /// <summary>
    /// Keeps the back buffer settings the game asks for; the terminal has no real back buffer.
    /// </summary>
    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
        }

        public int PreferredBackBufferWidth { get; set; } = 800;
        public int PreferredBackBufferHeight { get; set; } = 600;
        public SurfaceFormat PreferredBackBufferFormat { get; set; } = SurfaceFormat.Color;
    }

    public class Game : IDisposable
    {
        bool exiting;

        public GameComponentCollection Components { get; } = new GameComponentCollection();
        public ContentManager Content { get; } = new ContentManager();
        public GraphicsDevice GraphicsDevice { get; } = new GraphicsDevice();
        /// <summary>True: 60 frames a second. False: frames run as fast as they can.</summary>
        public bool IsFixedTimeStep { get; set; } = true;

        /// <summary>
        /// Initializes, then runs Update, Draw and shows the screen frame after frame until Exit.
        /// </summary>
        public void Run()
        {
            Terminal.Running = this;
            Terminal.Frame = 0;
            GamePad.Reset();
            Initialize();
            GameTime time = new GameTime();
            Stopwatch clock = Stopwatch.StartNew();
            double due = 0;
            while (!exiting)
            {
                Terminal.Frame++;
                Update(time);
                if (exiting) break;
                Draw(time);
                GraphicsDevice.Present();
                if (IsFixedTimeStep)
                {
                    // A frame that ran late, waiting for a typed line, is not made up afterwards.
                    due += 1000.0 / 60;
                    double wait = due - clock.Elapsed.TotalMilliseconds;
                    if (wait > 0) Thread.Sleep((int)wait);
                    else due -= wait;
                }
            }
            UnloadContent();
            Terminal.Running = null;
        }

        public void Exit()
        {
            exiting = true;
        }

        public void Dispose()
        {
        }

        protected virtual void Initialize()
        {
            foreach (GameComponent component in Components) component.Initialize();
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
            foreach (GameComponent component in Components) component.Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }
    }

    /// <summary>
    /// Standard input is the pad and the Guide's answers; standard output is the screen.
    /// </summary>
    internal static class Terminal
    {
        internal static Game Running;
        internal static int Frame;

        /// <summary>
        /// The next line that is not a comment. The end of input closes the game window.
        /// </summary>
        internal static string ReadLine()
        {
            string line;
            do line = Console.In.ReadLine();
            while (line != null && line.TrimStart().StartsWith("#"));
            if (line == null) Running?.Exit();
            return line;
        }
    }
}
