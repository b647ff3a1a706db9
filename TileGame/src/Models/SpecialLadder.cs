using System.Windows;
using System.Windows.Shapes;

namespace TileGame.Models
{
	/// <summary>
	/// The exit ladder, hidden until the last chest is taken: until then its picture is hidden and it is open
	/// space. GameController.ShowSpecialLadder then shows the picture and puts a Ladder in its place.
	/// </summary>
	public class SpecialLadder : Tile
	{
		public SpecialLadder()
		{
			Walkable = true;
		}

		public override Rectangle View
		{
			get { return _view; }
			set
			{
				_view = value;
				_view.Visibility = Visibility.Collapsed;
			}
		}
	}
}
