/*
 * Stationary crate view for the character and object interfaces. Every turn, walk, jump, climb and
 * hang method is empty, and both turn methods return false, so callers never see a facing change.
 * Only position matters here: it is written and read through the canvas Left and Top attached
 * properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TileGame.Models;
using TileGame.Views;


namespace TileGame
{
    public partial class Crate : UserControl, ICharacter, IObject
    {
        public Crate() {
            InitializeComponent();
        }

        public bool TurnLeft() { return false; }

        public bool TurnRight() { return false; }

        public void TurnBack() { }

        public void Walk()  { }

        public void Stop() { }

        public void Jump() { }

        public void StopJump() { }

        public void Climb() { }

        public void ClimbStop() { }

        public void Hang() { }

        public void DoHang() { }

        public void StopHang() { }

        public Rect GetRectangle() {
            // The bounds are the whole control: canvas position plus full Width and Height.
            Rect r = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this),
                                        this.Width, this.Height);
            return r;}

        public void SetX(double x) {
            Canvas.SetLeft(this, x);}

        public void SetY(double y) {
            Canvas.SetTop(this, y);}
    }


}
