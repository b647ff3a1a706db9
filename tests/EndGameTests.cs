/*
 * Tests the end of a game against a running score server that one class fixture starts for all
 * tests here. Each test writes or deletes the server's table file before playing, because that
 * file is shared and another test may have changed it. Play is driven through Host commands until
 * every life is given up. The tests then check the end screen's list and name entry, what storing
 * a name writes, restart, and that an unreadable table leaves the game running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Hosting;
using System.Windows.Input;
using TileGame;
using TileGame.Models;
using TileGame.Views;
using trashGame.ScoreService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The score server stand-in on a temporary folder, at the address the app's ServiceReferences.ClientConfig names.
    /// </summary>
    public sealed class ScoreServerFixture : IDisposable
    {
        private readonly Process _server;

        public ScoreServerFixture()
        {
            // The GUID in "N" form gives each fixture its own folder, so runs never share a table.
            Folder = Path.Combine(Path.GetTempPath(), "scores-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Folder, "Store"));
            string config = new StreamReader(typeof(App).Assembly.GetManifestResourceStream("ServiceReferences.ClientConfig")).ReadToEnd();
            string port = Regex.Match(config, @"127\.0\.0\.1:(\d+)").Groups[1].Value;
            _server = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "ScoreServer.dll"), port, Folder },
                RedirectStandardOutput = true
            });
            // Blocks until the server writes its first line of output, so no test starts before
            // the server has got that far.
            _server.StandardOutput.ReadLine();
        }

        public string Folder { get; private set; }

        /// <summary>
        /// Writes the score table the game will read, in the XmlSerializer form of GameClass.
        /// </summary>
        public void Seed(params int[] scores)
        {
            // Names are P0, P1 and so on by index; Seed(5) gives one entry, P0 with score 5.
            // Seed() writes an empty Scores element.
            string entries = string.Concat(scores.Select((s, i) => "<ScoreClass><Name>P" + i + "</Name><Score>" + s + "</Score></ScoreClass>"));
            File.WriteAllText(Path.Combine(Folder, "Store", "SilverRunner.xml"), "<GameClass><Scores>" + entries + "</Scores></GameClass>");
        }

        public void Dispose()
        {
            // The server is stopped and waited for before its folder is deleted.
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }

    public class EndGameTests : IClassFixture<ScoreServerFixture>
    {
        private readonly ScoreServerFixture _server;

        public EndGameTests(ScoreServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Starts a game, takes the chest left of the hero if asked, gives the score table time to arrive (the first
        /// call of a run takes the longest), and gives up every life.
        /// </summary>
        private static Page PlayToGameOver(bool takeTheNearChest = false)
        {
            Page page = GameRun.Start();
            if (takeTheNearChest)
            {
                GameRun.Hold(Key.Left, 20);
            }
            Host.Execute("wait 3000");
            for (int i = 0; i < 3; i++)
            {
                Host.Execute("click btnNullTimer");
                Host.Execute("wait 100");
            }
            return page;
        }

        private static EndScreen EndScreenOf(Page page)
        {
            // Single also asserts that exactly one end screen was added.
            return page.grdMain.Children.OfType<EndScreen>().Single();
        }

        [Fact]
        public void GameOverListsTheServersTableAndStoreWritesTheName()
        {
            _server.Seed(5);
            Page page = PlayToGameOver();
            EndScreen end = EndScreenOf(page);
            // The seeded entry comes first, then this game's unnamed entry with score 1. The name
            // entry is visible because that score fits in the table.
            Assert.Equal(new[] { "P0 5", "---------- 1" }, end.lstScores.ItemsSource.Cast<object>().Select(o => o.ToString()));
            Assert.Equal(Visibility.Visible, end.pnlEnterName.Visibility);

            Host.Execute("type txtName Ana");
            Host.Execute("click btnStore");
            Host.Execute("wait 500");

            string table = null;
            // Reads the table back through the game's own service client, at the path of the file
            // that Seed writes.
            var client = new readerServicePortTypeClient();
            client.ReadDataCompleted += (sender, e) => table = e.Result;
            client.ReadDataAsync("../Store/SilverRunner.xml");
            // Waits in 100 ms steps, at most 50 (5 seconds), for the completion handler to set
            // table.
            for (int i = 0; i < 50 && table == null; i++)
            {
                Host.Execute("wait 100");
            }
            Assert.Contains("<Name>Ana</Name>", table);
            Assert.Contains("<Score>1</Score>", table);
        }

        [Fact]
        public void RestartStartsANewGameWhereGivingUpCostsOneLife()
        {
            // An empty table, so this game's entry is certain to fit.
            _server.Seed();
            Page page = PlayToGameOver(takeTheNearChest: true);
            // The near chest adds 2 to the score.
            Assert.Equal("2", page.txtScore.Text);

            Host.Execute("click btnRestart");
            Host.Execute("wait 300");
            Assert.Empty(page.grdMain.Children.OfType<EndScreen>());
            Assert.Equal("1", page.txtlevel.Text);
            Assert.Equal("3", page.txtLifes.Text);
            Assert.Empty(page.txtScore.Text);

            // In the restarted game a single give-up takes one life, 3 to 2, rather than ending
            // the game.
            Host.Execute("click btnNullTimer");
            Host.Execute("wait 100");
            Assert.Equal("2", page.txtLifes.Text);
        }

        [Fact]
        public void ScoreBelowTenBetterOnesHidesTheNameEntry()
        {
            // Ten scores, all 2 or more, so this game's score of 1 would rank eleventh. It is left
            // out of the list, and the name entry is hidden.
            _server.Seed(9, 8, 7, 6, 5, 4, 3, 2, 2, 2);
            Page page = PlayToGameOver();

            EndScreen end = EndScreenOf(page);
            Assert.Equal(Visibility.Collapsed, end.pnlEnterName.Visibility);
            Assert.Equal(10, end.lstScores.ItemsSource.Cast<ScoreClass>().Count());
            Assert.DoesNotContain(end.lstScores.ItemsSource.Cast<ScoreClass>(), s => s.Score == 1);
        }

        /// <summary>
        /// A ReadData call that fails (the table file is missing) is no error: game over shows the end screen with the
        /// new entry alone. The game runs as its own program, so that no table read by another test is held.
        /// </summary>
        [Fact]
        public void GameOverShowsTheEndScreenWhenTheTableCannotBeRead()
        {
            // With the file gone, the server's ReadData call fails.
            File.Delete(Path.Combine(_server.Folder, "Store", "SilverRunner.xml"));
            Process game = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "TileGame.dll") },
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // Stderr is read asynchronously before any input is written. Reading stdout to the end
            // while stderr's pipe fills could otherwise block both processes.
            var errors = game.StandardError.ReadToEndAsync();
            // Starts play, waits for the table read, gives up three times, and then asks the
            // program to print the screen.
            game.StandardInput.Write("click cnvStart\nwait 1500\n" + string.Concat(Enumerable.Repeat("click btnNullTimer\nwait 100\n", 3)) + "show\n");
            // Closing stdin ends the command script, so the program can exit and ReadToEnd can
            // return.
            game.StandardInput.Close();
            string screen = game.StandardOutput.ReadToEnd();
            game.WaitForExit();

            // With no table read, the list holds only the new entry.
            Assert.Contains("ListBox lstScores: ---------- 1", screen);
            Assert.DoesNotContain("Unhandled Error", errors.Result);
        }

        /// <summary>
        /// A table that is not a score table makes ReadData's handler throw; App reports it through
        /// HtmlPage.Window.Eval and the game goes on.
        /// </summary>
        [Fact]
        public void ExceptionOutOfAHandlerIsReportedAndTheRunGoesOn()
        {
            // Text that is not a score table, which the ReadData handler fails to read.
            File.WriteAllText(Path.Combine(_server.Folder, "Store", "SilverRunner.xml"), "no table");
            TextWriter error = Console.Error;
            StringWriter report = new StringWriter();
            // Captures stderr, where the reports sent through HtmlPage.Window.Eval are written.
            // The finally block restores it even when the run fails.
            Console.SetError(report);
            try
            {
                GameRun.Start();
                Host.Execute("wait 3000");
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("HtmlPage.Window.Eval: throw new Error(\"Unhandled Error in Silverlight 2 Application", report.ToString());

            // The hero still moves right after the report, so the game loop kept running.
            int x = GameRun.Hero.XPosition;
            Host.Execute("key Right 300");
            Assert.True(GameRun.Hero.XPosition > x);
        }
    }
}
