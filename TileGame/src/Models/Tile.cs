using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using TileGame.Controllers;
using TileGame.Views;
namespace TileGame.Models
{
  /// <summary>
  /// One cell of the level grid. It holds flags that game code reads when deciding movement and
  /// interaction, the characters standing in the cell, and its column and row. Positions count
  /// tiles, not pixels. TileStudioHelper sets them from the map loop.
  /// </summary>
  public class Tile
    {
      private bool _walkable = false;
      private bool _fake = false;
      private bool _unreachable = false;
      
      /// <summary>
      /// When a map is loaded, View is set only on destroyable tiles and special ladders, so on
      /// other tiles it may be null.
      /// </summary>
      protected Rectangle _view;
      private bool _destroyable = false;
      private bool _full = false;
      /// <summary>
      /// Characters on this tile. The list starts empty and is shared by reference through the
      /// Characters property.
      /// </summary>
      private List<BaseCharacter> _characters = new List<BaseCharacter>();
      
      public bool Fake
      {
          get { return _fake; }
          set { _fake = value; }
      }

      public bool Unreachable
      {
          get { return _unreachable; }
          set { _unreachable = value; }
      }

      /// <summary>
      /// View is virtual so subclasses can react when the rectangle is read or replaced.
      /// </summary>
      public virtual Rectangle View
      {
          get { return _view; }
          set { _view = value; }
      }
      public bool Destroyable
  {
        get { return _destroyable; }
        set { _destroyable = value; }
    }
     

      public bool Walkable
      {
          get { return _walkable; }
          set { _walkable = value; }
      }
      public bool Full
      {
          get { return _full; }
          set { _full = value; }
      }

      
      public List<BaseCharacter> Characters
      {
          get { return _characters; }
          set { _characters = value; }
      }
      private int _xPosition;
      private int _yPosition;

      public int XPosition
      {
          get { return _xPosition; }
          set { _xPosition = value; }
      }
      public int YPosition
      {
          get { return _yPosition; }
          set { _yPosition = value; }
      }
    }
}
