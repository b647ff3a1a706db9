/*
 * Holds a game character's pixel position, size, movement settings and state flags, together with
 * the grid tiles it covers. Each position change is pushed straight to the view, and tile
 * membership is looked up through the shared TileHelper grid. Subclasses supply the movement and
 * collision behaviour.
 */
using System.Collections.Generic;
using TileGame.Controllers;
using TileGame.Views;

namespace TileGame.Models
{
    /// <summary>
    /// Informacion basica del personaje que utiliza el usuario
    /// </summary>
    public class BaseCharacter
    {
        private bool dead;

        private bool dying;

        private List<Tile> _tiles = new List<Tile>();
        private bool _passable = true;

        protected int _speed;
        protected int _gravity;
        private bool _inJump;
        private int _height;
        private int _width;

        protected ICharacter _view;

        private int _xPosition;
        private int _yPosition;

        public List<Tile> Tiles { get { return _tiles; } set { _tiles = value; } }

        /// <summary>
        /// Moves this character from its old tiles to newtiles, keeping each tile's Characters list
        /// in step with Tiles. The passed list becomes Tiles itself, so later changes to it by the
        /// caller show here too.
        /// </summary>
        public void ExchangeTiles(List<Tile> newtiles)
        {
            foreach (Tile t in _tiles)
            {
                t.Characters.Remove(this);
            }
            _tiles.Clear();
            foreach (Tile t in newtiles)
            {
                t.Characters.Add(this);
            }
            _tiles = newtiles;
        }

        public bool Passable { get { return _passable; } set { _passable = value; } }

        public ICharacter View { get { return _view; } }

        public int Speed { get { return _speed; } set { _speed = value; } }

        public int Gravity { get { return _gravity; } set { _gravity = value; } }

        internal bool InJump { get { return _inJump; } set { _inJump = value; } }

        public int Height { get { return _height; } set { _height = value; } }

        public int Width { get { return _width; } set { _width = value; } }

        /// <summary>
        /// Actualiza la posición del personaje y cambia su posición en la capa de imagen del panel de juego
        /// </summary>
        public int XPosition { get { return _xPosition; } set { _xPosition = value; _view.SetX(_xPosition); } }

        /// <summary>
        /// Like XPosition, this setter forwards the value to the view, so the view given to the
        /// constructor must not be null.
        /// </summary>
        public int YPosition { get { return _yPosition; } set { _yPosition = value; _view.SetY(_yPosition); } }

        public BaseCharacter(ICharacter view)
        {
            _view = view;
        }

        /// <summary>
        /// Turns tile indices into pixels. For example, with a tile width of 20, xTile 3 gives
        /// XPosition 60.
        /// </summary>
        internal void Position(int xTile, int yTile)
        {
            XPosition = xTile * TileHelper.Instance.TileWidth;
            YPosition = yTile * TileHelper.Instance.TileHeight;

            // Tiles is recomputed here, but this character is not added to those tiles' Characters
            // lists. PositionChest does that step itself.
            _tiles = TileHelper.Instance.GetTiles(this, XPosition, YPosition);
        }

        public bool Dead { get { return dead; } set { dead = value; } }

        public bool Dying { get { return dying; } set { dying = value; } }

        /// <summary>
        /// The render loop calls Move and then DoCollisions on each frame, passing the elapsed
        /// milliseconds.
        /// </summary>
        public virtual void Move(int milliseconds) {}

        public virtual void DoCollisions()
        {

        }
    }
}
