/*
 * Models a pushable, solid object that falls under gravity. Push shifts it sideways only while
 * nothing rests on it. MoveChar checks the target tiles for walkability and for overlap with other
 * movable objects, and records which object sits on which through OnTop. After a sideways step it
 * probes the tile under the trailing edge and starts a fall if nothing supports it. Move then
 * drives that fall each frame until MoveChar lands the object on a tile boundary or seats it on an
 * elevator. Falling, _inJump and _jumpSpeed are the shared state linking these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TileGame.Views;
using TileGame.Controllers;

namespace TileGame.Models
{
    public class MovableChar : BaseCharacter
    {
        /*"boolean" variables are used to know whether there is
         a character on top and where the character is*/
        private MovableChar _onTop = null;
        /// <summary>
        /// Holds the object resting on this one. It is written by that upper object's own MoveChar,
        /// not by this object.
        /// </summary>
        public MovableChar OnTop
        {
            get { return _onTop; }
            set { _onTop = value; }
        }
        /// <summary>
        /// Aliases the base _inJump flag, so Falling and _inJump are always the same value.
        /// </summary>
        public Boolean Falling
        {
            get { return _inJump; }
            set { _inJump = value; }
        }

        //MovableChar constructor
        public MovableChar(ICharacter charac) : base(charac) {
            Passable = false;
        }

        /*This method is used when a character is pushing another character and gets the offset
         how far the object currently should be pushed and applies forces to the object*/
        internal bool Push(double offsetX)
        {
            // An object with something on top cannot be pushed. A successful push returns true
            // only when the horizontal step was accepted.
            if (OnTop == null)
            {
                return MoveChar(1, 0, offsetX);
            }
            return false;
        }

        
        /* This method updates the position of the character. Charater can be knocked back
         * by an enemy. The method uses the offset to see how far the update should be*/
        private bool MoveChar(int xDir, int yDir, double offset)
        {
            Boolean toUpdate = true;
            double dx = offset * xDir;
            double dy = offset * yDir;
            int newX = XPosition + (int)dx;
            int newY = YPosition + (int)dy;

            // Collects the tiles the object would cover at the candidate position. Every one must
            // be walkable and free of blocking objects for the move to apply.
            List<Tile> tiles = TileHelper.Instance.GetTiles(this, newX, newY);
            foreach (Tile tile in tiles)
             {
                if (!tile.Walkable)
                    toUpdate = false;
                foreach (BaseCharacter charac in tile.Characters)
                {
                    MovableChar charMov = charac as MovableChar;
                    if (charMov != null && charac != this)
                    {
                        Rect thisRect = new Rect(newX, newY, Width, Height);
                        Rect charRect = charac.View.GetRectangle();
                        thisRect.Intersect(charRect);
                        // Clears a stale link before re-testing, so an object that has moved off a
                        // neighbour no longer counts as resting on it.
                        if (charMov.OnTop == this) charMov.OnTop = null;

                        if (thisRect != Rect.Empty)
                        {
                            // Overlapping an object that rides an elevator does not block the
                            // move. Instead, that elevator is stored in IgnoredElevator.
                            if (charac.Elevator != null)
                            { IgnoredElevator = charac.Elevator; }
                            else
                            {
                                // A shallow overlap is read as landing on top. For example,
                                // sinking 10 px into a crate marks this object as its OnTop, while
                                // a full-height side overlap only blocks.
                                if (thisRect.Height < 25)
                                {
                                    charMov.OnTop = this;
                                }
                                toUpdate = false;
                                // This break leaves only the character loop. The check after it
                                // then stops the tile loop as well.
                                break;
                            }
                        }
                    }
                }
                if (!toUpdate) break;
            }
            if (xDir != 0 && toUpdate)
            {
                XPosition = newX;
                ExchangeTiles(tiles);              
                Tile tile1;
                // Probes the tile just below the trailing bottom corner. When moving left, that is
                // under the right edge; when moving right, under the left edge. If a horizontal
                // elevator carries the object the same way, the probe is shifted 40 px further
                // behind.
                if (dx < 0) //Going Left
                { if (elevator != null && elevator.Horizontal && elevator.GoingUp)
                    tile1 = TileHelper.Instance.GetTile(XPosition + Width + 40, YPosition + Height + 1);
                    else tile1 = TileHelper.Instance.GetTile(XPosition + Width, YPosition + Height + 1);
                }
                else //Going right
                {
                    if (elevator != null && elevator.Horizontal && !elevator.GoingUp)
                        tile1 = TileHelper.Instance.GetTile(XPosition - 40, YPosition + Height + 1);
                    else
                        tile1 = TileHelper.Instance.GetTile(XPosition, YPosition + Height + 1);
                }

                // A walkable tile underneath means empty space. Unless an elevator is under the
                // object, it starts falling from zero speed.
                if (tile1.Walkable && !HeroClass.CheckElevator(Tiles, this))
                {
                    Falling = true;
                    _inJump = true;
                    _jumpSpeed = 0;
                }
                
                return true;
            }
            else
            {
                // Reached when the move was blocked or was purely vertical. An elevator under the
                // tiles takes priority over any other landing.
                Boolean elevUpdate = HeroClass.CheckElevator(tiles, this);
                if (elevUpdate)
                {
                    // Seats the object on the platform strip. With elevator Y 200 and Height 30,
                    // this gives top 191 and bottom 221, one pixel into the strip.
                    YPosition = elevator.YPosition + 20 - Height + 1;
                    tiles = TileHelper.Instance.GetTiles(this, XPosition, YPosition);
                    ExchangeTiles(tiles);
                    _inJump = false;
                    return false;
                }
                if (yDir != 0)
                {
                    if (toUpdate && !elevUpdate)
                    {
                        YPosition = newY;
                        ExchangeTiles(tiles);
                    }
                    else
                    {
                        // Landing stops the fall and snaps the old position down to the next tile
                        // boundary. With TileHeight 40 and Y 83, 2.075 rounds up to 3, giving Y
                        // 120.
                        _inJump = false;
                        double rounder = (double)YPosition / TileHelper.Instance.TileHeight;
                        double div = Math.Ceiling(rounder);
                        YPosition = (int)div * TileHelper.Instance.TileHeight;
                    }
                }
                // False means no horizontal step happened, even if Y changed.
                return false;
            }
        }

        /// <summary>
        /// Does nothing unless falling. Each call adds _gravity to _jumpSpeed, which is in pixels
        /// per second, and scales by elapsed time: a speed of 600 over 50 ms moves 30 px.
        /// </summary>
        public override void Move(int milliseconds)
        {
            if (!Falling)
            {
                return;
            }
            _jumpSpeed += _gravity;
            double velocity = (milliseconds / 1000.0) * _jumpSpeed;

            // Caps a step below one tile height so one frame cannot skip over a whole tile. With
            // TileHeight 40, that is at most 39 px.
            if (velocity > TileHelper.Instance.TileHeight - 1)
                velocity = TileHelper.Instance.TileHeight - 1;

            MoveChar(0, 1, velocity);
        }
    }
}
