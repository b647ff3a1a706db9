using System;
using System.Linq;
using System.Windows;
using System.Windows.Hosting;
using System.Windows.Input;
using TileGame;
using TileGame.Controllers;
using TileGame.Models;
using TileGame.Views;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of play on the shipped level 1: the hero starts at (72,264) on the floor, ladders stand in columns 6
    /// and 9, a bar spans x 264-359 at y 168, the fake brick is at (432,192), chests at (24,264) and (48,168), bricks
    /// at (48,288) and (96,288), the hidden exit ladder above column 9, and the guard starts at (576,264).
    /// </summary>
    public class PlayTests
    {
        private static BaseCharacter Guard
        {
            get { return GameController.Instance.Characters.Single(); }
        }

        [Fact]
        public void HeroWalksClimbsTravelsTheBarAndFallsThroughTheFakeBrick()
        {
            GameRun.Start();
            HeroClass hero = GameRun.Hero;
            Runner view = (Runner)hero.View;

            GameRun.Hold(Key.Right, 24);
            Assert.Equal(264, hero.YPosition);
            Assert.InRange(hero.XPosition, 137, 160);

            GameRun.Hold(Key.Up, 60);
            Assert.Equal(144, hero.XPosition);
            Assert.Equal(168, hero.YPosition);

            GameRun.Hold(Key.Right, 45);
            Assert.Equal(168, hero.YPosition);
            Assert.InRange(hero.XPosition, 264, 300);
            Assert.Equal(Visibility.Visible, view.cnvHang.Visibility);

            GameRun.Hold(Key.Right, 60, () => hero.InJump);
            GameRun.Settle(40);
            Assert.Equal(432, hero.XPosition);
            Assert.Equal(264, hero.YPosition);
        }

        /// <summary>
        /// A climbing step that passes the ladder's top puts the hero on the row above it, one pixel above its bottom edge.
        /// </summary>
        [Fact]
        public void AClimbPastTheLadderTopEndsOnTheRowAbove()
        {
            GameRun.Start();
            GameRun.Hold(Key.Right, 24);
            GameRun.Hold(Key.Up, 40, milliseconds: 35);
            Assert.Equal(167, GameRun.Hero.YPosition);
        }

        [Fact]
        public void DownLetsGoOfTheBarAndTheHeroFallsToTheFloor()
        {
            GameRun.Start();
            HeroClass hero = GameRun.Hero;
            GameRun.Hold(Key.Right, 24);
            GameRun.Hold(Key.Up, 60);
            GameRun.Hold(Key.Right, 45);

            GameRun.Hold(Key.Down, 5);
            GameRun.Settle(30);

            Assert.Equal(264, hero.YPosition);
            Assert.InRange(hero.XPosition, 264, 300);
            Assert.Equal(Visibility.Collapsed, ((Runner)hero.View).cnvHang.Visibility);
        }

        /// <summary>
        /// Moves the guard as the game loop does, 17 ms a step, for at most 1000 steps until the condition holds.
        /// </summary>
        private static void StepGuard(Func<bool> until)
        {
            for (int i = 0; i < 1000 && !until(); i++)
            {
                Guard.Move(17);
                Guard.DoCollisions();
            }
        }

        /// <summary>
        /// Collects the chest on the floor, then climbs ladder A and collects the one on the platform.
        /// </summary>
        private static void CollectBothChests()
        {
            GameRun.Hold(Key.Left, 20);
            GameRun.Hold(Key.Right, 40);
            GameRun.Hold(Key.Up, 60);
            GameRun.Hold(Key.Left, 35);
        }

        [Fact]
        public void ChestsCountAndTheLastOneShowsTheExitLadder()
        {
            Page page = GameRun.Start();
            Tile exit = TileHelper.Instance.GetTileWithPos(9, 2);
            Assert.IsType<SpecialLadder>(exit);
            Assert.Equal(Visibility.Collapsed, exit.View.Visibility);

            GameRun.Hold(Key.Left, 20);
            Assert.Equal("1 of 2", page.txtChests.Text);
            Assert.Equal("2", page.txtScore.Text);
            Assert.Single(page.LayoutRoot.Children.OfType<ChestView>());

            GameRun.Hold(Key.Right, 40);
            GameRun.Hold(Key.Up, 60);
            GameRun.Hold(Key.Left, 35);
            Assert.Equal("2 of 2", page.txtChests.Text);
            Tile ladder = TileHelper.Instance.GetTileWithPos(9, 2);
            Assert.IsType<Ladder>(ladder);
            Assert.Same(exit.View, ladder.View);
            Assert.Equal(Visibility.Visible, ladder.View.Visibility);
        }

        /// <summary>
        /// A guard carries one chest at a time: standing on both chests, it takes one and leaves the other on the map.
        /// </summary>
        [Fact]
        public void AGuardTakesOneChestAtATime()
        {
            Page page = GameRun.Start();
            Tile[] chestTiles = { TileHelper.Instance.GetTileWithPos(1, 11), TileHelper.Instance.GetTileWithPos(2, 7) };
            foreach (Chest chest in chestTiles.SelectMany(t => t.Characters.OfType<Chest>()).ToList())
            {
                GameController.Instance.RemoveChest(chest);
                GameController.Instance.PositionChest(chest, 24, 11);
            }

            for (int i = 0; i < 3000; i++)
            {
                Guard.DoCollisions();
            }
            Assert.Single(page.LayoutRoot.Children.OfType<ChestView>());
        }

        /// <summary>
        /// The guard follows the hero up the exit ladder past its last side exit (row 3); the hero steps off onto the
        /// ledge there, and the guard turns at the top and comes back down for him.
        /// </summary>
        [Fact]
        public void AGuardPastTheExitLaddersLastExitComesBackDown()
        {
            GameRun.Start();
            CollectBothChests();
            GameRun.Hold(Key.Right, 60, () => GameRun.Hero.XPosition >= 216);
            GameRun.Hold(Key.Up, 200, () => GameRun.Hero.YPosition <= 30);
            StepGuard(() => Guard.XPosition == 216 && Guard.YPosition <= 72);
            GameRun.Hold(Key.Right, 10);
            GameRun.Settle(30);
            Assert.Equal(72, GameRun.Hero.YPosition);

            StepGuard(() => GameRun.Hero.Dying);
            Assert.True(GameRun.Hero.Dying);
        }

        /// <summary>
        /// Climbing the exit ladder to the top ends the level: level 2 loads with one life more, and its chests
        /// alone count (level 1's exit ladder is not shown by level 2's last chest).
        /// </summary>
        [Fact]
        public void ClimbingToTheTopLoadsLevelTwoWithOneLifeMore()
        {
            Page page = GameRun.Start();
            CollectBothChests();
            GameRun.Hold(Key.Right, 60, () => GameRun.Hero.XPosition >= 216);
            GameRun.Hold(Key.Up, 200, () => GameRun.Hero.YPosition < 10);

            Host.Execute("wait 100");

            Assert.Equal("2", page.txtlevel.Text);
            Assert.Equal("4", page.txtLifes.Text);
            Assert.Equal("0 of 3", page.txtChests.Text);
            Assert.Equal(312, GameRun.Hero.XPosition);
            Assert.All(GameController.Instance.ExitLadder, sp => Assert.Equal(22, sp.XPosition));

            // The climb that ended level 1 does not carry over: the first key of level 2 digs.
            Host.Execute("key C 50");
            Assert.Single(page.effectsLayer.Children.OfType<TileEffect>());
        }

        /// <summary>
        /// Reaching the top of the last level (EndLevel, as the hero's climb calls it) ends the game.
        /// </summary>
        [Fact]
        public void FinishingTheLastLevelShowsTheEndScreen()
        {
            Page page = GameRun.Start();
            Host.Execute("key Right 50");
            GameController.Instance.EndLevel();
            Host.Execute("wait 100");
            Assert.Equal("2", page.txtlevel.Text);

            GameController.Instance.EndLevel();
            Host.Execute("wait 100");
            Assert.Single(page.grdMain.Children.OfType<EndScreen>());
        }

        [Fact]
        public void DigOpensTheBrickAndTheClosingHoleKillsTheHeroInside()
        {
            Page page = GameRun.Start();
            Host.Execute("key C 50");
            Host.Execute("key X 50");
            Tile brick = TileHelper.Instance.GetTileWithPos(2, 12);
            Assert.True(brick.Walkable);
            Assert.Equal(Visibility.Collapsed, brick.View.Visibility);
            Assert.Equal(2, page.effectsLayer.Children.OfType<TileEffect>().Count());

            Host.Execute("key Left 400");
            Host.Execute("wait 300");
            Assert.Equal(288, GameRun.Hero.YPosition);
            Host.Execute("wait 4200");
            Assert.Equal("3", page.txtLifes.Text);

            Host.Execute("wait 2000");
            Assert.Equal("2", page.txtLifes.Text);
            Assert.Equal(72, GameRun.Hero.XPosition);
            Assert.Equal(264, GameRun.Hero.YPosition);
        }

        [Fact]
        public void GuardInAClosingHoleRespawnsAtTheTop()
        {
            Page page = GameRun.Start();
            Host.Execute("key Right 10");
            Host.Execute("wait 1000");
            Host.Execute("key C 50");

            Host.Execute("wait 5400");
            Assert.Equal(96, Guard.XPosition);
            Assert.Equal(288, Guard.YPosition);

            Host.Execute("wait 1100");
            Assert.Equal(25 * 24, Guard.XPosition);
            Assert.True(Guard.YPosition < 264);
            Assert.Equal("3", page.txtLifes.Text);
        }

        [Fact]
        public void GuardClimbsOutOfAHoleAfterThreeSecondsAndCatchesTheHero()
        {
            Page page = GameRun.Start();
            Host.Execute("key Right 10");
            Host.Execute("wait 3000");
            Host.Execute("key C 50");

            Host.Execute("wait 3500");
            Assert.Equal(288, Guard.YPosition);
            Assert.Equal("3", page.txtLifes.Text);

            Host.Execute("wait 2200");
            Assert.Equal("2", page.txtLifes.Text);
            Assert.Equal(72, GameRun.Hero.XPosition);
            Assert.Equal(576, Guard.XPosition);
        }

        [Fact]
        public void GivingUpCostsALifeAndRestartsTheLevel()
        {
            Page page = GameRun.Start();
            Host.Execute("key X 50");
            Host.Execute("key Right 300");
            Assert.NotEqual(72, GameRun.Hero.XPosition);

            Host.Execute("click btnNullTimer");
            Host.Execute("wait 100");

            Assert.Equal("2", page.txtLifes.Text);
            Assert.Equal("1", page.txtlevel.Text);
            Assert.Equal(72, GameRun.Hero.XPosition);
            Assert.Empty(page.effectsLayer.Children);

            // Giving up before the first key leaves that key one game loop to start, so a death in play (as a closing
            // hole marks it) takes the last life and ends the game.
            Host.Execute("click btnNullTimer");
            Host.Execute("wait 100");
            Host.Execute("key Right 50");
            GameRun.Hero.Dying = true;
            Host.Execute("wait 100");
            Assert.Single(page.grdMain.Children.OfType<EndScreen>());
        }
    }
}
