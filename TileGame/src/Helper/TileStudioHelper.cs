/*
 * Loads a Tile Studio project from XML and turns one of its maps into the level's tile grid and
 * visuals. Initialize must run before PrepareMap, because it deserializes the project and gets the
 * shared TileHelper. PrepareMap fills TileHelper with logical tiles and the BackGround canvas with
 * tile rectangles. A second pass over the same cells places the hero and creates characters, which
 * are added to the page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.IO;
using System.Xml.Serialization;
using TileGame.Controllers;
using TileGame.Models;
namespace TileGame.Helper
{
    public class TileStudioHelper
    {
        TileStudioProject proj;
        TileHelper tileHelper;
        Canvas currentCanvas = new Canvas();
        string imagePath;
        /// <summary>
        /// The stream must hold an XML-serialized TileStudioProject, and imagePath names the tile
        /// sheet that BuildImage slices.
        /// </summary>
        public void Initialize(Stream stream,string imagePath)
        {
            XmlSerializer ser = new XmlSerializer(typeof(TileStudioProject));
            proj = (TileStudioProject)ser.Deserialize(stream);
            this.imagePath = imagePath;
            tileHelper = TileHelper.Instance;
        }
        public TileHelper TileHelp {
            get {
                return tileHelper;
            }
        }
        public Canvas BackGround {
            get {
                return currentCanvas;
            } 
        }
        public void PrepareMap(int tileset, int mapIdx) {

            var tileSet = proj.TileSetList[tileset];
            var map = tileSet.mapList[mapIdx];
            tileHelper.Initialize(map.width, map.height);
            tileHelper.TileHeight = tileSet.tileHeight;
            tileHelper.TileWidth = tileSet.tileWidth;
            tileHelper.NumTilesX = map.width;
            tileHelper.NumTilesY = map.height;
            // Clearing the canvas first means that preparing a new map replaces the old tiles.
            this.currentCanvas.Children.Clear();
            // The canvas size is in pixels. For example, a map 20 tiles wide with 32-pixel tiles
            // gives a width of 640.
            currentCanvas.Width = map.width * tileSet.tileWidth;
            currentCanvas.Height = map.height * tileSet.tileHeight;
            // The level count is the number of maps in the tile set, not in the whole project.
            GameController.Instance.MaxLevel = tileSet.mapList.Count;
            var tileImages = TileHelper.BuildImage(this.imagePath, tileSet.verticalTileCount, tileSet.horizontalTileCount,map.width,map.height);
            for (int r = 0; r < map.height; r++)
            {
                for (int c = 0; c < map.width; c++)
                {
                    // Cells are stored row-major. With a map width of 20, row 2 and column 3 read
                    // cellList[43].
                    var tile = map.cellList[r * map.width + c];
                    Tile t = TileParser.CreateTile(tile);
                    t.XPosition = c;
                    t.YPosition = r;
                    tileHelper.AddTile(t, c, r);
                    if (!(t is EmptyTile))
                    {
                        Rectangle tileRect = new Rectangle();
                        tileRect.StrokeThickness = 0;
                        tileRect.Margin = new Thickness(0);
                        tileRect.Width = tileSet.tileWidth;
                        tileRect.Height = tileSet.tileHeight;

                        double xp = c * tileSet.tileWidth;
                        double yp = r * tileSet.tileHeight;
                        tileRect.SetValue(Canvas.LeftProperty, xp);
                        tileRect.SetValue(Canvas.TopProperty, yp);
                        // tileNumber counts from 1, and tileImages counts from 0.
                        tileRect.Fill = tileImages[tile.tileNumber - 1];

                        currentCanvas.Children.Add(tileRect);
                        // Only destroyable tiles and special ladders keep a link to their
                        // rectangle, so game code can change how they look later.
                        if (t.Destroyable || (t is SpecialLadder))
                        {
                            t.View = tileRect;
                        }
                    }
                }
            }
            for (int r = 0; r < map.height; r++)
            {
                for (int c = 0; c < map.width; c++)
                {
                    var tile = map.cellList[r * map.width + c];
                    // Map code 100 marks the hero's start cell. The cell is still passed to
                    // CreateCharacter below, because its code is not 0.
                    if (tile.mapCode == 100)
                    {
                        GameController.Instance.Hero.Position(c, r);
                    }
                    if (tile.mapCode != 0)
                    {
                        BaseCharacter t = TileParser.CreateCharacter(tile, c, r);
                        if (t != null)
                        {
                            
                            var logicalTile = tileHelper.GetTileWithPos(c, r);
                            // Each character is listed on the logical tile it starts on, and its
                            // view goes on the page's LayoutRoot, not on the background canvas.
                            logicalTile.Characters.Add(t);
                            t.Position(c, r);

                            GameController.Instance.MainPage.LayoutRoot.Children.Add((UIElement)t.View);
                        }
                    }

                }
            }
        }

     
    }
}
