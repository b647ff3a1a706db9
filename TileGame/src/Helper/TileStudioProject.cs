/*
 * Plain data holders for a tile project: the project keeps text metadata, a tile set count and a
 * list of tileset objects. Each tileset keeps its tile and bitmap sizes, a transparent colour as
 * separate red, green and blue values, and a list of map objects. Each map keeps its size, two
 * scroll values and a list of cell objects. None of these types has logic; the count fields are
 * not tied to the lengths of the lists.
 */
using System;
using System.Collections.Generic;

namespace TileGame.Helper
{
    public class TileStudioProject
    {
        String name;
        String author;
        String notes;
        String copyright;
        String date;
        String time;
        String generator;
        /// <summary>
        /// Set on its own; assigning it does not resize TileSetList, and assigning TileSetList does
        /// not update it.
        /// </summary>
        int tileSetCount;
        /// <summary>
        /// Stays null until a list is assigned through TileSetList, since no constructor creates
        /// one.
        /// </summary>
        List<tileset> tileSetList;

        public String Name
        {
            get
            { return name; }
            set
            { name = value; }
        }
        public String Author
        {
            get
            { return author; }
            set
            { author = value; }
        }
        public String Notes
        {
            get
            { return notes; }
            set
            { notes = value; }
        }
        public String Copyright
        {
            get
            { return copyright; }
            set
            { copyright = value; }
        }
        public String Date
        {
            get
            { return date; }
            set
            { date = value; }
        }
        public String Time
        {
            get
            { return time; }
            set
            { time = value; }
        }
        public String Generator
        {
            get
            { return generator; }
            set
            { generator = value; }
        }
        public int TileSetCount
        {
            get
            { return tileSetCount; }
            set
            { tileSetCount = value; }
        }
        public List<tileset> TileSetList
        {
            get
            { return tileSetList; }
            set
            { tileSetList = value; }
        }
    }
    /// <summary>
    /// Public fields only; every list and string field is null until set by whoever fills the
    /// object.
    /// </summary>
    public class tileset
    {
        public int index;
        public String identifier;
        public int tileWidth;
        public int tileHeight;
        public String tileBitmap;
        public int horizontalTileCount;
        public int verticalTileCount;
        public int tileSetBitmapWidth;
        public int tileSetBitmapHeight;
        public int transparentRed;
        public int transparentGreen;
        public int transparentBlue;
        public int overlap;
        /// <summary>
        /// Like mapCount, this is a stored value that nothing in these types checks against a list
        /// length.
        /// </summary>
        public int tileCount;
        public int sequenceCount;
        public int mapCount;
        /// <summary>
        /// Holds the maps of this tile set; mapCount is kept separately beside it.
        /// </summary>
        public List<map> mapList;
    }
    /// <summary>
    /// Its cellList is not checked against width and height here.
    /// </summary>
    public class map
    {
        public int index;
        public String identifier;
        public int width;
        public int height;
        public String scrollX;
        public String scrollY;
        public List<cell> cellList;
    }
    /// <summary>
    /// Three stored integers per cell, with no behaviour attached.
    /// </summary>
    public class cell
    {
        public int tileNumber;
        public int bounds;
        public int mapCode;
    }
}
