/*
 * A user control for a chest that can be placed on a game canvas. Through ICharacter it reports a
 * hit rectangle and lets game code place it. Its position is kept in the Canvas.Left and
 * Canvas.Top attached properties, so it only has meaning inside a parent Canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using TileGame.Views;

namespace TileGame
{
    public partial class ChestView : UserControl ,ICharacter,IObject
    {
        public ChestView()
        {
            // Required to initialize variables
            InitializeComponent();
        }


        #region ICharacter Members

        public bool TurnLeft()
        {
            throw new NotImplementedException();
        }

        public bool TurnRight()
        {
            throw new NotImplementedException();
        }

        public void TurnBack()
        {
            throw new NotImplementedException();
        }

        public void Walk()
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
            throw new NotImplementedException();
        }

        public void Jump()
        {
            throw new NotImplementedException();
        }

        public void StopJump()
        {
            throw new NotImplementedException();
        }

        public void Climb()
        {
            throw new NotImplementedException();
        }

        public void ClimbStop()
        {
            throw new NotImplementedException();
        }

        public void Hang()
        {
            throw new NotImplementedException();
        }

        public void DoHang()
        {
            throw new NotImplementedException();
        }

        public void StopHang()
        {
            throw new NotImplementedException();
        }

        public Rect GetRectangle()
        {
            // The box is narrowed by 7 pixels on each side, and its height is unchanged. For
            // example, Left 100 and Width 40 give a rectangle with X 107 and Width 26.
            Rect rect = new Rect(Canvas.GetLeft(this) + 7, Canvas.GetTop(this), this.Width - 14, this.Height);
            return rect;
        }

        public void SetX(double x)
        {
            // SetX and SetY write the same attached properties that GetRectangle reads, so a move
            // shows up at once in later hit tests.
            Canvas.SetLeft(this,x);
        }

        public void SetY(double y)
        {
            Canvas.SetTop(this,y);
        }
        #endregion
    }
}
