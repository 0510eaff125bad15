/*
 * These tests check edge rules through the same Session runs: a broken save file, cutting and
 * defaulting the high-score name, a score that only ties the last row, and losing to a toy or to
 * the clock. The static import brings in InOrder, LastScreen and Menu from the job tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static Boogeyman.Tests.JobTests;

namespace Boogeyman.Tests
{
    /// <summary>The rules and error paths the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void A_corrupt_save_file_gives_the_load_error_and_the_default_rows()
        {
            using Session session = new Session();
            // Home is new and empty, so the save folder must be made before the broken file can be
            // written there.
            Directory.CreateDirectory(Path.GetDirectoryName(session.SaveFile));
            // The XML is cut off after its opening tags, so loading it has to fail.
            File.WriteAllText(session.SaveFile, "<SaveGameData><Scores>");
            string output = session.Run(() => Menu("1", "10"));
            InOrder(output, "guide \"FILE LOAD ERROR\" \"The SAVE file may have become corrupted.");
            Assert.Contains("\"PRESS START\"", LastScreen(output));
            // After the failed load, every row must hold the default name with zero score and zero
            // level.
            Assert.All(session.Get<score[]>("Highscore.Score"), row => Assert.Equal(("........", 0, 0), (row.Name, row.Score, row.Level)));
        }

        [Fact]
        public void A_name_keeps_fifteen_characters_and_an_empty_one_is_the_gamertag()
        {
            using Session session = new Session();
            IEnumerable<string> Lines()
            {
                foreach (string line in Menu("a").Concat(session.WinThenLose())) yield return line;
                foreach (string line in session.Until(() => Guide.IsVisible)) yield return line;
                // This name is sixteen characters long, with "!" as the sixteenth. Keeping fifteen
                // leaves "Sixteen letters".
                yield return "Sixteen letters!";
                foreach (string line in session.Until(() => session.State == "Highscores")) yield return line;
                // b leaves the score table and a starts a second game, which is then won and lost
                // the same way as the first.
                foreach (string line in new[] { "b", "a" }.Concat(session.WinThenLose())) yield return line;
                foreach (string line in session.Until(() => Guide.IsVisible)) yield return line;
                // An empty name must be replaced by "Player", the name given at sign-in.
                yield return "";
                foreach (string line in session.Until(() => session.State == "Highscores")) yield return line;
            }
            string output = session.Run(Lines, full: true);
            string table = LastScreen(output);
            Assert.Contains("\"Sixteen letters\"", table);
            Assert.Contains("\"Player\"", table);
            // The "!" must never be printed, not even on a screen before the table.
            Assert.DoesNotContain("Sixteen letters!", output);
        }

        [Fact]
        public void A_score_that_only_ties_the_last_row_is_not_entered()
        {
            using Session session = new Session();
            IEnumerable<string> Lines()
            {
                foreach (string line in Menu("a")) yield return line;
                // The first light is reached before any kid is captured, so the score stays at 0,
                // the same as every default row.
                foreach (string line in session.Play(() => session.Get<bool>("Lose"), session.Light, avoidLights: false)) yield return line;
                foreach (string line in session.GameOver()) yield return line;
                foreach (string line in session.Until(() => session.State == "Title")) yield return line;
            }
            string output = session.Run(Lines, full: true);
            Assert.Equal(0, session.Get<int>("Score"));
            Assert.DoesNotContain("keyboard", output);
            // The only SAVING is the first one, from sign-in; a tying score starts no keyboard
            // dialog and no new save.
            Assert.Equal(1, output.Split("\"SAVING\"").Length - 1);
            // All ten default rows are still in the file.
            Assert.Equal(10, File.ReadAllText(session.SaveFile).Split("<Name>........</Name>").Length - 1);
        }

        [Fact]
        public void A_toy_or_the_time_running_out_ends_the_game()
        {
            using Session session = new Session();
            IEnumerable<string> Lines()
            {
                foreach (string line in Menu("a")) yield return line;
                foreach (string line in session.Play(() => session.Get<bool>("Win"), session.Bed)) yield return line;
                // On the second level the monster is sent to the first toy, with toy avoidance
                // turned off.
                foreach (string line in session.Play(() => session.Get<bool>("Lose"), () => session.Get<int>("Level") == 1 ? session.Toy() : null, avoidToys: false)) yield return line;
                foreach (string line in session.GameOver()) yield return line;
                foreach (string line in session.Until(() => session.State == "Title")) yield return line;
                // A is let go first: the game over's A still holds its latch.
                foreach (string line in new[] { "", "a" }) yield return line;
                // With no target the monster keeps away from the lights and toys until the timer
                // runs out.
                foreach (string line in session.Play(() => session.Get<bool>("Lose"), () => null)) yield return line;
                foreach (string line in session.GameOver()) yield return line;
            }
            string output = session.Run(Lines);
            InOrder(output, "\"LEVEL 2\"", "sound squeak", "sound death", "gameover", "\"Play\"", "\"LEVEL 1\"", "sound death", "gameover");
            // The checks below look only at the output after the last Play, which is the second
            // game.
            string second = output.Substring(output.LastIndexOf("\"Play\""));
            Assert.DoesNotContain("sound light", second);
            Assert.DoesNotContain("sound squeak", second);
            // A Timer of exactly 0 shows this loss came from the clock, not from a light or a toy.
            Assert.Equal(0, session.Get<float>("Timer"));
        }
    }
}
