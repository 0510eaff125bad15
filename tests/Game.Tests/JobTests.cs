/*
 * These end-to-end tests start the real game through Session, feed it one scripted pad line at a
 * time and check the sounds and screens it prints, mostly with InOrder and LastScreen. Most
 * scripts are iterator methods, so their lines are made only when the running game asks for them.
 * That lets a script read the live game's fields through session.Get between lines and decide what
 * to send next. Menu puts Session.SignIn ahead of a test's own lines, and checks on fields made
 * after Run returns read the game that has just stopped.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Boogeyman.Tests
{
    /// <summary>One test a job of the game, each on its own pad lines.</summary>
    public class JobTests
    {
        /// <summary>Each part is found in the output after the one before it.</summary>
        internal static void InOrder(string output, params string[] parts)
        {
            // at moves to just past each match, so each part must start after the end of the one
            // before. With output "ab ab" and parts "ab", "ab", the first is found at 0, at
            // becomes 2, and the second is found at 3.
            int at = 0;
            foreach (string part in parts)
            {
                int found = output.IndexOf(part, at);
                // The whole output goes into the failure message, so a failed order shows
                // everything that was printed.
                Assert.True(found >= 0, "missing after position " + at + ": " + part + "\n" + output);
                at = found + part.Length;
            }
        }

        /// <summary>
        /// Only lines that start with a digit are counted, and the last one is taken. Last throws
        /// if no line starts with a digit.
        /// </summary>
        internal static string LastScreen(string output) => output.Split('\n').Last(line => line.Length > 0 && char.IsDigit(line[0]));

        /// <summary>
        /// Every script built with Menu begins with the same four sign-in lines ("start", "1",
        /// "Player", "start"), and the test's own lines follow them.
        /// </summary>
        internal static IEnumerable<string> Menu(params string[] lines) => Session.SignIn.Concat(lines);

        [Fact]
        public void Start_up_shows_the_splash_and_intro_then_back_quits()
        {
            using Session session = new Session();
            // The game here is given no sign-in lines at all.
            string output = session.Run("back", "start");
            InOrder(output, "upsell \"LOADING\"", "MIROVIA/mirovia_logo", "sound dalsaza", "head_big", "sound laugh", "sound scrape", "sound scream", "sound hit", "\"PRESS START\"");
            // With no sign-in lines, no guide dialog may appear anywhere in the output.
            Assert.DoesNotContain("guide", output);
        }

        [Fact]
        public void Signing_in_writes_the_save_file_and_a_later_run_reads_it()
        {
            using Session session = new Session();
            // With a fresh Home there is no save file yet, so the run is expected to show LOADING
            // and then SAVING.
            string output = session.Run(() => Menu("10"));
            InOrder(output, "guide \"Sign In\"", "sign in:", "\"PRESS START\"", "\"LOADING\"", "\"SAVING\"", "\"Play\" control_y \"Lantern Bay Studio\" control_b \"Music (on)\" control_x \"Unlock Full Game\"", "\"HIGH SCORES ARE NOT AVAILABLE IN TRIAL MODE\"");
            string saved = File.ReadAllText(session.SaveFile);
            // Splitting on the text and taking one less than the number of pieces counts how often
            // it appears: ten matches give eleven pieces.
            Assert.Equal(10, saved.Split("<Name>........</Name>").Length - 1);

            // Renaming only the first default row gives the second run a file it can only have
            // read, not written.
            File.WriteAllText(session.SaveFile, ReplaceFirst(saved, "<Name>........</Name>", "<Name>Reader</Name>"));
            // The session keeps the same Home, so this run finds the file the first run wrote.
            output = session.Run(() => Menu("10"));
            // No SAVING means a save file that already exists is not written again.
            Assert.DoesNotContain("SAVING", output);
            Assert.Contains("\"Play\"", output);
            // The numeric step "0" in the path is used as an index into the score list.
            Assert.Equal("Reader", session.Get<string>("Highscore.Score.0.Name"));
        }

        static string ReplaceFirst(string text, string old, string replacement)
        {
            // If old does not appear, at is -1 and Substring throws.
            int at = text.IndexOf(old);
            return text.Substring(0, at) + replacement + text.Substring(at + old.Length);
        }

        [Fact]
        public void Back_at_the_menu_returns_to_press_start()
        {
            using Session session = new Session();
            string output = session.Run(() => Menu("back", "30"));
            InOrder(output, "\"NEW PROFILE\"", "sound click");
            // Only the last screen line is checked, because PRESS START was already printed during
            // sign-in.
            Assert.Contains("\"PRESS START\"", LastScreen(output));
            Assert.Contains("\"EXIT\"", LastScreen(output));
        }

        [Fact]
        public void B_at_the_menu_turns_the_music_off_and_on()
        {
            using Session session = new Session();
            // Two presses of b must give back the first music label.
            string output = session.Run(() => Menu("b", "10", "b", "10"));
            InOrder(output, "\"Music (on)\"", "\"Music (off)\"", "\"Music (on)\"");
        }

        [Fact]
        public void The_catalogue_slides_wraps_zooms_and_closes()
        {
            using Session session = new Session();
            // zoomed is set inside the iterator while the game is still running, and it is read
            // only after Run returns.
            bool zoomed = false;
            IEnumerable<string> Lines()
            {
                foreach (string line in Menu("y", "right", "20", "left", "20", "stick 1 0 90", "20", "left", "20", "a", "30")) yield return line;
                // The zoom is checked after the "30" line and before the closing b presses. The
                // timer must equal exactly 20 at that point.
                zoomed = session.Get<bool>("MIROVIA.Is_Zoomed") && session.Get<float>("MIROVIA.Zoom_Timer") == 20;
                foreach (string line in new[] { "b", "30", "b", "60" }) yield return line;
            }
            string output = session.Run(Lines);
            // The catalogue must come back to the first title once it has slid both ways.
            InOrder(output, "\"Who Did I Date Last Night?\"", "\"Don't Be Nervous Talking To Girls\"", "\"Who Did I Date Last Night?\"", "\"A Killer's Dream\"", "\"Outbreak On Uranus\"", "\"Play\"");
            Assert.True(zoomed);
            Assert.False(session.Get<bool>("MIROVIA.Is_Zoomed"));
            Assert.Equal("Title", session.State);
        }

        [Fact]
        public void Capturing_every_child_wins_the_level_and_the_next_has_a_toy()
        {
            using Session session = new Session();
            IEnumerable<string> Lines()
            {
                foreach (string line in Menu("a")) yield return line;
                // Bed gives the position of the first kid not yet captured, so the monster is
                // walked from bed to bed until Win is set.
                foreach (string line in session.Play(() => session.Get<bool>("Win"), session.Bed)) yield return line;
                // With no target the monster only keeps clear of the lights. The wait ends when
                // the Level field reaches 1 and a popup is open, which is where LEVEL 2 is
                // expected.
                foreach (string line in session.Play(() => session.Get<int>("Level") == 1 && session.Get<bool>("Popup.Active"), () => null)) yield return line;
            }
            string output = session.Run(Lines);
            InOrder(output, "\"LEVEL 1\"", "help_hold", "help_time", "help_light", "sound foot", "sound hit", "sound laugh", "\"LEVEL 2\"");
            // The teddy and its help line must be on the last screen, the one showing the new
            // level.
            Assert.Contains("teddy", LastScreen(output));
            Assert.Contains("help_toys", LastScreen(output));
            Assert.True(session.Get<int>("Score") > 0);
        }

        [Fact]
        public void A_light_on_the_monster_ends_the_game()
        {
            using Session session = new Session();
            IEnumerable<string> Lines()
            {
                foreach (string line in Menu("a")) yield return line;
                // With avoidLights off and the first light as its target, the monster walks
                // straight into that light.
                foreach (string line in session.Play(() => session.Get<bool>("Lose"), session.Light, avoidLights: false)) yield return line;
                // GameOver waits for Boogey.Screen to reach Screen_Max and then presses A. The
                // added "60" follows after that.
                foreach (string line in session.GameOver().Append("60")) yield return line;
            }
            string output = session.Run(Lines);
            InOrder(output, "sound light", "sound death", "sound boom", "gameover", "\"HIGH SCORES ARE NOT SAVED IN TRIAL MODE\"", "sound click", "\"Play\"");
            Assert.Equal("Title", session.State);
        }

        [Fact]
        public void Start_pauses_with_the_video_and_its_volume()
        {
            using Session session = new Session();
            string output = session.Run(() => Menu("a", "start", "20", "a", "20", "b", "20", "start", "20", "start", "20"));
            // Pressing a while paused must change volume1 to volume0 on the pause screen.
            InOrder(output, "\"LEVEL 1\"", "video MIROVIA/mirovia_bar \"PAUSE\" control_b \"RETURN TO GAME\" back \"QUIT GAME\" video_title control_a volume1", "volume0", "\"LEVEL 1\"", "video", "\"LEVEL 1\"");
            Assert.False(session.Get<bool>("Pause"));
        }

        [Fact]
        public void Back_in_play_asks_whether_to_quit()
        {
            using Session session = new Session();
            // Guide choice 1 keeps playing and choice 2 goes back to the title. The script tries
            // both, in that order.
            string output = session.Run(() => Menu("a", "back", "1", "30", "back", "2", "60"));
            InOrder(output, "guide \"WARNING\" \"QUIT GAME?\" 1 \"Keep Playing\" 2 \"Return To Title Screen\"", "\"LEVEL 1\"", "guide \"WARNING\"", "\"Play\"");
            Assert.Equal("Title", session.State);
        }

        [Fact]
        public void The_trial_asks_for_a_live_profile_and_scares_after_a_minute_of_play()
        {
            using Session session = new Session();
            IEnumerable<string> Lines()
            {
                foreach (string line in Menu("x", "1", "a")) yield return line;
                // The first level is lived out nearly to its end, so the scare comes early in the second.
                foreach (string line in session.Play(() => session.Get<float>("Light_Delay") == 0 && !session.Get<bool>("Popup.Active") && session.Get<float>("Timer") < 1000, () => null)) yield return line;
                // The level is then won by walking to each bed.
                foreach (string line in session.Play(() => session.Get<bool>("Win"), session.Bed)) yield return line;
                // With no target, the monster stays away from the light until the unlock prompt
                // comes up or the game is lost.
                foreach (string line in session.Play(() => session.Get<bool>("Unlock_Game") || session.Get<bool>("Lose"), () => null)) yield return line;
                foreach (string line in new[] { "a", "1", "10" }) yield return line;
            }
            string output = session.Run(Lines);
            // The same message is expected twice: once from x at the menu and once after the buy
            // prompt.
            string message = "guide \"MESSAGE FOR PLAYER 1\" \"A signed in gamer profile is required to unlock the full game.";
            InOrder(output, message, "\"LEVEL 2\"", "sound scare", "scare", "\"PRESS [A] TO BUY GAME\"", message);
            // The trial scare must not count as losing.
            Assert.False(session.Get<bool>("Lose"));
        }

        [Fact]
        public void A_high_score_is_named_saved_shown_and_read_back()
        {
            using Session session = new Session();
            IEnumerable<string> Lines()
            {
                foreach (string line in Menu("a")) yield return line;
                foreach (string line in session.WinThenLose()) yield return line;
                // Guide.IsVisible is static, so it is checked directly rather than through Get.
                // The next line, "Ghost", is the text typed into the keyboard dialog.
                foreach (string line in session.Until(() => Guide.IsVisible)) yield return line;
                yield return "Ghost";
                foreach (string line in session.Until(() => session.State == "Highscores")) yield return line;
            }
            string output = session.Run(Lines, full: true);
            // The score is padded to five digits, so 42 becomes "00042" and matches the text on
            // the table.
            string score = "\"" + session.Get<int>("Score").ToString("00000") + "\"";
            InOrder(output, "keyboard \"NEW HIGHSCORE!\" \"Enter Name\" \"Player\"", "\"SAVING\"", "\"NAME\" \"SCORE\" \"LEVEL\" \"Ghost\" " + score);
            Assert.Contains("<Name>Ghost</Name>", File.ReadAllText(session.SaveFile));

            // A second run in the same Home must load the saved name and show it in the table that
            // x opens.
            output = session.Run(() => Menu("x", "60"), full: true);
            Assert.Contains("\"Ghost\" " + score, LastScreen(output));
        }

        [Fact]
        public void X_in_the_full_game_shows_the_score_table()
        {
            using Session session = new Session();
            string output = session.Run(() => Menu("x", "b", "30"), full: true);
            InOrder(output, "\"Highscores\"", "highscores \"NAME\" \"SCORE\" \"LEVEL\" \"........\" \"00000\" \"0\" back \"BACK\"", "\"Highscores\"");
            // The table keeps ten rows even when every row is a default.
            Assert.Equal(10, session.Get<Boogeyman.score[]>("Highscore.Score").Length);
            Assert.Equal("Title", session.State);
        }

        [Fact]
        public void LB_at_the_menu_shows_how_to_play()
        {
            using Session session = new Session();
            string output = session.Run(() => Menu("lb", "b", "30", "lb", "back", "30"));
            // The help screen must close both with b and with back.
            InOrder(output, "control_lb \"How To Play\"", "help back \"BACK\"", "\"Play\"", "help back \"BACK\"", "\"Play\"");
            Assert.Equal("Title", session.State);
        }
    }
}
