/*
 * Each tick, Move reads the keys and sends every step through MoveChar. MoveChar clamps the step,
 * tests the target tiles, updates the hang, climb and fall state, re-registers the hero's tiles
 * and moves the view. Falling is kept in InJump: Fall sets it, and DoJump pushes the hero down
 * every tick until MoveChar lands him through PositionOnTop or the bottom row. DoCollisions runs
 * separately and collects any chest whose rectangle overlaps the hero's. Digging asks
 * GameController to run an effect on the tile beside the one under the hero.
 */
namespace TileGame.Models
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Input;
	using TileGame.Controllers;
	using TileGame.Views;

	/// <summary>
	/// Hero movement driven by the keyboard: walking, ladder climbing, hanging from bars,
	/// digging, falling and chest pickup.
	/// </summary>
	public class HeroClass :  BaseCharacter  
	{

		public HeroClass(ICharacter hero): base( hero)
		{
			// Starting in the falling state lets the first ticks drop the hero onto whatever is
			// below his start position.
			InJump = true;
		}
		public override void DoCollisions()
		{
			GameController g = GameController.Instance;
			System.Windows.Rect myrect = View.GetRectangle();
			foreach (Tile t in Tiles)
			{
				// Walking the list backwards keeps the unvisited indices valid if an entry is
				// removed during the loop.
				for (int i = t.Characters.Count-1; i >=0 ;i--)
				{
					Chest c = t.Characters[i] as Chest;
					if (c != null)
					{
						System.Windows.Rect r = c.View.GetRectangle();
						r.Intersect(myrect);
						// Intersect leaves r as Rect.Empty when the rectangles do not overlap, so
						// any other result counts as a pickup.
						if (r != System.Windows.Rect.Empty)
						{
							g.CollectChest(c);
						}
					}
				}
			}
		}

		public override void Move(int milliseconds)
		{
			DetectKeys(milliseconds);
		}

		/// <summary>
		/// Set when the hero lets go of a bar with Down; CheckBar clears it once he is no longer in
		/// a bar tile.
		/// </summary>
		bool _ignoredBar;

		bool _hanging;
		bool _inClimb;

		/// <summary>
		/// A level start puts the hero on his start tile, so no climb or hang from the last life or level
		/// still refuses a dig there.
		/// </summary>
		internal void ClearClimbAndHang()
		{
			_inClimb = false;
			_hanging = false;
		}

		/// <summary>
		/// Decides which facing is restored after leaving a ladder, and which column Fall probes.
		/// </summary>
		bool _lastFacingLeft;

		protected virtual void DetectKeys(int millisecs)
		{
			// Pixels to move this tick: Speed 100 over 40 ms gives 4.0.
			double offset = (millisecs / 1000.0) * this.Speed;
			KeyHelper kh = KeyHelper.Instance;
			bool hasmoved = false;
			if (kh.IsKeyPressed(Key.X))
			{
				if (!this._hanging && !this._inClimb)
				{
					// The press is consumed only when a dig is attempted; while hanging or
					// climbing the key stays unconsumed.
					kh.ClearKeyPress(Key.X);
					DoLeftDig();
				}
			}
			if (kh.IsKeyPressed(Key.C))
			{
				if (!this._hanging && !this._inClimb)
				{
					kh.ClearKeyPress(Key.C);
					DoRightDig();
				}
			}
			if (kh.IsKeyPressed(Key.Left))
			{
				hasmoved = true;
				_lastFacingLeft = true;
				// While climbing or falling, a sideways key still calls MoveChar but does not turn
				// or animate the view.
				if (!_inClimb && !InJump)
				{
					_view.TurnLeft();
					if (!_hanging)
					{
						_view.Walk();
					}
					else
					{
						_view.DoHang();
					}
				}
				this.MoveChar(-1, 0, offset, false);
			}
			if (kh.IsKeyPressed(Key.Right))
			{
				hasmoved = true;
				_lastFacingLeft = false;
				if (!_inClimb && !InJump)
				{
					_view.TurnRight();
					if (!_hanging)
					{
						_view.Walk();
					}
					else
					{
						_view.DoHang();
					}
				}
				this.MoveChar(1, 0, offset, false);
			}
			if (kh.IsKeyPressed(Key.Up))
			{
				if (!this.InJump)
				{
					if (this.CheckUpLadder())
					{
						// Climbing up releases any bar hang.
						this._hanging = false;
						hasmoved = true;

						_view.TurnBack();
						_view.Climb();
						this.MoveChar(0, -1, offset, false);
					}
				}
			}
			if (kh.IsKeyPressed(Key.Down))
			{
				if (!this.InJump)
				{
					if (this.CheckDownLadder())
					{
						hasmoved = true;
						_view.TurnBack();
						_view.Climb();
						this.MoveChar(0, 1, offset, false);
					}
					else
					{
						// Down with no ladder below lets go of a bar; _ignoredBar keeps the
						// hero from grabbing that same tile again at once.
						if (this._hanging)
						{
							kh.ClearKeyPress(Key.Down);
							this._ignoredBar = true;
							_view.StopHang();
							Fall();
						}
					}
				}
			}
			// Falling replaces the walk animation, and DoJump moves the hero down on every tick of
			// the fall.
			if (this.InJump)
			{
				_view.Stop();
				DoJump(millisecs);
			}
			// hasmoved is set whenever a move was attempted, even if MoveChar blocked it; with no
			// move at all, every animation stops.
			if (!hasmoved)
			{
				_view.Stop();
				_view.ClimbStop();
				_view.StopHang();
			}
		}

		private void DoRightDig()
		{
			// Probes the tile one pixel below the hero's centre; the bounds check keeps the
			// right-hand neighbour inside the grid.
			Tile tile = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, this.YPosition + this.Height + 1);
			if (tile.XPosition < TileHelper.Instance.NumTilesX - 1)
			{
				Tile tile2 = TileHelper.Instance.GetTileWithPos(tile.XPosition + 1, tile.YPosition);
				Tile above = TileHelper.Instance.GetTileWithPos(tile.XPosition + 1, tile.YPosition - 1);

				// Digs only if the neighbour is solid and destroyable, the space above it is open
				// and not a ladder, and the hero stands on something solid, a ladder or a full
				// tile.
				if (tile2.Walkable == false && tile2.Destroyable && (above is Ladder == false) && above.Walkable && (!tile.Walkable || tile is Ladder || tile.Full ))
				{
					// Any other character standing above the target cancels the dig.
					foreach (object item in above.Characters)
					{
						if (item != this)
						{
							return;
						}
					}
					GameController.Instance.DoEffect(tile2);
					// Snaps the hero to the left edge of the column he stands in.
					this.XPosition = tile.XPosition * TileHelper.Instance.TileWidth;
				}

			}
		}

		private void DoLeftDig()
		{
			Tile tile = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, this.YPosition + this.Height + 1);
			// Mirror of DoRightDig; column 0 has no left neighbour.
			if (tile.XPosition > 0)
			{
				Tile tile2 = TileHelper.Instance.GetTileWithPos(tile.XPosition - 1, tile.YPosition);
				Tile above = TileHelper.Instance.GetTileWithPos(tile.XPosition - 1, tile.YPosition - 1);
				if (tile2.Walkable == false && tile2.Destroyable && (above is Ladder == false) && above.Walkable && (!tile.Walkable || tile is Ladder || tile.Full))
				{
					foreach (Object item in above.Characters)
					{
						if (item != this)
						{
							return;
						}
					}
					GameController.Instance.DoEffect(tile2);
					this.XPosition = tile.XPosition * TileHelper.Instance.TileWidth;
				}
			}
		}


		private bool CheckDownLadder()
		{
			// Probes the hero's top and one pixel below his feet, both at his centre column.
			Tile ladderup = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, this.YPosition);
			Tile ladderdown = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, this.YPosition + this.Height+1);

			if ((ladderdown is Ladder) || ladderdown.Walkable)
			{
				if ((ladderup is Ladder) || (ladderdown is Ladder))
				{
					// Snaps to the column under the centre: X 50, Width 20 and TileWidth 32 give
					// (50 + 10) / 32 = 1, so X becomes 32.
					int x = (this.XPosition + this.Width / 2) / TileHelper.Instance.TileWidth;
					this.XPosition = x * TileHelper.Instance.TileWidth;
					return true;
				}
			}
			if (this._lastFacingLeft)
			{
				_view.TurnLeft();
			}
			else
			{
				_view.TurnRight();
			}
			// With no ladder to descend, the climb ends and Fall checks for ground.
			this._inClimb = false;
			Fall();
			return false;
		}

		private void DoJump(int millisecs)
		{
			double offset = (millisecs / 1000.0) * this._speed;
			// Caps one tick's fall at TileHeight - 2; with TileHeight 32 that is at most 30
			// pixels, so a long tick cannot carry the hero past a whole row.
			if (offset > TileHelper.Instance.TileHeight- 2)
			{
				offset = TileHelper.Instance.TileHeight-2;
			}
			this.MoveChar(0, 1, offset, true);
		}
		private bool CheckUpLadder()
		{
			
			Tile ladderup = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, this.YPosition);
			// Unlike CheckDownLadder, the lower probe is one pixel above the feet, and a failure
			// does not call Fall.
			Tile ladderdown = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, this.YPosition + this.Height-1);

			if ((ladderup is Ladder) || ladderup.Walkable)
			{
				if ((ladderup is Ladder) || (ladderdown is Ladder))
				{
					int x = (this.XPosition + this.Width / 2) / TileHelper.Instance.TileWidth;
					this.XPosition = x * TileHelper.Instance.TileWidth;
					return true;
				}
			}
			if (this._lastFacingLeft)
			{
				_view.TurnLeft();
			}
			else
			{
				_view.TurnRight();
			}
			this._inClimb = false;
			return false;
		}
		public virtual void Fall()
		{
			Tile feet;
			Tile body;
			if (this._lastFacingLeft)
			{
				// Probes one column, 20 pixels in when facing left and 4 when facing right, at the
				// feet and at the top of the body.
				feet = TileHelper.Instance.GetTile(this.XPosition + 20,this.YPosition + this.Height);
				body = TileHelper.Instance.GetTile(this.XPosition + 20, this.YPosition);
			}
			else
			{
				feet = TileHelper.Instance.GetTile(this.XPosition +4, this.YPosition + this.Height);
				body = TileHelper.Instance.GetTile(this.XPosition +4, this.YPosition);
			}
			_inClimb = false;
			// Starts a fall from firm walking on an open, non-ladder, non-full tile with no ladder
			// at the body; a Fake tile under the feet starts one in any state.
			if (((InJump == false && feet.Walkable && (!(feet is Ladder)) && (!(feet.Full)) && (!(body is Ladder)))) || feet.Fake)
			{
				if (body is Bar && _ignoredBar == false)
				{
					// Within 5 pixels of a bar's top, the hero hangs there instead of
					// falling.
					if (YPosition - body.YPosition * TileHelper.Instance.TileHeight < 5)
					{
						// Example: Y 100 with a bar in row 3 and TileHeight 32 gives 100 - 96 = 4,
						// so the method returns and InJump stays false.
						return;
					}
				}
				InJump = true;
				_view.Jump();
			}
		}
		/// <summary>
		/// Applies one step in direction (xDir, yDir). jump marks a step of a fall, which ends by
		/// landing rather than by climbing.
		/// </summary>
		private void MoveChar(int xDir, int yDir, double offset, bool jump)
		{
			double x = offset * xDir;
			double y = offset * yDir;
			int newposx = this.XPosition + (int)x;
			// Keeps X in [1, (NumTilesX - 1) * TileWidth]; with 20 columns of 32 pixels the
			// maximum is 608.
			if (newposx < 1)
			{
				newposx = 1;
			}
			if (newposx > (TileHelper.Instance.NumTilesX- 1)* TileHelper.Instance.TileWidth)
			{
				newposx = (TileHelper.Instance.NumTilesX - 1) * TileHelper.Instance.TileWidth;
			}
			int newposy = this.YPosition + (int)y;
			if (newposy < 10)
			{
				// Rising above y 10 ends the level; the rest of the move still runs afterwards.
				GameController.Instance.EndLevel();
			}
			if (newposy >= (TileHelper.Instance.NumTilesY-1)* TileHelper.Instance.TileHeight)
			{
				// Reaching the bottom row ends a fall: with 15 rows of 32 pixels, Y is held at
				// 447.
				newposy = (TileHelper.Instance.NumTilesY-1)*TileHelper.Instance.TileHeight-1;
				InJump = false;
				_view.StopJump();
			}

			List <Tile> newtiles= TileHelper.Instance.GetTiles(this, newposx, newposy);
			bool canwalk = true;
			bool isfake = false;
			foreach (Tile tile in newtiles)
			{


				// A solid or full tile blocks the move unless it is Fake. A Fake tile the hero is
				// not already in sets isfake, which blocks sideways entry.
				if ((tile.Walkable == false || tile.Full) && tile.Fake == false)
				{
					canwalk = false;
					break;
				}
				if (tile.Fake)
				{
					isfake = true;
					foreach (object item in tile.Characters)
					{
						if (item == this)
						{
							isfake = false;
						}
					}
				}
			}

			// Hang state is worked out again on every move, so stepping off a bar ends the hang.
			bool onBar = CheckBar(newposy);
			if (onBar)
			{

				_hanging = true;
				_view.Hang();
			}
			else
			{
				_view.StopHang();
				_hanging = false;

			}

			// A sideways step is committed only when the hero is not falling, and Fall then checks
			// for ground under the new spot.
			if (xDir !=0 && canwalk && InJump == false)
			{
				if (!isfake)
				{
					XPosition = newposx;
					Fall();
				}
			}


			if (y != 0 && jump == false && canwalk)
			{
				_inClimb = true;
				if (y < 0)
				{
					if (canwalk)
					{
						Tile feet = TileHelper.Instance.GetTile(this.XPosition + Width / 2, newposy + Height);
						Ladder l = feet as Ladder;
						if (l == null)
						{
							// Climbing up past the ladder top puts the feet one pixel above the
							// bottom of their tile: row 3, TileHeight 32 and Height 30 give 4 * 32
							// - 30 - 1 = 97.
							if (y < -1)
							{
								newposy = (feet.YPosition + 1) * TileHelper.Instance.TileHeight - Height - 1;
								_inClimb = false;
							}
						}

					}
					else
					{
						Tile tile = TileHelper.Instance.GetTile(this.XPosition + Width / 2, this.YPosition);
						newposy = tile.YPosition * TileHelper.Instance.TileHeight;

					}

				}
				else
				{

					Tile feet = TileHelper.Instance.GetTile(this.XPosition + Width/2, newposy + Height);
					Ladder l = feet as Ladder;
					if (l == null)
					{
						if (!feet.Walkable)
						{
							// Climbing down onto solid ground rounds Y up to a row boundary: 70 /
							// 32 = 2.19, rounded up to 3, gives 96.
							double tile = (double)this.YPosition / TileHelper.Instance.TileHeight;
							int r = (int)System.Math.Ceiling(tile);
							newposy = r * TileHelper.Instance.TileHeight;
							_inClimb = false;
						}
					}

				}
				// A climbing step cancels any fall.
				InJump = false;
				this.YPosition = newposy;
			}

			if (jump)
			{
				if (canwalk)
				{
					Tile lower = TileHelper.Instance.GetTile(this.XPosition + Width / 2, newposy + Height);
					
					// A fall ends on ladders and bars, which otherwise count as walkable.
					if (lower is Ladder || onBar)
					{
						newtiles = PositionOnTop(newtiles);
					}
					else
					{
						YPosition = newposy;
					}
				}
				else
				{
					// A blocked fall lands the hero on top of the obstacle.
					newtiles = PositionOnTop(newtiles);
					_view.StopJump();
				}
			}
			// Tile membership is refreshed from the final position before the view is moved.
			this.ExchangeTiles(TileHelper.Instance.GetTiles(this, this.XPosition, this.YPosition));
			_view.SetX(this.XPosition);
			_view.SetY(this.YPosition);
		}

		private bool CheckBar(int newposy)
		{

			// Probes the tile at the hero's top centre for the new Y, but the 5-pixel test uses
			// the current YPosition.
			Tile tl = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, newposy);
			if (tl is Bar)
			{
				if (_ignoredBar == false)
				{
					if (YPosition - tl.YPosition * TileHelper.Instance.TileHeight < 5)
					{
						_hanging = true;
						_view.Hang();
						return true;
					}
				}

			}
			else
			{
				// Leaving the bar tile re-arms bar grabbing that Down disabled.
				_ignoredBar = false;
				_hanging = false;
			}
			return false;
		}

		private List<Tile> PositionOnTop(List<Tile> newtiles)
		{
			InJump = false;
			_view.StopJump();
			// Rounds Y up to the next row boundary (70 becomes 96 with TileHeight 32), ends the
			// fall and returns the tiles at the snapped spot.
			double k = (double)this.YPosition / TileHelper.Instance.TileHeight;
			int t = (int)System.Math.Ceiling(k);
			this.YPosition = t * TileHelper.Instance.TileHeight;
			newtiles = TileHelper.Instance.GetTiles(this, this.XPosition, this.YPosition);
			return newtiles;
		}

	}
}
