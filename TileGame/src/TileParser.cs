/*
 * Turns a map cell into game objects: CreateTile picks a tile type from the cell's map code and
 * tile number, and CreateCharacter builds an enemy or chest for certain map codes. Both write to
 * the shared GameController instance (exit ladders, characters, chest count), so it must exist
 * before parsing.
 */
using TileGame.Models;
using TileGame.Views;
using TileGame.Helper;
using TileGame.Controllers;

namespace TileGame
{
    public class TileParser
    {
        public static Tile CreateTile(cell tile)
        {
            // Map code 60 gives a plain walkable tile, whatever the tile number.
            if (tile.mapCode == 60)
            {
                Tile walkable = new Tile();
                walkable.Walkable = true;
                return walkable;
            }

            // Every other positive code except 20 and 5 gives an empty tile, so codes 20 and 5
            // still choose by tile number; for example, code 20 with tile number 5 yields an
            // unreachable ladder.
            if (tile.mapCode > 0 && tile.mapCode != 20 && tile.mapCode !=5)
            {
                return new EmptyTile();
            }
            
            Tile terrain;
            if (tile.tileNumber == 5)
            {
                terrain = new Ladder();
            }
            else if(tile.tileNumber == 1)
            {
                terrain = new SpecialLadder();
                GameController.Instance.ExitLadder.Add((SpecialLadder)terrain);
            }
            else if (tile.tileNumber == 4)
            {
                terrain = new Tile();
                terrain.Destroyable = true;
            }
            else if(tile.tileNumber == 7)
            {
                terrain = new Bar();
            }else if (tile.tileNumber == 0)
            {
                terrain = new EmptyTile();
            }
            else
            {
                terrain = new Tile();
            }
            // Codes zero or below also reach here and get no flag.
            if (tile.mapCode == 20)
            {
                terrain.Unreachable = true;
            }
            else if (tile.mapCode == 5)
            {
                terrain.Fake = true;
            }
            return terrain;
        }

        public static BaseCharacter CreateCharacter(cell tile, int x, int y)
        {
            
            if (tile.mapCode == 61)
            {
                return null;
            }
            else if (tile.mapCode == 1)
            {
                BestPrase bestPrase = new BestPrase(new Enemy() { Height = 24, Width = 15 });
                bestPrase.Height = 24;
                bestPrase.Width = 15;
                bestPrase.Speed = 120;
                bestPrase.Gravity = 20;
                GameController.Instance.Characters.Add(bestPrase);
                // The target is read from Hero now, so Hero must be set before enemy cells are
                // parsed.
                bestPrase.Target = GameController.Instance.Hero;
                return bestPrase;
            }
            else if (tile.mapCode == 2 || tile.mapCode == 21)
            {
                // The chest count rises once per chest cell, for both code 2 and code 21.
                GameController.Instance.Chests += 1;
                return new Chest(new ChestView() { Height = 24, Width = 24 }) { Height = 24, Width = 24 };
            }
            // All other map codes produce no character.
            return null;
        }
    }
}
