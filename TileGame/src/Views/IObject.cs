/*
 * Positions a drawn object; MoveChar passes pixel coordinates to both setters.
 */
using System.Windows;
using System.Windows.Controls;
using TileGame.Views;

namespace TileGame.Views
{
    public interface IObject
    {
        void SetX(double x);
        void SetY(double y);
    }
}
