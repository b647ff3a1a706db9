using System;
using System.Collections.Generic;
using System.Windows;
using TileGame.Views;
using TileGame.Controllers;


namespace TileGame.Models
{
    /// <summary>
    /// A lift that runs between MinTile and MaxTile, vertically or horizontally, and carries the
    /// characters registered on it.
    /// </summary>
    public class ElevatorChar : BaseCharacter
    {

        /// <summary>
        /// Number of move calls the lift waits at each end before it starts back.
        /// </summary>
        private const int delay = 50;
        
        //Different "boolean" variables to check whether the elevator is
        //going left or right or up or down
        private Boolean _horizontal = false;
        private int _minTile = 0;
        private int _maxTile = 0;
        private Boolean _goingUp = true;
        private int _turnDelay = 0;
        private List<BaseCharacter> characters = new List<BaseCharacter>();

        //Constructor for ElevatorChar
        public ElevatorChar(ICharacter charc) : base(charc) { }

        //Getters/setters
        public Boolean GoingUp
        {
            get { return _goingUp; }
            set { _goingUp = value; }
        }

        public Boolean Horizontal
        {
            get { return _horizontal; }
            set { _horizontal = value; }
        }
        public int MinTile
        {
            get { return _minTile; }
            set { _minTile = value; }
        }
        public int MaxTile
        {
            get { return _maxTile; }
            set { _maxTile = value; }
        }
        public override void Move(int milliseconds)
        {
            // GoingUp doubles as the direction flag for horizontal lifts, where true means moving
            // left.
            double velocity = (milliseconds / 1000.0) * _speed;
            if (!_horizontal)
            {
                if (_goingUp)
                {
                    MoveChar(0, -1, velocity);
                }
                else
                {
                    MoveChar(0, 1, velocity);
                }
            }
            else
            {
                if (_goingUp)
                {
                    MoveChar(-1, 0, velocity);
                }
                else
                {
                    MoveChar(1, 0, velocity);
                }
            }
        }

        /*This method updates the position of the elevator being based upon the direction 
         the elevator is going and what the offset is. The method also checks on the status
         of the elevator to see if it is still available or not*/
        private void MoveChar(int xDir, int yDir, double offset)
        { 
            double dx = offset * xDir;
            double dy = offset * yDir;
            int newX = XPosition + (int)dx;
            int newY = YPosition + (int)dy;
            
            // Both tile indexes divide by TileHeight, so tiles are taken as square.
            double currTile = (double)newY / TileHelper.Instance.TileHeight;
            double currTileX = (double)newX / TileHelper.Instance.TileHeight;
            List<Tile> tiles = TileHelper.Instance.GetTiles(this, newX, newY);

            if (xDir != 0)
            {
                if (xDir < 0) // moving left
                {
                    if (currTileX > MinTile) //check we are not there yet
                    {
                        // Each call during the end pause counts down and returns early, so riders
                        // are not carried while the lift waits.
                        _turnDelay--;
                        if (_turnDelay <= 0){
                            XPosition = newX;
                            ExchangeTiles(tiles);
                        }
                        else {
                            return;
                        }
                    }
                    else //we have reached our goal
                    {
                        // At the limit the lift snaps exactly to the tile boundary, reverses and
                        // starts the pause.
                        XPosition = MinTile * TileHelper.Instance.TileHeight;
                        _goingUp = !_goingUp;
                        _turnDelay = delay;
                    }
                }
                else if (xDir > 0) //moving right
                {
                    if (currTileX < MaxTile) //check we are not there yet
                    {
                        _turnDelay--;
                        if (_turnDelay <= 0)
                        {
                            XPosition = newX;
                            ExchangeTiles(tiles);
                        }
                        else {
                            return;
                        }
                    }
                    else //we have reached our goal
                    {
                        XPosition = MaxTile * TileHelper.Instance.TileHeight;
                        _goingUp = !_goingUp;
                        _turnDelay = delay;
                    }
                }
            }

            if (yDir < 0) //moving upward
            {
                // Vertical lifts treat MaxTile as the top row and MinTile as the bottom row,
                // because screen Y grows downward.
                if (currTile > MaxTile) //check we are not there yet
                {
                    _turnDelay--;
                    if (_turnDelay <= 0)
                    {
                        YPosition = newY;
                        ExchangeTiles(tiles);
                    }
                    else {
                        return;
                    }
                }
                else //we have reached our goal
                {
                    YPosition = MaxTile * TileHelper.Instance.TileHeight;
                    _goingUp = !_goingUp;
                    _turnDelay = delay;
                }
            }
            else if (yDir > 0) //going down
            {
                if (currTile < MinTile) //check we are not there yet
                {
                    _turnDelay--;
                    if (_turnDelay <= 0)
                    {
                        YPosition = newY;
                        ExchangeTiles(tiles);
                    }
                    else {
                        return;
                    }
                }
                else //we have reached our goal
                {
                    YPosition = MinTile * TileHelper.Instance.TileHeight;
                    _goingUp = !_goingUp;
                    _turnDelay = delay;
                }
            }

            //bring with
            foreach (var charac in characters)
            {
                // Riders are moved by dx only; vertical lifts place riders by their own Y instead.
                RecalcChar(charac, dx);
            }
        }


        /*This method updates the position of the character if the character is on the elevator*/
        private void RecalcChar(BaseCharacter charc, double offset)
        {
            List<Tile> tiles;
            Boolean updatedPos = false;
            if (!Horizontal)
            {
                // Rider's new top so that its feet rest 20 pixels below the lift's Y position,
                // matching the platform drawn by the Elevator view.
                int newLeft = YPosition + 20 - charc.Height + 1;
                if (_goingUp)
                {
                    // Going up, only a 15-high strip at the new position is tested, so the rider
                    // is not stopped by the ground it is leaving.
                    tiles = TileHelper.Instance.GetTiles(new Rect(
                        charc.XPosition, newLeft, charc.Width, 15));
                }
                else
                {
                    tiles = TileHelper.Instance.GetTiles(new Rect(
                        charc.XPosition, newLeft, charc.Width, charc.Height));
                }
                if (CheckAvailable(tiles))
                {
                    charc.UpdateElevator(0, newLeft);
                    updatedPos = true;
                }
                else
                {
                    if (_goingUp)
                    {
                        // A rider blocked while rising falls off, while one blocked going down
                        // stays on board.
                        charc.FallFromElevator();
                        updatedPos = true;
                    }
                }
            }
            else
            {
                int newX = charc.XPosition + (int)offset;
                tiles = TileHelper.Instance.GetTiles(charc, newX, charc.YPosition);
                if (CheckAvailable(tiles))
                {
                    charc.UpdateElevator(newX, 0);
                    updatedPos = true;
                }
                //don't fall off horizontal ride
            }
            if (!updatedPos)
            {
                // A rider that could not be moved is only dropped once it no longer overlaps the
                // platform at all.
                Rect currRect = View.GetRectangle();
                Rect rectCharc = new Rect(charc.XPosition, charc.YPosition, charc.Width, charc.Height);
                currRect.Intersect(rectCharc);
                if (currRect == Rect.Empty)
                {
                    charc.FallFromElevator();
                }
            }
        }

        //Check if the current tile the elevator is on it is walkable or not
        private Boolean CheckAvailable(List<Tile> tiles) {
            foreach (Tile tile in tiles) {
                if (!tile.Walkable)
                    return false;
            }
            return true;        
        }

        //More getters and setters 
        public List<BaseCharacter> Characters
        {
            get { return characters; }
            set { characters = value; }
        }

        //Method used to add a character to the list of characters
        public void AddCharacter(BaseCharacter charc)
        {
            // A rider is held at most once, so repeated adds do not move it several times per
            // step.
            if (!characters.Contains(charc))
            {
                characters.Add(charc);
            }
        }

        //Method used to remove a character from the list of characters
        public void RemoveCharacter(BaseCharacter charc)
        {
            characters.Remove(charc);
        }

    }
}
