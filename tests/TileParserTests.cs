/*
 * Checks how TileParser.CreateTile turns a cell's tile number and map code into a Tile subtype
 * with its walkability and marker flags, and that tile number 1 is added to GameController's
 * shared ExitLadder list. Parallel test runs are off for the whole assembly, so the test that
 * clears that singleton list runs alone.
 */
using System;
using TileGame;
using TileGame.Controllers;
using TileGame.Helper;
using TileGame.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The tile rules of TileParser.CreateTile: map codes first, then the tile number.
    /// </summary>
    public class TileParserTests
    {
        /// <summary>
        /// With map code 0 the number picks the kind: 1 special ladder, 5 ladder, 7 bar, 2 and 4
        /// solid; code 60 makes tile 7 a walkable plain Tile.
        /// </summary>
        [Theory]
        [InlineData(7, 60, typeof(Tile), true)]
        [InlineData(0, 1, typeof(EmptyTile), true)]
        [InlineData(0, 0, typeof(EmptyTile), true)]
        [InlineData(1, 0, typeof(SpecialLadder), true)]
        [InlineData(4, 0, typeof(Tile), false)]
        [InlineData(5, 0, typeof(Ladder), true)]
        [InlineData(7, 0, typeof(Bar), true)]
        [InlineData(2, 0, typeof(Tile), false)]
        public void TileNumberAndMapCodePickTheKind(int tileNumber, int mapCode, Type kind, bool walkable)
        {
            Tile tile = TileParser.CreateTile(new cell { tileNumber = tileNumber, mapCode = mapCode });

            Assert.IsType(kind, tile);
            Assert.Equal(walkable, tile.Walkable);
            // Among these rows only tile 4 with code 0 is expected to be destroyable.
            Assert.Equal(tileNumber == 4 && mapCode == 0, tile.Destroyable);
        }

        [Fact]
        public void CodesTwentyAndFiveMarkTheTileChosenByNumber()
        {
            Tile unreachable = TileParser.CreateTile(new cell { tileNumber = 4, mapCode = 20 });
            Tile fake = TileParser.CreateTile(new cell { tileNumber = 4, mapCode = 5 });

            Assert.True(unreachable.Unreachable && unreachable.Destroyable && !unreachable.Fake);
            Assert.True(fake.Fake && fake.Destroyable && !fake.Unreachable);
        }

        [Fact]
        public void ExitLadderIsRegisteredForTheLastChest()
        {
            // Clearing first leaves the singleton list holding only the tile made below.
            GameController.Instance.ExitLadder.Clear();

            Tile exit = TileParser.CreateTile(new cell { tileNumber = 1 });

            Assert.Same(exit, Assert.Single(GameController.Instance.ExitLadder));
        }
    }
}
