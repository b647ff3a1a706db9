namespace TileGame.Models
{
	/// <summary>
	/// A ladder: characters can stand in it and climb it.
	/// </summary>
	public class Ladder : Tile
	{
		public Ladder()
		{
			Walkable = true;
		}
	}
}
