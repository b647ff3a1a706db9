/*
 * Contract for a positioned element that reports a rectangle and accepts an Image.
 */
using System.Windows;
using System.Windows.Controls;

namespace trashGame.Views
{
    public interface IViewElement
    {
        Rect  GetRectangle();
        Point Position { get; set; }
        void  SetImage(Image img);
    }
}
