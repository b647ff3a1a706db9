namespace TileGame.Models
{
	/// <summary>
	/// One entry of the score table.
	/// </summary>
	public class ScoreClass
	{
		private string _name;
		private int _score;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public int Score
		{
			get { return _score; }
			set { _score = value; }
		}

		/// <summary>
		/// The end screen's list has no item template, so each entry shows as this text.
		/// </summary>
		public override string ToString()
		{
			return _name + " " + _score;
		}
	}
}
