// Stand-in for XNA Framework 3.1's Xbox LIVE services (Microsoft.Xna.Framework.GamerServices):
// the Guide's screens on the terminal, local profiles, and the billing state, which answers
// unpaid. A Guide screen prints its prompt when it opens; the component's Update then serves it
// with the next input line (a message box: the number of a button; the keyboard: the text typed,
// an empty line cancels; sign-in: a gamertag, an empty line signs in no one). The storage device
// selector reads no line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { Alert, Warning }
    public enum NotificationPosition { BottomCenter }

    public class GamerPrivileges
    {
        /// <summary>Profiles here are local, never LIVE: nothing can be bought.</summary>
        public bool AllowPurchaseContent => false;
    }

    public class Gamer
    {
        public string Gamertag { get; internal set; }

        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    /// <summary>A local profile: not a guest, not signed in to LIVE.</summary>
    public class SignedInGamer : Gamer
    {
        public bool IsGuest => false;
        public bool IsSignedInToLive => false;
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        /// <summary>Null while nobody is signed in on that pad.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get => gamers[(int)index];
            internal set => gamers[(int)index] = value;
        }

        internal void Clear()
        {
            Array.Clear(gamers);
        }
    }

    /// <summary>
    /// Creating it resets the Guide, signs everyone out and sets the trial state; its Update
    /// serves the open Guide screen.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
            Guide.Reset();
        }

        public override void Update(GameTime gameTime)
        {
            Guide.Serve();
        }
    }

    public static class Guide
    {
        /// <summary>An open Guide screen; Answer turns its input line into the result.</summary>
        class Screen : IAsyncResult
        {
            internal Func<string, object> Answer;
            internal AsyncCallback Callback;
            internal object Result;

            public object AsyncState { get; internal set; }
            public WaitHandle AsyncWaitHandle => null;
            public bool CompletedSynchronously => false;
            public bool IsCompleted { get; internal set; }
        }

        static Screen open;
        static readonly StorageDevice device = new StorageDevice();

        public static bool IsVisible => open != null;
        /// <summary>The billing stand-in answers unpaid: only a test may set this false.</summary>
        public static bool SimulateTrialMode { get; set; } = true;
        public static bool IsTrialMode => SimulateTrialMode;
        public static NotificationPosition NotificationPosition { get; set; }

        internal static void Reset()
        {
            open = null;
            SimulateTrialMode = true;
            Gamer.SignedInGamers.Clear();
        }

        static Screen Open(string prompt, Func<string, object> answer, AsyncCallback callback, object state)
        {
            if (open != null) throw new InvalidOperationException("The Guide is already visible.");
            if (prompt != null) Console.WriteLine(prompt);
            open = new Screen { Answer = answer, Callback = callback, AsyncState = state };
            return open;
        }

        /// <summary>Closes the open screen with the answer of the next line; the end of input cancels it.</summary>
        internal static void Serve()
        {
            Screen screen = open;
            if (screen == null) return;
            if (screen.Answer != null)
            {
                string line = Terminal.ReadLine();
                if (line != null) screen.Result = screen.Answer(line);
            }
            open = null;
            screen.IsCompleted = true;
            screen.Callback?.Invoke(screen);
        }

        static string Quote(string text) => "\"" + text + "\"";

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            List<string> names = buttons.ToList();
            string prompt = "guide " + Quote(title) + " " + Quote(text);
            for (int a = 0; a < names.Count; a++) prompt += " " + (a + 1) + " " + Quote(names[a]);
            return Open(prompt, line => int.TryParse(line.Trim(), out int number) && number >= 1 && number <= names.Count ? number - 1 : null, callback, state);
        }

        /// <summary>The index of the chosen button, or null when the box was cancelled.</summary>
        public static int? EndShowMessageBox(IAsyncResult result) => (int?)((Screen)result).Result;

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            return Open("keyboard " + Quote(title) + " " + Quote(description) + " " + Quote(defaultText), line => line == "" ? null : line, callback, state);
        }

        /// <summary>The text typed, or null when the keyboard was cancelled.</summary>
        public static string EndShowKeyboardInput(IAsyncResult result) => (string)((Screen)result).Result;

        /// <summary>The next line is the gamertag of the profile signed in on pad One.</summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Open("sign in: type a gamertag (an empty line signs in no one)", line =>
            {
                if (line.Trim() != "") Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer { Gamertag = line.Trim() };
                return null;
            }, null, null);
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            Screen screen = Open(null, null, callback, state);
            screen.Result = device;
            return screen;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result) => (StorageDevice)((Screen)result).Result;

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("marketplace: nothing was bought");
        }
    }
}
