using System.Collections.Generic;

namespace TileGame.Models
{
	/// <summary>
	/// The score table, as the score service stores it and XmlSerializer reads it.
	/// </summary>
	public class GameClass
	{
		private List<ScoreClass> _scores = new List<ScoreClass>();

		public List<ScoreClass> Scores
		{
			get { return _scores; }
			set { _scores = value; }
		}
	}
}
