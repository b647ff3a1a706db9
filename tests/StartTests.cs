/*
 * Starts a game through GameRun.Start and checks the page for level one: its level, lives and
 * chest text, and the runner, enemy and chest views on LayoutRoot.
 */
using System.Linq;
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
    }
}
