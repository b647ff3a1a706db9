using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TileGame.Models;
using System;

namespace TileGame.Controllers
{
    /// <summary>
    /// Singleton grid of tiles with conversions between pixel positions and tile indices.
    /// </summary>
    public class TileHelper
    {
        private Tile[,] _tiles;
        private static TileHelper _instance;

        private int _tileWidth;
        private int _tileHeight;
        private int _numTilesX;
        private int _numTilesY;        

        /// <summary>
        /// regresa un listado de tiles en función de un rectangulo de area definido
        /// </summary>        
        public List<Tile> GetTiles(Rect rect)
        {
            // Pixel edges are divided by the tile size and floored; with 16-pixel tiles, a left
            // edge of 40 falls in column 2.
            double doubledValue = rect.Left / _tileWidth;
            int minTileX = (int)Math.Floor(doubledValue);

            doubledValue = rect.Top / _tileHeight;
            int minTileY = (int)Math.Floor(doubledValue);

            doubledValue = rect.Right / _tileWidth;
            int maxTileX = (int)Math.Floor(doubledValue);

            doubledValue = rect.Bottom / _tileHeight;
            int maxTileY = (int)Math.Floor(doubledValue);

            List<Tile> tilesToReturn = new List<Tile>();

            for (int i = minTileX; i <= maxTileX; i++)
            {
                for (int j = minTileY; j <= maxTileY; j++)
                {
                    // Only indices inside the grid are returned, as in the character overload below.
                    if (i < _numTilesX && i >= 0 && j < NumTilesY && j >= 0)
                    {
                        tilesToReturn.Add(_tiles[i, j]);
                    }
                }
            }

            return tilesToReturn;
        }

        /// <summary>
        /// regresa un listado de tiles en función del area de movimiento de un personaje
        /// </summary>
        public List<Tile> GetTiles(BaseCharacter character, double x, double y)
        {
            // The far edge is x + Width - 1 so a character exactly one tile wide does not reach
            // into the next column: x=32, width 16, tile 16 gives columns 2 through 2.
            double doubledValue = x / _tileWidth;
            int minTileX = (int)Math.Floor(doubledValue);

            doubledValue = y / _tileHeight;
            int minTileY = (int)Math.Floor(doubledValue);

            doubledValue = (x + character.Width - 1) / _tileWidth;
            int maxTileX = (int)Math.Floor(doubledValue);

            doubledValue = (y + character.Height - 1) / _tileHeight;
            int maxTileY = (int)Math.Floor(doubledValue);

            List<Tile> tilesToReturn = new List<Tile>();

            for (int i = minTileX; i <= maxTileX; i++)
            {
                for (int j = minTileY; j <= maxTileY; j++)
                {
                    // Indices are compared with < against the counts, so a value equal to
                    // NumTilesX or NumTilesY lies outside the grid and is left out.
                    if (i < _numTilesX && i >= 0 && j < NumTilesY && j >= 0)
                    {
                        tilesToReturn.Add(_tiles[i, j]);
                    }
                }
            }

            return tilesToReturn;
        }

        static TileHelper()
        {
            _instance = new TileHelper();
        }

        public static TileHelper Instance { get { return _instance; } }

        public void AddTile(Tile tile, int xPos, int yPos)
        {           
            _tiles[xPos, yPos] = tile ;
        }

        /// <summary>
        /// Regresa el tile en una coordenada especifica en base a pixeles
        /// </summary>        
        public Tile GetTile(double xPos, double yPos)
        {
            // No bounds check here; a coordinate outside the grid throws IndexOutOfRangeException.
            double doubledValue = xPos / _tileWidth;
            int minTileX = (int)Math.Floor(doubledValue);

            doubledValue = yPos / _tileHeight;
            int minTileY = (int)Math.Floor(doubledValue);

            return _tiles[minTileX, minTileY];
        }

        /// <summary>
        /// regresa el tile en una coordenada especifica en base a indices de tiles
        /// </summary>        
        public Tile GetTileWithPos(int xTile, int yTile)
        {
            return _tiles[xTile, yTile];
        }

        /// <summary>
        /// regresa el nombre de un tile en función de sus coordenadas
        /// </summary>        
        private string GetName(int xPos, int yPos)
        {
            return xPos.ToString() + "." + yPos.ToString();
        }

        public int TileWidth { get { return _tileWidth; } set { _tileWidth = value; } }

        public int TileHeight { get { return _tileHeight; } set { _tileHeight = value; } }

        public int NumTilesX { get { return _numTilesX; } set { _numTilesX = value; } }

        public int NumTilesY { get { return _numTilesY; } set { _numTilesY = value; } }        

        /// <summary>
        ///  Genera un listado de porciones de una imagen mayor (spriteSheet)
        /// </summary>        
        public static List<ImageBrush> BuildImage(string url, int numCols, int numRows, int tileXSize, int tileYSize)
        {
            // Brushes are produced column-major over the sheet: for each row index i, every j in
            // turn.
            List<ImageBrush> toReturn = new List<ImageBrush>();

            for (int i = 0; i < numCols; i++)
            {
                for (int j = 0; j < numRows; j++)
                {
                    ImageBrush newBrush = new ImageBrush();
                    newBrush.ImageSource = new BitmapImage(new Uri(url, UriKind.Relative));
                    TranslateTransform tt = new TranslateTransform();
                    // The offsets are the raw indices, applied as a relative transform, meaning
                    // fractions of the brush size.
                    tt.X = -j;
                    tt.Y = -i;

                    newBrush.RelativeTransform = tt;
                    newBrush.AlignmentX = AlignmentX.Left;
                    newBrush.AlignmentY = AlignmentY.Top;
                    newBrush.Stretch = Stretch.None;

                    toReturn.Add(newBrush);
                }
            }

            return toReturn;
        }

        internal void Initialize(int width, int height)
        {
            // Sizes the grid from the map; Clear later rebuilds it from NumTilesX and NumTilesY
            // instead.
            _tiles = new Tile[width, height];
        }

        internal void Clear()
        {
            _tiles = new Tile[NumTilesX, NumTilesY];
        }

        internal void ChangeTile(Ladder lad, int xPos, int yPos)
        {
            _tiles[xPos, yPos] = lad;
        }
    }
}
