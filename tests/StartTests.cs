using System;
using System.IO;
using System.Linq;
using System.Windows.Hosting;
using TileGame;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartButtonBuildsLevelOne()
        {
            Page page = GameRun.Start();

            Assert.Equal("1", page.txtlevel.Text);
            Assert.Equal("3", page.txtLifes.Text);
            Assert.Equal("0 of 2", page.txtChests.Text);
            Assert.Single(page.LayoutRoot.Children.OfType<Runner>());
            Assert.Single(page.LayoutRoot.Children.OfType<Enemy>());
            Assert.Equal(2, page.LayoutRoot.Children.OfType<ChestView>().Count());
        }

        /// <summary>
        /// With no score server listening, ReadData completes with an error that its handler throws; App reports it
        /// through HtmlPage.Window.Eval and the game goes on.
        /// </summary>
        [Fact]
        public void ExceptionOutOfAHandlerIsReportedAndTheRunGoesOn()
        {
            TextWriter error = Console.Error;
            StringWriter report = new StringWriter();
            Console.SetError(report);
            try
            {
                GameRun.Start();
                Host.Execute("wait 1500");
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("HtmlPage.Window.Eval: throw new Error(\"Unhandled Error in Silverlight 2 Application", report.ToString());

            int x = GameRun.Hero.XPosition;
            Host.Execute("key Right 300");
            Assert.True(GameRun.Hero.XPosition > x);
        }
    }
}
