// Stand-in for XNA Framework 3.1's gamepads (Microsoft.Xna.Framework.Input): standard input is
// player one's pad, a line at a time; pads two to four are never connected. A line is read when
// the game asks for the pad and the frames of the last line have run out. Its words are pressed
// buttons (a b x y start back lb, up down left right) and "stick X Y" (-1 to 1, up is +Y); a last
// whole number is how many frames the line holds. While the Guide is open the pad shows nothing
// pressed and reads no line.
using System;
using System.Globalization;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState A { get; internal set; }
        public ButtonState B { get; internal set; }
        public ButtonState X { get; internal set; }
        public ButtonState Y { get; internal set; }
        public ButtonState Back { get; internal set; }
        public ButtonState Start { get; internal set; }
        public ButtonState LeftShoulder { get; internal set; }
    }

    public struct GamePadDPad
    {
        public ButtonState Up { get; internal set; }
        public ButtonState Down { get; internal set; }
        public ButtonState Left { get; internal set; }
        public ButtonState Right { get; internal set; }
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; internal set; }
    }

    public struct GamePadState
    {
        public bool IsConnected { get; internal set; }
        public GamePadButtons Buttons { get; internal set; }
        public GamePadDPad DPad { get; internal set; }
        public GamePadThumbSticks ThumbSticks { get; internal set; }
    }

    public static class GamePad
    {
        static GamePadState state;
        static int until;
        internal static Vector2 Vibration;

        internal static void Reset()
        {
            state = new GamePadState { IsConnected = true };
            until = 0;
        }

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (playerIndex != PlayerIndex.One) return new GamePadState();
            if (Guide.IsVisible) return new GamePadState { IsConnected = true };
            if (Terminal.Frame > until)
            {
                string line = Terminal.ReadLine() ?? "";
                int frames = 1;
                state = Parse(line, ref frames);
                until = Terminal.Frame + frames - 1;
            }
            return state;
        }

        /// <summary>Kept for the rumble; nothing is printed.</summary>
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            if (playerIndex == PlayerIndex.One) Vibration = new Vector2(leftMotor, rightMotor);
        }

        static GamePadState Parse(string line, ref int frames)
        {
            string[] words = line.Split('#')[0].ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            GamePadButtons buttons = new GamePadButtons();
            GamePadDPad dpad = new GamePadDPad();
            Vector2 stick = Vector2.Zero;
            for (int a = 0; a < words.Length; a++)
            {
                switch (words[a])
                {
                    case "a": buttons.A = ButtonState.Pressed; break;
                    case "b": buttons.B = ButtonState.Pressed; break;
                    case "x": buttons.X = ButtonState.Pressed; break;
                    case "y": buttons.Y = ButtonState.Pressed; break;
                    case "start": buttons.Start = ButtonState.Pressed; break;
                    case "back": buttons.Back = ButtonState.Pressed; break;
                    case "lb": buttons.LeftShoulder = ButtonState.Pressed; break;
                    case "up": dpad.Up = ButtonState.Pressed; break;
                    case "down": dpad.Down = ButtonState.Pressed; break;
                    case "left": dpad.Left = ButtonState.Pressed; break;
                    case "right": dpad.Right = ButtonState.Pressed; break;
                    case "stick":
                        if (a + 2 < words.Length)
                        {
                            stick = new Vector2(Axis(words[a + 1]), Axis(words[a + 2]));
                            a += 2;
                        }
                        break;
                    default:
                        if (a == words.Length - 1 && int.TryParse(words[a], out int count) && count > 0) frames = count;
                        else Console.Error.WriteLine("pad: unknown word '" + words[a] + "'");
                        break;
                }
            }
            return new GamePadState { IsConnected = true, Buttons = buttons, DPad = dpad, ThumbSticks = new GamePadThumbSticks { Left = stick } };
        }

        static float Axis(string word) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? MathHelper.Clamp(value, -1, 1) : 0;
    }
}
