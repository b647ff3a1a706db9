/*
 * A BaseCharacter that chases a HeroClass target across the tile grid of TileHelper.Instance. Each
 * Move call either waits in a grave tile until _graveTime has passed and climbs out, or lets
 * DetectDirection and CalcNextIntersection pick a waypoint (_nextIntersection) and a direction
 * (_currentDirection), then steps through MoveChar. MoveChar tests the tiles at the new position,
 * keeps the character on the grid, and decides between walking, climbing, hanging on bars,
 * falling, landing and dropping into a grave. Reaching the waypoint, a blocked step or a grid edge
 * clears or replaces the waypoint, so planning runs again. DoCollisions, called separately, kills
 * the target on overlap and randomly picks up or drops chests through GameController.Instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using TileGame.Controllers;

using TileGame.Views;

namespace TileGame.Models
{
    public class BestPrase : BaseCharacter
    {
        /// <summary>
        /// In milliseconds, because Move adds its milliseconds argument to _graveWait and compares
        /// the sum with this.
        /// </summary>
        const int _graveTime = 3000;

        /// <summary>
        /// One generator for all rolls, so rolls made within one clock tick still differ.
        /// </summary>
        private static Random _random = new Random();

        /// <summary>
        /// The chest being carried, or null. Set when one is picked up in DoCollisions; cleared
        /// when it is dropped there or in FallInGrave.
        /// </summary>
        private Chest _chest;
        private bool _stoppedFast;
        /// <summary>
        /// Set by the planning methods, and to down by MoveChar at the top edge; Move reads it
        /// every frame to choose the step.
        /// </summary>
        private Directions _currentDirection;
        /// <summary>
        /// Waypoint in tile coordinates; multiply its XPosition by TileWidth and its YPosition by
        /// TileHeight to get pixels. Null makes the next DetectDirection plan again.
        /// </summary>
        private Tile _nextIntersection;
        private HeroClass _target;
        /// <summary>
        /// Tile the character is trapped in, or null. It is marked Full while occupied, which makes
        /// MoveChar treat it as blocked and Fall refuse it.
        /// </summary>
        private Tile _grave;
        /// <summary>
        /// Milliseconds spent in the current grave; reset to zero on leaving it and in
        /// ReInitialize.
        /// </summary>
        private int _graveWait;
        private bool _smallFollow;
        /// <summary>
        /// Set when letting go of a bar, so CheckBar and Fall do not grab it again. CheckBar clears
        /// it once the centre tile is no longer a Bar.
        /// </summary>
        private bool _ignoredBar;
        private bool _hanging;
        /// <summary>
        /// True while MoveChar moves the character vertically on a ladder. While set, other
        /// BestPrase characters do not block its steps.
        /// </summary>
        private bool _inClimb;

        /// <summary>
        /// Last horizontal direction. ReverseXDir, the probe column in Fall and the blocking test
        /// against other BestPrase characters all read it.
        /// </summary>
        private bool _lastFacingLeft;
        public Tile NextIntersection { get { return _nextIntersection; } set { _nextIntersection = value; } }
        public HeroClass Target { get { return _target; } set { _target = value; } }

        /// <summary>
        /// Starting with InJump set makes the first Move calls fall through DoJump until the
        /// character lands, and DetectDirection plans nothing before that.
        /// </summary>
        public BestPrase(ICharacter prase)
            : base(prase)
        {
            InJump = true;
        }

        /// <summary>
        /// The target dies only when the two rectangles overlap by more than 6 pixels in height. A
        /// 6 pixel overlap, or touching edges, does nothing.
        /// </summary>
        public override void DoCollisions()
        {
            Rect myRect = View.GetRectangle();
            Rect newRect = _target.View.GetRectangle();
            myRect.Intersect(newRect);
            if (myRect != Rect.Empty)
                if (myRect.Height > 6)
                {
                    _target.Dying = true;
                }

            // A chest is only dropped while standing on a floor: not falling, climbing, hanging or
            // trapped. It is placed at the tile coordinates of the first tile the character
            // occupies.
            if (_chest != null && !InJump && !_inClimb && !_hanging && _grave == null)
            {
                // Next(100) gives 0 to 99, so each frame has a 1 in 100 chance of dropping.
                int i = _random.Next(100);

                if (i == 4)
                {
                    GameController.Instance.PositionChest(_chest, Tiles[0].XPosition, Tiles[0].YPosition);
                    _chest = null;

                }
            }

             
            // Scans the characters on the last occupied tile from the end, so an entry removed
            // from this list during the loop does not shift the ones still to visit.
            for (int i = Tiles[Tiles.Count - 1].Characters.Count - 1; i >= 0; i--)
            {
                Chest c = Tiles[Tiles.Count - 1].Characters[i] as Chest;

                // Once a chest is taken, _chest is no longer null and every later chest in the
                // scan is skipped.
                if (c != null && _chest == null)
                {
                    int i2 = _random.Next(100);

                    // A guard carries one chest at a time. Picking up also has a 1 in 100 chance per
                    // frame for each chest found, so a guard can pass over treasure without taking it.
                    if (i2 == 4)
                    {
                        _chest = c;
                        GameController.Instance.RemoveChest(c);
                    }
                }
            }
         }

        /// <summary>
        /// Puts the character back into the falling state and frees any grave tile so it stops
        /// counting as Full. It does not change the position or the carried chest.
        /// </summary>
        public void ReInitialize()
        {
            InJump = true;
            Dying = false;
            _graveWait = 0;
            if (_grave != null)
            {
                _grave.Full = false;
            }
            _grave = null;
            _nextIntersection = null;
        }

        /// <summary>
        /// While in a grave, all movement stops until more than _graveTime milliseconds have built
        /// up. For example, 100 frames of 31 ms give 3100, which ends the wait on the last frame.
        /// </summary>
        public override void Move(int milliseconds)
        {
            if (_grave != null)
            {
                _graveWait += milliseconds;

                if (_graveWait > _graveTime)
                {
                    // Lifts the character onto the row above the grave. If TileHeight were 20, a
                    // grave on row 10 would give YPosition 180.
                    YPosition = (_grave.YPosition - 1) * TileHelper.Instance.TileHeight;
                    _graveWait = 0;
                    _view.StopJump();
                    _nextIntersection = null;
                    // Plans from the new row before any sideways step, so _currentDirection here
                    // is the direction just chosen.
                    CalcNextIntersection();
                    this.ExchangeTiles(TileHelper.Instance.GetTiles(this, XPosition, YPosition));
                    _grave.Full = false;

                    // Steps one column off the grave toward the planned direction, but only if the
                    // tile diagonally above the grave on that side is walkable. Otherwise it stays
                    // right above the grave.
                    if (_currentDirection == Directions.left)
                    {
                        Tile t = TileHelper.Instance.GetTileWithPos(_grave.XPosition - 1, _grave.YPosition - 1);

                        if (t.Walkable)
                            XPosition = t.XPosition * TileHelper.Instance.TileWidth;
                    }
                    else
                    {
                        Tile t = TileHelper.Instance.GetTileWithPos(_grave.XPosition + 1, _grave.YPosition - 1);

                        if (t.Walkable)
                            XPosition = t.XPosition * TileHelper.Instance.TileWidth;
                    }
                    
                    _grave = null;


                    // Needed again because XPosition may have changed after the first
                    // ExchangeTiles.
                    this.ExchangeTiles(TileHelper.Instance.GetTiles(this, XPosition, YPosition));

                }

                return;
            }

            this.DetectDirection(milliseconds);

            // Pixels to move this frame. For example, 40 ms at Speed 100 gives 4 pixels.
            double offset = (milliseconds / 1000.0) * Speed;
            bool walking = false;

            if (_currentDirection == Directions.left)
            {
                walking = true;
                _lastFacingLeft = true;

                // Horizontal steps only happen on solid footing; while falling only DoJump moves
                // the character.
                if (!InJump)
                {
                    _view.TurnLeft();
                    if (!_hanging)
                        _view.Walk();
                    else
                        _view.DoHang();

                    this.MoveChar(-1, 0, offset, false);

                }

               
            }

            if (_currentDirection == Directions.right)
            {
                walking = true;
                _lastFacingLeft = false;

                if (!InJump)
                {
                    _view.TurnRight();
                    if (!_hanging)
                        _view.Walk();
                    else
                        _view.DoHang();

                    this.MoveChar(1, 0, offset, false);
                }
            }


            if (_currentDirection == Directions.up && !InJump)
            {
                _stoppedFast = false;
                walking = true;

                _view.TurnBack();
                _view.Climb();
                this.MoveChar(0, -1, offset, false);
            }

            if (_currentDirection == Directions.down && !InJump)
            {
                _stoppedFast = false;
                walking = true;

                _view.TurnBack();
                _view.Climb();
                this.MoveChar(0, 1, offset, false);
            }

            // Checked after the direction moves, so a Fall started inside MoveChar this frame
            // already falls this frame.
            if (InJump)
            {
                _stoppedFast = false;
                _view.Stop();
                this.DoJump(milliseconds);
            }
        }

        /// <summary>
        /// Replans when there is no waypoint, or when the character is within 5 pixels of it on
        /// both axes. For example, XPosition 102 against a waypoint column 4 with TileWidth 25
        /// gives 2, so it counts as reached.
        /// </summary>
        private void DetectDirection(int millisecs)
        {
            if (InJump)
                return;

            Tile tile = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, this.YPosition);

            int xTile = 0;
            int yTile = 0;
            if (_nextIntersection != null)
            {

                xTile = Math.Abs(XPosition - _nextIntersection.XPosition * TileHelper.Instance.TileWidth);
                yTile = Math.Abs(YPosition - _nextIntersection.YPosition * TileHelper.Instance.TileHeight);
            }

            if (_nextIntersection == null || (xTile < 5 && yTile < 5))
            
            {
                if (_nextIntersection != null)
                {
                    // Snaps onto the grid before planning: X to the column of the centre tile and
                    // Y to the waypoint row, so the planning scans start from exact tile
                    // positions.
                    this.XPosition = tile.XPosition * TileHelper.Instance.TileWidth;
                    this.YPosition = _nextIntersection.YPosition * TileHelper.Instance.TileHeight;

                    this.ExchangeTiles(TileHelper.Instance.GetTiles(this, XPosition, YPosition));



                }
                CalcNextIntersection();
            }

            // While hanging, the character lets go once the place it would land on lies above the
            // target's row. Before dropping it shifts 12 pixels the way it faces.
            if (_hanging)
            {
                if (this.CheckFall().YPosition < _target.Tiles[0].YPosition)
                {
                    if (_currentDirection == Directions.right)
                        XPosition += 12;
                    else
                        XPosition -= 12;

                    // Set so Fall and CheckBar do not immediately grab the same bar again while
                    // dropping.
                    _ignoredBar = true;
                    _view.StopHang();
                    Fall();
                }
            }

        }
         
        /// <summary>
        /// Walks down from the tile under the feet through walkable tiles and returns the first
        /// ladder, bar or non-walkable tile. The scan also stops at row 22.
        /// </summary>
        private Tile CheckFall()
        {
            Tile lastTile = TileHelper.Instance.GetTile(XPosition + this.Width / 2, YPosition + this.Height + 1);

            while (lastTile.YPosition < 22 && lastTile.Walkable && !(lastTile is Ladder) && !(lastTile is Bar))
            {
                lastTile = TileHelper.Instance.GetTileWithPos(lastTile.XPosition, lastTile.YPosition + 1);
            }

            return lastTile;

        }

        /// <summary>
        /// Same downward scan as the other overload, but it starts one row below t instead of under
        /// the character.
        /// </summary>
        private Tile CheckFall(Tile t)
        {
            Tile lastTile = TileHelper.Instance.GetTileWithPos(t.XPosition, t.YPosition + 1);

            while (lastTile.YPosition < 22 && lastTile.Walkable && !(lastTile is Ladder) && !(lastTile is Bar))
            {
                lastTile = TileHelper.Instance.GetTileWithPos(lastTile.XPosition, lastTile.YPosition + 1);
            }

            return lastTile;

        }

        /// <summary>
        /// When the character is exactly on the target's pixel row and FindDirectLine finds a clear
        /// row between them, it walks straight at the target. If the target is higher, it scans
        /// sideways for a ladder on this row. If the target is lower or level, it scans for ladders
        /// below. Then it decides whether to take a ladder at the current tile instead. A ladder is
        /// never taken in the vertical direction opposite to the one just used, so the character
        /// does not bounce up and down.
        /// </summary>
        private void CalcNextIntersection()
        {

            if (YPosition == _target.YPosition)
            {
                if (FindDirectLine())
                {
                    _inClimb = false;
                    FindNextLadderAndDirection(false, true);
                    return;
                }
            }

            Tile tile = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, YPosition);
            Tile tileBelow = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, YPosition + Height + 1);

            Directions previousDirection;

            if (_target.YPosition < YPosition)
            {
                previousDirection = _currentDirection;
                FindNextLadderAndDirection(false, true);

                // No ladder is reachable on this row, so the character takes a ladder it is
                // standing on (up) or one just under its feet (down), if any.
                if (!(_nextIntersection is Ladder))
                {
                    if (tile is Ladder && previousDirection != Directions.down)
                    {
                        XPosition = tile.XPosition * TileHelper.Instance.TileWidth;

                        _currentDirection = Directions.up;
                        FindLadderIntersection();
                    }
                    else if (tileBelow is Ladder && previousDirection != Directions.up)
                    {
                        XPosition = tile.XPosition * TileHelper.Instance.TileWidth;
                        
                        _currentDirection = Directions.down;
                        FindLadderIntersection();
                    }
                    else
                    {
                        FindNextLadderAndDirection(false, false);
                    }
                }
                else
                {
                    // These are true when the ladder waypoint lies between the character and the
                    // target horizontally, east or west, and not beyond the target. Only when
                    // neither holds does a ladder under the character win over walking to the
                    // waypoint.
                    bool xWestBlocker = Tiles[Tiles.Count - 1].XPosition < _nextIntersection.XPosition && !(_nextIntersection.XPosition > _target.Tiles[0].XPosition);
                    bool xEastBlocker = Tiles[0].XPosition > _nextIntersection.XPosition && !(_nextIntersection.XPosition < _target.Tiles[0].XPosition);

                    if (!xWestBlocker && !xEastBlocker)
                    {
                        Tile tileAbove = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, YPosition - 2);
                        // Climbs here only if there is room above: the tile 2 pixels over the top
                        // is walkable, a ladder or a bar.
                        if (tile is Ladder && (tileAbove.Walkable || tileAbove is Ladder || tileAbove is Bar) && _currentDirection != Directions.down)
                        {
                            XPosition = tile.XPosition * TileHelper.Instance.TileWidth;

                            _currentDirection = Directions.up;
                            FindLadderIntersection();
                            return;
                        }
                    }
                    _inClimb = false;
                }
            }
            else
            {
                previousDirection = _currentDirection;
                FindNextLadderAndDirection(false, false);

                // The tile under the waypoint: either a ladder to go down, or a drop that
                // CheckFall measures.
                Tile NextTileDown = TileHelper.Instance.GetTileWithPos(_nextIntersection.XPosition, _nextIntersection.YPosition + 1);

                bool noway = false;
                if (NextTileDown.Walkable)
                {
                    
                    // noway is set when falling from the waypoint would land above the target's
                    // row, since dropping there would not reach the target's level.
                    if (CheckFall(NextTileDown).YPosition < _target.YPosition)
                        noway = true;
                }

                if (!(NextTileDown is Ladder) && !noway)
                {
                    // The downward ladder is tried before the upward one here, the reverse of the
                    // order used when the target is higher.
                    if (tileBelow is Ladder && previousDirection != Directions.up)
                    {
                        XPosition = tile.XPosition * TileHelper.Instance.TileWidth;
                        
                        _currentDirection = Directions.down;
                        FindLadderIntersection();
                    }
                    else if (tile is Ladder && previousDirection != Directions.down)
                    {
                        XPosition = tile.XPosition * TileHelper.Instance.TileWidth;
                        
                        _currentDirection = Directions.up;
                        FindLadderIntersection();
                    }
                }
                else
                {
                    // Test first whether I'm not directly above the target so that I cannot take a faster route
                    bool xWestBlocker = Tiles[0].XPosition < _nextIntersection.XPosition && !(_nextIntersection.XPosition > _target.Tiles[0].XPosition);
                    bool xEastBlocker = Tiles[0].XPosition > _nextIntersection.XPosition && !(_nextIntersection.XPosition < _target.Tiles[0].XPosition);

                    // If the waypoint is not between the character and the target, the character
                    // goes down through the walkable tile under it at once.
                    if (!xWestBlocker && !xEastBlocker)
                    {
                        if (tileBelow.Walkable && previousDirection != Directions.up)
                        {
                            XPosition = tile.XPosition * TileHelper.Instance.TileWidth;
                            
                            _currentDirection = Directions.down;
                            FindLadderIntersection();
                            return;
                        }
                    }
                    _inClimb = false;                                     

                }
            }
        }

        /// <summary>
        /// Walks one tile at a time from the last occupied tile toward the target along the same
        /// row. It returns true on reaching a tile the target occupies. It returns false on any
        /// non-walkable tile, at the grid edge, or when both XPositions are equal. Only the row
        /// itself is checked.
        /// </summary>
        private bool FindDirectLine()
        {
            Tile lastTile = this.Tiles[this.Tiles.Count - 1];

            while (!_target.Tiles.Contains(lastTile))
            {
                if (!lastTile.Walkable)
                    return false;

                if (this.XPosition < _target.XPosition && lastTile.XPosition < TileHelper.Instance.NumTilesX - 1)
                    lastTile = TileHelper.Instance.GetTileWithPos(lastTile.XPosition + 1, lastTile.YPosition);
                else if (lastTile.XPosition > 0 && this.XPosition > _target.XPosition)
                    lastTile = TileHelper.Instance.GetTileWithPos(lastTile.XPosition - 1, lastTile.YPosition);
                else
                    return false;
                    
            }

            return true;
           
        }

        /// <summary>
        /// Walks along the ladder column, upward from the tile 2 pixels above the top or downward
        /// from the next row, depending on _currentDirection. It stops at the first row where the
        /// neighbour on the chosen side is a ladder, a bar, or a walkable tile with solid ground
        /// below it. That row in the ladder column becomes _nextIntersection, and the result is
        /// true.
        /// </summary>
        private bool LadderIntersectionLeftRight(bool checkLeft)
        {
            bool _yWestBlocker = false;
            Tile lastTileTop;
            if (_currentDirection == Directions.up)
                lastTileTop = TileHelper.Instance.GetTile(this.XPosition + Width / 2, YPosition - 2);
            else
                lastTileTop = TileHelper.Instance.GetTile(this.XPosition + Width / 2, YPosition + TileHelper.Instance.TileHeight);

            // Rows 0 and NumTilesY - 1 are excluded because each step also reads the row below the
            // current one.
            while (lastTileTop.YPosition > 0 && lastTileTop.YPosition < TileHelper.Instance.NumTilesY - 1)
            {
                if (lastTileTop.XPosition > 0 && checkLeft)
                {
                    Tile leftlastTileTop = TileHelper.Instance.GetTileWithPos(lastTileTop.XPosition - 1, lastTileTop.YPosition);
                    Tile leftlastTileBottom = TileHelper.Instance.GetTileWithPos(lastTileTop.XPosition - 1, lastTileTop.YPosition + 1);
                     
                    if (leftlastTileTop is Ladder || leftlastTileTop is Bar )
                    {
                        _nextIntersection = lastTileTop;
                        return true;
                    }
                    else if (leftlastTileTop.Walkable && !leftlastTileBottom.Walkable)
                    {
                        _nextIntersection = lastTileTop;
                        return true;
                    }
                }
                if (lastTileTop.XPosition < TileHelper.Instance.NumTilesX - 1 && !checkLeft)
                {
                    Tile rightlastTileTop = TileHelper.Instance.GetTileWithPos(lastTileTop.XPosition + 1, lastTileTop.YPosition);
                    Tile rightlastTileBottom = TileHelper.Instance.GetTileWithPos(lastTileTop.XPosition + 1, lastTileTop.YPosition + 1);
                    if (rightlastTileTop is Ladder || rightlastTileTop is Bar)
                    {
                        _nextIntersection = lastTileTop;
                        return true;
                    }
                    else if (rightlastTileTop.Walkable && !rightlastTileBottom.Walkable)
                    {
                        _nextIntersection = lastTileTop;
                        return true;
                    }
                }

                if (_currentDirection == Directions.up)
                    lastTileTop = TileHelper.Instance.GetTileWithPos(lastTileTop.XPosition, lastTileTop.YPosition - 1);
                else
                    lastTileTop = TileHelper.Instance.GetTileWithPos(lastTileTop.XPosition, lastTileTop.YPosition + 1);
            }

            return false;

        }

        /// <summary>
        /// Tries the side facing the target first and the other side second. If both fail,
        /// _nextIntersection keeps the value it had before.
        /// </summary>
        private void FindLadderIntersection()
        {
            
            if (_target.XPosition < XPosition)
            {
                if (this.LadderIntersectionLeftRight(true))
                    return;
                LadderIntersectionLeftRight(false);
            }
            else
            {
                if (this.LadderIntersectionLeftRight(false))
                    return;
                LadderIntersectionLeftRight(true);
            }
        }

        /// <summary>
        /// Scans the row from the centre tile toward the target, or away from it when switched is
        /// set. The scan stops at the target, at a ladder on the row (upwards) or beneath it
        /// (downwards), or at a hole to fall through. Crossing is allowed over bars. On hitting a
        /// wall it keeps the tile in front of the wall and tries once more with switched set.
        /// </summary>
        private void FindNextLadderAndDirection(bool switched, bool upwards)
        {
            Tile tile = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, YPosition);
            Tile tileBelow = TileHelper.Instance.GetTile(this.XPosition + this.Width / 2, YPosition + Height + 1);

            if (((_target.XPosition <= XPosition && !switched) || (_target.XPosition >= XPosition && switched != false)) && tile.XPosition > 0)
            {
                Tile lasttile = TileHelper.Instance.GetTileWithPos(tile.XPosition - 1, tile.YPosition);
                Tile lastTileBelow = TileHelper.Instance.GetTileWithPos(tile.XPosition - 1, tileBelow.YPosition);

                while ((lasttile.XPosition > 0 && lasttile.Walkable) || lasttile is Bar)
                {
                    // Max search range is target
                    if (_target.Tiles.Contains(lasttile))
                        break;

                    if (upwards && lasttile is Ladder)
                        break;
                    if (!upwards && lastTileBelow is Ladder)
                        break;

                    // Stops at the edge of a hole: the tile below is walkable and not a ladder. A
                    // bar tile has no such stop, so the scan carries on along bars over gaps.
                    if (!(lasttile is Bar) && lastTileBelow.Walkable && !(lastTileBelow is Ladder))
                    {
                        break;
                    }

                    lasttile = TileHelper.Instance.GetTileWithPos(lasttile.XPosition - 1, lasttile.YPosition);
                    lastTileBelow = TileHelper.Instance.GetTileWithPos(lastTileBelow.XPosition - 1, lastTileBelow.YPosition);

                }

                if (!lasttile.Walkable && !switched)
                {
                    _currentDirection = Directions.left;
                    _nextIntersection = TileHelper.Instance.GetTileWithPos(lasttile.XPosition + 1, lasttile.YPosition);
                    // With switched set, the left branch only runs when the target is at or right
                    // of the character, so the retry normally scans the opposite side. If the
                    // retry also ends at a wall, the waypoint set here stays.
                    FindNextLadderAndDirection(true, upwards);
                }
                else if (lasttile.Walkable)
                {
                    _currentDirection = Directions.left;
                    _nextIntersection = lasttile;
                }
            }
            else if (tile.XPosition < TileHelper.Instance.NumTilesX - 1)
            {
                Tile lasttile = TileHelper.Instance.GetTileWithPos(tile.XPosition + 1, tile.YPosition);
                Tile lastTileBelow = TileHelper.Instance.GetTileWithPos(tile.XPosition + 1, tileBelow.YPosition);

                while (lasttile.XPosition < TileHelper.Instance.NumTilesX - 1 && (lasttile.Walkable || lasttile is Bar))
                {
                    // Max search range is target
                    if (_target.Tiles.Contains(lasttile))
                        break;

                    if (upwards && lasttile is Ladder)
                        break;
                    if (!upwards && lastTileBelow is Ladder)
                        break;

                    if (!(lasttile is Bar) && lastTileBelow.Walkable && !(lastTileBelow is Ladder))
                    {
                        break;
                    }

                    
                    lasttile = TileHelper.Instance.GetTileWithPos(lasttile.XPosition + 1, lasttile.YPosition);
                    lastTileBelow = TileHelper.Instance.GetTileWithPos(lastTileBelow.XPosition + 1, lastTileBelow.YPosition);
                }

                if (!lasttile.Walkable && !switched)
                {
                    _currentDirection = Directions.right;
                    _nextIntersection = TileHelper.Instance.GetTileWithPos(lasttile.XPosition - 1, lasttile.YPosition);
                    FindNextLadderAndDirection(true, upwards);
                }
                else if (lasttile.Walkable)
                {
                    _currentDirection = Directions.right;
                    _nextIntersection = lasttile;
                }
            }
        }

        /// <summary>
        /// Falls at Speed, but each step is capped at TileHeight - 2 pixels, which keeps it shorter
        /// than one row. For example, TileHeight 20 and a 500 ms frame at Speed 100 gives 50,
        /// capped to 18.
        /// </summary>
        private void DoJump(int millisecs)
        {
            double offset = (millisecs / 1000.0) * this._speed;

            if (offset > TileHelper.Instance.TileHeight - 2)
                offset = TileHelper.Instance.TileHeight - 2;

            this.MoveChar(0, 1, offset, true);
        }

        /// <summary>
        /// Tries a move of offset pixels along xDir or yDir. With jump set it is a fall step
        /// instead of a walk or climb. It decides by the tiles at the candidate position and
        /// commits only the parts that are allowed. Then it refreshes the occupied tiles and the
        /// view from the final XPosition and YPosition.
        /// </summary>
        private void MoveChar(int xDir, int yDir, double offset, bool jump)
        {
            double newx = offset * xDir;
            double newy = offset * yDir;

            // The cast truncates toward zero, so 3.7 pixels moves 3 and -3.7 moves -3.
            int newposx = XPosition + (int)newx;
            if (newposx < 0)
            {
                newposx = 0;
                ReverseXDir();
            }
            // The right limit is the start of the last column.
            if (newposx > (TileHelper.Instance.NumTilesX - 1) * TileHelper.Instance.TileWidth)
            {
                newposx = (TileHelper.Instance.NumTilesX - 1) * TileHelper.Instance.TileWidth;
                ReverseXDir();
            }

            int newposy = YPosition + (int)newy;
            // The top edge turns a climb back down and drops the intersection, so the guard plans
            // again from there.
            if (newposy < 0)
            {
                newposy = 0;
                _currentDirection = Directions.down;
                _nextIntersection = null;
            }


            List<Tile> newtiles = TileHelper.Instance.GetTiles(this, newposx, newposy);
            bool allwalkable = true;
            bool fakeblocked = false;

            // A tile blocks when it is not walkable or is Full, unless it is Fake. A Fake tile
            // blocks horizontal steps unless this character is already listed on it.
            foreach (Tile t in newtiles)
            {
                if ((!t.Walkable || t.Full) && !t.Fake)
                {
                    allwalkable = false;
                    break;
                }
                else if (t.Fake)
                {
                    fakeblocked = true;
                    foreach (BaseCharacter c in t.Characters)
                    {
                        if (c == this)
                        {
                            fakeblocked = false;
                        }
                    }
                }

                // While climbing or falling, the check below is skipped, so characters can pass
                // each other on ladders and in falls.
                if (_inClimb || this.InJump)
                    continue;

                foreach (BaseCharacter c in t.Characters)
                {
                    BestPrase c2 = c as BestPrase;
                    if (c2 != null && c != this)
                    {                      
                        // Only a BestPrase ahead in the facing direction blocks the step; one
                        // behind does not.
                        if (_lastFacingLeft && c2.XPosition < XPosition)
                        {
                            allwalkable = false;
                            break;
                        }
                        else if (!_lastFacingLeft && c2.XPosition > XPosition)
                        {
                            allwalkable = false;
                            break;
                        }
                    }
                }

                if (!allwalkable)
                    break;
            }

            // After a horizontal step, Fall checks whether the ground ahead is gone. A blocked
            // step turns the character around instead.
            if (xDir != 0 && !InJump)
            {
                if (allwalkable && !fakeblocked)
                {
                    XPosition = newposx;
                    this.Fall();
                }
                else
                    this.ReverseXDir();
            }

            // Uses the candidate Y, so a climb that reaches a bar row starts hanging in the same
            // frame.
            bool onBar = CheckBar(newposy);
            if (onBar)
            {
                _hanging = true;
                _view.Hang();
            }
            else
            {
                _hanging = false;
            }

            // A vertical climb step. If it is blocked, the position stays and a new plan is made
            // instead.
            if (newy != 0 && !jump)
            {
                if (allwalkable)
                {
                    _inClimb = true;
                    InJump = false;

                    // Going up, the climb stays on while either the top or the bottom tile at the
                    // new height is a ladder. When neither is, climbing ends and Fall runs. Going
                    // down, the bottom tile alone decides.
                    if (newy < 0)
                    {
                        Tile toptile = TileHelper.Instance.GetTile(XPosition + Width / 2, newposy);

                        if (!(toptile is Ladder))
                        {
                            Tile bottomtile = TileHelper.Instance.GetTile(XPosition + Width / 2, newposy + Height);

                            Ladder ladder = bottomtile as Ladder;
                            if (ladder == null)
                            {
                                _inClimb = false;
                                Fall();
                            }
                        }
                    }
                    else
                    {
                        Tile bottomtile = TileHelper.Instance.GetTile(XPosition + Width / 2, newposy + Height);

                        Ladder ladder = bottomtile as Ladder;
                        if (ladder == null)
                        {
                            _inClimb = false;
                            Fall();
                        }
                    }

                    // Y is committed even after Fall, because Fall only sets X and InJump. The
                    // downward movement itself comes from DoJump.
                    YPosition = newposy;
                }
                else
                {
                    CalcNextIntersection();
                }
            }

            if (jump)
            {
                if (allwalkable)
                {
                    // A fall step ends on a ladder or bar by snapping to the row, or in a
                    // destroyable walkable tile, which becomes a grave. Otherwise the fall goes
                    // on.
                    Tile bottomtile = TileHelper.Instance.GetTile(XPosition + Width / 2, newposy + Height);

                    if (bottomtile is Ladder || onBar)
                    {
                        newtiles = this.PositionOnTop(newtiles);

                        if (onBar)
                        {
                            _hanging = true;
                            _view.Hang();
                        }

                    }
                    else if (this.CheckGrave(newposy))
                    {
                        newtiles = this.FallInGrave(newtiles);
                    }
                    else
                        YPosition = newposy;

                    // Cleared so the first DetectDirection after landing plans from the new place.
                    _nextIntersection = null;
                }
                else
                {
                    // Blocked below: lands by snapping YPosition to the next row boundary.
                    newtiles = this.PositionOnTop(newtiles);
                    _view.StopJump();
                }
            }


            this.ExchangeTiles(TileHelper.Instance.GetTiles(this, XPosition, YPosition));
            _view.SetX(XPosition);
            _view.SetY(YPosition);
        }

        /// <summary>
        /// Reads the tile 2 pixels above the feet at the candidate Y. Marking it Full before
        /// returning makes other characters treat it as blocked at once.
        /// </summary>
        private bool CheckGrave(int newposy)
        {
            Tile bottom = TileHelper.Instance.GetTile(XPosition + this.Width / 2, newposy + this.Height - 2);

            if (bottom.Destroyable && bottom.Walkable)
            {
                _grave = bottom;
                bottom.Full = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Drops the waypoint and scans the opposite way from the last facing.
        /// </summary>
        private void ReverseXDir()
        {
            _nextIntersection = null;
            if (_lastFacingLeft)
                this.ForceRightLadderAndIntersection();
            else
                this.ForceLeftLadderAndIntersection();
        }

        /// <summary>
        /// Like the left scan in FindNextLadderAndDirection, but it starts from the tile under
        /// XPosition instead of the centre and never retries the other way. Ladder choice follows
        /// the rows: at or below the target's row it stops at a ladder on the row, and at or above
        /// it at a ladder beneath. If the character is already in column 0 it returns at once,
        /// leaving _nextIntersection null.
        /// </summary>
        private void ForceLeftLadderAndIntersection()
        {
            Tile tile = TileHelper.Instance.GetTile(this.XPosition, YPosition);
            if (tile.XPosition <= 0)
                return;

            Tile lasttile = TileHelper.Instance.GetTileWithPos(tile.XPosition - 1, tile.YPosition);
            Tile lastTileBelow = TileHelper.Instance.GetTileWithPos(tile.XPosition - 1, tile.YPosition + 1);

            while ((lasttile.XPosition > 0 && lasttile.Walkable) || lasttile is Bar)
            {
                // Max search range is target
                if (_target.Tiles.Contains(lasttile))
                    break;

                if (YPosition >= _target.YPosition && lasttile is Ladder)
                    break;
                if (YPosition <= _target.YPosition && lastTileBelow is Ladder)
                    break;

                if (!(lasttile is Bar) && lastTileBelow.Walkable && !(lastTileBelow is Ladder))
                {
                    break;
                }

                lasttile = TileHelper.Instance.GetTileWithPos(lasttile.XPosition - 1, lasttile.YPosition);
                lastTileBelow = TileHelper.Instance.GetTileWithPos(lastTileBelow.XPosition - 1, lastTileBelow.YPosition);

            }

            // Both branches set the direction to left. The waypoint is the tile in front of a
            // wall, or the walkable tile where the scan stopped.
            if (!lasttile.Walkable)
            {
                _currentDirection = Directions.left;
                _nextIntersection = TileHelper.Instance.GetTileWithPos(lasttile.XPosition + 1, lasttile.YPosition);
            }
            else if (lasttile.Walkable)
            {
                _currentDirection = Directions.left;
                _nextIntersection = lasttile;
            }
        }

        /// <summary>
        /// Mirror of ForceLeftLadderAndIntersection, scanning to the right and stopping before the
        /// last column.
        /// </summary>
        private void ForceRightLadderAndIntersection()
        {
            
            Tile tile = TileHelper.Instance.GetTile(this.XPosition, YPosition);
            if (tile.XPosition >= TileHelper.Instance.NumTilesX - 1)
                return;

            Tile lasttile = TileHelper.Instance.GetTileWithPos(tile.XPosition + 1, tile.YPosition);
            Tile lastTileBelow = TileHelper.Instance.GetTileWithPos(tile.XPosition + 1, tile.YPosition + 1);

            while ((lasttile.XPosition < TileHelper.Instance.NumTilesX - 1 && lasttile.Walkable) || lasttile is Bar)
            {
                // Max search range is target
                if (_target.Tiles.Contains(lasttile))
                    break;

                if (YPosition >= _target.YPosition && lasttile is Ladder)
                    break;
                if (YPosition <= _target.YPosition && lastTileBelow is Ladder)
                    break;

                if (!(lasttile is Bar) && lastTileBelow.Walkable && !(lastTileBelow is Ladder))
                {
                    break;
                }

                lasttile = TileHelper.Instance.GetTileWithPos(lasttile.XPosition + 1, lasttile.YPosition);
                lastTileBelow = TileHelper.Instance.GetTileWithPos(lastTileBelow.XPosition + 1, lastTileBelow.YPosition);


            }

            if (!lasttile.Walkable)
            {
                _currentDirection = Directions.right;
                _nextIntersection = TileHelper.Instance.GetTileWithPos(lasttile.XPosition - 1, lasttile.YPosition);
            }
            else if (lasttile.Walkable)
            {
                _currentDirection = Directions.right;
                _nextIntersection = lasttile;
            }
            
        }

        /// <summary>
        /// Probes the column 20 pixels right of XPosition when facing left, and 4 pixels right
        /// otherwise. A fall starts when the character is not already falling and the tile at its
        /// feet is walkable, not a ladder and not Full, with no ladder at its head. A Fake tile at
        /// the feet starts a fall in every case.
        /// </summary>
        public virtual void Fall()
        {
            Tile newFallDownTilePos;
            Tile newTileTop;

            if (_lastFacingLeft)
            {
                newFallDownTilePos = TileHelper.Instance.GetTile(XPosition + 20, YPosition + Height);
                newTileTop = TileHelper.Instance.GetTile(XPosition + 20, YPosition);
            }
            else
            {
                newFallDownTilePos = TileHelper.Instance.GetTile(XPosition + 4, YPosition + Height);
                newTileTop = TileHelper.Instance.GetTile(XPosition + 4, YPosition);
            }

            _inClimb = false;

            if ((!InJump && newFallDownTilePos.Walkable && !(newFallDownTilePos is Ladder) && !newFallDownTilePos.Full
                && !(newTileTop is Ladder)) || (newFallDownTilePos.Fake))
            {
                // Near a bar (less than 5 pixels below its top), the character stays hanging
                // instead of falling, unless _ignoredBar says it just let go.
                if (newTileTop is Bar && !_ignoredBar)
                {
                    if (YPosition - newTileTop.YPosition * TileHelper.Instance.TileHeight < 5)
                        return;
                }


                // Sets XPosition from the probed tile's column index, so the fall runs down that
                // column.
                XPosition = newFallDownTilePos.XPosition * TileHelper.Instance.TileHeight;

                InJump = true;
                _view.Jump();
            }


        }

        /// <summary>
        /// Ends a fall by rounding YPosition up to a row boundary. For example, Y 45 with
        /// TileHeight 20 gives 2.25, ceiling 3, so Y becomes 60.
        /// </summary>
        private List<Tile> PositionOnTop(List<Tile> newtiles)
        {
            InJump = false;
            _view.StopJump();

            double div = (double)YPosition / TileHelper.Instance.TileHeight;
            int newposy = (int)Math.Ceiling(div);

            YPosition = newposy * TileHelper.Instance.TileHeight;
            newtiles = TileHelper.Instance.GetTiles(this, XPosition, YPosition);

            return newtiles;

        }

        /// <summary>
        /// Places the character exactly on the grave tile. A carried chest is put one row above the
        /// grave so it stays reachable.
        /// </summary>
        private List<Tile> FallInGrave(List<Tile> newtiles)
        {
            InJump = false;
            YPosition = _grave.YPosition * TileHelper.Instance.TileHeight;
            XPosition = _grave.XPosition * TileHelper.Instance.TileWidth;

            newtiles = TileHelper.Instance.GetTiles(this, XPosition, YPosition);

            if (_chest != null)
            {
                GameController.Instance.PositionChest(_chest, _grave.XPosition, _grave.YPosition - 1);
                _chest = null;
            }

            return newtiles;

        }

        /// <summary>
        /// Returns true when the centre tile at newposy is a Bar, the bar is not ignored, and the
        /// current YPosition is less than 5 pixels below the bar's top. Negative differences count
        /// too: with the bar on row 3 and TileHeight 20, both Y 63 and Y 58 hang. Leaving the bar
        /// tile clears _ignoredBar and _hanging.
        /// </summary>
        private bool CheckBar(int newposy)
        {
            Tile checkBar = TileHelper.Instance.GetTile(XPosition + this.Width / 2, newposy);

            if (checkBar is Bar)
            {
                if (!_ignoredBar)
                {
                    if (YPosition - checkBar.YPosition * TileHelper.Instance.TileHeight < 5)
                        return true;
                }
            }
            else
            {
                _ignoredBar = false;
                _hanging = false;
            }

            return false;
        }
    }
}
