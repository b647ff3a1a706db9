/*
 * Runs a tile effect through timed phases by adding each tick's milliseconds to a counter. At 100
 * ms the effect goes to broken, at 6000 ms to restored, and from 6050 ms the model is marked
 * Finished and GameController finishes the effect for the tile.
 */
namespace TileGame.Models
{
	using TileGame.Controllers;

	public class EffectModel
	{

		private static readonly int _breakUntil = 100;
		private static readonly int _stayBroken = 6000;
		private static readonly int _restoreUntil = 6050;
		private bool _finished;

		public bool Finished
		{
			get { return _finished; }
			set { _finished = value; }
		}

		int _effectCounter;
		TileEffect _effect;
		Tile _tile;

		public EffectModel(TileEffect eff, Tile tile)
		{
			_effect = eff;
			_tile = tile;
		}


		bool broken;
		bool restored;

		public void DoMove(int millisecs)
		{
			// The else-if chain checks the latest phase first, so a single 7000 ms tick goes
			// straight to Restore and skips both visual changes.
			_effectCounter += millisecs;
			if (_effectCounter >= _restoreUntil)
			{
				Restore();
			}
			else if (_effectCounter >= _stayBroken && !restored)
			{
				restored = true;
				_effect.GoToRestored();
			}
			else if (_effectCounter >= _breakUntil && !broken)
			{
				broken = true;
				_effect.GoToBroken();
			}
		}


		private void Restore()
		{
			this.Finished = true;
			GameController.Instance.FinishEffect(_effect,_tile);
		}



	}
}
