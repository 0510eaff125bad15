using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Boogeyman;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

// Console is one per process, and every run reads and writes it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Boogeyman.Tests
{
    /// <summary>
    /// Runs the real Game1 as the start command does: its pad lines on standard input, its
    /// screen lines on standard output, its save file under a home folder of its own. The
    /// lines are made as the game asks for them, so they may steer by the game's fields.
    /// </summary>
    sealed class Session : IDisposable
    {
        public static readonly string[] SignIn = { "start", "1", "Player", "start" };

        public readonly string Home = Path.Combine(Path.GetTempPath(), "boogeyman-tests-" + Guid.NewGuid().ToString("N"));
        public Game1 Game;

        public string SaveFile => Path.Combine(Home, "SavedGames", "Boogyman_Save", "Boogyman_Save.sav");

        class Pad : TextReader
        {
            readonly IEnumerator<string> lines;
            public Pad(IEnumerator<string> lines) { this.lines = lines; }
            int count;
            // A run that loses its way still ends: no run here needs more lines than this.
            public override string ReadLine() => count++ < 20000 && lines.MoveNext() ? lines.Current : null;
        }

        /// <summary>Runs a new game to the end of its lines (or until it quits) and gives its output.</summary>
        public string Run(Func<IEnumerable<string>> lines, bool full = false)
        {
            Environment.SetEnvironmentVariable("HOME", Home);
            Game = new Game1();
            Game.IsFixedTimeStep = false;
            if (full) Guide.SimulateTrialMode = false;
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            StringWriter screen = new StringWriter();
            Console.SetIn(new Pad(lines().GetEnumerator()));
            Console.SetOut(screen);
            try
            {
                Game.Run();
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
                Game.Dispose();
            }
            return screen.ToString();
        }

        public string Run(params string[] lines) => Run(() => lines);

        /// <summary>A field of the game, or a field of a field ("Boogey.Position").</summary>
        public T Get<T>(string path) => (T)Field(Game, path);

        static object Field(object value, string path)
        {
            foreach (string name in path.Split('.'))
                value = int.TryParse(name, out int index) ? ((IList)value)[index] : value.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(value);
            return value;
        }

        static IEnumerable<object> Items(object list) => ((IEnumerable)list).Cast<object>();

        public string State => Field(Game, "State").ToString();

        /// <summary>Nothing pressed, a frame a line, until done.</summary>
        public IEnumerable<string> Until(Func<bool> done)
        {
            while (!done()) yield return "";
        }

        /// <summary>Nothing pressed until the game over takes A, then A.</summary>
        public IEnumerable<string> GameOver() => Until(() => Get<float>("Boogey.Screen") == Get<float>("Boogey.Screen_Max")).Append("a");

        /// <summary>A game: the first level won, the second lost to its light, then A at the game over.</summary>
        public IEnumerable<string> WinThenLose()
        {
            foreach (string line in Play(() => Get<bool>("Win"), Bed)) yield return line;
            foreach (string line in Play(() => Get<bool>("Lose"), () => Get<int>("Level") == 1 ? Light() : null, avoidLights: false)) yield return line;
            foreach (string line in GameOver()) yield return line;
        }

        /// <summary>
        /// A frame a line in play until done: A closes each help popup, and the stick walks the
        /// monster to the target (or keeps it where it is), clear of the lights and toys it
        /// is told to avoid.
        /// </summary>
        public IEnumerable<string> Play(Func<bool> done, Func<Vector2?> target, bool avoidLights = true, bool avoidToys = true)
        {
            bool pressed = false;
            while (!done())
            {
                if (Get<bool>("Popup.Active") && Get<int>("Popup.Stage") == 2)
                {
                    pressed = !pressed;
                    yield return pressed ? "a" : "";
                    continue;
                }
                pressed = false;
                yield return Stick(target(), avoidLights, avoidToys);
            }
        }

        public Vector2? Bed() => Items(Field(Game, "Kid")).Where(kid => !(bool)Field(kid, "Is_Captured")).Select(kid => (Vector2?)Field(kid, "Position")).FirstOrDefault();
        public Vector2? Light() => Items(Field(Game, "Light")).Select(light => (Vector2?)Field(light, "Position")).FirstOrDefault();
        public Vector2? Toy() => Items(Field(Game, "Teddy")).Select(toy => (Vector2?)Field(toy, "Position")).FirstOrDefault();

        /// <summary>
        /// The stick that keeps the monster clear of what it avoids by a margin of 60 px over the
        /// next 80 frames, the lights going to their targets and then straight at it, and brings
        /// it nearest the target (or, with none, opposite the light and off the walls, where it
        /// cannot be cornered).
        /// </summary>
        string Stick(Vector2? target, bool avoidLights, bool avoidToys)
        {
            Vector2 position = Get<Vector2>("Boogey.Position");
            List<(Vector2 At, Vector2 Target, float Radius)> lights = avoidLights ? Items(Field(Game, "Light")).Select(light => ((Vector2)Field(light, "Position"), (Vector2)Field(light, "Target_Position"), (float)Field(light, "Radius"))).ToList() : new();
            List<(Vector2 At, Vector2 Half, float Margin)> boxes = new();
            if (avoidToys) boxes.AddRange(Items(Field(Game, "Teddy")).Select(toy => ((Vector2)Field(toy, "Position"), new Vector2(24, 24), 0f)));
            // A bed only counts once it is touched, so the monster captures none.
            if (target == null) boxes.AddRange(Items(Field(Game, "Kid")).Select(kid => ((Vector2)Field(kid, "Position"), new Vector2(36, 61), 58f)));
            Vector2 light = Light() ?? new Vector2(640, 360);
            Vector2 goal = target ?? new Vector2(Math.Clamp(1280 - light.X, 400, 880), Math.Clamp(720 - light.Y, 250, 470));

            Vector2 Toward(Vector2 at)
            {
                Vector2 step = (goal - at) / 5;
                return step.Length() > 1 ? step / step.Length() : step;
            }
            float Safety(Func<Vector2, Vector2> stick)
            {
                Vector2 at = position;
                List<Vector2> chasing = lights.Select(l => l.At).ToList();
                bool[] reached = new bool[lights.Count];
                float safety = 60;
                for (int frame = 0; frame < 80; frame += 2)
                {
                    at = Moved(Moved(at, stick(at)), stick(at));
                    for (int a = 0; a < lights.Count; a++)
                    {
                        // A light heads for its target; where it turns next is unknown, so from
                        // there it is taken to come for the monster.
                        Vector2 to = Vector2.Distance(chasing[a], lights[a].Target) > 2 && !reached[a] ? lights[a].Target : at;
                        reached[a] |= to == at;
                        chasing[a] += (to - chasing[a]) * 2 / Math.Max((to - chasing[a]).Length(), 2);
                        safety = Math.Min(safety, Vector2.Distance(at, chasing[a]) - lights[a].Radius - 42);
                    }
                    foreach (var box in boxes)
                        safety = Math.Min(safety, new Vector2(Math.Max(Math.Abs(box.At.X - at.X) - box.Half.X, 0), Math.Max(Math.Abs(box.At.Y - at.Y) - box.Half.Y, 0)).Length() - 42 + box.Margin);
                }
                return safety;
            }

            List<Func<Vector2, Vector2>> sticks = new() { Toward, at => Vector2.Zero };
            for (int a = 0; a < 16; a++)
            {
                Vector2 way = new Vector2((float)Math.Cos(a * Math.PI / 8), (float)Math.Sin(a * Math.PI / 8));
                sticks.Add(at => way);
            }
            Vector2 best = sticks.Select(stick => (Safety: Safety(stick), Way: stick(position))).OrderByDescending(choice => choice.Safety).ThenBy(choice => Vector2.Distance(Moved(position, choice.Way), goal)).First().Way;
            return best.Length() < 0.01f ? "" : FormattableString.Invariant($"stick {best.X} {-best.Y}");
        }

        /// <summary>Where the stick takes the monster in a frame: 5 px at full tilt, within the room.</summary>
        static Vector2 Moved(Vector2 position, Vector2 stick) => new Vector2(Math.Clamp(position.X + stick.X * 5, 170, 1110), Math.Clamp(position.Y + stick.Y * 5, 119, 606));

        public void Dispose()
        {
            if (Directory.Exists(Home)) Directory.Delete(Home, true);
        }
    }
}
