/*
 * Moves a computer-controlled character that reacts to a HeroClass target on a tile grid whose Y
 * grows downward. Each Move call either waits out a stay in a grave tile, or lets CheckForChange
 * pick a ladder direction and then calls MoveChar. MoveChar clamps and tests the new position and
 * drives walking, climbing, bar hanging and falling. InJump marks a downward fall that DoJump
 * advances and that PositionOnTop or FallInGrave ends. The flags InJump, _inClimb, _hanging and
 * _ignoredBar are shared by MoveChar, Fall, CheckBar and CheckForChange. DoCollisions kills the
 * target on overlap and randomly picks up or drops a chest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using TileGame.Views;
using TileGame.Controllers;

namespace TileGame.Models
{
    public class PraseClass : BaseCharacter
    {
        #region Properties and variable

        /// <summary>
        /// Milliseconds spent in a grave, compared with _graveWait, which Move increases by each
        /// frame's elapsed time.
        /// </summary>
        const int _graveTime = 3000;

        /// <summary>
        /// One generator for all rolls, so rolls made within one clock tick still differ.
        /// </summary>
        private static Random _random = new Random();

        /// <summary>
        /// Chest being carried, or null when none; set in DoCollisions and cleared when it is
        /// dropped there or placed above a grave in FallInGrave.
        /// </summary>
        Chest _chest;
        private HeroClass _target;
        private bool _stoppedFast;
        List<PathElement> _path = new List<PathElement>();
        List<Tile> _visited = new List<Tile>();

        private Directions _currentDirection;
        /// <summary>
        /// ReverseXDir ORs the direction it turned away from into this value.
        /// </summary>
        private Directions _blockedDirection;
        private Directions _dumbDirection;
        private Tile _targetTile;
        /// <summary>
        /// Tile the character has fallen into; while set, Move only counts time, and the tile's
        /// Full flag stays true so Fall does not drop another character into it.
        /// </summary>
        private Tile _grave;
        private int _graveWait;

        private bool _smallFollow = false;
        private int _currentPathEl;
        /// <summary>
        /// Set when letting go of a bar so neither CheckBar nor Fall grabs it again; CheckBar
        /// clears it once the head tile is no longer a Bar.
        /// </summary>
        private bool _ignoredBar;
        private bool _hanging;
        private bool _inClimb;
        /// <summary>
        /// Chooses which side of the body Fall probes, and on which side another PraseClass blocks
        /// a walking step in MoveChar.
        /// </summary>
        private bool _lastFacingLeft;
        public HeroClass Target
        {
            get { return _target; }
            set { _target = value; }
        }
        #endregion

        /// <summary>
        /// Starting with InJump set makes the first Move run DoJump, so the character drops until
        /// it lands on something.
        /// </summary>
        public PraseClass(ICharacter prase) : base(prase)
        {
            InJump = true;
            _currentDirection = Directions.left;
        }

        /// <summary>
        /// Rect.Intersect leaves r empty when the two boxes do not overlap; an overlap counts only
        /// above 6 pixels high, so a 6-pixel strip does not kill the target but a 7-pixel one does.
        /// </summary>
        public override void DoCollisions()
        {
            Rect r = View.GetRectangle();
            Rect r2 = _target.View.GetRectangle();
            r.Intersect(r2);
            if (r != Rect.Empty && r.Height > 6)
            {
                _target.Dying = true;
            }
            // A carried chest is dropped only on firm footing (not falling, climbing, hanging or
            // in a grave); Next(100) returns 0 to 99, so matching 4 is a 1 in 100 chance per call,
            // and the chest goes to the first tile in Tiles.
            if (_chest != null && !InJump && !_inClimb && !_hanging && _grave == null)
            {
                int num = _random.Next(100);
                if (num == 4)
                {
                    GameController.Instance.PositionChest(_chest, Tiles[0].XPosition, Tiles[0].YPosition);
                    _chest = null;
                }
            }

            // Counting down means that removing the current entry would not shift entries still to
            // be visited; once one chest is taken, _chest is non-null and the rest are skipped.
            for (int i = Tiles[Tiles.Count - 1].Characters.Count - 1; i >= 0; i--)
            {
                // Only the tile in the last entry of Tiles is checked for chests, and only while no
                // chest is carried. Each chest found has a 1 in 100 chance of being picked up.
                Chest c = Tiles[Tiles.Count - 1].Characters[i] as Chest;
                if (c != null && _chest == null)
                {
                    int num = _random.Next(100);
                    if (num == 4)
                    {
                        _chest = c;
                        GameController.Instance.RemoveChest(c);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the path, dying and grave state and sets InJump so the next Move drops the
        /// character onto a surface; the grave's Full flag is cleared before the reference is
        /// dropped so Fall no longer treats that tile as taken.
        /// </summary>
        public void ReInitialize()
        {
            _path.Clear();
            InJump = true;
            Dying = false;
            _graveWait = 0;
            if (_grave != null)
            {
                _grave.Full = false;
            }
            _grave = null;
        }

        /// <summary>
        /// Since _currentDirection holds one value, only one of the direction branches runs; left
        /// and right move only when not climbing or falling, up and down only when not falling, and
        /// a fall is advanced by DoJump.
        /// </summary>
        public override void Move(int milliseconds)
        {
            if (_grave != null)
            {
                _graveWait += milliseconds;
                // After more than 3000 ms the character is put on the row above the grave, beside
                // it on the side facing the target; with grave column 5 and TileWidth 32, exiting
                // right gives XPosition 192, and exiting left gives 160 minus Width so the right
                // edge touches the grave.
                if (_graveWait > _graveTime)
                {
                    YPosition = (_grave.YPosition - 1) * TileHelper.Instance.TileHeight;
                    _graveWait = 0;
                    _view.StopJump();
                    if (XPosition > _target.XPosition)
                    {
                        XPosition = _grave.XPosition * TileHelper.Instance.TileWidth - this.Width;
                    }
                    else
                    {
                        XPosition = (_grave.XPosition + 1) * TileHelper.Instance.TileWidth;
                    }
                    ExchangeTiles(TileHelper.Instance.GetTiles(this, XPosition, YPosition));
                    _grave.Full = false;
                    _grave = null;
                    _currentPathEl = -2;
                    // Lets the character pick a ladder straight away instead of waiting for the
                    // next frame.
                    CheckForChange();
                }
            }
            else
            {
                DetectDirection(milliseconds);

                // Convert milliseconds to seconds
                double secs = milliseconds / 1000.0;

                // Calculate how much to move x
                double offset = secs * Speed;

                bool walk = false;

                // The offset is Speed times elapsed seconds: 40 ms at Speed 100 gives 4.0 pixels,
                // and MoveChar truncates fractions, so 3.9 moves 3 pixels.
                if (_currentDirection == Directions.left)
                {
                    walk = true;
                    _lastFacingLeft = true;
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
                        MoveChar(-1, 0, offset, false);
                    }
                }
                if (_currentDirection == Directions.right)
                {
                    walk = true;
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
                        MoveChar(1, 0, offset, false);
                    }
                }

                if (_currentDirection == Directions.up && !InJump)
                {
                    _stoppedFast = false;
                    walk = true;
                    _view.TurnBack();
                    _view.Climb();
                    MoveChar(0, -1, offset, false);
                }

                if (_currentDirection == Directions.down && !InJump)
                {
                    _stoppedFast = false;
                    if (_hanging)
                    {
                        // Letting go of a bar sets _ignoredBar, so CheckBar does not grab the
                        // same bar again on the way down.
                        _ignoredBar = true;
                        _view.StopHang();
                        Fall();
                    }
                    else
                    {
                        walk = true;
                        _view.TurnBack();
                        _view.Climb();
                        MoveChar(0, 1, offset, false);
                    }
                }

                // Horizontal branches skip their move while InJump is set, so a fall is purely
                // vertical.
                if (InJump)
                {
                    _stoppedFast = false;
                    _view.Stop();
                    DoJump(milliseconds);
                }
            }
        }

        /// <summary>
        /// While falling, the direction is kept unchanged.
        /// </summary>
        private void DetectDirection(int millisecs)
        {
            if (InJump)
            {
                return;
            }
            CheckForChange();
        }

        /// <summary>
        /// Compares raw Y values, where smaller is higher on screen; when no ladder applies,
        /// _currentDirection is left as it was, so walking continues. A hanging character drops
        /// when its Y is greater than the target's and the two are less than 60 pixels apart
        /// horizontally.
        /// </summary>
        private void CheckForChange()
        {
            if (_hanging)
            {
                if (YPosition > _target.YPosition && Math.Abs(XPosition - _target.XPosition) < 60)
                {
                    _ignoredBar = true;
                    Fall();
                }
            }
            if (!_inClimb)
            {
                // A ladder at head height, probed at the body's horizontal centre, allows up; one
                // just below the feet allows down.
                bool up = TileHelper.Instance.GetTile(XPosition + Width / 2, YPosition) is Ladder;
                bool down = TileHelper.Instance.GetTile(XPosition + Width / 2, YPosition + Height + 1) is Ladder;

                if (up && YPosition < _target.YPosition)
                {
                    _currentDirection = Directions.up;
                    return;
                }
                if (down && YPosition > _target.YPosition)
                {
                    _currentDirection = Directions.down;
                    return;
                }
            }
        }
        /// <summary>
        /// The step is capped at TileHeight minus 2 so a long frame cannot carry the character past
        /// a whole row without testing it; with TileHeight 32 the cap is 30 pixels.
        /// </summary>
        private void DoJump(int millisecs)
        {
            double secs = millisecs / 1000.0;
            double offset = secs * _speed;
            if (offset > TileHelper.Instance.TileHeight - 2)
            {
                offset = TileHelper.Instance.TileHeight - 2;
            }
            MoveChar(0, 1, offset, true);
        }
        /// <summary>
        /// Clamps x to 0 through (NumTilesX-1)*TileWidth, turning around at either edge, and keeps
        /// y from going below 0. It tests the tiles at the new spot, then applies the horizontal
        /// step, bar hanging, climbing and landing. Finally it refreshes the occupied tiles and the
        /// view.
        /// </summary>
        private void MoveChar(int xDir, int yDir, double offset, bool jump)
        {
            double x = offset * xDir;
            double y = offset * yDir;
            int newposx = XPosition + (int)x;
            if (newposx < 0)
            {
                newposx = 0;
                ReverseXDir();
            }
            if (newposx > (TileHelper.Instance.NumTilesX - 1) * TileHelper.Instance.TileWidth)
            {
                newposx = (TileHelper.Instance.NumTilesX - 1) * TileHelper.Instance.TileWidth;
                ReverseXDir();
            }
            int newposy = YPosition + (int)y;
            if (newposy < 0)
            {
                newposy = 0;
            }

            List<Tile> newtiles = TileHelper.Instance.GetTiles(this, newposx, newposy);

            bool walkable = true;
            bool blocked = false;
            foreach (Tile t in newtiles)
            {
                if (!t.Walkable && !t.Fake)
                {
                    walkable = false;
                    break;
                }

                // A Fake tile is not solid, but it blocks a sideways step unless this character is
                // already listed in it, so a character inside one can still walk out.
                if (t.Fake)
                {
                    blocked = true;
                    foreach (BaseCharacter c in t.Characters)
                    {
                        if (c == this)
                        {
                            blocked = false;
                        }
                    }
                }
                // Other characters are ignored while climbing or falling, so they can pass each
                // other on ladders and in the air.
                if (_inClimb || InJump)
                {
                }
                else
                {
                    foreach (BaseCharacter c in t.Characters)
                    {
                        PraseClass p = c as PraseClass;
                        if (p != null && c != this)
                        {
                            // Only a PraseClass on the side being faced blocks; one behind does
                            // not.
                            if (_lastFacingLeft && p.XPosition < XPosition)
                            {
                                walkable = false;
                                break;
                            }
                            else if (!_lastFacingLeft && p.XPosition > XPosition)
                            {
                                walkable = false;
                                break;
                            }
                        }
                    }
                    if (!walkable)
                    {
                        break;
                    }
                }
            }
            // A sideways step commits only when the spot is walkable and not blocked, otherwise
            // the character turns around; after each step Fall checks whether there is ground
            // underneath.
            if (xDir != 0 && !InJump)
            {
                if (walkable && !blocked)
                {
                    XPosition = newposx;
                    Fall();
                }
                else
                {
                    ReverseXDir();
                }
            }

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
            // Going up keeps climbing while a ladder is at the head or at the feet of the new
            // spot; going down needs one at the feet. Otherwise the climb ends and Fall is tried.
            if (y != 0 && !jump)
            {
                if (walkable)
                {
                    _inClimb = true;
                    InJump = false;
                    if (y < 0)
                    {
                        Tile tile1 = TileHelper.Instance.GetTile(XPosition + Width / 2, newposy);
                        if (!(tile1 is Ladder))
                        {
                            Tile tile2 = TileHelper.Instance.GetTile(XPosition + Width / 2, newposy + Height) as Ladder;
                            if (tile2 == null)
                            {
                                _inClimb = false;
                                Fall();
                            }
                        }
                    }
                    else
                    {
                        Tile tile2 = TileHelper.Instance.GetTile(XPosition + Width / 2, newposy + Height) as Ladder;
                        if (tile2 == null)
                        {
                            _inClimb = false;
                            Fall();
                        }
                    }
                    YPosition = newposy;
                }
                else
                {
                    // A blocked vertical move re-runs the ladder choice so the character can take
                    // another direction.
                    _currentPathEl = -4;
                    CheckForChange();
                }
            }
            // During a fall, reaching a ladder top, a bar or a solid tile ends the fall on a row
            // boundary. A tile that is both Destroyable and Walkable just above the feet becomes a
            // grave instead.
            if (jump)
            {
                if (walkable)
                {
                    Tile tile = TileHelper.Instance.GetTile(XPosition + Width / 2, newposy + Height);
                    if (tile is Ladder || onBar)
                    {
                        newtiles = PositionOnTop(newtiles);
                        if (onBar)
                        {
                            _hanging = true;
                            _view.Hang();
                        }
                    }
                    else
                    {
                        if (CheckGrave(newposy))
                        {
                            newtiles = FallInGrave(newtiles);
                        }
                        else
                        {
                            YPosition = newposy;
                        }
                    }
                }
                else
                {
                    newtiles = PositionOnTop(newtiles);
                    _view.StopJump();
                }
            }
            ExchangeTiles(TileHelper.Instance.GetTiles(this, XPosition, YPosition));
            _view.SetX(XPosition);
            _view.SetY(YPosition);
        }

        /// <summary>
        /// Probes 2 pixels above the feet at the body centre; a match is recorded as _grave and
        /// marked Full before FallInGrave snaps the character into it.
        /// </summary>
        private bool CheckGrave(int newposy)
        {
            Tile t = TileHelper.Instance.GetTile(XPosition + Width / 2, newposy + Height - 2);
            if (t.Destroyable && t.Walkable)
            {
                _grave = t;
                t.Full = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any direction other than left, including up or down, is turned into left.
        /// </summary>
        private void ReverseXDir()
        {
            if (_currentDirection == Directions.left)
            {
                _blockedDirection |= Directions.left;
                _currentDirection = Directions.right;
            }
            else
            {
                _blockedDirection |= Directions.right;
                _currentDirection = Directions.left;
            }
        }

        /// <summary>
        /// The test reads as (not falling and ground walkable, not a ladder, not Full, and no
        /// ladder at head) or ground Fake, because &amp;&amp; binds tighter than ||. A Fake tile
        /// underneath therefore starts a fall even over a ladder. _inClimb is cleared even when no
        /// fall starts.
        /// </summary>
        public virtual void Fall()
        {
            Tile under;
            Tile above;
            if (_lastFacingLeft)
            {
                under = TileHelper.Instance.GetTile(XPosition + 20, YPosition + Height);
                above = TileHelper.Instance.GetTile(XPosition + 20, YPosition);
            }
            else
            {
                under = TileHelper.Instance.GetTile(XPosition + 4, YPosition + Height);
                above = TileHelper.Instance.GetTile(XPosition + 4, YPosition);
            }

            _inClimb = false;
            if (!InJump && under.Walkable && !(under is Ladder) && !under.Full && !(above is Ladder) || under.Fake)
            {
                if (above is Bar && !_ignoredBar)
                {
                    // Keeps the character hanging while it is less than 5 pixels below the top of
                    // the bar's row; with bar row 3 and TileHeight 32, the top is 96, so Y 99
                    // stays and Y 101 falls.
                    int oneyaboveheight = above.YPosition * TileHelper.Instance.TileHeight;
                    if (YPosition - oneyaboveheight < 5)
                    {
                        return;
                    }
                }
                InJump = true;
                _view.Jump();
            }
        }
        /// <summary>
        /// Ends a fall by rounding Y up to the next multiple of TileHeight; with TileHeight 32, Y
        /// 70 gives 2.19, rounded up to 3, giving 96. The returned list holds the tiles at that
        /// position.
        /// </summary>
        private List<Tile> PositionOnTop(List<Tile> newtiles)
        {
            InJump = false;
            _view.StopJump();
            double d = (double)YPosition / TileHelper.Instance.TileHeight;
            int rounded = (int)Math.Ceiling(d);
            YPosition = rounded * TileHelper.Instance.TileHeight;
            newtiles = TileHelper.Instance.GetTiles(this, XPosition, YPosition);
            return newtiles;
        }

        /// <summary>
        /// Snaps the character onto the grave tile's pixel position and places a carried chest on
        /// the row above the grave.
        /// </summary>
        private List<Tile> FallInGrave(List<Tile> newtiles)
        {
            InJump = false;
            YPosition = _grave.YPosition * TileHelper.Instance.TileHeight;
            XPosition = _grave.XPosition * TileHelper.Instance.TileWidth;
            newtiles = TileHelper.Instance.GetTiles(this, XPosition, YPosition);
            if (_chest != null)
            {
                // Place chest;
                GameController.Instance.PositionChest(_chest, _grave.XPosition, _grave.YPosition - 1);
                _chest = null;
            }
            return newtiles;
        }


        /// <summary>
        /// Returns true only when the tile at head height, at the body centre, is a Bar and no bar
        /// is being ignored; any other tile also clears _hanging.
        /// </summary>
        private bool CheckBar(int newposy)
        {
            Tile tilei = TileHelper.Instance.GetTile(XPosition + Width / 2, newposy);

            if (tilei is Bar)
            {
                // The bar is ignored after letting go. The ignore flag is cleared only once the
                // head leaves every bar.
                if (!_ignoredBar)
                {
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

    /// <summary>
    /// Length is the tile-unit Manhattan distance to the target; from (2,5) to (6,3) it is 4 + 2 =
    /// 6.
    /// </summary>
    public class PathElement
    {
        public Tile tile;
        public int Length;
        public bool Intersection;
        public PathElement prev;

        public PathElement(Tile tile, Tile target)
        {
            this.tile = tile;
            this.Length = Math.Abs(tile.XPosition - target.XPosition) + Math.Abs(tile.YPosition - target.YPosition);
        }
    }
    /// <summary>
    /// Being walkable lets characters pass into bar tiles, and CheckBar and Fall decide when they
    /// hang on them.
    /// </summary>
    public class Bar : Tile
    {
        public Bar()
        {
            this.Walkable = true;
        }
    }
    enum Directions
    {
        empty = 0, left = 1, right = 2, up = 3, down = 4
    }
}
