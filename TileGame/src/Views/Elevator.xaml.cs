/*
 * Platform view whose animation methods are empty and whose turn methods always return false. It
 * is placed through canvas attached properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TileGame.Models;
using TileGame.Views;

namespace TileGame.Views
{
    public partial class Elevator : UserControl, ICharacter, IObject
    {
        public Elevator()
        {
            InitializeComponent();
        }

        public bool TurnLeft() { return false; }

        public bool TurnRight() { return false; }

        public void TurnBack() { }

        public void Walk() { }

        public void Stop() { }

        public void Jump() { }

        public void StopJump() { }

        public void Climb() { }

        public void ClimbStop() { }

        public void Hang() { }

        public void DoHang() { }

        public void StopHang() { }

        public Rect GetRectangle() {
            // Only a 10-pixel strip starting 20 pixels below the top counts as the platform.
            // MovableChar seats riders at elevator Y + 20 − Height + 1, so a 30-high rider at Y
            // 200 spans 191 to 221, one pixel into the strip.
            Rect r = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this) + 20,
                                        this.Width, 10);
            return r; }

        public void SetX(double x)  {
            Canvas.SetLeft(this, x); }

        public void SetY(double y) {
            Canvas.SetTop(this, y); }
    }
}
