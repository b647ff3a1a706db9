/*
 * A tile that characters can pass through; the constructor only sets Walkable.
 */
namespace TileGame.Models
{
	public class EmptyTile:Tile
	{
		public EmptyTile()
		{
			Walkable = true;
		}
	}
}
