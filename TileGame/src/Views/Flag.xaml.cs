using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TileGame;

namespace TileGame.Views
{
    public partial class Flag : UserControl, ICharacter, IObject
    {
        public Flag() {
            InitializeComponent(); }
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

        /// <summary>
        /// Unlike the elevator's platform strip, these bounds have no offset and span the control's
        /// full size.
        /// </summary>
        public Rect GetRectangle() {
            Rect r = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this),
                                        this.Width, this.Height);
            return r; }

        public void SetX(double x) {
            Canvas.SetLeft(this, x); }

        public void SetY(double y) {
            Canvas.SetTop(this, y); }

    }
}
